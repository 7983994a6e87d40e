// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel): the group of an
// Intel board group number, its low 32 bits.
namespace Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel
{
    public static class MotherboardGroupParser
    {
        public static MotherboardGroupIdentification To(ulong groupNumber)
        {
            return (MotherboardGroupIdentification)(groupNumber & 0xFFFFFFFFUL);
        }
    }
}
