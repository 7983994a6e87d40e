// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor.SystemAlert): the older API's
// access to the stored system-alert configuration (SystemAlertDataConfigSimpleStream).
using Norrano.SIV.Profile.HardwareMonitor.SystemAlert;

namespace Norrano.EnvironmentControl.HardwareMonitor.SystemAlert
{
    public class SystemAlertDataConfigManagerEx : SystemAlertDataConfigSimpleStream
    {
        // The stored scan interval in seconds.
        public void GetCycleDetectionTime(ref int pCycleDetectionTime)
        {
            Read(ref pCycleDetectionTime);
        }
    }
}
