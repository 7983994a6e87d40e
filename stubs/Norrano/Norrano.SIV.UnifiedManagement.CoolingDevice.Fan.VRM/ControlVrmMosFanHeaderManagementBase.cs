// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM): a fan header that cools the
// board's VRM MOS (one whose title names the VRM): its curve follows the VRM MOS temperature input and starts no lower
// than the lowest duty that spun the fan in its calibration. The simulated board has no such header.
using System;
using System.Linq;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM
{
    public abstract class ControlVrmMosFanHeaderManagementBase
    {
        private const string VAL_TITLE_MARK = "VRM";

        // The board of that group number has a VRM MOS fan header.
        public bool IsExist(ulong groupNumber)
        {
            return groupNumber == SimulatedBoard.Instance.GroupNumber && SimulatedBoard.FanTitles.Any(title => IsVrmTitle(title));
        }

        public bool IsFanControlTitle(ulong groupNumber, string title)
        {
            return IsExist(groupNumber) && IsVrmTitle(title);
        }

        // The VRM MOS temperature input.
        protected static int TemperatureInputSelection
        {
            get { return Array.FindIndex(SimulatedBoard.TemperatureTitles, title => IsVrmTitle(title)); }
        }

        // The lowest duty (PWM 0-255) at which the calibrated fan spun; 0 without calibration.
        protected static double MinimumPwm(FanSpeedDataCollection calibration)
        {
            FanSpeedData[] spinning = (calibration ?? new FanSpeedDataCollection()).Where(data => data.RPM > 0).ToArray();
            return spinning.Length == 0 ? 0 : Math.Round(SmartFanDutyCycleConverter.ToPwm(255f, spinning.Min(data => data.PwmPercetage)));
        }

        private static bool IsVrmTitle(string title)
        {
            return title != null && title.IndexOf(VAL_TITLE_MARK, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
