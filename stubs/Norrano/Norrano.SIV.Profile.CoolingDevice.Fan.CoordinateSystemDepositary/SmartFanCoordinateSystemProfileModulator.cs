// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary): the preset fan
// curves of a third-generation board as data points (temperature in Celsius, PWM 0-255): the curve of each level, its
// stair-step form and the fixed-speed set.
using System;
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary
{
    public class SmartFanCoordinateSystemProfileModulator
    {
        // The temperatures of a preset curve's eight points; the first at 0 (no stop zone), the last where it reaches full speed.
        private static readonly double[] s_temperatures = { 0, 30, 40, 50, 60, 70, 80, 90 };

        private const int VAL_DELTA_TEMPERATURE = 3;

        // A processor fan's curve never runs below this duty (percent).
        private const int VAL_PROCESSOR_MINIMUM_DUTY = 30;

        // Duty (percent) at each point, per level.
        private static readonly Dictionary<SmartFanLevels, double[]> s_duties = new Dictionary<SmartFanLevels, double[]>
        {
            { SmartFanLevels.Silent, new double[] { 20, 20, 25, 30, 40, 55, 75, 100 } },
            { SmartFanLevels.Standard, new double[] { 30, 30, 35, 45, 55, 70, 85, 100 } },
            { SmartFanLevels.Performance, new double[] { 40, 40, 50, 60, 70, 80, 90, 100 } },
            { SmartFanLevels.Turbo, new double[] { 50, 50, 60, 70, 80, 90, 100, 100 } },
            { SmartFanLevels.LowestBound, new double[] { 10, 10, 15, 20, 30, 45, 65, 100 } },
        };

        public void GetProfile(SmartFanLevels level, bool bProcessorFanControl, out SmartFanDataPointSet pDataPointSet)
        {
            double[] duties;
            if (!s_duties.TryGetValue(level, out duties))
            {
                duties = s_duties[SmartFanLevels.Standard];
            }
            pDataPointSet = new SmartFanDataPointSet { Mode = FanConfigMode.Smart, DeltaTemperature = VAL_DELTA_TEMPERATURE };
            for (int i = 0; i < s_temperatures.Length; i++)
            {
                double duty = bProcessorFanControl ? Math.Max(duties[i], VAL_PROCESSOR_MINIMUM_DUTY) : duties[i];
                pDataPointSet.DataPoints.Add(new SmartFanDataPoint(s_temperatures[i], Math.Round(SmartFanDutyCycleConverter.ToPwm(255f, (float)duty))));
            }
        }

        // The stair-step curve with the steps of the given curve.
        public void GetStairStepModeProfile(SmartFanDataPointSet sourceDataPointSet, out SmartFanDataPointSet pDataPointSet)
        {
            pDataPointSet = new SmartFanDataPointSet { Mode = FanConfigMode.StairStepping, DeltaTemperature = sourceDataPointSet.DeltaTemperature };
            foreach (SmartFanDataPoint point in sourceDataPointSet.DataPoints)
            {
                pDataPointSet.DataPoints.Add(new SmartFanDataPoint(point.X, point.Y));
            }
        }

        public void GetStairStepModeProfile(out SmartFanDataPointSet pDataPointSet)
        {
            SmartFanDataPointSet standard;
            GetProfile(SmartFanLevels.Standard, false, out standard);
            GetStairStepModeProfile(standard, out pDataPointSet);
        }

        // Half speed.
        public void GetRPMFixedModeProfile(out SmartFanDataPointSet pDataPointSet)
        {
            GetRPMFixedModeProfile(128, 70, out pDataPointSet);
        }

        // A fixed duty (PWM 0-255) up to the given temperature, full speed from there on.
        public void GetRPMFixedModeProfile(int pwm, int temperature, out SmartFanDataPointSet pDataPointSet)
        {
            pDataPointSet = new SmartFanDataPointSet { Mode = FanConfigMode.RPMFixed, DeltaTemperature = VAL_DELTA_TEMPERATURE };
            pDataPointSet.DataPoints.Add(new SmartFanDataPoint(0, pwm));
            pDataPointSet.DataPoints.Add(new SmartFanDataPoint(temperature, pwm));
            pDataPointSet.DataPoints.Add(new SmartFanDataPoint(temperature, 255));
        }
    }
}
