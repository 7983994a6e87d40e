/*
 * Shows hardware-monitor samples for a picked date in the record plot model, or hands the plot
 * control back to the real-time model when that date is today and a recording is running, or when
 * the log is empty. ShowHistoryPlotPanel drives the work: LoadHistoryData4PlotPanel rebuilds one
 * line series per sensor type and device, SyncLineSeriesVisibleList copies the live visibility
 * choices, UpdateHistoryData4PlotPanel fills the points with NaN gaps from
 * RetrieveBrokenLineTimeTable, and SetupTimeBoundary4PlotModle fits the time axis. The fitted span
 * is stored in m_plotViewPortMgr, which xZoom overwrites per chart and
 * RetrieveMaximumViewPort4XAxes reads. Temperature series in both models are converted between
 * Celsius and Fahrenheit under m_historyRecordLock, and yZoom narrows or widens the value axis of
 * whichever model is shown.
 */
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.HardwareMonitor.Log;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Maths;
using Norrano.Resources.EasyTune;
using Microsoft.Win32;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.ServiceProcess;
#pragma warning disable
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using ThermalConsole.UserControls.Utilities;
using DataPoint = OxyPlot.DataPoint;
using OxyPlotFind = Norrano.OxyPlotControls.Data.OxyPlotFind;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    public partial class HardwareMonitorHistoryRecordUserControl : UserControl , IDisposable
    {
        /// <summary>
        /// Pins the time axis of pPlotModel to the range from startTime to startTime plus
        /// recordDuration hours; for example, 08:00 and 3 give 08:00 to 11:00. It then calls xZoom
        /// with a one-minute view port, and xZoom works on the record or real-time model chosen by
        /// timePeriod, not on pPlotModel. A null model, a zero duration or a model with no time
        /// axis leaves everything unchanged.
        /// </summary>
        private void SetupTimeBoundary4PlotModle(ref PlotModel pPlotModel, HardwareMonitorTimePeriods timePeriod, DateTime startTime, int recordDuration)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (recordDuration == 0)
            {
                return;
            }

            //Get index of DateTimeAxis
            var dateTimeAxisIdx = 0;
            DateTimeAxis dateTimeAxis = null;
            dateTimeAxisIdx = OxyPlotFind.IndexOfAxes(SensorTypes.Default, true, ref pPlotModel);
            if (dateTimeAxisIdx == -1)
            {
                return;
            }
            // The axis at that index must really be a DateTimeAxis; anything else casts to null
            // and the method stops.
            dateTimeAxis = pPlotModel.Axes[dateTimeAxisIdx] as DateTimeAxis;
            if (dateTimeAxis == null)
            {
                return;
            }

            //Set boundary of DateTimePlot
            dateTimeAxis.IntervalType = DateTimeIntervalType.Auto;
            var sTime = startTime;
            dateTimeAxis.Minimum = DateTimeAxis.ToDouble(sTime);
            // Making the absolute limits equal to the shown limits turns the record window into
            // the pan and zoom boundary as well.
            dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;
            var duration = TimeSpan.FromHours(recordDuration);
            var eTime = sTime + duration;
            dateTimeAxis.Maximum = DateTimeAxis.ToDouble(eTime);
            dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;

            //Set zoom level
            xZoom(timePeriod, 1);
        }

        /// <summary>
        /// Converts the temperature series of the real-time and record models together, each only
        /// when the model and its value-axis dictionary exist. A null lock object means nothing is
        /// converted. Any exception is written to DebugConsole and swallowed, so a failure part way
        /// through can leave one model converted and the other not.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModel(bool bCelciusDegree)
        {
            if (m_historyRecordLock == null)
            {
                return;
            }

            try
            {
                // Holding m_historyRecordLock makes both conversions one step for any other code
                // that takes the same lock, so that code never sees one model in ℃ and the other
                // in ℉.
                lock (m_historyRecordLock)
                {                    
                    //Chnage temperature for realtime plot module
                    if (m_realtimePlotModel != null && m_realtimeValueAxes != null)
                    {
                        ChangeTemperatureUnit4PlotModel(ref m_realtimePlotModel, bCelciusDegree);
                    }

                    //Chnage temperature for record plot module
                    if (m_recordPlotModel != null && m_recordValueAxes != null)
                    {
                        ChangeTemperatureUnit4PlotModel(ref m_recordPlotModel, bCelciusDegree);
                    }                    
                }//#End ot lock.                
            }//#End caught exception.
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Switches one model's temperature axis and points to the unit given by bCelciusDegree.
        /// The points are always converted from the opposite unit, so call this only when the unit
        /// really changes; otherwise the values are converted twice. The axis label follows the
        /// CelsiusDegreeSelected property rather than the argument. Empty axes or series, or no
        /// temperature axis, leave the model untouched.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModel(ref PlotModel sourcePlotModel, bool bCelciusDegree)
        {
            var idx = 0;
            var newVal = 0.0;
            var newMin = 0.0;
            var newMax = 0.0;

            if (sourcePlotModel == null)
            {
                return;
            }

            if (sourcePlotModel.Axes.Count == 0)
            {
                return;
            }

            if (sourcePlotModel.Series.Count == 0)
            {
                return;
            }

            idx = OxyPlotFind.IndexOfAxes(SensorTypes.Temperature, false, ref sourcePlotModel);
            if (idx == -1)
            {
                return;
            }

            //Change temperature unit of YAxis
            sourcePlotModel.Axes[idx].Unit = CelsiusDegreeSelected ? "℃" : "℉";
            // Both branches show the same span: 0 to 80 ℃ equals 32 to 176 ℉, and the pan limits
            // of -200 to 200 ℃ equal -328 to 392 ℉.
            if (bCelciusDegree)
            {
                sourcePlotModel.Axes[idx].Minimum = 0.0;
                sourcePlotModel.Axes[idx].Maximum = 80.0;
                newMin = -200.0;
                newMax = 200.0;
            }
            else
            {
                sourcePlotModel.Axes[idx].Minimum = 32;
                sourcePlotModel.Axes[idx].Maximum = 176;
                newMin = -328.0;
                newMax = 392.0;
            }
            sourcePlotModel.Axes[idx].AbsoluteMinimum = newMin;
            sourcePlotModel.Axes[idx].AbsoluteMaximum = newMax;
            sourcePlotModel.InvalidatePlot(true);

            //Change temperature unit of line series points
            foreach (LineSeries series in sourcePlotModel.Series)
            {
                // Every series is cast to LineSeries and its Tag is unboxed to SensorTypes,
                // matching how LoadHistoryData4PlotPanel creates them; only series tagged
                // Temperature are converted.
                var st = (SensorTypes)series.Tag;
                if (st != SensorTypes.Temperature)
                {
                    continue;
                }

                for (var i = 0; i < series.Points.Count; i++)
                {
                    newVal = 0.0;
                    if (bCelciusDegree) //Fahrenheit to celsius
                    {
                        var dp = series.Points[i];
                        newVal = UnitConverter.FahrenheitToCelsius(dp.Y);
                    }
                    else //Celsius to fahrenheit;
                    {
                        var dp = series.Points[i];
                        newVal = UnitConverter.CelsiusToFahrenheit(dp.Y);
                    }

                    // DataPoint is an immutable struct, so each point is replaced with a new one
                    // that keeps its X and takes the converted Y.
                    series.Points[i] = new DataPoint(series.Points[i].X, newVal);
                }//#End looping all point of a series.
            }
            // The model is redrawn a second time, now with the converted points.
            sourcePlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Opens the history view only while nothing is being recorded and the real-time chart is
        /// shown, and only when the first entry of the date combo box is selected. The box's text
        /// is passed on as the date, and an empty text does nothing.
        /// </summary>
        private void ShowHistoryPlotPanel()
        {
            if (RecordState != HistoryRecordStates.NoRecord)
            {
                return;
            }

            if (RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
            {
                return;
            }

            var idx = _cmbRecordDate.SelectedIndex;
            if (idx == 0) //Today.
            {
                var dpText = _cmbRecordDate.Text;
                if (dpText.Length == 0)
                {
                    return;
                }

                System.Console.WriteLine("{0} is selected.", dpText);
                ShowHistoryPlotPanel(dpText);
            }//#End Today.
        }

        /// <summary>
        /// Loads the log for pickupDateText into the record model and shows it. If the date is
        /// today and the recording timer is running, or if the log has no samples, it returns to
        /// the real-time model instead. When no log decoder exists for the date, the record model
        /// is refilled from the manager's current data, but the plot control keeps the model it
        /// already shows. Any exception is written to DebugConsole, and the chart is left in
        /// whatever state it had reached.
        /// </summary>
        private void ShowHistoryPlotPanel(string pickupDateText)
        {
            FindLogRecordDecoder finder = null;
            LogRecordDecoder decoder = null;
            HardwareMonitoredDataCollection datas = null;

            var todayText = string.Empty;
            var pddate = DateTime.Now;

            //Step 1. Check parameters.
            if (string.IsNullOrEmpty(pickupDateText) || string.IsNullOrWhiteSpace(pickupDateText))
            {
                return;
            }
            //#End Step 1. 

            try
            {
                //Step 2. Check datas of current page is Today and Recording or not.
                pddate = DateTime.Now;
                // Today's date is written with LogFile.DateToString so that it has the same form
                // as the picked text; the comparison below ignores case.
                LogFile.DateToString(pddate, out todayText);
                if (CheckRecordingTimerRunning() && string.Compare(pickupDateText, todayText, true) == 0)
                {
                    if (RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
                    {
                        //Clear points from line series.
                        ClearPoints4LineSeries(ref m_recordPlotModel);

                        //Change ploModel for real-time dats.
                        RecordTimePeriod = HardwareMonitorTimePeriods.RealTime;
                        _oxyPlotControl.Model = m_realtimePlotModel;

                        //Update visible of marker.
                        ShowSymbol4PlotModel(SensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);
                    }
                    return;
                }
                //#End Step 2. 

                //Step 3. Get HardwareMonitoredData with specific date.
                datas = new HardwareMonitoredDataCollection();
                finder = new FindLogRecordDecoder();
                // A null decoder means no log was found for that date.
                finder.Find(pickupDateText, out decoder);
                if (decoder == null)
                {
                    if (m_recordPlotModel == null)
                    {
                        return;
                    }

                    if (m_recordPlotModel.Series == null)
                    {
                        return;
                    }

                    //Clear points from line series.
                    ClearPoints4LineSeries(ref m_recordPlotModel);

                    //Load realtime data.
                    if (m_hardwareMonitorMgr == null)
                    {
                        return;
                    }
                    m_hardwareMonitorMgr.GetCurrentMonitoredData(ref datas, false, false);
                    if (datas.Count == 0)
                    {
                        return;
                    }

                    //Clear line series.
                    if (m_recordPlotModel.Series.Count > 0)
                    {
                        // The series are dropped here, after their points were cleared, before
                        // LoadData4PlotPanel receives the model.
                        m_recordPlotModel.Series.Clear();
                    }

                    LoadData4PlotPanel(SensorType, ref m_recordPlotModel, ref m_recordValueAxes, ref datas, ref m_recordVisibleList);
                    UpdateAxesPosition(ref m_recordValueAxes);
                    // The one-argument overload fits the time axis to the loaded samples and
                    // stores the span as the history view port.
                    SetupTimeBoundary4PlotModle(ref m_recordPlotModel);
                    ShowSymbol4PlotModel(SensorType, ref m_recordPlotModel, ref m_recordVisibleList);
                    m_recordPlotModel.InvalidatePlot(true);
                    return;
                }
                //#End if

                //Step 4. Check datas is existed or not.
                decoder.GetHardwareMonitorDatas(pickupDateText, ref datas);
                if (datas.Count == 0)
                {
                    if (RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
                    {
                        //Clear points from line series.
                        ClearPoints4LineSeries(ref m_recordPlotModel);

                        //Change ploModel for real-time dats.
                        RecordTimePeriod = HardwareMonitorTimePeriods.RealTime;
                        _oxyPlotControl.Model = m_realtimePlotModel;

                        //Update visible of marker.
                        ShowSymbol4PlotModel(SensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);
                    }
                    return;
                }
                //#End Step 4.

                //Step 5. Create Plot Model of history datas.
                if (m_recordPlotModel == null)
                {
                    // The record model is created only on the first history load; later loads
                    // reuse it along with its value axes.
                    CreatePlotModel(ref m_recordDateTimeAxis, ref m_recordValueAxes, out m_recordPlotModel);
                    if (m_recordPlotModel == null)
                    {
                        return;
                    }

                    //Make time axis can zoom in/ out.
                    m_recordPlotModel.Axes[0].IsZoomEnabled = true;

                    // Setting History here also makes the check below false, so the model switch
                    // is not repeated.
                    RecordTimePeriod = HardwareMonitorTimePeriods.History;
                    //Change ploModel for history datas.
                    _oxyPlotControl.Model = m_recordPlotModel;
                }

                // From here on the order matters. LoadHistoryData4PlotPanel rebuilds the series
                // and sizes m_recordVisibleList on first use. SyncLineSeriesVisibleList copies the
                // real-time choices only when both lists have the same length.
                // UpdateHistoryData4PlotPanel applies those flags while adding points, and the
                // time axis can be fitted only after the points exist.
                if (RecordTimePeriod != HardwareMonitorTimePeriods.History)
                {
                    RecordTimePeriod = HardwareMonitorTimePeriods.History;
                    //Change ploModel for history datas.
                    _oxyPlotControl.Model = m_recordPlotModel;
                }
                //#End Step 5.

                //Step 6. Clear points from line series.
                ClearPoints4LineSeries(ref m_recordPlotModel);
                //#End Step 6.

                //Step 7. Switch line series by SensorTypes.
                SwitchSensorType4PlotModel(SensorType);
                //#End Step 7.
                
                //Step 8. Change data for plot model.
                LoadHistoryData4PlotPanel(SensorType, ref m_recordPlotModel, ref m_recordValueAxes, ref datas, ref m_recordVisibleList);
                //#End Step 8.

                //Step 9. Load visiable of line series synconous from real-time plot model.
                SyncLineSeriesVisibleList(ref m_realtimeVisibleList, ref m_recordVisibleList);
                //#End Step 9

                //Step 9. Copy history datas into line series.
                UpdateHistoryData4PlotPanel(SensorType, ref m_recordPlotModel, ref datas, ref m_recordVisibleList);
                //#End Step 9

                //Step 10. Setup time boundary.
                SetupTimeBoundary4PlotModle(ref m_recordPlotModel);
                // Redraws with a data update so the new points and the new axis range appear
                // together.
                m_recordPlotModel.InvalidatePlot(true);
                //#End Step 10

                //Step 11. Update visible of marker.
                ShowSymbol4PlotModel(SensorType, ref m_recordPlotModel, ref m_recordVisibleList);
                //#End Step 11.
            }//#End trying block.
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }//#End catch block.            
        }

        /// <summary>
        /// Builds the series, then applies pLineSeriesVisibleList by series index. Entries beyond
        /// the series count are ignored, and extra series keep the visibility set when they were
        /// created. An empty list is filled with true once per series, so the first load fixes its
        /// length. A null list is replaced by a new one, which the caller's field receives through
        /// ref.
        /// </summary>
        private void LoadHistoryData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas, ref System.Collections.Generic.List<bool> pLineSeriesVisibleList)
        {
            if (pLineSeriesVisibleList == null)
            {
                pLineSeriesVisibleList = new System.Collections.Generic.List<bool>();
            }

            LoadHistoryData4PlotPanel(sensorType, ref pPlotPanel, ref pYLinearAxes, ref pHwMonitoredDatas);

            if (pLineSeriesVisibleList.Count > 0)
            {
                var idx = 0;
                foreach (LineSeries lnSeries in pPlotPanel.Series)
                {
                    if (idx < pLineSeriesVisibleList.Count)
                    {
                        lnSeries.IsVisible = pLineSeriesVisibleList[idx];
                    }
                    idx++;
                }
            }
            else
            {
                foreach (LineSeries lnSeries in pPlotPanel.Series)
                {
                    var title = lnSeries.Title;
                    pLineSeriesVisibleList.Add(true);
                }
            }
        }

        /// <summary>
        /// Rebuilds the series of a model from the samples: one LineSeries for each sensor type and
        /// device, both ordered by key. Each series is titled after the first sample of its device
        /// and bound to the value axis of its type. Only series of sensorType start visible. The
        /// time range is first set to the earliest and latest detection times, which
        /// SetupTimeBoundary4PlotModle later replaces. A null model, no value axes or no samples
        /// leave the model as it is.
        /// </summary>
        private void LoadHistoryData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            LineSeries lnSeries = null;
            OxyColor lineColor;
            var idx = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            if (pYLinearAxes == null || pYLinearAxes.Count == 0)
            {
                return;
            }

            if (pHwMonitoredDatas.Count == 0)
            {
                return;
            }

            if (pPlotPanel.Series.Count > 0)
            {
                pPlotPanel.Series.Clear();
            }

            //Create line series
            var maxTime = pHwMonitoredDatas.Max(x => x.DetectionTime);
            var minTime = pHwMonitoredDatas.Min(x => x.DetectionTime);
            // The index of the time axis is looked up in the real-time model but used on
            // pPlotPanel, so both models must keep the time axis at the same position.
            idx = OxyPlotFind.IndexOfAxes(SensorTypes.Default, true, ref m_realtimePlotModel);
            if (idx == -1)
            {
                return;
            }
            pPlotPanel.Axes[idx].Maximum = DateTimeAxis.ToDouble(maxTime);
            pPlotPanel.Axes[idx].Minimum = DateTimeAxis.ToDouble(minTime);

            var stGroup = from m in pHwMonitoredDatas
                          group m by m.Type into hmGroup
                          orderby hmGroup.Key
                          select hmGroup;
            foreach (var stItem in stGroup.ToList())
            {
                // The colour index restarts for each sensor type, so the first device of every
                // type gets the first configured colour.
                var idxOflineSeries = 0;
                var hmDataGroup = stItem.ToList();
                // Grouping by DeviceUUID under each type yields one series per device, however
                // many samples that device has.
                var devGroup = (from m in hmDataGroup
                                group m by m.DeviceUUID into hdgGroup
                                orderby hdgGroup.Key
                                select hdgGroup).ToList();
                foreach (var devGroupItem in devGroup)
                {
                    var hmDataLst = devGroupItem.ToList<HardwareMonitoredData>();
                    foreach (var hwItem in hmDataLst)
                    {
                        // Types without a value axis, such as devices, clocks or sound, get no series.
                        if (!pYLinearAxes.ContainsKey(hwItem.Type))
                        {
                            // All samples in a device group share one type, so leaving the loop
                            // here skips the whole group.
                            break;
                        }

                        //Get line color
                        m_refPlotPanelConfig.GetLineSeriesColor(idxOflineSeries, out lineColor);
                        idxOflineSeries++;

                        //Create Line Series
                        lnSeries = new LineSeries();
                        lnSeries.Color = lineColor;
                        lnSeries.Title = hwItem.Title;
                        lnSeries.IsVisible = hwItem.Type == sensorType;
                        lnSeries.Tag = hwItem.Type;
                        lnSeries.YAxisKey = pYLinearAxes[hwItem.Type].Key;
                        lnSeries.BrokenLineColor = OxyColors.Gray;
                        lnSeries.BrokenLineStyle = LineStyle.None;
                        lnSeries.BrokenLineThickness = 1;
                        // OxyPlot fills {0} with the series title, {2} with the time and {4} with
                        // the value. Voltage and unlisted types show four decimals, temperature
                        // shows two, and fan speed shows whole numbers with group separators, such
                        // as 1,200.
                        switch (hwItem.Type)
                        {
                            case SensorTypes.Voltage:
                                lnSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                                break;
                            case SensorTypes.Temperature:
                                lnSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                                break;
                            case SensorTypes.FanTachometers:
                                lnSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0,0}";
                                break;
                            default:
                                lnSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                                break;
                        }//#End switch

                        //Add Line Series into plot panel
                        pPlotPanel.Series.Add(lnSeries);

                        //Leave the loop.
                        break;
                    }//#End L4 - looping all the spec data, such as HardwareMonitorData, DeviceData by devGroupItem.
                }//#End L3 - looping all the sub-group by device UUID from stItem.
            }//#End L2 - looping all the group by sensor type.
        }

        /// <summary>
        /// Fills the series built by LoadHistoryData4PlotPanel with the samples, matched by title
        /// and type through OxyPlotFind.IndexOf. Samples with no matching series are skipped, and
        /// the Device group is skipped entirely. Series of other types are hidden; those of
        /// sensorType take the entry at their index in pLineSeriesVisibleList, or stay visible past
        /// its end. Within a type, points are added in the collection's order, so each line follows
        /// that order.
        /// </summary>
        private void UpdateHistoryData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas, ref System.Collections.Generic.List<bool> pLineSeriesVisibleList)
        {
            //Variable
            ElementCollection<Series> serieses = null;
            var idxOflineSeries = 0;
            SensorTypes st = SensorTypes.Default;
            var newValue = 0.0;
            List<DateTime> brokenLneTbl = null;
            bool found = false;

            //Step 1. Check parameters.
            if (pPlotPanel == null)
            {
                return;
            }

            if (pPlotPanel.Series.Count == 0)
            {
                return;
            }

            if (pHwMonitoredDatas.Count == 0)
            {
                return;
            }

            serieses = pPlotPanel.Series;
            //#End Step 1

            //Step 2. Get broken line time table.
            var stGroup = from m in pHwMonitoredDatas
                    group m by m.Type into hmGroup
                    orderby hmGroup.Key
                    select hmGroup;
            brokenLneTbl = new List<DateTime>();
            // The table is built from all types together, so a pause breaks every series at the
            // same time.
            RetrieveBrokenLineTimeTable(stGroup.ToList(), ref brokenLneTbl);
            //#End Step 2.

            //Step 3. Copy history datas from hpwMonitoredDatas into line series.
            foreach (var stItem in stGroup.ToList())
            {
                var hmDataGroup = stItem.ToList();
                foreach (var hwItem in hmDataGroup)
                {
                    if (hwItem.Type == SensorTypes.Device)
                    {
                        break;
                    }

                    idxOflineSeries = 0;
                    idxOflineSeries = OxyPlotFind.IndexOf(ref serieses, hwItem.Title, hwItem.Type);
                    if (idxOflineSeries != -1 && serieses[idxOflineSeries] is LineSeries lnSeries)
                    {
                        //Sync Visible from loaded data.
                        st = (SensorTypes)lnSeries.Tag;
                        if (st != sensorType)
                        {
                            lnSeries.IsVisible = false;
                        }
                        else if (idxOflineSeries < pLineSeriesVisibleList.Count)
                        {
                            lnSeries.IsVisible = pLineSeriesVisibleList[idxOflineSeries];
                        }
                        else
                        {
                            lnSeries.IsVisible = true;
                        }

                        //Broken line checking.
                        if (brokenLneTbl.Count > 0)
                        {
                            // The table holds DetectionTime values taken from these same samples,
                            // so exact equality finds them.
                            found = brokenLneTbl.IndexOf(hwItem.DetectionTime) >= 0;
                            if (found)
                            {
                                // A NaN point in place of the sample ends the line there. The
                                // first sample after a pause is not drawn, and with
                                // BrokenLineStyle None nothing joins the two sides.
                                lnSeries.Points.Add(new DataPoint(double.NaN, double.NaN));
                                continue;
                            }
                        }

                        //Copy value into line series.
                        if (st == SensorTypes.Temperature)
                        {
                            // A temperature that the manager reports as out of range for its
                            // device becomes NaN, which leaves a gap in the line at that time.
                            if (m_hardwareMonitorMgr.IsValueOutOfRange4Temperature(hwItem.DeviceUUID, hwItem.Value))
                            {
                                newValue = double.NaN;
                            }
                            else
                            {
                                if (CelsiusDegreeSelected)
                                {
                                    newValue = hwItem.Value;
                                }
                                else
                                {
                                    // Samples are taken as Celsius and converted only when
                                    // Fahrenheit is selected, the same setting the axis label
                                    // follows.
                                    newValue = UnitConverter.CelsiusToFahrenheit(hwItem.Value);
                                }
                            }
                            lnSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(hwItem.DetectionTime), newValue));
                        }
                        else
                        {
                            // Values of other types are added unchanged.
                            lnSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(hwItem.DetectionTime), hwItem.Value));
                        }//#End if - copy value.
                    }//#End if (serieses[idxOflineSeries] is LineSeries lnSeries)
                }//#End looping all group item.
            }//#End looping all group.
            //#End Step 3.
        }

        /// <summary>
        /// Fits the time axis of a history model to its samples, from the first to the last and at least
        /// VAL_TIMESPANAXIS_DEFAULT_MAXIMUM seconds, and shows all of it; the gap markers (NaN) are left out. The
        /// span, in minutes, becomes the X view port of the history.
        /// </summary>
        private void SetupTimeBoundary4PlotModle(ref PlotModel pPlotModel)
        {
            // Hidden series count as well, since RetrieveSampleTimes reads every LineSeries.
            List<double> sampleTimes = RetrieveSampleTimes(pPlotModel);
            if (sampleTimes.Count == 0)
            {
                return;
            }

            var dateTimeAxisIdx = OxyPlotFind.IndexOfAxes(SensorTypes.Default, true, ref pPlotModel);
            if (dateTimeAxisIdx == -1)
            {
                return;
            }

            Axis dateTimeAxis = pPlotModel.Axes[dateTimeAxisIdx];
            DateTime beginTime = DateTimeAxis.ToDateTime(sampleTimes.Min());
            // For example, samples from 10:00:00 to 10:30:20 give a span of 30 min 20 s, stored
            // below as a view port of 31 minutes. A shorter span is first raised to
            // VAL_TIMESPANAXIS_DEFAULT_MAXIMUM seconds.
            TimeSpan span = DateTimeAxis.ToDateTime(sampleTimes.Max()) - beginTime;
            if (span < TimeSpan.FromSeconds(VAL_TIMESPANAXIS_DEFAULT_MAXIMUM))
            {
                span = TimeSpan.FromSeconds(VAL_TIMESPANAXIS_DEFAULT_MAXIMUM);
            }

            dateTimeAxis.Minimum = DateTimeAxis.ToDouble(beginTime);
            dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;
            dateTimeAxis.Maximum = DateTimeAxis.ToDouble(beginTime + span);
            dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;
            // Reset drops any earlier zoom or pan, so the axis shows exactly the new limits.
            dateTimeAxis.Reset();
            m_plotViewPortMgr.HistoryMaximumViewPortX = Convert.ToInt32(Math.Ceiling(span.TotalMinutes));
        }

        /// <summary>
        /// The X values of all the points of a model, gap markers (NaN) left out.
        /// </summary>
        private List<double> RetrieveSampleTimes(PlotModel pPlotModel)
        {
            // Points of hidden series are included too.
            return pPlotModel.Series.OfType<LineSeries>().SelectMany(s => s.Points).Select(p => p.X).Where(x => !double.IsNaN(x)).ToList();
        }

        /// <summary>
        /// The X view port, in minutes, of the history or the real-time chart.
        /// </summary>
        private void RetrieveMaximumViewPort4XAxes(HardwareMonitorTimePeriods timePeriod, out int pMaximumViewPort)
        {
            // Any period other than History reads the real-time view port.
            if (timePeriod == HardwareMonitorTimePeriods.History)
            {
                pMaximumViewPort = m_plotViewPortMgr.HistoryMaximumViewPortX;
            }
            else
            {
                pMaximumViewPort = m_plotViewPortMgr.RealTimeMaximumViewPortX;
            }
        }

        /// <summary>
        /// Shows viewPortX minutes of the time axis of the history or the real-time chart, ending at its newest sample
        /// (starting at the axis minimum while the samples fill less), and keeps that view port for the chart.
        /// </summary>
        private void xZoom(HardwareMonitorTimePeriods timePeriod, int viewPortX)
        {
            // The model is picked by timePeriod, not by which model is shown. A view port below
            // one minute is ignored, and nothing is stored.
            PlotModel plotModel = (timePeriod == HardwareMonitorTimePeriods.History) ? m_recordPlotModel : m_realtimePlotModel;
            if (plotModel == null || viewPortX < 1)
            {
                return;
            }

            var dateTimeAxisIdx = OxyPlotFind.IndexOfAxes(SensorTypes.Default, true, ref plotModel);
            if (dateTimeAxisIdx == -1)
            {
                return;
            }

            if (timePeriod == HardwareMonitorTimePeriods.History)
            {
                m_plotViewPortMgr.HistoryMaximumViewPortX = viewPortX;
            }
            else
            {
                m_plotViewPortMgr.RealTimeMaximumViewPortX = viewPortX;
            }

            Axis dateTimeAxis = plotModel.Axes[dateTimeAxisIdx];
            // DateTimeAxis values are days.
            double span = TimeSpan.FromMinutes(viewPortX).TotalDays;
            // With no samples, the newest time falls back to the axis minimum, so the view starts
            // there. For example, viewPortX 10 is 10/1440 ≈ 0.00694 days; with the newest sample
            // at 12:00 and the minimum at 11:55, the view runs from 11:55 to 12:05.
            double newestTime = RetrieveSampleTimes(plotModel).DefaultIfEmpty(dateTimeAxis.Minimum).Max();
            double beginTime = Math.Max(dateTimeAxis.Minimum, newestTime - span);
            dateTimeAxis.Zoom(beginTime, beginTime + span);
            // Passing false redraws without recomputing series data, since only the view changed.
            plotModel.InvalidatePlot(false);
        }

        /// <summary>
        /// Zooms the value axis of the shown sensor type about its centre: a factor of 2 shows half the range.
        /// </summary>
        private void yZoom(double factor)
        {
            // Acts on whichever model the plot control shows, using the value axis of the current
            // SensorType.
            PlotModel plotModel = _oxyPlotControl.Model;
            var valueAxisIdx = OxyPlotFind.IndexOfAxes(SensorType, false, ref plotModel);
            if (valueAxisIdx == -1)
            {
                return;
            }

            Axis valueAxis = plotModel.Axes[valueAxisIdx];
            // Works from the visible range. For 0 to 80 with factor 2, the centre is 40 and the
            // half range 20, giving 20 to 60; a factor of 0.5 widens the same range to -40 to 120.
            double centre = (valueAxis.ActualMinimum + valueAxis.ActualMaximum) / 2;
            double halfRange = (valueAxis.ActualMaximum - valueAxis.ActualMinimum) / 2 / factor;
            valueAxis.Zoom(centre - halfRange, centre + halfRange);
            plotModel.InvalidatePlot(false);
        }

        /// <summary>
        /// Copies the visibility flags in place, entry by entry, only when both lists have the same
        /// non-zero length; otherwise the destination keeps its own flags. The two lists remain
        /// separate objects.
        /// </summary>
        private void SyncLineSeriesVisibleList(ref List<bool> sourceVisibleList, ref List<bool> destinationVisibleList)
        {
            if (sourceVisibleList.Count == 0 || sourceVisibleList.Count != destinationVisibleList.Count)
            {
                return;
            }

            for (int i = 0; i < sourceVisibleList.Count; ++i)
            {
                destinationVisibleList[i] = sourceVisibleList[i];
            }
        }

        /// <summary>
        /// The sample times that follow a pause in the recording: a gap longer than the log's record interval plus
        /// 20 %, rounded up to whole seconds. The record interval is the most common spacing of the samples, so a log
        /// is drawn the same whatever interval is chosen now. For 5 s samples the tolerance is 6 s.
        /// </summary>
        private void RetrieveBrokenLineTimeTable(List<IGrouping<SensorTypes, HardwareMonitoredData>> hmDataGroups, ref List<DateTime> pBrokenLineTimeTable)
        {
            // Times are merged from every group and made distinct, so samples from many sensors at
            // one instant count once.
            List<DateTime> sampleTimes = hmDataGroups.SelectMany(g => g).Select(d => d.DetectionTime).Distinct().OrderBy(t => t).ToList();
            if (sampleTimes.Count < 2)
            {
                // With fewer than two times there is no spacing, and the table is left as passed
                // in.
                return;
            }

            List<double> spacings = new List<double>();
            for (int i = 1; i < sampleTimes.Count; i++)
            {
                spacings.Add(Math.Round((sampleTimes[i] - sampleTimes[i - 1]).TotalSeconds));
            }

            // On a tie, GroupBy keeps first-seen order and OrderByDescending is stable, so the
            // spacing that appears first wins. For spacings of 5, 5, 30 and 5, the interval is 5.
            double recordInterval = spacings.GroupBy(x => x).OrderByDescending(g => g.Count()).First().Key;
            // A 3 s interval gives 3 + ceil(0.6) = 4 s of tolerance, and a 1 s interval gives 2 s.
            double tolerance = recordInterval + Math.Ceiling(recordInterval * 0.2);
            for (int i = 1; i < sampleTimes.Count; i++)
            {
                // The unrounded gap is compared. With 5 s samples, a 6.4 s gap counts as a pause
                // and a 6.0 s gap does not; the time after the gap is the one recorded.
                if ((sampleTimes[i] - sampleTimes[i - 1]).TotalSeconds > tolerance)
                {
                    pBrokenLineTimeTable.Add(sampleTimes[i]);
                }
            }
        }
    }
}
