// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Amd): the group of an
// AMD board group number, its low 32 bits when that is a known group, else Unknown.
using System;

namespace Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.Amd
{
    public static class AmdMotherboardGroupParser
    {
        public static AmdMotherboardGroupIdentification To(ulong groupNumber)
        {
            AmdMotherboardGroupIdentification group = (AmdMotherboardGroupIdentification)(groupNumber & 0xFFFFFFFFUL);
            return Enum.IsDefined(typeof(AmdMotherboardGroupIdentification), group) ? group : AmdMotherboardGroupIdentification.Unknown;
        }
    }
}
