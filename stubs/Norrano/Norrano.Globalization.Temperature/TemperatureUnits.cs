// Stand-in for the maker's framework (Norrano.Globalization.Temperature): the temperature units.
namespace Norrano.Globalization.Temperature
{
    public enum TemperatureUnits
    {
        // Celsius (HardwareMonitorPlotModel, HwmConsole, ThermalConsole), CelsiusUnit (fan editors), Celsius_C (selectable chart).
        Celsius = 0,
        CelsiusUnit = 0,
        Celsius_C = 0,

        Fahrenheit = 1,
        FahrenheitUnit = 1,
        Fahrenheit_F = 1,

        // No unit set: NULL (SmartFanPlotModel), NotApplicable (stair-step editor), NotSetUnit (concise editor).
        NULL = 2,
        NotApplicable = 2,
        NotSetUnit = 2,
    }
}
