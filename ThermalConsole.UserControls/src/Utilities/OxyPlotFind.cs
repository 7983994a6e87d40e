/*
 * Static lookups that return the index of a series or axis in an OxyPlot model, or -1 when no
 * usable match exists. The series lookup and the position lookup require exactly one match and log
 * a warning otherwise. The two axis lookups take the first match in collection order.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Linq;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Diagnostics;

namespace ThermalConsole.UserControls.Utilities
{
    public static class OxyPlotFind
    {
        private static Norrano.Diagnostics.LogTracer m_traceLogger = Norrano.Diagnostics.LogTracer.GetLogger();

#region Find by element name
        /// <summary>
        /// Treats every series as a LineSeries and its Tag as a SensorTypes. Titles are compared
        /// after trimming trailing spaces, so padded titles still match, and zero matches or
        /// duplicates both return -1.
        /// </summary>
        public static int IndexOf(ref ElementCollection<Series> pElementCollection, string tagName, SensorTypes sensorType)
        {
            int nRetVal = 0;

            if (null == pElementCollection)
                return -1;

            var q = pElementCollection.Cast<LineSeries>().Where(s => s.Title != null && s.Title.TrimEnd().Equals(tagName)).Where(s => (SensorTypes)(s.Tag) == sensorType);

            if (q.Count() == 1)
            {
                nRetVal = pElementCollection.IndexOf(q.First());
            }
            else
            {
                nRetVal = -1;
                m_traceLogger.WriteLine(string.Format("IndexOf TagName: {0} nRetVal: {1}", tagName, nRetVal), LogEventTypes.Warning);
            }
            return nRetVal;
        }

        /// <summary>
        /// Exactly one axis must sit at axisPosition; otherwise the result is -1 and a warning is
        /// logged.
        /// </summary>
        public static int IndexOf(OxyPlot.Axes.AxisPosition axisPosition, ref ElementCollection<Axis> pElementCollection)
        {
            int nRetVal = 0;

            if (null == pElementCollection)
                return -1;

            var q = pElementCollection.Where(s => s.Position == axisPosition);

            if (q.Count() == 1)
            {
                nRetVal = pElementCollection.IndexOf(q.First());
            }
            else
            {
                nRetVal = -1;
                m_traceLogger.WriteLine(string.Format("IndexOf TagName: {0} nRetVal: {1}", axisPosition, nRetVal), LogEventTypes.Warning);
            }
            return nRetVal;
        }
#endregion

#region Find by axes coordinate
        /// <summary>
        /// true returns the first vertical axis and false the first horizontal one, that is, one at
        /// the top or bottom. For a model built by SetupPlotPanel, with a bottom DateTimeAxis
        /// followed by a left LinearAxis, true gives 1 and false gives 0. A miss returns -1 without
        /// logging.
        /// </summary>
        public static int IndexOfAxes(bool bFirstFoundYAxis, ref PlotModel pPlotModel)
        {
            int nRetVal = -1;

            if (null == pPlotModel)
                return nRetVal;

            var q = pPlotModel.Axes.Select(r => pPlotModel.Axes.IndexOf(r)).Where(e => 
            {
                if (bFirstFoundYAxis)
                    return pPlotModel.Axes[e].IsHorizontal() == false;
                else
                    return pPlotModel.Axes[e].IsHorizontal() == true;
            }
                );

            if (q.Any())
            {
                nRetVal = q.First();
            }
            return nRetVal;
        }

        /// <summary>
        /// SensorTypes.Unknown returns -1 at once, without a log entry. With true, the vertical
        /// axis must also have a Title equal to sensorType.ToString(); with false, the sensor type
        /// is ignored and the first horizontal axis is returned.
        /// </summary>
        public static int IndexOfAxes(SensorTypes sensorType, bool bFirstFoundYAxis, ref PlotModel pPlotModel)
        {
            int nRetVal = -1;

            if (null == pPlotModel)
                return nRetVal;

            if (SensorTypes.Unknown == sensorType)
                return nRetVal;

            var q = pPlotModel.Axes.Select(r => pPlotModel.Axes.IndexOf(r)).Where(e => { 
                if (bFirstFoundYAxis)
                    return pPlotModel.Axes[e].IsHorizontal() == false && pPlotModel.Axes[e].Title.Equals(sensorType.ToString());
                else
                    return pPlotModel.Axes[e].IsHorizontal() == true;
                }
                );

            if (q.Any())
            {
                nRetVal = q.First();
            }
            else
            {
                nRetVal = -1;
                m_traceLogger.WriteLine(string.Format("IndexOfAxes SensorType: {0} nRetVal: {1}", sensorType, nRetVal), LogEventTypes.Warning);
            }
            return nRetVal;
        }
#endregion

    }
}
