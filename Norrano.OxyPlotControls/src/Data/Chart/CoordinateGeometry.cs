/*
 * Looks up Y values on a polyline given as a list of DataPoints, and mirrors such lists into
 * OxyPlot series. CalcY1 reads the curve as straight segments between points. CalcStairStepY1
 * reads it as steps that hold each point's Y until the next X. Both scan adjacent pairs and expect
 * X to rise with index. The two Copy overloads push the same list into a LineSeries or a
 * StairStepSeries, and reuse the series' point list when its length already matches.
 */
using System.Collections.Generic;

using OxyPlot;
using OxyPlot.Series;

using Norrano.Maths;

namespace Norrano.OxyPlotControls.Data.Chart
{
    /// <summary>
    /// https://www.geeksforgeeks.org/equation-of-a-line-from-a-point-and-slope/
    /// https://www.geeksforgeeks.org/program-to-find-line-passing-through-2-points/
    ///         y - y1 = m(x - x1)
    ///         m = (y2 - y1) / (x2 - x1)
    /// </summary>
    public static class CoordinateGeometry
    {
        #region Methods
        /// <summary>
        /// Returns 0 when the list is null, empty or has a single point, when x1 is zero or
        /// negative, or when x1 lies outside the X range of the points; callers can't tell those
        /// cases from a real Y of 0.
        /// </summary>
        public static double CalcY1(List<DataPoint> sourceDataPoints, double x1)
        {
            double yValue = 0;
            int maxIndex = 0;
            int secondIndex = 0;

            if (sourceDataPoints == null) return yValue;
            if (sourceDataPoints.Count == 0) return yValue;
            if (x1 <= 0) return yValue;

            maxIndex = sourceDataPoints.Count - 1;
            if (maxIndex == 0) return yValue;
            // Walks each adjacent pair (index, index+1); with X values 20, 40, 60 and x1 = 50, the
            // pair 20..40 is passed over and the pair 40..60 is picked.
            for (int index = 0; index < maxIndex; index++)
            {
                secondIndex = index + 1;

                // An exact X hit returns that point's Y without interpolation; with repeated X
                // values the earliest point in the list wins.
                if (x1 == sourceDataPoints[index].X)
                {
                    yValue = sourceDataPoints[index].Y;
                    break;
                }
                if (x1 == sourceDataPoints[secondIndex].X)
                {
                    yValue = sourceDataPoints[secondIndex].Y;
                    break;
                }
                if (x1 > sourceDataPoints[index].X)
                {
                    if (x1 < sourceDataPoints[secondIndex].X)
                    {
                        /*
                          calc unknown : y
                          https://www.geeksforgeeks.org/equation-of-a-line-from-a-point-and-slope/
                          y - y1 = m(x - x1)
                          m = (y2 - y1) / (x2 - x1)
                        */

                        // calc slope
                        double slope = TwoDistinctPoints.CalculateSlope(sourceDataPoints[index].X,
                                                                        sourceDataPoints[index].Y,
                                                                        sourceDataPoints[secondIndex].X,
                                                                        sourceDataPoints[secondIndex].Y);
                        // The slope comes from both ends of the segment, and the right-hand point
                        // is the anchor passed to CalculateY1 along with x1.
                        yValue = TwoDistinctPoints.CalculateY1(slope,
                                                               x1,
                                                               sourceDataPoints[secondIndex].X,
                                                               sourceDataPoints[secondIndex].Y);
                        break;
                    }
                }
            }

            return yValue;
        }

        // https://www.techopedia.com/definition/12973/stair-step-graph
        // https://en.wikipedia.org/wiki/Step_function
        public static double CalcStairStepY1(List<DataPoint> sourceDataPoints, double x1)
        {
            // Returns the Y of the step in force at x1, which is the Y of the nearest point at or
            // to the left of x1; it returns 0 in the same cases as CalcY1 (null, empty,
            // single-point, non-positive or out-of-range input).
            double yValue = 0;
            int maxIndex = 0;
            int secondIndex = 0;

            if (sourceDataPoints == null) return yValue;
            if (sourceDataPoints.Count == 0) return yValue;
            if (x1 <= 0) return yValue;

            maxIndex = sourceDataPoints.Count - 1;
            if (maxIndex == 0) return yValue;
            for (int index = 0; index < maxIndex; index++)
            {
                secondIndex = index + 1;

                if (x1 == sourceDataPoints[index].X)
                {
                    yValue = sourceDataPoints[index].Y;
                    break;
                }
                // Landing exactly on the right point of a pair still yields the left point's Y, so
                // a step only takes its new value after its X. With points (10,20), (30,40),
                // (50,60): x1 = 10 gives 20, x1 = 30 gives 20, x1 = 35 gives 40 and x1 = 50 gives
                // 40.
                if (x1 == sourceDataPoints[secondIndex].X)
                {
                    yValue = sourceDataPoints[index].Y;
                    break;
                }
                if (x1 > sourceDataPoints[index].X)
                {
                    if (x1 < sourceDataPoints[secondIndex].X)
                    {
                        yValue = sourceDataPoints[index].Y;
                        break;
                    }
                }
            }

            return yValue;
        }

        /// <summary>
        /// Makes the series' points match the source list. A null or empty source or a null series
        /// leaves the series unchanged, so an empty source never clears old points.
        /// </summary>
        public static void Copy(List<DataPoint> sourceDataPoints, ref LineSeries destinationLineSeries)
        {
            int sourceCount = 0;
            int destinationCount = 0;

            if (sourceDataPoints == null) return;

            sourceCount = sourceDataPoints.Count;
            if (sourceCount == 0) return;

            if (destinationLineSeries == null) return;

            destinationCount = destinationLineSeries.Points.Count;
            // When the lengths differ, the old points are dropped and rebuilt by Add; when they
            // match, each slot is overwritten in place and the same Points list is kept.
            if (sourceCount != destinationCount)
            {
                destinationLineSeries.Points.Clear();
                destinationCount = 0;
            }

            if (destinationCount > 0)
            {
                for (int index = 0; index < sourceCount; index++)
                {
                    destinationLineSeries.Points[index] = new DataPoint(sourceDataPoints[index].X,
                                    sourceDataPoints[index].Y);
                }
            }
            else
            {
                for (int index = 0; index < sourceCount; index++)
                {
                    destinationLineSeries.Points.Add(new DataPoint(sourceDataPoints[index].X,
                                    sourceDataPoints[index].Y));
                }
            }
        }

        /// <summary>
        /// Works the same way as the LineSeries overload, for a StairStepSeries.
        /// </summary>
        public static void Copy(List<DataPoint> sourceDataPoints, ref StairStepSeries destinationLineSeries)
        {
            int sourceCount = 0;
            int destinationCount = 0;

            if (sourceDataPoints == null) return;

            sourceCount = sourceDataPoints.Count;
            if (sourceCount == 0) return;

            if (destinationLineSeries == null) return;

            destinationCount = destinationLineSeries.Points.Count;
            if (sourceCount != destinationCount)
            {
                destinationLineSeries.Points.Clear();
                destinationCount = 0;
            }

            if (destinationCount > 0)
            {
                for (int index = 0; index < sourceCount; index++)
                {
                    destinationLineSeries.Points[index] = new DataPoint(sourceDataPoints[index].X,
                                    sourceDataPoints[index].Y);
                }
            }
            else
            {
                for (int index = 0; index < sourceCount; index++)
                {
                    destinationLineSeries.Points.Add(new DataPoint(sourceDataPoints[index].X,
                                    sourceDataPoints[index].Y));
                }
            }
        }
        #endregion
    }
}
