// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Mainboard): the board's model and BIOS version.
namespace Norrano.EnvironmentControl.Common.Mainboard
{
    public class MotherboardInfo
    {
        public string Model { get; set; } = string.Empty;

        public string BiosVersion { get; set; } = string.Empty;
    }
}
