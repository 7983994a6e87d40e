// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor): the older API's sensor reader,
// the engine's HardwareMonitorControlModule over the same simulated board, with the older reading call.
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace Norrano.EnvironmentControl.HardwareMonitor
{
    public class HardwareMonitorControl : HardwareMonitorControlModule
    {
        // The current voltages, temperatures and fans, the kinds of reading the older API knows; bIgnoreZero leaves out
        // readings of zero, bIgnoreError temperatures that can't be real ones.
        public new void GetCurrentMonitoredData(ref HardwareMonitoredDataCollection pMonitoredDatas, bool bIgnoreZero, bool bIgnoreError)
        {
            base.GetCurrentMonitoredData(ref pMonitoredDatas, false, bIgnoreZero);
            pMonitoredDatas.RemoveAll(data => data.Type != SensorTypes.Voltage && data.Type != SensorTypes.Temperature && data.Type != SensorTypes.Fan);
            if (bIgnoreError)
            {
                pMonitoredDatas.RemoveAll(data => data.Type == SensorTypes.Temperature && IsValueOutOfRange4Temperature(data.DeviceUUID, data.Value));
            }
        }
    }
}
