/*
 * Scans lists of DataPoints along one axis, chosen by bXAxis (true for X, false for Y) where a
 * method takes it. IsAllZero tests whether every value on that axis is zero. FindMax and FindMin
 * return the index of the extreme value. Find4MinYValue returns the index of the lowest positive
 * Y; its longer overload then walks back from that point to where the curve drops sharply. All
 * results are indexes into the list passed in, with -1 for nothing found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OxyPlot;

namespace Norrano.OxyPlotControls.Data.Chart
{
    /// <summary>
    /// https://stackoverflow.com/questions/2108448/selecting-the-item-with-the-specified-minimum-or-maximum-value-from-an-iterable
    /// </summary>
    public class DataPointConverter
    {
        #region Methods
        /// <summary>
        /// Returns true for a null or empty list, and returns false as soon as one value on the
        /// chosen axis is non-zero.
        /// </summary>
        public static bool IsAllZero(List<DataPoint> sourceDataPoints, bool bXAxis)
        {
            bool IsAllZeroValue = true;

            if (sourceDataPoints == null) return IsAllZeroValue;
            if (sourceDataPoints.Count == 0) return IsAllZeroValue;

            for (int index = 0; index < sourceDataPoints.Count; index++)
            {
                if (bXAxis)
                {
                    if (sourceDataPoints[index].X == 0) continue;
                }
                if (!bXAxis)
                {
                    if (sourceDataPoints[index].Y == 0) continue;
                }
                IsAllZeroValue = false;
                break;
            }

            return IsAllZeroValue;
        }

        /// <summary>
        /// https://stackoverflow.com/questions/914626/least-surprise-in-linq-aggregate-max
        /// https://stackoverflow.com/questions/2108448/selecting-the-item-with-the-specified-minimum-or-maximum-value-from-an-iterable
        /// </summary>
        public static int FindMax(List<DataPoint> sourceDataPoints, bool bXAxis)
        {
            int indexResult = -1;

            if (sourceDataPoints.Count == 0) return indexResult;

            if (bXAxis)
            {
                // The Aggregate keeps the current best only when it is strictly larger, so among
                // equal maxima the last index is returned; for example, Y values 5, 9, 9 give
                // index 2.
                indexResult = sourceDataPoints.Any()
                        ? sourceDataPoints
                            .Select((value, index) => new { Value = value, Index = index })
                            .Aggregate((a, b) => (a.Value.X > b.Value.X) ? a : b)
                            .Index
                        : -1;
            }
            else
            {
                indexResult = sourceDataPoints.Any()
                        ? sourceDataPoints
                            .Select((value, index) => new { Value = value, Index = index })
                            .Aggregate((a, b) => (a.Value.Y > b.Value.Y) ? a : b)
                            .Index
                        : -1;
            }

            return indexResult;
        }

        /// <summary>
        /// https://stackoverflow.com/questions/914626/least-surprise-in-linq-aggregate-max
        /// https://stackoverflow.com/questions/2108448/selecting-the-item-with-the-specified-minimum-or-maximum-value-from-an-iterable
        /// </summary>
        public static int FindMin(List<DataPoint> sourceDataPoints, bool bXAxis)
        {
            int indexResult = -1;

            if (sourceDataPoints.Count == 0) return indexResult;

            if (bXAxis)
            {
                // A strict less-than keeps b on ties, so among equal minima the last index wins; Y
                // values 3, 1, 1 give index 2.
                indexResult = sourceDataPoints.Any()
                        ? sourceDataPoints
                            .Select((value, index) => new { Value = value, Index = index })
                            .Aggregate((a, b) => (a.Value.X < b.Value.X) ? a : b)
                            .Index
                        : -1;
            }
            else
            {
                indexResult = sourceDataPoints.Any()
                        ? sourceDataPoints
                            .Select((value, index) => new { Value = value, Index = index })
                            .Aggregate((a, b) => (a.Value.Y < b.Value.Y) ? a : b)
                            .Index
                        : -1;
            }

            return indexResult;
        }

        /// <summary>
        /// Only Y values above zero take part, so zero and negative Y are ignored; if none is
        /// positive, Min throws InvalidOperationException. IndexOf returns the first point that
        /// holds the lowest value.
        /// </summary>
        public static int Find4MinYValue(List<DataPoint> sourceDataPoints)
        {
            int foundIndex = -1;
            double lowestDoubleValue = 0;
            List<double> yDataPoints = null;

            if (sourceDataPoints.Count == 0) return foundIndex;

            yDataPoints = new List<double>();
            foreach (var eachValue in sourceDataPoints)
            {
                yDataPoints.Add(eachValue.Y);
            }

            if (yDataPoints.Count == 0) return foundIndex;

            lowestDoubleValue = yDataPoints.Where(f => f > 0).Min();
            foundIndex = yDataPoints.IndexOf(lowestDoubleValue);

            return foundIndex;
        }

        /// <summary>
        /// Starts at the lowest positive Y and walks toward index 0. It returns the first index
        /// whose previous point is higher by more than newDifferenceValue. If no such step exists
        /// the result is 0, and any exception, including having no positive Y, gives -1.
        /// </summary>
        public static int Find4MinYValue(List<DataPoint> sourceDataPoints,
                                         int newDefaultWorkload, double newDifferenceValue)
        {
            int foundIndex = -1;
            int foundValidIndex = 0;
            int goBackIndex = 0;
            int tempLastIndex = 0;

            if (sourceDataPoints.Count == 0) return foundIndex;

            try
            {
                foundIndex = Find4MinYValue(sourceDataPoints);
                if (foundIndex == -1) return foundIndex;

                tempLastIndex = foundIndex;
                // Example: Y values 90, 60, 55, 52 with a difference of 4 start at index 3. There
                // 55 - 52 = 3 is not above 4; at index 2, 60 - 55 = 5 is, so index 2 is returned.
                for (int index = foundIndex; index > 0; index--)
                {
                    goBackIndex = 0;
                    goBackIndex = index - 1;
                    if (index < 0) break;
                    if (sourceDataPoints[goBackIndex].Y - sourceDataPoints[index].Y > newDifferenceValue)
                    {
                        foundValidIndex = index;
                        break;
                    }
                }

                foundIndex = foundValidIndex;
            }
            catch
            {
                foundIndex = -1;
            }

            return foundIndex;
        }
        #endregion
    }
}
