// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): software fan control on a
// second-generation (A4Axx) board, from the multi-curve profiles (SmartFanMultiCurveConfigProfileManagement) whose
// SoftwareOperationMode is set: the curve of the profile's mode, or its fixed setting.
using System;
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.SIV.Profile;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public class ControlFanSpeed2ndGenerationManagement : ControlFanSpeedManagementBase
    {
        public ControlFanSpeed2ndGenerationManagement() : base(FanControlGenerations.A4Axx, new SmartFanMultiCurveConfigProfileManagement(0))
        {
        }

        private SmartFanMultiCurveConfigProfileManagement Profiles
        {
            get { return (SmartFanMultiCurveConfigProfileManagement)StoredProfiles; }
        }

        // bKeepBoardSettings/bOverwrite: the user's answer to the overwrite warning; without overwrite no fan is taken over.
        public void Initialize(HardwareMonitoredDataCollection currentDatas, bool bKeepBoardSettings, bool bOverwrite)
        {
            Initialize(currentDatas);
            if (!bOverwrite)
            {
                ReleaseSoftwareFans();
            }
        }

        // PWM (0-255) of a curve at a temperature: off below the fan-off limit, full at the full-speed limit, StartPWM up to
        // the fan-start limit, then rising by the slope of the vector the temperature is in.
        public static double PwmAt(SmartFanControlConfig config, double temperature)
        {
            SmartGuardianFanConfig first = config.FanConfig;
            if (first.TemperatureLimitValueOfFanOff > 0 && temperature < first.TemperatureLimitValueOfFanOff)
            {
                return 0;
            }
            if (first.TemperatureLimitValueOfFanFullSpeed > 0 && temperature >= first.TemperatureLimitValueOfFanFullSpeed)
            {
                return 255;
            }
            if (temperature <= first.TemperatureLimitValueOfFanStart)
            {
                return first.StartPWM;
            }

            Dictionary<int, int> startPWMs = new Dictionary<int, int>();
            SmartFanControlConfigConverter.GetStartPWMs(config, ref startPWMs);
            int start = first.TemperatureLimitValueOfFanStart;
            double slope = first.Slope;
            foreach (FanExtraVectorConfig vector in config.ExtraVectorConfigs)
            {
                if (vector.StartLimit > start && vector.StartLimit <= temperature)
                {
                    start = vector.StartLimit;
                    slope = vector.Slope;
                }
            }
            return Math.Max(0, Math.Min(255, startPWMs[start] + slope * (temperature - start)));
        }

        protected override void ReadSoftwareFans(List<SoftwareFan> softwareFans)
        {
            Profiles.FanControlCount = SmartFanMultiCurveConfigProfileManagement.GetCount(ProfileSaveTypes.Default);
            for (int i = 0; i < Profiles.FanControlCount; i++)
            {
                SmartFanMultiCurveConfig config = null;
                Profiles.Read(i, ref config);
                if (config == null || !config.SoftwareOperationMode)
                {
                    continue;
                }
                SmartFanControlConfig curve = config.Mode == FanConfigMode.SmartMode ? config.SmartModeConfig : config.FixedModeConfig;
                softwareFans.Add(new SoftwareFan
                {
                    FanControlIndex = i,
                    Title = config.Title,
                    TemperatureInput = config.TemperatureInputSelection,
                    DutyAt = temperature => ToPercent(PwmAt(curve, temperature)),
                });
            }
        }
    }
}
