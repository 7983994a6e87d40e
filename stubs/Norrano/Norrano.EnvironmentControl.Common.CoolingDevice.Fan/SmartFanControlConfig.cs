// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): a fan curve as its first
// vector and the vectors that follow it.
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SmartFanControlConfig
    {
        public SmartGuardianFanConfig FanConfig { get; set; } = new SmartGuardianFanConfig();

        public List<FanExtraVectorConfig> ExtraVectorConfigs { get; set; } = new List<FanExtraVectorConfig>();
    }
}
