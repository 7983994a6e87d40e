// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan): the stored profile of one fan header on a
// first-generation (GNxxxx) board (SmartFanConfigProfileManagement keeps them): its curve vectors and a fixed setting.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;

namespace Norrano.SIV.Profile.CoolingDevice.Fan
{
    public class SmartFanConfig
    {
        public string Title { get; set; } = string.Empty;

        // Automatic: the header follows SmartModeConfig; Manually: it runs at FixedModeConfig.StartPWM.
        public FanConfigMode Mode { get; set; } = FanConfigMode.Automatic;

        public SmartGuardianFanConfigCollection SmartModeConfig { get; set; } = new SmartGuardianFanConfigCollection();

        public SmartGuardianFanConfig FixedModeConfig { get; set; } = new SmartGuardianFanConfig();
    }
}
