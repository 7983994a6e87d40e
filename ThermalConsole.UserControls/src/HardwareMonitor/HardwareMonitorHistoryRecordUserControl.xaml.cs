/*
 * Draws hardware sensor history as OxyPlot line charts and keeps their axes following incoming
 * readings. LoadData4PlotPanel builds one line series per monitored item and tags each with its
 * sensor type. UpdateSource4PlotPanel appends a timestamped point to the matching series and then
 * calls the X and Y trim methods, which pan the axes so the newest point stays in view.
 * SwitchSensorType4PlotModel picks the realtime or history model, shows only the chosen type's
 * axis and series, and restacks the visible axes. Every series in these models is expected to be a
 * LineSeries whose Tag holds a boxed SensorTypes value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

using Norrano.Maths;
using Norrano.Resources.EasyTune;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;

using ThermalConsole.UserControls.Utilities;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using OxyPlotFind = Norrano.OxyPlotControls.Data.OxyPlotFind;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    /// <summary>
    /// Interaction logic for HardwareMonitorHistoryRecordUserControl.xaml
    /// </summary>
    public partial class HardwareMonitorHistoryRecordUserControl : UserControl , IDisposable
    {
        #region Methods

        /// <summary>
        /// Load data into OxyPlot control.
        /// </summary>
        /// <param name="sensorType"></param>
        /// <param name="pPlotPanel"></param>
        /// <param name="pYLinearAxes"></param>
        /// <param name="pHwMonitoredDatas"></param>
        private void LoadData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            // Series are built only once per model: a model that already has series is left
            // untouched, so rebuilding requires clearing the Series collection first.
            if (pPlotPanel == null) { return; }
            if (pPlotPanel.Series.Count > 0) { return; }

            if (pYLinearAxes == null || pYLinearAxes.Count == 0) { return; }
            if (pHwMonitoredDatas.Count == 0) { return; }

            // Grouping by type and ordering by key gives a stable series order across calls, which
            // matters because the visibility list in ChangeVisible4YAxesPosition is indexed by
            // position in the Series collection.
            var GroupedData = (from m in pHwMonitoredDatas group m by m.Type into g orderby g.Key select g).ToList();

            LineSeries LineSerie = null;

            int iorder = 0;
            OxyColor lineColor;
            foreach (var item in GroupedData)
            {
                // The colour index restarts for each type, so the first series of every sensor
                // type takes colour 0, the second colour 1, and so on.
                iorder = 0;

                foreach (HardwareMonitoredData hwData in item.ToList())
                {
                    // Every item in a group has the same type, so break skips the whole group of
                    // a type that has no value axis, such as clocks or sound.
                    if (!pYLinearAxes.ContainsKey(hwData.Type))
                    {
                        break;
                    }

                    m_refPlotPanelConfig.GetLineSeriesColor(iorder, out lineColor);
                    iorder++;

                    LineSerie = new LineSeries();
                    LineSerie.Color = lineColor;
                    LineSerie.Title = hwData.Title;
                    // Only series of the currently selected sensor type start visible; the rest
                    // are created hidden so a later type switch can show them without rebuilding.
                    LineSerie.IsVisible = (hwData.Type == sensorType);

                    // The boxed sensor type in Tag is what UpdateSource4PlotPanel, the Y trim
                    // methods and ChangeVisible4YAxesPosition unbox to find each series' axis, so
                    // every series must carry it.
                    LineSerie.Tag = hwData.Type;
                    // Binding through the axis Key attaches each series to the value axis of its
                    // own sensor type instead of the default axis.
                    LineSerie.YAxisKey = pYLinearAxes[hwData.Type].Key;

                    switch (hwData.Type)
                    {
                        case SensorTypes.Fan:
                            // In an OxyPlot LineSeries tracker string, {0} is the series title,
                            // {2} the X value (the time here) and {4} the Y value; fan readings
                            // show four decimals.
                            LineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                            break;
                        case SensorTypes.Temperature:
                            LineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                            break;
                        case SensorTypes.Performance:
                            // Performance values are shown as whole numbers with thousands
                            // grouping, for example 12345.6 shows as 12,346.
                            LineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0,0}";
                            break;
                        default:
                            LineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                            break;
                    }

                    pPlotPanel.Series.Add(LineSerie);
                }//--foreach (HardwareMonitoredData hwData in item.ToList())
            }//--foreach (var item in GroupedData)
        }

        /// <summary>
        /// Appends one reading per monitored item, all stamped with currentDateTime, then scrolls
        /// the axes; the series must already exist, since readings whose title and type match no
        /// series are dropped.
        /// </summary>
        private void UpdateSource4PlotPanel(SensorTypes sensorType, DateTime currentDateTime, HardwareMonitorTimePeriods timePeriod, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            ElementCollection<Series> ExistingSeries;
                                    
            int iPlotSeriesIndex = 0;
            SensorTypes lineSerieType = SensorTypes.Unknown;
            double yValue4Temperature = 0.0;
            bool canAddPoint = false;
            int newMaximumViewPort = 0;

            if (pPlotPanel == null) { return; }
            if (pPlotPanel.Series.Count == 0) { return; }

            if (pHwMonitoredDatas.Count == 0) { return; }

            try
            {
                ExistingSeries = pPlotPanel.Series;

                var GroupedData = (from m in pHwMonitoredDatas group m by m.Type into g orderby g.Key select g).ToList();

                foreach (var item in GroupedData)
                {
                    var modeList = item.ToList();
                    foreach (HardwareMonitoredData hwData in modeList)
                    {
                        iPlotSeriesIndex = 0;

                        // Series are matched on both title and sensor type, so two items that
                        // share a title but differ in type land in separate series.
                        iPlotSeriesIndex = OxyPlotFind.IndexOf(ref ExistingSeries, hwData.Title, hwData.Type);

                        if (iPlotSeriesIndex != -1)
                        {
                            var lineSeries = pPlotPanel.Series[iPlotSeriesIndex] as LineSeries;
                            if (lineSeries != null)
                            {
                                canAddPoint = false;

                                lineSerieType = (SensorTypes)lineSeries.Tag;

                                if (lineSerieType == SensorTypes.Temperature)
                                {
                                    // An out-of-range temperature becomes a NaN point, which
                                    // OxyPlot draws as a gap in the line; it is added only when
                                    // the series already has points, so a series never starts with
                                    // a gap.
                                    if (m_hardwareMonitorMgr.IsValueOutOfRange4Temperature(hwData.DeviceUUID, hwData.Value))
                                    {
                                        if (lineSeries.Points.Count > 0)
                                        {
                                            yValue4Temperature = double.NaN;
                                            canAddPoint = true;
                                        }
                                    }
                                    else
                                    {
                                        // Points are stored in the unit selected at the time they
                                        // arrive, so switching units later does not convert points
                                        // that are already plotted.
                                        if (CelsiusDegreeSelected)
                                        {
                                            yValue4Temperature = hwData.Value;
                                        }
                                        else
                                        {
                                            yValue4Temperature = UnitConverter.CelsiusToFahrenheit((double)hwData.Value);
                                        }

                                        canAddPoint = true;
                                    }
                                }
                                else
                                {
                                    yValue4Temperature = hwData.Value;
                                    canAddPoint = true;
                                }

                                if (canAddPoint)
                                {
                                    lineSeries.Points.Add(new DataPoint(OxyPlot.Axes.DateTimeAxis.ToDouble(currentDateTime), yValue4Temperature));
                                }
                            }//--if (lineSeries != null)
                        }//--if (iPlotSeriesIndex != -1)
                    }//--foreach (HardwareMonitoredData hwData in modeList)
                }//--foreach (var item in GroupedData)
            }
            catch
            {
                throw;
            }

            try
            {
                // The window length, in minutes, depends on the time period; the X axis is trimmed
                // before the Y axis, and both read the points added above.
                RetrieveMaximumViewPort4XAxes(timePeriod, out newMaximumViewPort);
                TrimRange4XAxis(newMaximumViewPort, ref pPlotPanel);
                TrimRange4YAxis(currentDateTime, newMaximumViewPort, ref pPlotPanel);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Entry point for X scrolling; it uses the pan-based variant.
        /// </summary>
        private void TrimRange4XAxis(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            TrimRange4XAxisEx2(newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// Zoom-based variant: once the newest point reaches the axis maximum, it resets the window
        /// to span newMaximumViewPort minutes before that point up to five seconds after it.
        /// </summary>
        private void TrimRange4XAxisEx1(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            if (pPlotPanel == null) { return; }

            // The first series stands in for all of them, since every series receives points with
            // the same timestamp.
            var x = pPlotPanel.Series[0] as LineSeries;
            if (x == null) { return; }

            var currentDataPoint = x.Points[x.Points.Count - 1];

            int axisIndex = 0;
            axisIndex = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotPanel);

            var linearAxisX = pPlotPanel.Axes[axisIndex];
            if (linearAxisX == null)
            {
                return;
            }

            if (currentDataPoint.X >= linearAxisX.ActualMaximum)
            {
                double xMinimum = 0;
                double xMaximum = 0;

                var newMax = OxyPlot.Axes.DateTimeAxis.ToDateTime(currentDataPoint.X);
                xMaximum = OxyPlot.Axes.DateTimeAxis.ToDouble(newMax + TimeSpan.FromSeconds(5));
                // For example, a 10-minute viewport and a newest point at 12:30:00 give a range
                // from 12:20:00 to 12:30:05.
                xMinimum = OxyPlot.Axes.DateTimeAxis.ToDouble(newMax - TimeSpan.FromMinutes(newMaximumViewPort));

                linearAxisX.Zoom(xMinimum, xMaximum);
            }
        }

        /// <summary>
        /// Pan-based variant: keeps the current window width and slides it so that its right edge
        /// reaches the newest point.
        /// </summary>
        private void TrimRange4XAxisEx2(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            if (pPlotPanel == null) { return; }

            var x = pPlotPanel.Series[0] as LineSeries;
            if (x == null) { return; }
            // An empty first series means nothing has been plotted yet, so there is nothing to
            // follow.
            if (x.Points.Count == 0) { return; }

            var currentDataPoint = x.Points[x.Points.Count - 1];

            int axisIndex = 0;
            // The axis returned for SensorTypes.Unknown with the flag set is used here as the time
            // axis.
            axisIndex = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotPanel);

            var linearAxisX = pPlotPanel.Axes[axisIndex];
            if (linearAxisX == null)
            {
                return;
            }

            if (currentDataPoint.X >= linearAxisX.ActualMaximum)
            {
                double maximum = linearAxisX.ActualMaximum;
                // Pan takes a distance in screen units and moves the range by that distance
                // divided by Scale, so multiplying the data gap by Scale moves the maximum exactly
                // onto the newest X: with a maximum of 100, X of 103 and a scale of 2, amount is 6
                // and the view moves up by 3.
                double amount = (currentDataPoint.X - maximum) * linearAxisX.Scale;

                linearAxisX.Pan(-amount);

                // Invalidating with updateData true makes OxyPlot recompute the series data
                // against the panned axis before redrawing.
                pPlotPanel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Entry point for Y scrolling; it uses the variant that follows the last point of each
        /// visible series.
        /// </summary>
        private void TrimRange4YAxis(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            TrimRange4YAxisEx3(currentDateTime, newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// Zoom-based variant: it scans each series from newest to oldest, stops at the first point
        /// older than the viewport window, and stretches the value axis to fit every point it
        /// meets.
        /// </summary>
        private void TrimRange4YAxisEx1(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int iAxisIndex = 0;
            SensorTypes lineSeriesType = SensorTypes.Unknown;

            Axis linearAxisY = null;
            if (pPlotPanel == null) { return; }

            DateTime oldMinimumY = currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);
            foreach (LineSeries item in pPlotPanel.Series)
            {
                lineSeriesType = (SensorTypes)item.Tag;

                iAxisIndex = OxyPlotFind.IndexOfAxes(lineSeriesType, false, ref pPlotPanel);
                if (iAxisIndex != -1)
                {
                    linearAxisY = pPlotPanel.Axes[iAxisIndex];
                    if (linearAxisY == null) { continue; }

                    if (item.Points.Count == 0) { continue; }

                    for (int index = (item.Points.Count - 1); index >= 0; index--)
                    {
                        DataPoint x0Data = item.Points[index];

                        var newMin = OxyPlot.Axes.DateTimeAxis.ToDateTime(x0Data.X);
                        if (newMin < oldMinimumY)
                        {
                            newMin = DateTime.Now;
                            break;
                        }

                        if (x0Data.Y > linearAxisY.ActualMaximum)
                        {
                            double newMinimum = linearAxisY.ActualMinimum;
                            // The new maximum is rounded up to the next multiple of ten, for
                            // example 87.3 gives 90.
                            double newMaximum = (Math.Ceiling(x0Data.Y / 10) * 10);

                            linearAxisY.Zoom(newMinimum, newMaximum);
                        }
                        else if (x0Data.Y < linearAxisY.ActualMinimum)
                        {
                            double newMinimum = 0;

                            if (x0Data.Y > 0)
                            {
                                if (linearAxisY.ActualMinimum > 0)
                                {
                                    newMinimum = 0;
                                }
                            }
                            else
                            {
                                // A negative value is rounded down to a multiple of ten by
                                // negating, taking the ceiling and negating back, for example -23
                                // gives 23, then 3, then 30, then -30.
                                newMinimum = x0Data.Y * -1;
                                newMinimum = Math.Ceiling(newMinimum / 10);
                                newMinimum *= 10;
                                newMinimum *= -1;
                            }

                            double newMaximum = linearAxisY.ActualMaximum;

                            linearAxisY.Zoom(newMinimum, newMaximum);
                        }
                    }//--for (int index = (item.Points.Count - 1); index >= 0; index--)
                }//--if (iAxisIndex != -1)
            }//--foreach (LineSeries item in pPlotPanel.Series)
        }

        /// <summary>
        /// Pan-based variant of the window scan: each point in the window that falls outside the
        /// axis range shifts the range just far enough to reach that point, keeping its height.
        /// </summary>
        private void TrimRange4YAxisEx2(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int iAxisIndex = 0;
            SensorTypes lineSeriesType = SensorTypes.Unknown;

            Axis linearAxisY = null;
            if (pPlotPanel == null) { return; }

            DateTime oldMinimumY = currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);
            foreach (LineSeries item in pPlotPanel.Series)
            {
                lineSeriesType = (SensorTypes)item.Tag;

                iAxisIndex = OxyPlotFind.IndexOfAxes(lineSeriesType, false, ref pPlotPanel);
                if (iAxisIndex != -1)
                {
                    linearAxisY = pPlotPanel.Axes[iAxisIndex];
                    if (linearAxisY == null) { continue; }

                    if (item.Points.Count == 0) { continue; }

                    for (int index = (item.Points.Count - 1); index >= 0; index--)
                    {
                        DataPoint x0Data = item.Points[index];

                        var newMin = OxyPlot.Axes.DateTimeAxis.ToDateTime(x0Data.X);
                        if (newMin < oldMinimumY)
                        {
                            newMin = DateTime.Now;
                            break;
                        }

                        double amount = 0.0;
                        double minimum, maximum;
                        if (x0Data.Y > linearAxisY.ActualMaximum)
                        {
                            maximum = linearAxisY.ActualMaximum;
                            // As for the X axis, amount divided by Scale is the data gap, so after
                            // Pan(-amount) the maximum equals the point's Y.
                            amount = (x0Data.Y - maximum) * linearAxisY.Scale;

                            linearAxisY.Pan(-amount);

                            pPlotPanel.InvalidatePlot(true);
                        }
                        else if (x0Data.Y < linearAxisY.ActualMinimum)
                        {
                            minimum = linearAxisY.ActualMinimum;

                            amount = (x0Data.Y - minimum) * linearAxisY.Scale;

                            linearAxisY.Pan(-amount);

                            pPlotPanel.InvalidatePlot(true);
                        }
                    }//--for (int index = (item.Points.Count - 1); index >= 0; index--)
                }//--if (iAxisIndex != -1)
            }//--foreach (LineSeries item in pPlotPanel.Series)
        }

        /// <summary>
        /// Checks only the last point of each visible series and pans its value axis so that this
        /// point sits on the edge it crossed; the range keeps its height and is never zoomed.
        /// </summary>
        private void TrimRange4YAxisEx3(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int iAxisIndex = 0;
            SensorTypes lineSeriesType = SensorTypes.Unknown;

            Axis linearAxisY = null;

            if (pPlotPanel == null) { return; }

            DateTime oldMinimumY = currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);

            foreach (LineSeries aLineSeries in pPlotPanel.Series)
            {
                lineSeriesType = (SensorTypes)aLineSeries.Tag;

                iAxisIndex = OxyPlotFind.IndexOfAxes(lineSeriesType, false, ref pPlotPanel);
                if (iAxisIndex != -1)
                {
                    linearAxisY = pPlotPanel.Axes[iAxisIndex];
                    if (linearAxisY == null) { continue; }

                    // Hidden series are skipped, so only the selected sensor type's readings move
                    // its axis.
                    if (!aLineSeries.IsVisible) { continue; }

                    if (aLineSeries.Points.Count == 0) { continue; }

                    DataPoint lastPoint = aLineSeries.Points[(aLineSeries.Points.Count - 1)];

                    //--use last point.
                    double amount = 0.0;
                    double minimum, maximum;
                    if (lastPoint.Y >= linearAxisY.ActualMaximum)
                    {
                        maximum = linearAxisY.ActualMaximum;
                        
                        // When the point lies exactly on the maximum the data gap is zero, so the
                        // pan falls back to one data unit: with a maximum of 80 and a scale of 4,
                        // a point at 85 gives amount 20 and a new top of 85, while a point at 80
                        // gives amount 4 and a new top of 81.
                        if (lastPoint.Y != maximum)
                        {
                            amount = (lastPoint.Y - maximum) * linearAxisY.Scale;
                        }
                        else
                        {
                            amount = linearAxisY.Scale;
                        }

                        linearAxisY.Pan(-amount);

                        pPlotPanel.InvalidatePlot(true);
                    }
                    else if (lastPoint.Y <= linearAxisY.ActualMinimum)
                    {
                        minimum = linearAxisY.ActualMinimum;

                        // The same rule mirrored for the bottom edge: a point exactly on the
                        // minimum pans the range down by one data unit.
                        if (lastPoint.Y != minimum)
                        {
                            amount = (lastPoint.Y - minimum) * linearAxisY.Scale;
                        }
                        else
                        {
                            amount = -1 * linearAxisY.Scale;
                        }

                        linearAxisY.Pan(-amount);

                        pPlotPanel.InvalidatePlot(true);
                    }

                }//--if (iAxisIndex != -1)
            }//--foreach (LineSeries aLineSeries in pPlotPanel.Series)
        }

        /// <summary>
        /// Zoom-based variant that checks every point of every series, with no time window and no
        /// visibility check, and widens each value axis in steps of ten.
        /// </summary>
        private void TrimRange4YAxisOrg(ref PlotModel pPlotPanel)
        {
            int iAxisIndex = 0;
            SensorTypes lineSeriesType = SensorTypes.Unknown;

            Axis linearAxisY = null;
            foreach (LineSeries item in pPlotPanel.Series)
            {
                lineSeriesType = (SensorTypes)item.Tag;

                iAxisIndex = OxyPlotFind.IndexOfAxes(lineSeriesType, false, ref pPlotPanel);
                if (iAxisIndex != -1)
                {
                    linearAxisY = pPlotPanel.Axes[iAxisIndex];
                    if (linearAxisY == null) { continue; }

                    foreach (DataPoint x0Data in item.Points)
                    {
                        if (x0Data.Y > linearAxisY.ActualMaximum)
                        {
                            double newMaximum = (Math.Ceiling(x0Data.Y / 10) * 10);

                            linearAxisY.Zoom(linearAxisY.ActualMinimum, newMaximum);
                        }
                        else if (x0Data.Y < linearAxisY.ActualMinimum)
                        {
                            double newMinimum = 0.0;

                            if (x0Data.Y > 0)
                            {
                                newMinimum = (Math.Ceiling(x0Data.Y / 10) * 10);
                            }
                            else //--< 0
                            {
                                // Negative values use the same round-down to a multiple of ten as
                                // the windowed zoom variant, for example -7 gives -10.
                                newMinimum = x0Data.Y * -1;

                                newMinimum = Math.Ceiling(newMinimum / 10);
                                newMinimum *= 10;
                                newMinimum *= -1;
                            }

                            //--reserved maximum value.
                            double newMaximum = linearAxisY.ActualMaximum;

                            linearAxisY.Zoom(newMinimum, newMaximum);
                        }
                    }//--foreach (DataPoint x0Data in item.Points)
                }//--if (iAxisIndex != -1)
            }//--foreach (LineSeries item in pPlotPanel.Series)
        }

        /// <summary>
        /// Update the position of Y axis.
        /// </summary>
        /// <param name="pYLinearAxes"></param>
        private void UpdateAxesPosition(ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes)
        {
            // Lays out the value axes: visible ones are stacked side by side, and hidden ones are
            // collapsed.
            if (pYLinearAxes == null || pYLinearAxes.Count == 0)
            {
                return;
            }

            SortedDictionary<SensorTypes, LinearAxis>.KeyCollection aKeyCollection = pYLinearAxes.Keys;
            if (aKeyCollection.Count == 0) { return; }

            int iIndex = 0;
            LinearAxis linearAxis = null;
            // SortedDictionary keys enumerate in ascending SensorTypes order, so visible axes take
            // tiers 0, 1, 2 in that order, with no gaps left by hidden ones.
            foreach (SensorTypes axisType in aKeyCollection)
            {
                linearAxis = pYLinearAxes[axisType];

                if (linearAxis.IsAxisVisible)
                {
                    linearAxis.StartPosition = 0;
                    linearAxis.EndPosition = 1;
                    linearAxis.PositionTier = iIndex;

                    iIndex++;
                }
                else
                {
                    // A zero-length span at tier 0 keeps the hidden axis in the model without
                    // giving it room on the plot.
                    linearAxis.StartPosition = 0;
                    linearAxis.EndPosition = 0;
                    linearAxis.PositionTier = 0;
                }

                // Gridline styles are applied to every axis, visible or not, so an axis shown
                // later already has dashed major lines.
                linearAxis.MajorGridlineStyle = LineStyle.Dash;
                linearAxis.MinorGridlineStyle = LineStyle.None;
            }
        }

        /// <summary>
        /// Change the visibility of LinearAxis and LineSerie.
        /// </summary>
        /// <param name="sensorType"></param>
        /// <param name="pPlotModel"></param>
        /// <param name="pYLinearAxes"></param>
        /// <param name="pLineSeriesVisibleList"></param>
        private void ChangeVisible4YAxesPosition(SensorTypes sensorType, ref PlotModel pPlotModel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref List<bool> pLineSeriesVisibleList)
        {
            // Shows only the value axis of the chosen type, hides series of every other type, and
            // restores the chosen type's series from the stored per-series flags.
            if (sensorType == SensorTypes.Unknown) { return; }
            if (pPlotModel == null) { return; }
            if (pYLinearAxes == null || pYLinearAxes.Count == 0) { return; }

            SortedDictionary<SensorTypes, LinearAxis>.KeyCollection aKeyCollection = pYLinearAxes.Keys;
            if (aKeyCollection.Count == 0) { return; }

            LinearAxis linearAxis = null;
            SensorTypes axisType;
            foreach (SensorTypes item in aKeyCollection)
            {
                linearAxis = pYLinearAxes[item];
                axisType = item;

                // Axis visibility is set before the series check, so the axes switch even when the
                // model has no series yet.
                linearAxis.IsAxisVisible = (axisType == sensorType);

            }//--foreach (SensorTypes item in aKeyCollection)

            if (pPlotModel.Series.Count == 0) { return; }

            var aLineSeries = pPlotModel.Series;

            SensorTypes serieType = SensorTypes.Unknown;
            int iLineSeriesIndex = 0;
            foreach (LineSeries item in aLineSeries)
            {
                serieType = SensorTypes.Unknown;
                iLineSeriesIndex = 0;
                
                serieType = (SensorTypes)item.Tag;

                if (serieType != sensorType)
                {
                    item.IsVisible = false;
                }
                else
                {
                    // The flag list is indexed by position in the Series collection, so it stays
                    // valid only while series keep the order in which LoadData4PlotPanel added
                    // them.
                    iLineSeriesIndex = pPlotModel.Series.IndexOf(item);

                    if (iLineSeriesIndex < pLineSeriesVisibleList.Count)
                    {
                        item.IsVisible = pLineSeriesVisibleList[iLineSeriesIndex];
                    }
                    else
                    {
                        // A series with no stored flag, beyond the end of the list, defaults to
                        // visible because its type is the selected one.
                        item.IsVisible = (serieType == sensorType);
                    }
                }
            }//--foreach (LineSeries item in aLineSeries)
        }

        /// <summary>
        /// Returns true when the model is null, has no series, or every series has zero points; it
        /// returns false as soon as one series has a point.
        /// </summary>
        private bool CheckPointsEmpty4LineSeries(ref PlotModel pPlotSource)
        {
            bool pointsEmpty = true;


            if (pPlotSource == null) { return pointsEmpty; }
            if (pPlotSource.Series.Count == 0) { return pointsEmpty; }

            
            foreach (LineSeries item in pPlotSource.Series)
            {
                if (item.Points.Count != 0)
                {
                    pointsEmpty = false;
                    break;
                }
            }//--foreach

            return pointsEmpty;
        }

        /// <summary>
        /// Removes every plotted point but keeps the series, so LoadData4PlotPanel still sees them
        /// and does not rebuild, and UpdateSource4PlotPanel can refill them.
        /// </summary>
        private void ClearPoints4LineSeries(ref PlotModel pPlotSource)
        {
            if (pPlotSource == null) { return; }
            if (pPlotSource.Series.Count == 0) { return; }


            foreach (LineSeries item in pPlotSource.Series)
            {
                if (item.Points.Count != 0)
                {
                    item.Points.Clear();
                }
            }//--foreach

            // Invalidating with updateData true redraws the now-empty series.
            pPlotSource.InvalidatePlot(true);
        }
        
        /// <summary>
        /// Switch sensor type.
        /// </summary>
        /// <param name="sensorType"></param>
        private void SwitchSensorType4PlotModel(SensorTypes sensorType)
        {
            // Unknown is not a selectable type, so it leaves both the buttons and the plots
            // unchanged.
            if (sensorType == SensorTypes.Unknown) { return; }

            try
            {
                // The button state is switched first, even if no plot model is ready yet.
                SwitchSensorTypeButton(sensorType);

                // RecordTimePeriod decides which of the two models is affected; any other period
                // changes only the buttons.
                switch (RecordTimePeriod)
                {
                    case HardwareMonitorTimePeriods.RealTime:
                        if ((m_realtimePlotModel != null) && (m_realtimeValueAxes != null))
                        {
                            // The order matters: visibility is set first, then axes are restacked
                            // from that visibility, then the plot is redrawn, and symbols are
                            // shown last against the new series visibility.
                            ChangeVisible4YAxesPosition(sensorType, ref m_realtimePlotModel, ref m_realtimeValueAxes, ref m_realtimeVisibleList);
                            UpdateAxesPosition(ref m_realtimeValueAxes);

                            m_realtimePlotModel.InvalidatePlot(true);

                            ShowSymbol4PlotModel(sensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);
                        }
                        break;
                    case HardwareMonitorTimePeriods.History:
                        if ((m_recordPlotModel != null) && (m_recordValueAxes != null))
                        {
                            ChangeVisible4YAxesPosition(sensorType, ref m_recordPlotModel, ref m_recordValueAxes, ref m_recordVisibleList);
                            UpdateAxesPosition(ref m_recordValueAxes);

                            m_recordPlotModel.InvalidatePlot(true);

                            ShowSymbol4PlotModel(sensorType, ref m_recordPlotModel, ref m_recordVisibleList);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the debug console and not rethrown, so a failed switch
                // leaves the plot partly updated without stopping the caller.
                Norrano.Diagnostics.DebugConsole.WriteLine(ex.ToString());
            }
        }

        #endregion
    }
}
