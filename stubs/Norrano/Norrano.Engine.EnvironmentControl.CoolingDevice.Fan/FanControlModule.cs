// Stand-in for the maker's engine (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan): the fan controller of a
// first-generation (GNxxxx) board, on the simulated board. A header's curve is a list of vectors, each from its fan-start
// temperature at its StartPWM rising by its slope; the first also sets where the fan is off and at full speed.
using System.Collections.Generic;
using System.Linq;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.CoolingDevice.Fan
{
    public class FanControlModule : FanControllerBase
    {
        public FanControlModule() : base(1)
        {
        }

        // The curves' temperatures are in the extended range (set around SetProtectValue by the callers).
        public bool UsingExtendedTemperature { get; set; }

        public void GetFanControlDisplayName(int fanControlIndex, out string pDisplayName)
        {
            GetFanControlTitle(fanControlIndex, out pDisplayName);
        }

        // The board reads every header's tachometer itself.
        public bool IsRequireSoftwareMonitor(int fanControlIndex)
        {
            return false;
        }

        // The controller's calibration status: a sweep starts or ends; the headers keep the duties last set (the caller
        // restores their profiles), so ResetCalibrationPwm has nothing left to give back.
        public void EnableCalibrateStatus(bool bEnable)
        {
            ForgetCalibration();
        }

        public void ConvertPwm2Percetage(int pwm, out int pPercentage)
        {
            pPercentage = (int)System.Math.Round(SmartFanDutyCycleConverter.ToPercetage(255f, pwm));
        }

        public void SetFanSpeedFixedMode(int fanControlIndex, int pwmPercentage)
        {
            if (InRange(fanControlIndex))
            {
                SimulatedBoard.Instance.SetDuty(fanControlIndex, pwmPercentage);
            }
        }

        public void SetProtectValue(int fanControlIndex, ref SmartGuardianFanConfigCollection pSmartModeConfig)
        {
            SetProtectValue(fanControlIndex, true, ref pSmartModeConfig);
        }

        // bApply: run the curve now (the callers always do).
        public void SetProtectValue(int fanControlIndex, bool bApply, ref SmartGuardianFanConfigCollection pSmartModeConfig)
        {
            if (!bApply || pSmartModeConfig == null || pSmartModeConfig.Count == 0)
            {
                return;
            }
            List<SmartGuardianFanConfig> vectors = pSmartModeConfig.OrderBy(v => v.TemperatureLimitValueOfFanStart).ToList();
            SmartGuardianFanConfig first = pSmartModeConfig[0];
            List<double> breakpoints = vectors.Select(v => (double)v.TemperatureLimitValueOfFanStart).ToList();
            breakpoints.AddRange(breakpoints.Select(t => t - 0.5).ToList());
            breakpoints.AddRange(new double[] { first.TemperatureLimitValueOfFanOff - 0.5, first.TemperatureLimitValueOfFanOff,
                                                first.TemperatureLimitValueOfFanFullSpeed - 0.5, first.TemperatureLimitValueOfFanFullSpeed });
            SetCurve(fanControlIndex, breakpoints, temperature => PwmAt(first, vectors, temperature));
        }

        private static double PwmAt(SmartGuardianFanConfig first, List<SmartGuardianFanConfig> vectors, double temperature)
        {
            if (first.TemperatureLimitValueOfFanOff > 0 && temperature < first.TemperatureLimitValueOfFanOff)
            {
                return 0;
            }
            if (first.TemperatureLimitValueOfFanFullSpeed > 0 && temperature >= first.TemperatureLimitValueOfFanFullSpeed)
            {
                return 255;
            }
            SmartGuardianFanConfig vector = vectors.LastOrDefault(v => v.TemperatureLimitValueOfFanStart <= temperature);
            if (vector == null)
            {
                return vectors[0].StartPWM;
            }
            return System.Math.Max(0, System.Math.Min(255, vector.StartPWM + vector.Slope * (temperature - vector.TemperatureLimitValueOfFanStart)));
        }
    }
}
