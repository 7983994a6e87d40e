using System.Linq;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using ThermalConsole.Utilities.Fan;
using Xunit;
using static ThermalConsole.Tests.Utilities.Fan.AdjustFanSpeedDataTests;

namespace ThermalConsole.Tests.Utilities.Fan
{
    public class FanSpeedDataConverterTests
    {
        // The minimum working duty is where the speed stops falling by more than 100 RPM a step (30 RPM for a fan
        // under 1000 RPM at full duty); points below it are not reasonable control points.
        [Fact]
        public void ToControlFanSpeedData_FlagsThePointsBelowTheMinimumWorkingDuty()
        {
            FanSpeedDataConverter converter = new FanSpeedDataConverter();
            ControlFanSpeedDataCollection points = new ControlFanSpeedDataCollection();
            bool fanExists;
            int minimumWorkload;

            converter.ToControlFanSpeedData(Table(2000, 1800, 1600, 1400, 1200, 1000, 800, 600, 550, 520, 0), ref points, out fanExists, out minimumWorkload);

            Assert.True(fanExists);
            Assert.Equal(30, minimumWorkload);
            Assert.Equal(11, points.Count);
            Assert.Equal(new[] { 20f, 10f, 0f }, points.Where(p => !p.ReasonableValue).Select(p => p.PwmPercetage));

            converter.GetMinimumWorkload(Table(900, 800, 700, 600, 500, 400, 300, 290, 280, 0, 0), out fanExists, out minimumWorkload);
            Assert.Equal(40, minimumWorkload);
        }

        // A table that never spins has no fan; one without a full-duty point falls back to 30 %.
        [Fact]
        public void GetMinimumWorkload_HandlesAStoppedFanAndAMissingFullDutyPoint()
        {
            FanSpeedDataConverter converter = new FanSpeedDataConverter();
            FanSpeedDataCollection noFullDuty = Table(2000, 1500, 1000);
            bool fanExists;
            int minimumWorkload;

            converter.GetMinimumWorkload(Table(0, 0, 0), out fanExists, out minimumWorkload);
            Assert.False(fanExists);
            Assert.Equal(0, minimumWorkload);

            noFullDuty[0].PwmPercetage = 95;
            converter.GetMinimumWorkload(noFullDuty, out fanExists, out minimumWorkload);
            Assert.True(fanExists);
            Assert.Equal(30, minimumWorkload);
        }

        // Control points go back to a plain table, and a target speed is rounded down to 100 RPM within the fan's range.
        [Fact]
        public void ToFanSpeedDataAndAdjustData_RoundTripAndClamp()
        {
            FanSpeedDataConverter converter = new FanSpeedDataConverter();
            FanSpeedDataCollection table = Table(2000, 1500, 600, 0);
            ControlFanSpeedDataCollection points = new ControlFanSpeedDataCollection();
            FanSpeedDataCollection back = new FanSpeedDataCollection();
            converter.ToControlFanSpeedData(table, ref points);
            converter.ToFanSpeedData(points, ref back);
            Assert.Equal(table.Select(d => (d.PwmPercetage, d.RPM)), back.Select(d => (d.PwmPercetage, d.RPM)));

            ControlFanSpeedData target = new ControlFanSpeedData { RPM = 1875 };
            converter.AdjustData(table, ref target);
            Assert.Equal(1800, target.RPM);
            target.RPM = 90;
            converter.AdjustData(table, ref target);
            Assert.Equal(600, target.RPM);
            target.RPM = 2500;
            converter.AdjustData(table, ref target);
            Assert.Equal(2000, target.RPM);
        }
    }
}
