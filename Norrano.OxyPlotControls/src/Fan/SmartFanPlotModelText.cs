/*
 * The fixed texts of the fan editors' series: the title, the data field names and the tracker format for each
 * temperature unit ({2} is the temperature, {4} the workload).
 */
using Norrano.Globalization.Temperature;

namespace Norrano.OxyPlotControls.Fan
{
    public static class SmartFanPlotModelText
    {
        public const string STR_TITLE_FAN_CONTROL = "Fan Control";
        public const string STR_TITLE_TEMPERATURE = "Temperature";
        public const string STR_TITLE_WORKLOAD = "Workload";

        public static string ToTrackerFormatString(TemperatureUnits temperatureUnit)
        {
            return (temperatureUnit == TemperatureUnits.FahrenheitUnit) ? "{2:0.0}℉\n{4:0.0}%" : "{2:0.0}℃\n{4:0.0}%";
        }
    }
}
