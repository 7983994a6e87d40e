/*
 * Samples hardware sensor readings on a dispatcher timer and plots them as moving lines in three
 * OxyPlot models, one each for voltage, temperature and fan speed. Construction hooks power and
 * shutdown events, creates the monitor manager and helpers, then gives each model a time axis at
 * index 0 and a value axis at index 1. The first Start loads one series per sensor. Each tick
 * appends a point per series, trims old points in batches and pans both axes to follow the newest
 * values. Suspend pauses sampling and resume rebuilds the manager after a delay, while colour,
 * interval and unit changes arrive through dependency property callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;

using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.EnvironmentControl.HardwareMonitor;
using Norrano.EnvironmentControl.HardwareMonitor.SystemAlert;
using Norrano.EnvironmentControl.Preferences;
using Norrano.EasyTune.UserControls.Utilities;
using Norrano.Maths;
using OxyPlotFind = Norrano.OxyPlotControls.Data.OxyPlotFind;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using System.Timers;
using System.Threading;

namespace Norrano.EasyTune.UserControls.HardwareMonitor
{
    public partial class HardwareMonitorPanel : UserControl, IDisposable
    {

        #region const variables
        private const string STR_MESSAGEBOX_TITLE = "SIV";
        private const string STR_MESSAGEBOX_TITLE2 = "System Information Viewer";

        private const int VAL_DISABLE_HARDWARE_MONITOR = 0; //0 sec
        /// <summary>
        /// Default for the ScanInterval dependency property, in seconds. InitObjects overwrites it
        /// with the cycle detection time read from SystemAlertDataConfigManagerEx, so this default
        /// only holds until construction finishes.
        /// </summary>
        private const int VAL_SCANINTERVAL_DEFAULT = 3; //3 sec

        /// <summary>
        /// Axis order fixed by SetupPlotPanel, which adds the DateTimeAxis first and the LinearAxis
        /// second. ChangeTemperatureUnit4PlotModel reaches the value axis with
        /// VAL_AXES_INDEX_VALUE. TrimRange4XAxisEx1 and Ex2 use VAL_AXES_INDEX_TIMELINE as the
        /// index of the first series, which is also 0.
        /// </summary>
        private const int VAL_AXES_INDEX_TIMELINE = 0; //x's index
        private const int VAL_AXES_INDEX_VALUE = 1; //y's index

        /// <summary>
        /// Delay in milliseconds given to the System.Timers.Timer in StartResumeTimer; the monitor
        /// manager is rebuilt only after it elapses following a resume from sleep.
        /// </summary>
        private const int VAL_POWER_RESUME_WAIT_TIME = 16000; //16 seconds
        #endregion

        #region variables

        /// <summary>
        /// Source of sensor readings for the first load and for every tick. It is either supplied
        /// to the constructor or created here for the IP source, and after each power resume it is
        /// replaced by a new self-created instance.
        /// </summary>
        private HardwareMonitorControl m_hardwareMonitorMgr = null;
        /// <summary>
        /// Only read once per InitObjects call, to obtain the cycle detection time that becomes
        /// ScanInterval.
        /// </summary>
        private SystemAlertDataConfigManagerEx m_systemAlertDataConfigMgr = null;
        /// <summary>
        /// Holds the temperature-unit preference. Its TemperatureUnitChanged event feeds
        /// CelsiusDegreeSelected, and Dispose disposes it.
        /// </summary>
        private AppPreferences m_preferencesMgr = null;
        /// <summary>
        /// A DispatcherTimer ticks on the UI dispatcher thread, so HwMonitorDispatcherTimer_Tick
        /// can change the plot models and views directly. It is created once in InitObjects and the
        /// field is never cleared, so a resume keeps the same timer and its Tick subscription.
        /// </summary>
        private DispatcherTimer m_hwMonitorDispatcherTimer = null;
        /// <summary>
        /// One-shot delay after a resume. StartResumeTimer creates it lazily, and StopResumeTimer
        /// disposes it and sets the field back to null.
        /// </summary>
        private System.Timers.Timer m_resumeTimer = null;
        /// <summary>
        /// Lock object that HwMonitorDispatcherTimer_Tick holds for its whole sampling pass.
        /// InitObjects creates it after the dispatcher timer.
        /// </summary>
        private object m_hwMonitorDispatcherTimerLock = null;

        /// <summary>
        /// Hands out the per-index line colours used when LoadData4PlotPanel creates series.
        /// </summary>
        private OxyPlotPanelConfig m_refPlotPanelConfig = null;
        /// <summary>
        /// The three models are created in InitPlotPanels and assigned to the matching plot views.
        /// They are passed by ref to the helpers, none of which replace a model that already
        /// exists.
        /// </summary>
        private PlotModel m_voltagePlotModel = null;
        private PlotModel m_temperaturePlotModel = null;
        private PlotModel m_fanSpeedPlotModel = null;

        #endregion

        #region dependency property registration
        /// <summary>
        /// Colour theme for legends, borders, gridlines and axis titles, defaulting to Blue.
        /// OnControlColorChanged recolours all three models on a change, but only once the models
        /// exist.
        /// </summary>
        public static readonly DependencyProperty ControlColorProperty =
            DependencyProperty.Register("ControlColor",
                                        typeof(UserControlColor),
                                        typeof(HardwareMonitorPanel),
                                        new UIPropertyMetadata(UserControlColor.Blue,
                                                                new PropertyChangedCallback(OnControlColorChanged)));

        /// <summary>
        /// Sampling period in seconds. OnScanIntervalChanged pushes a change to the timer only
        /// while it runs; otherwise the value is picked up by the next Start.
        /// </summary>
        public static readonly DependencyProperty ScanIntervalProperty =
            DependencyProperty.Register("ScanInterval",
                                        typeof(int),
                                        typeof(HardwareMonitorPanel),
                                        new UIPropertyMetadata(VAL_SCANINTERVAL_DEFAULT,
                                                                new PropertyChangedCallback(OnScanIntervalChanged)));

        /// <summary>
        /// Whether temperatures are stored and shown in Celsius. It defaults to true and
        /// InitObjects then overwrites it from the preferences. Each change converts every existing
        /// temperature point through OnCelsiusDegreeEnabledChanged, and the CLR wrapper for it is
        /// CelsiusDegreeSelected.
        /// </summary>
        public static readonly DependencyProperty CelsiusDegreeEnabledProperty =
            DependencyProperty.Register("CelsiusDegreeEnabled",
                                        typeof(bool),
                                        typeof(HardwareMonitorPanel),
                                        new UIPropertyMetadata(true,
                                                                new PropertyChangedCallback(OnCelsiusDegreeEnabledChanged)));
        #endregion

        #region constructor and distructor
        /// <summary>
        /// Parameterless form for XAML; passing null makes InitObjects create and initialise its
        /// own HardwareMonitorControl.
        /// </summary>
        public HardwareMonitorPanel()
            : this(null)
        {

        }

        /// <summary>
        /// Pass an existing manager to share it, or null to have one created for the IP source.
        /// Sampling does not begin until Start is called.
        /// </summary>
        public HardwareMonitorPanel(HardwareMonitorControl oHardwareMonitorManager)
        {
            InitializeComponent();

            InitDependencyProperties();

            // In the designer the constructor stops here, so no system events, timers, managers or
            // plot models are created there.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            IsDisposed = false;
            StartTime = StopTime = DateTime.Now;

            //5 Minutes x 60 seconds = 300 seconds
            ViewMaximum = 300;

            // With ViewMaximum at 300 seconds, the time axis spans 900 seconds and points are kept
            // 600 seconds before they can be trimmed. SetupTimeBoundary4PlotModle and
            // TrimPoints4PlotPanelEx2 read these values as seconds.
            ViewActualMaximum = ViewMaximum * 3;
            BufferMaximum = ViewMaximum * 2;

            // Hooks the static power-mode event and the dispatcher shutdown event; Dispose removes
            // both handlers again.
            InitEventObjects();
            

            // InitObjects must run before InitPlotPanels. It sets CelsiusDegreeSelected from the
            // preferences, and the callback for that change does nothing while the temperature
            // model is still null. SetupPlotPanel then reads the updated value for the temperature
            // unit and the axis minimum.
            InitObjects(oHardwareMonitorManager);
            InitPlotPanels();
        }
        #endregion

        #region public dependency property
        public UserControlColor ControlColor
        {
            get { return (UserControlColor)GetValue(ControlColorProperty); }
            set { SetValue(ControlColorProperty, value); }
        }

        public int ScanInterval
        {
            get { return (int)GetValue(ScanIntervalProperty); }
            set { SetValue(ScanIntervalProperty, value); }
        }

        public bool CelsiusDegreeSelected
        {
            get { return (bool)GetValue(CelsiusDegreeEnabledProperty); }
            set { SetValue(CelsiusDegreeEnabledProperty, value); }
        }
        #endregion

        #region public properties
        /// <summary>
        /// Set to the time of the first reading when sampling first starts. StopTime moves forward
        /// each time a running timer is stopped.
        /// </summary>
        public DateTime StartTime { get; protected set; }
        public DateTime StopTime { get; protected set; }
        /// <summary>
        /// Width in seconds of the visible time window that the time axis is zoomed to on the first
        /// load.
        /// </summary>
        public double ViewMaximum { get; protected set; }
        /// <summary>
        /// Full width in seconds of the time axis. It is also written as the gap between
        /// AbsoluteMinimum and AbsoluteMaximum, so panning cannot leave this range.
        /// </summary>
        public double ViewActualMaximum { get; protected set; }
        /// <summary>
        /// Age in seconds beyond which TrimPoints4PlotPanelEx2 counts a point as old.
        /// </summary>
        public double BufferMaximum { get; protected set; }
        public double TimeSpanViewMaximum { get; protected set; }
        /// <summary>
        /// Guards Dispose(bool) so the clean-up runs once, whether the caller or the dispatcher
        /// shutdown triggers it.
        /// </summary>
        public bool IsDisposed { get; protected set; }
        #endregion

        #region public methods
        /// <summary>
        /// Begins sampling, and the first call also loads the initial series. A call while the
        /// timer is already running returns without change.
        /// </summary>
        public void Start()
        {
            StartHardwareMonitorTimer();
        }

        /// <summary>
        /// Pauses sampling but keeps the plotted points. A later Start finds series already
        /// present, so it only restarts the timer and the same lines continue.
        /// </summary>
        public void Stop()
        {
            StopHardwareMonitorTimer();
        }

        /// <summary>
        /// Reports whether the dispatcher timer is enabled; false when the timer was never created.
        /// </summary>
        public bool IsRunning()
        {
            return CheckHardwareMonitorTimerRunning();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region protected methods (overrides)
        /// <summary>
        /// With disposing true, this disposes the preferences helper and stops sampling. It then
        /// removes the power-mode and dispatcher shutdown handlers and disposes any pending resume
        /// timer. With false, only IsDisposed is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (m_preferencesMgr != null)
                    {
                        m_preferencesMgr.Dispose();
                    }

                    StopHardwareMonitorTimer();

                    SystemEvents.PowerModeChanged -=
                                    new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
                    this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
                    StopResumeTimer();
                }
                IsDisposed = true;
            }
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Applies the legend text, legend colours and border colour to an existing model. The
        /// legend is laid out horizontally, outside the plot area, at the top right. Unlike
        /// SetupAxisX and SetupAxisY, this method does not create a missing object; a null
        /// reference throws ArgumentNullException.
        /// </summary>
        protected void SetupPlotModel(ref PlotModel pNewPlotPanel, 
                                        string legendTitle, 
                                        OxyColor legendTitleColor, 
                                        OxyColor legendTextColor, 
                                        OxyColor plotAreaBorderColor,
                                        bool bLegendVisible)
        {
            if (pNewPlotPanel == null)
            {
                throw new ArgumentNullException();
            }

            pNewPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            
            pNewPlotPanel.LegendTitle = legendTitle;
            pNewPlotPanel.LegendTitleColor = legendTitleColor;
            pNewPlotPanel.LegendTextColor = legendTextColor;

            //placement: the location of the legend, relative to the PlotArea. Outside or inside.
            //orientation: whether the legend items should be listed horizontally or vertically.

            pNewPlotPanel.LegendOrientation = LegendOrientation.Horizontal;
            pNewPlotPanel.LegendPlacement = LegendPlacement.Outside;
            pNewPlotPanel.LegendPosition = LegendPosition.RightTop;
            pNewPlotPanel.IsLegendVisible = bLegendVisible;
        }

        /// <summary>
        /// Configures the time axis at the bottom and creates it when the reference is null.
        /// IntervalLength 80 is the target spacing between labels in screen units, and ticks are
        /// hidden.
        /// </summary>
        protected void SetupAxisX(ref DateTimeAxis pNewDateTimeAxis,
                                    string xAxisStringFormat,
                                    OxyColor xMajorGridlineColor,
                                    OxyColor xMinorGridlineColor,
                                    OxyColor xTitleColor,
                                    OxyColor xTextColor,
                                    bool bZoomEnabled,
                                    bool bPanEnabled)
        {
            if (pNewDateTimeAxis == null)
            {
                pNewDateTimeAxis = new DateTimeAxis();
            }

            pNewDateTimeAxis.Position = AxisPosition.Bottom;
            pNewDateTimeAxis.StringFormat = xAxisStringFormat; //"HH:mm:ss";

            pNewDateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
            pNewDateTimeAxis.MajorGridlineColor = xMajorGridlineColor;

            pNewDateTimeAxis.IntervalLength = 80;
            pNewDateTimeAxis.TitleColor = xTitleColor;
            pNewDateTimeAxis.TextColor = xTextColor;
            // Minute intervals apply only until the first load, where SetupTimeBoundary4PlotModle
            // switches the axis to Auto.
            pNewDateTimeAxis.IntervalType = DateTimeIntervalType.Minutes;

            pNewDateTimeAxis.TickStyle = TickStyle.None;

            pNewDateTimeAxis.IsZoomEnabled = bZoomEnabled;
            pNewDateTimeAxis.IsPanEnabled = bPanEnabled;

            // StartPosition 1 and EndPosition 0 swap the ends of the axis on the plot area, which
            // reverses it so earlier times are drawn to the right of later ones.
            pNewDateTimeAxis.EndPosition = 0;
            pNewDateTimeAxis.StartPosition = 1;
        }

        /// <summary>
        /// Configures the value axis on the left with dashed major gridlines, a title and unit, and
        /// hidden ticks. It creates the axis when the reference is null.
        /// </summary>
        protected void SetupAxisY(ref LinearAxis pNewLinearAxis,
                                   OxyColor yMajorGridlineColor,
                                   OxyColor yMinorGridlineColor,
                                   string yTitle,
                                   string yUnit,
                                   OxyColor yTitleColor,
                                   OxyColor yTextColor,
                                   bool bZoomEnabled,
                                   bool bPanEnabled)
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

            // When the range is computed automatically, 20% of the data range is added as headroom
            // above the highest value.
            pNewLinearAxis.MaximumPadding = 0.2;
        }

        /// <summary>
        /// Entry point for point trimming; forwards to the batched version,
        /// TrimPoints4PlotPanelEx2.
        /// </summary>
        protected void TrimPoints4PlotPanel(DateTime currentDateTime, 
                                                double bufferMaximumDuration, 
                                                ref PlotModel pPlotModel)
        {
            TrimPoints4PlotPanelEx2(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// Older trimming strategy. In each series it finds the last point at or before
        /// currentDateTime minus bufferMaximumDuration seconds. If that point is at least the
        /// fourth, and the points up to it span the buffer length or more, all of them are removed
        /// and the time axis is realigned.
        /// </summary>
        protected void TrimPoints4PlotPanelEx1(DateTime currentDateTime,
                                                double bufferMaximumDuration,
                                                ref PlotModel pPlotModel)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            // With zero seconds, the cut-off time would equal currentDateTime and every point
            // would count as old; the method returns instead.
            if (bufferMaximumDuration == 0)
            {
                return;
            }

            try
            {
                DateTime trimBeginTime = (currentDateTime - TimeSpan.FromSeconds(bufferMaximumDuration));

                foreach (LineSeries lineSeries in pPlotModel.Series)
                {
                    if (lineSeries.Points.Count == 0)
                    {
                        continue;
                    }

                    int deleteItemCurrentItemIndex = -1;

                    foreach (DataPoint eachItem in lineSeries.Points)
                    {
                        // Points whose X is exactly 0 are passed over and never become the cut
                        // index.
                        if (eachItem.X == 0)
                        {
                            continue;
                        }

                        DateTime dateTimeTimeline = DateTimeAxis.ToDateTime(eachItem.X);

                        // Points are appended with the current time on each tick, so they are in
                        // time order and the first newer point ends the scan.
                        if (dateTimeTimeline > trimBeginTime)
                        {
                            break;
                        }

                        deleteItemCurrentItemIndex = lineSeries.Points.IndexOf(eachItem);
                    }
                    
                    bool bTrimRange = false;

                    // Example with a 600 second buffer and samples every 3 seconds from 10:00:00.
                    // At 10:20:00 the cut-off is 10:10:00, which is index 200, and the span from
                    // the first point is 600 seconds. That meets the limit, so indices 0 to 200
                    // (201 points) are removed.
                    if (deleteItemCurrentItemIndex > 2)
                    {

                        DataPoint firstItem = lineSeries.Points[0];
                        
                        DateTime firstItemTimeline = 
                            DateTimeAxis.ToDateTime(firstItem.X);

                        DateTime deleteItemCurrentItemTimeline =
                            DateTimeAxis.ToDateTime(lineSeries.Points[deleteItemCurrentItemIndex].X);

                        TimeSpan itemsDuration =
                            deleteItemCurrentItemTimeline - firstItemTimeline;

                        TimeSpan durationMaximum = 
                            TimeSpan.FromSeconds(bufferMaximumDuration);

                        if (itemsDuration >= durationMaximum)
                        {
                            bTrimRange = true;

                            // Removing from the cut index down to 0 keeps the remaining lower
                            // indices valid while the list shrinks.
                            for (int i = deleteItemCurrentItemIndex; i > -1; i--)
                            {
                                lineSeries.Points.RemoveAt(i);
                            }
                        }
                    }

                    // The time axis is realigned once for each series that was cut in this pass.
                    if (bTrimRange)
                    {
                        SetupTimeBoundary4PlotModle(currentDateTime,
                                                        bufferMaximumDuration,
                                                        ref pPlotModel);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Batched trimming. Points older than currentDateTime minus bufferMaximumDuration seconds
        /// are removed from a series only once at least trimThreshold of them have built up. Each
        /// removal realigns the time axis to the oldest remaining point.
        /// </summary>
        protected void TrimPoints4PlotPanelEx2(DateTime currentDateTime,
                                                double bufferMaximumDuration,
                                                ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;

            int dataPointItemsCount = 0;
            int trimItemsCount = 0;
            int trimThresholdReal = 0;

            int viewMaximum = 0;
            int trimThreshold = 0;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (bufferMaximumDuration == 0)
            {
                return;
            }

            // The threshold is half the number of samples in one visible window. With ViewMaximum
            // 300 and ScanInterval 3, 300 / 3 = 100, halved to 50. With ScanInterval 7, integer
            // division gives 42 and then 21.
            if (ViewMaximum > 0 && ScanInterval > 0)
            {
                viewMaximum = Convert.ToInt32(ViewMaximum);

                trimThreshold = (viewMaximum / ScanInterval) / 2;
            }

            // A zero ScanInterval or ViewMaximum, or a quotient that rounds down to 0 (for example
            // 300 / 700), falls back to 10 points.
            if (trimThreshold == 0)
            {
                //10 points.
                trimThreshold = 10;
            }

            try
            {
                // Example with BufferMaximum 600 and samples exactly 3 seconds apart from
                // 10:00:00. At 10:12:30 the cut-off is 10:02:30, and the 50 points from 10:00:00
                // to 10:02:27 are older than it. They are removed together, and the next batch of
                // 50 follows 150 seconds later.
                trimBeginTime = (currentDateTime - TimeSpan.FromSeconds(bufferMaximumDuration));

                foreach (LineSeries lineSeries in pPlotModel.Series)
                {
                    if (lineSeries.Points.Count == 0)
                    {
                        continue;
                    }

                    //Each series has different points count.

                    dataPointItemsCount = lineSeries.Points.Count();

                    var totalItems = lineSeries.Points;

                    var itemsOld = totalItems
                                        .Where(m =>
                                                     (DateTimeAxis.ToDateTime(m.X)
                                                                        < trimBeginTime));

                    trimItemsCount = itemsOld.Count();

                    if (trimItemsCount == 0)
                    {
                        continue;
                    }

                    trimThresholdReal = trimItemsCount;

                    // Fewer old points than the threshold leaves this series untouched in this
                    // pass; they are counted again on the next tick.
                    if (trimThresholdReal < trimThreshold)
                    {
                        continue;
                    }

                    // RemoveAll uses the same test as the count above, so exactly the counted
                    // points are removed.
                    lineSeries.Points
                                .RemoveAll(m =>
                                                (DateTimeAxis.ToDateTime(m.X)
                                                                < trimBeginTime));

                    if (dataPointItemsCount == lineSeries.Points.Count)
                    {
                        continue;
                    }

                    // Runs once per series that lost points. The new minimum always comes from the
                    // model's first series, whichever series was trimmed.
                    SetupTimeBoundary4PlotModle(currentDateTime,
                                                        bufferMaximumDuration,
                                                        ref pPlotModel);
                }
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Forwards to SetupTimeBoundary4PlotModleEx2, which rebases the time axis on the oldest
        /// point after a trim.
        /// </summary>
        protected void SetupTimeBoundary4PlotModle(DateTime currentDateTime,
                                            double bufferMaximumDuration,
                                            ref PlotModel pPlotModel)
        {
            SetupTimeBoundary4PlotModleEx2(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// Older variant that moves the time axis Maximum later by bufferMaximumDuration seconds
        /// and leaves Minimum unchanged. For example, a maximum of 10:15:00 with a 600 second
        /// buffer becomes 10:25:00.
        /// </summary>
        protected void SetupTimeBoundary4PlotModleEx1(DateTime currentDateTime, 
                                            double bufferMaximumDuration, 
                                            ref PlotModel pPlotModel)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Axes.Count == 0)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            try
            {
                int indexOfAxes = 0;

                // A negative result from OxyPlotFind.IndexOfAxes ends the method without changing
                // the axis.
                indexOfAxes = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

                if (indexOfAxes < 0)
                {
                    return;
                }

                DateTimeAxis dateTimeAxis = pPlotModel.Axes[indexOfAxes] as DateTimeAxis;

                if (dateTimeAxis == null)
                {
                    return;
                }

                DateTime dateTimeAxisMaximum = DateTimeAxis.ToDateTime(dateTimeAxis.Maximum);
                TimeSpan durationIncreased = TimeSpan.FromSeconds(bufferMaximumDuration);
                DateTime dateTimeAxisMaximumNew = dateTimeAxisMaximum + durationIncreased;

                dateTimeAxis.Maximum = DateTimeAxis.ToDouble(dateTimeAxisMaximumNew);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the time axis to start at the earliest X of the model's first series and run
        /// ViewActualMaximum seconds from there. It also pins AbsoluteMinimum and AbsoluteMaximum
        /// to the same values, so panning stays inside. Example: an oldest point at 10:02:30 with
        /// ViewActualMaximum 900 gives an axis from 10:02:30 to 10:17:30.
        /// </summary>
        protected void SetupTimeBoundary4PlotModleEx2(DateTime currentDateTime,
                                            double bufferMaximumDuration,
                                            ref PlotModel pPlotModel)
        {
            int indexOfAxes = 0;
            DateTimeAxis dateTimeAxis = null;

            LineSeries lineSeries = null;
            double dateTimeMinimum = 0;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Axes.Count == 0)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            try
            {
                indexOfAxes = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

                if (indexOfAxes < 0)
                {
                    return;
                }

                dateTimeAxis = pPlotModel.Axes[indexOfAxes] as DateTimeAxis;

                if (dateTimeAxis == null)
                {
                    return;
                }

                lineSeries = pPlotModel.Series[0] as LineSeries;

                if (lineSeries == null)
                {
                    return;
                }

                if (lineSeries.Points.Count == 0)
                {
                    return;
                }

                // Takes the minimum over all X values rather than the first point, so the result
                // does not depend on point order.
                dateTimeMinimum = lineSeries.Points.Min(e => e.X);
                DateTime dateTimeAxisMinimum = DateTimeAxis.ToDateTime(dateTimeMinimum);

                DateTime dateTimeAxisMinNew = dateTimeAxisMinimum;

                DateTime dateTimeAxisMaxNew =
                                dateTimeAxisMinimum + TimeSpan.FromSeconds(ViewActualMaximum);

                dateTimeAxis.Minimum = DateTimeAxis.ToDouble(dateTimeAxisMinNew);
                dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;

               
                dateTimeAxis.Maximum = DateTimeAxis.ToDouble(dateTimeAxisMaxNew);
                dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Used on the first load. It anchors the time axis at startTime, fixes its full and
        /// absolute range to viewActualMaximumDuration seconds, and zooms the visible part to the
        /// first viewMaximumDuration seconds. Example: startTime 10:00:00 with 300 and 900 gives
        /// limits of 10:00:00 to 10:15:00, with 10:00:00 to 10:05:00 on screen.
        /// </summary>
        protected void SetupTimeBoundary4PlotModle(DateTime startTime,
                                                    double viewMaximumDuration,
                                                    double viewActualMaximumDuration,
                                                    ref PlotModel pPlotModel)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (viewMaximumDuration == 0)
            {
                return;
            }

            if (viewActualMaximumDuration == 0)
            {
                return;
            }

            int indexOfAxes = 0;
            DateTimeAxis dateTimeAxis = null;

            indexOfAxes = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

            if (indexOfAxes == -1)
            {
                return;
            }

            dateTimeAxis = pPlotModel.Axes[indexOfAxes] as DateTimeAxis;

            if (dateTimeAxis == null)
            {
                return;
            }

            // Auto lets OxyPlot choose the label interval from the range, replacing the Minutes
            // setting from SetupAxisX.
            dateTimeAxis.IntervalType = DateTimeIntervalType.Auto;

            DateTime dateTimeAxisMinNew = startTime;
            dateTimeAxis.Minimum = DateTimeAxis.ToDouble(dateTimeAxisMinNew);
            dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;

            TimeSpan actualMaximum = TimeSpan.FromSeconds(viewActualMaximumDuration);
            DateTime dateTimeAxisMaxNew = (dateTimeAxisMinNew + actualMaximum);

            dateTimeAxis.Maximum = DateTimeAxis.ToDouble(dateTimeAxisMaxNew);
            dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;

            // The axis is built with zoom off, and Axis.Zoom has no effect while IsZoomEnabled is
            // false. Zooming is therefore switched on for this one call and switched off again, so
            // mouse zooming on the time axis stays disabled.
            dateTimeAxis.IsZoomEnabled = true;

            TimeSpan viewMaximum = TimeSpan.FromSeconds(viewMaximumDuration);
            DateTime zoomEndTime = (dateTimeAxisMinNew + viewMaximum);

            dateTimeAxis.Zoom(DateTimeAxis.ToDouble(dateTimeAxisMinNew),
                                DateTimeAxis.ToDouble(zoomEndTime));
            
            dateTimeAxis.IsZoomEnabled = false;
        }

        /// <summary>
        /// Maps a theme to plot colours. The text colour is the same light grey for every theme.
        /// Legend title, axis titles and border use the theme's bright colour. The x gridlines use
        /// a darker shade at full opacity, and the y gridlines use that shade at alpha 90 of 255.
        /// Any value not listed, Unknown included, gets the Blue set.
        /// </summary>
        protected void RetrieveDisplayColor(UserControlColor controlColor,
                                            out OxyColor pLegendTitleForeground,
                                            out OxyColor pTextForeground,
                                            out OxyColor pAxisTitleForeground,
                                            out OxyColor pPlotAreaBorderColor,
                                            out OxyColor pxMajorGridlineColor,
                                            out OxyColor pxMinorGridlineColor,
                                            out OxyColor pyMajorGridlineColor,
                                            out OxyColor pyMinorGridlineColor)
        {
            //Oxy should directly use the color.
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);

            switch (controlColor)
            {
                case UserControlColor.Green:
                    pLegendTitleForeground 
                            = OxyColor.FromArgb(255, 125, 225, 0);     //legend
                    
                    pAxisTitleForeground 
                            = OxyColor.FromArgb(255, 125, 225, 0);

                    pPlotAreaBorderColor 
                            = OxyColor.FromArgb(255, 125, 225, 0);

                    pxMajorGridlineColor 
                            = OxyColor.FromArgb(255, 0, 105, 52);

                    pxMinorGridlineColor 
                            = OxyColor.FromArgb(255, 0, 105, 52);

                    pyMajorGridlineColor 
                            = OxyColor.FromArgb(90, 0, 105, 52);

                    pyMinorGridlineColor 
                            = OxyColor.FromArgb(90, 0, 105, 52);
                    
                    break;

                case UserControlColor.Orange:
                    pLegendTitleForeground 
                            = OxyColor.FromArgb(255, 255, 100, 0);

                    pAxisTitleForeground 
                            = OxyColor.FromArgb(255, 255, 100, 0);

                    pPlotAreaBorderColor 
                            = OxyColor.FromArgb(255, 255, 100, 0);

                    pxMajorGridlineColor 
                            = OxyColor.FromArgb(255, 128, 79, 33);

                    pxMinorGridlineColor 
                            = OxyColor.FromArgb(255, 128, 79, 33);

                    pyMajorGridlineColor 
                            = OxyColor.FromArgb(90, 128, 79, 33);

                    pyMinorGridlineColor 
                            = OxyColor.FromArgb(90, 128, 79, 33);
                    
                    break;

                case UserControlColor.Red:
                    pLegendTitleForeground 
                            = OxyColor.FromArgb(255, 255, 0, 0);

                    pAxisTitleForeground 
                            = OxyColor.FromArgb(255, 255, 0, 0);

                    pPlotAreaBorderColor 
                            = OxyColor.FromArgb(255, 255, 0, 0);

                    pxMajorGridlineColor 
                            = OxyColor.FromArgb(255, 170, 0, 0);

                    pxMinorGridlineColor 
                            = OxyColor.FromArgb(255, 170, 0, 0);

                    pyMajorGridlineColor 
                            = OxyColor.FromArgb(90, 170, 0, 0);

                    pyMinorGridlineColor 
                            = OxyColor.FromArgb(90, 170, 0, 0);
                    
                    break;

                case UserControlColor.Blue:
                default:
                    pLegendTitleForeground 
                            = OxyColor.FromArgb(255, 0, 165, 255);

                    pAxisTitleForeground 
                            = OxyColor.FromArgb(255, 0, 165, 255);

                    pPlotAreaBorderColor 
                            = OxyColor.FromArgb(255, 0, 165, 255);

                    pxMajorGridlineColor 
                            = OxyColor.FromArgb(255, 3, 110, 183);

                    pxMinorGridlineColor 
                            = OxyColor.FromArgb(255, 3, 110, 183);

                    pyMajorGridlineColor 
                            = OxyColor.FromArgb(90, 3, 110, 183);

                    pyMinorGridlineColor 
                            = OxyColor.FromArgb(90, 3, 110, 183);
                    
                    break;
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Creates or adopts the collaborators, each only while its field is still null, so the
        /// method can run again after a resume and rebuild only what was cleared. ScanInterval is
        /// re-read on every call. An exception is logged and the steps after the failing one are
        /// skipped.
        /// </summary>
        private void InitObjects(HardwareMonitorControl oHardwareMonitorManager)
        {
            int scanIntervalDefault = 0;

            try
            {
                // A supplied manager always replaces the current one. Otherwise a manager is
                // created only if none exists, and it is switched to the IP source when it reports
                // another source type.
                if (oHardwareMonitorManager != null)
                {
                    //The manager from UI side.
                    m_hardwareMonitorMgr = oHardwareMonitorManager;
                }
                else if (m_hardwareMonitorMgr == null)
                {
                    //Prepare only one instance.
                    m_hardwareMonitorMgr = new HardwareMonitorControl();

                    if (m_hardwareMonitorMgr.SourceType != HardwareMonitorSourceTypes.IP)
                    {
                        m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.IP);
                    }
                }

                if (m_systemAlertDataConfigMgr == null)
                {
                    m_systemAlertDataConfigMgr =
                                            new SystemAlertDataConfigManagerEx();
                }

                if(m_preferencesMgr == null)
                {
                    m_preferencesMgr = new AppPreferences();

                    // This runs before the plot models exist, so any change of the value reaches
                    // ChangeTemperatureUnit4PlotModel, which finds no temperature model and
                    // converts nothing.
                    CelsiusDegreeSelected = m_preferencesMgr.IsCelsiusTemperatureUnit();

                    m_preferencesMgr.TemperatureUnitChanged += 
                                    Preferences_TemperatureUnitChanged;
                }

                if (m_refPlotPanelConfig == null)
                {
                    m_refPlotPanelConfig = new OxyPlotPanelConfig();
                }

                scanIntervalDefault = 0;

                // If the call leaves scanIntervalDefault untouched, ScanInterval becomes 0.
                // Assigning ScanInterval fires OnScanIntervalChanged, which acts only while the
                // timer runs. On first construction the timer does not exist yet, so nothing
                // happens then.
                m_systemAlertDataConfigMgr.GetCycleDetectionTime(ref scanIntervalDefault);

                //both are same.
                ScanInterval = scanIntervalDefault;

                //For control the refreshness that it own.
                if (m_hwMonitorDispatcherTimer == null)
                {
                    m_hwMonitorDispatcherTimer = new DispatcherTimer();
                    m_hwMonitorDispatcherTimer.Tick += HwMonitorDispatcherTimer_Tick;

                    // A non-positive interval is not written here. StartHardwareMonitorTimer sets
                    // the interval from its argument on the first load.
                    if (ScanInterval > 0)
                    {
                        m_hwMonitorDispatcherTimer.Interval = 
                                                TimeSpan.FromSeconds(ScanInterval);
                    }
                }

                if (m_hwMonitorDispatcherTimerLock == null)
                {
                    m_hwMonitorDispatcherTimerLock = new object();
                }
            }
            catch(Exception exMsg)
            {
                DebugConsole.WriteLine(exMsg.ToString());
            }
        }
        

        private void InitDependencyProperties()
        {
        }

        /// <summary>
        /// PowerModeChanged is a static event, so the handler keeps this panel referenced until
        /// Dispose removes it.
        /// </summary>
        private void InitEventObjects()
        {
            SystemEvents.PowerModeChanged +=
                            new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Starts sampling at ScanInterval unless the manager or timer is missing or the timer is
        /// already enabled.
        /// </summary>
        private void StartHardwareMonitorTimer()
        {
            if (m_hardwareMonitorMgr == null)
            {
                return;
            }

            if (m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            if (m_hwMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }

            StartHardwareMonitorTimer(ScanInterval);
        }

        /// <summary>
        /// Takes one of two paths, depending on whether the voltage model has any series yet. On
        /// the first path, one full reading becomes one series per sensor in each model, the timer
        /// is set to newScanTime seconds and started, and StartTime and StopTime take that
        /// reading's time. On the second, the existing series are kept, and the timer gets the new
        /// interval if it is positive and is started if stopped.
        /// </summary>
        private void StartHardwareMonitorTimer(int newScanTime)
        {
            int scanTime = 0;
            TimeSpan scanInterval = TimeSpan.Zero;

            DateTime currentDateTime = DateTime.Now;

            HardwareMonitoredDataCollection pHwMonitoredDatas = null;

            if (m_hardwareMonitorMgr == null)
            {
                return;
            }

            if (m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            try
            {
                //Load the first points when nothing is shown yet.
                if (m_voltagePlotModel.Series.Count == 0)
                {
                    // If the first reading has no voltage sensors, the voltage model stays empty
                    // and the next Start takes this path again. LoadData4PlotPanel then fills only
                    // the models that are still empty.
                    currentDateTime = DateTime.Now;

                    pHwMonitoredDatas = new HardwareMonitoredDataCollection();

                    // Both bIgnoreZero and bIgnoreError are false for the initial load, as they
                    // are on each tick.
                    m_hardwareMonitorMgr.GetCurrentMonitoredData(ref pHwMonitoredDatas, bIgnoreZero: false, bIgnoreError: false);

                    LoadData4PlotPanel(SensorTypes.Voltage,
                                            currentDateTime,
                                            ref m_voltagePlotModel,
                                            ref pHwMonitoredDatas);

                    LoadData4PlotPanel(SensorTypes.Temperature,
                                            currentDateTime,
                                            ref m_temperaturePlotModel,
                                            ref pHwMonitoredDatas);

                    LoadData4PlotPanel(SensorTypes.Fan,
                                            currentDateTime,
                                            ref m_fanSpeedPlotModel,
                                            ref pHwMonitoredDatas);

                    scanTime = newScanTime;
                    scanInterval = TimeSpan.FromSeconds(scanTime);

                    // With the same interval and a running timer there is nothing more to do. A
                    // different interval stops a running timer before the change, and the timer is
                    // started again below.
                    if (m_hwMonitorDispatcherTimer.Interval.CompareTo(scanInterval) == 0)
                    {
                        if (m_hwMonitorDispatcherTimer.IsEnabled)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (m_hwMonitorDispatcherTimer.IsEnabled)
                        {
                            m_hwMonitorDispatcherTimer.Stop();
                        }

                        m_hwMonitorDispatcherTimer.Interval = scanInterval;
                    }

                    m_hwMonitorDispatcherTimer.Start();

                    StartTime = StopTime = currentDateTime;
                }
                else
                {
                    // OnScanIntervalChanged reaches this path while sampling runs, so a new
                    // interval takes effect without touching the plotted data.
                    if (newScanTime > 0)
                    {
                        m_hwMonitorDispatcherTimer.Interval = TimeSpan.FromSeconds(newScanTime);
                    }

                    if (!m_hwMonitorDispatcherTimer.IsEnabled)
                    {
                        m_hwMonitorDispatcherTimer.Start();
                    }
                }
            }
            catch(Exception exMsg)
            {
                DebugConsole.WriteLine(exMsg.ToString());
            }
        }

        /// <summary>
        /// StopTime is updated only when a running timer is actually stopped, so repeated Stop
        /// calls keep the first stop time.
        /// </summary>
        private void StopHardwareMonitorTimer()
        {
            if(m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            if(m_hwMonitorDispatcherTimer.IsEnabled)
            {
                m_hwMonitorDispatcherTimer.Stop();
                StopTime = DateTime.Now;
            }
        }

        private bool CheckHardwareMonitorTimerRunning()
        {
            bool bRunning = false;

            if(m_hwMonitorDispatcherTimer == null)
            {
                return bRunning;
            }

            bRunning = m_hwMonitorDispatcherTimer.IsEnabled;

            return bRunning;
        }

        /// <summary>
        /// Begins the post-resume delay. If a delay is already pending, Stop followed by Start
        /// restarts the countdown, so several resume events within 16 seconds cause a single reload
        /// 16 seconds after the last one.
        /// </summary>
        private void StartResumeTimer()
        {
            if(m_resumeTimer == null)
            {
                m_resumeTimer = new System.Timers.Timer(VAL_POWER_RESUME_WAIT_TIME);

                m_resumeTimer.Elapsed += ResumeTimer_Elapsed;
                m_resumeTimer.Start();
            }
            else
            {
                m_resumeTimer.Stop();
                m_resumeTimer.Start();
            }
        }

        /// <summary>
        /// Stops and disposes the timer and clears the field, so the next StartResumeTimer creates
        /// a fresh one.
        /// </summary>
        private void StopResumeTimer()
        {
            if(m_resumeTimer == null)
            {
                return;
            }

            m_resumeTimer.Stop();
            m_resumeTimer.Dispose();

            m_resumeTimer = null;
        }

        private void ResumeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer acts once. It is stopped and disposed at its first Elapsed, even though
            // AutoReset is on. Elapsed is raised on a thread-pool thread, not the dispatcher
            // thread, so the work is queued to the dispatcher thread.
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                StopResumeTimer();

                try
                {
                    //reload the hardware monitor
                    m_hardwareMonitorMgr = null;

                    // Clearing the field makes InitObjects create and initialise a new
                    // HardwareMonitorControl, even if the constructor was given one. The
                    // preferences helper, alert-config helper, dispatcher timer and plot models
                    // survive because their fields stay set.
                    InitObjects(null);
                }
                catch(Exception exMsg)
                {
                    DebugConsole.WriteLine(exMsg.ToString());
                }
            }));
        }
        #endregion

        #region event handler
        private void HardwareMonitorPanel_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void HardwareMonitorPanel_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Suspend pauses sampling through Stop. Resume schedules the manager rebuild through
        /// StartResumeTimer rather than acting at once. StatusChange is only logged.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            Console.WriteLine("SystemEvents_PowerModeChanged: enter");

            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    Console.WriteLine("\tPowerModes.Suspend");
                    Stop();

                    break;

                case PowerModes.Resume:
                    Console.WriteLine("\tPowerModes.Resume");

                    StartResumeTimer();

                    break;

                case PowerModes.StatusChange:
                    Console.WriteLine("\tPowerModes.StatusChange");
                    break;
            }

            Console.WriteLine("SystemEvents_PowerModeChanged: exit");
        }

        /// <summary>
        /// Disposes when the dispatcher shuts down. The IsDisposed check makes a later explicit
        /// Dispose a no-op.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            Dispose(true);
        }


        /// <summary>
        /// One sampling pass: it reads all sensors, appends a point to each matching series, trims
        /// and pans, then asks the three views to redraw. Any exception, including those rethrown
        /// by UpdateSource4PlotPanel, is logged and abandons the rest of the pass, while the timer
        /// keeps running.
        /// </summary>
        private void HwMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            DateTime currentDateTime = DateTime.Now;

            HardwareMonitoredDataCollection pHwMonitoredDatas =
                                        new HardwareMonitoredDataCollection();

            HardwareMonitoredDataCollection subDatas = null;
            
            bool bIsTemperatureZero = false;
            bool bIsVoltageZero = false;

            try
            {
                // The lock is held for the whole pass, including the redraw requests at the end.
                lock (m_hwMonitorDispatcherTimerLock)
                {
                    m_hardwareMonitorMgr.GetCurrentMonitoredData(
                                                            ref pHwMonitoredDatas,
                                                            bIgnoreZero: false,
                                                            bIgnoreError: false);

                    // An empty reading skips the pass entirely, so no points are added and the
                    // views are not redrawn.
                    if (pHwMonitoredDatas.Count == 0)
                    {
                        return;
                    }

                    // Fan speeds always come from the first reading, before any zero check.
                    UpdateSource4PlotPanel(SensorTypes.Fan,
                                                currentDateTime,
                                                ref m_fanSpeedPlotModel,
                                                ref pHwMonitoredDatas);

                    // IsAnyZero sets one flag for voltages and one for temperatures. The flags
                    // decide whether each of those models uses the first reading or a new fetch.
                    AnalyzeHardwareMonitorData.IsAnyZero(datas: ref pHwMonitoredDatas,
                                                            bIsVoltageZero: out bIsVoltageZero,
                                                            bIsTemperatureZero: out bIsTemperatureZero);

                    // When both flags are set, the full reading is fetched again into the same
                    // collection and used for both models.
                    if(bIsTemperatureZero && bIsVoltageZero)
                    {
                        m_hardwareMonitorMgr.GetCurrentMonitoredData(ref pHwMonitoredDatas,
                                                                    bIgnoreZero: false,
                                                                    bIgnoreError: false);

                        UpdateSource4PlotPanel(SensorTypes.Temperature,
                                                    currentDateTime,
                                                    ref m_temperaturePlotModel,
                                                    ref pHwMonitoredDatas);

                        UpdateSource4PlotPanel(SensorTypes.Voltage,
                                                    currentDateTime,
                                                    ref m_voltagePlotModel,
                                                    ref pHwMonitoredDatas);
                    }
                    else
                    {
                        // When only one flag is set, that sensor type is fetched again on its own,
                        // through the typed overload, into a fresh collection. The other type
                        // keeps using the first reading.
                        if (!bIsTemperatureZero)
                        {
                            UpdateSource4PlotPanel(SensorTypes.Temperature,
                                                        currentDateTime,
                                                        ref m_temperaturePlotModel,
                                                        ref pHwMonitoredDatas);
                        }
                        else
                        {
                            subDatas = new HardwareMonitoredDataCollection();

                            m_hardwareMonitorMgr.GetCurrentMonitoredData(SensorTypes.Temperature, ref subDatas);

                            UpdateSource4PlotPanel(SensorTypes.Temperature,
                                                        currentDateTime,
                                                        ref m_temperaturePlotModel,
                                                        ref subDatas);
                        }

                        if(!bIsVoltageZero)
                        {
                            UpdateSource4PlotPanel(SensorTypes.Voltage,
                                                        currentDateTime,
                                                        ref m_voltagePlotModel,
                                                        ref pHwMonitoredDatas);
                        }
                        else
                        {
                            subDatas = new HardwareMonitoredDataCollection();

                            m_hardwareMonitorMgr.GetCurrentMonitoredData(SensorTypes.Voltage, ref subDatas);

                            UpdateSource4PlotPanel(SensorTypes.Voltage,
                                                    currentDateTime,
                                                    ref m_voltagePlotModel,
                                                    ref subDatas);
                        }
                    }

                    // The models were changed in place, so each view is asked to redraw.
                    _voltagePlotPanel.InvalidatePlot();
                    _fanSpeedPlotPanel.InvalidatePlot();
                    _temperaturePlotPanel.InvalidatePlot();
                }
            }
            catch (Exception exMsg)
            {
                DebugConsole.WriteLine(exMsg.ToString());
            }
        }

        /// <summary>
        /// Recolours all three models with the palette for the new theme. It returns while any
        /// model is still null, which is the case for values set during InitializeComponent. Such
        /// values still take effect, because SetupPlotPanel reads ControlColor when it builds each
        /// model. Only models with exactly two axes are changed, since ChangeColor4PlotPanel writes
        /// Axes[0] and Axes[1].
        /// </summary>
        private static void OnControlColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPanel pHardwareMonitorPanel = null;
            UserControlColor newControlColor = UserControlColor.Unknown;
            
            pHardwareMonitorPanel = obj as HardwareMonitorPanel;

            if (pHardwareMonitorPanel == null)
            {
                return;
            }

            if (
                (pHardwareMonitorPanel.m_voltagePlotModel == null) ||
                (pHardwareMonitorPanel.m_temperaturePlotModel == null) ||
                (pHardwareMonitorPanel.m_fanSpeedPlotModel == null))
            {
                return;
            }

            newControlColor = (UserControlColor)args.NewValue;

            OxyColor legendTitleForeground, textForeground,
                        axisTitleForeground, plotAreaBorderColor,
                        xMajorGridlineColor, xMinorGridlineColor,
                        yMajorGridlineColor, yMinorGridlineColor;

            pHardwareMonitorPanel.RetrieveDisplayColor(newControlColor,
                                                        out legendTitleForeground,
                                                        out textForeground,
                                                        out axisTitleForeground,
                                                        out plotAreaBorderColor,
                                                        out xMajorGridlineColor,
                                                        out xMinorGridlineColor,
                                                        out yMajorGridlineColor,
                                                        out yMinorGridlineColor);

            if (pHardwareMonitorPanel.m_voltagePlotModel.Axes.Count == 2)
            {
                pHardwareMonitorPanel.ChangeColor4PlotPanel(
                    ref pHardwareMonitorPanel.m_voltagePlotModel,
                    legendTitleForeground: legendTitleForeground,
                    textForeground: textForeground,
                    axisTitleForeground: axisTitleForeground,
                    plotAreaBorderColor: plotAreaBorderColor,
                    xMajorGridlineColor: xMajorGridlineColor,
                    xMinorGridlineColor: xMinorGridlineColor,
                    yMajorGridlineColor: yMajorGridlineColor,
                    yMinorGridlineColor: yMinorGridlineColor
                    );
            }

            if (pHardwareMonitorPanel.m_temperaturePlotModel.Axes.Count == 2)
            {
                pHardwareMonitorPanel.ChangeColor4PlotPanel(
                    ref pHardwareMonitorPanel.m_temperaturePlotModel,
                    legendTitleForeground: legendTitleForeground,
                    textForeground: textForeground,
                    axisTitleForeground: axisTitleForeground,
                    plotAreaBorderColor: plotAreaBorderColor,
                    xMajorGridlineColor: xMajorGridlineColor,
                    xMinorGridlineColor: xMinorGridlineColor,
                    yMajorGridlineColor: yMajorGridlineColor,
                    yMinorGridlineColor: yMinorGridlineColor
                    );
            }

            if (pHardwareMonitorPanel.m_fanSpeedPlotModel.Axes.Count == 2)
            {
                pHardwareMonitorPanel.ChangeColor4PlotPanel(
                    ref pHardwareMonitorPanel.m_fanSpeedPlotModel,
                    legendTitleForeground: legendTitleForeground,
                    textForeground: textForeground,
                    axisTitleForeground: axisTitleForeground,
                    plotAreaBorderColor: plotAreaBorderColor,
                    xMajorGridlineColor: xMajorGridlineColor,
                    xMinorGridlineColor: xMinorGridlineColor,
                    yMajorGridlineColor: yMajorGridlineColor,
                    yMinorGridlineColor: yMinorGridlineColor
                    );
            }
        }

        /// <summary>
        /// Pushes a new interval into a running timer through StartHardwareMonitorTimer. When
        /// sampling is stopped, the value waits for the next Start.
        /// </summary>
        private static void OnScanIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPanel pHardwareMonitorPanel;
            int newScanInterval = 0;

            pHardwareMonitorPanel = obj as HardwareMonitorPanel;
            
            if(pHardwareMonitorPanel == null)
            {
                return;
            }

            newScanInterval = (int)args.NewValue;

            if(pHardwareMonitorPanel.CheckHardwareMonitorTimerRunning())
            {
                pHardwareMonitorPanel.StartHardwareMonitorTimer(newScanInterval);
            }
        }

        
        /// <summary>
        /// Reads the preference on the thread that raised the event, then posts the assignment to
        /// the application dispatcher, because a dependency property can only be set on its owning
        /// thread.
        /// </summary>
        private void Preferences_TemperatureUnitChanged(object sender, EventArgs e)
        {
            bool bCelsius = false;

            bCelsius = m_preferencesMgr.IsCelsiusTemperatureUnit();

            Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                            delegate()
                            {
                                this.CelsiusDegreeSelected = bCelsius;
                            }
                            )
                    );
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so each call means the stored
        /// points are in the opposite unit and must be converted.
        /// </summary>
        private static void OnCelsiusDegreeEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPanel pHardwareMonitorPanel;
            bool bCelsiusDegreeSelected = false ;
            
            pHardwareMonitorPanel = obj as HardwareMonitorPanel;

            if (pHardwareMonitorPanel == null)
            {
                return;
            }

            bCelsiusDegreeSelected = (bool)args.NewValue;

            pHardwareMonitorPanel.ChangeTemperatureUnit4PlotModel(bCelsiusDegreeSelected);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Builds the voltage, temperature and fan models and hands them to the XAML plot views
        /// with transparent backgrounds. No series exist until the first Start.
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
        /// Creates the model if needed, then applies the strings for the sensor type and the
        /// current ControlColor palette. It adds a time axis (pan on, zoom off) at index 0 and a
        /// value axis (pan and zoom off) at index 1. ChangeColor4PlotPanel and VAL_AXES_INDEX_VALUE
        /// rely on that order.
        /// </summary>
        private void SetupPlotPanel(
                                    SensorTypes sensorType,
                                    ref PlotModel pNewPlotPanel)
        {
            if (pNewPlotPanel == null)
            {
                pNewPlotPanel = new PlotModel();
            }

            string newLegendTitle;
            string newXAxisTitle, newYAxisTitle;
            string newXAxisStringFormat, newYAxisUnit, newYAxisStringFormat;

            RetrieveDisplayString(sensorType,
                                    out newLegendTitle,
                                    out newXAxisTitle,
                                    out newXAxisStringFormat,
                                    out newYAxisTitle,
                                    out newYAxisUnit,
                                    out newYAxisStringFormat);

            OxyColor legendTitleForeground, textForeground,
                        axisTitleForeground, plotAreaBorderColor,
                        xMajorGridlineColor, xMinorGridlineColor,
                        yMajorGridlineColor, yMinorGridlineColor;

            RetrieveDisplayColor(ControlColor,
                                    out legendTitleForeground,
                                    out textForeground,
                                    out axisTitleForeground,
                                    out plotAreaBorderColor,
                                    out xMajorGridlineColor,
                                    out xMinorGridlineColor,
                                    out yMajorGridlineColor,
                                    out yMinorGridlineColor);
            
            bool bLegendVisiable = true;

            SetupPlotModel(
                            ref pNewPlotPanel,
                            legendTitle: newLegendTitle,
                            legendTitleColor: legendTitleForeground,
                            legendTextColor: textForeground,
                            plotAreaBorderColor: plotAreaBorderColor,
                            bLegendVisible: bLegendVisiable);

            //Axis X
           DateTimeAxis pDateTimeAxis = new DateTimeAxis();

            SetupAxisX(
                        ref pDateTimeAxis,
                        xAxisStringFormat: newXAxisStringFormat,
                        xMajorGridlineColor: xMajorGridlineColor,
                        xMinorGridlineColor: xMinorGridlineColor,
                        xTitleColor: axisTitleForeground,
                        xTextColor: textForeground,
                        bZoomEnabled: false,
                        bPanEnabled: true);


            pNewPlotPanel.Axes.Add(pDateTimeAxis);

            //Axis Y
            LinearAxis pLinearAxis = new LinearAxis();

            SetupAxisY(
                        ref pLinearAxis,
                        yMajorGridlineColor: yMajorGridlineColor,
                        yMinorGridlineColor: yMinorGridlineColor,
                        yTitle: newYAxisTitle,
                        yUnit: newYAxisUnit,
                        yTitleColor: axisTitleForeground,
                        yTextColor: textForeground,
                        bZoomEnabled:false,
                        bPanEnabled: false);

            SetupRange4AxisY(sensorType, ref pLinearAxis);

            pNewPlotPanel.Axes.Add(pLinearAxis);
        }

        /// <summary>
        /// Temperature uses 20-degree steps with the minimum at 0 for Celsius or 32 for Fahrenheit,
        /// the freezing point in either unit. Voltage uses steps of 5 and fan speed steps of 1000.
        /// For temperature and voltage, the title distance becomes five times its current value
        /// minus 2; for example, 4 becomes 18.
        /// </summary>
        private void SetupRange4AxisY(SensorTypes sensorType, ref LinearAxis pLinearAxis)
        {
            if (sensorType == SensorTypes.Temperature)
            {
                pLinearAxis.MajorStep = 20;

                pLinearAxis.AxisTitleDistance = (pLinearAxis.AxisTitleDistance * 5) - 2;

                if (CelsiusDegreeSelected)
                {
                    pLinearAxis.Minimum = 0;
                }
                else
                {
                    pLinearAxis.Minimum = 32;
                }
            }
            else if (sensorType == SensorTypes.Voltage)
            {
                pLinearAxis.MajorStep = 5;
                pLinearAxis.AxisTitleDistance = (pLinearAxis.AxisTitleDistance * 5) - 2;
            }
            else if (sensorType == SensorTypes.Fan)
            {
                pLinearAxis.MajorStep = 1000;
            }
        }

        /// <summary>
        /// Creates one LineSeries per reading of sensorType, each with a single starting point at
        /// currentDateTime. It does nothing if the model already has series or the reading is
        /// empty. The series Title and its Tag, the sensor type, are what UpdateSource4PlotPanel
        /// later uses to match new readings.
        /// </summary>
        private void LoadData4PlotPanel(SensorTypes sensorType, 
                                            DateTime currentDateTime, 
                                            ref PlotModel pPlotPanel, 
                                            ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            int valueConvertedIndex = 0;
            double valueConverted = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            if (pPlotPanel.Series.Count > 0)
            {
                return;
            }

            if (pHwMonitoredDatas.Count == 0)
            {
                return;
            }

            OxyColor lineSeriesColor;
            LineSeries pLineSeries;

            foreach (HardwareMonitoredData eachHwMonitoredData in pHwMonitoredDatas)
            {
                if (eachHwMonitoredData.Type != sensorType)
                {
                    continue;
                }

                // Colours are handed out by position among readings of this type: the first
                // voltage reading gets colour 0, the second colour 1, and so on.
                m_refPlotPanelConfig.GetLineSeriesColor(valueConvertedIndex, out lineSeriesColor);

                valueConvertedIndex++;

                pLineSeries = new LineSeries();

                //Line:
                pLineSeries.StrokeThickness = 2;
                
                //Point:
                pLineSeries.MarkerSize = 3;

                pLineSeries.CanTrackerInterpolatePoints = false;

                pLineSeries.Title = eachHwMonitoredData.Title;
                
                // CanonicalSpline draws a smoothed curve through the points instead of straight
                // segments.
                pLineSeries.InterpolationAlgorithm = InterpolationAlgorithms.CanonicalSpline;
                
                pLineSeries.Color = lineSeriesColor;
                
                pLineSeries.Tag = eachHwMonitoredData.Type;

                // In the tracker text, {0} is the series title, {2} the time and {4} the value.
                // Voltages show four decimals, temperatures two, and fan speeds appear as given.
                switch (sensorType)
                {
                    case SensorTypes.Voltage:
                        //The value only have 4 fraction digits.
                        pLineSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                        valueConverted = eachHwMonitoredData.Value;
                        break;

                    case SensorTypes.Temperature:
                        pLineSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                        
                        if (CelsiusDegreeSelected)
                        {
                            valueConverted = eachHwMonitoredData.Value;
                        }
                        else
                        {
                            // The reading is converted from Celsius only when Fahrenheit is
                            // selected, so stored points are in the unit currently displayed.
                            valueConverted = UnitConverter.CelsiusToFahrenheit((double)eachHwMonitoredData.Value);
                        }
                        
                        break;

                    case SensorTypes.Fan:
                        pLineSeries.TrackerFormatString = "{0}\nTime: {2}\nValue: {4}";
                        valueConverted = eachHwMonitoredData.Value;
                        break;
                }

                if (sensorType == SensorTypes.Temperature)
                {
                    // An out-of-range temperature starts its series at 0 here, whereas later ticks
                    // record NaN for such readings.
                    if (m_hardwareMonitorMgr.IsValueOutOfRange4Temperature(
                                                                eachHwMonitoredData.DeviceUUID,
                                                               eachHwMonitoredData.Value))
                    {
                        pLineSeries.Points.Add(
                            new DataPoint(DateTimeAxis.ToDouble(currentDateTime), 
                                                                0));
                    }
                    else
                    {
                        pLineSeries.Points.Add(
                            new DataPoint(DateTimeAxis.ToDouble(currentDateTime), 
                                                                valueConverted));
                    }
                }
                else
                {
                    pLineSeries.Points.Add(
                        new DataPoint(DateTimeAxis.ToDouble(currentDateTime), 
                                                            valueConverted));
                }

                // Repeated for each new series with the same arguments, so the result is the same
                // as a single call.
                SetupTimeBoundary4PlotModle(currentDateTime, 
                                                viewMaximumDuration: ViewMaximum, 
                                                viewActualMaximumDuration: ViewActualMaximum, 
                                                ref pPlotPanel);

                pPlotPanel.Series.Add(pLineSeries);
            }
        } //loadData

        /// <summary>
        /// Appends the newest reading to each existing series. Readings are grouped by sensor type
        /// in ascending order, and each is matched to a series by Title and Type through
        /// OxyPlotFind.IndexOf; a reading with no match (index -1) is skipped. Afterwards both axes
        /// are panned to follow the data. Exceptions are written to the console and rethrown to the
        /// tick handler.
        /// </summary>
        private void UpdateSource4PlotPanel(SensorTypes sensorType,
                                                DateTime currentDateTime,
                                                ref PlotModel pPlotPanel,
                                                ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            ElementCollection<Series>  pSeries = null;
            int uniqueSerieIndex = 0;
            SensorTypes refSensorType = SensorTypes.Undefined;

            double valueConverted = 0;
            bool bAddValue = false;

            if (pPlotPanel == null)
            {
                return;
            }

            if (pPlotPanel.Series == null ||
                pPlotPanel.Series.Count == 0)
            {
                return;
            }

            if (pHwMonitoredDatas.Count == 0)
            {
                return;
            }

            LineSeries pLineSeries;
            
            try
            {
                pSeries = pPlotPanel.Series;

                var prepareGroupItems = from m in pHwMonitoredDatas
                                        group m by ((SensorTypes)m.Type) into g
                                        orderby g.Key ascending
                                        select g;

                List<IGrouping<SensorTypes, HardwareMonitoredData>> groupItems =
                                    prepareGroupItems.ToList();
                
                List<HardwareMonitoredData> itemOfEachType;

                foreach (IGrouping<SensorTypes, HardwareMonitoredData> groupByItem in groupItems)
                {
                    itemOfEachType = groupByItem.ToList();

                    foreach (HardwareMonitoredData eachHwMonitoredData in itemOfEachType)
                    {
                        // The first Clock reading ends the loop for its whole group, so no Clock
                        // values are plotted.
                        if (eachHwMonitoredData.Type == SensorTypes.Clock)
                        {
                            break;
                        }

                        uniqueSerieIndex = 0;

                        uniqueSerieIndex = OxyPlotFind.IndexOf(
                                                    ref pSeries,
                                                    eachHwMonitoredData.Title,
                                                    eachHwMonitoredData.Type);

                        if (uniqueSerieIndex != -1)
                        {
                            pLineSeries = pPlotPanel.Series[uniqueSerieIndex] as LineSeries;

                            //This should be always be true...
                            if (pLineSeries != null)
                            {
                                bAddValue = false;

                                // The Tag set in LoadData4PlotPanel decides how the value is
                                // converted.
                                refSensorType = (SensorTypes)pLineSeries.Tag;

                                switch (refSensorType)
                                {
                                    case SensorTypes.Temperature:
                                        if (m_hardwareMonitorMgr.IsValueOutOfRange4Temperature(
                                                                            eachHwMonitoredData.DeviceUUID,
                                                                            eachHwMonitoredData.Value))
                                        {
                                            // An out-of-range temperature becomes a NaN point, but
                                            // only when the series already has points. OxyPlot
                                            // treats NaN as an invalid point and does not draw it.
                                            if (pLineSeries.Points.Count > 0)
                                            {
                                                valueConverted = double.NaN;
                                                bAddValue = true;
                                            }
                                        }
                                        else
                                        {
                                            if(CelsiusDegreeSelected)
                                            {
                                                valueConverted = eachHwMonitoredData.Value;
                                            }
                                            else
                                            {
                                                valueConverted = UnitConverter.CelsiusToFahrenheit(
                                                                            (double)eachHwMonitoredData.Value);
                                            }
                                            
                                            bAddValue = true;
                                        }
                                        break;

                                    case SensorTypes.Voltage:
                                    case SensorTypes.Fan:
                                    default:
                                        valueConverted = eachHwMonitoredData.Value;
                                        bAddValue = true;
                                        break;
                                }

                                if(bAddValue)
                                {
                                    pLineSeries.Points.Add(
                                        new DataPoint(DateTimeAxis.ToDouble(currentDateTime),
                                                        valueConverted));
                                }

                                // Trimming runs after every matched reading and covers all series
                                // of the model, not just once per pass.
                                TrimPoints4PlotPanel(  currentDateTime,
                                                        BufferMaximum,
                                                        ref pPlotPanel);
                            }
                        }
                    }
                }
            }
            catch(Exception exMsg)
            {
                Console.WriteLine(exMsg);
                throw;
            }

            // After all readings are added, the time axis is panned to keep the newest point of
            // the first series in view. The value axis is panned to keep each visible series'
            // newest value in view.
            TrimRange4XAxis(newMaximumViewPort: Convert.ToInt32(ViewMaximum), 
                                                ref pPlotPanel);

            TrimRange4YAxis(currentDateTime,
                            newMaximumViewPort: Convert.ToInt32(ViewMaximum),
                            ref pPlotPanel);
        }

        /// <summary>
        /// Earlier update path. It appends each reading of sensorType to the series at the position
        /// given by its DeviceUUID, so series order must match device ids, and converts
        /// temperatures to Fahrenheit when selected. It trims after every point and adjusts both
        /// axes at the end.
        /// </summary>
        private void UpdateSource4PlotPanelOrg(SensorTypes sensorType,
                                                    DateTime currentDateTime,
                                                    ref PlotModel pPlotPanel,
                                                    ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            double valueConverted = 0;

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

            LineSeries pLineSeries;

            foreach (HardwareMonitoredData eachHwMonitoredData in pHwMonitoredDatas)
            {
                if (eachHwMonitoredData.Type != sensorType)
                {
                    continue;
                }

                pLineSeries = pPlotPanel.Series[(int)eachHwMonitoredData.DeviceUUID] as LineSeries;

                if (pLineSeries == null)
                {
                    continue;
                }

                if (sensorType == SensorTypes.Temperature)
                {
                    valueConverted = 0;

                    if (CelsiusDegreeSelected)
                    {
                        valueConverted = eachHwMonitoredData.Value;
                    }
                    else
                    {
                        valueConverted = UnitConverter.CelsiusToFahrenheit((double)eachHwMonitoredData.Value);
                    }

                    pLineSeries.Points.Add(
                            new DataPoint(DateTimeAxis.ToDouble(currentDateTime),
                                                                valueConverted));

                    TrimPoints4PlotPanel(currentDateTime, BufferMaximum, ref pPlotPanel);
                    continue;
                }

                pLineSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), 
                                                     (double)eachHwMonitoredData.Value));

                TrimPoints4PlotPanel(currentDateTime, BufferMaximum, ref pPlotPanel);
            }

            TrimRange4XAxis(newMaximumViewPort: Convert.ToInt32(ViewMaximum), ref pPlotPanel);

            TrimRange4YAxis(currentDateTime, 
                                newMaximumViewPort: Convert.ToInt32(ViewMaximum), 
                                ref pPlotPanel);
        }

        /// <summary>
        /// Forwards to TrimRange4XAxisEx2, which pans the axis instead of zooming it.
        /// </summary>
        private void TrimRange4XAxis(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            TrimRange4XAxisEx2(newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// Zoom variant. When the newest point of the first series reaches the visible maximum, the
        /// axis is zoomed to run from newMaximumViewPort minutes before that point to 5 seconds
        /// after it. Example: a newest point at 10:20:00 with 5 gives 10:15:00 to 10:20:05.
        /// </summary>
        private void TrimRange4XAxisEx1(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int indexOfAxes = 0;
            Axis pAxis;
            LineSeries pLine;
            DataPoint dataPointItem;

            if (pPlotPanel == null)
            {
                return;
            }

            pLine = pPlotPanel.Series[VAL_AXES_INDEX_TIMELINE] as LineSeries;

            if (pLine == null)
            {
                return;
            }

            dataPointItem = pLine.Points[pLine.Points.Count - 1];

            indexOfAxes = OxyPlotFind.IndexOfAxes(     SensorTypes.Undefined, 
                                                       true, 
                                                       ref pPlotPanel);

            pAxis = pPlotPanel.Axes[indexOfAxes];

            if (pAxis == null)
            {
                return;
            }

            if (dataPointItem.X >= pAxis.ActualMaximum)
            {
                double boundaryMinimum = 0;
                double boundaryMaximum = 0;

                DateTime dateTimeActualMaximumOld =
                                        DateTimeAxis.ToDateTime(dataPointItem.X);

                boundaryMaximum = DateTimeAxis.ToDouble(dateTimeActualMaximumOld + TimeSpan.FromSeconds(5));  //+5s

                boundaryMinimum = DateTimeAxis.ToDouble(dateTimeActualMaximumOld - TimeSpan.FromMinutes(newMaximumViewPort));

                pAxis.Zoom(boundaryMinimum, boundaryMaximum);
            }
        }

        /// <summary>
        /// Pans the time axis when the newest point of the first series is at or past
        /// ActualMaximum. The visible width stays unchanged.
        /// </summary>
        private void TrimRange4XAxisEx2(int newMaximumViewPort, ref PlotModel pPlotPanel)
        {
            int indexOfAxes = 0;
            Axis pAxis;
            LineSeries pLine;
            DataPoint dataPointItem;

            if (pPlotPanel == null)
            {
                return;
            }

            pLine = pPlotPanel.Series[VAL_AXES_INDEX_TIMELINE] as LineSeries;

            if (pLine == null)
            {
                return;
            }

            dataPointItem = pLine.Points[pLine.Points.Count - 1];

            indexOfAxes = OxyPlotFind.IndexOfAxes(SensorTypes.Undefined,
                                                       true,
                                                       ref pPlotPanel);

            pAxis = pPlotPanel.Axes[indexOfAxes];

            if (pAxis == null)
            {
                return;
            }

            if (dataPointItem.X >= pAxis.ActualMaximum)
            {
                double actualMaximum = pAxis.ActualMaximum;

                //Convert the distance between the actual maximum and the newest point into a panning distance.
                double distance = (dataPointItem.X - actualMaximum) * pAxis.Scale;

                // Pan divides its argument by Scale, so passing minus the gap times Scale moves
                // both visible limits by exactly the gap in data units. A newest point 3 seconds
                // past the maximum moves the window 3 seconds, unless the absolute limits clamp
                // it. The time axis was built with pan enabled, so the call takes effect.
                pAxis.Pan(-distance);
                pPlotPanel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Forwards to TrimRange4YAxisEx3, which pans the value axis to follow the newest value of
        /// each visible series.
        /// </summary>
        private void TrimRange4YAxis(DateTime currentDateTime, 
                                            int newMaximumViewPort, 
                                            ref PlotModel pPlotPanel)
        {
            TrimRange4YAxisEx3(currentDateTime, newMaximumViewPort, ref pPlotPanel);
        }

        /// <summary>
        /// Zoom variant. It walks each series from its newest point back until a point older than
        /// currentDateTime minus newMaximumViewPort minutes, widening the value axis for any point
        /// outside the visible range. Above the top, the maximum rises to the next multiple of 10
        /// (83 gives 90). Below the bottom, the minimum becomes 0 for a positive value, or the next
        /// lower multiple of 10 for a non-positive one (-7 gives -10).
        /// </summary>
        private void TrimRange4YAxisEx1(DateTime currentDateTime, 
                                            int newMaximumViewPort, 
                                            ref PlotModel pPlotPanel)
        {
            int indexOfAxes = 0;
            SensorTypes eachSerieType = SensorTypes.Undefined;
            Axis pAxis;
            double lowerBoundaryMinimum = 0;

            if (pPlotPanel == null)
            {
                return;
            }

            DateTime boundaryLowerDateTime = 
                currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);

            foreach (LineSeries eachSerie in pPlotPanel.Series)
            {
                eachSerieType = (SensorTypes)eachSerie.Tag;

                // The series Tag picks the value axis through OxyPlotFind.IndexOfAxes with false,
                // and a series whose axis is not found is skipped.
                indexOfAxes = OxyPlotFind.IndexOfAxes(
                                                        eachSerieType,
                                                        false,
                                                        ref pPlotPanel);
                if (indexOfAxes == -1)
                {
                    continue;
                }

                pAxis = pPlotPanel.Axes[indexOfAxes];

                if (pAxis == null)
                {
                    continue;
                }

                if (eachSerie.Points.Count == 0)
                {
                    continue;
                }

                for (int i = eachSerie.Points.Count - 1; i >= 0; i--)
                {
                    DataPoint pDataPoint = eachSerie.Points[i];
                    DateTime pDateTime = DateTimeAxis.ToDateTime(pDataPoint.X);

                    if (pDateTime < boundaryLowerDateTime)
                    {
                        pDateTime = DateTime.Now;
                        break;
                    }

                    if (pDataPoint.Y > pAxis.ActualMaximum)
                    {
                        double boundaryMinimum = pAxis.ActualMinimum;
                        double boundaryMaximum = Math.Ceiling(pDataPoint.Y / 10) * 10;

                        pAxis.Zoom(boundaryMinimum, boundaryMaximum);
                    }
                    else if (pDataPoint.Y < pAxis.ActualMinimum)
                    {
                        if (pDataPoint.Y > 0)
                        {
                            if (pAxis.ActualMinimum > 0)
                            {
                                lowerBoundaryMinimum = 0;
                            }
                        }
                        else
                        {
                            lowerBoundaryMinimum = (pDataPoint.Y * (-1));
                            lowerBoundaryMinimum = Math.Ceiling(lowerBoundaryMinimum / 10);
                            lowerBoundaryMinimum *= 10;
                            lowerBoundaryMinimum *= (-1);
                        }

                        double boundaryMaximum = pAxis.ActualMaximum;

                        pAxis.Zoom(lowerBoundaryMinimum, boundaryMaximum);
                    }
                }
            }
        }

        /// <summary>
        /// Pan variant of the zoom version. For each recent point outside the visible range, the
        /// value axis is panned by the overshoot so that point sits on the edge, and the model is
        /// invalidated after each pan.
        /// </summary>
        private void TrimRange4YAxisEx2(DateTime currentDateTime,
                                            int newMaximumViewPort,
                                            ref PlotModel pPlotPanel)
        {
            int indexOfAxes = 0;
            SensorTypes eachSerieType = SensorTypes.Undefined;
            Axis pAxis;

            if (pPlotPanel == null)
            {
                return;
            }

            DateTime boundaryLowerDateTime =
                currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);

            double maximumY = 0;
            double distance = 0;
            double minimumY = 0;

            foreach (LineSeries eachSerie in pPlotPanel.Series)
            {
                eachSerieType = (SensorTypes)eachSerie.Tag;

                indexOfAxes = OxyPlotFind.IndexOfAxes(
                                                        eachSerieType,
                                                        false,
                                                        ref pPlotPanel);
                if (indexOfAxes == -1)
                {
                    continue;
                }

                pAxis = pPlotPanel.Axes[indexOfAxes];

                if (pAxis == null)
                {
                    continue;
                }

                if (eachSerie.Points.Count == 0)
                {
                    continue;
                }

                for (int i = eachSerie.Points.Count - 1; i >= 0; i--)
                {
                    DataPoint pDataPoint = eachSerie.Points[i];
                    DateTime pDateTime = DateTimeAxis.ToDateTime(pDataPoint.X);

                    if (pDateTime < boundaryLowerDateTime)
                    {
                        pDateTime = DateTime.Now;
                        break;
                    }

                    if (pDataPoint.Y > pAxis.ActualMaximum)
                    {
                        maximumY = pAxis.ActualMaximum;
                        distance = (pDataPoint.Y - maximumY) * pAxis.Scale;

                        pAxis.Pan(-distance);
                        pPlotPanel.InvalidatePlot(true);
                    }
                    else if (pDataPoint.Y < pAxis.ActualMinimum)
                    {
                        minimumY = pAxis.ActualMinimum;
                        distance = (pDataPoint.Y - minimumY) * pAxis.Scale;

                        pAxis.Pan(-distance);
                        pPlotPanel.InvalidatePlot(true);
                    }
                }
            }
        }

        /// <summary>
        /// For each visible, non-empty series, looks only at the last point and pans the value axis
        /// by how far it lies above the visible maximum or below the minimum. Example: a visible
        /// range of 30 to 80 with a newest value of 85 moves to 35 to 85, and a newest value of 20
        /// moves it to 20 to 70. Series are handled in order, each against the range the previous
        /// one left.
        /// </summary>
        private void TrimRange4YAxisEx3(DateTime currentDateTime,
                                    int newMaximumViewPort,
                                    ref PlotModel pPlotPanel)
        {
            int indexOfAxes = 0;
            SensorTypes eachSerieType = SensorTypes.Undefined;
            Axis pAxis;

            if (pPlotPanel == null)
            {
                return;
            }

            DateTime boundaryLowerDateTime =
                currentDateTime - TimeSpan.FromMinutes(newMaximumViewPort);

            double maximumY = 0;
            double distance = 0;
            double minimumY = 0;

            foreach (LineSeries eachSerie in pPlotPanel.Series)
            {
                eachSerieType = (SensorTypes)eachSerie.Tag;

                indexOfAxes = OxyPlotFind.IndexOfAxes(
                                                        eachSerieType,
                                                        false,
                                                        ref pPlotPanel);
                if (indexOfAxes == -1)
                {
                    continue;
                }

                pAxis = pPlotPanel.Axes[indexOfAxes];

                if (pAxis == null)
                {
                    continue;
                }

                if (!eachSerie.IsVisible)
                {
                    continue;
                }

                if (eachSerie.Points.Count == 0)
                {
                    continue;
                }

                DataPoint lastDataPoint =
                                eachSerie.Points[eachSerie.Points.Count - 1];

                // Axis.Pan does nothing while IsPanEnabled is false, so panning is switched on only
                // for these calls and then restored.
                var bYPanEnabled = pAxis.IsPanEnabled;
                pAxis.IsPanEnabled = true;
                // Because the test is >=, a newest value exactly on the maximum also pans, by a
                // distance of zero.
                if (lastDataPoint.Y >= pAxis.ActualMaximum)
                {
                    maximumY = pAxis.ActualMaximum;

                    distance = (lastDataPoint.Y - maximumY) * pAxis.Scale;

                    pAxis.Pan(-distance);
                    pPlotPanel.InvalidatePlot(true);
                }
                else if (lastDataPoint.Y < pAxis.ActualMinimum)
                {
                    minimumY = pAxis.ActualMinimum;

                    distance = (lastDataPoint.Y - minimumY) * pAxis.Scale;

                    pAxis.Pan(-distance);
                    pPlotPanel.InvalidatePlot(true);
                }
                pAxis.IsPanEnabled = bYPanEnabled;
            }
        }

        /// <summary>
        /// Zoom variant over all points of each series, with no time window. A high point raises
        /// the maximum to the next multiple of 10 above it; a low negative point lowers the minimum
        /// to the next multiple of 10 below it, for example -14 gives -20.
        /// </summary>
        private void TrimRange4YAxisOrg(ref PlotModel pPlotPanel)
        {
            int indexOfAxes = 0;
            SensorTypes eachSerieType = SensorTypes.Undefined;
            Axis pAxis;

            foreach (LineSeries eachSerie in pPlotPanel.Series)
            {
                eachSerieType = (SensorTypes)eachSerie.Tag;

                indexOfAxes = OxyPlotFind.IndexOfAxes(
                                                        eachSerieType,
                                                        false,
                                                        ref pPlotPanel);
                if (indexOfAxes == -1)
                {
                    continue;
                }

                pAxis = pPlotPanel.Axes[indexOfAxes];

                if (pAxis == null)
                {
                    continue;
                }

                foreach (DataPoint eachDataPoint in eachSerie.Points)
                {
                    if (eachDataPoint.Y > pAxis.ActualMaximum)
                    {
                        double boundaryMinimum = pAxis.ActualMinimum;
                        double boundaryMaximum = Math.Ceiling(eachDataPoint.Y / 10) * 10;

                        pAxis.Zoom(boundaryMinimum, boundaryMaximum);
                    }
                    else if (eachDataPoint.Y < pAxis.ActualMinimum)
                    {
                        double boundaryMinimum = 0;

                        if (eachDataPoint.Y > 0)
                        {
                            boundaryMinimum = Math.Ceiling(eachDataPoint.Y / 10) * 10;
                        }
                        else
                        {
                            boundaryMinimum = (eachDataPoint.Y * (-1));
                            boundaryMinimum = Math.Ceiling(boundaryMinimum / 10);
                            boundaryMinimum *= 10;
                            boundaryMinimum *= (-1);
                        }

                        double boundaryMaximum = pAxis.ActualMaximum;

                        pAxis.Zoom(boundaryMinimum, boundaryMaximum);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the axis and legend strings for a sensor type. The time axis is always titled Time
        /// with HH:mm:ss labels. Fan and temperature legend titles are left-aligned and padded with
        /// spaces to 24 and 16 characters, so Fan becomes Fan followed by 21 spaces. The
        /// temperature unit reflects CelsiusDegreeSelected at the time of the call;
        /// ChangeTemperatureUnit4PlotModel updates it later. Unlisted types get empty strings apart
        /// from the time axis.
        /// </summary>
        private void RetrieveDisplayString(SensorTypes sensorType,
                                            out string pLegendTitle,
                                            out string pXAxisTitle,
                                            out string pXAxisStringFormat,
                                            out string pYAxisTitle,
                                            out string pYAxisUnit,
                                            out string pYAxisStringFormat)
        {
            pLegendTitle = string.Empty;
            pXAxisTitle = string.Empty;
            pYAxisUnit = string.Empty;

            pXAxisStringFormat = string.Empty;
            pYAxisTitle = string.Empty;
            pYAxisStringFormat = string.Empty;

            pXAxisTitle = "Time";

            pXAxisStringFormat = "HH:mm:ss";

            switch (sensorType)
            {
                case SensorTypes.Fan:
                    pLegendTitle = string.Format("{0,-24}", sensorType.ToString());

                    pYAxisTitle = "Fan";
                    pYAxisUnit = "RPM";
                    pYAxisStringFormat = String.Empty;
                    break;

                case SensorTypes.Temperature:
                    pLegendTitle = string.Format("{0,-16}", sensorType.ToString());

                    pYAxisTitle = "Temperature";
                    pYAxisUnit = CelsiusDegreeSelected ? "℃" : "℉";
                    pYAxisStringFormat = string.Empty;
                    break;

                case SensorTypes.Voltage:
                    pLegendTitle = sensorType.ToString();

                    pYAxisTitle = "Voltage";
                    pYAxisUnit = "V";
                    pYAxisStringFormat = String.Empty;
                    break;

                case SensorTypes.Clock:
                    pLegendTitle = sensorType.ToString();

                    pYAxisTitle = "Clock";
                    pYAxisUnit = "MHz";
                    pYAxisStringFormat = String.Empty;
                    break;
            }
        }

        /// <summary>
        /// Copies the four channels of a SolidColorBrush into an OxyColor; a null brush gives
        /// OxyColors.Undefined.
        /// </summary>
        private OxyColor ToOxyColor(System.Windows.Media.Brush targetBrush)
        {
            OxyColor newOxyColor = OxyColors.Undefined;
            
            if (targetBrush == null)
            {
                return newOxyColor;
            }

            System.Windows.Media.SolidColorBrush pSolidColorBrush =
                                        targetBrush as System.Windows.Media.SolidColorBrush;

            System.Windows.Media.Color eachColor = pSolidColorBrush.Color;

            newOxyColor = OxyColor.FromArgb(
                Convert.ToByte(eachColor.A),
                Convert.ToByte(pSolidColorBrush.Color.R),
                Convert.ToByte(pSolidColorBrush.Color.G),
                Convert.ToByte(pSolidColorBrush.Color.B));

            return newOxyColor;
        }

        /// <summary>
        /// Six-colour overload: the time axis at index 0 gets majorGridlineColor, and the value
        /// axis at index 1 gets minorGridlineColor as its major gridline colour. Both axes must
        /// exist, which SetupPlotPanel guarantees.
        /// </summary>
        private void ChangeColor4PlotPanel(ref PlotModel pPlotPanel,
                                            OxyColor legendTitleForeground,
                                            OxyColor textForeground,
                                            OxyColor axisTitleForeground,
                                            OxyColor plotAreaBorderColor,
                                            OxyColor majorGridlineColor,
                                            OxyColor minorGridlineColor)
        {
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            pPlotPanel.Axes[0].MajorGridlineColor = majorGridlineColor;
            pPlotPanel.Axes[0].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[0].TextColor = textForeground;


            pPlotPanel.Axes[1].MajorGridlineColor = minorGridlineColor;
            pPlotPanel.Axes[1].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[1].TextColor = textForeground;
        }

        /// <summary>
        /// Used by OnControlColorChanged. It applies the border, legend and axis text colours, the
        /// x major gridline colour to the time axis at index 0, and the y major gridline colour to
        /// the value axis at index 1.
        /// </summary>
        private void ChangeColor4PlotPanel(ref PlotModel pPlotPanel,
                                            OxyColor legendTitleForeground,
                                            OxyColor textForeground,
                                            OxyColor axisTitleForeground,
                                            OxyColor plotAreaBorderColor,
                                            OxyColor xMajorGridlineColor,
                                            OxyColor xMinorGridlineColor,
                                            OxyColor yMajorGridlineColor,
                                            OxyColor yMinorGridlineColor
                                            )
        {
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            pPlotPanel.Axes[0].MajorGridlineColor = xMajorGridlineColor;
            pPlotPanel.Axes[0].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[0].TextColor = textForeground;


            pPlotPanel.Axes[1].MajorGridlineColor = yMajorGridlineColor;
            pPlotPanel.Axes[1].TitleColor = axisTitleForeground;
            pPlotPanel.Axes[1].TextColor = textForeground;
        }


        /// <summary>
        /// Converts the temperature model between units. It updates the value axis unit and range
        /// and rewrites every point of each temperature-tagged series. Sampling is restarted at the
        /// end only if it was running before.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModel(bool bCelciusDegree)
        {
            double newValue = 0;
            SensorTypes pSeriesTag = SensorTypes.Undefined;

            if (m_temperaturePlotModel == null)
            {
                return;
            }

            if (m_temperaturePlotModel.Axes.Count < 2)
            {
                return;
            }

            // Sampling is paused while the existing points are converted, and restarted at the
            // end if it was running.
            bool bWasRunning = CheckHardwareMonitorTimerRunning();
            StopHardwareMonitorTimer();

            m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Unit = 
                                                        CelsiusDegreeSelected ? "℃" : "℉";

            // 0 to 100 in Celsius and 32 to 212 in Fahrenheit cover the same span of temperatures.
            if (CelsiusDegreeSelected)
            {
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Minimum = 0;
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Maximum = 100;
            }
            else
            {
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Minimum = 32;
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Maximum = 212;
            }

            // Redraws with the new range before the points are converted; the second invalidation
            // below shows the converted data.
            m_temperaturePlotModel.InvalidatePlot(updateData: true);

            foreach (LineSeries lineSeries in m_temperaturePlotModel.Series)
            {
                // Series are filtered by Tag, so only series created for temperature readings are
                // converted.
                pSeriesTag = (SensorTypes)(lineSeries.Tag);

                if (pSeriesTag != SensorTypes.Temperature)
                {
                    continue;
                }

                for (int i = 0; i < lineSeries.Points.Count; i++)
                {
                    if (lineSeries.Points[i].Y != double.NaN)
                    {
                        if (bCelciusDegree)
                        {
                            newValue = UnitConverter.FahrenheitToCelsius(lineSeries.Points[i].Y);
                        }
                        else
                        {
                            newValue = UnitConverter.CelsiusToFahrenheit(lineSeries.Points[i].Y);
                        }
                    }
                    else
                    {
                        newValue = double.NaN;
                    }

                    // DataPoint is a struct, so each converted point replaces the old one at the
                    // same index and keeps its X.
                    lineSeries.Points[i] = new DataPoint(lineSeries.Points[i].X, newValue);
                }
            }

            m_temperaturePlotModel.InvalidatePlot(updateData: true);

            // Restarting goes through StartHardwareMonitorTimer, which keeps the existing series
            // and sets the interval from ScanInterval.
            if (bWasRunning)
            {
                StartHardwareMonitorTimer();
            }
        }

        /// <summary>
        /// Variant with wider axis limits: -200 to 200 in Celsius, or the same span in Fahrenheit,
        /// -328 to 392. It also sets absolute limits of 0 to 40 for Celsius and 32 to 140 for
        /// Fahrenheit, which bound panning and zooming. Unlike ChangeTemperatureUnit4PlotModel, it
        /// always starts the timer at the end, even if sampling was stopped before.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModelEx(bool bCelciusDegree)
        {
            double newValue = 0;
            SensorTypes pSeriesTag = SensorTypes.Undefined;

            double newAbsoluteMinimum = 0;
            double newAbsoluteMaximum = 0;

            if (m_temperaturePlotModel == null)
            {
                return;
            }

            if (m_temperaturePlotModel.Axes.Count < 2)
            {
                return;
            }

            StopHardwareMonitorTimer();

            m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Unit = 
                                                        CelsiusDegreeSelected ? "℃" : "℉";

            if (CelsiusDegreeSelected)
            {
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Minimum = -200;
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Maximum = 200;

                newAbsoluteMinimum = 0;
                newAbsoluteMaximum = 40;
            }
            else
            {
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Minimum = -328;
                m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].Maximum = 392;

                newAbsoluteMinimum = 32;
                newAbsoluteMaximum = 140;
            }

            m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].AbsoluteMinimum = 
                                                        newAbsoluteMinimum;

            m_temperaturePlotModel.Axes[VAL_AXES_INDEX_VALUE].AbsoluteMaximum =
                                                        newAbsoluteMaximum;

            m_temperaturePlotModel.InvalidatePlot(updateData: true);

            foreach (LineSeries lineSeries in m_temperaturePlotModel.Series)
            {
                pSeriesTag = (SensorTypes)(lineSeries.Tag);

                if (pSeriesTag != SensorTypes.Temperature)
                {
                    continue;
                }

                for (int i = 0; i < lineSeries.Points.Count; i++)
                {
                    if (lineSeries.Points[i].Y != double.NaN)
                    {
                        if (bCelciusDegree)
                        {
                            newValue = UnitConverter.FahrenheitToCelsius(lineSeries.Points[i].Y);
                        }
                        else
                        {
                            newValue = UnitConverter.CelsiusToFahrenheit(lineSeries.Points[i].Y);
                        }
                    }
                    else
                    {
                        newValue = double.NaN;
                    }

                    lineSeries.Points[i] = new DataPoint(lineSeries.Points[i].X, newValue);
                }
            }

            m_temperaturePlotModel.InvalidatePlot(updateData: true);

            StartHardwareMonitorTimer();
        }
        #endregion
    }
}
