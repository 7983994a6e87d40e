// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): auto fan stop on a
// third-generation board (ControlAutoFanStopManagementBase): a data-point curve asks for a stop zone when its first
// point is above 0 degrees.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public class ControlAutoFanStop3rdGenerationManagement : ControlAutoFanStopManagementBase<SmartFanDataPointConfig>
    {
        private static readonly ControlAutoFanStop3rdGenerationManagement s_instance = new ControlAutoFanStop3rdGenerationManagement();

        public ControlAutoFanStop3rdGenerationManagement() : base(FanControlGenerations.ThirdGeneration)
        {
        }

        public static ControlAutoFanStop3rdGenerationManagement Instance
        {
            get { return s_instance; }
        }

        protected override bool AsksForStop(SmartFanDataPointConfig config)
        {
            int index = config.IndexOfModeSettings(config.Mode);
            return (config.Mode == FanConfigMode.Smart || config.Mode == FanConfigMode.StairStepping)
                   && index >= 0 && config.ModeSettings[index].DataPoints.Count > 0 && config.ModeSettings[index].DataPoints[0].X > 0;
        }

        protected override string TitleOf(SmartFanDataPointConfig config)
        {
            return config.Title;
        }
    }
}
