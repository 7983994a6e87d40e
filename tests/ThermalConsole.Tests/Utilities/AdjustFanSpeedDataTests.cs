using System.Linq;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Xunit;
using AdjustFanSpeedData = ThermalConsole.Utilities.AdjustFanSpeedData;
using static ThermalConsole.Tests.Utilities.Fan.AdjustFanSpeedDataTests;

namespace ThermalConsole.Tests.Utilities
{
    // The older calibration window's cleaning of a sweep's table (PWM from 100 % down in steps of 10).
    public class AdjustFanSpeedDataTests
    {
        private static float[] Rpms(FanSpeedDataCollection table)
        {
            return table.Select(data => data.RPM).ToArray();
        }

        [Fact]
        public void Adjust4PwmMode_CarriesTheLastReadingIntoZeroReadings()
        {
            FanSpeedDataCollection table = Table(2000, 0, 1600, 0, 0, 1000);

            new AdjustFanSpeedData().Adjust4PwmMode(ref table);

            Assert.Equal(new float[] { 2000, 2000, 1600, 1600, 1600, 1000 }, Rpms(table));
        }

        [Fact]
        public void Adjust4PwmMode_LeavesAFanStoppedAtFullDuty()
        {
            FanSpeedDataCollection table = Table(0, 0, 900);

            new AdjustFanSpeedData().Adjust4PwmMode(ref table);

            Assert.Equal(new float[] { 0, 0, 900 }, Rpms(table));
        }

        // A zero between two readings is drawn on the slope of the next two points; a zero beside another zero is a fan
        // that stopped at low voltage and stays zero.
        [Fact]
        public void Adjust4VoltageMode_InterpolatesAMissedReadingAndKeepsTheStop()
        {
            FanSpeedDataCollection table = Table(2000, 1800, 0, 1400, 1200, 0, 0);

            new AdjustFanSpeedData().Adjust4VoltageMode(ref table);

            Assert.Equal(new float[] { 2000, 1800, 1600, 1400, 1200, 0, 0 }, Rpms(table));
        }

        [Fact]
        public void Rearrange4PwmMode_KeepsEveryReadingUnderTheFullDutyReading()
        {
            FanSpeedDataCollection table = Table(2000, 1800, 2100, 0);

            new AdjustFanSpeedData().Rearrange4PwmMode(ref table);

            Assert.Equal(new float[] { 2000, 1800, 1800, 1800 }, Rpms(table));
        }

        [Fact]
        public void Rearrange4VoltageMode_RecalculatesAReadingAboveTheFullDutyReading()
        {
            FanSpeedDataCollection table = Table(2000, 2200, 1600, 1400, 1200);

            new AdjustFanSpeedData().Rearrange4VoltageMode(ref table);

            Assert.Equal(new float[] { 2000, 1800, 1600, 1400, 1200 }, Rpms(table));
        }
    }
}
