// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): auto fan stop on a
// second-generation board (ControlAutoFanStopManagementBase): a curve asks for a stop zone when its fan-off temperature
// is above 0 degrees.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public class ControlAutoFanStop2ndGenerationManagement : ControlAutoFanStopManagementBase<SmartFanMultiCurveConfig>
    {
        private static readonly ControlAutoFanStop2ndGenerationManagement s_instance = new ControlAutoFanStop2ndGenerationManagement();

        public ControlAutoFanStop2ndGenerationManagement() : base(FanControlGenerations.SecondGeneration)
        {
        }

        public static ControlAutoFanStop2ndGenerationManagement Instance
        {
            get { return s_instance; }
        }

        protected override bool AsksForStop(SmartFanMultiCurveConfig config)
        {
            return config.Mode == FanConfigMode.SmartMode && config.SmartModeConfig.FanConfig.TemperatureLimitValueOfFanOff > 0;
        }

        protected override string TitleOf(SmartFanMultiCurveConfig config)
        {
            return config.Title;
        }
    }
}
