// Stand-in for the maker's framework (Norrano.Globalization.Flow): the volumetric flow rate units.
namespace Norrano.Globalization.Flow
{
    public enum FlowUnits
    {
        // Litres per minute: Lpm (HardwareMonitorPlotModel), LPM (selectable chart, HwmConsole), LiterPerMinute (ThermalConsole).
        LPM = 0,
        Lpm = 0,
        LiterPerMinute = 0,

        // US gallons per minute.
        GPM = 1,
        Gpm = 1,
        GallonPerMinute = 1,
    }
}
