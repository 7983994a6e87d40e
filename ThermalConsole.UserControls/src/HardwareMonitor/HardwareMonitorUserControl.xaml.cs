/*
 * Shows three live charts, one each for voltage, temperature and fan readings, which a
 * DispatcherTimer fills from a hardware monitor module while the engine service is running. The
 * constructor hooks dispatcher shutdown and checks the engine service. It then creates the monitor
 * module, the preferences object and the timer, and only after that builds the three PlotModels,
 * each with its time axis at index 0 and its value axis at index 1. The first Start reads one
 * snapshot and creates one LineSeries per reading. Each tick then appends a point per reading,
 * trims points older than BufferMaximum seconds, and pans the axes toward the newest values. The
 * accent, scan-interval and temperature-unit dependency properties recolor the charts, retime a
 * running timer, and convert stored temperature points. Dispose detaches the handlers and stops
 * the timer, and it also runs when the dispatcher starts shutting down.
 */
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.SkinColor;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ThermalConsole.UserControls.Utilities;
using OxyPlotFind = Norrano.OxyPlotControls.Data.OxyPlotFind;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    public partial class HardwareMonitorUserControl :  IDisposable
    {
        // message box title
        private const string STR_MESSAGEBOX_TITLE = "SIV";
        private const string STR_MESSAGEBOX_TITLE2 = "System Information Viewer";

        // scan time
        private const int VAL_QUICK_SCANTIME = 500;
        /// <summary>
        /// Seconds. This is both the ScanInterval default and the interval InitEngineObjects
        /// assigns, so a fresh control scans every 3 s.
        /// </summary>
        private const int VAL_DEFAULT_SCANTIME = 3;

        /// <summary>
        /// Positions of the time axis and the value axis in each PlotModel's Axes collection.
        /// SetupPlotPanel adds the axes in this order, and ChangeColor4PlotPanel indexes them
        /// directly.
        /// </summary>
        private const int VAL_AXES_INDEX_TIMELINE = 0;
        private const int VAL_AXES_INDEX_VALUE = 1;

        #region Dependency Properties
        /// <summary>
        /// A change recolors the three existing plot models through OnAccentColorChanged.
        /// SetupPlotPanel also reads the current value when it first builds the models.
        /// </summary>
        public static readonly DependencyProperty AccentColorProperty = DependencyProperty.Register("AccentColor", typeof(GuiAccentColors), typeof(HardwareMonitorUserControl), new UIPropertyMetadata(GuiAccentColors.Blue, new PropertyChangedCallback(OnAccentColorChanged)));
        /// <summary>
        /// While the timer runs, a new value is applied to it at once through
        /// OnScanIntervalChanged; while it is stopped, the next Start picks the value up.
        /// </summary>
        public static readonly DependencyProperty ScanIntervalProperty = DependencyProperty.Register("ScanInterval", typeof(TimeSpan), typeof(HardwareMonitorUserControl), new UIPropertyMetadata(TimeSpan.FromSeconds(VAL_DEFAULT_SCANTIME), new PropertyChangedCallback(OnScanIntervalChanged)));
        /// <summary>
        /// Registered as CelsiusDegreeEnabled and exposed through the CelsiusDegreeSelected
        /// wrapper. A change switches the temperature chart's unit and range and converts its
        /// stored points.
        /// </summary>
        public static readonly DependencyProperty CelsiusDegreeEnabledProperty = DependencyProperty.Register("CelsiusDegreeEnabled", typeof(bool), typeof(HardwareMonitorUserControl), new UIPropertyMetadata(true, new PropertyChangedCallback(OnCelsiusDegreeEnabledChanged)));
        #endregion

        #region Private Member
        /// <summary>
        /// EasyTune Engine Service Manager
        /// </summary>
        private Norrano.Engine.Utilities.EasyTuneEngineServiceAsynchronizeManagement m_easyTuneEngineMgr = null;

        /// <summary>
        /// Source of all readings. It is either handed to the constructor or created in
        /// InitEngineObjects.
        /// </summary>
        private HardwareMonitorControlModule m_hardwareMonitorMgr = null;
        /// <summary>
        /// Supplies the stored temperature unit and raises TemperatureUnitChanged. Dispose
        /// unsubscribes from it and disposes it.
        /// </summary>
        private Norrano.EnvironmentControl.Common.Preferences.AppPreferences m_preferencesMgr = null;

        /// <summary>
        /// Controls the release of the time slice allocated to a thread, which controls for hardware monitor.
        /// </summary>
        private DispatcherTimer m_hardwareMonitorDispatcherTimer = null;

        /// <summary>
        /// An object used to release the time slice allocated to thread and only allow a single thread 
        /// to execute its lock at a time.
        /// </summary>
        private object m_hardwareMonitorDispatcherTimerLock = null;

        /// <summary>
        /// Gives each new line series its color from the series' position among the readings of one
        /// sensor type.
        /// </summary>
        private OxyPlotPanelConfig m_refPlotPanelConfig = null;
        /// <summary>
        /// Each model is built once by InitPlotPanels and bound to its panel. After that, the load,
        /// update and trim methods change it in place.
        /// </summary>
        private PlotModel m_voltagePlotModel = null;
        private PlotModel m_temperaturePlotModel = null;
        private PlotModel m_fanSpeedPlotModel = null;

        #endregion Private Member

        #region Constructors and Destructor

        /// <summary>
        /// Parameterless form, as XAML needs. With no module passed in, InitEngineObjects creates
        /// its own monitor module.
        /// </summary>
        public HardwareMonitorUserControl()
            : this(null)
        { }


        public HardwareMonitorUserControl(HardwareMonitorControlModule oHardwareMonitorManager)
            : base()
        {
            InitializeComponent();
            InitDependencyProperties();
            // In the designer the control stops after building its visual tree, so no engine
            // check, timer or plot model is created there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            IsDisposed = false;

            // Both times start at construction time; the first real Start resets them to the time
            // of the first snapshot.
            StartTime = StopTime = System.DateTime.Now;
            // Worked values: ViewMaximum 300 is the visible window in seconds, ViewActualMaximum
            // 300 × 3 = 900 is the full time range of the axis, and BufferMaximum 300 × 2 = 600 is
            // the age in seconds beyond which points are trimmed.
            ViewMaximum = 300;
            ViewActualMaximum = ViewMaximum * 3;
            BufferMaximum = ViewMaximum * 2;

            // The order matters. InitObjects loads the stored temperature unit before
            // InitPlotPanels reads it for the axis unit and minimum, and the unit callback that
            // may fire during InitObjects finds no temperature model yet and does nothing. If
            // InitObjects fails, it asks the application to shut down, but construction still
            // continues into InitPlotPanels.
            InitEventObjects();
            InitObjects(oHardwareMonitorManager);
            InitPlotPanels();
        }

        /// <summary>
        /// Runs the managed cleanup and suppresses finalization. Dispose(bool) ignores any call
        /// after the first.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Public Properties
        public GuiAccentColors AccentColor
        {
            get { return (GuiAccentColors)GetValue(AccentColorProperty); }
            set { SetValue(AccentColorProperty, value); }
        }

        public TimeSpan ScanInterval
        {
            get { return (TimeSpan)GetValue(ScanIntervalProperty); }
            set { SetValue(ScanIntervalProperty, value); }
        }

        public bool CelsiusDegreeSelected
        {
            get { return (bool)GetValue(CelsiusDegreeEnabledProperty); }
            set { SetValue(CelsiusDegreeEnabledProperty, value); }
        }

        public DateTime StartTime { get; protected set; }
        public DateTime StopTime { get; protected set; }
        public double ViewMaximum { get; protected set; }
        public double ViewActualMaximum { get; protected set; }
        public double BufferMaximum { get; protected set; }
        public double TimeSpanViewMaximum { get; protected set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Delegates to StartHardwareMonitorTimer. That method does nothing while the timer is
        /// already enabled, or when engine setup left the timer or the monitor module null.
        /// </summary>
        public void Start()
        {
            StartHardwareMonitorTimer();
        }

        /// <summary>
        /// Stops the timer and records StopTime. The series and their points are kept, so a later
        /// Start resumes appending to them.
        /// </summary>
        public void Stop()
        {
            StopHardwareMonitorTimer();
        }

        /// <summary>
        /// Also returns false when the timer was never created.
        /// </summary>
        public bool IsRunning()
        {
            return CheckHardwareMonitorTimerRunning();
        }
        #endregion Public Methods

        #region Protected Member
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// The IsDisposed guard makes the cleanup run only once, even when both the ShutdownStarted
        /// handler and an explicit Dispose call it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (null != m_preferencesMgr)
                        m_preferencesMgr.TemperatureUnitChanged -= Preferences_TemperatureUnitChanged;
                    if (null != m_preferencesMgr)
                        m_preferencesMgr.Dispose();

                    // The timer is stopped before its Tick handler is detached, so no further tick
                    // reaches the control. The hardware monitor module itself is not disposed
                    // here.
                    StopHardwareMonitorTimer();
                    if (null != m_hardwareMonitorDispatcherTimer)
                        m_hardwareMonitorDispatcherTimer.Tick -= HardwareMonitorDispatcherTimer_Tick;
                    if (null != m_easyTuneEngineMgr)
                    {
                        m_easyTuneEngineMgr.Running -= EasyTuneEngineService_Running;
                        m_easyTuneEngineMgr.Stopped -= EasyTuneEngineService_Stopped;
                    }
                    // Dispatcher is the control's own dispatcher, the same one InitEventObjects
                    // subscribed to.
                    Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
                }

                IsDisposed = true;
            }
        }

        /// <summary>
        /// Requires an existing model and throws ArgumentNullException on null; the axis setups, by
        /// contrast, create their axis when null. The legend sits outside the plot area at the top
        /// right, laid out horizontally.
        /// </summary>
        protected void SetupPlotModel(ref PlotModel pNewPlotPanel, string legendTitle, OxyColor legendTitleColor, OxyColor legendTextColor, OxyColor plotAreaBorderColor, bool bLegendVisible)
        {
            if (null == pNewPlotPanel)
                throw new ArgumentNullException();

            pNewPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;

            pNewPlotPanel.LegendTitle = legendTitle;
            pNewPlotPanel.LegendTitleColor = legendTitleColor;
            pNewPlotPanel.LegendTextColor = legendTextColor;
            pNewPlotPanel.LegendOrientation = OxyPlot.LegendOrientation.Horizontal;
            pNewPlotPanel.LegendPlacement = OxyPlot.LegendPlacement.Outside;
            pNewPlotPanel.LegendPosition = OxyPlot.LegendPosition.RightTop;

            pNewPlotPanel.IsLegendVisible = bLegendVisible;
        }

        /// <summary>
        /// Creates the axis when null. Labels use xAxisStringFormat, and IntervalLength 80 sets the
        /// approximate screen length of one major interval.
        /// </summary>
        protected void SetupAxisX(ref DateTimeAxis pNewDateTimeAxis, string xAxisStringFormat, OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor, OxyColor xTitleColor, OxyColor xTextColor, bool bZoomEnabled, bool bPanEnabled)
        {
            if (null == pNewDateTimeAxis)
                pNewDateTimeAxis = new OxyPlot.Axes.DateTimeAxis();

            pNewDateTimeAxis.Position = OxyPlot.Axes.AxisPosition.Bottom;
            pNewDateTimeAxis.StringFormat = xAxisStringFormat;

            pNewDateTimeAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            pNewDateTimeAxis.MajorGridlineColor = xMajorGridlineColor;
            pNewDateTimeAxis.IntervalLength = 80;

            pNewDateTimeAxis.TitleColor = xTitleColor;
            pNewDateTimeAxis.TextColor = xTextColor;

            // The axis keeps minute intervals until SetupTimeBoundary4PlotModle switches it to
            // Auto.
            pNewDateTimeAxis.IntervalType = DateTimeIntervalType.Minutes;
            pNewDateTimeAxis.TickStyle = TickStyle.None;

            pNewDateTimeAxis.IsZoomEnabled = bZoomEnabled;
            pNewDateTimeAxis.IsPanEnabled = bPanEnabled;

            // StartPosition 1 and EndPosition 0 reverse the axis on screen, so the minimum time
            // sits at the right edge and later times extend to the left.
            pNewDateTimeAxis.EndPosition = 0;
            pNewDateTimeAxis.StartPosition = 1;
        }

        /// <summary>
        /// Creates the axis when null. It gets dashed major gridlines and no ticks, with zoom and
        /// pan taken from the two flags.
        /// </summary>
        protected void SetupAxisY(ref LinearAxis pNewLinearAxis, OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor, string yTitle, string yUnit, OxyColor yTitleColor, OxyColor yTextColor, bool bZoomEnabled, bool bPanEnabled)
        {
            if (null == pNewLinearAxis)
                pNewLinearAxis = new OxyPlot.Axes.LinearAxis();

            pNewLinearAxis.Position = OxyPlot.Axes.AxisPosition.Left;

            pNewLinearAxis.MajorGridlineStyle = OxyPlot.LineStyle.Dash;
            pNewLinearAxis.MajorGridlineColor = yMajorGridlineColor;

            pNewLinearAxis.Title = yTitle;
            pNewLinearAxis.TitleColor = yTitleColor;

            pNewLinearAxis.Unit = yUnit;
            pNewLinearAxis.TextColor = yTextColor;

            pNewLinearAxis.IsZoomEnabled = bZoomEnabled;
            pNewLinearAxis.IsPanEnabled = bPanEnabled;

            pNewLinearAxis.TickStyle = TickStyle.None;

            pNewLinearAxis.MaximumPadding = 0.2;    // Ceiling value base on Y axis actual max.
        }

        /// <summary>
        /// Current trimming entry point, which forwards to the Ex2 variant.
        /// </summary>
        protected void TrimPoints4PlotPanel(DateTime currentDateTime, double bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            TrimPoints4PlotPanelEx2(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        protected void TrimPoints4PlotPanelEx1(DateTime currentDateTime, double bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;
            DateTime beginTime, endTime;
            int removeTo = -1;
            TimeSpan diffTime, viewport;
            bool bNeedResetChartXAxis = false;

            if (null == pPlotModel)
                return;

            if (0 == pPlotModel.Series.Count)
                return;

            if (0 == bufferMaximumDuration)
                return;

            try
            {
                trimBeginTime = currentDateTime - TimeSpan.FromSeconds(bufferMaximumDuration);

                foreach (LineSeries lineSeries in pPlotModel.Series)
                {
                    if (0 == lineSeries.Points.Count)
                        continue;

                    removeTo = -1;

                    #region
                    foreach (var dp in lineSeries.Points)
                    {
                        if (dp.X == 0)
                            continue;

                        DateTime referenceTime = OxyPlot.Axes.DateTimeAxis.ToDateTime(dp.X);
                        if (referenceTime > trimBeginTime)
                        {
                            break;
                        }
                        removeTo = lineSeries.Points.IndexOf(dp);
                    }
                    #endregion

                    bNeedResetChartXAxis = false;
                    if (removeTo > 2)
                    {
                        DataPoint first = lineSeries.Points[0];
                        beginTime = OxyPlot.Axes.DateTimeAxis.ToDateTime(first.X);
                        endTime = OxyPlot.Axes.DateTimeAxis.ToDateTime(lineSeries.Points[removeTo].X);
                        diffTime = endTime - beginTime;

                        viewport = TimeSpan.FromSeconds(bufferMaximumDuration);
                        if (diffTime >= viewport)
                        {
                            bNeedResetChartXAxis = true;

                            for (int i = removeTo; i > -1; i--)
                            {
                                lineSeries.Points.RemoveAt(i);
                            }
                        }
                    }

                    if (bNeedResetChartXAxis)
                        SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Removes the points older than currentDateTime minus bufferMaximumDuration seconds, but
        /// only from a series that already holds at least LimitCounts such points, so points go in
        /// batches rather than one per tick. After a removal that shortened a series, the time axis
        /// bounds are recalculated.
        /// </summary>
        protected void TrimPoints4PlotPanelEx2(DateTime currentDateTime, double bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;
            int SerieCount = 0;
            int removeCount = 0;
            int removeTo = 0;
            int ViewportScans = 0;
            int ViewportMaximum = 0;
            int LimitCounts = 0;

            if (null == pPlotModel)
                return;

            if (0 == pPlotModel.Series.Count)
                return;

            if (0 == bufferMaximumDuration)
                return;

            // LimitCounts is half the number of scans that fit in ViewMaximum seconds: 300 s at a
            // 3 s interval gives 300 / 3 / 2 = 50. Convert.ToInt32 rounds the interval, so an
            // interval of half a second or less becomes 0 and the division is skipped.
            if (ViewMaximum > 0 && ViewMaximum > 0)
            {
                ViewportScans = System.Convert.ToInt32(this.ScanInterval.TotalSeconds);
                ViewportMaximum = System.Convert.ToInt32(ViewMaximum);
                if (ViewportScans > 0)
                    LimitCounts = ViewportMaximum / ViewportScans / 2;
            }

            // Fallback for a skipped division or one that came out 0. For example, a 700 s
            // interval gives 300 / 700 / 2 = 0, so the limit becomes 10.
            if (0 == LimitCounts)
                LimitCounts = 10;

            try
            {
                // Example: at 12:10:00 with a 600 s buffer the cutoff is 12:00:00. With a 3 s
                // interval, points start falling behind the cutoff 600 s after the first sample,
                // and removal happens once 50 of them have built up, about 150 s later.
                trimBeginTime = currentDateTime - TimeSpan.FromSeconds(bufferMaximumDuration);
                foreach (LineSeries lineSeries in pPlotModel.Series)
                {
                    if (0 == lineSeries.Points.Count)
                        continue;

                    // Taken before removal so the comparison after RemoveAll can tell whether any
                    // point was actually removed.
                    SerieCount = lineSeries.Points.Count();
                    // Points is a List<DataPoint>, so this count and the RemoveAll below use the
                    // same cutoff test and agree on which points are stale.
                    List<DataPoint> confirmItems = lineSeries.Points;
                    removeCount = confirmItems.Count(dt => OxyPlot.Axes.DateTimeAxis.ToDateTime(dt.X) < trimBeginTime);

                    if (0 == removeCount)
                        continue;

                    removeTo = removeCount;
                    if (removeTo >= LimitCounts)
                    {
                        // Drops every stale point, not only LimitCounts of them, so after a batch
                        // no point older than the cutoff remains.
                        lineSeries.Points.RemoveAll(dt => OxyPlot.Axes.DateTimeAxis.ToDateTime(dt.X) < trimBeginTime);
                        if (SerieCount != lineSeries.Points.Count)
                            SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Two-argument entry point used after trimming, which forwards to the Ex2 variant.
        /// </summary>
        protected void SetupTimeBoundary4PlotModle(DateTime currentDateTime, double bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            SetupTimeBoundary4PlotModleEx2(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        protected void SetupTimeBoundary4PlotModleEx1(DateTime currentDateTime, double bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            if (null == pPlotModel)
                return;

            if (0 ==pPlotModel.Axes.Count)
                return;

            if (0 == pPlotModel.Series.Count)
                return;

            try
            {
                int nIndex = 0;

                //0:timeline for axis
                nIndex = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
                if (nIndex < 0)
                    return;

                DateTimeAxis targetDateTimeAxis = pPlotModel.Axes[nIndex] as DateTimeAxis;
                if (null == targetDateTimeAxis)
                    return;

                DateTime newMaximum = DateTimeAxis.ToDateTime(targetDateTimeAxis.Maximum);
                TimeSpan duration = TimeSpan.FromSeconds(bufferMaximumDuration);
                DateTime newMinimum = newMaximum + duration;

                targetDateTimeAxis.Maximum = DateTimeAxis.ToDouble(newMinimum);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// When the located axis is a DateTimeAxis and the first series has points, sets the time
        /// range from the earliest X of the first series to that time plus ViewActualMaximum
        /// seconds. The absolute limits are pinned to the same range, so panning cannot go outside
        /// it.
        /// </summary>
        protected void SetupTimeBoundary4PlotModleEx2(DateTime currentDateTime, double bufferMaximumDuration, ref PlotModel pPlotModel)
        {
            int nIndex = 0;
            double referenceValue = 0;
            DateTimeAxis targetDateTimeAxis = null;
            LineSeries firstSeries = null;

            if (null == pPlotModel)
                return;

            if (0 == pPlotModel.Axes.Count)
                return;

            if (0 == pPlotModel.Series.Count)
                return;

            try
            {
                // 0:timeline for axis
                nIndex = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
                // IndexOfAxes(true, ...) returns the first vertical axis or -1. The cast below
                // returns early unless that axis is a DateTimeAxis.
                if (nIndex < 0)
                    return;

                targetDateTimeAxis = pPlotModel.Axes[nIndex] as DateTimeAxis;
                if (null == targetDateTimeAxis)
                    return;

                firstSeries = pPlotModel.Series[0] as LineSeries;
                if (null == firstSeries)
                    return;

                if (0 == firstSeries.Points.Count)
                    return;

                // Uses Min over X rather than Points[0], so the result does not depend on point
                // order. Example: an earliest point at 12:00:00 with ViewActualMaximum 900 gives a
                // range of 12:00:00 to 12:15:00.
                referenceValue = firstSeries.Points.Min(e => e.X);

                DateTime beginTime = DateTimeAxis.ToDateTime(referenceValue);
                DateTime newLimitMinimum = beginTime;
                DateTime newLimitMaximum = newLimitMinimum + TimeSpan.FromSeconds(this.ViewActualMaximum);

                targetDateTimeAxis.Minimum = DateTimeAxis.ToDouble(newLimitMinimum);
                targetDateTimeAxis.AbsoluteMinimum = targetDateTimeAxis.Minimum;
                targetDateTimeAxis.Maximum = DateTimeAxis.ToDouble(newLimitMaximum);
                targetDateTimeAxis.AbsoluteMaximum = targetDateTimeAxis.Maximum;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the time axis for the initial load. The full range runs viewActualMaximumDuration
        /// seconds from startTime, the absolute limits pin it there, and a zoom shows only the
        /// first viewMaximumDuration seconds. A zero duration leaves the axis untouched.
        /// </summary>
        protected void SetupTimeBoundary4PlotModle(DateTime startTime, double viewMaximumDuration, double viewActualMaximumDuration, ref PlotModel pPlotModel)
        {
            if (null == pPlotModel)
                return;

            if (0 == viewMaximumDuration)
                return;

            if (0 == viewActualMaximumDuration)
                return;

            int nIndex = 0;

            nIndex = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
            if(-1 == nIndex)
                return;

            DateTimeAxis targetDateTimeAxis = pPlotModel.Axes[nIndex] as DateTimeAxis;

            if (null == targetDateTimeAxis)
                return;

            // Auto lets the library choose the label intervals instead of the minute intervals set
            // by SetupAxisX.
            targetDateTimeAxis.IntervalType = DateTimeIntervalType.Auto;

            DateTime lowerLimit = startTime;

            targetDateTimeAxis.Minimum = DateTimeAxis.ToDouble(lowerLimit);
            targetDateTimeAxis.AbsoluteMinimum = targetDateTimeAxis.Minimum;

            TimeSpan totalCount = TimeSpan.FromSeconds(viewActualMaximumDuration);

            DateTime upperLimit = lowerLimit + totalCount;
            targetDateTimeAxis.Maximum = DateTimeAxis.ToDouble(upperLimit);
            targetDateTimeAxis.AbsoluteMaximum = targetDateTimeAxis.Maximum;
            // Axis.Zoom is ignored while IsZoomEnabled is false, so zoom is enabled only around
            // the call below and switched off again afterwards, leaving mouse zoom disabled as
            // SetupAxisX set it.
            targetDateTimeAxis.IsZoomEnabled = true;

            // Example: startTime 12:00:00 with 300 and 900 gives limits of 12:00:00 to 12:15:00
            // and a visible window of 12:00:00 to 12:05:00.
            DateTime zoomEndTime = lowerLimit + TimeSpan.FromSeconds(viewMaximumDuration);
            targetDateTimeAxis.Zoom(DateTimeAxis.ToDouble(lowerLimit), DateTimeAxis.ToDouble(zoomEndTime));
            targetDateTimeAxis.IsZoomEnabled = false;
        }

        /// <summary>
        /// Maps an accent to the chart palette. The legend title, axis titles and plot border share
        /// the accent color. X gridlines use a darker shade at full opacity, and Y gridlines use
        /// the same shade at alpha 90, so they show fainter. Accents with no case of their own fall
        /// back to Blue.
        /// </summary>
        protected void RetrieveDisplayColor(GuiAccentColors controlColor, out OxyColor pLegendTitleForeground, out OxyColor pTextForeground, out OxyColor pAxisTitleForeground, out OxyColor pPlotAreaBorderColor, out OxyColor pxMajorGridlineColor, out OxyColor pxMinorGridlineColor, out OxyColor pyMajorGridlineColor, out OxyColor pyMinorGridlineColor)
        {
            // Set before the switch because it is the same gray for every accent, and every out
            // parameter must be assigned.
            pTextForeground = OxyColor.FromArgb(255, 125, 125, 125);

            switch (controlColor)
            {
                case GuiAccentColors.Lime:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 225, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);    //green4 69, 139, 116 , Seagreen, 0, 105, 52
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 0, 105, 52);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 0, 105, 52);
                    break;
                case GuiAccentColors.Orange:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 100, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 128, 79, 33);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 128, 79, 33);
                    break;
                case GuiAccentColors.Red:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 0, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 170, 0, 0);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 170, 0, 0);
                    break;
                case GuiAccentColors.Blue:
                default:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 165, 255);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 165, 255);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 0, 165, 255);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 3, 110, 183);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 3, 110, 183);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 3, 110, 183);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 3, 110, 183);
                    break;
            }
        }
        #endregion

        #region Private Member
        /// <summary>
        /// If the engine service is not installed or not running, the failure is logged as a
        /// warning and the application is asked to shut down. Errors inside InitEngineObjects are
        /// caught there and never reach this handler.
        /// </summary>
        private void InitObjects(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            try
            {
                // The service manager is created and subscribed only once.
                if (null == m_easyTuneEngineMgr)
                {
                    m_easyTuneEngineMgr = new Norrano.Engine.Utilities.EasyTuneEngineServiceAsynchronizeManagement();
                    if (!m_easyTuneEngineMgr.IsInstall())
                        throw new InvalidOperationException("EasyTune engine is not installed.");

                    m_easyTuneEngineMgr.Running += EasyTuneEngineService_Running;
                    m_easyTuneEngineMgr.Stopped += EasyTuneEngineService_Stopped;
                }

                // Initialize for EasyTune Engine
                if (m_easyTuneEngineMgr.Status == ServiceControllerStatus.Running)
                {
                    // The monitor module, preferences and timer are created only while the service
                    // reports Running.
                    InitEngineObjects(oHardwareMonitorManager);
                }
                else
                {
                    throw new InvalidOperationException("EasyTune engine has stopped. This applicaton is going to close.");
                }
            }
            catch (Exception ex)
            {
                Norrano.Diagnostics.DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
                Application.Current.Shutdown();
            }
        }

        private void EasyTuneEngineService_Running(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raised by the service manager when the engine stops. It stops scanning, shows a blocking
        /// message, and shuts the application down once the message is dismissed.
        /// </summary>
        private void EasyTuneEngineService_Stopped(object sender, EventArgs e)
        {
            Stop();

            MessageBox.Show("EasyTune engine has stopped. This applicaton is going to close.");
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Each object is created only while its field is still null, so calling this again
        /// replaces nothing. Exceptions are written to the console and swallowed, which can leave
        /// later fields, such as the timer, null; Start and Stop check for that.
        /// </summary>
        private void InitEngineObjects(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            int nScanTime = 0;

            try
            {
                // A module passed in is kept as it is. It is set to the native source, with the
                // extra flag false, only when it has no source yet; a module using another source
                // is left unchanged.
                if (null != oHardwareMonitorManager)
                {
                    m_hardwareMonitorMgr = oHardwareMonitorManager;
                    if (HardwareMonitorSourceTypes.None == m_hardwareMonitorMgr.SourceType)
                        m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.Native, false);
                }
                else
                {
                    // Without a module passed in, one is created and set to the native source
                    // unless it already uses that source.
                    if (null == m_hardwareMonitorMgr)
                    {
                        m_hardwareMonitorMgr = new HardwareMonitorControlModule();
                        if (m_hardwareMonitorMgr.SourceType != HardwareMonitorSourceTypes.Native)
                            m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.Native);
                    }
                }

                if (m_preferencesMgr == null)
                {
                    m_preferencesMgr = new Norrano.EnvironmentControl.Common.Preferences.AppPreferences();

                    // Assigned before the handler is attached. The temperature model does not
                    // exist yet, so any unit callback this triggers returns without converting
                    // anything.
                    CelsiusDegreeSelected = m_preferencesMgr.IsCelsiusTemperatureUnit();
                    m_preferencesMgr.TemperatureUnitChanged += Preferences_TemperatureUnitChanged;
                }

                if (null == m_refPlotPanelConfig)
                    m_refPlotPanelConfig = new OxyPlotPanelConfig();


                nScanTime = VAL_DEFAULT_SCANTIME;
                // This equals the dependency property default, so it normally raises no change
                // callback. The timer created below takes its interval from it.
                ScanInterval = TimeSpan.FromSeconds(nScanTime);

                if (null == m_hardwareMonitorDispatcherTimer)
                {
                    m_hardwareMonitorDispatcherTimer = new DispatcherTimer();
                    m_hardwareMonitorDispatcherTimer.Tick += HardwareMonitorDispatcherTimer_Tick;
                    m_hardwareMonitorDispatcherTimer.Interval = ScanInterval;
                }

                // Guards the tick body. It is created last, so an exception earlier in this method
                // leaves it null.
                if (null == m_hardwareMonitorDispatcherTimerLock)
                    m_hardwareMonitorDispatcherTimerLock = new object();
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }
        }

        private void InitDependencyProperties()
        {

        }

        private void InitEventObjects()
        {
            // Disposes the control when its dispatcher begins shutting down, so the handlers on
            // the service manager and preferences are released even without an explicit Dispose
            // call.
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Entry point for Start. A timer that is already enabled is left alone, so interval
        /// changes on a running timer go through OnScanIntervalChanged instead.
        /// </summary>
        private void StartHardwareMonitorTimer()
        {
            if(null == m_hardwareMonitorMgr)
                return;

            if(null == m_hardwareMonitorDispatcherTimer)
                return;

            if(m_hardwareMonitorDispatcherTimer.IsEnabled)
                return;

            StartHardwareMonitorTimer(ScanInterval);
        }


        /// <summary>
        /// A first start is detected by the voltage panel having no series. It reads one snapshot,
        /// builds series for all three panels from it, and then starts the timer with the given
        /// interval. LoadData4PlotPanel leaves panels that already have series alone, so repeating
        /// this is harmless. Later starts apply the given interval and resume a stopped timer.
        /// </summary>
        private void StartHardwareMonitorTimer(TimeSpan newScanTime)
        {
            TimeSpan defaultSpan = TimeSpan.Zero;
            DateTime currentDateTime = DateTime.Now;
            HardwareMonitoredDataCollection hwMonitorCurretDatas = null;

            if (null == m_hardwareMonitorMgr)
                return;

            if (null == m_hardwareMonitorDispatcherTimer)
                return;

            try
            {
                if (0 == m_voltagePlotModel.Series.Count)
                {
                    currentDateTime = DateTime.Now;
                    hwMonitorCurretDatas = new HardwareMonitoredDataCollection();
                    // One snapshot and one timestamp serve all three panels, so their first points
                    // share the same X value.
                    m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hwMonitorCurretDatas, false, false);

                    LoadData4PlotPanel(SensorTypes.Voltage, currentDateTime, ref m_voltagePlotModel, ref hwMonitorCurretDatas);
                    LoadData4PlotPanel(SensorTypes.Temperature, currentDateTime, ref m_temperaturePlotModel, ref hwMonitorCurretDatas);
                    LoadData4PlotPanel(SensorTypes.Fan, currentDateTime, ref m_fanSpeedPlotModel, ref hwMonitorCurretDatas);

                    defaultSpan = newScanTime;
                    // With an unchanged interval, an already running timer returns here before
                    // StartTime is reset. Otherwise the timer is stopped if needed, given the new
                    // interval, and started below.
                    if (m_hardwareMonitorDispatcherTimer.Interval.CompareTo(defaultSpan) == 0)
                    {
                        if(m_hardwareMonitorDispatcherTimer.IsEnabled)
                            return;
                    }
                    else
                    {
                        if (m_hardwareMonitorDispatcherTimer.IsEnabled)
                            m_hardwareMonitorDispatcherTimer.Stop();

                        m_hardwareMonitorDispatcherTimer.Interval = defaultSpan;
                    }

                    m_hardwareMonitorDispatcherTimer.Start();
                    // StartTime becomes the time of the first snapshot, and StopTime is reset
                    // along with it.
                    StartTime = StopTime = currentDateTime;
                }
                else
                {
                    // Later starts only bring the interval and running state into line; the series
                    // are not touched.
                    if (m_hardwareMonitorDispatcherTimer.Interval.CompareTo(newScanTime) != 0)
                        m_hardwareMonitorDispatcherTimer.Interval = newScanTime;
                    if (!m_hardwareMonitorDispatcherTimer.IsEnabled)
                        m_hardwareMonitorDispatcherTimer.Start();
                }
            }
            catch (Exception exc)
            {
                // Errors are written to the console and swallowed, so a failed start leaves the
                // timer as it was.
                Console.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// StopTime changes only when a running timer is actually stopped.
        /// </summary>
        private void StopHardwareMonitorTimer()
        {
            if (null == m_hardwareMonitorDispatcherTimer)
                return;

            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                m_hardwareMonitorDispatcherTimer.Stop();
                StopTime = DateTime.Now;
            }
        }

        private bool CheckHardwareMonitorTimerRunning()
        {
            bool bResult = false;

            if (null == m_hardwareMonitorDispatcherTimer)
                return bResult;

            bResult = m_hardwareMonitorDispatcherTimer.IsEnabled;
            return bResult;
        }

        private void HardwareMonitorUserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void HardwareMonitorUserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Each tick reads all sensors, appends one point per reading to the matching series, and
        /// redraws the three panels. currentDateTime is taken once at the start, so every point
        /// from one tick shares the same X value, even when sensors are read a second time.
        /// </summary>
        private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer targetDispatcherTimer = null;
            DateTime currentDateTime = System.DateTime.Now;
            HardwareMonitoredDataCollection hwMonitorFullDatas = new HardwareMonitoredDataCollection();
            HardwareMonitoredDataCollection hwVoltageMonitorFullDatas = null;
            HardwareMonitoredDataCollection hwTemperatureMonitorFullDatas = null;
            bool bAnyTemperatureZero = false;
            bool bAnyVoltageZero = false;

            targetDispatcherTimer = sender as DispatcherTimer;
            if (null == targetDispatcherTimer)
                return;

            try
            {
                // The lock object is created in InitEngineObjects, and the whole read-and-update
                // sequence runs under it.
                lock (this.m_hardwareMonitorDispatcherTimerLock)
                {
                    m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hwMonitorFullDatas, false, false);
                    // An empty read skips the whole tick, including the redraw. Returning from
                    // inside the lock statement still releases the lock.
                    if (0 == hwMonitorFullDatas.Count)
                        return;

                    // Response to Fan speed plot engine
                    UpdateSource4PlotPanel(SensorTypes.Fan, currentDateTime, ref m_fanSpeedPlotModel, ref hwMonitorFullDatas);

                    // Memo: When memory old, the value readed will be 0.0 The beginning of  driver PMCIO initlize sleep 1 second.
                    AnalyzeHardwareMonitorData.IsAnyZero(ref hwMonitorFullDatas, out bAnyVoltageZero, out bAnyTemperatureZero);
                    // When both flags are set, the whole collection is read again into the same
                    // object, and both the temperature and voltage panels take the second read.
                    // The fan panel has already used the first read.
                    if (bAnyTemperatureZero && bAnyVoltageZero != false)
                    {
                        m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hwMonitorFullDatas, false, false);
                        UpdateSource4PlotPanel(SensorTypes.Temperature, currentDateTime, ref m_temperaturePlotModel, ref hwMonitorFullDatas);
                        UpdateSource4PlotPanel(SensorTypes.Voltage, currentDateTime, ref m_voltagePlotModel, ref hwMonitorFullDatas);
                    }
                    else
                    {
                        // When only one type reported a zero, just that type is read again into a
                        // fresh collection filtered by sensor type; the other type uses the first
                        // read.
                        if (!bAnyTemperatureZero)
                        {
                            UpdateSource4PlotPanel(SensorTypes.Temperature, currentDateTime, ref m_temperaturePlotModel, ref hwMonitorFullDatas);
                        }
                        else
                        {
                            hwTemperatureMonitorFullDatas = new HardwareMonitoredDataCollection();
                            m_hardwareMonitorMgr.GetCurrentMonitoredData(SensorTypes.Temperature, ref hwTemperatureMonitorFullDatas);
                            UpdateSource4PlotPanel(SensorTypes.Temperature, currentDateTime, ref m_temperaturePlotModel, ref hwTemperatureMonitorFullDatas);
                        }

                        if (!bAnyVoltageZero)
                        {
                            UpdateSource4PlotPanel(SensorTypes.Voltage, currentDateTime, ref m_voltagePlotModel, ref hwMonitorFullDatas);
                        }
                        else
                        {
                            hwVoltageMonitorFullDatas = new HardwareMonitoredDataCollection();
                            m_hardwareMonitorMgr.GetCurrentMonitoredData(SensorTypes.Voltage, ref hwVoltageMonitorFullDatas);
                            UpdateSource4PlotPanel(SensorTypes.Voltage, currentDateTime, ref m_voltagePlotModel, ref hwVoltageMonitorFullDatas);
                        }
                    }

                    // InvalidatePlot(true) makes each panel refresh its data before redrawing, so
                    // the points appended above appear.
                    _voltagePlotPanel.InvalidatePlot(true);
                    _fanSpeedPlotPanel.InvalidatePlot(true);
                    _temperaturePlotPanel.InvalidatePlot(true);
                }
            }
            catch (Exception exc)
            {
                // Any failure in the tick is logged here, including one rethrown by
                // UpdateSource4PlotPanel, and the timer keeps running.
                Console.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Static callback for AccentColor. It returns while the plot models are not yet built, for
        /// example when XAML sets the accent during InitializeComponent; SetupPlotPanel reads the
        /// value itself later. A model is recolored only when it has exactly its two axes.
        /// </summary>
        private static void OnAccentColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorUserControl targetControl = null;
            GuiAccentColors selectColor = GuiAccentColors.Blue;

            targetControl = obj as HardwareMonitorUserControl;
            if (null == targetControl)
                return;

            if (null == targetControl.m_voltagePlotModel || null == targetControl.m_temperaturePlotModel || null == targetControl.m_fanSpeedPlotModel)
                return;

            selectColor = (GuiAccentColors)args.NewValue;
            OxyColor legendTitleForeground, textForeground, axisTitleForeground, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor;
            targetControl.RetrieveDisplayColor(selectColor, out legendTitleForeground, out textForeground, out axisTitleForeground, out plotAreaBorderColor, out xMajorGridlineColor, out xMinorGridlineColor, out yMajorGridlineColor, out yMinorGridlineColor);

            if (2 == targetControl.m_voltagePlotModel.Axes.Count)
                targetControl.ChangeColor4PlotPanel(ref targetControl.m_voltagePlotModel, legendTitleForeground, textForeground, axisTitleForeground, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor);

            if (2 == targetControl.m_temperaturePlotModel.Axes.Count)
                targetControl.ChangeColor4PlotPanel(ref targetControl.m_temperaturePlotModel, legendTitleForeground, textForeground, axisTitleForeground, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor);

            if (2 == targetControl.m_fanSpeedPlotModel.Axes.Count)
                targetControl.ChangeColor4PlotPanel(ref targetControl.m_fanSpeedPlotModel, legendTitleForeground, textForeground, axisTitleForeground, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor);
        }

        /// <summary>
        /// Retimes the timer only while it runs. It goes through the interval overload, which on a
        /// running timer with existing series only sets the interval.
        /// </summary>
        private static void OnScanIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorUserControl targetControl = null;
            TimeSpan selectInterval = TimeSpan.Zero;

            targetControl = obj as HardwareMonitorUserControl;
            if (null == targetControl)
                return;

            selectInterval = (TimeSpan)args.NewValue;

            if (targetControl.CheckHardwareMonitorTimerRunning())
                targetControl.StartHardwareMonitorTimer(selectInterval);
        }

        /// <summary>
        /// The dependency property is assigned through the application dispatcher, because a
        /// DependencyObject may only be set on its own thread. The preference is read before the
        /// assignment is queued.
        /// </summary>
        private void Preferences_TemperatureUnitChanged(object sender, EventArgs e)
        {
            bool bCelsius = false;

            bCelsius = m_preferencesMgr.IsCelsiusTemperatureUnit();

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                CelsiusDegreeSelected = bCelsius;
            }));
        }

        /// <summary>
        /// Like any dependency property callback, this fires only when the effective value changes,
        /// so setting the same unit twice never converts the points twice.
        /// </summary>
        private static void OnCelsiusDegreeEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorUserControl targetControl = null;

            bool bNewCelsiusDegreeEnabled = false;

            targetControl = obj as HardwareMonitorUserControl;
            if (null == targetControl)
                return;

            bNewCelsiusDegreeEnabled = (bool)args.NewValue;

            targetControl.ChangeTemperatureUnit4PlotModel(bNewCelsiusDegreeEnabled);
        }

        /// <summary>
        /// Builds the three models, binds each one to its named panel from the XAML, and makes the
        /// panel backgrounds transparent.
        /// </summary>
        private void InitPlotPanels()
        {
            SetupPlotPanel(SensorTypes.Voltage, ref m_voltagePlotModel);
            SetupPlotPanel(SensorTypes.Temperature, ref m_temperaturePlotModel);
            SetupPlotPanel(SensorTypes.Fan, ref m_fanSpeedPlotModel);

            _voltagePlotPanel.Model = m_voltagePlotModel;
            _voltagePlotPanel.Background = Brushes.Transparent;
            _temperaturePlotPanel.Model = m_temperaturePlotModel;
            _temperaturePlotPanel.Background = Brushes.Transparent;
            _fanSpeedPlotPanel.Model = m_fanSpeedPlotModel;
            _fanSpeedPlotPanel.Background = Brushes.Transparent;
        }

        /// <summary>
        /// The axis order is fixed here: the DateTimeAxis is added first (index 0) and the
        /// LinearAxis second (index 1), which ChangeColor4PlotPanel and
        /// ChangeTemperatureUnit4PlotModel rely on. The X axis allows pan but not zoom; the Y axis
        /// allows neither.
        /// </summary>
        private void SetupPlotPanel(SensorTypes sensorType, ref PlotModel pNewPlotPanel)
        {
            if (null == pNewPlotPanel)
                pNewPlotPanel = new PlotModel();

            string legendTitle, xTitle, xAxisStringFormat, yTitle, yUnit, yAxisStringFormat;
            OxyColor legendTitleForeground, textForeground, axisTitleForeground, plotAreaBorderColor, xMajorGridlineColor, xMinorGridlineColor, yMajorGridlineColor, yMinorGridlineColor;

            RetrieveDisplayString(sensorType, out legendTitle, out xTitle, out xAxisStringFormat, out yTitle, out yUnit, out yAxisStringFormat);
            RetrieveDisplayColor(this.AccentColor, out legendTitleForeground, out textForeground, out axisTitleForeground, out plotAreaBorderColor, out xMajorGridlineColor, out xMinorGridlineColor, out yMajorGridlineColor, out yMinorGridlineColor);

            SetupPlotModel(ref pNewPlotPanel, legendTitle, legendTitleForeground, textForeground, plotAreaBorderColor, true);

            // 0: X axis
            DateTimeAxis xAxis = new DateTimeAxis();
            SetupAxisX(ref xAxis, xAxisStringFormat, xMajorGridlineColor, xMinorGridlineColor, axisTitleForeground, textForeground, false, true);
            pNewPlotPanel.Axes.Add(xAxis);

            // 1 : Y axis
            LinearAxis yAxis = new LinearAxis();
            SetupAxisY(ref yAxis, yMajorGridlineColor, yMinorGridlineColor, yTitle, yUnit, axisTitleForeground, textForeground, false, false);
            SetupRange4AxisY(sensorType, ref yAxis);
            pNewPlotPanel.Axes.Add(yAxis);
        }

        /// <summary>
        /// Sets the per-type Y scale. Temperature uses steps of 20 and a minimum of 0 in Celsius or
        /// 32 in Fahrenheit, the freezing point of water in either unit. Voltage uses steps of 5
        /// and fan steps of 1000; clock and other types keep the library defaults. Temperature and
        /// voltage also set the title distance to five times its current value minus 2.
        /// </summary>
        private void SetupRange4AxisY(SensorTypes sensorType, ref LinearAxis pLinearAxis)
        {
            switch (sensorType)
            {
                case SensorTypes.Temperature:
                    pLinearAxis.MajorStep = 20;
                    pLinearAxis.AxisTitleDistance = (pLinearAxis.AxisTitleDistance * 5) - 2;

                    if (CelsiusDegreeSelected)
                        pLinearAxis.Minimum = 0;
                    else
                        pLinearAxis.Minimum = 32;

                    break;
                case SensorTypes.Voltage:
                    pLinearAxis.MajorStep = 5;
                    pLinearAxis.AxisTitleDistance = (pLinearAxis.AxisTitleDistance * 5) - 2;
                    break;
                case SensorTypes.Fan:
                    pLinearAxis.MajorStep = 1000;
                    break;
                case SensorTypes.Clock:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the series for one sensor type from the first snapshot. A model that already has
        /// series is left alone, so this takes effect only once per panel.
        /// </summary>
        private void LoadData4PlotPanel(SensorTypes sensorType, DateTime currentDateTime, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            int nIndex = 0;
            double tempValue1 = 0.0;
            double tempValue2 = 0.0;

            if (null == pPlotPanel)
                return;

            if (pPlotPanel.Series.Count > 0)
                return;

            if (0 == pHwMonitoredDatas.Count)
                return;

            OxyColor lineSeriesColor;
            // Each reading of the requested type becomes its own series, titled with the reading's
            // title. Later updates find a series again by title and type, so when two readings
            // share both, neither of them gets updated.
            foreach (HardwareMonitoredData hwMonitorData in pHwMonitoredDatas)
            {
                if (hwMonitorData.Type == sensorType)
                {
                    // nIndex counts only matching readings, so the color sequence restarts at 0 in
                    // each panel.
                    m_refPlotPanelConfig.GetLineSeriesColor(nIndex, out lineSeriesColor);
                    nIndex++;

                    LineSeries targetLineSeries = new LineSeries();
                    targetLineSeries.StrokeThickness = 2;
                    targetLineSeries.MarkerSize = 3;
                    // With CanTrackerInterpolatePoints off, the tracker reports only sampled
                    // points, even though the line between them is drawn as a canonical spline.
                    targetLineSeries.CanTrackerInterpolatePoints = false;

                    targetLineSeries.Title = hwMonitorData.Title;
                    targetLineSeries.InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline;
                    targetLineSeries.Color = lineSeriesColor;
                    // Tag holds the sensor type; OxyPlotFind and the trim and unit methods read it
                    // back by casting.
                    targetLineSeries.Tag = hwMonitorData.Type;

                    switch (sensorType)
                    {
                        case SensorTypes.Voltage:
                            // Tracker placeholders: {0} is the series title, {2} the X value and
                            // {4} the Y value. Voltage shows four decimals, temperature two, and
                            // fan the raw value.
                            targetLineSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                            tempValue1 = hwMonitorData.Value;
                            break;
                        case SensorTypes.Temperature:
                            targetLineSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                            tempValue2 = hwMonitorData.Value;
                            // The reading is treated as Celsius; with Fahrenheit selected it goes
                            // through the converter.
                            if (CelsiusDegreeSelected)
                                tempValue1 = tempValue2;
                            else
                                tempValue1 = Norrano.Maths.UnitConverter.CelsiusToFahrenheit(tempValue2);
                            break;
                        case SensorTypes.Fan:
                            targetLineSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4}";
                            tempValue1 = hwMonitorData.Value;
                            break;
                        default:
                            break;
                    }

                    if (sensorType == SensorTypes.Temperature)
                    {
                        // The range check uses the raw reading, and an out-of-range temperature is
                        // plotted as 0, so every new series starts with exactly one point.
                        if (!TemperatureRangeInspection.IsOutOfRange(hwMonitorData.Value))
                            targetLineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), tempValue1));
                        else
                            targetLineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), 0));
                    }
                    else
                        targetLineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), tempValue1));

                    // Called for each matching reading with the same arguments, so repeated calls
                    // set the same bounds. Each call comes before its series is added to the
                    // model.
                    SetupTimeBoundary4PlotModle(currentDateTime, ViewMaximum, ViewActualMaximum, ref pPlotPanel);

                    pPlotPanel.Series.Add(targetLineSeries);
                }
            }
        }

        /// <summary>
        /// Appends the newest value of each reading that has a series in this panel. sensorType is
        /// not used for filtering, so readings of other types find no series, OxyPlotFind logs a
        /// warning for each, and they are skipped. Trimming runs after each matched reading, and
        /// the axis adjustments run once after all readings.
        /// </summary>
        private void UpdateSource4PlotPanel(SensorTypes sensorType, DateTime currentDateTime, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            ElementCollection<Series> targetSeries = null;
            int nIndex = 0;
            SensorTypes seriesSensorType = SensorTypes.Unknown;
            double value = 0;
            bool bNeedAction = false;

            if (null == pPlotPanel)
                return;

            if (null == pPlotPanel.Series || 0 == pPlotPanel.Series.Count)
                return;

            if (0 == pHwMonitoredDatas.Count)
                return;

            try
            {
                targetSeries = pPlotPanel.Series;
                // Readings are grouped by type, and the groups are visited in ascending enum
                // order.
                var q = pHwMonitoredDatas.GroupBy(m => m.Type).OrderBy(m => m.Key).ToList();
                foreach (var item in q)
                {
                    // stop at SensorTypes.Clock
                    var x = item.ToList();
                    foreach (var z in x)
                    {
                        // Each group holds one type, so this break skips only the Clock group; the
                        // other groups still run.
                        if (SensorTypes.Clock == z.Type)
                            break;

                        nIndex = 0;
                        nIndex = OxyPlotFind.IndexOf(ref targetSeries, z.Title, z.Type);
                        if (-1 != nIndex)
                        {
                            LineSeries lineSeries = pPlotPanel.Series[nIndex] as LineSeries;
                            if (null != lineSeries)
                            {
                                bNeedAction = false;
                                seriesSensorType = (SensorTypes)lineSeries.Tag;

                                if (SensorTypes.Temperature == seriesSensorType)
                                {
                                    // An out-of-range temperature becomes 0, but only on a series
                                    // that already has points; an empty series gets no point this
                                    // tick.
                                    if (TemperatureRangeInspection.IsOutOfRange(z.Value))
                                    {
                                        //hard code for a certain case.
                                        if (lineSeries.Points.Count > 0)
                                        {
                                            value = 0;
                                            bNeedAction = true;
                                        }
                                    }
                                    else
                                    {
                                        // The same Celsius-or-Fahrenheit choice as in
                                        // LoadData4PlotPanel, so new points match the unit of the
                                        // converted history.
                                        if (CelsiusDegreeSelected)
                                            value = z.Value;
                                        else
                                            value = (Norrano.Maths.UnitConverter.CelsiusToFahrenheit(z.Value));

                                        bNeedAction = true;
                                    }
                                }
                                else
                                {
                                    value = z.Value;
                                    bNeedAction = true;
                                }

                                if (bNeedAction)
                                    lineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), value));

                                // Trims the whole model, not just this series, and repeats for
                                // every matched reading. Because removal waits for a batch of
                                // stale points, most calls only count.
                                TrimPoints4PlotPanel(currentDateTime, BufferMaximum, ref pPlotPanel);
                            }
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                Console.WriteLine(exc);
                // Rethrown to the tick handler, which logs it again and skips the remaining panel
                // updates and the redraw for that tick.
                throw;
            }

            // ViewMaximum (300) is converted to an int and passed as the viewport to both axis
            // adjustments.
            TrimRange4XAxis(Convert.ToInt32(ViewMaximum), ref pPlotPanel);
            TrimRange4YAxis(currentDateTime, Convert.ToInt32(ViewMaximum), ref pPlotPanel);
        }

        private void UpdateSource4PlotPanelOrg(SensorTypes sensorType, DateTime currentDateTime, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            double value = 0;

            if (null == pPlotPanel)
                return;

            if (0 == pPlotPanel.Series.Count)
                return;

            if (0 == pHwMonitoredDatas.Count)
                return;

            foreach (HardwareMonitoredData hwMonitorData in pHwMonitoredDatas)
            {
                if (hwMonitorData.Type == sensorType)
                {
                    LineSeries targetLineSeries = (pPlotPanel.Series[(int)hwMonitorData.DeviceUUID] as LineSeries);

                    if (null != targetLineSeries)
                    {
                        if (sensorType == SensorTypes.Temperature)
                        {
                            value = 0;
                            if (CelsiusDegreeSelected)
                                value = hwMonitorData.Value;
                            else
                                value = (Norrano.Maths.UnitConverter.CelsiusToFahrenheit(hwMonitorData.Value));

                            targetLineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), value));
                            TrimPoints4PlotPanel(currentDateTime,BufferMaximum, ref pPlotPanel);
                        }
                        else
                        {
                            targetLineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), hwMonitorData.Value));
                            TrimPoints4PlotPanel(currentDateTime, BufferMaximum, ref pPlotPanel);
                        }
                    }
                }
            }

            TrimRange4XAxis(Convert.ToInt32(ViewMaximum), ref pPlotPanel);
            TrimRange4YAxis(currentDateTime, Convert.ToInt32(ViewMaximum), ref pPlotPanel);
        }

        /// <summary>
        /// Current X-axis adjustment, which forwards to the Ex2 variant.
        /// </summary>
        private void TrimRange4XAxis(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            TrimRange4XAxisEx2(newMaximumViewPort, ref pPlotPanel);
        }

        private void TrimRange4XAxisEx1(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            LineSeries targetlineSeries = null;
            OxyPlot.Axes.Axis targetAxis = null;
            DataPoint lastDataPoint;
            int nIndex = 0;

            if (null == pPlotPanel)
                return;

            targetlineSeries = (pPlotPanel.Series[0]) as LineSeries;
            if (null == targetlineSeries)
                return;

            lastDataPoint = targetlineSeries.Points[targetlineSeries.Points.Count - 1];
            nIndex = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotPanel);
            targetAxis = pPlotPanel.Axes[nIndex];
            if (null == targetAxis)
                return;

            if (lastDataPoint.X >= targetAxis.ActualMaximum)
            {
                double newMinimumDouble = 0.0;
                double newMaximumDouble = 0.0;
                DateTime lastDateTime = OxyPlot.Axes.DateTimeAxis.ToDateTime(lastDataPoint.X);

                newMaximumDouble = OxyPlot.Axes.DateTimeAxis.ToDouble(lastDateTime + (TimeSpan.FromSeconds(5)));
                newMinimumDouble = OxyPlot.Axes.DateTimeAxis.ToDouble(lastDateTime - (TimeSpan.FromMinutes(newMaximumViewPort)));
                targetAxis.Zoom(newMinimumDouble, newMaximumDouble);
            }
        }

        /// <summary>
        /// When the newest point of the first series reaches or passes the axis' visible maximum,
        /// the axis is panned by that overshoot and the model is redrawn.
        /// </summary>
        private void TrimRange4XAxisEx2(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            LineSeries targetlineSeries = null;
            OxyPlot.Axes.Axis targetAxis = null;
            DataPoint lastDataPoint;
            int nIndex = 0;

            if (null == pPlotPanel)
                return;

            targetlineSeries = (pPlotPanel.Series[0]) as LineSeries;
            if (null == targetlineSeries)
                return;

            lastDataPoint = targetlineSeries.Points[targetlineSeries.Points.Count - 1];
            nIndex = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotPanel);
            targetAxis = pPlotPanel.Axes[nIndex];
            if (null == targetAxis)
                return;

            if (lastDataPoint.X >= targetAxis.ActualMaximum)
            {
                double currentMaximum = targetAxis.ActualMaximum;
                // Pan takes a distance in screen units, so the overshoot in data units is
                // multiplied by Scale. X values are in days, so a 6 s overshoot is 6 / 86400 ≈
                // 0.0000694 before scaling.
                double diffMinutesOfCurrentMaximum = (lastDataPoint.X - currentMaximum)*targetAxis.Scale;

                targetAxis.Pan(-diffMinutesOfCurrentMaximum);

                pPlotPanel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Current Y-axis adjustment, which forwards to the Ex3 variant.
        /// </summary>
        private void TrimRange4YAxis(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            TrimRange4YAxisEx3(currentDateTime, newMaximumViewPort, ref pPlotPanel);
        }

        private void TrimRange4YAxisEx1(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int nIndex = 0;
            SensorTypes targetSensorType = SensorTypes.Unknown;
            OxyPlot.Axes.Axis targetAxis;

            if (null == pPlotPanel)
                return;

            double newMinimumValue = 0, newMaximumValue = 0;
            DateTime backDateTime = currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);
            foreach (LineSeries targetlineSeries in pPlotPanel.Series)
            {

                targetSensorType = ((SensorTypes)(targetlineSeries.Tag));

                nIndex = OxyPlotFind.IndexOfAxes(targetSensorType, false, ref pPlotPanel);
                if (nIndex != -1)
                {
                    targetAxis = pPlotPanel.Axes[nIndex];
                    if (null != targetAxis)
                    {
                        if (0 == targetlineSeries.Points.Count)
                            continue;

                        for (int i = targetlineSeries.Points.Count - 1; i >= 0; i--)
                        {
                            DataPoint lastDataPoint = targetlineSeries.Points[i];
                            DateTime referenceTime = OxyPlot.Axes.DateTimeAxis.ToDateTime(lastDataPoint.X);

                            if (referenceTime < backDateTime)
                            {
                                referenceTime = DateTime.Now;
                                break;
                            }

                            if (lastDataPoint.Y > targetAxis.ActualMaximum)
                            {
                                newMinimumValue = targetAxis.ActualMinimum;
                                newMaximumValue = Math.Ceiling(lastDataPoint.Y / 10) * 10;
                                targetAxis.Zoom(newMinimumValue, newMaximumValue);
                            }
                            else if (lastDataPoint.Y < targetAxis.ActualMinimum)
                            {
                                if (lastDataPoint.Y > 0)
                                {
                                    if (targetAxis.ActualMinimum > 0)
                                        newMinimumValue = 0;
                                }
                                else
                                {
                                    newMinimumValue = lastDataPoint.Y * -1;
                                    newMinimumValue = Math.Ceiling(newMinimumValue / 10);
                                    newMinimumValue = newMinimumValue * 10;
                                    newMinimumValue = newMinimumValue * -1;
                                }

                                newMaximumValue = targetAxis.ActualMaximum;
                                targetAxis.Zoom(newMinimumValue, newMaximumValue);
                            }
                        }
                    }
                }
            }
        }

        private void TrimRange4YAxisEx2(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int nIndex = 0;
            SensorTypes targetSensorType = SensorTypes.Unknown;
            OxyPlot.Axes.Axis targetAxis;

            if (null == pPlotPanel)
                return;

            double currentMaxnimum;
            double currentMinimum;
            double diffMinutes = 0;
            
            DateTime backDateTime = currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);
            foreach (LineSeries targetlineSeries in pPlotPanel.Series)
            {

                targetSensorType = ((SensorTypes)(targetlineSeries.Tag));

                nIndex = OxyPlotFind.IndexOfAxes(targetSensorType, false, ref pPlotPanel);
                if (nIndex != -1)
                {
                    targetAxis = pPlotPanel.Axes[nIndex];
                    if (null != targetAxis)
                    {
                        if (0 == targetlineSeries.Points.Count)
                            continue;

                        for (int i = targetlineSeries.Points.Count - 1; i >= 0; i--)
                        {
                            DataPoint lastDataPoint = targetlineSeries.Points[i];
                            DateTime referenceTime = OxyPlot.Axes.DateTimeAxis.ToDateTime(lastDataPoint.X);

                            if (referenceTime < backDateTime)
                            {
                                referenceTime = DateTime.Now;
                                break;
                            }

                            if (lastDataPoint.Y > targetAxis.ActualMaximum)
                            {
                                currentMaxnimum = targetAxis.ActualMaximum;
                                diffMinutes = (lastDataPoint.Y - currentMaxnimum) * targetAxis.Scale;
                                targetAxis.Pan(-diffMinutes);
                                pPlotPanel.InvalidatePlot(true);
                            }
                            else if (lastDataPoint.Y < targetAxis.ActualMinimum)
                            {
                                currentMinimum = targetAxis.ActualMinimum;
                                diffMinutes = (lastDataPoint.Y - currentMinimum) * targetAxis.Scale;
                                targetAxis.Pan(-diffMinutes);
                                pPlotPanel.InvalidatePlot(true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each series, only the newest point is checked. When that point lies at or above the
        /// axis' actual maximum, or below its actual minimum, the axis returned by
        /// OxyPlotFind.IndexOfAxes for the series' tag is panned by the overshoot, converted to
        /// screen units through Scale.
        /// </summary>
        private void TrimRange4YAxisEx3(DateTime currentDateTime, int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int seriesIndex = 0;
            SensorTypes seriesSensorType = SensorTypes.Unknown;

            if (null == pPlotPanel)
                return;

            DateTime backwardDateTime = currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);
            foreach (LineSeries lineSeries in pPlotPanel.Series)
            {
                seriesSensorType = ((SensorTypes)(lineSeries.Tag));

                seriesIndex = OxyPlotFind.IndexOfAxes(seriesSensorType, false, ref pPlotPanel);
                if (seriesIndex != -1)
                {
                    Axis yAxis = pPlotPanel.Axes[seriesIndex];

                    if (null != yAxis)
                    {
                        // Hidden series and empty series never move the axis.
                        if (false == lineSeries.IsVisible || 0 == lineSeries.Points.Count)
                            continue;


                        DataPoint lastDataPoint = lineSeries.Points[lineSeries.Points.Count - 1];
                        // Axis.Pan does nothing while IsPanEnabled is false, so panning is switched on only
                        // for these calls and then restored.
                        var bYPanEnabled = yAxis.IsPanEnabled;
                        yAxis.IsPanEnabled = true;
                        // Uses >=, so a point exactly at the top edge also pans. Example: maximum
                        // 100 and newest value 104 give an overshoot of 4 data units, times Scale.
                        if (lastDataPoint.Y >= yAxis.ActualMaximum)
                        {
                            double currentMaximum = yAxis.ActualMaximum;
                            double diffMinutes1 = (lastDataPoint.Y - currentMaximum) * yAxis.Scale;
                            yAxis.Pan(-diffMinutes1);
                            pPlotPanel.InvalidatePlot(true);
                        }
                        else if (lastDataPoint.Y < yAxis.ActualMinimum)
                        {
                            double currentMinimum = yAxis.ActualMinimum;
                            double diffMinutes2 = (lastDataPoint.Y - currentMinimum) * yAxis.Scale;
                            yAxis.Pan(-diffMinutes2);
                            pPlotPanel.InvalidatePlot(true);
                        }
                        // Restores the previous pan setting whether or not a pan happened.
                        yAxis.IsPanEnabled = bYPanEnabled;
                    }
                }
            }
        }

        private void TrimRange4YAxisOrg(ref PlotModel pPlotPanel)
        {
            int nIndex = 0;
            SensorTypes targetSensorType = SensorTypes.Unknown;
            OxyPlot.Axes.Axis targetAxis;

            double newMinimumValue = 0, newMaximumValue = 0;
            foreach (LineSeries targetlineSeries in pPlotPanel.Series)
            {

                targetSensorType = ((SensorTypes)(targetlineSeries.Tag));

                nIndex = OxyPlotFind.IndexOfAxes(targetSensorType, false, ref pPlotPanel);
                if (nIndex != -1)
                {
                    targetAxis = pPlotPanel.Axes[nIndex];
                    if (null != targetAxis)
                    {
                        foreach (DataPoint lastDataPoint in targetlineSeries.Points)
                        {
                            if (lastDataPoint.Y > targetAxis.ActualMaximum)
                            {
                                newMinimumValue = Math.Ceiling(lastDataPoint.Y / 10) * 10;
                                targetAxis.Zoom(targetAxis.ActualMinimum, newMinimumValue);
                            }
                            else if (lastDataPoint.Y < targetAxis.ActualMinimum)
                            {
                                newMinimumValue = 0;
                                if (lastDataPoint.Y > 0)
                                {
                                    newMinimumValue = Math.Ceiling(lastDataPoint.Y / 10) * 10;
                                }
                                else
                                {
                                    newMinimumValue = lastDataPoint.Y * -1;
                                    newMinimumValue = Math.Ceiling(newMinimumValue / 10);
                                    newMinimumValue = newMinimumValue * 10;
                                    newMinimumValue = newMinimumValue * -1;
                                }
                                newMaximumValue = targetAxis.ActualMaximum;
                                targetAxis.Zoom(newMinimumValue, newMaximumValue);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Supplies the chart text for each sensor type. Every out parameter starts empty, so
        /// unknown types get blank titles, and the X axis is always labeled Time with an HH:mm:ss
        /// format.
        /// </summary>
        private void RetrieveDisplayString(SensorTypes sensorType, out string pLegendTitle, out string pXAxisTitle, out string pXAxisStringFormat, out string pYAxisTitle, out string pYAxisUnit, out string pYAxisStringFormat)
        {
            pLegendTitle = string.Empty;
            pXAxisTitle = string.Empty;
            pYAxisUnit = string.Empty;
            pXAxisStringFormat = string.Empty;
            pYAxisTitle = string.Empty;
            pYAxisStringFormat = string.Empty;

            pXAxisTitle = "Time";
            pXAxisStringFormat = "HH:mm:ss";

            // Fan and temperature legend titles are left-aligned and padded to 24 and 16
            // characters. OxyPlotFind.IndexOfAxes matches a vertical axis by comparing its Title
            // with sensorType.ToString().
            switch (sensorType)
            {
                case SensorTypes.Fan:
                    pLegendTitle = string.Format("{0,-24}", sensorType.ToString());
                    pYAxisTitle = "Fan";
                    pYAxisUnit = "RPM";
                    pYAxisStringFormat = string.Empty;
                    break;
                case SensorTypes.Temperature:
                    pLegendTitle = string.Format("{0,-16}", sensorType.ToString());
                    pYAxisTitle = "Temperature";
                    // The unit is read when the model is built; later changes are applied by
                    // ChangeTemperatureUnit4PlotModel.
                    pYAxisUnit = CelsiusDegreeSelected ? "℃" : "℉";
                    pYAxisStringFormat = string.Empty;
                    break;
                case SensorTypes.Voltage:
                    pLegendTitle = sensorType.ToString();
                    pYAxisTitle = "Voltage";
                    pYAxisUnit = "V";
                    pYAxisStringFormat = string.Empty;
                    break;
                case SensorTypes.Clock:
                    pLegendTitle = sensorType.ToString();
                    pYAxisTitle = "Clock";
                    pYAxisUnit = "MHz";
                    pYAxisStringFormat = string.Empty;
                    break;
                default:
                    break;
            }
        }

        private OxyColor ToOxyColor(Brush targetBrush)
        {
            OxyColor targetOxyColor = OxyColors.Undefined;

            if (null == targetBrush)
                return targetOxyColor;

            SolidColorBrush refSolidColorBrush = targetBrush as SolidColorBrush;
            System.Windows.Media.Color refColor = refSolidColorBrush.Color;

            targetOxyColor = OxyColor.FromArgb(
                   Convert.ToByte(refColor.A),
                   Convert.ToByte(refSolidColorBrush.Color.R),
                   Convert.ToByte(refSolidColorBrush.Color.G),
                   Convert.ToByte(refSolidColorBrush.Color.B));

            return targetOxyColor;
        }

        private void ChangeColor4PlotPanel(ref PlotModel pPlotPanel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor majorGridlineColor, OxyColor minorGridlineColor)
        {
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            // X axis
            pPlotPanel.Axes[VAL_AXES_INDEX_TIMELINE].MajorGridlineColor = majorGridlineColor;
            pPlotPanel.Axes[VAL_AXES_INDEX_TIMELINE].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[VAL_AXES_INDEX_TIMELINE].TextColor = textForeground;

            // Y axis
            pPlotPanel.Axes[VAL_AXES_INDEX_VALUE].MajorGridlineColor = minorGridlineColor;
            pPlotPanel.Axes[VAL_AXES_INDEX_VALUE].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[VAL_AXES_INDEX_VALUE].TextColor = textForeground;
        }

        /// <summary>
        /// Recolors an existing model in place. It expects the X axis at index 0 and the Y axis at
        /// index 1, which OnAccentColorChanged ensures by requiring exactly two axes.
        /// </summary>
        private void ChangeColor4PlotPanel(ref PlotModel pPlotPanel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor, OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor)
        {
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            // X axis
            pPlotPanel.Axes[VAL_AXES_INDEX_TIMELINE].MajorGridlineColor = xMajorGridlineColor;
            pPlotPanel.Axes[VAL_AXES_INDEX_TIMELINE].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[VAL_AXES_INDEX_TIMELINE].TextColor = textForeground;

            // Y axis
            pPlotPanel.Axes[VAL_AXES_INDEX_VALUE].MajorGridlineColor = yMajorGridlineColor;
            pPlotPanel.Axes[VAL_AXES_INDEX_VALUE].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[VAL_AXES_INDEX_VALUE].TextColor = textForeground;
        }

        /// <summary>
        /// Switches the temperature chart to the new unit. It pauses scanning, sets the unit label
        /// and a fixed range, converts every stored point, redraws, and resumes only if scanning
        /// was on before. The range is 0–100 in Celsius or 32–212 in Fahrenheit, the freezing and
        /// boiling points of water.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModel(bool bCelciusDegree)
        {
            double value = 0;
            SensorTypes targetSensorType = SensorTypes.Unknown;

            if (null == m_temperaturePlotModel)
                return;

            if (m_temperaturePlotModel.Axes.Count < 2)
                return;

            // Recorded before stopping, so a chart that was idle stays idle.
            bool bWasRunning = CheckHardwareMonitorTimerRunning();

            // stop scanning
            StopHardwareMonitorTimer();

            // CelsiusDegreeSelected already holds the new value here, because the change callback
            // runs after the property is set, so it agrees with bCelciusDegree.
            m_temperaturePlotModel.Axes[1].Unit = CelsiusDegreeSelected ? "℃" : "℉";
            if (CelsiusDegreeSelected)
            {
                m_temperaturePlotModel.Axes[1].Minimum = 0;
                m_temperaturePlotModel.Axes[1].Maximum = 100;
            }
            else
            {
                m_temperaturePlotModel.Axes[1].Minimum = 32;
                m_temperaturePlotModel.Axes[1].Maximum = 212;
            }

            m_temperaturePlotModel.InvalidatePlot(true);

            // Each point is replaced with one that keeps its X value and takes a Y value from the
            // converter for the new unit. A 0 plotted for an out-of-range reading is converted
            // like any other value.
            foreach (LineSeries targetlineSeries in m_temperaturePlotModel.Series)
            {
                targetSensorType = ((SensorTypes)(targetlineSeries.Tag));
                if (targetSensorType == SensorTypes.Temperature)
                {
                    for (int i = 0; i < targetlineSeries.Points.Count; i++)
                    {
                        DataPoint oldPoint = targetlineSeries.Points[i];

                        if (oldPoint.Y != Double.NaN)
                        {
                            if (bCelciusDegree)
                            {
                                DataPoint point = targetlineSeries.Points[i];
                                value = (Norrano.Maths.UnitConverter.FahrenheitToCelsius(point.Y));
                            }
                            else
                            {
                                DataPoint point = targetlineSeries.Points[i];
                                value = (Norrano.Maths.UnitConverter.CelsiusToFahrenheit(point.Y));
                            }

                        }
                        else
                        {
                            value = Double.NaN;
                        }
                        targetlineSeries.Points[i] = new DataPoint(targetlineSeries.Points[i].X, value);
                    }
                }
            }

            m_temperaturePlotModel.InvalidatePlot(true);

            // restart scanning
            if (bWasRunning)
                StartHardwareMonitorTimer();
        }

        private void ChangeTemperatureUnit4PlotModelEx(bool bCelciusDegree)
        {
            double value = 0;
            SensorTypes targetSensorType = SensorTypes.Unknown;

            if (null == m_temperaturePlotModel)
                return;

            if (m_temperaturePlotModel.Axes.Count < 2)
                return;

            double nMinimum = 0;
            double nMaximum = 0;

            // stop scanning
            StopHardwareMonitorTimer();

            m_temperaturePlotModel.Axes[1].Unit = CelsiusDegreeSelected ? "℃" : "℉";
            if (CelsiusDegreeSelected)
            {
                m_temperaturePlotModel.Axes[1].Minimum = -200;
                m_temperaturePlotModel.Axes[1].Maximum = 200;
                nMinimum = 0;
                nMaximum = 40;
            }
            else
            {
                m_temperaturePlotModel.Axes[1].Minimum = -328;
                m_temperaturePlotModel.Axes[1].Maximum = 392;
                nMinimum = 32;
                nMaximum = 140;
            }

            m_temperaturePlotModel.Axes[1].AbsoluteMinimum = nMinimum;
            m_temperaturePlotModel.Axes[1].AbsoluteMaximum = nMaximum;
            m_temperaturePlotModel.InvalidatePlot(true);

            foreach (LineSeries targetlineSeries in m_temperaturePlotModel.Series)
            {
                targetSensorType = ((SensorTypes)(targetlineSeries.Tag));
                if (targetSensorType == SensorTypes.Temperature)
                {
                    for (int i = 0; i < targetlineSeries.Points.Count; i++)
                    {
                        DataPoint oldPoint = targetlineSeries.Points[i];

                        if (oldPoint.Y != Double.NaN)
                        {
                            if (bCelciusDegree)
                            {
                                DataPoint point = targetlineSeries.Points[i];
                                value = (Norrano.Maths.UnitConverter.FahrenheitToCelsius(point.Y));
                            }
                            else
                            {
                                DataPoint point = targetlineSeries.Points[i];
                                value = (Norrano.Maths.UnitConverter.CelsiusToFahrenheit(point.Y));
                            }

                        }
                        else
                        {
                            value = Double.NaN;
                        }
                        targetlineSeries.Points[i] = new DataPoint(targetlineSeries.Points[i].X, value);
                    }
                }
            }

            m_temperaturePlotModel.InvalidatePlot(true);

            // restart scanning
            StartHardwareMonitorTimer();
        }        
        #endregion Private Member
    }
}
