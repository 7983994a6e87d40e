// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary): the Smart Fan Auto
// profiles of a second-generation board: a level is the preset curve (SmartFanMultiCurveConfigProfileModulator) in
// every header's multi-curve profile.
using System;

using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary
{
    public class SmartFanMultiCurveConfigProfileCreator : SmartFanLevelProfileCreator<SmartFanMultiCurveConfig>
    {
        private readonly SmartFanMultiCurveConfigProfileModulator m_modulator = new SmartFanMultiCurveConfigProfileModulator();

        public SmartFanMultiCurveConfigProfileCreator(SmartGuardianFanControlModule fanControlManager)
            : base(fanControlManager, new SmartFanMultiCurveConfigProfileManagement(fanControlManager.FanControlCount))
        {
        }

        protected override SmartFanMultiCurveConfig NewProfile(int fanControlIndex, string title, FanSpeedControlModes controlMode, int temperatureInput)
        {
            SmartFanControlConfig fixedModeConfig;
            SmartFanMultiCurveConfig config;
            m_modulator.GetRPMFixedModeProfile(out fixedModeConfig);
            SmartFanMultiCurveConfigProfileManagement.Generate(fanControlIndex, false, title, controlMode, FanConfigMode.SmartMode, temperatureInput,
                                                               null, fixedModeConfig, out config);
            SetLevel(config, SmartFanLevels.Standard, IsCpuFan(title));
            config.Mode = FixedMode(fanControlIndex);
            return config;
        }

        protected override string TitleOf(SmartFanMultiCurveConfig config)
        {
            return config.Title;
        }

        protected override void SetLevel(SmartFanMultiCurveConfig config, SmartFanLevels level, bool bCpuFan)
        {
            SmartFanControlConfig curve;
            m_modulator.GetProfile(level, bCpuFan, out curve);
            config.SmartModeConfig = curve;
            config.Mode = FanConfigMode.SmartMode;
        }

        protected override bool IsLevel(SmartFanMultiCurveConfig config, SmartFanLevels level, bool bCpuFan, int minimumDuty)
        {
            SmartFanControlConfig curve;
            m_modulator.GetProfile(level, bCpuFan, out curve);
            curve.FanConfig.StartPWM = (byte)Math.Max(curve.FanConfig.StartPWM, minimumDuty);
            return config.Mode == FanConfigMode.SmartMode && IsSame(config.SmartModeConfig, curve);
        }
    }
}
