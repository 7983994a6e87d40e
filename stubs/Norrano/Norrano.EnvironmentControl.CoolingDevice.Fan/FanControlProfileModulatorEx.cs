// Stand-in for the maker's older framework (Norrano.EnvironmentControl.CoolingDevice.Fan): the older API's preset fan
// curves: three vectors on the preset curve of the level (SmartFanCoordinateSystemProfileModulator), from 30, 50 and 70
// degrees, full speed where that curve reaches it; with a calibration table, each duty is the one that gives the preset's
// share of the fan's top speed.
using System;
using System.Collections.Generic;
using System.Linq;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;

namespace Norrano.EnvironmentControl.CoolingDevice.Fan
{
    public class FanControlProfileModulatorEx
    {
        // The preset curve's points where the three vectors start.
        private static readonly int[] s_vectorStarts = { 1, 3, 5 };

        public void GetProfile(SmartFanLevels level, ref SmartGuardianFanConfigCollection pFanConfigs)
        {
            FanSpeedDataCollection noCalibration = new FanSpeedDataCollection();
            GetProfile(level, ref noCalibration, ref pFanConfigs);
        }

        public void GetProfile(SmartFanLevels level, ref FanSpeedDataCollection pCalibrateDatas, ref SmartGuardianFanConfigCollection pFanConfigs)
        {
            SmartFanDataPointSet curve;
            new SmartFanCoordinateSystemProfileModulator().GetProfile(level, false, out curve);
            List<SmartFanDataPoint> points = curve.DataPoints;
            List<FanSpeedData> table = (pCalibrateDatas ?? new FanSpeedDataCollection()).Where(data => data.RPM > 0).OrderBy(data => data.PwmPercetage).ToList();

            pFanConfigs.Clear();
            for (int i = 0; i < s_vectorStarts.Length; i++)
            {
                SmartFanDataPoint start = points[s_vectorStarts[i]];
                SmartFanDataPoint end = points[i + 1 < s_vectorStarts.Length ? s_vectorStarts[i + 1] : points.Count - 1];
                double startPwm = Calibrate(start.Y, table);
                pFanConfigs.Add(new SmartGuardianFanConfig
                {
                    TemperatureLimitValueOfFanStart = (byte)start.X,
                    StartPWM = (byte)Math.Round(startPwm),
                    Slope = (float)Math.Round((Calibrate(end.Y, table) - startPwm) / (end.X - start.X), 2),
                    DeltaTemperature = (byte)curve.DeltaTemperature,
                });
            }
            pFanConfigs[0].TemperatureLimitValueOfFanFullSpeed = (byte)points[points.Count - 1].X;
        }

        // The PWM (0-255) at which the calibrated fan runs the given PWM's share of its top speed, between the two table
        // points around that speed; the PWM as it is without a table.
        private static double Calibrate(double pwm, List<FanSpeedData> table)
        {
            if (table.Count == 0)
            {
                return pwm;
            }
            double targetRpm = pwm / 255 * table.Max(data => data.RPM);
            for (int i = 0; i < table.Count; i++)
            {
                if (table[i].RPM >= targetRpm)
                {
                    double duty = (i == 0) ? table[0].PwmPercetage
                        : table[i - 1].PwmPercetage + (table[i].PwmPercetage - table[i - 1].PwmPercetage) * (targetRpm - table[i - 1].RPM) / (table[i].RPM - table[i - 1].RPM);
                    return SmartFanDutyCycleConverter.ToPwm(255f, (float)duty);
                }
            }
            return 255;
        }
    }
}
