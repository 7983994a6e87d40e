// Stand-in for the maker's engine (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan): the fan controller of a
// second-generation (A4Axx) board, on the simulated board: each header runs a multi-vector curve (SmartFanControlConfig;
// a fixed-mode setting is a flat one), read as thermald's software control reads it.
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;

namespace Norrano.Engine.EnvironmentControl.CoolingDevice.Fan
{
    public class SmartGuardianFanControlModule : FanControllerBase
    {
        public SmartGuardianFanControlModule() : base(2)
        {
        }

        // The header runs its curve by the board, not by software (thermald).
        public bool IsSoftwareOperationMode(int fanControlIndex)
        {
            return false;
        }

        // bSmartMode: the curve is a smart-mode one (the callers pass fixed-mode settings through the other overload).
        public void Set(int fanControlIndex, bool bSmartMode, SmartFanControlConfig config)
        {
            Set(fanControlIndex, config);
        }

        public void Set(int fanControlIndex, SmartFanControlConfig config)
        {
            if (config == null || config.FanConfig == null)
            {
                return;
            }
            SmartGuardianFanConfig first = config.FanConfig;
            List<double> breakpoints = new List<double>
            {
                first.TemperatureLimitValueOfFanOff - 0.5, first.TemperatureLimitValueOfFanOff, first.TemperatureLimitValueOfFanStart,
                first.TemperatureLimitValueOfFanFullSpeed - 0.5, first.TemperatureLimitValueOfFanFullSpeed,
            };
            foreach (FanExtraVectorConfig vector in config.ExtraVectorConfigs)
            {
                breakpoints.Add(vector.StartLimit);
            }
            SetCurve(fanControlIndex, breakpoints, temperature => ControlFanSpeed2ndGenerationManagement.PwmAt(config, temperature));
        }

        // What the header runs now, as a flat curve at its present duty.
        public void Get(int fanControlIndex, ref SmartFanControlConfig pConfig)
        {
            pConfig = pConfig ?? new SmartFanControlConfig();
            pConfig.ExtraVectorConfigs.Clear();
            double duty = InRange(fanControlIndex) ? SimulatedBoard.Instance.ReadDuty(fanControlIndex) : 0;
            pConfig.FanConfig = new SmartGuardianFanConfig { StartPWM = (byte)System.Math.Round(SmartFanDutyCycleConverter.ToPwm(255f, (float)duty)) };
        }

        // The board keeps what is set on it (the simulated board's state is stored as it is set).
        public void Write2NVRAM()
        {
        }
    }
}
