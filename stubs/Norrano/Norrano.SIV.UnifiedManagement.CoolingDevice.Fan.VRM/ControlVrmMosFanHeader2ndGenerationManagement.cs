// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM): the VRM MOS fan header of a
// second-generation board (ControlVrmMosFanHeaderManagementBase).
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM
{
    public class ControlVrmMosFanHeader2ndGenerationManagement : ControlVrmMosFanHeaderManagementBase
    {
        // The header's profile for a preset level: on the VRM MOS input, its curve starting no lower than the fan's lowest
        // duty; stored.
        public bool WriteProfile(ulong groupNumber, int fanControlIndex, SmartFanLevels level, FanSpeedDataCollection calibration,
                                 ref SmartFanMultiCurveConfig pConfig, out bool pbModifyContent)
        {
            pbModifyContent = false;
            if (pConfig == null || !IsFanControlTitle(groupNumber, pConfig.Title))
            {
                return pConfig != null;
            }
            if (pConfig.TemperatureInputSelection != TemperatureInputSelection)
            {
                pConfig.TemperatureInputSelection = TemperatureInputSelection;
                pbModifyContent = true;
            }
            double minimumPwm = MinimumPwm(calibration);
            if (pConfig.SmartModeConfig.FanConfig.StartPWM < minimumPwm)
            {
                pConfig.SmartModeConfig.FanConfig.StartPWM = (byte)minimumPwm;
                pbModifyContent = true;
            }
            new SmartFanMultiCurveConfigProfileManagement(SimulatedBoard.Instance.FanCount).Write(fanControlIndex, pConfig);
            return true;
        }
    }
}
