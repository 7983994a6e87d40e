// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage): the high-amperage
// fan header of a second-generation board (ControlHighAmperageFanHeaderManagementBase): its curves start no lower than
// the minimum duty, in the stored profile.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage
{
    public class ControlHighAmperageFanHeader2ndGenerationManagement : ControlHighAmperageFanHeaderManagementBase
    {
        private static readonly ControlHighAmperageFanHeader2ndGenerationManagement s_instance = new ControlHighAmperageFanHeader2ndGenerationManagement();

        public ControlHighAmperageFanHeader2ndGenerationManagement() : base(FanControlGenerations.SecondGeneration)
        {
        }

        public static ControlHighAmperageFanHeader2ndGenerationManagement Instance
        {
            get { return s_instance; }
        }

        // The header's profile for a preset level: its curve and fixed setting lifted to the minimum duty, and stored.
        public bool WriteProfile(int fanControlIndex, SmartFanLevels level, ref SmartFanMultiCurveConfig pConfig, out bool pbModifyContent)
        {
            pbModifyContent = false;
            if (pConfig == null)
            {
                return false;
            }
            if (!IsHighAmperageFanTitle(pConfig.Title))
            {
                return true;
            }
            foreach (SmartFanControlConfig config in new SmartFanControlConfig[] { pConfig.SmartModeConfig, pConfig.FixedModeConfig })
            {
                if (config != null && config.FanConfig.StartPWM < MinimumPwm)
                {
                    config.FanConfig.StartPWM = (byte)MinimumPwm;
                    pbModifyContent = true;
                }
            }
            new SmartFanMultiCurveConfigProfileManagement(SimulatedBoard.Instance.FanCount).Write(fanControlIndex, pConfig);
            return true;
        }
    }
}
