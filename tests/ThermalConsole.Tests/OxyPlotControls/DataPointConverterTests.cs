/*
 * Checks the static helpers of DataPointConverter on short point lists whose X runs 0, 10, 20 and
 * so on and whose Y values each test gives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrano.OxyPlotControls.Data.Chart;
using OxyPlot;
using Xunit;

namespace ThermalConsole.Tests.OxyPlotControls
{
    public class DataPointConverterTests
    {
        /// <summary>
        /// X is ten times the index, so only the first point has X = 0; the Y values are the
        /// arguments in order.
        /// </summary>
        private static List<DataPoint> Points(params double[] ys)
        {
            return ys.Select((y, i) => new DataPoint(i * 10, y)).ToList();
        }

        /// <summary>
        /// The flag picks the axis: false reads Y and true reads X, so three points with Y = 0 are
        /// not all zero on X, where they sit at 0, 10 and 20.
        /// </summary>
        [Fact]
        public void IsAllZero_LooksOnlyAtTheChosenAxis()
        {
            Assert.True(DataPointConverter.IsAllZero(Points(0, 0, 0), false));
            Assert.False(DataPointConverter.IsAllZero(Points(0, 0, 0), true));
            Assert.False(DataPointConverter.IsAllZero(Points(0, 3, 0), false));
        }

        /// <summary>
        /// Ties go to the later index: Y = 9 at indexes 1 and 2 gives 2; on X the largest is always
        /// the last point, index 3.
        /// </summary>
        [Fact]
        public void FindMaxAndFindMin_ReturnTheLastOfEqualExtremes()
        {
            Assert.Equal(2, DataPointConverter.FindMax(Points(5, 9, 9, 1), false));
            Assert.Equal(3, DataPointConverter.FindMax(Points(5, 9, 9, 1), true));
            Assert.Equal(2, DataPointConverter.FindMin(Points(3, 1, 1, 4), false));
        }

        /// <summary>
        /// A gently falling 60, 58, 56 gives 0, and two zeros give -1 with the arguments 0 and 4
        /// but throw InvalidOperationException without them.
        /// </summary>
        [Fact]
        public void Find4MinYValue_WalksBackToTheLastSharpDrop()
        {
            Assert.Equal(2, DataPointConverter.Find4MinYValue(Points(0, 90, 52, 60)));
            Assert.Equal(2, DataPointConverter.Find4MinYValue(Points(90, 60, 55, 52), 0, 4));
            Assert.Equal(0, DataPointConverter.Find4MinYValue(Points(60, 58, 56), 0, 4));
            Assert.Equal(-1, DataPointConverter.Find4MinYValue(Points(0, 0), 0, 4));
            Assert.Throws<InvalidOperationException>(() => DataPointConverter.Find4MinYValue(Points(0, 0)));
        }
    }
}
