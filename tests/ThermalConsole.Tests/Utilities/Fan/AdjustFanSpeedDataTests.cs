using System.Linq;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using ThermalConsole.Utilities.Fan;
using Xunit;

namespace ThermalConsole.Tests.Utilities.Fan
{
    public class AdjustFanSpeedDataTests
    {
        // A calibration table as the sweep measures it: (duty, RPM) from full duty down.
        internal static FanSpeedDataCollection Table(params float[] rpms)
        {
            FanSpeedDataCollection table = new FanSpeedDataCollection();
            for (int i = 0; i < rpms.Length; i++)
            {
                table.Add(new FanSpeedData { PwmPercetage = 100 - 10 * i, RPM = rpms[i] });
            }
            return table;
        }

        // A PWM fan keeps spinning at the lowest duty, so a zero reading in between is a missed reading: it takes the
        // reading of the step above.
        [Fact]
        public void Adjust_FillsTheZeroGapsOfAPwmFan()
        {
            FanSpeedDataCollection table = Table(2000, 0, 1600, 1400, 0, 0, 800, 700, 600, 500, 400);
            bool changed;

            Assert.True(new AdjustFanSpeedData().Adjust(ref table, out changed));

            Assert.True(changed);
            Assert.Equal(new float[] { 2000, 2000, 1600, 1400, 1400, 1400, 800, 700, 600, 500, 400 }, table.Select(d => d.RPM));
        }

        // A DC fan stops at low voltage: a zero between two readings is worked out from the slope of the readings
        // after it, the zeros of the stopped fan stay, a reading over the full-duty one below 60 % is dropped, and a
        // negative reading becomes 0.
        [Fact]
        public void Adjust_InterpolatesAndClampsTheReadingsOfAVoltageFan()
        {
            FanSpeedDataCollection table = Table(2000, 1800, 0, 1400, 1200, 2500, 800, 0, -5, 0, 0);
            bool changed;

            Assert.True(new AdjustFanSpeedData().Adjust(ref table, out changed));

            Assert.True(changed);
            Assert.Equal(new float[] { 2000, 1800, 1600, 1400, 1200, 0, 800, 0, 0, 0, 0 }, table.Select(d => d.RPM));
        }

        // A fan whose speed does not follow the duty is left as measured; an empty table fails.
        [Fact]
        public void Adjust_LeavesAnUncontrollableFanAndRejectsAnEmptyTable()
        {
            FanSpeedDataCollection flat = Table(1000, 0, 1000, 990, 1000, 1000, 1000, 1000, 1000, 1000, 1000);
            FanSpeedDataCollection empty = new FanSpeedDataCollection();
            bool changed;

            Assert.True(new AdjustFanSpeedData().Adjust(ref flat, out changed));
            Assert.Equal(0, flat[1].RPM);
            Assert.False(new AdjustFanSpeedData().Adjust(ref empty, out changed));
        }
    }
}
