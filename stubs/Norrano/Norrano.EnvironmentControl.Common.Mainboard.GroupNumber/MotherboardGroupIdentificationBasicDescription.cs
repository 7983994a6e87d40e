// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber): what a board group
// number tells of the board (see MotherboardGroupBasicParser).
namespace Norrano.EnvironmentControl.Common.Mainboard.GroupNumber
{
    public class MotherboardGroupIdentificationBasicDescription
    {
        public ulong GroupNumber { get; set; }

        public int PlatformNumber { get; set; }

        public int TemperatureInputCount { get; set; }
    }
}
