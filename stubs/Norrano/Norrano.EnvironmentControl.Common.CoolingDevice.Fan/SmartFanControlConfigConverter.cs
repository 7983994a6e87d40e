// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): reads the PWM at which
// each vector of a fan curve starts.
using System;
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public static class SmartFanControlConfigConverter
    {
        // Fills temperature -> start PWM (0-255), in curve order: the first vector starts at the fan-start temperature
        // with StartPWM; each further vector starts where the previous one, rising by its slope, has reached.
        public static void GetStartPWMs(SmartFanControlConfig config, ref Dictionary<int, int> startPWMs)
        {
            if (config == null || config.FanConfig == null || startPWMs == null)
            {
                return;
            }

            startPWMs.Clear();

            double pwm = config.FanConfig.StartPWM;
            double slope = config.FanConfig.Slope;
            int temperature = config.FanConfig.TemperatureLimitValueOfFanStart;
            startPWMs[temperature] = config.FanConfig.StartPWM;

            foreach (FanExtraVectorConfig vector in config.ExtraVectorConfigs)
            {
                pwm = Math.Min(255, Math.Max(0, pwm + slope * (vector.StartLimit - temperature)));
                temperature = vector.StartLimit;
                slope = vector.Slope;
                startPWMs[temperature] = (int)Math.Round(pwm);
            }
        }
    }
}
