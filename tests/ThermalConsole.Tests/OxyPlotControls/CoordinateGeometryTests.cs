using System.Collections.Generic;
using Norrano.OxyPlotControls.Data.Chart;
using OxyPlot;
using Xunit;

namespace ThermalConsole.Tests.OxyPlotControls
{
    public class CoordinateGeometryTests
    {
        private static readonly List<DataPoint> Curve = new List<DataPoint> { new DataPoint(20, 30), new DataPoint(40, 50), new DataPoint(60, 90) };

        // The marker's workload on a linear curve: interpolated inside a segment, the point's Y on a point, 0 outside.
        [Theory]
        [InlineData(50, 70)]
        [InlineData(40, 50)]
        [InlineData(70, 0)]
        [InlineData(0, 0)]
        public void CalcY1_ReadsTheLinearCurve(double x, double expectedY)
        {
            Assert.Equal(expectedY, CoordinateGeometry.CalcY1(Curve, x), 9);
        }

        // On a stair-step curve a step keeps its Y up to and including the next point's X.
        [Theory]
        [InlineData(20, 30)]
        [InlineData(35, 30)]
        [InlineData(40, 30)]
        [InlineData(61, 0)]
        public void CalcStairStepY1_HoldsEachStepUntilTheNextPoint(double x, double expectedY)
        {
            Assert.Equal(expectedY, CoordinateGeometry.CalcStairStepY1(Curve, x));
        }
    }
}
