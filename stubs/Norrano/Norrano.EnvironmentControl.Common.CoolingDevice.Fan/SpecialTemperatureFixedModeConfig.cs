// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the fixed-speed setting of
// a second-generation fan profile, a flat fan curve.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SpecialTemperatureFixedModeConfig : SmartFanControlConfig
    {
        public SpecialTemperatureFixedModeConfig()
        {
        }

        public SpecialTemperatureFixedModeConfig(SmartFanControlConfig source)
        {
            if (source != null)
            {
                FanConfig = source.FanConfig;
                ExtraVectorConfigs = source.ExtraVectorConfigs;
            }
        }
    }
}
