/*
 * Locates axes on a WPF Plot by their position in its Axes collection. It returns that index so
 * the caller can reach the axis later, or -1 when the plot is null, has no axes or holds no match.
 */
using OxyPlot.Wpf;

namespace Norrano.OxyPlotControls.Data.Chart
{
    internal static class OxyPlotWpfFind
    {
        /// <summary>
        /// With bFanSpeed true it finds the first axis at the left; otherwise it finds the first
        /// axis at the bottom. Every axis it passes over is cast to LinearAxis, so an axis of
        /// another type before the match throws InvalidCastException.
        /// </summary>
        public static int IndexOfAxes(bool bFanSpeed, ref Plot targetPlot)
        {
            int indexResult = -1;
            int index = 0;

            if (targetPlot == null) return indexResult;
            if (targetPlot.Axes.Count == 0) return indexResult;

            if (!bFanSpeed)
            {
                foreach (var eachValue in targetPlot.Axes)
                {
                    if (((LinearAxis)eachValue).Position != OxyPlot.Axes.AxisPosition.Bottom)
                    {
                        index++;
                    }
                    else
                    {
                        indexResult = index;
                        break;
                    }
                }
            }
            else
            {
                foreach (var eachValue in targetPlot.Axes)
                {
                    if (((LinearAxis)eachValue).Position != OxyPlot.Axes.AxisPosition.Left)
                    {
                        index++;
                    }
                    else
                    {
                        indexResult = index;
                        break;
                    }
                }
            }

            return indexResult;
        }

        public static int IndexOfLinearColorAxis(ref Plot targetPlot)
        {
            int indexResult = -1;
            int index = 0;

            if (targetPlot == null) return indexResult;
            if (targetPlot.Axes.Count == 0) return indexResult;

            // Null entries are counted, so the returned index still matches the position in Axes;
            // the first LinearColorAxis found wins.
            foreach (var eachAxis in targetPlot.Axes)
            {
                if (eachAxis == null)
                {
                    index++;
                }
                else if (!(eachAxis is LinearColorAxis))
                {
                    index++;
                }
                else
                {
                    indexResult = index;
                    break;
                }
            }

            return indexResult;
        }
    }
}
