// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM): the VRM MOS fan header of a
// third-generation board (ControlVrmMosFanHeaderManagementBase).
using Norrano.Simulation;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM
{
    public class ControlVrmMosFanHeader3rdGenerationManagement : ControlVrmMosFanHeaderManagementBase
    {
        // The header's profile for a preset level: on the VRM MOS input, its curves lifted to the fan's lowest
        // duty; stored.
        public bool WriteProfile(ulong groupNumber, int fanControlIndex, SmartFanLevels level, FanSpeedDataCollection calibration,
                                 ref SmartFanDataPointConfig pConfig, out bool pbModifyContent)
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
            pbModifyContent |= pConfig.LiftTo(MinimumPwm(calibration));
            new SmartFanDataPointConfigProfileManagement(SimulatedBoard.Instance.FanCount).Write(fanControlIndex, pConfig);
            return true;
        }
    }
}
