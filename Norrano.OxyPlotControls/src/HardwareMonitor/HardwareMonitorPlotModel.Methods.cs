/*
 * Builds and maintains the OxyPlot model behind the control. SetupPlotPanel creates or reuses one
 * time axis and one value axis. LoadData4PlotPanel turns the first batch into one line series per
 * reading of the plotted sensor type, and UpdateSource4PlotPanel appends one point per later
 * reading, converting temperature and flow units as each value arrives. After each batch, old
 * points are trimmed, the time axis pans so the newest point stays at its edge, and each value
 * axis shifts to follow its series. Every series carries its sensor type in Tag, which the unit
 * refresh, the axis lookups and the colour changes all rely on.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Norrano.OxyPlotControls.Data;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Annotations;
using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace Norrano.OxyPlotControls.HardwareMonitor
{
    public partial class HardwareMonitorPlotModel
    {
        #region Private Methods

        /// <summary>
        /// 計算在繪畫區域的最大時間長度。
        /// </summary>
        /// <param name="newViewMaximum">時間長度(秒)。</param>
        /// <param name="pNewViewActualMaximum">實際在繪畫區域的最大時間長度(秒)。</param>
        /// <param name="pNewBufferMaximum">緩衝的最大時間長度(秒)。</param>
        private void CalcViewMaximumValue(TimeSpan newViewMaximum, out TimeSpan pNewViewActualMaximum, out TimeSpan pNewBufferMaximum)
        {
            // Both outputs start at zero, so a zero input returns zeros. A zero BufferMaximum
            // later makes every trimming method return early, and a zero span makes the
            // four-argument time-window setup return false.
            pNewViewActualMaximum = TimeSpan.Zero;
            pNewBufferMaximum = TimeSpan.Zero;

            if (newViewMaximum == TimeSpan.Zero)
            {
                return;
            }

            // The visible data span and the buffer are both twice the requested span. For example,
            // a 60-second ViewMaximum gives 120 seconds for each, and TotalSeconds keeps any
            // fractional seconds through the doubling.
            pNewViewActualMaximum = TimeSpan.FromSeconds(newViewMaximum.TotalSeconds * 2);
            pNewBufferMaximum = TimeSpan.FromSeconds(newViewMaximum.TotalSeconds * 2);
        }

        /// <summary>
        /// 設定繪畫物件。
        /// </summary>
        /// <param name="sensorType">感測器類別。</param>
        /// <param name="pNewPlotPanel">繪畫物件。</param>
        private void SetupPlotPanel(SensorTypes sensorType, ref PlotModel pNewPlotPanel)
        {
            string legendTitle = string.Empty;
            string legendTitleForeground = string.Empty;
            string xAxisStringFormat = string.Empty;
            string yTitle = string.Empty;
            string yUnit = string.Empty;
            string textForeground = string.Empty;
            OxyColor outLegendTitleColor, outLegendTextColor,
                     outAxisTitleColor, outPlotAreaBorderColor,
                     outXMajorGridlineColor, outXMinorGridlineColor,
                     outYMajorGridlineColor, outYMinorGridlineColor;

            DateTimeAxis newDateTimeAxis = null;
            LinearAxis newlLinearAxis = null;
            int axesOfDateTimeIndex = 0;
            int axesOfLinearyIndex = 0;
            int addPadRightLength4LegendTitle = 0;

            // A null model is replaced by a new one through the ref parameter, so from here on the
            // caller's variable refers to that new instance.
            if (pNewPlotPanel == null)
            {
                pNewPlotPanel = new PlotModel();
            }

            // The pad-length lookup reads the SensorType property, while the strings use the
            // sensorType argument. During a sensor type change both hold the new value, because
            // WPF stores the property before its callback runs. When the config reports a pad
            // length, the padded overload of GetDisplayString is used.
            if (this.m_oxyPlotPanelConfigManager.GetAddPadRightLength4LegendTitle(this.SensorType, out addPadRightLength4LegendTitle))
            {
                this.m_oxyPlotPanelConfigManager.GetDisplayString(sensorType, true, addPadRightLength4LegendTitle,
                                                              out legendTitle, out legendTitleForeground, out xAxisStringFormat,
                                                              out yTitle, out yUnit, out textForeground);
            }
            else
            {
                this.m_oxyPlotPanelConfigManager.GetDisplayString(sensorType,
                                                              out legendTitle, out legendTitleForeground, out xAxisStringFormat,
                                                              out yTitle, out yUnit, out textForeground);
            }

            // Colours come from the current AccentColor property, so a reconfigured panel keeps
            // whichever accent colour is already selected.
            this.m_oxyPlotPanelConfigManager.GetDisplayAccentColor(this.AccentColor,
                                                                   out outLegendTitleColor, out outLegendTextColor,
                                                                   out outAxisTitleColor, out outPlotAreaBorderColor,
                                                                   out outXMajorGridlineColor, out outXMinorGridlineColor,
                                                                   out outYMajorGridlineColor, out outYMinorGridlineColor);

            // Setup PlotModle.
            this.SetupPlotModel(ref pNewPlotPanel, legendTitle, outLegendTitleColor, outLegendTextColor, outPlotAreaBorderColor, true);

            // Setup DateTime Axis.
            axesOfDateTimeIndex = OxyPlotFind.IndexOfAxes(true, ref pNewPlotPanel);
            // IndexOfAxes with true is used to locate the time axis; its result is cast to
            // DateTimeAxis, and -1 means none exists. An existing axis is reconfigured in place,
            // so calling SetupPlotPanel again for another sensor type does not add a second time
            // axis.
            if (axesOfDateTimeIndex == -1)
            {
                newDateTimeAxis = new DateTimeAxis();
            }
            else
            {
                newDateTimeAxis = pNewPlotPanel.Axes[axesOfDateTimeIndex] as DateTimeAxis;
            }
            // Zoom is passed as false and pan as true. The time-window setup briefly re-enables
            // zoom to set its range, and TrimRange4XAxisEx2 scrolls through Pan.
            SetupAxisX(sensorType, ref newDateTimeAxis, xAxisStringFormat, outXMajorGridlineColor, outXMinorGridlineColor, outAxisTitleColor, outLegendTextColor, false, true);
            if (axesOfDateTimeIndex == -1)
            {
                // Only a newly created axis is added, which keeps the model at exactly two axes.
                // HandleOnAccentColorChanged recolours only when it finds that count.
                pNewPlotPanel.Axes.Add(newDateTimeAxis);
            }

            // Setup Linear Axis.
            axesOfLinearyIndex = OxyPlotFind.IndexOfAxes(false, ref pNewPlotPanel);
            // The same find-or-create step is used for the value axis, which is located by passing
            // false.
            if (axesOfLinearyIndex == -1)
            {
                newlLinearAxis = new LinearAxis();
            }
            else
            {
                newlLinearAxis = pNewPlotPanel.Axes[axesOfLinearyIndex] as LinearAxis;
            }
            SetupAxisY(ref newlLinearAxis, outYMajorGridlineColor, outYMinorGridlineColor, yTitle, yUnit, outAxisTitleColor, outLegendTextColor, false, false);
            // The range depends on SensorUnit. For example, a temperature axis starts at 0 for a
            // Celsius unit and at 32 otherwise.
            SetupRange4AxisY(sensorType, SensorUnit, ref newlLinearAxis);
            if (axesOfLinearyIndex == -1)
            {
                pNewPlotPanel.Axes.Add(newlLinearAxis);
            }
        }

        /// <summary>
        /// 讀取硬體資料。
        /// </summary>
        /// <param name="sensorType">感測器類別</param>
        /// <param name="currentDateTime">目前時間</param>
        /// <param name="pPlotPanel">需要讀取繪車面板。</param>
        /// <param name="newHardwareMonitoredDatas">從感測器讀取的值。</param>
        private void LoadData4PlotPanel(SensorTypes sensorType,
                                        DateTime currentDateTime,
                                        ref PlotModel pPlotPanel, 
                                        List<HardwareMonitoredData> newHardwareMonitoredDatas)
        {
            // plotSeriesIndex counts only readings of the plotted type and selects each series
            // colour in that order. The flow factor variable lives outside the loop and is reread
            // for every flow reading.
            int plotSeriesIndex = 0;
            double newData = 0;
            double newDataEx = 0;
            double newFlowFactor = 0;
            double newRpm = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            // Series are built only once. A model that already has series is left untouched here,
            // and later readings must go through UpdateSource4PlotPanel.
            if (pPlotPanel.Series.Count > 0)
            {
                return;
            }

            // An empty batch adds nothing and also skips the time-window setup at the end.
            if (newHardwareMonitoredDatas.Count == 0)
            {
                return;
            }
            
            foreach (HardwareMonitoredData hMonitorData in newHardwareMonitoredDatas)
            {
                // Readings of other types in the same batch are ignored, so one control plots a
                // single sensor type.
                if (hMonitorData.Type == sensorType)
                {
                    // Each series stores its sensor type in Tag. Unit refresh, value-axis lookup
                    // and UpdateSource4PlotPanel all cast Tag back to SensorTypes, so it must
                    // always be set.
                    OxyColor lineSeriesColor = OxyColor.FromRgb(255, 150, 0);
                    // The colour is an out parameter, so the orange start value is always replaced
                    // by the config entry for this series index.
                    m_oxyPlotPanelConfigManager.GetLineSeriesColor(plotSeriesIndex, out lineSeriesColor);
                    plotSeriesIndex++;
                    
                    // Create a new LineSeries.    
                    LineSeries lineSerie = new LineSeries() { StrokeThickness = 2, MarkerSize = 3 ,
                                                              CanTrackerInterpolatePoints = false,
                                                              Title = hMonitorData.Title, 
                                                              Color = lineSeriesColor, 
                                                              Tag = hMonitorData.Type
                                                            };

                    // The tracker placeholders follow OxyPlot's LineSeries arguments: {0} is the
                    // series title, {2} the X value and {4} the Y value. Only the number of
                    // decimals differs between sensor types.
                    switch (sensorType)
                    {
                        case SensorTypes.Voltage:
                            {
                                lineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                                newData = hMonitorData.Value;
                            }
                            break;

                        case SensorTypes.Temperature:
                            {
                                lineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                                // Temperature readings are taken as Celsius and converted only
                                // when SensorUnit is not a Celsius unit. For example, 40 becomes
                                // 104 under Fahrenheit.
                                newDataEx = hMonitorData.Value;

                                if (Globalization.Temperature.TemperatureUnitConverter.IsCelsiusUnit(this.SensorUnit) != true)
                                {
                                    newData = Norrano.Globalization.Temperature.TemperatureUnitConverter.CelsiusToFahrenheit(newDataEx);
                                }
                                else
                                {
                                    newData = newDataEx;
                                }
                            }
                            break;

                        case SensorTypes.Fan:
                            {
                                lineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4}";
                                newData = hMonitorData.Value;
                            }
                            break;

                        case SensorTypes.Flow:
                            {
                                lineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                                // The factor comes from the flow indicator preferences. A null
                                // manager or a stored zero both fall back to 0.0118, so the
                                // conversion never receives a zero factor.
                                if (this.m_flowIndicatorPreferenceManager != null)
                                {
                                    this.m_flowIndicatorPreferenceManager.ReadFlowFactor(out newFlowFactor);
                                }

                                if (newFlowFactor == 0)
                                {
                                    newFlowFactor = 0.0118;
                                }

                                // Flow readings are taken as RPM and converted with the factor.
                                // Only a GPM unit yields GPM; any other unit yields LPM.
                                newRpm = hMonitorData.Value;
                                if (Globalization.Flow.FlowUnitConverter.IsUnit(Globalization.Flow.FlowUnits.Gpm, this.SensorUnit))
                                {
                                    newData = Globalization.Flow.FlowUnitConverter.RPMToGPM(newRpm, newFlowFactor);
                                }
                                else
                                {
                                    newData = Globalization.Flow.FlowUnitConverter.RPMToLPM(newRpm, newFlowFactor);
                                }
                            }
                            break;

                        case SensorTypes.Sound:
                            {
                                lineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                                newData = hMonitorData.Value;
                            }
                            break;

                        default:
                            break;
                    }

                    // The range check uses the raw Celsius reading, before any conversion. An
                    // out-of-range reading is plotted as 0, so the series still gets its first
                    // point.
                    if (sensorType == SensorTypes.Temperature)
                    {
                        if (TemperatureRangeInspection.IsOutOfRange(hMonitorData.Value) == false)
                        {
                            // X values are DateTimeAxis doubles. Every later trim and window
                            // calculation converts them back with DateTimeAxis.ToDateTime.
                            lineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), newData));
                        }
                        else
                        {
                            lineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), 0));
                        }                        
                    }
                    else
                    {
                        lineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), newData));
                    }
                    
                    // The series is added with exactly one point. UpdateSource4PlotPanel and the
                    // scrolling code later read its last point.
                    pPlotPanel.Series.Add(lineSerie);
                }
            }

            // Once all series exist, the time window is started at this batch's time. ViewMaximum
            // sets the visible span, and ViewActualMaximum must be non-zero for the setup to
            // proceed.
            this.SetupTimeBoundary4PlotModle(currentDateTime, this.ViewMaximum, this.ViewActualMaximum, ref pPlotPanel);
        }

        /// <summary>
        /// 讀取硬體資料。
        /// </summary>
        /// <param name="sensorType">感測器類別</param>
        /// <param name="currentDateTime">目前時間</param>
        /// <param name="pPlotPanel">需要讀取繪車面板。</param>
        /// <param name="newHardwareMonitoredDatas">從感測器讀取的值。</param>
        private void UpdateSource4PlotPanel(SensorTypes sensorType,
                                            DateTime currentDateTime,
                                            ref PlotModel pPlotPanel,
                                            List<HardwareMonitoredData> newHardwareMonitoredDatas)
        {
            ElementCollection<Series> plotSeriesCollection = null;
            int nSearchIndex = 0;

            SensorTypes sensorTypeEx = SensorTypes.Unknown;
            double newData = 0;
            bool bNeedRepaint4Chart = false;
            double newMaximumFlow = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            // Updating needs the series built by LoadData4PlotPanel. Readings are never turned
            // into new series here.
            if (pPlotPanel.Series == null || pPlotPanel.Series.Count == 0)
            {
                return;
            }

            if (newHardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            try
            {
                plotSeriesCollection = pPlotPanel.Series;

                // Readings are grouped by sensor type and the groups are visited in enum order, so
                // every group holds a single type.
                foreach (IGrouping<SensorTypes, HardwareMonitoredData> g
                     in (from m in newHardwareMonitoredDatas
                         group m by m.Type into mm
                         orderby mm.Key
                         select mm).ToList())
                {
                    foreach (HardwareMonitoredData m in g.ToList())
                    {
                        // Because a group holds one type, breaking on its first item skips the
                        // whole group. Clock readings and readings of any type other than the
                        // plotted one therefore add nothing.
                        if (m.Type == SensorTypes.Clock)
                        {
                            break;
                        }

                        if (m.Type != sensorType)
                        {
                            break;
                        }

                        nSearchIndex = 0;
                        // The series is matched by the reading's title and type. A reading whose
                        // title had no series in the first batch is skipped.
                        nSearchIndex = OxyPlotFind.IndexOf(ref plotSeriesCollection, m.Title, m.Type);
                        if (nSearchIndex == -1)
                        {
                            continue;
                        }

                        LineSeries lserie = pPlotPanel.Series[nSearchIndex] as LineSeries;
                        if (lserie == null)
                        {
                            continue;
                        }
                        bNeedRepaint4Chart = false;
                        // The conversion is chosen by the type stored in the series Tag, not by
                        // the reading itself.
                        sensorTypeEx = (SensorTypes)(lserie.Tag);
                        switch (sensorTypeEx)
                        {
                            case SensorTypes.Temperature:
                                {
                                    // An out-of-range temperature is recorded as 0, which keeps
                                    // the line continuous in time. The raw Celsius value is
                                    // checked before any conversion.
                                    if (TemperatureRangeInspection.IsOutOfRange(m.Value))
                                    {
                                        if (lserie.Points.Count > 0)
                                        {
                                            newData = 0;
                                            bNeedRepaint4Chart = true;
                                        }
                                    }
                                    else
                                    {
                                        if (Globalization.Temperature.TemperatureUnitConverter.IsCelsiusUnit(this.SensorUnit) != true)
                                        {
                                            newData = Norrano.Globalization.Temperature.TemperatureUnitConverter.CelsiusToFahrenheit(m.Value);
                                        }
                                        else
                                        {
                                            newData = m.Value;
                                        }

                                        bNeedRepaint4Chart = true;
                                    }
                                }
                                break;

                            case SensorTypes.Flow:
                                {
                                    // This uses the same factor source and 0.0118 fallback as
                                    // LoadData4PlotPanel, so initial and appended points share one
                                    // conversion. The variable keeps its value across readings in
                                    // the batch.
                                    if (this.m_flowIndicatorPreferenceManager != null)
                                    {
                                        this.m_flowIndicatorPreferenceManager.ReadFlowFactor(out newMaximumFlow);
                                    }

                                    if (newMaximumFlow == 0)
                                    {
                                        newMaximumFlow = 0.0118;
                                    }

                                    if (Globalization.Flow.FlowUnitConverter.IsUnit(Globalization.Flow.FlowUnits.Gpm, this.SensorUnit))
                                    {
                                        newData = Globalization.Flow.FlowUnitConverter.RPMToGPM(m.Value, newMaximumFlow);
                                    }
                                    else
                                    {
                                        newData = Globalization.Flow.FlowUnitConverter.RPMToLPM(m.Value, newMaximumFlow);
                                    }

                                    bNeedRepaint4Chart = true;
                                }
                                break;

                            // Voltage, fan, sound and any other type are plotted exactly as
                            // received.
                            default:
                                {
                                    newData = m.Value;
                                    bNeedRepaint4Chart = true;
                                }
                                break;
                        }

                        // A point is appended only when a value was produced. An out-of-range
                        // temperature on an empty series adds nothing.
                        if (bNeedRepaint4Chart)
                        {
                            lserie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), newData));
                        }

                        // Trimming runs after every reading and walks every series. It removes old
                        // points only once enough have piled up;
                        // TrimPoints4PlotPanel4GenericSensor holds the batching rule.
                        this.TrimPoints4PlotPanel(sensorType, currentDateTime, this.BufferMaximum, ref pPlotPanel);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, and Add catches it and returns false.
                System.Console.WriteLine(ex);
                throw;
            }

            // Scrolling runs once per batch, after all points are in. First the time axis pans to
            // the newest point of the first series, then each value axis shifts to fit its series'
            // last point.
            TrimRange4XAxis(this.ViewMaximum, ref pPlotPanel);

            TrimRange4YAxis(currentDateTime, this.ViewMaximum, ref pPlotPanel);
        }

        /// <summary>
        /// 更新顯示的數值(單位轉換)。
        /// </summary>
        /// <param name="sourceSensorType">感測器類別。</param>
        /// <param name="sourceSensorUnit">感測器單位。</param>
        /// <param name="pPlotPanel">PlotModel物件。</param>
        private void RefreshHardwareMonitorData(SensorTypes sourceSensorType, string sourceSensorUnit, ref PlotModel pPlotPanel)
        {
            Globalization.Temperature.TemperatureUnits newTemperatureUnit = Globalization.Temperature.TemperatureUnits.Celsius;
            Globalization.Flow.FlowUnits newFlowUnit = Globalization.Flow.FlowUnits.Lpm;

            if (pPlotPanel == null)
            {
                return;
            }
            
            // Only temperature and flow have convertible units; every other type leaves the stored
            // points as they are. Any non-Celsius temperature unit is treated as Fahrenheit, and
            // any non-LPM flow unit as GPM.
            switch (sourceSensorType)
            {
                case SensorTypes.Temperature:
                    {
                        if (Globalization.Temperature.TemperatureUnitConverter.IsCelsiusUnit(sourceSensorUnit) != true)
                        {
                            newTemperatureUnit = Globalization.Temperature.TemperatureUnits.Fahrenheit;
                        }
                        else
                        {
                            newTemperatureUnit = Globalization.Temperature.TemperatureUnits.Celsius;
                        }

                        this.RefreshHardwareMonitorData(newTemperatureUnit, ref pPlotPanel);
                    }
                    break;

                case SensorTypes.Flow:
                    {
                        if (Globalization.Flow.FlowUnitConverter.IsUnit(Globalization.Flow.FlowUnits.Lpm, sourceSensorUnit))
                        {
                            newFlowUnit = Globalization.Flow.FlowUnits.Lpm;
                        }
                        else
                        {
                            newFlowUnit = Globalization.Flow.FlowUnits.Gpm;
                        }

                        this.RefreshHardwareMonitorData(newFlowUnit, ref pPlotPanel);
                    }
                    break;
            }
        }

        /// <summary>
        /// 更新顯示的數值(單位轉換)。
        /// </summary>
        /// <param name="sourceTemperatureUnit">轉換後單位。</param>
        /// <param name="pPlotPanel">PlotModel物件。</param>
        private void RefreshHardwareMonitorData(Globalization.Temperature.TemperatureUnits sourceTemperatureUnit, ref PlotModel pPlotPanel)
        {
            double newHardwareMonitoredDataValue = 0;

            if (pPlotPanel.Series == null || pPlotPanel.Series.Count == 0)
            {
                return;
            }

            // The foreach casts every series to LineSeries, which holds for all series this
            // control creates. Only series tagged Temperature are converted.
            foreach (LineSeries lserie in pPlotPanel.Series)
            {
                if ((SensorTypes)lserie.Tag == Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Temperature)
                {
                    for (int nIndex = 0; nIndex < lserie.Points.Count; nIndex++)
                    {
                        if (lserie.Points[nIndex].Y != double.NaN)
                        {
                            // Stored points are assumed to hold the other unit. A Celsius target
                            // converts from Fahrenheit (212 becomes 100), and a Fahrenheit target
                            // converts from Celsius (100 becomes 212). Calling this twice with the
                            // same target converts twice, so it must run only on an actual unit
                            // change.
                            if (sourceTemperatureUnit == Globalization.Temperature.TemperatureUnits.Celsius)
                            {
                                newHardwareMonitoredDataValue = Norrano.Globalization.Temperature.TemperatureUnitConverter.FahrenheitToCelsius(lserie.Points[nIndex].Y);
                            }
                            else
                            {
                                newHardwareMonitoredDataValue = Norrano.Globalization.Temperature.TemperatureUnitConverter.CelsiusToFahrenheit(lserie.Points[nIndex].Y);
                            }
                        }
                        else
                        {
                            newHardwareMonitoredDataValue = double.NaN;
                        }

                        // DataPoint is an immutable struct, so each point is replaced by a new one
                        // that keeps its X.
                        lserie.Points[nIndex] = new DataPoint(lserie.Points[nIndex].X, newHardwareMonitoredDataValue);
                    }
                }
            }
        }

        /// <summary>
        /// 更新顯示的數值(單位轉換)。
        /// </summary>
        /// <param name="sourceFlowUnit">轉換後單位。</param>
        /// <param name="pPlotPanel">PlotModel物件。</param>
        private void RefreshHardwareMonitorData(Globalization.Flow.FlowUnits sourceFlowUnit, ref PlotModel pPlotPanel)
        {
            double newHardwareMonitoredDataValue = 0;

            if (pPlotPanel.Series == null || pPlotPanel.Series.Count == 0)
            {
                return;
            }

            // Only series tagged Flow are rewritten, again relying on every series being a
            // LineSeries.
            foreach (LineSeries lserie in pPlotPanel.Series)
            {
                if ((SensorTypes)lserie.Tag == Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Flow)
                {
                    for (int nIndex = 0; nIndex < lserie.Points.Count; nIndex++)
                    {
                        if (lserie.Points[nIndex].Y != double.NaN)
                        {
                            // An LPM target treats stored values as GPM, and a GPM target treats
                            // them as LPM. The same rule applies: convert exactly once per unit
                            // change.
                            if (sourceFlowUnit == Globalization.Flow.FlowUnits.Lpm)
                            {
                                newHardwareMonitoredDataValue = Norrano.Globalization.Flow.FlowUnitConverter.GPMToLPM(lserie.Points[nIndex].Y);
                            }
                            else
                            {
                                newHardwareMonitoredDataValue = Norrano.Globalization.Flow.FlowUnitConverter.LPMToGPM(lserie.Points[nIndex].Y);
                            }
                        }
                        else
                        {
                            newHardwareMonitoredDataValue = double.NaN;
                        }

                        lserie.Points[nIndex] = new DataPoint(lserie.Points[nIndex].X, newHardwareMonitoredDataValue);
                    }
                }
            }
        }

        /// <summary>
        /// 調整 X軸 左/右是否捲動範圍值。
        /// </summary>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        /// <returns>發生錯誤為 false，否則為 true;</returns>
        private bool TrimRange4XAxis(TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            // Scrolling uses the pan-based variant.
            return this.TrimRange4XAxisEx2(newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// 調整 X軸 左/右是否捲動範圍值。
        /// </summary>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        /// <returns>發生錯誤為 false，否則為 true;</returns>
        private bool TrimRange4XAxisEx1(TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            bool bRet = false;
            LineSeries lserie = null;
            DataPoint lastDataPoint;
            Axis dateTimeAxis = null;
            int axesOfDateTimeIndex = 0;

            if (pPlotPanel == null)
            {
                return bRet;
            }

            if (pPlotPanel.Series.Count == 0)
            {
                return bRet;
            }

            lserie = pPlotPanel.Series[0] as LineSeries;
            if (lserie == null)
            {
                return bRet;
            }

            lastDataPoint = lserie.Points[lserie.Points.Count - 1];

            try
            {
                axesOfDateTimeIndex = OxyPlotFind.IndexOfAxes(Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Unknown, true, ref pPlotPanel);
                dateTimeAxis = pPlotPanel.Axes[axesOfDateTimeIndex];
                if (dateTimeAxis == null)
                {
                    return bRet;
                }

                // When the newest point of the first series reaches the right edge, this asks the
                // time axis to zoom from one view span before that point to five seconds after it.
                // For example, a point at 12:05:00 with a 60-second span gives 12:04:00 to
                // 12:05:05.
                if (lastDataPoint.X >= dateTimeAxis.ActualMaximum)
                {
                    double left = 0;
                    double right = 0;
                    DateTime currentDateTime = DateTimeAxis.ToDateTime(lastDataPoint.X);

                    right = DateTimeAxis.ToDouble(currentDateTime + TimeSpan.FromSeconds(5));
                    left = DateTimeAxis.ToDouble(currentDateTime - newMaximumViewPort);

                    dateTimeAxis.Zoom(left, right);
                }
                
                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 調整 X軸 左/右是否捲動範圍值。
        /// </summary>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        /// <returns>發生錯誤為 false，否則為 true;</returns>
        private bool TrimRange4XAxisEx2(TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            bool bRet = false;
            LineSeries lserie = null;
            DataPoint lastDataPoint;
            Axis dateTimeAxis = null;
            int axesOfDateTimeIndex = 0;

            if (pPlotPanel == null)
            {
                return bRet;
            }

            if (pPlotPanel.Series.Count == 0)
            {
                return bRet;
            }

            try
            {
                // Only the first series decides scrolling for the whole chart. An empty first
                // series throws on the index, and the catch turns that into false.
                lserie = pPlotPanel.Series[0] as LineSeries;
                if (lserie == null)
                {
                    return bRet;
                }

                lastDataPoint = lserie.Points[lserie.Points.Count - 1];

                axesOfDateTimeIndex = OxyPlotFind.IndexOfAxes(Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Unknown, true, ref pPlotPanel);
                dateTimeAxis = pPlotPanel.Axes[axesOfDateTimeIndex];
                if (dateTimeAxis == null)
                {
                    return bRet;
                }

                // The data gap is multiplied by Scale to get screen units, and Pan divides by
                // Scale again, so the window moves forward by exactly the gap whatever the axis
                // direction. For example, a right edge at 12:01:30 and a newest point at 12:01:33
                // move both ends by three seconds.
                if (lastDataPoint.X >= dateTimeAxis.ActualMaximum)
                {
                    double actualMaximum = dateTimeAxis.ActualMaximum;
                    double adjValue = (lastDataPoint.X - actualMaximum) * dateTimeAxis.Scale;
                    dateTimeAxis.Pan(-adjValue);
                    // The plot is invalidated with data update only when a pan happened.
                    pPlotPanel.InvalidatePlot(true);
                }
                
                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 調整 Y軸 上/下是否捲動範圍值。
        /// </summary>
        /// <param name="currentDateTime">目前的時間(秒)。</param>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        private void TrimRange4YAxis(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            // Vertical adjustment uses the variant that checks only each series' last point.
            this.TrimRange4YAxisEx3(currentDateTime, newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// 調整 Y軸 上/下是否捲動範圍值。
        /// </summary>
        /// <param name="currentDateTime">目前的時間(秒)。</param>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        private void TrimRange4YAxisEx1(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int axesOfLinearyIndex = 0;
            Axis linearyAxis;
            DateTime left;
            double delta = 0;
            double right = 0;
            double left2 = 0;
            double right2 = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            // Only points newer than the current time minus the view span are inspected. The scan
            // walks back from the newest point and stops at the first older one.
            left = currentDateTime - newMaximumViewPort;

            foreach (LineSeries lserie in pPlotPanel.Series)
            {
                axesOfLinearyIndex = OxyPlotFind.IndexOfAxes((SensorTypes)lserie.Tag, false, ref pPlotPanel);
                if (axesOfLinearyIndex == -1)
                {
                    continue;
                }
                linearyAxis = pPlotPanel.Axes[axesOfLinearyIndex];
                if (linearyAxis != null)
                {
                    if (lserie.Points.Count == 0)
                    {
                        continue;
                    }

                    for (int nIndex = lserie.Points.Count - 1; nIndex >= 0; nIndex--)
                    {
                        if (DateTimeAxis.ToDateTime(lserie.Points[nIndex].X) < left)
                        {
                            DateTime tmpTime = DateTime.Now;
                            break;
                        }
                        
                        // A point above the top asks for a zoom that keeps the current minimum and
                        // rounds the maximum up to a multiple of ten; for example, 87 gives 90.
                        if (lserie.Points[nIndex].Y > linearyAxis.ActualMaximum)
                        {
                            left2 = linearyAxis.ActualMinimum;
                            right2 = Math.Ceiling(lserie.Points[nIndex].Y / 10.0) * 10.0;
                        
                            linearyAxis.Zoom(left2, right2);
                        }
                        else if (lserie.Points[nIndex].Y < linearyAxis.ActualMinimum)
                        {
                            if (lserie.Points[nIndex].Y > 0)
                            {
                                if (linearyAxis.ActualMinimum > 0)
                                {
                                    delta = 0;
                                }
                            }
                            else
                            {
                                // A negative point is rounded away from zero to a multiple of ten
                                // for the new lower bound; for example, -13 gives -20.
                                delta = lserie.Points[nIndex].Y * (-1);
                                delta = Math.Ceiling(delta / 10);
                                delta = delta * 10;
                                delta = delta * (-1);
                            }

                            right = linearyAxis.ActualMaximum;

                            linearyAxis.Zoom(delta, right);
                        }

                    }
                }
            }

        }

        /// <summary>
        /// 調整 Y軸 上/下是否捲動範圍值(垂直位移)。
        /// </summary>
        /// <param name="currentDateTime">目前的時間(秒)。</param>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        private void TrimRange4YAxisEx2(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int axesOfLinearyIndex = 0;
            Axis linearyAxis;
            DateTime left;
            double top = 0;
            double bootom = 0;
            double delta = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            left = currentDateTime - newMaximumViewPort;

            foreach (LineSeries lserie in pPlotPanel.Series)
            {
                axesOfLinearyIndex = OxyPlotFind.IndexOfAxes((SensorTypes)lserie.Tag, false, ref pPlotPanel);
                if (axesOfLinearyIndex == -1)
                {
                    continue;
                }
                linearyAxis = pPlotPanel.Axes[axesOfLinearyIndex];
                if (linearyAxis != null)
                {
                    if (lserie.Points.Count == 0)
                    {
                        continue;
                    }

                    for (int nIndex = lserie.Points.Count - 1; nIndex >= 0; nIndex--)
                    {
                        if (DateTimeAxis.ToDateTime(lserie.Points[nIndex].X) < left)
                        {
                            DateTime tmpTime = DateTime.Now;
                            break;
                        }

                        // Each point inside the view window that lies above the top or below the
                        // bottom asks the axis to pan by its overshoot. The plot is invalidated
                        // after each such pan.
                        if (lserie.Points[nIndex].Y > linearyAxis.ActualMaximum)
                        {
                            top = linearyAxis.ActualMaximum;
                            delta = (lserie.Points[nIndex].Y - top) * linearyAxis.Scale;

                            linearyAxis.Pan(-delta);

                            pPlotPanel.InvalidatePlot(true);
                        }
                        else if (lserie.Points[nIndex].Y < linearyAxis.ActualMinimum)
                        {
                            bootom = linearyAxis.ActualMinimum;
                            delta = (lserie.Points[nIndex].Y - bootom) * linearyAxis.Scale;

                            linearyAxis.Pan(-delta);
                            pPlotPanel.InvalidatePlot(true);
                        }

                    }
                }
            }

        }

        /// <summary>
        /// 調整 Y軸 上/下是否捲動範圍值(垂直位移)。
        /// </summary>
        /// <param name="currentDateTime">目前的時間(秒)。</param>
        /// <param name="newMaximumViewPort">繪畫的時間長度(秒)。</param>
        /// <param name="pPlotPanel">繪畫面板。</param>
        private void TrimRange4YAxisEx3(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int axesOfLinearyIndex = 0;
            Axis linearyAxis = null;
            DateTime left = DateTime.Now;

            DataPoint lastDataPoint;
            double top = 0;
            double bootom = 0;
            bool bNeedRepaint = false;

            if (pPlotPanel == null)
            {
                return;
            }

            if (pPlotPanel.Series == null)
            {
                return;
            }

            if (pPlotPanel.Series.Count == 0)
            {
                return;
            }

            left = currentDateTime - newMaximumViewPort;

            // Each series must be a LineSeries, and its Tag selects the value axis through
            // IndexOfAxes. Series without a matching axis, hidden series and empty series are
            // skipped.
            foreach (LineSeries lserie in pPlotPanel.Series)
            {
                axesOfLinearyIndex = OxyPlotFind.IndexOfAxes((SensorTypes)lserie.Tag, false, ref pPlotPanel);
                if (axesOfLinearyIndex == -1)
                {
                    continue;
                }

                linearyAxis = pPlotPanel.Axes[axesOfLinearyIndex];
                if (linearyAxis == null)
                {
                    continue;
                }

                if (!lserie.IsVisible)
                {
                    continue;
                }

                if (lserie.Points.Count == 0)
                {
                    continue;
                }

                // Only the newest point matters. If it is at or above the top, the axis asks to
                // move up by the overshoot; if it is below the bottom, it asks to move down. For
                // example, a 0 to 100 range with a last value of 130 asks for 30 to 130, and Scale
                // cancels inside Pan as for the time axis.
                lastDataPoint = lserie.Points[lserie.Points.Count - 1];

                // Axis.Pan does nothing while IsPanEnabled is false, so panning is switched on only
                // for these calls and then restored.
                var bYPanEnabled = linearyAxis.IsPanEnabled;
                linearyAxis.IsPanEnabled = true;
                if (lastDataPoint.Y >= linearyAxis.ActualMaximum)
                {
                    top = linearyAxis.ActualMaximum;
                    double adjValue = (lastDataPoint.Y - top) * linearyAxis.Scale;

                    linearyAxis.Pan(-adjValue);
                    if (!bNeedRepaint)
                    {
                        bNeedRepaint = true;
                    }
                }
                else if (lastDataPoint.Y < linearyAxis.ActualMinimum)
                {
                    bootom = linearyAxis.ActualMinimum;
                    double adjValue = (lastDataPoint.Y - bootom) * linearyAxis.Scale;
                    linearyAxis.Pan(-adjValue);

                    if (!bNeedRepaint)
                    {
                        bNeedRepaint = true;
                    }
                }
                linearyAxis.IsPanEnabled = bYPanEnabled;
            }

            // The plot is invalidated once after all series are handled, not once per shifted
            // axis.
            if (bNeedRepaint)
            {
                pPlotPanel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// 調整 Y軸 上/下是否捲動範圍值(垂直 70%~30%)。
        /// </summary>
        /// <param name="pPlotPanel">繪畫面板。</param>
        private void TrimRange4YAxisOrg(ref PlotModel pPlotPanel)
        {
            int axesOfLinearyIndex = 0;

            foreach (LineSeries lserie in pPlotPanel.Series)
            {
                axesOfLinearyIndex = OxyPlotFind.IndexOfAxes((SensorTypes)lserie.Tag, false, ref pPlotPanel);
                if (axesOfLinearyIndex != -1)
                {
                    Axis linearyAxis = pPlotPanel.Axes[axesOfLinearyIndex];
                    if (linearyAxis != null)
                    {
                        // Every stored point is checked, not only those in the visible window.
                        foreach (DataPoint obj in lserie.Points)
                        {
                            // A point above the top asks for a zoom with the maximum rounded up to
                            // a multiple of ten; for example, 87 gives 90.
                            if (obj.Y > linearyAxis.ActualMaximum)
                            {
                                double maximum = Math.Ceiling(obj.Y / 10.0) * 10.0;
                                linearyAxis.Zoom(linearyAxis.ActualMinimum, maximum);
                            }
                            else if (obj.Y < linearyAxis.ActualMinimum)
                            {
                                double minimum = 0;
                                if (obj.Y > 0)
                                {
                                    minimum = Math.Ceiling(obj.Y / 10.0) * 10.0;
                                }
                                else
                                {
                                    // A negative value is rounded away from zero to a multiple of
                                    // ten; for example, -13 gives -20.
                                    minimum = obj.Y * (-1);
                                    minimum = Math.Ceiling(minimum / 10);
                                    minimum = minimum * 10;
                                    minimum = minimum * (-1);
                                }
                                double maximum = linearyAxis.ActualMaximum;
                                linearyAxis.Zoom(minimum, maximum);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 調整 X軸 邊界內的最大/最小值。
        /// </summary>
        /// <param name="lserie">LineSeries物件。</param>
        /// <param name="xaxis">x軸座標物件。</param>
        /// <param name="yaxis">y軸座標物件。</param>
        private void AdjustXExtent(LineSeries lserie, LinearAxis xaxis, LinearAxis yaxis)
        {
            if (xaxis != null && yaxis != null)
            {
                if (lserie.Points.Count() == 0)
                {
                    return;
                }
                double istart = xaxis.ActualMinimum;
                double iend = xaxis.ActualMaximum;
                // Only points inside the X axis's current visible range count. The axis is then
                // asked to zoom to the span those points actually cover.
                List<DataPoint> filtered = lserie.Points.FindAll(p => p.X >= istart && p.X <= iend);
                double mn = double.MaxValue;
                double mx = Double.MinValue;
    
                for (int i = 0; i <= filtered.Count() - 1; i++)
                {
                    mn = Math.Min(mn, filtered[i].X);
                    mx = Math.Max(mx, filtered[i].X);
                }
    
                double padding = (mx - mn) * 0;
    
                xaxis.Zoom(mn - padding, mx + padding);
            }
        }

        /// <summary>
        /// 調整 Y軸 邊界內的最大/最小值。
        /// </summary>
        /// <param name="lserie">LineSeries物件。</param>
        /// <param name="xaxis">x軸座標物件。</param>
        /// <param name="yaxis">y軸座標物件。</param>
        private void AdjustYExtent(LineSeries lserie, LinearAxis xaxis, LinearAxis yaxis)
        {
            if (xaxis != null && yaxis != null)
            {
                if (lserie.Points.Count() == 0)
                {
                    return;
                }
                
                double istart = xaxis.ActualMinimum;
                double iend = xaxis.ActualMaximum;
                // Takes the lowest and highest Y among points inside the visible X range and asks
                // the Y axis to zoom to that band. For example, visible values 42, 55 and 48 give
                // 42 to 55.
                List<DataPoint> filtered = lserie.Points.FindAll(p => p.X >= istart && p.X <= iend);
                double mn = double.MaxValue;
                double mx = Double.MinValue;
                
                for (int i = 0; i <= filtered.Count() - 1; i++)
                {
                    mn = Math.Min(mn, filtered[i].Y);
                    mx = Math.Max(mx, filtered[i].Y);
                }
                
                double padding = (mx - mn) * 0;
                
                yaxis.Zoom(mn - padding, mx + padding);
            }
        }
        
        /// <summary>
        /// 變更繪車主題色系(通用)。
        /// </summary>
        /// <param name="pTargetPlotModel">相關的繪車面板。</param>
        /// <param name="legendTitleForeground">圖例標題。</param>
        /// <param name="textForeground">圖例文字。</param>
        /// <param name="axisTitleForeground">軸標題。</param>
        /// <param name="plotAreaBorderColor">繪畫區域邊界顏色。</param>
        /// <param name="majorGridlineColor">主格線顏色。</param>
        /// <param name="minorGridlineColor">副格線顏色。</param>
        private void ChangeColor4PlotPanel(ref PlotModel pTargetPlotModel,
                                           OxyColor legendTitleForeground, OxyColor textForeground,
                                           OxyColor axisTitleForeground, OxyColor plotAreaBorderColor,
                                           OxyColor majorGridlineColor, OxyColor minorGridlineColor)
        {
            int axesOfDateTimeIndex = 0;
            int axesOfLinearyIndexo = 0;
            DateTimeAxis dateTimeAxis = null;
            LinearAxis linearyAxis = null;

            if (pTargetPlotModel == null)
            {
                return;
            }

            // PlotModel
            pTargetPlotModel.PlotAreaBorderColor = plotAreaBorderColor;
            // Legend and border colours are applied before any axis lookup, so they change even
            // when the lookups below find nothing.
            pTargetPlotModel.LegendTitleColor = legendTitleForeground;
            pTargetPlotModel.LegendTextColor = textForeground;

            // Setup DateTime Axis.
            axesOfDateTimeIndex = OxyPlotFind.IndexOfAxes(true, ref pTargetPlotModel);
            // A missing time axis returns before the value axis is reached, so the value axis is
            // recoloured only when the time axis is found.
            if (axesOfDateTimeIndex < 0)
            {
                return;
            }
            dateTimeAxis = pTargetPlotModel.Axes[axesOfDateTimeIndex] as DateTimeAxis;
            if (dateTimeAxis == null)
            {
                return;
            }
            dateTimeAxis.MajorGridlineColor = majorGridlineColor;
            dateTimeAxis.TitleColor = axisTitleForeground;
            dateTimeAxis.TextColor = textForeground;

            // Setup Linear Axis.
            axesOfLinearyIndexo = OxyPlotFind.IndexOfAxes(false, ref pTargetPlotModel);
            if (axesOfLinearyIndexo < 0)
            {
                return;
            }

            linearyAxis = pTargetPlotModel.Axes[axesOfLinearyIndexo] as LinearAxis;
            if (linearyAxis == null)
            {
                return;
            }

            linearyAxis.MajorGridlineColor = minorGridlineColor;
            linearyAxis.TitleColor = axisTitleForeground;
            linearyAxis.TextColor = textForeground;
        }

        /// <summary>
        /// 變更繪車主題色系(通用)。
        /// </summary>
        /// <param name="pTargetPlotModel">相關的繪車面板。</param>
        /// <param name="legendTitleForeground">圖例標題。</param>
        /// <param name="textForeground">圖例文字。</param>
        /// <param name="axisTitleForeground">軸標題。</param>
        /// <param name="plotAreaBorderColor">繪畫區域邊界顏色。</param>
        /// <param name="xMajorGridlineColor">X軸主格線顏色。</param>
        /// <param name="xMinorGridlineColor">X軸副格線顏色。</param>
        /// <param name="yMajorGridlineColor">Y軸主格線顏色。</param>
        /// <param name="yMinorGridlineColor">Y軸副格線顏色。</param>
        private void ChangeColor4PlotPanel(ref PlotModel pTargetPlotModel,
                                           OxyColor legendTitleForeground, OxyColor textForeground,
                                           OxyColor axisTitleForeground, OxyColor plotAreaBorderColor,
                                           OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor,
                                           OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor)
        {
            int axesOfDateTimeIndex = 0;
            int axesOfLinearyIndexo = 0;
            DateTimeAxis dateTimeAxis = null;
            LinearAxis linearyAxis = null;

            if (pTargetPlotModel == null)
            {
                return;
            }

            // PlotModel
            pTargetPlotModel.PlotAreaBorderColor = plotAreaBorderColor;
            // As in the other overload, model-level colours are set first and survive a failed
            // axis lookup.
            pTargetPlotModel.LegendTitleColor = legendTitleForeground;
            pTargetPlotModel.LegendTextColor = textForeground;

            // Setup DateTime Axis.
            axesOfDateTimeIndex = OxyPlotFind.IndexOfAxes(true, ref pTargetPlotModel);
            // Returning here also skips the value axis, so both axes must exist for a full
            // recolour.
            if (axesOfDateTimeIndex < 0)
            {
                return;
            }
            dateTimeAxis = pTargetPlotModel.Axes[axesOfDateTimeIndex] as DateTimeAxis;
            if (dateTimeAxis == null)
            {
                return;
            }
            // Each axis receives only its major gridline colour: X for the time axis here, Y for
            // the value axis below.
            dateTimeAxis.MajorGridlineColor = xMajorGridlineColor;
            dateTimeAxis.TitleColor = axisTitleForeground;
            dateTimeAxis.TextColor = textForeground;

            // Setup Linear Axis.
            axesOfLinearyIndexo = OxyPlotFind.IndexOfAxes(false, ref pTargetPlotModel);
            if (axesOfLinearyIndexo < 0)
            {
                return;
            }

            linearyAxis = pTargetPlotModel.Axes[axesOfLinearyIndexo] as LinearAxis;
            if (linearyAxis == null)
            {
                return;
            }

            linearyAxis.MajorGridlineColor = yMajorGridlineColor;
            linearyAxis.TitleColor = axisTitleForeground;
            linearyAxis.TextColor = textForeground;
        }

        #endregion
    }
}
