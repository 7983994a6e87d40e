// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor.SystemAlert): the older API's
// access to the stored system-alert configuration (SystemAlertDataConfigSimpleStream).
using Norrano.SIV.Profile.HardwareMonitor.SystemAlert;

namespace Norrano.EnvironmentControl.HardwareMonitor.SystemAlert
{
    public class SystemAlertDataConfigManagerEx : SystemAlertDataConfigSimpleStream
    {
        // The scan interval a new alert configuration gets, until one is stored.
        private const int DefaultCycleDetectionTime = 3;

        // The stored scan interval in seconds.
        public void GetCycleDetectionTime(ref int pCycleDetectionTime)
        {
            pCycleDetectionTime = DefaultCycleDetectionTime;
            if (IsExist())
            {
                Read(ref pCycleDetectionTime);
            }
        }
    }
}
