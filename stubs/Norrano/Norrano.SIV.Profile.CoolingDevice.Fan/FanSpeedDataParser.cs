// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan): reads a fan's calibration table: how the
// fan is driven, whether its speed follows the duty, its speed range and the speed at a duty.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrano.SIV.Profile.CoolingDevice.Fan
{
    public static class FanSpeedDataParser
    {
        // A fan on a DC (voltage) header stops at the lowest duty, while a PWM fan keeps its minimum speed: voltage mode
        // when the point of the lowest duty reads 0 and another point spins.
        public static bool IsVoltageMode(List<FanSpeedData> fanSpeedDatas)
        {
            if (fanSpeedDatas == null || fanSpeedDatas.Count == 0)
            {
                return false;
            }
            FanSpeedData lowest = fanSpeedDatas.OrderBy(data => data.PwmPercetage).First();
            return lowest.RPM <= 0 && fanSpeedDatas.Any(data => data.RPM > 0);
        }

        // The speed follows the duty: the speeds the fan spun at differ by more than the tolerance (a fraction of the top
        // speed); readings of 0 (missed, or a stopped fan) don't count.
        public static bool IsControllable(FanSpeedDataCollection fanSpeedDatas, double tolerance)
        {
            List<float> speeds = (fanSpeedDatas ?? new FanSpeedDataCollection()).Where(data => data.RPM > 0).Select(data => data.RPM).ToList();
            return speeds.Count > 0 && (speeds.Max() - speeds.Min()) > tolerance * speeds.Max();
        }

        // -1 when no point has that duty.
        public static int IndexOfByPwmPercetage(List<FanSpeedData> fanSpeedDatas, float pwmPercetage)
        {
            return fanSpeedDatas == null ? -1 : fanSpeedDatas.FindIndex(data => data.PwmPercetage == pwmPercetage);
        }

        // The lowest speed the fan runs at (spinning points only) and the highest; both 0 when it never spins.
        public static void GetRange(FanSpeedDataCollection fanSpeedDatas, out int pMinimumRpm, out int pMaximumRpm)
        {
            pMinimumRpm = 0;
            pMaximumRpm = 0;
            List<FanSpeedData> spinning = (fanSpeedDatas ?? new FanSpeedDataCollection()).Where(data => data.RPM > 0).ToList();
            if (spinning.Count == 0)
            {
                return;
            }
            pMinimumRpm = (int)Math.Round(spinning.Min(data => data.RPM));
            pMaximumRpm = (int)Math.Round(spinning.Max(data => data.RPM));
        }

        // The point whose speed is nearest the target; -1 for an empty table.
        public static void FindClosestFanSpeed(FanSpeedDataCollection fanSpeedDatas, float targetFanSpeed, out int pIndex)
        {
            pIndex = -1;
            if (fanSpeedDatas == null)
            {
                return;
            }
            for (int i = 0; i < fanSpeedDatas.Count; i++)
            {
                if (pIndex < 0 || Math.Abs(fanSpeedDatas[i].RPM - targetFanSpeed) < Math.Abs(fanSpeedDatas[pIndex].RPM - targetFanSpeed))
                {
                    pIndex = i;
                }
            }
        }

        // The speed at a duty: the measured one, or the line between the two nearest measured duties around it (the
        // nearest end outside the table); 0 for an empty table.
        public static void FindFanSpeed(List<FanSpeedData> fanSpeedDatas, int pwmPercetage, out float pFanSpeed)
        {
            pFanSpeed = 0;
            if (fanSpeedDatas == null || fanSpeedDatas.Count == 0)
            {
                return;
            }
            List<FanSpeedData> points = fanSpeedDatas.OrderBy(data => data.PwmPercetage).ToList();
            FanSpeedData below = points.LastOrDefault(data => data.PwmPercetage <= pwmPercetage) ?? points[0];
            FanSpeedData above = points.FirstOrDefault(data => data.PwmPercetage >= pwmPercetage) ?? points[points.Count - 1];
            if (above.PwmPercetage == below.PwmPercetage)
            {
                pFanSpeed = below.RPM;
                return;
            }
            pFanSpeed = below.RPM + (above.RPM - below.RPM) * (pwmPercetage - below.PwmPercetage) / (above.PwmPercetage - below.PwmPercetage);
        }
    }
}
