// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the generation of the Smart
// Fan pages, which picks the styles of ThermalConsole's two Smart Fan menu buttons.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum SmartFanUIVersion
    {
        Version5 = 5,
        Version6 = 6,
    }
}
