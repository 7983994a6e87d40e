/*
 * Charts live readings of one sensor type as time-based line series, with one toggle switch per
 * line to show or hide it. Dependency property changes (sensor type, unit, accent colour, view
 * length) pass through static callbacks into Handle methods that rebuild the axes, convert stored
 * points or recolour the model. Callers first call Initialize, which creates one series per
 * reading of the current SensorType and builds the switches. They then call Add on each scan,
 * which appends a point to each matching series, trims points older than BufferMaximum and pans
 * the axes so the newest values stay in view. Reset clears the series so Initialize can load
 * again, and every edit to the model runs under the PlotModel's SyncRoot lock and ends with
 * InvalidatePlot.
 */
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Globalization.Flow;
using Norrano.Globalization.Temperature;
using Norrano.OxyPlotControls.Controls;
using Norrano.OxyPlotControls.Data;
using Norrano.SkinColor;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DateTimeAxis = OxyPlot.Axes.DateTimeAxis;

namespace Norrano.OxyPlotControls.HardwareMonitor
{
    /// <summary>
    /// HardwareMonitorSelectablePlotModel.xaml 的互動邏輯
    /// </summary>
    public partial class HardwareMonitorSelectablePlotModel : UserControl
    {
        /// <summary>
        /// Supplies display strings, accent colours and per-index line colours. It is created in
        /// the constructor before SetupPlotPanel, and every later path that restyles the model or
        /// loads series reads from it.
        /// </summary>
        private OxyPlotPanelConfig m_oxyPlotPanelConfigManager;

        /// <summary>
        /// Defaults to Blue. A change reaches HandleOnAccentColorChanged through
        /// OnAccentColorChanged and recolours the existing legend and axes in place, without
        /// rebuilding them.
        /// </summary>
        public static readonly DependencyProperty AccentColorProperty = DependencyProperty.Register("AccentColor", typeof(GuiAccentColors), typeof(HardwareMonitorSelectablePlotModel), new UIPropertyMetadata(GuiAccentColors.Blue, OnAccentColorChanged));
        [Description("強調色系")]
        [Category("Appearance")]
        public GuiAccentColors AccentColor
        {
            get { return (GuiAccentColors)GetValue(AccentColorProperty); }
            set { SetValue(AccentColorProperty, value); }
        }

        /// <summary>
        /// The PlotView in the XAML binds to this property, so the model held here is the one
        /// drawn. The constructor fills it, and every method reads it through this property.
        /// </summary>
        [Description("PlotModel物件。")]
        [Category("Plot")]
        public PlotModel PlotModel
        {
            get { return (PlotModel)GetValue(PlotModelProperty); }
            set { SetValue(PlotModelProperty, value); }
        }

