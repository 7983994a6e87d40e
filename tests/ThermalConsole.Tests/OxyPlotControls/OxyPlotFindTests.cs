/*
 * Checks how OxyPlotFind picks an axis index from a model laid out like a live chart's, with the
 * bottom time axis at index 0 and the value axes after it.
 */
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.OxyPlotControls.Data;
using OxyPlot;
using OxyPlot.Axes;
using Xunit;

namespace ThermalConsole.Tests.OxyPlotControls
{
    public class OxyPlotFindTests
    {
        // A live chart's axes: time at the bottom, then value axes told apart by unit.
        private static PlotModel Chart()
        {
            PlotModel model = new PlotModel();
            model.Axes.Add(new DateTimeAxis { Position = AxisPosition.Bottom });
            // The value axes take indexes 1 to 5 in this order, so an expected index is the unit's
            // place in this list plus one.
            foreach (string unit in new[] { "RPM", "MHz", "℉", "V", "W" })
            {
                model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Unit = unit });
            }
            return model;
        }

        /// <summary>
        /// Fan, Clock, Temperature and Voltage each land on the axis with their unit; Power and
        /// Unknown both expect -1.
        /// </summary>
        [Theory]
        [InlineData(SensorTypes.Fan, 1)]
        [InlineData(SensorTypes.Clock, 2)]
        [InlineData(SensorTypes.Temperature, 3)]
        [InlineData(SensorTypes.Voltage, 4)]
        [InlineData(SensorTypes.Power, -1)]
        [InlineData(SensorTypes.Unknown, -1)]
        public void IndexOfAxes_FindsEachSensorTypesValueAxisByUnit(SensorTypes sensorType, int expectedIndex)
        {
            PlotModel model = Chart();
            Assert.Equal(expectedIndex, OxyPlotFind.IndexOfAxes(sensorType, false, ref model));
        }

        /// <summary>
        /// With the time flag set the sensor type is ignored and the bottom axis at index 0 comes
        /// back; the overload without a sensor type gives the first value axis, index 1, when the
        /// flag is false.
        /// </summary>
        [Fact]
        public void IndexOfAxes_FindsTheTimeAxisAtTheBottom()
        {
            PlotModel model = Chart();
            Assert.Equal(0, OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref model));
            Assert.Equal(0, OxyPlotFind.IndexOfAxes(true, ref model));
            Assert.Equal(1, OxyPlotFind.IndexOfAxes(false, ref model));
        }
    }
}
