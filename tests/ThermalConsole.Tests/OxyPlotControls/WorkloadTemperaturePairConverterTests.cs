/*
 * Checks WorkloadTemperaturePairConverter, which turns the fan curve chart's points, temperature
 * against workload in percent, into stored fan settings and back. The settings hold duties as PWM
 * on a 0 to 255 scale, so a workload of W % maps to W × 2.55: 20 % is 51, 80 % is 204 and 90 % is
 * 229.5. The tests trace a config collection, a fan config with extra vectors and a curve data set
 * through that scale, and one input the converter refuses.
 */
using System.Collections.Generic;
using System.Linq;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.OxyPlotControls.Data.Fan;
using Xunit;

namespace ThermalConsole.Tests.OxyPlotControls
{
    public class WorkloadTemperaturePairConverterTests
    {
        /// <summary>
        /// Arguments are read in pairs, temperature first and workload second, so their count must
        /// be even.
        /// </summary>
        private static List<WorkloadTemperaturePair> Pairs(params double[] temperatureWorkload)
        {
            List<WorkloadTemperaturePair> pairs = new List<WorkloadTemperaturePair>();
            for (int i = 0; i < temperatureWorkload.Length; i += 2)
            {
                pairs.Add(new WorkloadTemperaturePair(temperatureWorkload[i], temperatureWorkload[i + 1]));
            }
            return pairs;
        }

        /// <summary>
        /// Flattens back in the same temperature, workload order, so expected arrays read like
        /// Pairs arguments.
        /// </summary>
        private static double[] Flat(List<WorkloadTemperaturePair> pairs)
        {
            return pairs.SelectMany(p => new[] { p.Temperature, p.Workload }).ToArray();
        }

        [Fact]
        public void FanConfigCollection_BecomesChartPointsInPercent()
        {
            SmartGuardianFanConfigCollection configs = new SmartGuardianFanConfigCollection
            {
                new SmartGuardianFanConfig { StartPWM = 51, TemperatureLimitValueOfFanOff = 30, TemperatureLimitValueOfFanStart = 40 },
                new SmartGuardianFanConfig { StartPWM = 204, TemperatureLimitValueOfFanStart = 60, TemperatureLimitValueOfFanFullSpeed = 70 },
            };
            List<WorkloadTemperaturePair> pairs = new List<WorkloadTemperaturePair>();

            WorkloadTemperaturePairConverter.To(configs, ref pairs);

            // Expected: an idle point (0, 0), the first config's 51 shown as 20 % at both 30 and
            // 40, the second config's 204 as 80 % at 60, 100 % at its full speed limit 70, and a
            // closing point (100, 100).
            Assert.Equal(new double[] { 0, 0, 30, 20, 40, 20, 60, 80, 70, 100, 100, 100 }, Flat(pairs));
        }

        [Fact]
        public void ChartPoints_BecomeFanConfigCollectionInPwm()
        {
            SmartGuardianFanConfigCollection configs = new SmartGuardianFanConfigCollection();

            WorkloadTemperaturePairConverter.To(Pairs(0, 0, 30, 20, 40, 20, 50, 40, 60, 60, 70, 80, 80, 100, 100, 100), ref configs);

            // Each step's workload becomes a config's StartPWM: 20, 40 and 60 % give 51, 102 and
            // 153.
            Assert.Equal(new byte[] { 51, 102, 153 }, configs.Select(c => c.StartPWM).Take(3).ToArray());
            Assert.Equal(30, configs[0].TemperatureLimitValueOfFanOff);
            Assert.Equal(40, configs[0].TemperatureLimitValueOfFanStart);
            // Slope is in PWM per degree: the first rise, 20 % to 40 % between 40 and 50 degrees,
            // is 51 PWM over 10 degrees, 5.1.
            Assert.Equal(5.1f, configs[0].Slope);
        }

        // Chart -> fan curve (first vector and extra vectors) -> chart gives back the edited points.
        [Fact]
        public void ChartPoints_RoundTripThroughSmartFanControlConfig()
        {
            SmartFanControlConfig config = new SmartFanControlConfig();
            List<WorkloadTemperaturePair> pairs = new List<WorkloadTemperaturePair>();

            WorkloadTemperaturePairConverter.To(Pairs(0, 0, 30, 20, 40, 20, 50, 40, 60, 60, 70, 80, 80, 100, 100, 100), ref config);
            WorkloadTemperaturePairConverter.ToGeneric(config, ref pairs);

            Assert.Equal(51, config.FanConfig.StartPWM);
            Assert.Equal(80, config.FanConfig.TemperatureLimitValueOfFanFullSpeed);
            // The first vector reaches full speed at 80 degrees; the rises starting at 50, 60 and
            // 70 go into extra vectors, the last ending at 100.
            Assert.Equal(new[] { 50, 60, 70 }, config.ExtraVectorConfigs.Select(v => v.StartLimit).ToArray());
            Assert.Equal(100, config.ExtraVectorConfigs.Last().FullLimit);
            // Every edited point comes back except the idle one: (0, 0) returns as (30, 0).
            Assert.Equal(new double[] { 30, 0, 30, 20, 40, 20, 50, 40, 60, 60, 70, 80, 80, 100, 100, 100 }, Flat(pairs));
        }

        // Ten chart points make a curve data set (PWM 0-255) without the idle and closing points; it converts back.
        [Fact]
        public void TenChartPoints_MakeACurveDataSetAndBack()
        {
            SmartFanDataPointSet dataSet = new SmartFanDataPointSet();
            List<WorkloadTemperaturePair> pairs = new List<WorkloadTemperaturePair>();

            WorkloadTemperaturePairConverter.To(Pairs(0, 0, 20, 0, 30, 20, 40, 20, 50, 40, 60, 60, 70, 80, 80, 90, 90, 100, 100, 100), ref dataSet);
            WorkloadTemperaturePairConverter.To(dataSet.Mode, dataSet, false, ref pairs);

            Assert.Equal(FanConfigMode.RPMCustomized, dataSet.Mode);
            // Eight Y values for ten pairs: the idle (0, 0) and closing (100, 100) are left out,
            // and the workloads 0, 20, 20, 40, 60, 80, 90, 100 become PWM by × 2.55.
            Assert.Equal(new double[] { 0, 51, 51, 102, 153, 204, 229.5, 255 }, dataSet.DataPoints.Select(p => p.Y).ToArray());
            // Converting back adds the two dropped points again, the idle one as (20, 0) at the
            // first kept point's temperature.
            Assert.Equal(new double[] { 20, 0, 20, 0, 30, 20, 40, 20, 50, 40, 60, 60, 70, 80, 80, 90, 90, 100, 100, 100 }, Flat(pairs));
        }

        [Fact]
        public void ChartPoints_WithAWorkloadAtIdle_AreRefused()
        {
            SmartFanDataPointSet dataSet = new SmartFanDataPointSet();

            WorkloadTemperaturePairConverter.To(Pairs(0, 10, 20, 0, 30, 20, 40, 20, 50, 40, 60, 60, 70, 80, 80, 90, 90, 100, 100, 100), ref dataSet);

            // The only difference from the accepted input is (0, 10) in place of (0, 0), and it
            // leaves the data set in Generic mode with no points.
            Assert.Equal(FanConfigMode.Generic, dataSet.Mode);
            Assert.Empty(dataSet.DataPoints);
        }
    }
}