        /// <summary>
        /// Registered without a change callback, so assigning a different model later does not run
        /// SetupPlotPanel on it. Only the model the constructor creates gets styled.
        /// </summary>
        public static readonly DependencyProperty PlotModelProperty =
                                                                        DependencyProperty.Register("PlotModel",
                                                                        typeof(PlotModel),
                                                                        typeof(HardwareMonitorSelectablePlotModel), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to one minute. Its callback recomputes ViewActualMaximum and BufferMaximum and
        /// re-aligns the time axis. The default value itself raises no callback, which is why the
        /// constructor calls CalcViewMaximumValue directly.
        /// </summary>
        public static readonly DependencyProperty ViewMaximumProperty = DependencyProperty.Register("ViewMaximum", typeof(TimeSpan), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                        , new UIPropertyMetadata(TimeSpan.FromMinutes(1), OnViewMaximumChanged));
        [Description("觀看的時間長度(單位: 秒)，預設值為5分鐘。")]
        [Category("Plot")]
        public TimeSpan ViewMaximum
        {
            get { return (TimeSpan)GetValue(ViewMaximumProperty); }
            set { SetValue(ViewMaximumProperty, value); }
        }

        /// <summary>
        /// Set only by CalcViewMaximumValue, to twice ViewMaximum. The time-boundary code checks
        /// only that it is non-zero before it zooms.
        /// </summary>
        [Description("觀看的時間長度(單位: 秒)，預設值為ViewMaximum的3倍(15分鐘)。")]
        [Category("Plot")]
        public TimeSpan ViewActualMaximum { get; protected set; }

        /// <summary>
        /// Twice ViewMaximum, so 120 s for the default one minute. Add passes it to the trimming
        /// step, which drops points older than the current time minus this span.
        /// </summary>
        [Description("緩衝資料的時間長度(單位: 秒)，預設值為ViewMaximum的2倍(10分鐘)。")]
        [Category("Plot")]
        public TimeSpan BufferMaximum { get; protected set; }

        public static readonly DependencyProperty LegendTitleAddPadRightProperty = DependencyProperty.Register("LegendTitleAddPadRight", typeof(bool), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                            , new UIPropertyMetadata(false, OnLegendTitleAddPadRightChanged));

        /// <summary>
        /// Defaults to Fan. Changing it rebuilds the axis titles and range through SetupPlotPanel,
        /// then sets SensorUnit and LegendTitle. Only readings whose Type equals this value are
        /// loaded or appended.
        /// </summary>
        public static readonly DependencyProperty SensorTypeProperty = DependencyProperty.Register("SensorType", typeof(SensorTypes), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                , new PropertyMetadata(SensorTypes.Fan, OnSensorTypeChanged));
        [Description("Sensor type")]
        [Category("Sensor")]
        public SensorTypes SensorType
        {
            get { return (SensorTypes)GetValue(SensorTypeProperty); }
            set { SetValue(SensorTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to RPM. The temperature path tests it to choose between Celsius and Fahrenheit,
        /// and the flow path to choose between GPM and LPM. This applies to new points and, after a
        /// change, to the points already stored.
        /// </summary>
        public static readonly DependencyProperty SensorUnitProperty = DependencyProperty.Register("SensorUnit", typeof(string), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                    , new PropertyMetadata("RPM", OnSensorUnitChanged));
        [Description("Sensor unit")]
        [Category("Sensor")]
        public string SensorUnit
        {
            get { return (string)GetValue(SensorUnitProperty); }
            set { SetValue(SensorUnitProperty, value); }
        }

        /// <summary>
        /// Within this class only TrimPoints4PlotPanelEx2 reads it: ViewMaximum divided by this
        /// interval gives the expected points per view, and from that the trimming threshold.
        /// </summary>
        public static readonly DependencyProperty ScanIntervalProperty = DependencyProperty.Register("ScanInterval", typeof(TimeSpan), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                    , new UIPropertyMetadata(TimeSpan.FromSeconds(3)));
        [Description("掃瞄的間隔時間，預設為3秒。")]
        [Category("Timer")]
        public TimeSpan ScanInterval
        {
            get { return (TimeSpan)GetValue(ScanIntervalProperty); }
            set { SetValue(ScanIntervalProperty, value); }
        }

        /// <summary>
        /// Both StartTime and StopTime are set to the construction time, and no method here updates
        /// them afterwards.
        /// </summary>
        [Description("開始時間。")]
        [Category("Timer")]
        public DateTime StartTime { get; protected set; }

        [Description("停止時間。")]
        [Category("Timer")]
        public DateTime StopTime { get; protected set; }

        /// <summary>
        /// Registered without a callback, so a new factor applies only to points added afterwards;
        /// stored points keep the factor that was current when they were added. A zero value falls
        /// back to 0.0118 in both the loading path and the appending path.
        /// </summary>
        public static readonly DependencyProperty FlowFactorProperty = DependencyProperty.Register("FlowFactor", typeof(double), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                    , new UIPropertyMetadata(0.0118, null));
        [Description("流量係數，預設為0.0118。")]
        [Category("Flow")]
        public double FlowFactor
        {
            get { return (double)GetValue(FlowFactorProperty); }
            set { SetValue(FlowFactorProperty, value); }
        }

        /// <summary>
        /// Bound to the label above the plot. HandleOnSensorTypeChanged overwrites it with the name
        /// of the sensor type enum value.
        /// </summary>
        public static readonly DependencyProperty LegendTitleProperty = DependencyProperty.Register("LegendTitle", typeof(string), typeof(HardwareMonitorSelectablePlotModel)
                                                                                                    , new PropertyMetadata("Fan"));
        [Description("感應器標示的名稱")]
        [Category("Legend")]
        public string LegendTitle
        {
            get { return (string)GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }

        /// <summary>
        /// Builds an empty, styled model for the default Fan type. The default property values
        /// raise no change callbacks, so the derived durations and the axes are set up here by
        /// hand.
        /// </summary>
        public HardwareMonitorSelectablePlotModel()
        {
            InitializeComponent();

            PlotModel tmpPlotModel = null;

            TimeSpan tmpViewPort = TimeSpan.Zero;
            TimeSpan tmpViewActualMaximumDuration = TimeSpan.Zero;

            StartTime = StopTime = DateTime.Now;

            // The two outputs go through locals because properties cannot be passed as out
            // arguments. With the one-minute default, both come out as 120 s.
            CalcViewMaximumValue(ViewMaximum, out tmpViewPort, out tmpViewActualMaximumDuration);
            ViewActualMaximum = tmpViewPort;
            BufferMaximum = tmpViewActualMaximumDuration;

            // Must exist before SetupPlotPanel below, which reads display strings and colours from
            // it.
            m_oxyPlotPanelConfigManager = new OxyPlotPanelConfig();

            // Assigning through the dependency property updates the PlotView binding.
            // SetupPlotPanel then styles this same instance, since it creates a new model only
            // when it is given null.
            PlotModel = new PlotModel();
            tmpPlotModel = PlotModel;
            SetupPlotPanel(SensorType, ref tmpPlotModel);
        }

        /// <summary>
        /// Uses the current local time as the timestamp of the first point of every series.
        /// </summary>
        public Boolean Initialize(List<HardwareMonitoredData> sourceHardwareMonitoredDatas)
        {
            return Initialize(sourceHardwareMonitoredDatas, DateTime.Now);
        }

        /// <summary>
        /// Creates the series from the first batch of readings and builds the toggle switches.
        /// Returns false on an empty list, a null model or any exception. Once series exist,
        /// LoadData4PlotPanel returns early and no new series are created, so Reset must run before
        /// a second load.
        /// </summary>
        public Boolean Initialize(List<HardwareMonitoredData> sourceHardwareMonitoredDatas, DateTime currentDateTime)
        {
            Boolean retValue = false;

            PlotModel tmpPlotPanel = null;

            if (sourceHardwareMonitoredDatas.Count == 0)
                return retValue;

            if (this.PlotModel == null)
                return retValue;

            // Holds the model's SyncRoot, the lock OxyPlot takes while it updates and renders.
            // This keeps the series list from changing in the middle of a draw.
            lock (this.PlotModel.SyncRoot)
            {
                try
                {
                    tmpPlotPanel = this.PlotModel;

                    LoadData4PlotPanel(SensorType, currentDateTime, ref tmpPlotPanel, sourceHardwareMonitoredDatas);

                    // SetupPlotPanel always hides OxyPlot's own legend, so in the normal case the
                    // switches built here serve as the legend.
                    if (!tmpPlotPanel.IsLegendVisible)
                    {
                        LoadData4SelectableLegend(SensorType, tmpPlotPanel);
                    }

                    // Passing true makes OxyPlot recompute the data ranges, so the new points are
                    // drawn and the axes re-measured.
                    this.PlotModel.InvalidatePlot(true);
                    retValue = true;
                }
                catch (Exception)
                {
                    retValue = false;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Timestamps each appended point with the current local time.
        /// </summary>
        public Boolean Add(List<HardwareMonitoredData> sourceHardwareMonitoredDatas)
        {
            return Add(sourceHardwareMonitoredDatas, DateTime.Now);
        }

        /// <summary>
        /// Appends one point per matching reading to the existing series, trims old points and pans
        /// the axes. Returns false on an empty list, a null model or any exception from the update.
        /// Readings whose title and type match no series are ignored, so Initialize must have
        /// created the series first.
        /// </summary>
        public Boolean Add(List<HardwareMonitoredData> sourceHardwareMonitoredDatas, DateTime currentDateTime)
        {
            Boolean retValue = false;

            PlotModel tmpPlotPanel = null;

            if (sourceHardwareMonitoredDatas.Count == 0)
                return retValue;

            if (this.PlotModel == null)
                return retValue;

            lock (this.PlotModel.SyncRoot)
            {
                try
                {
                    tmpPlotPanel = this.PlotModel;

                    UpdateSource4PlotPanel(SensorType, currentDateTime, ref tmpPlotPanel, sourceHardwareMonitoredDatas);

                    this.PlotModel.InvalidatePlot(true);

                    retValue = true;
                }
                catch (Exception)
                {
                    retValue = false;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Empties every line and removes all series, so the next Initialize can load again.
        /// Exceptions are swallowed. The switches stay in the panel until that Initialize clears
        /// and rebuilds them; until then their indexes point past the empty Series and fail the
        /// bounds check in ShowLineSeriesbyLegendSymbol.
        /// </summary>
        public void Reset()
        {
            PlotModel mPlotPanel = null;

            LineSeries lserie = null;

            if (this.PlotModel == null)
                return;

            if (this.PlotModel.Series == null || this.PlotModel.Series.Count == 0)
            {
                return;
            }

            lock (this.PlotModel.SyncRoot)
            {
                try
                {
                    mPlotPanel = PlotModel;
                    for (int i = 0; i < mPlotPanel.Series.Count; i++)
                    {
                        // Series that are not line series are skipped here, but Clear below still
                        // removes them.
                        lserie = mPlotPanel.Series[i] as LineSeries;
                        if (lserie != null)
                            lserie.Points.Clear();
                    }
                    mPlotPanel.Series.Clear();

                    mPlotPanel.InvalidatePlot(true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Applies legend text, colours and layout to a model, which must not be null. The legend
        /// is laid out horizontally, outside the plot at the top right, but bLegendVisible decides
        /// whether it shows at all.
        /// </summary>
        protected void SetupPlotModel(ref PlotModel pNewPlotPanel, string legendTitle, OxyColor legendTitleColor, OxyColor legendTextColor, OxyColor plotAreaBorderColor, bool bLegendVisible)
        {
            if (pNewPlotPanel == null)
            {
                throw new ArgumentNullException();
            }

            pNewPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pNewPlotPanel.LegendTitle = legendTitle;
            pNewPlotPanel.LegendTitleColor = legendTitleColor;
            pNewPlotPanel.LegendTextColor = legendTextColor;
            pNewPlotPanel.LegendOrientation = LegendOrientation.Horizontal;
            pNewPlotPanel.LegendPlacement = LegendPlacement.Outside;
            pNewPlotPanel.LegendPosition = LegendPosition.RightTop;
            pNewPlotPanel.IsLegendVisible = bLegendVisible;
        }

        /// <summary>
        /// Styles the time axis, creating it when null. The ref lets the caller receive the new
        /// instance and add it to the model.
        /// </summary>
        protected void SetupAxisX(ref DateTimeAxis pNewDateTimeAxis, string xAxisStringFormat, OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor, OxyColor xTitleColor, OxyColor xTextColor, bool bZoomEnabled, bool bPanEnabled)
        {
            if (pNewDateTimeAxis == null)
            {
                pNewDateTimeAxis = new DateTimeAxis();
            }
            pNewDateTimeAxis.Position = AxisPosition.Bottom;
            pNewDateTimeAxis.StringFormat = xAxisStringFormat;
            pNewDateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
            pNewDateTimeAxis.MajorGridlineColor = xMajorGridlineColor;
            // IntervalLength is OxyPlot's target spacing, in screen units, between major ticks.
            // With IntervalType set to Minutes, the labels fall on whole minutes.
            pNewDateTimeAxis.IntervalLength = 80;
            pNewDateTimeAxis.TitleColor = xTitleColor;
            pNewDateTimeAxis.TextColor = xTextColor;
            pNewDateTimeAxis.IntervalType = DateTimeIntervalType.Minutes;
            pNewDateTimeAxis.TickStyle = TickStyle.None;
            pNewDateTimeAxis.IsZoomEnabled = bZoomEnabled;
            pNewDateTimeAxis.IsPanEnabled = bPanEnabled;
            // With StartPosition 1 and EndPosition 0 the axis is reversed: its minimum sits at the
            // right edge and its maximum at the left, so newer times are drawn further left.
            pNewDateTimeAxis.EndPosition = 0.0;
            pNewDateTimeAxis.StartPosition = 1.0;
        }

        /// <summary>
        /// Styles the value axis, creating it when null. MaximumPadding 0.2 leaves a fifth of the
        /// axis length as headroom above the highest point whenever the maximum is chosen
        /// automatically.
        /// </summary>
        protected void SetupAxisY(ref LinearAxis pNewLinearAxis, OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor, string yTitle, string yUnit, OxyColor yTitleColor, OxyColor yTextColor, bool bZoomEnabled, bool bPanEnabled)
        {
            if (pNewLinearAxis == null)
            {
                pNewLinearAxis = new LinearAxis();
            }
            pNewLinearAxis.Position = AxisPosition.Left;
            pNewLinearAxis.MajorGridlineStyle = LineStyle.Dash;
            pNewLinearAxis.MajorGridlineColor = yMajorGridlineColor;
            pNewLinearAxis.Title = yTitle;
            pNewLinearAxis.TitleColor = yTitleColor;
            pNewLinearAxis.Unit = yUnit;
            pNewLinearAxis.TextColor = yTextColor;
            pNewLinearAxis.IsZoomEnabled = bZoomEnabled;
            pNewLinearAxis.IsPanEnabled = bPanEnabled;
            pNewLinearAxis.TickStyle = TickStyle.None;
            pNewLinearAxis.MaximumPadding = 0.2;
        }

        /// <summary>
        /// Lighter overload used when the unit changes. It only replaces the title and unit text,
        /// and does nothing for a null axis.
        /// </summary>
        protected void SetupAxisY(ref LinearAxis pCurrentLinearAxis, string yTitle, string yUnit)
        {
            if (pCurrentLinearAxis == null)
            {
                return;
            }
            pCurrentLinearAxis.Title = yTitle;
            pCurrentLinearAxis.Unit = yUnit;
        }

        /// <summary>
        /// Fixes the value-axis scale for each sensor type; NaN lets OxyPlot take that bound from
        /// the data. Temperature starts at 0 for a Celsius unit and at 32 otherwise, which is the
        /// same point on both scales. Voltage is set to 0–15 and CPU to 0–20, and those ranges stay
        /// fixed unless the axis is zoomed or panned. pLinearAxis must not be null.
        /// </summary>
        protected void SetupRange4AxisY(SensorTypes sensorType, string sensorUnit, ref LinearAxis pLinearAxis)
        {
            switch (sensorType)
            {
                case SensorTypes.Temperature:
                    pLinearAxis.MajorStep = 20;
                    pLinearAxis.AxisTitleDistance = 20;
                    pLinearAxis.Minimum = TemperatureUnitConverter.IsCelsiusUnit(sensorUnit) ? 0 : 32;
                    pLinearAxis.Maximum = double.NaN;
                    break;
                case SensorTypes.Voltage:
                    pLinearAxis.MajorStep = 5;
                    pLinearAxis.AxisTitleDistance = 20;
                    pLinearAxis.Minimum = 0;
                    pLinearAxis.Maximum = 15;
                    break;
                case SensorTypes.Fan:
                    pLinearAxis.MajorStep = 1000;
                    pLinearAxis.AxisTitleDistance = 8;
                    pLinearAxis.Minimum = 0;
                    pLinearAxis.Maximum = double.NaN;
                    break;
                case SensorTypes.CPU:
                    pLinearAxis.MajorStep = 5;
                    pLinearAxis.AxisTitleDistance = 20;
                    pLinearAxis.Minimum = 0;
                    pLinearAxis.Maximum = 20;
                    break;
                // Every other type, including Frequency, Load, Power and Current, gets fully
                // automatic bounds and step.
                default:
                    pLinearAxis.MajorStep = double.NaN;
                    pLinearAxis.AxisTitleDistance = 8;
                    pLinearAxis.Minimum = double.NaN;
                    pLinearAxis.Maximum = double.NaN;
                    break;
            }
        }

        /// <summary>
        /// Entry point for trimming. It forwards to the batched Ex2 variant.
        /// </summary>
        protected void TrimPoints4PlotPanel(DateTime currentDateTime, TimeSpan bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            TrimPoints4PlotPanelEx2(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// Alternative trimming. For each series it finds the last point at or before the cut-off
        /// (current time minus the buffer) and removes that point and all before it. It does so
        /// only when at least four points qualify and they already span the full buffer. Points
        /// with X equal to 0 are skipped. The scan stops at the first newer point, so points are
        /// assumed to be in time order.
        /// </summary>
        protected void TrimPoints4PlotPanelEx1(DateTime currentDateTime, TimeSpan bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;

            Int32 refIndex = -1;
            Boolean bPointsRemoved = false;

            if (pPlotModel == null)
                return;

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (bufferMaximumDuration == TimeSpan.Zero)
            {
                return;
            }

            try
            {
                // Example: at 12:02:00 with a 120 s buffer, the cut-off is 12:00:00.
                trimBeginTime = currentDateTime - bufferMaximumDuration;
                foreach (LineSeries series in pPlotModel.Series)
                {
                    if (series.Points.Count == 0)
                        continue;

                    refIndex = -1;
                    foreach (DataPoint pt in series.Points)
                    {
                        if (pt.X == 0)
                            continue;

                        if (DateTimeAxis.ToDateTime(pt.X) > trimBeginTime)
                        {
                            break;
                        }
                        refIndex = series.Points.IndexOf(pt);
                    }

                    bPointsRemoved = false;
                    // refIndex greater than 2 means the points at indexes 0 through 3 or more are
                    // at or before the cut-off.
                    if (refIndex > 2)
                    {
                        var firstPointtime = DateTimeAxis.ToDateTime(series.Points[0].X);
                        var curPointtime = DateTimeAxis.ToDateTime(series.Points[refIndex].X);

                        var timespan = curPointtime - firstPointtime;
                        if (timespan >= bufferMaximumDuration)
                        {
                            bPointsRemoved = true;
                            // Removing from the highest index down keeps the remaining indexes
                            // valid, and every point from refIndex down to 0 is removed.
                            for (int counter = refIndex; counter > -1; counter--)
                            {
                                series.Points.RemoveAt(counter);

                            }
                        }
                    }

                    if (bPointsRemoved)
                    {
                        SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Active trimming. It drops every point older than the current time minus the buffer, but
        /// only once enough have piled up, so points leave in batches rather than one per scan. The
        /// threshold is half the points expected in one view: a 60 s view with 3 s scans gives 60 /
        /// 3 = 20 points per view, so 10 stale points are needed before any removal. When no
        /// threshold can be derived, 10 is used.
        /// </summary>
        protected void TrimPoints4PlotPanelEx2(DateTime currentDateTime, TimeSpan bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;

            int numberOfPoints = 0;
            int numberOfOutOfBoundPoints = 0;
            int minPointCounts = 0;
            int maxViewMaximum = 0;

            if (pPlotModel == null)
                return;

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (bufferMaximumDuration == TimeSpan.Zero)
            {
                return;
            }

            if (this.ViewMaximum != TimeSpan.Zero)
            {
                // Both spans are rounded to whole seconds. A scan interval of half a second or
                // less rounds to 0, which leaves the default threshold in place.
                var scanIntervalTupleSeconds = Convert.ToInt32(this.ScanInterval.TotalSeconds);
                if (scanIntervalTupleSeconds > 0)
                {
                    maxViewMaximum = Convert.ToInt32(this.ViewMaximum.TotalSeconds) / scanIntervalTupleSeconds;
                    minPointCounts = maxViewMaximum / 2;
                }
            }

            if (minPointCounts == 0)
                minPointCounts = 10;

            try
            {
                trimBeginTime = currentDateTime - bufferMaximumDuration;

                // The cast in foreach requires every series to be a LineSeries; any other type
                // throws, and the catch below rethrows it to Add.
                foreach (LineSeries series in pPlotModel.Series)
                {
                    if (series.Points.Count == 0)
                        continue;

                    numberOfPoints = series.Points.Count();

                    // Counting first lets the threshold test skip the removal pass on most scans.
                    numberOfOutOfBoundPoints = series.Points.Count(dt =>
                    {
                        return DateTimeAxis.ToDateTime(dt.X) < trimBeginTime;
                    });

                    if (numberOfOutOfBoundPoints == 0)
                        continue;

                    if (numberOfOutOfBoundPoints < minPointCounts)
                        continue;

                    series.Points.RemoveAll(dt =>
                    {
                        return DateTimeAxis.ToDateTime(dt.X) < trimBeginTime;
                    });

                    // When points were removed, the time-axis minimum moves up to the new earliest
                    // point of the first series.
                    if (numberOfPoints != series.Points.Count)
                        SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Three-argument form, used after trimming. It raises only the axis minimum and leaves the
        /// maximum as it is.
        /// </summary>
        protected void SetupTimeBoundary4PlotModle(DateTime currentDateTime, TimeSpan bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            SetupMinimumTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// Alternative that fixes both bounds: the minimum at the earliest X of the first series,
        /// and the maximum at that time plus the buffer. The absolute limits are set to the same
        /// values, so panning cannot leave that span. Example: an earliest point at 12:00:00 with a
        /// 120 s buffer gives 12:00:00 to 12:02:00.
        /// </summary>
        private void SetupMinimumMaximumTimeBoundary4PlotModle(DateTime currentDateTime, TimeSpan bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            int iIndexOfAxis = 0;
            DateTimeAxis dtAxis = null;
            LineSeries lserie = null;
            DateTime fromDateTime = DateTime.Now;
            DateTime toDateTime = DateTime.Now;

            if (pPlotModel == null)
                return;
            if (pPlotModel.Axes.Count == 0)
                return;
            if (pPlotModel.Series.Count == 0)
                return;

            try
            {
                // With true, the IndexOfAxes result is used throughout as the time axis: it is
                // cast to DateTimeAxis, and a negative index stops the method.
                iIndexOfAxis = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
                if (iIndexOfAxis < 0)
                    return;

                dtAxis = pPlotModel.Axes[iIndexOfAxis] as DateTimeAxis;

                if (dtAxis == null)
                    return;

                // Only the first series decides the boundary; the other series are assumed to
                // share its time span.
                lserie = pPlotModel.Series[0] as LineSeries;
                if (lserie == null)
                {
                    return;
                }

                if (lserie.Points.Count == 0)
                    return;

                fromDateTime = DateTimeAxis.ToDateTime(lserie.Points.Min(e => e.X));
                toDateTime = fromDateTime + bufferMaximumDuration;

                dtAxis.Minimum = DateTimeAxis.ToDouble(fromDateTime);
                dtAxis.AbsoluteMinimum = dtAxis.Minimum;

                dtAxis.Maximum = DateTimeAxis.ToDouble(toDateTime);
                dtAxis.AbsoluteMaximum = dtAxis.Maximum;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the time axis Minimum and AbsoluteMinimum to the earliest X of the first series, so
        /// panning cannot go past the oldest retained point. Missing axes, missing series or an
        /// empty first series leave the axis unchanged.
        /// </summary>
        private void SetupMinimumTimeBoundary4PlotModle(DateTime currentDateTime, TimeSpan bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            int iIndexOfAxis = 0;
            DateTimeAxis dtAxis = null;
            LineSeries lserie = null;
            DateTime m_MinimumNumValSeconds = DateTime.Now;

            if (pPlotModel == null)
                return;
            if (pPlotModel.Axes.Count == 0)
                return;
            if (pPlotModel.Series.Count == 0)
                return;

            try
            {
                iIndexOfAxis = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
                if (iIndexOfAxis < 0)
                    return;

                dtAxis = pPlotModel.Axes[iIndexOfAxis] as DateTimeAxis;

                if (dtAxis == null)
                    return;

                lserie = pPlotModel.Series[0] as LineSeries;
                if (lserie == null)
                {
                    return;
                }

                if (lserie.Points.Count == 0)
                    return;

                m_MinimumNumValSeconds = DateTimeAxis.ToDateTime(lserie.Points.Min(e => e.X));

                dtAxis.Minimum = DateTimeAxis.ToDouble(m_MinimumNumValSeconds);
                dtAxis.AbsoluteMinimum = dtAxis.Minimum;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Four-argument form, used when data is first loaded and when ViewMaximum changes. It
        /// returns whether the axis was set.
        /// </summary>
        protected bool SetupTimeBoundary4PlotModle(DateTime startTime, TimeSpan viewMaximumDuration, TimeSpan viewActualMaximumDuration, ref PlotModel pPlotModel)
        {
            return SetupMinimumTimeBoundary4PlotModle(startTime, viewMaximumDuration, viewActualMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// Starts the time window at the start time rounded down to a 10-second boundary, blocks
        /// panning before that point and zooms to show ViewMaximum from there. It returns false for
        /// a null model, zero durations, a missing time axis or any exception.
        /// </summary>
        private bool SetupMinimumTimeBoundary4PlotModle(DateTime startTime, TimeSpan viewMaximumDuration, TimeSpan viewActualMaximumDuration, ref PlotModel pPlotModel)
        {
            bool bRetValue = false;
            Int32 iIndexOfAxis = 0;
            DateTimeAxis dtAxis = null;
            DateTime alignedStartTime = DateTime.Now;

            if (pPlotModel == null)
                return bRetValue;

            if (viewMaximumDuration == TimeSpan.Zero)
                return bRetValue;

            if (viewActualMaximumDuration == TimeSpan.Zero)
                return bRetValue;

            try
            {
                iIndexOfAxis = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

                if (iIndexOfAxis == -1)
                    return bRetValue;

                dtAxis = pPlotModel.Axes[iIndexOfAxis] as DateTimeAxis;

                if (dtAxis == null)
                    return bRetValue;

                dtAxis.IntervalType = DateTimeIntervalType.Minutes;

                // Subtracting the remainder of the ticks modulo 10 s rounds down while keeping the
                // DateTimeKind. For example, 12:00:37.5 becomes 12:00:30.
                alignedStartTime = new DateTime(startTime.Ticks - (startTime.Ticks % (TimeSpan.TicksPerSecond * 10)), startTime.Kind);

                dtAxis.Minimum = DateTimeAxis.ToDouble(alignedStartTime);
                dtAxis.AbsoluteMinimum = dtAxis.Minimum;

                // OxyPlot's Axis.Zoom does nothing while IsZoomEnabled is false. Zoom is therefore
                // switched on only for this call, then off again so that user zooming stays
                // disabled as SetupAxisX left it.
                dtAxis.IsZoomEnabled = true;
                DateTime newXValMax = alignedStartTime + viewMaximumDuration;
                // Example: an aligned start of 12:00:30 with a one-minute view shows 12:00:30 to
                // 12:01:30.
                dtAxis.Zoom(DateTimeAxis.ToDouble(alignedStartTime), DateTimeAxis.ToDouble(newXValMax));
                dtAxis.IsZoomEnabled = false;
                bRetValue = true;
            }
            catch (Exception)
            {
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// Alternative that uses the start time without alignment. It sets both absolute limits so
        /// the axis spans ViewActualMaximum, then zooms the visible part to ViewMaximum, and leaves
        /// the interval type automatic. Example with the one-minute default: limits
        /// 12:00:00–12:02:00, visible 12:00:00–12:01:00.
        /// </summary>
        private bool SetupMinimumMaximumTimeBoundary4PlotModle(DateTime startTime, TimeSpan viewMaximumDuration, TimeSpan viewActualMaximumDuration, ref PlotModel pPlotModel)
        {
            bool bRetValue = false;
            Int32 iIndexOfAxis = 0;
            DateTimeAxis dtAxis = null;

            TimeSpan actualDuration = TimeSpan.Zero;
            DateTime currentXValMin = DateTime.Now;
            DateTime currentXValMax = DateTime.Now;


            if (pPlotModel == null)
                return bRetValue;

            if (viewMaximumDuration == TimeSpan.Zero)
                return bRetValue;

            if (viewActualMaximumDuration == TimeSpan.Zero)
                return bRetValue;

            try
            {
                iIndexOfAxis = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

                if (iIndexOfAxis == -1)
                    return bRetValue;

                dtAxis = pPlotModel.Axes[iIndexOfAxis] as DateTimeAxis;

                if (dtAxis == null)
                    return bRetValue;

                dtAxis.IntervalType = DateTimeIntervalType.Auto;

                currentXValMin = startTime;

                dtAxis.Minimum = DateTimeAxis.ToDouble(currentXValMin);
                dtAxis.AbsoluteMinimum = dtAxis.Minimum;

                actualDuration = viewActualMaximumDuration;
                currentXValMax = currentXValMin + actualDuration;

                dtAxis.Maximum = DateTimeAxis.ToDouble(currentXValMax);
                dtAxis.AbsoluteMaximum = dtAxis.Maximum;

                dtAxis.IsZoomEnabled = true;
                DateTime newXValMax = currentXValMin + viewMaximumDuration;
                dtAxis.Zoom(DateTimeAxis.ToDouble(currentXValMin), DateTimeAxis.ToDouble(newXValMax));
                dtAxis.IsZoomEnabled = false;
                bRetValue = true;
            }
            catch (Exception)
            {
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// Width and Height of the control and of the PlotView are the explicitly set values, NaN
        /// when layout decides them. The PlotModel's sizes come from its last render.
        /// </summary>
        private void HardwareMonitorSelectablePlotModel_Loaded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("uc width = {0}, height = {1}", Width, Height);
            Console.WriteLine("pv width = {0}, height = {1}", hardwareMonitorPlotView.Width, hardwareMonitorPlotView.Height);
            Console.WriteLine("pm width = {0}, height = {1}", this.PlotModel.Width, this.PlotModel.Height);
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Derives the total span and the buffer span, each twice the view; a 5-minute view gives
        /// 10 minutes for both. A zero view yields zero for both, which later makes trimming and
        /// axis setup return early.
        /// </summary>
        private void CalcViewMaximumValue(TimeSpan newViewMaximum, out TimeSpan pNewViewActualMaximum, out TimeSpan pNewBufferMaximum)
        {
            pNewViewActualMaximum = TimeSpan.Zero;
            pNewBufferMaximum = TimeSpan.Zero;
            if (newViewMaximum == TimeSpan.Zero)
            {
                return;
            }

            pNewViewActualMaximum = TimeSpan.FromSeconds(newViewMaximum.TotalSeconds * 2);
            pNewBufferMaximum = TimeSpan.FromSeconds(newViewMaximum.TotalSeconds * 2);
        }

        /// <summary>
        /// Styles a model for the given sensor type. It reuses a time or value axis when one is
        /// found and adds new ones only when missing, so a second call on a sensor type change
        /// restyles in place rather than adding axes. Display strings and colours come from the
        /// config manager, and OxyPlot's own legend is always hidden.
        /// </summary>
        private void SetupPlotPanel(SensorTypes sensorType, ref PlotModel pNewPlotPanel)
        {
            string legendTitle = string.Empty;
            string xAxisStringFormat = string.Empty;
            string yAxisTitle = string.Empty;
            string yAxisString = string.Empty;
            string yAxisUnit = string.Empty;
            string yAxisStringFormat = string.Empty;
            OxyColor legendTitleColor, legendTextColor, axisTitleColor, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor;

            DateTimeAxis dateTimeAxis = null;
            LinearAxis linearAxis = null;

            int iIndexOfAxes = 0;
            int iIndexOfYAxes = 0;
            int iAddPadRightLength = 0;

            if (pNewPlotPanel == null)
            {
                pNewPlotPanel = new PlotModel();
            }

            // The pad-length lookup reads the SensorType property, which holds the same value as
            // the parameter in both calls shown here. When a length exists, the longer
            // GetDisplayString overload receives it.
            if (m_oxyPlotPanelConfigManager.GetAddPadRightLength4LegendTitle(SensorType, out iAddPadRightLength))
            {
                m_oxyPlotPanelConfigManager.GetDisplayString(sensorType, true, iAddPadRightLength, out legendTitle, out yAxisString, out xAxisStringFormat, out yAxisTitle, out yAxisUnit, out yAxisStringFormat);
            }
            else
            {
                m_oxyPlotPanelConfigManager.GetDisplayString(sensorType, out legendTitle, out yAxisString, out xAxisStringFormat, out yAxisTitle, out yAxisUnit, out yAxisStringFormat);
            }

            m_oxyPlotPanelConfigManager.GetDisplayAccentColor(this.AccentColor, out legendTitleColor, out legendTextColor, out axisTitleColor, out plotAreaBorderColor, out xMajorGridlineColor, out xMinorGridlineColor, out yMajorGridlineColor, out yMinorGridlineColor);

            // false keeps OxyPlot's legend hidden; Initialize relies on that to build the toggle
            // switches instead.
            SetupPlotModel(ref pNewPlotPanel, legendTitle, legendTitleColor, legendTextColor, plotAreaBorderColor, false);

            iIndexOfAxes = OxyPlotFind.IndexOfAxes(true, ref pNewPlotPanel);
            if (iIndexOfAxes == -1)
            {
                dateTimeAxis = new DateTimeAxis();
            }
            else
            {
                dateTimeAxis = pNewPlotPanel.Axes[iIndexOfAxes] as DateTimeAxis;
            }
            // Time axis: user zoom off and panning on. The control's own pans and zooms keep it
            // moving.
            SetupAxisX(ref dateTimeAxis, xAxisStringFormat, xMajorGridlineColor, xMinorGridlineColor, axisTitleColor, legendTextColor, false, true);
            if (iIndexOfAxes == -1)
            {
                pNewPlotPanel.Axes.Add(dateTimeAxis);
            }

            iIndexOfYAxes = OxyPlotFind.IndexOfAxes(false, ref pNewPlotPanel);
            if (iIndexOfYAxes == -1)
            {
                linearAxis = new LinearAxis();
            }
            else
            {
                linearAxis = pNewPlotPanel.Axes[iIndexOfYAxes] as LinearAxis;
            }
            // Value axis: user zoom and user pan both off.
            SetupAxisY(ref linearAxis, yMajorGridlineColor, yMinorGridlineColor, yAxisTitle, yAxisUnit, axisTitleColor, legendTextColor, false, false);

            // The range uses the current SensorUnit, so a temperature axis starts at 0 or at 32
            // depending on it.
            SetupRange4AxisY(sensorType, SensorUnit, ref linearAxis);

            if (iIndexOfYAxes == -1)
            {
                pNewPlotPanel.Axes.Add(linearAxis);
            }
        }

        /// <summary>
        /// Builds one line series for each reading whose Type equals the sensor type, each starting
        /// with a point at currentDateTime, then sets the time window. It returns at once when
        /// series already exist, so it loads only on the first Initialize after construction or
        /// Reset. Tag stores the type so later code can match series by type.
        /// </summary>
        private void LoadData4PlotPanel(SensorTypes sensorType, DateTime currentDateTime, ref PlotModel pPlotPanel, List<HardwareMonitoredData> newHardwareMonitoredDatas)
        {
            int iOxyColorSerialNumber = 0;

            double tmpYValue = 0;

            double tmpOriginY = 0;

            double tmpFlowFactor = 0;

            if (pPlotPanel == null)
                return;

            if (pPlotPanel.Series.Count > 0)
            {
                return;
            }

            if (newHardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            foreach (HardwareMonitoredData newHardwareMonitoredData in newHardwareMonitoredDatas)
            {
                LineSeries myLineSerie;
                OxyColor myLineSerieColorKey;

                if (newHardwareMonitoredData.Type != sensorType)
                    continue;

                // The colour index counts only matching readings, so the first matching reading
                // takes colour 0 even when readings of other types come before it in the list.
                m_oxyPlotPanelConfigManager.GetLineSeriesColor(iOxyColorSerialNumber, out myLineSerieColorKey);
                iOxyColorSerialNumber++;

                myLineSerie = new LineSeries
                {
                    StrokeThickness = 2,
                    MarkerSize = 3,
                    CanTrackerInterpolatePoints = false,
                    Title = newHardwareMonitoredData.Title,
                    Color = myLineSerieColorKey,
                    Tag = newHardwareMonitoredData.Type
                };

                // In the tracker format strings, {0} is the series title, {2} the X value and {4}
                // the Y value; the digits after the colon set the decimals for each sensor type.
                switch (sensorType)
                {
                    case SensorTypes.Voltage:
                        myLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                        tmpYValue = newHardwareMonitoredData.Value;
                        break;
                    // Readings arrive in Celsius and are converted when SensorUnit is not a
                    // Celsius unit.
                    case SensorTypes.Temperature:
                        myLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                        tmpOriginY = newHardwareMonitoredData.Value;
                        if (!TemperatureUnitConverter.IsCelsiusUnit(this.SensorUnit))
                        {
                            tmpYValue = TemperatureUnitConverter.CelsiusToFahrenheit(tmpOriginY);
                        }
                        else
                        {
                            tmpYValue = tmpOriginY;
                        }
                        break;
                    case SensorTypes.Fan:
                        myLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4}";
                        tmpYValue = newHardwareMonitoredData.Value;
                        break;
                    // CPU readings are treated as RPM and converted to a flow with FlowFactor,
                    // falling back to 0.0118 when the factor is zero. Any unit other than GPM
                    // yields LPM.
                    case SensorTypes.CPU:
                        myLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                        tmpFlowFactor = this.FlowFactor;
                        if (tmpFlowFactor == 0)
                            tmpFlowFactor = 0.0118;
                        tmpOriginY = newHardwareMonitoredData.Value;
                        if (FlowUnitConverter.IsUnit(FlowUnits.GPM, this.SensorUnit))
                        {
                            tmpYValue = FlowUnitConverter.RPMToGPM(tmpOriginY, tmpFlowFactor);
                        }
                        else
                        {
                            tmpYValue = FlowUnitConverter.RPMToLPM(tmpOriginY, tmpFlowFactor);
                        }
                        break;
                    default:
                        tmpYValue = newHardwareMonitoredData.Value;
                        break;
                }

                // Out-of-range temperatures, judged on the raw reading before conversion, are
                // stored as 0, so the series still gets its first point.
                if (sensorType == SensorTypes.Temperature)
                {
                    if (!TemperatureRangeInspection.IsOutOfRange(newHardwareMonitoredData.Value))
                    {
                        myLineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), tmpYValue));
                    }
                    else
                    {
                        myLineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), (double)0));
                    }
                }
                else
                {
                    myLineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), tmpYValue));
                }
                pPlotPanel.Series.Add(myLineSerie);
            }

            // The window starts at the first timestamp aligned down to 10 s and shows ViewMaximum
            // from there.
            SetupTimeBoundary4PlotModle(currentDateTime, this.ViewMaximum, this.ViewActualMaximum, ref pPlotPanel);
        }

        /// <summary>
        /// Appends new readings to matching series and keeps the view moving. Readings are grouped
        /// by type in enum order. A group of type Other, or of any type other than the current
        /// sensor type, is skipped as a whole: every item in a group shares one type, so the first
        /// mismatch breaks out of the group.
        /// </summary>
        private void UpdateSource4PlotPanel(SensorTypes sensorType, DateTime currentDateTime, ref PlotModel pPlotPanel, List<HardwareMonitoredData> newHardwareMonitoredDatas)
        {
            ElementCollection<Series> lstSeries = null;
            int iSerieIndex = 0;
            HardwareMonitoredData newHardwareMonitoredData = null;
            SensorTypes tmpSensorType = SensorTypes.None;

            double newYValue = 0d;
            Boolean bPointAdded = false;

            double tmpFlowFactor = 0;

            if (pPlotPanel == null)
                return;

            if (pPlotPanel.Series == null || pPlotPanel.Series.Count == 0)
                return;

            if (newHardwareMonitoredDatas.Count == 0)
                return;

            try
            {
                lstSeries = pPlotPanel.Series;

                // OrderBy on the enum key orders the groups by underlying enum value, not by name.
                var sensorTypes = newHardwareMonitoredDatas.GroupBy(m => m.Type).OrderBy(m => m.Key).ToList();

                foreach (var sensorEenter in sensorTypes)
                {
                    var sensorsWithSameType = sensorEenter.ToList();

                    foreach (var sensor in sensorsWithSameType)
                    {
                        newHardwareMonitoredData = sensor;

                        // break leaves only the inner loop, so the rest of this same-type group is
                        // skipped and the next group is tried.
                        if (newHardwareMonitoredData.Type == SensorTypes.Other
                            || newHardwareMonitoredData.Type != sensorType)
                            break;

                        iSerieIndex = 0;

                        // A reading whose title and type match no series gets -1 and is dropped,
                        // so a sensor that first appears after Initialize gets no line.
                        iSerieIndex = OxyPlotFind.IndexOf(ref lstSeries, newHardwareMonitoredData.Title, newHardwareMonitoredData.Type);

                        if (iSerieIndex != -1)
                        {
                            var myLineSerie = pPlotPanel.Series[iSerieIndex] as LineSeries;
                            if (myLineSerie != null)
                            {
                                bPointAdded = false;
                                // The series Tag chooses the conversion; it equals the reading's
                                // type here because the lookup matched on type.
                                tmpSensorType = (SensorTypes)(myLineSerie.Tag);
                                switch (tmpSensorType)
                                {
                                    case SensorTypes.Temperature:
                                        if (!TemperatureRangeInspection.IsOutOfRange(newHardwareMonitoredData.Value))
                                        {
                                            if (!TemperatureUnitConverter.IsCelsiusUnit(this.SensorUnit))
                                            {
                                                newYValue = TemperatureUnitConverter.CelsiusToFahrenheit(newHardwareMonitoredData.Value);
                                            }
                                            else
                                            {
                                                newYValue = newHardwareMonitoredData.Value;
                                            }
                                            bPointAdded = true;
                                        }
                                        else
                                        {
                                            // An out-of-range reading becomes a 0 point only when
                                            // the series already has points; otherwise it is
                                            // skipped.
                                            if (myLineSerie.Points.Count > 0)
                                            {
                                                newYValue = 0.0d;
                                                bPointAdded = true;
                                            }
                                        }
                                        break;
                                    case SensorTypes.CPU:
                                        tmpFlowFactor = this.FlowFactor;
                                        if (tmpFlowFactor == 0)
                                            tmpFlowFactor = 0.0118;
                                        if (FlowUnitConverter.IsUnit(FlowUnits.GPM, this.SensorUnit))
                                            newYValue = FlowUnitConverter.RPMToGPM(newHardwareMonitoredData.Value, tmpFlowFactor);
                                        else
                                            newYValue = FlowUnitConverter.RPMToLPM(newHardwareMonitoredData.Value, tmpFlowFactor);
                                        bPointAdded = true;
                                        break;
                                    // Voltage, fan and all remaining types are plotted as
                                    // received.
                                    default:
                                        newYValue = newHardwareMonitoredData.Value;
                                        bPointAdded = true;
                                        break;
                                }
                                if(bPointAdded)
                                    myLineSerie.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), newYValue));
                                // Trimming runs after every appended point and scans all series
                                // each time. Ex2's threshold keeps most of these calls from
                                // removing anything.
                                TrimPoints4PlotPanel(currentDateTime, BufferMaximum, ref pPlotPanel);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The exception is written to the console and rethrown, so Add catches it and
                // returns false.
                Console.WriteLine(ex);
                throw;
            }

            // The time axis follows the last point of the first series, and the value axis is
            // checked against the newest point of each visible series.
            TrimRange4XAxis(this.ViewMaximum, ref pPlotPanel);

            TrimRange4YAxis(currentDateTime, this.ViewMaximum, ref pPlotPanel);
        }

        /// <summary>
        /// Converts stored points after a unit change. Only temperature and CPU flow are handled;
        /// other types keep their points. A temperature unit that is not Celsius is taken as
        /// Fahrenheit, and a flow unit that is not LPM as GPM.
        /// </summary>
        private void RefreshHardwareMonitorData(SensorTypes sourceSensorType, string sourceSensorUnit, ref PlotModel pPlotPanel)
        {
            TemperatureUnits temperatureUnit = TemperatureUnits.Celsius_C;
            FlowUnits flowUnit = FlowUnits.LPM;

            if (pPlotPanel == null)
                return;

            switch (sourceSensorType)
            {
                case SensorTypes.Temperature:
                    if (TemperatureUnitConverter.IsCelsiusUnit(sourceSensorUnit))
                    {
                        temperatureUnit = TemperatureUnits.Celsius_C;
                    }
                    else
                    {
                        temperatureUnit = TemperatureUnits.Fahrenheit_F;
                    }
                    RefreshHardwareMonitorData(temperatureUnit, ref pPlotPanel);
                    break;
                case SensorTypes.CPU:
                    if (FlowUnitConverter.IsUnit(FlowUnits.LPM, sourceSensorUnit))
                    {
                        flowUnit = FlowUnits.LPM;
                    }
                    else
                    {
                        flowUnit = FlowUnits.GPM;
                    }
                    RefreshHardwareMonitorData(flowUnit, ref pPlotPanel);
                    break;
            }
        }

        /// <summary>
        /// Converts every point of temperature-tagged series to the target unit, assuming the
        /// points are stored in the other unit: for Celsius it converts from Fahrenheit, otherwise
        /// from Celsius. Each conversion therefore assumes the unit really flipped; a repeated call
        /// for the same target converts the values again.
        /// </summary>
        private void RefreshHardwareMonitorData(TemperatureUnits sourceTemperatureUnit, ref PlotModel pPlotPanel)
        {
            double tmpCelsiusTemperature = 0d;

            if (pPlotPanel.Series == null || pPlotPanel.Series.Count == 0)
                return;

            // The foreach cast requires every series to be a LineSeries, and each Tag must hold a
            // SensorTypes value.
            foreach (LineSeries s in pPlotPanel.Series)
            {
                if (((SensorTypes)(s.Tag)) == SensorTypes.Temperature)
                {

                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        if (s.Points[i].Y != double.NaN)
                        {
                            if (sourceTemperatureUnit == TemperatureUnits.Celsius_C)
                            {
                                tmpCelsiusTemperature = TemperatureUnitConverter.FahrenheitToCelsius(s.Points[i].Y);
                            }
                            else
                            {
                                tmpCelsiusTemperature = TemperatureUnitConverter.CelsiusToFahrenheit(s.Points[i].Y);
                            }
                        }
                        else
                        {
                            tmpCelsiusTemperature = double.NaN;
                        }
                        // DataPoint's X and Y cannot be set, so each point is replaced with a new
                        // one that keeps its X.
                        s.Points[i] = new DataPoint(s.Points[i].X, tmpCelsiusTemperature);
                    }
                }
            }
        }

        /// <summary>
        /// Flow counterpart: CPU-tagged series are converted from GPM to LPM when the target is
        /// LPM, otherwise from LPM to GPM. X values are kept.
        /// </summary>
        private void RefreshHardwareMonitorData(FlowUnits sourceFlowUnit, ref PlotModel pPlotPanel)
        {
            double tmpLPMFlow = 0d;

            if (pPlotPanel.Series == null || pPlotPanel.Series.Count == 0)
                return;

            foreach (LineSeries s in pPlotPanel.Series)
            {
                if (((SensorTypes)(s.Tag)) == SensorTypes.CPU)
                {

                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        if (s.Points[i].Y != double.NaN)
                        {
                            if (sourceFlowUnit == FlowUnits.LPM)
                            {
                                tmpLPMFlow = FlowUnitConverter.GPMToLPM(s.Points[i].Y);
                            }
                            else
                            {
                                tmpLPMFlow = FlowUnitConverter.LPMToGPM(s.Points[i].Y);
                            }
                        }
                        else
                        {
                            tmpLPMFlow = double.NaN;
                        }

                        s.Points[i] = new DataPoint(s.Points[i].X, tmpLPMFlow);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the toggle switches: one per series of the given type, checked, coloured like
        /// its line and tagged with the series index so the handler can find the series. With no
        /// series it returns before clearing, so the existing switches stay in place.
        /// </summary>
        private void LoadData4SelectableLegend(SensorTypes sensorType, PlotModel sourcePlotModel)
        {
            AnimatedSwitch animatedSwitch;
            int iSerialNumber = 0;

            if (sourcePlotModel.Series.Count == 0)
                return;

            if (symbolWrapPanel.Children.Count > 0)
                symbolWrapPanel.Children.Clear();

            foreach (LineSeries s in sourcePlotModel.Series)
            {
                if (((SensorTypes)(s.Tag)) == sensorType)
                {
                    // This is the index in Series, not among the matching series. It stays valid
                    // only while the Series order is unchanged.
                    iSerialNumber = sourcePlotModel.Series.IndexOf(s);

                    animatedSwitch = new AnimatedSwitch();
                    // The converted colour makes the switch background match its line.
                    animatedSwitch.CheckedBackground = m_oxyPlotPanelConfigManager.ConvertToOxyColor(s.Color);
                    animatedSwitch.Tag = iSerialNumber;
                    animatedSwitch.Title = s.Title;
                    animatedSwitch.FontSize = 12;
                    // IsChecked is set before the handlers are attached, so building the switches
                    // does not raise Checked and touch the series.
                    animatedSwitch.IsChecked = true;

                    animatedSwitch.Checked += CheckBoxLegendSymbol_Checked;
                    animatedSwitch.Unchecked += CheckBoxLegendSymbol_Unchecked;

                    symbolWrapPanel.Children.Add(animatedSwitch);
                }
            }
        }

        /// <summary>
        /// Shows or hides the series whose index is in the switch's Tag, then redraws. A null or
        /// empty model, a None sensor type and a negative or out-of-range index do nothing.
        /// </summary>
        private void ShowLineSeriesbyLegendSymbol(AnimatedSwitch sender, Boolean bShowWave)
        {
            Boolean bVisible = false;
            Int32 iSerialNumber = 0;

            if (this.PlotModel == null)
            {
                return;
            }
            if (this.PlotModel.Series.Count == 0)
            {
                return;
            }

            bVisible = bShowWave;
            if (SensorType == SensorTypes.None)
            {
                return;
            }

            // Convert.ToInt32 throws if Tag does not hold a number; LoadData4SelectableLegend
            // always stores an int there.
            iSerialNumber = Convert.ToInt32(sender.Tag);
            if (iSerialNumber < 0)
            {
                return;
            }
            if (iSerialNumber >= PlotModel.Series.Count)
            {
                return;
            }

            PlotModel.Series[iSerialNumber].IsVisible = bVisible;

            this.PlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Checked and Unchecked share ShowLineSeriesbyLegendSymbol and differ only in the
        /// visibility flag.
        /// </summary>
        private void CheckBoxLegendSymbol_Checked(object sender, RoutedEventArgs e)
        {
            AnimatedSwitch animatedSwitch = null;

            animatedSwitch = sender as AnimatedSwitch;

            if (animatedSwitch == null)
            {
                return;
            }

            ShowLineSeriesbyLegendSymbol(animatedSwitch, true);
        }

        private void CheckBoxLegendSymbol_Unchecked(object sender, RoutedEventArgs e)
        {
            AnimatedSwitch animatedSwitch = null;

            animatedSwitch = sender as AnimatedSwitch;

            if (animatedSwitch == null)
            {
                return;
            }

            ShowLineSeriesbyLegendSymbol(animatedSwitch, false);
        }

        /// <summary>
        /// Forwards to the pan-based Ex2 variant.
        /// </summary>
        private bool TrimRange4XAxis(TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            return TrimRange4XAxisEx2(newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// Zoom-based alternative. When the first series' last point reaches the visible maximum,
        /// it zooms to the range from the last point minus the viewport to the last point plus 5 s.
        /// Example: a last point at 12:05:00 with a 60 s view gives 12:04:00 to 12:05:05.
        /// </summary>
        private bool TrimRange4XAxisEx1(TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            bool bRetValue = false;

            LineSeries lserie = null;
            DataPoint ptLastOfUpper;
            Axis xAxis = null;
            Int32 iIndexOfAxis = 0;

            if (pPlotPanel == null)
                return bRetValue;

            if (pPlotPanel.Series.Count == 0)
                return bRetValue;

            lserie = pPlotPanel.Series[0] as LineSeries;

            if (lserie == null)
                return bRetValue;

            ptLastOfUpper = lserie.Points[lserie.Points.Count - 1];

            try
            {
                // This IndexOfAxes overload also takes a sensor type; with None and true, its
                // result is used as the time axis.
                iIndexOfAxis = OxyPlotFind.IndexOfAxes(SensorTypes.None, true, ref pPlotPanel);
                xAxis = pPlotPanel.Axes[iIndexOfAxis];
                if (xAxis == null)
                {
                    return bRetValue;
                }

                if (ptLastOfUpper.X >= xAxis.ActualMaximum)
                {
                    double min = 0d;
                    double max = 0d;

                    DateTime newX = DateTimeAxis.ToDateTime(ptLastOfUpper.X);
                    max = DateTimeAxis.ToDouble(newX + TimeSpan.FromSeconds(5));
                    min = DateTimeAxis.ToDouble(newX - newMaximumViewPort);

                    xAxis.Zoom(min, max);
                }
                bRetValue = true;
            }
            catch
            {
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// Once the first series' last point reaches or passes the visible maximum, pans the time
        /// axis by exactly the gap between them. An empty first series throws inside the try and
        /// returns false.
        /// </summary>
        private bool TrimRange4XAxisEx2(TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            bool bRetValue = false;

            LineSeries lserie = null;
            DataPoint ptLastOfUpper;
            Axis xAxis = null;
            Int32 iIndexOfAxis = 0;

            if (pPlotPanel == null)
                return bRetValue;

            if (pPlotPanel.Series.Count == 0)
                return bRetValue;

            try
            {
                lserie = pPlotPanel.Series[0] as LineSeries;

                if (lserie == null)
                    return bRetValue;

                ptLastOfUpper = lserie.Points[lserie.Points.Count - 1];

                iIndexOfAxis = OxyPlotFind.IndexOfAxes(SensorTypes.None, true, ref pPlotPanel);
                xAxis = pPlotPanel.Axes[iIndexOfAxis];
                if (xAxis == null)
                {
                    return bRetValue;
                }

                if (ptLastOfUpper.X >= xAxis.ActualMaximum)
                {
                    double delataMax = xAxis.ActualMaximum;
                    // Axis values are in days, so the gap is converted to screen units with Scale.
                    // Example: 6 s is 6/86400 days, and at 1,440,000 units per day (1000 per
                    // minute) that gives 100.
                    double pixelsToPan = (ptLastOfUpper.X - delataMax) * xAxis.Scale;
                    xAxis.Pan(-pixelsToPan);

                    pPlotPanel.InvalidatePlot(true);
                }

                bRetValue = true;
            }
            catch
            {
                bRetValue = false;
            }

            return bRetValue;
        }

        /// <summary>
        /// Forwards to Ex3, which checks only the newest point of each visible series.
        /// </summary>
        private void TrimRange4YAxis(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            TrimRange4YAxisEx3(currentDateTime, newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// Zoom-based alternative. It walks each series from the newest point back to the start of
        /// the view window and widens the value axis for any point outside it. An overshoot raises
        /// the maximum to the next multiple of 10, so 47 gives 50. A value at or below zero lowers
        /// the minimum to the next multiple of 10 beneath it, so -13 gives -20.
        /// </summary>
        private void TrimRange4YAxisEx1(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            Int32 iIndexOfAxis = 0;
            Axis yAxis;

            double min = 0d;
            double max = 0d;
            double minOfUpper = 0d;

            if (pPlotPanel == null)
                return;

            DateTime beginTime = (currentDateTime - newMaximumViewPort);

            foreach (LineSeries series in pPlotPanel.Series)
            {
                // Axes are looked up by the series Tag with false; the result is used as the value
                // axis for that sensor type.
                iIndexOfAxis = OxyPlotFind.IndexOfAxes((SensorTypes)(series.Tag), false, ref pPlotPanel);
                if (iIndexOfAxis != -1)
                {
                    yAxis = pPlotPanel.Axes[iIndexOfAxis];
                    if (yAxis != null)
                    {
                        if (series.Points.Count != 0)
                        {
                            for (var i = series.Points.Count - 1; i >= 0; i--)
                            {
                                var ptLastOfUpper = series.Points[i];

                                if (DateTimeAxis.ToDateTime(ptLastOfUpper.X) < beginTime)
                                {
                                    break;
                                }
                                if (ptLastOfUpper.Y > yAxis.ActualMaximum)
                                {
                                    minOfUpper = yAxis.ActualMinimum;
                                    max = Math.Ceiling(ptLastOfUpper.Y / 10) * 10;
                                    yAxis.Zoom(minOfUpper, max);
                                }
                                else if (ptLastOfUpper.Y < yAxis.ActualMinimum)
                                {
                                    if (ptLastOfUpper.Y > 0)
                                    {
                                        if (yAxis.ActualMinimum > 0)
                                            min = 0;
                                    }
                                    else
                                    {
                                        // Negating, taking the ceiling of a tenth, scaling by 10
                                        // and negating again rounds away from zero: -13 becomes
                                        // 13, then 2, then 20, then -20.
                                        min = ptLastOfUpper.Y * -1;
                                        min = Math.Ceiling(min / 10);
                                        min *= 10;
                                        min *= -1;
                                    }
                                    max = yAxis.ActualMaximum;

                                    yAxis.Zoom(min, max);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pan-based alternative. For each point inside the view window, newest first, it pans the
        /// value axis by the point's distance outside the visible range, converted to screen units
        /// with Scale, and redraws after each pan.
        /// </summary>
        private void TrimRange4YAxisEx2(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            Int32 iIndexOfAxis = 0;
            Axis yAxis;


            double delataMin = 0d;
            double delataMax = 0d;

            double pixelsToPan = 0d;

            if (pPlotPanel == null)
                return;

            DateTime beginTime = (currentDateTime - newMaximumViewPort);

            foreach (LineSeries series in pPlotPanel.Series)
            {
                iIndexOfAxis = OxyPlotFind.IndexOfAxes((SensorTypes)(series.Tag), false, ref pPlotPanel);
                if (iIndexOfAxis != -1)
                {
                    yAxis = pPlotPanel.Axes[iIndexOfAxis];

                    if (yAxis != null)
                    {
                        if (series.Points.Count != 0)
                        {
                            for (var i = series.Points.Count - 1; i >= 0; i--)
                            {
                                var ptLastOfUpper = series.Points[i];

                                if (DateTimeAxis.ToDateTime(ptLastOfUpper.X) < beginTime)
                                {
                                    break;
                                }
                                if (ptLastOfUpper.Y > yAxis.ActualMaximum)
                                {
                                    delataMax = yAxis.ActualMaximum;
                                    pixelsToPan = (ptLastOfUpper.Y - delataMax) * yAxis.Scale;
                                    yAxis.Pan(-pixelsToPan);

                                    pPlotPanel.InvalidatePlot(true);
                                }
                                else if (ptLastOfUpper.Y < yAxis.ActualMinimum)
                                {
                                    delataMin = yAxis.ActualMinimum;
                                    pixelsToPan = (ptLastOfUpper.Y - delataMin) * yAxis.Scale;
                                    yAxis.Pan(-pixelsToPan);

                                    pPlotPanel.InvalidatePlot(true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Active variant. For each visible series with points, it compares only the newest point
        /// with the visible value range and asks the axis to pan by the overshoot times Scale. A
        /// point exactly at the maximum counts as outside. Hidden series are ignored, so a
        /// switched-off line does not move the axis.
        /// </summary>
        private void TrimRange4YAxisEx3(DateTime currentDateTime, TimeSpan newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            Int32 iIndexOfAxis = 0;
            Axis yAxis = null;

            DataPoint ptLastOfUpper;

            Boolean bPan = false;

            if (pPlotPanel == null)
                return;

            if (pPlotPanel.Series == null)
                return;

            if (pPlotPanel.Series.Count == 0)
                return;

            foreach (LineSeries series in pPlotPanel.Series)
            {
                iIndexOfAxis = OxyPlotFind.IndexOfAxes((SensorTypes)(series.Tag), false, ref pPlotPanel);
                if (iIndexOfAxis != -1)
                {
                    yAxis = pPlotPanel.Axes[iIndexOfAxis];

                    if (yAxis != null)
                    {
                        if (series.IsVisible && series.Points.Count != 0)
                        {
                            ptLastOfUpper = series.Points[series.Points.Count - 1];

                            // Axis.Pan does nothing while IsPanEnabled is false, so panning is
                            // switched on only for these calls and then restored.
                            var bYPanEnabled = yAxis.IsPanEnabled;
                            yAxis.IsPanEnabled = true;
                            if (ptLastOfUpper.Y >= yAxis.ActualMaximum)
                            {
                                var delataMaxTemp = yAxis.ActualMaximum;
                                // Example: visible range 0–20 and a new value of 23 give a gap of
                                // 3 data units; with a Scale of 10, that is Pan(-30).
                                var pixelsToPanTemp = (ptLastOfUpper.Y - delataMaxTemp) * yAxis.Scale;
                                yAxis.Pan(-pixelsToPanTemp);
                                if (!bPan)
                                    bPan = true;
                            }
                            else if (ptLastOfUpper.Y < yAxis.ActualMinimum)
                            {
                                var delataMinTemp = yAxis.ActualMinimum;
                                var pixelsToPanTemp = (ptLastOfUpper.Y - delataMinTemp) * yAxis.Scale;
                                yAxis.Pan(-pixelsToPanTemp);
                                if (!bPan)
                                    bPan = true;
                            }
                            yAxis.IsPanEnabled = bYPanEnabled;
                        }
                    }
                }
            }

            // The redraw runs once for the whole pass, and only when at least one pan was
            // requested.
            if (bPan)
                pPlotPanel.InvalidatePlot(true);

        }

        /// <summary>
        /// Zoom-based alternative that checks every point of every series, regardless of time. An
        /// overshoot raises the maximum to the next multiple of 10, so 47 gives 50. A non-positive
        /// undershoot lowers the minimum to the next multiple of 10 beneath it, so -13 gives -20.
        /// </summary>
        private void TrimRange4YAxisOrg(ref PlotModel pPlotPanel)
        {
            Int32 iIndexOfAxis = 0;
            foreach (LineSeries s in pPlotPanel.Series)
            {
                iIndexOfAxis = OxyPlotFind.IndexOfAxes((SensorTypes)s.Tag, false, ref pPlotPanel);
                if (iIndexOfAxis != -1)
                {
                    var yAxis = pPlotPanel.Axes[iIndexOfAxis];
                    if (yAxis != null)
                    {
                        foreach (DataPoint ptLastOfUpper in s.Points)
                        {
                            if (ptLastOfUpper.Y > yAxis.ActualMaximum)
                            {
                                double max = Math.Ceiling(ptLastOfUpper.Y / 10) * 10;
                                yAxis.Zoom(yAxis.ActualMinimum, max);
                            }
                            else if (ptLastOfUpper.Y < yAxis.ActualMinimum)
                            {
                                double min = 0;
                                if (ptLastOfUpper.Y > 0)
                                {
                                    min = Math.Ceiling(ptLastOfUpper.Y / 10) * 10;
                                }
                                else
                                {
                                    min = ptLastOfUpper.Y * (-1);
                                    min = Math.Ceiling(min / 10);
                                    min *= 10;
                                    min *= (-1);
                                }

                                double max = yAxis.ActualMaximum;
                                yAxis.Zoom(min, max);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zooms the X axis to exactly the X range of the series points inside the current visible
        /// range. The extend factor of 0 adds no margin. Nothing happens when either axis is null
        /// or the series is empty. Example: a visible range of 0–100 with points at 10, 40 and 95
        /// zooms to 10–95.
        /// </summary>
        private void AdjustXExtent(LineSeries lserie, LinearAxis xaxis, LinearAxis yaxis)
        {
            if (xaxis != null && yaxis != null && lserie.Points.Count() != 0)
            {
                double minupper = xaxis.ActualMinimum;
                double maxupper = xaxis.ActualMaximum;
                List<DataPoint> upperPts = lserie.Points.FindAll(p => p.X >= minupper && p.X <= maxupper);
                double x_max = Double.MinValue;
                double x_min = Double.MaxValue;
                for (int i = 0; i <= upperPts.Count() - 1; i++)
                {
                    x_min = Math.Min(x_min, upperPts[i].X);
                    x_max = Math.Max(x_max, upperPts[i].X);
                }

                double extend = (x_max - x_min) * 0;
                xaxis.Zoom(x_min - extend, x_max + extend);
            }
        }

        /// <summary>
        /// Same as AdjustXExtent, but fits the Y axis to the Y values of the points visible on X.
        /// Example: visible points with Y values of 3, 8 and 5 give a zoom of 3 to 8.
        /// </summary>
        private void AdjustYExtent(LineSeries lserie, LinearAxis xaxis, LinearAxis yaxis)
        {
            if (xaxis != null && yaxis != null && lserie.Points.Count() != 0)
            {
                double minupper = xaxis.ActualMinimum;
                double maxupper = xaxis.ActualMaximum;
                List<DataPoint> upperPts = lserie.Points.FindAll(p => p.X >= minupper && p.X <= maxupper);
                double y_max = Double.MinValue;
                double y_min = Double.MaxValue;
                for (int i = 0; i <= upperPts.Count() - 1; i++)
                {
                    y_min = Math.Min(y_min, upperPts[i].Y);
                    y_max = Math.Max(y_max, upperPts[i].Y);
                }

                double extend = (y_max - y_min) * 0;
                yaxis.Zoom(y_min - extend, y_max + extend);
            }
        }

        /// <summary>
        /// Recolours the plot border, the legend text and both axes in place. It stops early,
        /// leaving later steps undone, when the time or value axis is not found. This overload
        /// takes a single major and minor gridline colour for the two axes.
        /// </summary>
        private void ChangeColor4PlotPanel(ref PlotModel pTargetPlotModel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor majorGridlineColor, OxyColor minorGridlineColor)
        {
            Int32 iIndexOfAxis = 0;
            Int32 iIndexofYAxis = 0;

            DateTimeAxis oxyDateTimeAxis = null;
            LinearAxis oxyLinearAxis = null;

            if (pTargetPlotModel == null)
                return;

            pTargetPlotModel.PlotAreaBorderColor = plotAreaBorderColor;

            pTargetPlotModel.LegendTitleColor = legendTitleForeground;
            pTargetPlotModel.LegendTextColor = textForeground;

            iIndexOfAxis = OxyPlotFind.IndexOfAxes(true, ref pTargetPlotModel);

            if (iIndexOfAxis < 0)
                return;

            oxyDateTimeAxis = pTargetPlotModel.Axes[iIndexOfAxis] as DateTimeAxis;
            if (oxyDateTimeAxis == null)
                return;

            oxyDateTimeAxis.MajorGridlineColor = majorGridlineColor;
            oxyDateTimeAxis.TitleColor = axisTitleForeground;
            oxyDateTimeAxis.TextColor = textForeground;

            iIndexofYAxis = OxyPlotFind.IndexOfAxes(false, ref pTargetPlotModel);

            if (iIndexofYAxis < 0)
                return;

            oxyLinearAxis = pTargetPlotModel.Axes[iIndexofYAxis] as LinearAxis;
            if (oxyDateTimeAxis == null)
                return;

            oxyLinearAxis.MajorGridlineColor = minorGridlineColor;
            oxyLinearAxis.TitleColor = axisTitleForeground;
            oxyLinearAxis.TextColor = textForeground;
        }

        /// <summary>
        /// Same recolouring, with separate gridline colours for the time axis and the value axis;
        /// HandleOnAccentColorChanged uses this overload.
        /// </summary>
        private void ChangeColor4PlotPanel(ref PlotModel pTargetPlotModel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor, OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor)
        {
            Int32 iIndexOfAxis = 0;
            Int32 iIndexofYAxis = 0;

            DateTimeAxis oxyDateTimeAxis = null;
            LinearAxis oxyLinearAxis = null;

            if (pTargetPlotModel == null)
                return;

            pTargetPlotModel.PlotAreaBorderColor = plotAreaBorderColor;

            pTargetPlotModel.LegendTitleColor = legendTitleForeground;
            pTargetPlotModel.LegendTextColor = textForeground;

            iIndexOfAxis = OxyPlotFind.IndexOfAxes(true, ref pTargetPlotModel);

            if (iIndexOfAxis < 0)
                return;

            oxyDateTimeAxis = pTargetPlotModel.Axes[iIndexOfAxis] as DateTimeAxis;
            if (oxyDateTimeAxis == null)
                return;

            oxyDateTimeAxis.MajorGridlineColor = xMajorGridlineColor;
            oxyDateTimeAxis.TitleColor = axisTitleForeground;
            oxyDateTimeAxis.TextColor = textForeground;

            iIndexofYAxis = OxyPlotFind.IndexOfAxes(false, ref pTargetPlotModel);

            if (iIndexofYAxis < 0)
                return;

            oxyLinearAxis = pTargetPlotModel.Axes[iIndexofYAxis] as LinearAxis;
            if (oxyDateTimeAxis == null)
                return;

            oxyLinearAxis.MajorGridlineColor = yMajorGridlineColor;
            oxyLinearAxis.TitleColor = axisTitleForeground;
            oxyLinearAxis.TextColor = textForeground;
        }

        /// <summary>
        /// Chooses metric units by the current culture's region: RegionInfo is built from the
        /// culture's LCID, and IsMetric tells whether that region uses the metric system.
        /// </summary>
        private bool CheckMetricSystemForCountry()
        {
            var ri = new RegionInfo(CultureInfo.CurrentCulture.LCID);
            return ri.IsMetric;
        }

        /// <summary>
        /// Fetches the colour set for the accent and recolours the model, but only when it holds
        /// exactly the two axes SetupPlotPanel adds. A null PlotModel throws here, and the callback
        /// writes the exception to the console.
        /// </summary>
        private void HandleOnAccentColorChanged(GuiAccentColors newGuiAccentColor)
        {
            PlotModel tmpPlotModel = null;
            OxyColor legendTitleColor, legendTextColor, axisTitleColor, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor;

            m_oxyPlotPanelConfigManager.GetDisplayAccentColor(newGuiAccentColor, out legendTitleColor, out legendTextColor, out axisTitleColor, out plotAreaBorderColor, out xMajorGridlineColor, out xMinorGridlineColor, out yMajorGridlineColor, out yMinorGridlineColor);

            tmpPlotModel = this.PlotModel;
            if (this.PlotModel.Axes.Count == 2)
            {
                ChangeColor4PlotPanel(ref tmpPlotModel, legendTitleColor, legendTextColor, axisTitleColor, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor);
            }
        }

        /// <summary>
        /// Restyles the axes for the new type, then sets a default unit and the legend title.
        /// Temperature and CPU flow pick metric or imperial units by region. Setting SensorUnit
        /// raises its own callback, which resets the value-axis range and converts stored points,
        /// but WPF raises it only when the unit string actually changes.
        /// </summary>
        private void HandleOnSensorTypeChanged(SensorTypes newSensorType)
        {
            PlotModel tmpPlotModel = null;
            tmpPlotModel = this.PlotModel;
            SetupPlotPanel(newSensorType, ref tmpPlotModel);

            switch (newSensorType)
            {
                case SensorTypes.Temperature:
                    SensorUnit = CheckMetricSystemForCountry() ? "℃" : "℉";
                    break;
                case SensorTypes.CPU:
                    SensorUnit = CheckMetricSystemForCountry() ? "LPM" : "GPM";
                    break;
                case SensorTypes.Voltage:
                    SensorUnit = "V";
                    break;
                case SensorTypes.Frequency:
                    SensorUnit = "MHz";
                    break;
                case SensorTypes.Fan:
                    SensorUnit = "RPM";
                    break;
                case SensorTypes.Load:
                    SensorUnit = "%";
                    break;
                case SensorTypes.Power:
                    SensorUnit = "W";
                    break;
                case SensorTypes.Current:
                    SensorUnit = "A";
                    break;
                default:
                    SensorUnit = "-";
                    break;
            }

            // The label above the plot then shows the enum name, such as Temperature.
            LegendTitle = newSensorType.ToString();
        }

        /// <summary>
        /// Under the model lock, applies a new unit: it resets the value-axis range and title for
        /// the current sensor type, then converts the stored points. Nothing changes when the model
        /// or its value axis is missing.
        /// </summary>
        private void HandleOnSensorUnitChanged(string newSensorUnit)
        {
            PlotModel tmpPloModel = null;

            int iYAxesIndex = 0;
            LinearAxis linearAxis = null;

            SensorTypes sensorType = SensorTypes.None;

            string tmpLegendTitle = string.Empty;
            string xAxisStringFormat = string.Empty;
            string yAxisTitle = string.Empty;
            string tmpYAxisString = string.Empty;
            string tmpYAxisUnit = string.Empty;
            string yAxisStringFormat = string.Empty;

            if (this.PlotModel == null)
                return;

            lock (this.PlotModel.SyncRoot)
            {
                tmpPloModel = this.PlotModel;
                iYAxesIndex = OxyPlotFind.IndexOfAxes(false, ref tmpPloModel);

                if (iYAxesIndex == -1)
                    return;

                linearAxis = tmpPloModel.Axes[iYAxesIndex] as LinearAxis;
                if (linearAxis == null)
                    return;

                sensorType = this.SensorType;

                // The axis title comes from the config manager, and the unit text from
                // newSensorUnit.
                m_oxyPlotPanelConfigManager.GetDisplayString(sensorType, out tmpLegendTitle, out tmpYAxisString, out xAxisStringFormat, out yAxisTitle, out tmpYAxisUnit, out yAxisStringFormat);

                // The range is set before the points are converted; for temperature, this moves
                // the minimum between 0 and 32 to match the new unit.
                SetupRange4AxisY(sensorType, newSensorUnit, ref linearAxis);

                SetupAxisY(ref linearAxis, yAxisTitle, newSensorUnit);

                RefreshHardwareMonitorData(sensorType, newSensorUnit, ref tmpPloModel);
            }
        }

        /// <summary>
        /// Recomputes both derived spans and restarts the visible window at the current time,
        /// aligned down to 10 s. Older points then sit before the new AbsoluteMinimum and can no
        /// longer be panned to. Example: a 2-minute view gives 4 minutes for both spans. A null
        /// model throws, and the callback writes the exception to the console.
        /// </summary>
        private void HandleOnViewMaximumChanged(TimeSpan newTimeRange)
        {
            TimeSpan viewActualMaximumDuration = TimeSpan.Zero;
            TimeSpan bufferMaximumDuration = TimeSpan.Zero;
            PlotModel tmpPloModel = null;

            CalcViewMaximumValue(newTimeRange, out viewActualMaximumDuration, out bufferMaximumDuration);

            this.ViewActualMaximum = viewActualMaximumDuration;
            this.BufferMaximum = bufferMaximumDuration;

            tmpPloModel = this.PlotModel;
            // A zero span makes this call return false and leaves the axis as it was, though the
            // redraw below still runs.
            SetupTimeBoundary4PlotModle(DateTime.Now, newTimeRange, viewActualMaximumDuration, ref tmpPloModel);

            tmpPloModel.InvalidatePlot(true);
        }

        private void HandleOnLegendTitleAddPadRightChanged(bool newLegendTitleAddPadRight)
        {
        }

        /// <summary>
        /// WPF property callbacks are static. This one and the ones below cast the sender back to
        /// the control, pass the new value to its Handle method and write any exception to the
        /// console instead of letting it escape the property setter.
        /// </summary>
        private static void OnAccentColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorSelectablePlotModel m = null;
            GuiAccentColors newValue = GuiAccentColors.Blue;

            m = obj as HardwareMonitorSelectablePlotModel;
            if (m == null)
            {
                return;
            }

            try
            {
                newValue = GuiAccentColors.Blue;
                newValue = (GuiAccentColors)(args.NewValue);
                m.HandleOnAccentColorChanged(newValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// SensorType's default raises no callback, so the Fan setup comes from the constructor,
        /// and this callback runs only when a different type is set.
        /// </summary>
        private static void OnSensorTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorSelectablePlotModel m = null;
            SensorTypes newValue = SensorTypes.None;

            m = obj as HardwareMonitorSelectablePlotModel;
            if (m == null)
            {
                return;
            }

            try
            {
                newValue = SensorTypes.None;
                newValue = (SensorTypes)args.NewValue;
                m.HandleOnSensorTypeChanged(newValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Convert.ToString turns a null unit into an empty string before it reaches
        /// HandleOnSensorUnitChanged.
        /// </summary>
        private static void OnSensorUnitChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorSelectablePlotModel m = null;
            string newValue = string.Empty;

            m = obj as HardwareMonitorSelectablePlotModel;
            if (m == null)
            {
                return;
            }

            try
            {
                newValue = Convert.ToString(args.NewValue);
                m.HandleOnSensorUnitChanged(newValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnViewMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorSelectablePlotModel m = null;
            TimeSpan newValue = TimeSpan.Zero;

            m = obj as HardwareMonitorSelectablePlotModel;
            if (m == null)
            {
                return;
            }

            try
            {
                newValue = (TimeSpan)args.NewValue;
                m.HandleOnViewMaximumChanged(newValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnLegendTitleAddPadRightChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorSelectablePlotModel m = null;
            bool newValue = false;

            m = obj as HardwareMonitorSelectablePlotModel;
            if (m == null)
            {
                return;
            }

            try
            {
                newValue = (bool)args.NewValue;
                m.HandleOnLegendTitleAddPadRightChanged(newValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
