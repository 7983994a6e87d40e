// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary): the Smart Fan
// Auto profiles of a third-generation board: a level is the preset curve (SmartFanCoordinateSystemProfileModulator) as
// the level-control set of every header's data-point profile. A new profile also holds the stair-step and fixed sets.
using System;
using System.Collections.Generic;

using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary
{
    public class SmartFanDataPointConfigProfileCreator : SmartFanLevelProfileCreator<SmartFanDataPointConfig>
    {
        private readonly SmartFanCoordinateSystemProfileModulator m_modulator = new SmartFanCoordinateSystemProfileModulator();

        public SmartFanDataPointConfigProfileCreator(SmartGuardianFanControlCoordinateSystemModule fanControlManager)
            : base(fanControlManager, new SmartFanDataPointConfigProfileManagement(fanControlManager.HardwareInfo.FanControlCount))
        {
        }

        protected override SmartFanDataPointConfig NewProfile(int fanControlIndex, string title, FanSpeedControlModes controlMode, int temperatureInput)
        {
            SmartFanDataPointSet stairStep;
            SmartFanDataPointSet fixedSpeed;
            SmartFanDataPointConfig config;
            m_modulator.GetStairStepModeProfile(out stairStep);
            m_modulator.GetRPMFixedModeProfile(out fixedSpeed);
            SmartFanDataPointConfigProfileManagement.Generate(fanControlIndex, false, title, controlMode, FanConfigMode.LevelControl, temperatureInput,
                                                              new List<SmartFanDataPointSet> { stairStep, fixedSpeed }, out config);
            SetLevel(config, SmartFanLevels.Standard, IsCpuFan(title));
            config.Mode = FixedMode(fanControlIndex);
            return config;
        }

        protected override string TitleOf(SmartFanDataPointConfig config)
        {
            return config.Title;
        }

        protected override void SetLevel(SmartFanDataPointConfig config, SmartFanLevels level, bool bCpuFan)
        {
            SmartFanDataPointSet curve;
            m_modulator.GetProfile(level, bCpuFan, out curve);
            curve.Mode = FanConfigMode.LevelControl;
            int index = config.IndexOfModeSettings(FanConfigMode.LevelControl);
            if (index < 0)
            {
                config.ModeSettings.Insert(0, curve);
            }
            else
            {
                config.ModeSettings[index] = curve;
            }
            config.Mode = FanConfigMode.LevelControl;
        }

        protected override bool IsLevel(SmartFanDataPointConfig config, SmartFanLevels level, bool bCpuFan, int minimumDuty)
        {
            SmartFanDataPointSet curve;
            m_modulator.GetProfile(level, bCpuFan, out curve);
            curve.Mode = FanConfigMode.LevelControl;
            curve.DataPoints.ForEach(point => point.Y = Math.Max(point.Y, minimumDuty));
            int index = config.IndexOfModeSettings(FanConfigMode.LevelControl);
            return config.Mode == FanConfigMode.LevelControl && index >= 0 && IsSame(config.ModeSettings[index], curve);
        }
    }
}
