// Stand-in for the maker's older framework (Norrano.EnvironmentControl.Mainboard): the groups of the system information.
namespace Norrano.EnvironmentControl.Mainboard
{
    public enum SystemInformationType
    {
        Frequency = 0,
        DDR = 1,
        Motherboard = 2,
        Processor = 3,
    }
}
