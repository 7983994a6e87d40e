// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage): the board's
// high-amperage fan header (the simulated board's pump header) and its protection, which keeps every curve of that
// header at or above a minimum duty. Whether the protection is on is stored in the data folder
// (HighAmperageFanHeader.txt: "Protection=True", on unless set otherwise).
using System;
using System.Globalization;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage
{
    public abstract class ControlHighAmperageFanHeaderManagementBase : IDisposable
    {
        private const string FileName = "HighAmperageFanHeader.txt";

        private const string VAL_FAN_CONTROL_TITLE = "PUMP";

        private readonly FanControlGenerations m_generation;

        protected ControlHighAmperageFanHeaderManagementBase(FanControlGenerations generation)
        {
            m_generation = generation;
        }

        // On a board of the manager's generation or a later one: the third generation's Smart Fan Advanced page asks the
        // second generation's manager.
        public bool IsSupported
        {
            get { return SimulatedBoard.Instance.Generation >= (int)m_generation && Array.IndexOf(SimulatedBoard.FanTitles, VAL_FAN_CONTROL_TITLE) >= 0; }
        }

        public string FanControlTitle
        {
            get { return IsSupported ? VAL_FAN_CONTROL_TITLE : string.Empty; }
        }

        // The lowest duty (percent) the header's fan may run at.
        public int MinimumDutyCyclePercentage
        {
            get { return IsSupported ? 25 : 0; }
        }

        public bool IsEnable()
        {
            bool bEnable;
            return IsSupported && (!bool.TryParse(StoredFile.ReadSetting(FileName, "Protection", string.Empty), out bEnable) || bEnable);
        }

        public bool IsHighAmperageFanTitle(string title)
        {
            return IsSupported && string.Equals(title, VAL_FAN_CONTROL_TITLE, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
        }

        // The minimum duty on the 0-255 PWM scale.
        protected double MinimumPwm
        {
            get { return Math.Round(SmartFanDutyCycleConverter.ToPwm(255f, MinimumDutyCyclePercentage)); }
        }
    }
}
