// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor): finds readings of zero, which a
// sensor gives while its driver is still starting, so the caller reads again.
using System.Linq;

using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor
{
    public static class AnalyzeHardwareMonitorData
    {
        public static void IsAnyZero(ref HardwareMonitoredDataCollection datas, out bool bIsVoltageZero, out bool bIsTemperatureZero)
        {
            IsAnyZero(SensorTypes.Voltage, ref datas, out bIsVoltageZero);
            IsAnyZero(SensorTypes.Temperature, ref datas, out bIsTemperatureZero);
        }

        public static void IsAnyZero(SensorTypes sensorType, ref HardwareMonitoredDataCollection datas, out bool bIsZero)
        {
            bIsZero = datas.Any(data => data.Type == sensorType && data.Value == 0);
        }
    }
}
