// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage): the high-amperage
// fan header of a third-generation board (ControlHighAmperageFanHeaderManagementBase): its data-point curves are lifted
// to the minimum duty, in the stored profile.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.Simulation;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage
{
    public class ControlHighAmperageFanHeader3rdGenerationManagement : ControlHighAmperageFanHeaderManagementBase
    {
        private static readonly ControlHighAmperageFanHeader3rdGenerationManagement s_instance = new ControlHighAmperageFanHeader3rdGenerationManagement();

        public ControlHighAmperageFanHeader3rdGenerationManagement() : base(FanControlGenerations.ThirdGeneration)
        {
        }

        public static ControlHighAmperageFanHeader3rdGenerationManagement Instance
        {
            get { return s_instance; }
        }

        // No curve of the profile runs below the minimum duty (any profile of another header qualifies).
        public bool IsQualify(SmartFanDataPointConfig config)
        {
            if (!IsHighAmperageFanTitle(config.Title))
            {
                return true;
            }
            foreach (SmartFanDataPointSet set in config.ModeSettings)
            {
                if (set.DataPoints.Exists(point => point.Y < MinimumPwm))
                {
                    return false;
                }
            }
            return true;
        }

        // The header's profile for a preset level: its curves lifted to the minimum duty, and stored.
        public bool WriteProfile(int fanControlIndex, SmartFanLevels level, ref SmartFanDataPointConfig pConfig, out bool pbModifyContent)
        {
            bool bIsOk = ModifyProfile(fanControlIndex, level, ref pConfig, out pbModifyContent);
            if (bIsOk && IsHighAmperageFanTitle(pConfig.Title))
            {
                new SmartFanDataPointConfigProfileManagement(SimulatedBoard.Instance.FanCount).Write(fanControlIndex, pConfig);
            }
            return bIsOk;
        }

        public bool ModifyProfile(int fanControlIndex, SmartFanLevels level, ref SmartFanDataPointConfig pConfig, out bool pbModifyContent)
        {
            pbModifyContent = false;
            if (pConfig == null)
            {
                return false;
            }
            if (IsHighAmperageFanTitle(pConfig.Title))
            {
                pbModifyContent = pConfig.LiftTo(MinimumPwm);
            }
            return true;
        }
    }
}
