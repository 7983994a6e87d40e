// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel): the group of an
// Intel board, its 32-bit group number (callers name the groups by number).
namespace Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Intel
{
    public enum MotherboardGroupIdentification : ulong
    {
        Unknown = 0,
    }
}
