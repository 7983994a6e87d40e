// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.Depositary): the Smart Fan Auto profiles of a
// first-generation (GNxxxx) board: a level is the first vector of the preset curve (SmartFanMultiCurveConfigProfileModulator)
// as every header's curve.
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.Depositary
{
    public class SmartFanConfigProfileCreator : SmartFanLevelProfileCreator<SmartFanConfig>
    {
        private readonly SmartFanMultiCurveConfigProfileModulator m_modulator = new SmartFanMultiCurveConfigProfileModulator();

        public SmartFanConfigProfileCreator(FanControlModule fanControlManager)
            : base(fanControlManager, new SmartFanConfigProfileManagement(fanControlManager.FanControlCount))
        {
        }

        public void Read(out SmartFanLevels pLevel)
        {
            Read(null, null, out pLevel);
        }

        protected override SmartFanConfig NewProfile(int fanControlIndex, string title, FanSpeedControlModes controlMode, int temperatureInput)
        {
            SmartFanControlConfig fixedModeConfig;
            m_modulator.GetRPMFixedModeProfile(out fixedModeConfig);
            SmartFanConfig config = new SmartFanConfig { Title = title, FixedModeConfig = fixedModeConfig.FanConfig };
            SetLevel(config, SmartFanLevels.Standard, IsCpuFan(title));
            return config;
        }

        protected override string TitleOf(SmartFanConfig config)
        {
            return config.Title;
        }

        protected override void SetLevel(SmartFanConfig config, SmartFanLevels level, bool bCpuFan)
        {
            config.SmartModeConfig = Curve(level, bCpuFan);
            config.Mode = FanConfigMode.Automatic;
        }

        protected override bool IsLevel(SmartFanConfig config, SmartFanLevels level, bool bCpuFan, int minimumDuty)
        {
            return config.Mode == FanConfigMode.Automatic && IsSame(config.SmartModeConfig, Curve(level, bCpuFan));
        }

        private SmartGuardianFanConfigCollection Curve(SmartFanLevels level, bool bCpuFan)
        {
            SmartFanControlConfig curve;
            m_modulator.GetProfile(level, bCpuFan, out curve);
            return new SmartGuardianFanConfigCollection { curve.FanConfig };
        }
    }
}
