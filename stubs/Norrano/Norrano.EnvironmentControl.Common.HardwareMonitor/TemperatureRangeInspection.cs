// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): tells a real temperature reading from a sensor fault.
namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    public static class TemperatureRangeInspection
    {
        // The range a board's temperature sensors can report, in Celsius; an open or shorted probe reads outside it.
        public const double MinimumCelsius = -40;
        public const double MaximumCelsius = 125;

        public static bool IsOutOfRange(double celsius)
        {
            return celsius < MinimumCelsius || celsius > MaximumCelsius;
        }
    }
}
