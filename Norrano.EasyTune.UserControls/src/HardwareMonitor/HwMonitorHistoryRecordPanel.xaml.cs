/*
 * A WPF user control that samples hardware sensor readings on a timer, draws them live in an
 * OxyPlot chart, appends each sample to a per-day log, and replays a chosen day's log in a second
 * plot model. Start takes one sample at once and starts three timers: a dispatcher timer that
 * samples every RecordInterval seconds, a thread-pool timer that ends the run after RecordDuration
 * hours, and a one-second dispatcher timer for the elapsed-time text. Each sample adds points to
 * m_realtimePlotModel, goes to the log writer, and registers any new log file in m_logFiles and
 * RecordDays, the list behind the date combo box. Picking a date decodes that day's log into
 * m_recordPlotModel, and RecordTimePeriod records which of the two models the plot control shows.
 * Each model keeps a visibility list indexed like its Series, and the legend toggles update it.
 * Dependency properties drive colour, interval, sensor type, language and temperature unit through
 * their static change callbacks.
 */
namespace Norrano.EasyTune.UserControls.HardwareMonitor
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using Microsoft.Win32;
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using ToggleSwitch;
    using System.Timers;
    using System.Windows.Threading;
    using Norrano.MultiLanguage;
    using Norrano.Diagnostics;
    using Norrano.Engine.EnvironmentControl.HardwareMonitor;
    using Norrano.EnvironmentControl.Common.HardwareMonitor;
    using Norrano.EnvironmentControl.HardwareMonitor;
    using Norrano.EnvironmentControl.HardwareMonitor.Log;
    using Norrano.EnvironmentControl.Preferences;
    using Norrano.EasyTune.UserControls.Utilities;
    using Norrano.Maths;
    using OxyPlotFind = Norrano.OxyPlotControls.Data.OxyPlotFind;

    /// <summary>
    /// The history record panel of Hardware Monitor.
    /// </summary>
    public partial class HwMonitorHistoryRecordPanel : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// Raised by NotifyStateRecordChanged when a run starts, is stopped, or ends because the
        /// duration timer elapsed; the arguments carry the new state, RecordStartTime as the begin
        /// time and the current time as the end time.
        /// </summary>
        public delegate void RecordStateChangedEventHandler(Object sender, HistoryRecordStateChangedEventArgs e);
        public event RecordStateChangedEventHandler RecordStateChanged;

        #region Variable

        /// <summary>
        /// Defaults applied by InitDependencyProperties: a sample every 5 seconds for a run of 1
        /// hour. The interval and duration combo boxes select the items whose text matches these
        /// values, or their first item when none matches.
        /// </summary>
        private const int VAL_DEFAULT_RECORD_INTERVAL = 5;
        private const int VAL_DEFAULT_RECORD_DURATION = 1;
        private const int VAL_DEFAULT_RECORD_INTERVAL_MAX = 30;
        /// <summary>
        /// Also used by RetrieveTimeBoundary as the sample-count threshold for logs whose first two
        /// samples are 5 seconds apart: 24 samples × 5 s = 120 s, the two-minute window that method
        /// falls back to.
        /// </summary>
        private const int VAL_DEFAULT_RECORD_DURATION_MAX = 24;
        /// <summary>
        /// Width in seconds of the visible part of the time axis. A new run shows its first 60
        /// seconds, and once the newest point reaches the right end the view jumps to the 60
        /// seconds before it plus 5 seconds after it.
        /// </summary>
        private const double VAL_TIMESPANAXIS_DEFAULT_MAXIMUM = 60.0;
        /// <summary>
        /// Milliseconds between the last resume-from-suspend notice and the rebuild of the hardware
        /// monitor object in ResumeTimer_Elapsed.
        /// </summary>
        private const int VAL_POWER_RESUME_WAIT_TIME = 5000;

        #endregion

        #region Dependency Property

        // Using a DependencyProperty as the backing store for ControlColor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ControlColorProperty =
            DependencyProperty.Register("ControlColor", typeof(UserControlColor), typeof(HwMonitorHistoryRecordPanel),
                                        new UIPropertyMetadata(OnControlColorChanged));

        // Using a DependencyProperty as the backing store for RecordInterval.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RecordIntervalProperty =
            DependencyProperty.Register("RecordInterval", typeof(int), typeof(HwMonitorHistoryRecordPanel),
                                        new UIPropertyMetadata(OnRecordIntervalChanged));

        // Using a DependencyProperty as the backing store for RecordDuration.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RecordDurationProperty =
            DependencyProperty.Register("RecordDuration", typeof(int), typeof(HwMonitorHistoryRecordPanel),
                                        new UIPropertyMetadata(OnRecordDurationChanged));

        /// <summary>
        /// used by UI
        /// </summary>
        public static readonly DependencyProperty SensorTypeProperty =
            DependencyProperty.Register("SensorType", typeof(SensorTypes), typeof(HwMonitorHistoryRecordPanel),
                                        new UIPropertyMetadata(OnSensorTypeChanged));

        // Using a DependencyProperty as the backing store for LanguageIsoValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LanguageIsoValueProperty =
            DependencyProperty.Register("LanguageIsoValue", typeof(string), typeof(HwMonitorHistoryRecordPanel),
                                        new UIPropertyMetadata(OnLanguageIsoValueChanged));

        // Using a DependencyProperty as the backing store for CelsiusDegreeEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CelsiusDegreeEnabledProperty =
            DependencyProperty.Register("CelsiusDegreeEnabled", typeof(bool), typeof(HwMonitorHistoryRecordPanel),
                                        new UIPropertyMetadata(OnCelsiusDegreeEnabledChanged));

        /// <summary>
        /// Only a non-empty new value has an effect: OnLanguageIsoValueChanged queues
        /// LoadLanguageResource, which takes the language from MultiLanguagePath and not from this
        /// value.
        /// </summary>
        public string LanguageIsoValue
        {
            get { return (string)GetValue(LanguageIsoValueProperty); }
            set { SetValue(LanguageIsoValueProperty, value); }
        }

        /// <summary>
        /// Setting this recolours both plot models and the text controls through
        /// OnControlColorChanged; Unknown is ignored there.
        /// </summary>
        public UserControlColor ControlColor
        {
            get { return (UserControlColor)GetValue(ControlColorProperty); }
            set { SetValue(ControlColorProperty, value); }
        }

        /// <summary>
        /// Seconds between samples. OnRecordIntervalChanged ignores 0 and, once the sampling timer
        /// exists, applies a new value at once, keeping a running timer running and an idle timer
        /// idle.
        /// </summary>
        public int RecordInterval
        {
            get { return (int)GetValue(RecordIntervalProperty); }
            set { SetValue(RecordIntervalProperty, value); }
        }

        /// <summary>
        /// Time measured in hours.
        /// </summary>
        public int RecordDuration
        {
            // Read when a run starts: StartRecordDurationTimer turns it into the run length when
            // it creates the duration timer, and SetupTimeBoundary4PlotModle sets the time axis to
            // that many hours. Changing it while recording has no effect on the current run.
            get { return (int)GetValue(RecordDurationProperty); }
            set { SetValue(RecordDurationProperty, value); }
        }

        /// <summary>
        /// used by UI
        /// </summary>
        public SensorTypes SensorType
        {
            // Selects which of Voltage, FanSpeed and Temperature is shown. OnSensorTypeChanged
            // updates the three type buttons, which axis and series are visible in both models,
            // and the legend grid.
            get { return (SensorTypes)GetValue(SensorTypeProperty); }
            set { SetValue(SensorTypeProperty, value); }
        }

        /// <summary>
        /// Backed by CelsiusDegreeEnabledProperty. Set from AppPreferences at start-up and whenever
        /// the preference changes. Its callback converts temperature points already plotted, and
        /// UpdateSource4PlotPanel and UpdateHistoryData4PlotPanel read it for each new temperature
        /// point.
        /// </summary>
        public Boolean CelsiusDegreeSelected
        {
            get { return (Boolean)GetValue(CelsiusDegreeEnabledProperty); }
            set { SetValue(CelsiusDegreeEnabledProperty, value); }
        }

        #endregion

        #region Auto-Property

        /// <summary>
        /// Set only when the count timer goes from stopped to running, so a repeated start keeps
        /// the first value. It feeds the elapsed-time text and the BeginTime of every state event,
        /// including the Stop event of the same run.
        /// </summary>
        public DateTime RecordStartTime { get; protected set; }
        /// <summary>
        /// ItemsSource of the date combo box. One item per key in m_logFiles, whose Content is the
        /// date key text, kept in descending text order so index 0 holds the greatest key.
        /// </summary>
        public ObservableCollection<ComboBoxItem> RecordDays { get; protected set; }
        /// <summary>
        /// Which model the plot control shows: Unknown until the first Start or history load,
        /// RealTime for m_realtimePlotModel, History for m_recordPlotModel. The legend handlers
        /// choose the model and visibility list from it.
        /// </summary>
        public HardwareMonitorTimePeriods RecordTimePeriod { get; protected set; }
        /// <summary>
        /// The last state passed to NotifyStateRecordChanged. It is set even when nobody is
        /// subscribed to RecordStateChanged.
        /// </summary>
        public HistoryRecordStates RecordState { get; protected set; }

        /// <summary>
        /// Set to 60 in the constructor. Used as the visible window width in seconds by both
        /// SetupTimeBoundary4PlotModle and the scrolling step in UpdateSource4PlotPanel.
        /// </summary>
        public double TimeSpanViewMaximum { get; protected set; }

        #endregion

        #region Global Objects

        /// <summary>
        /// Source of the current sensor readings. InitObjects creates a default one when none is
        /// supplied, ResetHardwareMonitorControlObject replaces it only while not recording, and
        /// the resume handler nulls it so InitObjects builds a new one.
        /// </summary>
        private HardwareMonitorControl m_hardwareMonitorMgr = null;
        private AppPreferences m_preferencesMgr = null;
        /// <summary>
        /// Created on the first resume notice and disposed when it elapses, so a later resume
        /// creates a new one.
        /// </summary>
        private System.Timers.Timer m_powerResumeTimer = null;
        /// <summary>
        /// Runs on the thread pool. It ends the run after RecordDuration hours, and its handler
        /// disposes it at once so it acts only once per run.
        /// </summary>
        private System.Timers.Timer m_recordDurationTimer = null;
        /// <summary>
        /// Ticks every second on the UI thread and only refreshes the elapsed-time text.
        /// </summary>
        private DispatcherTimer m_recordCountTimer = null;
        /// <summary>
        /// The sampling timer. Its Tick runs on the UI thread, and its IsEnabled is what IsRunning
        /// and every recording check report.
        /// </summary>
        private DispatcherTimer m_hwMonitorDispatcherTimer = null;
        /// <summary>
        /// Created in the same step as the sampling timer. It is held while a sample is taken and
        /// while temperature points are converted; ChangeTemperatureUnit4PlotModel does nothing
        /// while it is still null.
        /// </summary>
        private Object m_historyRecordLock = null;

        /// <summary>
        /// Supplies the theme colours, brushes and the line-series colour palette; most drawing
        /// helpers return early while it is null.
        /// </summary>
        private OxyPlotPanelConfig m_refPlotPanelConfig = null;
        private PlotModel m_realtimePlotModel;
        /// <summary>
        /// The time axis of the live model, passed by ref to CreatePlotModel so that method can
        /// create it.
        /// </summary>
        private DateTimeAxis m_realtimeDateTimeAxis;
        /// <summary>
        /// The live model's value axes keyed by sensor type: one each for Voltage, FanSpeed and
        /// Temperature, enumerated in key order.
        /// </summary>
        private SortedDictionary<SensorTypes, LinearAxis> m_realtimeValueAxes;
        /// <summary>
        /// One flag per series of the live model, at the same index as the series in Series; the
        /// legend toggles write to it and sensor-type switches read it back.
        /// </summary>
        private List<Boolean> m_realtimeVisibleList;
        /// <summary>
        /// The history model, created on the first history load that finds data and reused after
        /// that; its Series are rebuilt for every day that is loaded.
        /// </summary>
        private PlotModel m_recordPlotModel;
        private DateTimeAxis m_recordDateTimeAxis;
        private SortedDictionary<SensorTypes, LinearAxis> m_recordValueAxes;
        /// <summary>
        /// One flag per series of the history model. It is copied from the live list whenever both
        /// lists have the same length.
        /// </summary>
        private List<Boolean> m_recordVisibleList;

        /// <summary>
        /// Appends each sample to the log; after each write its FileName tells which file received
        /// the sample.
        /// </summary>
        private LogRecord m_logWriter = null;
        /// <summary>
        /// Lists the existing log files and converts both file names and times to the date-key text
        /// used in m_logFiles and RecordDays.
        /// </summary>
        private LogRecordDirectory m_logDirectoryMgr = null;
        /// <summary>
        /// Handler LogFileMonitor_FileChanged expects change notices from it; Dispose disposes it
        /// when it is set.
        /// </summary>
        private MonitorLogRecordFileChange m_logFileMonitor = null;
        /// <summary>
        /// Date key to full file path. The keys are unique and sorted ascending; CheckNewLogFile
        /// searches the values by exact path.
        /// </summary>
        private SortedList<String, String> m_logFiles = null; // LogRecordFileDate - LogRecordFilePath
        /// <summary>
        /// Legend built in code: one toggle and title per series of the selected sensor type, four
        /// per row. It is placed in _grdMainPanel once and then only refilled.
        /// </summary>
        private UniformGrid m_newLegendGrid = null;

        #endregion

        #region Public Member Methods

        /// <summary>
        /// Initializes a new instance of the MonitorHistoryRecordPanel class.
        /// </summary>
        public HwMonitorHistoryRecordPanel()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MonitorHistoryRecordPanel class.
        /// </summary>
        /// <param name="oHardwareMonitorManager">HardwareMonitor object.</param>
        public HwMonitorHistoryRecordPanel(HardwareMonitorControl oHardwareMonitorManager)
        {
            // The named controls must exist before the defaults are set, because the change
            // callbacks touch the sensor-type buttons.
            InitializeComponent();
            // The change callbacks raised here find the timers, plot config and plot models still
            // null and return early, so only the sensor-type buttons are updated at this point.
            InitDependencyProperties();

            // In the designer only the defaults are set: no timers, no system event hooks and no
            // hardware access.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            TimeSpanViewMaximum = VAL_TIMESPANAXIS_DEFAULT_MAXIMUM;

            // The order matters: InitObjects must create the hardware monitor before
            // InitControlObjects reads a first sample from it to build the series.
            InitEventObjects();
            InitObjects(oHardwareMonitorManager);
            InitControlObjects();

            // Translates the control texts once at start-up; later language changes come through
            // OnLanguageIsoValueChanged.
            LoadLanguageResource();
        }

        /// <summary>
        /// Start the history record recorder.
        /// </summary>
        public void Start()
        {
            // Every run starts with empty live series. The series themselves stay, so the
            // visibility list indexes remain valid.
            ClearPoints4LineSeries(ref m_realtimePlotModel);

            // When history is shown, or nothing has been shown yet (Unknown), the history points
            // are dropped and the plot control switches to the live model.
            if (RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
            {
                ClearPoints4LineSeries(ref m_recordPlotModel);
                RecordTimePeriod = HardwareMonitorTimePeriods.RealTime;
                _oxyPlotControl.Model = m_realtimePlotModel;
            }

            // The time axis spans the run, from now to now plus RecordDuration hours, and the view
            // opens on its first 60 seconds.
            SetupTimeBoundary4PlotModle(ref m_realtimePlotModel, DateTime.Now, RecordDuration);
            // Takes one sample right away, so the chart and log get a point at the start instead
            // of one interval later. The handler ignores its arguments, so null is passed.
            HwMonitorDispatcherTimer_Tick(null, null);
            StartRecordingTimer();
            // The duration timer is a thread-pool timer; when it elapses it stops all three timers
            // and resets the controls on the UI thread.
            StartRecordDurationTimer();
            // Stamps RecordStartTime, which the elapsed-time text and the state events use.
            StartRecordCountTimer();

            // Queued to the UI thread, where it blocks for half a second before selecting the
            // first date. If that date is today, RecordDate_SelectionChanged keeps the live view
            // because recording is now running. No selection change fires when index 0 is already
            // selected. The Start event follows.
            Application.Current.Dispatcher.BeginInvoke(
                   System.Windows.Threading.DispatcherPriority.Normal,
                   new Action(() =>
                   {
                       System.Threading.Thread.Sleep(500);
                       _cmbRecordDate.SelectedIndex = 0;
                       this.NotifyStateRecordChanged(HistoryRecordStates.Start);
                   }));
        }

        /// <summary>
        /// Stop the history record recorder.
        /// </summary>
        public void Stop()
        {
            // Stops the three timers. Buttons and texts are left alone; the record switch handler
            // and the duration handler reset them through EnableControlObjects.
            StopRecordingTimer();
            StopRecordDurationTimer();
            StopRecordCountTimer();

            // The Stop event is queued to the dispatcher, so its EndTime is taken when it runs.
            // RecordStartTime is left unchanged, so BeginTime is the start of the run just
            // stopped.
            Application.Current.Dispatcher.BeginInvoke(
                   System.Windows.Threading.DispatcherPriority.Normal,
                   new Action(() =>
                   {
                       this.NotifyStateRecordChanged(HistoryRecordStates.Stop);
                   }));
        }

        /// <summary>
        /// Checks whether the recorder is start or not.
        /// </summary>
        /// <returns>Returns true if the recorder was started.</returns>
        public Boolean IsRunning()
        {
            // Reports only the sampling timer; the duration and count timers are not checked.
            return CheckRecordingTimerRunning();
        }

        /// <summary>
        /// Resets the HardwareMonitor object that owner of the control.
        /// </summary>
        /// <param name="oHardwareMonitorManager">HardwareMonitor object.</param>
        public void ResetHardwareMonitorControlObject(HardwareMonitorControl oHardwareMonitorManager)
        {
            // The monitor object cannot be swapped while samples are being taken.
            if (CheckRecordingTimerRunning())
            {
                return;
            }

            // A null argument means a new default monitor is built, and it is switched to the
            // Default source when it reports another one.
            if (oHardwareMonitorManager != null)
            {
                this.m_hardwareMonitorMgr = null;
                this.m_hardwareMonitorMgr = oHardwareMonitorManager;
            }
            else
            {
                this.m_hardwareMonitorMgr = null;
                this.m_hardwareMonitorMgr = new HardwareMonitorControl();

                if (this.m_hardwareMonitorMgr.SourceType != HardwareMonitorSourceTypes.Default)
                {
                    this.m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.Default);
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by the this object.
        /// The method is implemented this objece of the IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            // Releases the timers and subscriptions, then suppresses finalization, because
            // Dispose(false) releases nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by this object.
        /// </summary>
        /// <param name="disposing">true if called from Dispose; false if called from Finalize.</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Only the Dispose() path releases anything.
            if (disposing)
            {
                StopRecordingTimer();
                StopRecordDurationTimer();
                StopRecordCountTimer();

                // The log file monitor and the preferences object are owned by this control and
                // disposed with it.
                if (m_logFileMonitor != null)
                {
                    m_logFileMonitor.Dispose();
                }

                if (m_preferencesMgr != null)
                {
                    m_preferencesMgr.Dispose();
                }

                // SystemEvents is static and keeps its handlers, and so this control, alive until
                // they are removed; the same goes for the dispatcher's ShutdownStarted hook.
                SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
                this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
                // Also drops a pending resume timer, so a late resume cannot rebuild objects after
                // disposal.
                StopPowerResumeTimer();
            }
        }

        #endregion

        #region Private Member Methods

        /// <summary>
        /// Initializes the global objects.
        /// </summary>
        /// <param name="oHardwareMonitorManager">HardwareMonitor object.</param>
        private void InitObjects(HardwareMonitorControl oHardwareMonitorManager)
        {
            // Receives RecordInterval below; with the default that is 5, a 5-second sampling
            // timer.
            Int32 iScanTime = 0;

            try
            {
                // A supplied monitor always replaces the current one. Without one, a new default
                // monitor is built only when none exists, which is why the resume handler nulls
                // the field before calling this method.
                if (oHardwareMonitorManager != null)
                {
                    m_hardwareMonitorMgr = oHardwareMonitorManager;
                }
                else
                {
                    if (m_hardwareMonitorMgr == null)
                    {
                        m_hardwareMonitorMgr = new HardwareMonitorControl();

                        if (this.m_hardwareMonitorMgr.SourceType != HardwareMonitorSourceTypes.Default)
                        {
                            this.m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.Default);
                        }
                    }
                }

                // The preferences object is created once. Setting CelsiusDegreeSelected here
                // raises the unit callback, which returns early because m_historyRecordLock is
                // only created further down in this method.
                if (m_preferencesMgr == null)
                {
                    m_preferencesMgr = new AppPreferences();
                    CelsiusDegreeSelected = m_preferencesMgr.IsCelsiusTemperatureUnit();
                    // The preference change event may come from another thread; the handler moves
                    // the update to the dispatcher.
                    m_preferencesMgr.TemperatureUnitChanged += Preferences_TemperatureUnitChanged;
                }

                iScanTime = RecordInterval;

                // The sampling timer and its lock are created together and only once, so a later
                // call from the resume handler keeps the running timer and its interval.
                if (m_hwMonitorDispatcherTimer == null)
                {
                    m_hwMonitorDispatcherTimer = new DispatcherTimer();
                    m_hwMonitorDispatcherTimer.Tick += new EventHandler(HwMonitorDispatcherTimer_Tick);
                    m_hwMonitorDispatcherTimer.Interval = TimeSpan.FromSeconds((double)(iScanTime));
                    m_historyRecordLock = new object();
                }

                // Refreshes the elapsed-time text once per second while recording.
                if (m_recordCountTimer == null)
                {
                    m_recordCountTimer = new DispatcherTimer();
                    m_recordCountTimer.Tick += new EventHandler(RecordCountDispatcherTimer_Elapsed);
                    m_recordCountTimer.Interval = TimeSpan.FromSeconds(1.0);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the debug console, and the control carries on with
                // whatever objects were created before the exception.
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Initializes the global event objects.
        /// </summary>
        private void InitEventObjects()
        {
            // Loaded sets the font sizes, PowerModeChanged stops recording on suspend and rebuilds
            // the monitor after resume, and ShutdownStarted disposes the control.
            this.Loaded += HwMonitorHistoryRecordPanel_Loaded;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Sets the default interval, duration, colour and sensor type through the dependency
        /// properties, creates the RecordDays collection before InitDateCombobox binds to it, and
        /// starts with RecordTimePeriod Unknown.
        /// </summary>
        private void InitDependencyProperties()
        {
            this.ControlColor = UserControlColor.Blue;
            this.RecordInterval = VAL_DEFAULT_RECORD_INTERVAL;
            this.RecordDuration = VAL_DEFAULT_RECORD_DURATION;
            this.SensorType = SensorTypes.Voltage;

            if (RecordDays == null)
            {
                RecordDays = new ObservableCollection<ComboBoxItem>();
            }

            this.RecordTimePeriod = HardwareMonitorTimePeriods.Unknown;
        }

        /// <summary>
        /// Initializes the control objects.
        /// </summary>
        private void InitControlObjects()
        {
            // Checks the button of the current sensor type and puts the controls in their idle
            // state; at this point m_logFiles is still null, so the remove button starts disabled.
            SwitchSensorTypeButton(this.SensorType);
            this.EnableControlObjects(false);

            if (m_refPlotPanelConfig == null)
            {
                m_refPlotPanelConfig = new OxyPlotPanelConfig();
            }

            if (m_logWriter == null)
            {
                m_logWriter = new LogRecord();
            }

            // The combo boxes select the items matching the current values before their
            // SelectionChanged handlers are attached, so this first selection does not write back
            // to the properties.
            InitRecordIntervalCombobox(RecordInterval);
            InitRecordDurationCombobox(RecordDuration);
            ChangeForeground4ControlObjects(this.ControlColor);

            #region Initialize Plot Control

            // Builds the live model with a time axis and three value axes; CreatePlotModel also
            // creates the axis dictionary returned through the ref argument.
            this.CreatePlotModel(ref m_realtimeDateTimeAxis, ref m_realtimeValueAxes, out m_realtimePlotModel);
            _oxyPlotControl.Model = m_realtimePlotModel;
            _oxyPlotControl.Background = System.Windows.Media.Brushes.Transparent;

            // Fixes the time axis to the default duration from now, so the empty chart already has
            // a sensible range before the first run.
            this.SetupTimeBoundary4PlotModle(ref m_realtimePlotModel, DateTime.Now, RecordDuration);
            HardwareMonitoredDataCollection hwMonitoredDatas = new HardwareMonitoredDataCollection();

            // refresh the current monitored data
            m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hwMonitoredDatas, false, false);
            // Series are created from this one first sample: one per sensor it reports, each shown
            // only if its type is the selected one. A sensor missing from this sample never gets a
            // series, and later samples from it are skipped. The visibility list becomes all true,
            // one entry per series.
            this.LoadData4PlotPanel(this.SensorType, ref m_realtimePlotModel, ref m_realtimeValueAxes, ref hwMonitoredDatas, ref m_realtimeVisibleList);

            // Stacks the visible value axis and collapses the hidden ones; then the legend lists
            // the series of the current type.
            this.UpdateAxesPosition(ref m_realtimeValueAxes);
            this.ShowSymbol4PlotModel(this.SensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);

            #endregion

            // Fills the date combo box. If it has items, the first is selected, which loads that
            // day's history into the chart.
            InitDateCombobox();
        }

        /// <summary>
        /// Initializes the RecordDays combobox.
        /// </summary>
        private void InitDateCombobox()
        {
            // Creates the helpers on first use so that a repeated call reuses them.
            if (m_logDirectoryMgr == null)
            {
                m_logDirectoryMgr = new LogRecordDirectory();
            }

            if (m_logFiles == null)
            {
                m_logFiles = new SortedList<string, string>();
            }

            try
            {
                // The list is filled only while the combo box is empty, so the handler is attached
                // once and existing items are never listed twice.
                if (_cmbRecordDate.Items.Count == 0)
                {
                    // GetFiles fills the date-key to path map from the log directory.
                    m_logDirectoryMgr.GetFiles(ref m_logFiles);

                    if (m_logFiles.Count > 0)
                    {
                        IList<string> keys = m_logFiles.Keys;
                        // Keys are listed in descending text order. For example, keys "01", "03",
                        // "02" become items "03", "02", "01".
                        var orderedKeys = from t in keys
                                          orderby t descending
                                          select t;

                        ComboBoxItem dateGroup;
                        foreach (String key in orderedKeys)
                        {
                            dateGroup = new ComboBoxItem();
                            dateGroup.Content = key;
                            RecordDays.Add(dateGroup);
                        }
                    }

                    // Binding RecordDays makes later inserts and removals in AddRecordLogFile and
                    // RemoveRecordLogFile show up in the combo box.
                    _cmbRecordDate.ItemsSource = RecordDays;
                    _cmbRecordDate.SelectionChanged += RecordDate_SelectionChanged;
                    ChangeForeground4RecordDateComboBoxControlObjects(this.ControlColor);
                }

                // Selecting the first item raises RecordDate_SelectionChanged, which loads that
                // day into the history model when recording is not running.
                if (_cmbRecordDate.Items.Count > 0)
                {
                    _cmbRecordDate.SelectedIndex = 0;
                }

                // The remove button depends on both the duration combo box state and whether any
                // log file is known, so it is reset after the list is filled.
                ResetRemoveRecordDateConrtolObject();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Initializes the RecordInterval combobox.
        /// </summary>
        /// <param name="scanInterval">record interval</param>
        private void InitRecordIntervalCombobox(Int32 scanInterval)
        {
            // Looks for the item whose text equals the interval, ignoring case, and counts the
            // items before it. With items "5", "10", "30" and an interval of 10 the index is 1;
            // with no match the first item is selected.
            int iIndex = 0;
            Boolean bIsChecked = false;
            String strValue = String.Empty;

            foreach (ComboBoxItem item in _cmbRecordInterval.Items)
            {
                // ComboBoxItemCollection
                strValue = item.Content as String;

                if (String.Compare(strValue, scanInterval.ToString(), true) != 0)
                {
                    ++iIndex;
                    continue;
                }
                else
                {
                    bIsChecked = true;
                    break;
                }
            }

            _cmbRecordInterval.SelectedIndex = bIsChecked ? iIndex : 0;
            _cmbRecordInterval.SelectionChanged += RecordInterval_SelectionChanged;
        }

        /// <summary>
        /// Initializes the RecordDuration combobox.
        /// </summary>
        /// <param name="scanDuration">record duration</param>
        private void InitRecordDurationCombobox(Int32 scanDuration)
        {
            // Same matching as the interval combo box: for a duration of 1 the item with text "1"
            // is selected, or the first item when no item has that text.
            int iIndex = 0;
            Boolean bIsChecked = false;
            String strValue = String.Empty;

            foreach (ComboBoxItem item in _cmbRecordDuration.Items)
            {
                // ComboBoxItemCollection
                strValue = item.Content as String;

                if (String.Compare(strValue, scanDuration.ToString(), true) != 0)
                {
                    ++iIndex;
                    continue;
                }
                else
                {
                    bIsChecked = true;
                    break;
                }
            }

            _cmbRecordDuration.SelectedIndex = bIsChecked ? iIndex : 0;
            _cmbRecordDuration.SelectionChanged += RecordDuration_SelectionChanged;
        }

        /// <summary>
        /// Exactly the button of the given type is checked; Unknown or any other type unchecks all
        /// three.
        /// </summary>
        private void SwitchSensorTypeButton(SensorTypes sensorType)
        {
            _btnTypeVoltage.IsChecked = (sensorType == SensorTypes.Voltage);
            _btnTypeFanSpeed.IsChecked = (sensorType == SensorTypes.FanSpeed);
            _btnTypeTemperature.IsChecked = (sensorType == SensorTypes.Temperature);
        }

        /// <summary>
        /// Enables control objects.
        /// </summary>
        /// <param name="bStartRecording">Enables the control objects if the value is false.</param>
        private void EnableControlObjects(Boolean bStartRecording)
        {
            // controle objects of columnRecordState
            _cmbRecordDate.IsEnabled = true;
            // The flag is true while recording. The date and interval combo boxes stay usable in
            // both states; only the duration combo box (and through it the remove button) is
            // disabled while recording, since the duration is read only when a run starts.
            _cmbRecordInterval.IsEnabled = true;
            _cmbRecordDuration.IsEnabled = bStartRecording ? false : true;
            // Runs after the duration combo box state is set, because the remove button takes its
            // state from it.
            ResetRemoveRecordDateConrtolObject();

            _txtTimeConsuming.Text = "00:00:00";
            // Setting IsChecked from code does not raise Click, so this does not start or stop a
            // run.
            _btnRecordSwitch.IsChecked = bStartRecording;
        }

        /// <summary>
        /// The remove button is enabled only when the duration combo box is enabled (not recording)
        /// and at least one log file is known; during a run a day's log cannot be deleted.
        /// </summary>
        private void ResetRemoveRecordDateConrtolObject()
        {
            Boolean bEnabled = false;

            _btnRemoveRecordDate.IsEnabled = _cmbRecordDuration.IsEnabled;

            if (_cmbRecordDuration.IsEnabled)
            {
                if (m_logFiles == null || m_logFiles.Count == 0)
                {
                    bEnabled = false;
                }
                else
                {
                    bEnabled = true;
                }

                _btnRemoveRecordDate.IsEnabled = bEnabled;
            }
        }

        /// <summary>
        /// Changes the fore color of the control objects.
        /// </summary>
        /// <param name="controlColor">fore color</param>
        private void ChangeForeground4ControlObjects(UserControlColor controlColor)
        {
            // Nothing changes for the Unknown colour, without the plot config, or when the config
            // returns no brush for the colour.
            if (controlColor == UserControlColor.Unknown)
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            SolidColorBrush foreColor;
            m_refPlotPanelConfig.Convert4ContentForeground(controlColor, out foreColor);

            if (foreColor == null)
            {
                return;
            }

            _txtRecordDateTitle.Foreground = foreColor;
            _cmbRecordDate.Foreground = foreColor;

            _txtRecordIntervalTitle.Foreground = foreColor;
            _cmbRecordInterval.Foreground = foreColor;

            _txtRecordDurationTitle.Foreground = foreColor;
            _cmbRecordDuration.Foreground = foreColor;

            _txtWarmingNote.Foreground = foreColor;

            // Each item gets the brush too; items added later in AddRecordLogFile copy the first
            // item's foreground to match.
            if (_cmbRecordDate.Items != null)
            {
                foreach (ComboBoxItem item in _cmbRecordDate.Items)
                {
                    item.Foreground = foreColor;
                }
            }

            if (_cmbRecordInterval.Items != null)
            {
                foreach (ComboBoxItem item in _cmbRecordInterval.Items)
                {
                    item.Foreground = foreColor;
                }
            }

            if (_cmbRecordDuration.Items != null)
            {
                foreach (ComboBoxItem item in _cmbRecordDuration.Items)
                {
                    item.Foreground = foreColor;
                }
            }
        }

        /// <summary>
        /// Changes the fore color of the control objects.
        /// </summary>
        /// <param name="controlColor">fore color</param>
        private void ChangeForeground4RecordDateComboBoxControlObjects(UserControlColor controlColor)
        {
            // Recolours only the date combo box and its items. It runs after the date list is
            // filled, because the items do not exist yet when the other controls are coloured.
            if (controlColor == UserControlColor.Unknown)
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            SolidColorBrush foreColor;
            m_refPlotPanelConfig.Convert4ContentForeground(controlColor, out foreColor);

            if (foreColor == null)
            {
                return;
            }
                 
            _cmbRecordDate.Foreground = foreColor;

            if (_cmbRecordDate.Items != null)
            {
                foreach (ComboBoxItem item in _cmbRecordDate.Items)
                {
                    item.Foreground = foreColor;
                }
            }
        }

        /// <summary>
        /// Changes the color of these control objects.
        /// </summary>
        /// <param name="newControlColor">color</param>
        private void ChangeColor4ControlObjects(UserControlColor newControlColor)
        {
            // Both plot models are recoloured when they exist, so switching between live and
            // history views keeps the theme; the text controls follow through
            // ChangeForeground4ControlObjects.
            if (newControlColor == UserControlColor.Unknown)
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            try
            {
                OxyColor axisTitleColor;
                OxyColor textColor;
                OxyColor majorColor;
                OxyColor minorColor;
                OxyColor frameColor;
                OxyColor gridColor;
                OxyColor plotAreaBackColor;
                OxyColor plotBackColor;

                // The eight theme colours are fetched once and applied to each model in turn.
                m_refPlotPanelConfig.GetDisplayColor(newControlColor, out axisTitleColor, out textColor, out majorColor, out minorColor, out frameColor,
                                                     out gridColor, out plotAreaBackColor, out plotBackColor);

                if (m_realtimePlotModel != null)
                {
                    m_refPlotPanelConfig.ConvertColor4PlotPanel(ref m_realtimePlotModel, axisTitleColor, textColor, majorColor, minorColor, frameColor,
                                                                         gridColor, plotAreaBackColor, plotBackColor);
                    m_realtimePlotModel.InvalidatePlot(true);
                }

                if (m_recordPlotModel != null)
                {
                    m_refPlotPanelConfig.ConvertColor4PlotPanel(ref m_recordPlotModel, axisTitleColor, textColor, majorColor, minorColor, frameColor,
                                                                         gridColor, plotAreaBackColor, plotBackColor);
                    m_recordPlotModel.InvalidatePlot(true);
                }

                // The plot control is redrawn once more for whichever model it currently shows.
                _oxyPlotControl.InvalidatePlot(true);
                this.ChangeForeground4ControlObjects(newControlColor);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Starts the timer of recording the history message.
        /// </summary>
        private void StartRecordingTimer()
        {
            // Does nothing while the timer is running, so a second Start keeps the current
            // interval and schedule.
            if (m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            if (m_hwMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }

            int iScanTime = 0;
            iScanTime = RecordInterval;

            StartRecordingTimer(iScanTime);
        }

        /// <summary>
        /// Starts the timer of recording the history message.
        /// </summary>
        /// <param name="newScanTime">record interval</param>
        private void StartRecordingTimer(int newScanTime)
        {
            // With the same interval a running timer is left alone and an idle one is started.
            // With a different interval the timer is stopped, given the new interval and started,
            // so the next tick is one full new interval away.
            if (m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            Int32 iInterval = newScanTime;
            TimeSpan newInterval = TimeSpan.FromSeconds((double)(iInterval));

            if (m_hwMonitorDispatcherTimer.Interval.CompareTo(newInterval) == 0)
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

                m_hwMonitorDispatcherTimer.Interval = newInterval;
            }

            m_hwMonitorDispatcherTimer.Start();
        }

        /// <summary>
        /// Changes the interval time of unning the timer of recording the history message.
        /// </summary>
        /// <param name="newScanTime">record interval</param>
        private void ChangeInterval4RecordingTimer(int newScanTime)
        {
            // Applies a new interval only when it differs. A running timer is stopped and
            // restarted so the change takes effect; an idle timer stays idle. Example: running at
            // 5 s and set to 10 s, the next sample comes 10 s after the change.
            Int32 iInterval = 0;
            TimeSpan newInterval;
            Boolean bRetRunning = false;

            if (m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            iInterval = newScanTime;
            newInterval = TimeSpan.FromSeconds((double)(iInterval));

            if (m_hwMonitorDispatcherTimer.Interval.CompareTo(newInterval) != 0)
            {
                if (m_hwMonitorDispatcherTimer.IsEnabled)
                {
                    m_hwMonitorDispatcherTimer.Stop();
                    bRetRunning = true;
                }

                m_hwMonitorDispatcherTimer.Interval = newInterval;

                if (bRetRunning)
                {
                    m_hwMonitorDispatcherTimer.Start();
                }
            }
        }

        /// <summary>
        /// Stops the timer of recording the history message.
        /// </summary>
        private void StopRecordingTimer()
        {
            // Safe to call when the timer was never created or is already stopped.
            if (m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            if (!m_hwMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }

            m_hwMonitorDispatcherTimer.Stop();
        }

        /// <summary>
        /// False while the timer does not exist, otherwise the timer's IsEnabled.
        /// </summary>
        private Boolean CheckRecordingTimerRunning()
        {
            Boolean bRunning = false;

            if (m_hwMonitorDispatcherTimer == null)
            {
                return bRunning;
            }

            bRunning = m_hwMonitorDispatcherTimer.IsEnabled;
            return bRunning;
        }

        /// <summary>
        /// The first resume creates and starts a 5000 ms timer. Another resume before it elapses
        /// stops and starts it again, which restarts the countdown, so the rebuild happens 5
        /// seconds after the last resume.
        /// </summary>
        private void StartPowerResumeTimer()
        {
            if (m_powerResumeTimer == null)
            {
                this.m_powerResumeTimer = new System.Timers.Timer(VAL_POWER_RESUME_WAIT_TIME);
                this.m_powerResumeTimer.Elapsed += ResumeTimer_Elapsed;
                this.m_powerResumeTimer.Start();
            }
            else
            {
                this.m_powerResumeTimer.Stop();
                this.m_powerResumeTimer.Start();
            }
        }

        /// <summary>
        /// Disposes and clears the timer so the next resume creates a fresh one.
        /// </summary>
        private void StopPowerResumeTimer()
        {
            if (m_powerResumeTimer == null)
            {
                return;
            }

            this.m_powerResumeTimer.Stop();
            this.m_powerResumeTimer.Dispose();
            this.m_powerResumeTimer = null;
        }

        private void ResumeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Raised on a thread-pool thread by System.Timers.Timer, so the work is queued to the
            // dispatcher thread. Disposing the timer first means this runs once per resume.
            // Recording is not restarted here.
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                StopPowerResumeTimer();

                try
                {
                    // With the field null and a null argument, InitObjects builds a new monitor;
                    // the preferences and timers already exist and are kept.
                    this.m_hardwareMonitorMgr = null;
                    this.InitObjects(null);
                }
                catch (Exception ex)
                {
                    DebugConsole.WriteLine(ex.ToString());
                }
            }));
        }

        /// <summary>
        /// Creates a timer lasting RecordDuration hours; for example 1 hour gives 3,600,000 ms and
        /// 24 hours gives 86,400,000 ms. RecordDuration must be positive, since a zero interval
        /// makes the timer constructor throw. An existing timer is only restarted, with its
        /// original interval.
        /// </summary>
        private void StartRecordDurationTimer()
        {
            double dRecordDurationMilliSeconds = 0.0;

            if (m_recordDurationTimer == null)
            {
                dRecordDurationMilliSeconds = TimeSpan.FromHours(RecordDuration).TotalMilliseconds;
                this.m_recordDurationTimer = new System.Timers.Timer((double)(dRecordDurationMilliSeconds));
                this.m_recordDurationTimer.Elapsed += RecordDurationTimer_Elapsed;
                this.m_recordDurationTimer.Start();
            }
            else
            {
                this.m_recordDurationTimer.Stop();
                this.m_recordDurationTimer.Start();
            }
        }

        /// <summary>
        /// Disposed and cleared on every stop, so each new run creates a timer from the current
        /// RecordDuration.
        /// </summary>
        private void StopRecordDurationTimer()
        {
            if (m_recordDurationTimer == null)
            {
                return;
            }

            this.m_recordDurationTimer.Stop();
            this.m_recordDurationTimer.Dispose();
            this.m_recordDurationTimer = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the run's time is up.
        /// </summary>
        private void RecordDurationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Disposing the timer first means this handler acts only once per run.
                StopRecordDurationTimer();

                if (CheckRecordingTimerRunning())
                {
                    StopRecordingTimer();
                }

                if (CheckRecordCountTimerRunning())
                {
                    StopRecordCountTimer();
                }

                // The controls and the Stop event belong to the UI thread, so their update is
                // queued to the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        // Resets controls
                        this.EnableControlObjects(false);
                        // The event's EndTime is taken when this queued action runs.
                        this.NotifyStateRecordChanged(HistoryRecordStates.Stop);
                    }));
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Starts the timer of counting the consumed time.
        /// </summary>
        private void StartRecordCountTimer()
        {
            // Does nothing while running, so RecordStartTime keeps the start of the current run.
            if (m_recordCountTimer == null)
            {
                return;
            }

            if (m_recordCountTimer.IsEnabled)
            {
                return;
            }

            // Stamped just before the timer starts, so the first tick a second later shows
            // "00:00:01".
            this.RecordStartTime = DateTime.Now;
            m_recordCountTimer.Start();
        }

        /// <summary>
        /// Stops the timer of counting the consumed time.
        /// </summary>
        private void StopRecordCountTimer()
        {
            // Stops the elapsed-time updates; the text keeps its last value until
            // EnableControlObjects resets it.
            if (m_recordCountTimer == null)
            {
                return;
            }

            if (!m_recordCountTimer.IsEnabled)
            {
                return;
            }

            m_recordCountTimer.Stop();
        }

        /// <summary>
        /// False while the timer does not exist, otherwise its IsEnabled.
        /// </summary>
        private Boolean CheckRecordCountTimerRunning()
        {
            Boolean bRunning = false;

            if (m_recordCountTimer == null)
            {
                return bRunning;
            }

            bRunning = m_recordCountTimer.IsEnabled;
            return bRunning;
        }

        /// <summary>
        /// Registers a day's log in m_logFiles and in the date list. Empty arguments and a date
        /// that is already registered are ignored. The item is inserted in the list's descending
        /// date order, and copies the first item's foreground so it matches the current colour theme.
        /// </summary>
        private void AddRecordLogFile(String targetDate, String targetFilePath)
        {
            if (targetDate.Length == 0 || targetFilePath.Length == 0)
            {
                return;
            }

            if (RecordDays == null)
            {
                return;
            }

            // A date already in the map is skipped, so repeated sample ticks and file-change
            // notices for the same day add only one entry.
            if (m_logFiles.ContainsKey(targetDate))
            {
                return;
            }

            try
            {
                m_logFiles.Add(targetDate, targetFilePath);

                ComboBoxItem dateGroup = new ComboBoxItem();
                dateGroup.Content = targetDate;

                if (RecordDays.Count > 0)
                {
                    // Takes the foreground of the first existing item, which
                    // ChangeForeground4RecordDateComboBoxControlObjects set to the theme brush.
                    dateGroup.Foreground = RecordDays[0].Foreground;
                }

                // The map and the list get the same key, so RecordDays stays in step with
                // m_logFiles.
                RecordDays.Insert(FindInsertPosition4RecordDays(targetDate), dateGroup);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Finds where a new date key belongs in the descending list: it collects the current item
        /// texts, adds the key, sorts descending, and returns the key's position, matching without
        /// regard to case. Example: items "03", "01" and key "02" sort to "03", "02", "01", giving
        /// 1. An empty list gives 0; an empty key gives -1.
        /// </summary>
        private Int32 FindInsertPosition4RecordDays(String targetDate)
        {
            Int32 iIndex = 0;
            String strDateGroup;
            List<String> dateGroups = new List<String>();

            if (RecordDays.Count == 0)
            {
                return iIndex;
            }

            if (targetDate.Length == 0)
            {
                iIndex = -1;
                return iIndex;
            }

            foreach (ComboBoxItem dateGroup in RecordDays)
            {
                strDateGroup = dateGroup.Content as String;
                dateGroups.Add(strDateGroup);
            }

            dateGroups.Add(targetDate);

            {
                int iNth = 0;

                var fixedKeys = from t in dateGroups
                                orderby t descending
                                select t;

                iIndex = -1;
                foreach (String fixedKey in fixedKeys)
                {
                    if (String.Compare(targetDate, fixedKey, true) != 0)
                    {
                        iNth++;
                        continue;
                    }
                    else
                    {
                        iIndex = iNth;
                        break;
                    }
                }

                return iIndex;
            }
        }

        /// <summary>
        /// Deletes a day's log. For today's date the entry stays in the map and the list and only
        /// the file is deleted, and only when the map holds that date. For any other date the entry
        /// and its item are removed and a neighbouring item is selected before the file is deleted.
        /// </summary>
        private void RemoveRecordLogFile(String targetDate, String targetFilePath)
        {
            if (targetDate.Length == 0 || targetFilePath.Length == 0)
            {
                return;
            }

            if (RecordDays == null || RecordDays.Count == 0)
            {
                return;
            }

            try
            {
                // Today's key is built with the same helper that makes the other keys, and the
                // comparison is ordinal and case-sensitive.
                String strTodayDateGroup = m_logDirectoryMgr.ToDateString(DateTime.Now);

                if (String.Compare(strTodayDateGroup, targetDate) == 0)
                {
                    if (!m_logFiles.ContainsKey(targetDate))
                    {
                        return;
                    }
                }
                else
                {
                    m_logFiles.Remove(targetDate);

                    String strDateGroup;
                    int iIndex = 0;

                    // When no item matches, the loop ends with the index equal to the item count,
                    // which the clamp below turns into the last item.
                    for (iIndex = 0; iIndex < RecordDays.Count; iIndex++)
                    {
                        strDateGroup = RecordDays[iIndex].Content as String;

                        if (String.Compare(strDateGroup, targetDate) == 0)
                        {
                            RecordDays.RemoveAt(iIndex);
                            break;
                        }
                    }

                    // The item that took the removed one's place is selected, or the new last
                    // item. Example: three items, the third removed, index 2 is clamped to 1. The
                    // selection loads that day; an empty list selects nothing.
                    if (RecordDays.Count > 0)
                    {
                        if (iIndex >= RecordDays.Count)
                        {
                            iIndex = RecordDays.Count - 1;
                        }

                        this._cmbRecordDate.SelectedIndex = iIndex;
                    }
                }

                // The file is deleted only when it still exists, so a file already removed
                // elsewhere is not an error.
                if (File.Exists(targetFilePath))
                {
                    File.Delete(targetFilePath);
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Records the new state first, then raises the event with RecordStartTime as the begin
        /// time and the current time as the end time.
        /// </summary>
        private void NotifyStateRecordChanged(HistoryRecordStates newRecordState)
        {
            this.RecordState = newRecordState;

            if (this.RecordStateChanged == null)
            {
                return;
            }

            HistoryRecordStateChangedEventArgs eventArgs = new HistoryRecordStateChangedEventArgs();
            eventArgs.NewState = newRecordState;
            eventArgs.BeginTime = RecordStartTime;
            eventArgs.EndTime = DateTime.Now;

            this.RecordStateChanged(this, eventArgs);
        }

        /// <summary>
        /// A log file is new when its full path is not among the map's values; the search is a
        /// linear scan with exact comparison.
        /// </summary>
        private Boolean CheckNewLogFile(String fileName)
        {
            Boolean isNewFile = false;
            Int32 index = -1;

            index = m_logFiles.IndexOfValue(fileName);
            isNewFile = (index == -1);

            return isNewFile;
        }

        #endregion

        #region  Event Handler

        /// <summary>
        /// Sets the font sizes of the titles, combo boxes, note and switch to 12, and the
        /// elapsed-time text to 18.
        /// </summary>
        private void HwMonitorHistoryRecordPanel_Loaded(Object sender, RoutedEventArgs e)
        {
            _txtRecordDateTitle.FontSize = 12;
            _cmbRecordDate.FontSize = 12;
            _txtRecordIntervalTitle.FontSize = 12;
            _cmbRecordInterval.FontSize = 12;
            _txtRecordDurationTitle.FontSize = 12;
            _cmbRecordDuration.FontSize = 12;
            _txtWarmingNote.FontSize = 12;
            _btnRecordSwitch.FontSize = 12;

            _txtTimeConsuming.FontSize = 18;
        }

        private void HwMonitorHistoryRecordPanel_Unloaded(Object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Suspend stops the run through Stop, Resume schedules a rebuild of the monitor 5 seconds
        /// later, and a status change is only logged. A run stopped by suspend is not restarted
        /// after resume.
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
                    StartPowerResumeTimer();
                    break;
                case PowerModes.StatusChange:
                    Console.WriteLine("\tPowerModes.StatusChange");
                    break;
            }

            Console.WriteLine("SystemEvents_PowerModeChanged: exit");
        }

        /// <summary>
        /// Disposes the control when the UI thread's dispatcher shuts down, so the timers and the
        /// static SystemEvents hook are released even without an explicit Dispose.
        /// </summary>
        private void Dispatcher_ShutdownStarted(Object sender, EventArgs e)
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Reads the preference on the raising thread, then sets the dependency property on the
        /// dispatcher, since it may only be set on the UI thread.
        /// </summary>
        private void Preferences_TemperatureUnitChanged(object sender, System.EventArgs e)
        {
            Boolean bCelsius = m_preferencesMgr.IsCelsiusTemperatureUnit();

            Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        CelsiusDegreeSelected = bCelsius;
                    }));
        }

        /// <summary>
        /// This method gets the monitored data from HardwareMonitor and saves the message in file.
        /// </summary>
        private void HwMonitorDispatcherTimer_Tick(Object sender, EventArgs e)
        {
            // Also called directly by Start with null arguments, so it uses neither of them.
            try
            {
                // Shares the lock with ChangeTemperatureUnit4PlotModel, so a unit conversion never
                // runs in the middle of adding a sample's points.
                lock (m_historyRecordLock)
                {
                    // One timestamp for the whole sample: every series gets its point at the same
                    // X value, taken before the readings are fetched.
                    DateTime previousPausedTime = DateTime.Now;

                    // refresh the current monitored data
                    HardwareMonitoredDataCollection hwMonitoredDatas = new HardwareMonitoredDataCollection();
                    // A fresh collection is filled with the current readings from the monitor.
                    m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hwMonitoredDatas, false, false);

                    // update the real-time UI
                    this.UpdateSource4PlotPanel(this.SensorType, previousPausedTime, ref m_realtimePlotModel, ref hwMonitoredDatas);
                    // Redraws the control right after the points are added; UpdateSource4PlotPanel
                    // may also have scrolled the time axis.
                    _oxyPlotControl.InvalidatePlot(true);

                    // write the contents to file
                    m_logWriter.Log(ref hwMonitoredDatas);
                    // After the write, FileName names the file that received it. An unknown path
                    // means a new file, for example a run's first sample or the first sample of a
                    // new day, and its date key is added to the map and the list.
                    if (this.CheckNewLogFile(m_logWriter.FileName))
                    {
                        String strTargetDate = String.Empty;
                        String strLogFileName = String.Empty;

                        strLogFileName = Path.GetFileName(m_logWriter.FileName);
                        // The date key comes from the file name alone, not from the full path.
                        strTargetDate = m_logDirectoryMgr.ToDateString(strLogFileName);
                        this.AddRecordLogFile(strTargetDate, m_logWriter.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Updates the elapsed recording time.
        /// </summary>
        private void RecordCountDispatcherTimer_Elapsed(object sender, EventArgs e)
        {
            // Elapsed time since RecordStartTime, shown as hours, minutes and seconds; for example
            // 1 h 2 min 3 s shows "01:02:03". The hours part leaves out whole days, so 25 hours
            // would show "01:00:00".
            TimeSpan timeSpan = DateTime.Now - this.RecordStartTime;
            string strTime = string.Empty;

            strTime = string.Format("{0:hh\\:mm\\:ss}", timeSpan);
            _txtTimeConsuming.Text = strTime;
        }
        #endregion

        #region XAML Control Event Handler

        /// <summary>
        /// Each type button only sets SensorType; OnSensorTypeChanged does the rest, including
        /// checking this button and unchecking the others.
        /// </summary>
        private void ButtonTypeVoltage_Click(Object sender, RoutedEventArgs e)
        {
            this.SensorType = SensorTypes.Voltage;
        }

        private void ButtonTypeTemperature_Click(Object sender, RoutedEventArgs e)
        {
            this.SensorType = SensorTypes.Temperature;
        }

        private void ButtonTypeFanSpeed_Click(Object sender, RoutedEventArgs e)
        {
            this.SensorType = SensorTypes.FanSpeed;
        }

        /// <summary>
        /// The toggle's state after the click decides: checked starts a run and disables the
        /// duration combo box, unchecked stops it and resets the controls to idle.
        /// </summary>
        private void ButtonRecordSwitch_Click(Object sender, RoutedEventArgs e)
        {
            Boolean bIsChecked = ((sender as ToggleButton).IsChecked == true);

            if (bIsChecked == true)
            {
                Start();
                EnableControlObjects(true);
            }
            else
            {
                Stop();
                EnableControlObjects(false);
            }
        }

        /// <summary>
        /// Every guard has to pass: known log files, a non-empty list, a selected item with
        /// non-empty text, and a non-empty path in the map for that text. The button is disabled
        /// while recording, so this runs only between runs.
        /// </summary>
        private void ButtonRemoveRecordDate_Click(Object sender, RoutedEventArgs e)
        {
            if (m_logFiles == null || m_logFiles.Count == 0)
            {
                return;
            }

            if (RecordDays == null || RecordDays.Count == 0)
            {
                return;
            }
            
            if (_cmbRecordDate.SelectedIndex == -1)
            {
                return;
            }

            ComboBoxItem item = _cmbRecordDate.SelectedItem as ComboBoxItem;

            if (item == null)
            {
                return;
            }

            String strDate = item.Content as String;

            if (strDate == null || strDate.Length == 0)
            {
                return;
            }

            String strFilePath;

            if (!m_logFiles.TryGetValue(strDate, out strFilePath))
            {
                return;
            }

            if (strFilePath.Length == 0)
            {
                return;
            }

            // The points of the model now shown are cleared before the removal, so the deleted day
            // no longer appears; RemoveRecordLogFile then selects another day, which loads it.
            switch (this.RecordTimePeriod)
            {
                case HardwareMonitorTimePeriods.History:

                    if (m_recordPlotModel != null)
                    {
                        ClearPoints4LineSeries(ref m_recordPlotModel);
                    }

                    break;
                case HardwareMonitorTimePeriods.RealTime:

                    if (m_realtimePlotModel != null)
                    {
                        ClearPoints4LineSeries(ref m_realtimePlotModel);
                    }

                    break;
                default:
                    break;
            }

            RemoveRecordLogFile(strDate, strFilePath);
        }

        /// <summary>
        /// Any change of the date selection, by the user or by code, loads that day or returns to
        /// the live view, as ShowHistoryPlotPanel decides.
        /// </summary>
        private void RecordDate_SelectionChanged(Object sender, RoutedEventArgs e)
        {
            ComboBox control = sender as ComboBox;

            if (control == null)
            {
                return;
            }

            ComboBoxItem item = control.SelectedItem as ComboBoxItem;

            if (item == null)
            {
                return;
            }

            String strValue = item.Content as String;

            // The item text must not be empty; an empty text loads nothing.
            if (strValue.Length == 0)
            {
                return;
            }

            Console.WriteLine("{0} is selected.", strValue);
            this.ShowHistoryPlotPanel(strValue);
        }

        /// <summary>
        /// Item text must be integer text such as "10". Setting RecordInterval reaches
        /// OnRecordIntervalChanged, which retimes the sampling timer at once.
        /// </summary>
        private void RecordInterval_SelectionChanged(Object sender, RoutedEventArgs e)
        {
            ComboBox control = sender as ComboBox;

            if (control == null)
            {
                return;
            }

            ComboBoxItem item = control.SelectedItem as ComboBoxItem;

            if (item == null)
            {
                return;
            }

            Int32 iValue = Convert.ToInt32(item.Content);
            RecordInterval = iValue;
        }

        /// <summary>
        /// Item text must be integer text. The value is only stored here and takes effect when the
        /// next run starts.
        /// </summary>
        private void RecordDuration_SelectionChanged(Object sender, RoutedEventArgs e)
        {
            ComboBox control = sender as ComboBox;

            if (control == null)
            {
                return;
            }

            ComboBoxItem item = control.SelectedItem as ComboBoxItem;

            if (item == null)
            {
                return;
            }

            Int32 iValue = Convert.ToInt32(item.Content);
            RecordDuration = iValue;
        }

        /// <summary>
        /// Called when a file that is being watched has changed.
        /// </summary>
        /// <param name="sender">the object that triggered the event</param>
        /// <param name="e">otherwise</param>
        private void LogFileMonitor_FileChanged(object sender, FileSystemEventArgs e)
        {
            // File-change notices can come from a worker thread. Only Changed notices count, and
            // only while recording; the date key is then added on the UI thread.
            string caseInfo = String.Format("File: {0} {1}", e.FullPath, e.ChangeType);
            Console.WriteLine(caseInfo);

            if (e.ChangeType != System.IO.WatcherChangeTypes.Changed)
            {
                return;
            }

            if (!CheckRecordingTimerRunning())
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        String strTargetDate = String.Empty;
                        // The key is built from the file name part of the notice; AddRecordLogFile
                        // skips a day already listed.
                        strTargetDate = m_logDirectoryMgr.ToDateString(e.Name);
                        this.AddRecordLogFile(strTargetDate, e.FullPath);
                    }));
        }

        #endregion

        #region Dependency Event Handler

        /// <summary>
        /// Recolours this instance; failures are only logged to the debug console.
        /// </summary>
        private static void OnControlColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HwMonitorHistoryRecordPanel hmp = obj as HwMonitorHistoryRecordPanel;

            if (hmp == null)
            {
                return;
            }

            try
            {
                UserControlColor newControlColor = UserControlColor.Unknown;
                newControlColor = (UserControlColor)(args.NewValue);
                hmp.ChangeColor4ControlObjects(newControlColor);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Ignored until InitObjects has created the sampling timer, and for a value of 0, so no
        /// zero-length interval is ever applied.
        /// </summary>
        private static void OnRecordIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HwMonitorHistoryRecordPanel hmp = obj as HwMonitorHistoryRecordPanel;

            if (hmp == null)
            {
                return;
            }

            if (hmp.m_hwMonitorDispatcherTimer == null)
            {
                return;
            }

            Int32 iNewInterval = 0;
            iNewInterval = Convert.ToInt32(args.NewValue);

            if (iNewInterval == 0)
            {
                return;
            }

            hmp.ChangeInterval4RecordingTimer(iNewInterval);
        }

        private static void OnRecordDurationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        
        }

        /// <summary>
        /// Passes the new type on to SwitchSensorType4PlotModel, which ignores Unknown.
        /// </summary>
        private static void OnSensorTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HwMonitorHistoryRecordPanel hmp = obj as HwMonitorHistoryRecordPanel;

            if (hmp == null)
            {
                return;
            }

            SensorTypes newSensorType = SensorTypes.Unknown;
            newSensorType = (SensorTypes)args.NewValue;
            hmp.SwitchSensorType4PlotModel(newSensorType);
        }

        /// <summary>
        /// Only a non-empty value queues a reload of the language resource on the dispatcher.
        /// </summary>
        private static void OnLanguageIsoValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HwMonitorHistoryRecordPanel hmp = obj as HwMonitorHistoryRecordPanel;

            if (hmp == null)
            {
                return;
            }

            String strLanguageIsoValue = args.NewValue as String;

            if (strLanguageIsoValue.Length == 0)
            {
                return;
            }

            // The reload is queued to the UI thread because it sets the texts of the controls.
            Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    // Loads language resources and translates UI control objects.
                    hmp.LoadLanguageResource();
                }));
        }

        /// <summary>
        /// Converts the temperature points already plotted to the new unit.
        /// </summary>
        private static void OnCelsiusDegreeEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HwMonitorHistoryRecordPanel hmp = obj as HwMonitorHistoryRecordPanel;

            if (hmp == null)
            {
                return;
            }

            Boolean bNewState = false;
            bNewState = (Boolean)(args.NewValue);
            hmp.ChangeTemperatureUnit4PlotModel(bNewState);
        }

        #endregion

        #region PlotPanel Method
        ////////////////////////////
        // OxyPlot
        ////////////////////////////

        private void CreatePlotModel(ref DateTimeAxis pDateTimeAxis, ref SortedDictionary<SensorTypes, LinearAxis> pLinearAxes, out PlotModel pNewPlotModel)
        {
            // Sets return value
            // Always assign a value to the return value.
            pNewPlotModel = null;

            // The names follow the out parameters of GetDisplayColor in order: legend title, text,
            // axis title, frame, gridline, background, major and minor gridline colours.
            OxyColor legendTitleForeground;
            OxyColor textForeground;
            OxyColor axisTitleForeground;
            OxyColor frameColor;
            OxyColor gridlineColor;
            OxyColor backgroundColor;
            OxyColor majorGridlineColor;
            OxyColor minorGridlineColor;

            m_refPlotPanelConfig.GetDisplayColor(ControlColor, out legendTitleForeground, out textForeground, out axisTitleForeground, out frameColor, out gridlineColor,
                                                 out backgroundColor, out majorGridlineColor, out minorGridlineColor);

            if (pDateTimeAxis == null)
            {
                // Creates Date-Time-X-Axis
                pDateTimeAxis = new DateTimeAxis();
            }

            // An existing time axis object is reused and all its settings are reset here.
            pDateTimeAxis.Position = AxisPosition.Bottom;
            pDateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
            pDateTimeAxis.MajorGridlineThickness = 1.0;
            pDateTimeAxis.MajorGridlineColor = gridlineColor;
            // With StartPosition 1 and EndPosition 0 OxyPlot reverses the axis, so earlier times
            // are drawn at the right and later times at the left.
            pDateTimeAxis.StartPosition = 1.0;
            pDateTimeAxis.EndPosition = 0.0;
            pDateTimeAxis.IntervalType = DateTimeIntervalType.Auto;
            pDateTimeAxis.StringFormat = "HH:mm:ss";
            pDateTimeAxis.TitleColor = axisTitleForeground;
            pDateTimeAxis.TextColor = textForeground;
            pDateTimeAxis.TickStyle = TickStyle.None;
            // Panning is allowed and the mouse wheel does not zoom. Axis.Zoom is ignored while
            // IsZoomEnabled is false, which is why the code turns zoom on just around its own Zoom
            // calls.
            pDateTimeAxis.IsPanEnabled = true;
            pDateTimeAxis.IsZoomEnabled = false;

            // Creates Multi-Value-Y-Axis
            if (pLinearAxes == null)
            {
                // A dictionary is created if none was given; the existing one is cleared, and
                // further down a new dictionary replaces the caller's reference.
                pLinearAxes = new SortedDictionary<SensorTypes, LinearAxis>();
            }

            if (pLinearAxes.Count > 0)
            {
                pLinearAxes.Clear();
            }

            // One value axis per supported type, each visible only when it is the selected type.
            // Their keys are the type names, which series refer to through YAxisKey.
            LinearAxis voltageY1Axis = this.CreateLinearAxisY(SensorTypes.Voltage, majorGridlineColor, minorGridlineColor, axisTitleForeground, textForeground);
            voltageY1Axis.IsAxisVisible = (this.SensorType == SensorTypes.Voltage);

            LinearAxis fanSpeedY1Axis = this.CreateLinearAxisY(SensorTypes.FanSpeed, majorGridlineColor, minorGridlineColor, axisTitleForeground, textForeground);
            fanSpeedY1Axis.IsAxisVisible = (this.SensorType == SensorTypes.FanSpeed);

            LinearAxis temperatureY1Axis = this.CreateLinearAxisY(SensorTypes.Temperature, majorGridlineColor, minorGridlineColor, axisTitleForeground, textForeground);
            temperatureY1Axis.IsAxisVisible = (this.SensorType == SensorTypes.Temperature);

            pLinearAxes = new SortedDictionary<SensorTypes, LinearAxis>();
            pLinearAxes.Add(SensorTypes.Voltage, voltageY1Axis);
            pLinearAxes.Add(SensorTypes.FanSpeed, fanSpeedY1Axis);
            pLinearAxes.Add(SensorTypes.Temperature, temperatureY1Axis);

            PlotModel newPlotModel = new PlotModel()
            {
                PlotAreaBorderColor = frameColor, // plot area border
                LegendTitleColor = legendTitleForeground,
                LegendTextColor = textForeground, // text forecolor
                LegendOrientation = LegendOrientation.Horizontal,
                LegendPlacement = LegendPlacement.Outside,
                LegendPosition = LegendPosition.BottomLeft,
            };

            // The time axis is always added first, so Axes[0] is the time axis, which
            // ShowHistoryPlotPanel relies on when it enables zoom on a new history model.
            newPlotModel.Axes.Add(pDateTimeAxis);

            foreach (LinearAxis val in pLinearAxes.Values)
            {
                newPlotModel.Axes.Add(val);
            }

            // Sets return value
            pNewPlotModel = newPlotModel;

            // OxyPlot's own legend stays hidden; ShowSymbol4PlotModel builds a legend of toggle
            // switches instead.
            pNewPlotModel.IsLegendVisible = false;
        }

        /// <summary>
        /// Shows one toggle switch and title for each series of the given type, four per row. For
        /// example, six voltage series give two rows and a height of 40. Each switch's Tag is its
        /// series' index in Series, and its checked state comes from the visibility list at that
        /// index.
        /// </summary>
        private void ShowSymbol4PlotModel(SensorTypes sensorType, ref PlotModel pPlotModel, ref List<Boolean> pLineSeriesVisibleList)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            if (pLineSeriesVisibleList == null || pLineSeriesVisibleList.Count == 0)
            {
                return;
            }

            double dRows = 0;
            int iTotalCount = 0;
            int iRows = 0;

            SolidColorBrush textColor;
            m_refPlotPanelConfig.GetTextForeground(out textColor);

            iTotalCount = 0;
            // Every series is cast to LineSeries and its Tag to SensorTypes, so every series in
            // the model must be a LineSeries tagged with its type, as the series builders in this
            // class make them.
            foreach (LineSeries item in pPlotModel.Series)
            {
                SensorTypes whoType = (SensorTypes)(item.Tag);

                if (whoType != sensorType)
                {
                    continue;
                }

                ++iTotalCount;
            }

            if (iTotalCount == 0)
            {
                return;
            }

            dRows = iRows = 0;
            dRows = iTotalCount;

            iRows = Convert.ToInt32(Math.Ceiling(dRows / (double)4));

            // The grid is created and placed in row 4, columns 2 to 4 of the main panel only once;
            // later calls clear and refill it.
            if (m_newLegendGrid == null)
            {
                m_newLegendGrid = new UniformGrid();

                Grid.SetColumn(m_newLegendGrid, 2);
                Grid.SetColumnSpan(m_newLegendGrid, 3);
                Grid.SetRow(m_newLegendGrid, 4);
                m_newLegendGrid.Margin = new System.Windows.Thickness(30, 0, 0, 0);
                _grdMainPanel.Children.Add(m_newLegendGrid);
            }

            if (m_newLegendGrid.Children.Count > 0)
            {
                m_newLegendGrid.Children.Clear();
            }

            // The row count is the ceiling of count divided by 4, and each row is 20 units high.
            m_newLegendGrid.Rows = iRows;
            m_newLegendGrid.Columns = 4;
            m_newLegendGrid.Height = (double)(iRows * 20);

            foreach (LineSeries item in pPlotModel.Series)
            {
                SensorTypes curType = (SensorTypes)(item.Tag);

                if (curType == sensorType)
                {
                    StackPanel pStackPanel = new StackPanel();
                    pStackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;

                    Int32 iLegend = pPlotModel.Series.IndexOf(item);

                    // Symbol (HorizontalToggleSwitch)
                    HorizontalToggleSwitch horizontalToggleSwitch = new HorizontalToggleSwitch();
                    // The switch's checked background takes the series colour, so it matches the
                    // line it controls.
                    horizontalToggleSwitch.CheckedBackground = m_refPlotPanelConfig.ConvertToOxyColor(item.Color);
                    horizontalToggleSwitch.Tag = iLegend;
                    horizontalToggleSwitch.FontSize = 12;
                    // The initial state is set before the Checked and Unchecked handlers are
                    // attached, so building the legend does not change any series.
                    horizontalToggleSwitch.IsChecked = pLineSeriesVisibleList[iLegend];
                    horizontalToggleSwitch.Style = (Style)this.FindResource("iOS5ToggleSwitchStyle");

                    horizontalToggleSwitch.Checked += new RoutedEventHandler(CheckBoxLegendSymbol_Checked);
                    horizontalToggleSwitch.Unchecked += new RoutedEventHandler(CheckBoxLegendSymbol_Unchecked);
                    pStackPanel.Children.Add(horizontalToggleSwitch);


                    // Title (TextBlock)
                    TextBlock titleStackPanel = new TextBlock();
                    // The title text carries the series' type in its Tag, like the series itself.
                    titleStackPanel.Text = item.Title;
                    titleStackPanel.Tag = item.Tag;
                    titleStackPanel.Foreground = textColor;
                    titleStackPanel.Margin = new Thickness(2, 0, 0, 0);
                    titleStackPanel.FontSize = 12;

                    pStackPanel.Children.Add(titleStackPanel);

                    m_newLegendGrid.Children.Add(pStackPanel);
                }
            }
        }

        /// <summary>
        /// Only toggle switches are acted on; anything else is ignored.
        /// </summary>
        private void CheckBoxLegendSymbol_Unchecked(Object sender, RoutedEventArgs e)
        {
            HorizontalToggleSwitch horizontalToggleSwitch = sender as HorizontalToggleSwitch;

            if (horizontalToggleSwitch == null)
            {
                return;
            }

            ShowLineSeriesbyLegendSymbol(horizontalToggleSwitch, false);
        }

        private void CheckBoxLegendSymbol_Checked(Object sender, RoutedEventArgs e)
        {
            HorizontalToggleSwitch horizontalToggleSwitch = sender as HorizontalToggleSwitch;

            if (horizontalToggleSwitch == null)
            {
                return;
            }

            ShowLineSeriesbyLegendSymbol(horizontalToggleSwitch, true);
        }

        /// <summary>
        /// Shows or hides the series whose index is in the switch's Tag, in the model now
        /// displayed. The same index in the other model's list and series changes too when both
        /// visibility lists have the same length. Example: live and history with 12 series each,
        /// turning off index 3 hides series 3 in both; with 12 against 10 only the displayed model
        /// changes.
        /// </summary>
        private void ShowLineSeriesbyLegendSymbol(HorizontalToggleSwitch sender, Boolean bShowWave)
        {
            // Nothing happens before any model has been shown, or when the model for the current
            // view does not exist.
            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.Unknown)
            {
                return;
            }

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.History && m_recordPlotModel == null)
            {
                return;
            }

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.RealTime && m_realtimePlotModel == null)
            {
                return;
            }

            PlotModel plotModel;
            SensorTypes type;
            Boolean showLineSeries;
            Int32 index;
            PlotModel backPlotModel;

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                plotModel = m_realtimePlotModel;
                backPlotModel = m_recordPlotModel;
            }
            else
            {
                plotModel = m_recordPlotModel;
                backPlotModel = m_realtimePlotModel;
            }

            if (plotModel.Series.Count == 0)
            {
                return;
            }

            showLineSeries = bShowWave;

            type = this.SensorType;

            if (type == SensorTypes.Unknown)
            {
                return;
            }

            index = Convert.ToInt32(sender.Tag);

            if (index < 0)
            {
                return;
            }

            Boolean copyLineSeries = false;

            // The displayed model's flag is always updated when the index is in range;
            // copyLineSeries records whether the other model's list took the change too, and only
            // then is the other model's series changed.
            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                if (index < m_realtimeVisibleList.Count)
                {
                    m_realtimeVisibleList[index] = showLineSeries;
                }

                if (m_recordVisibleList != null && 
                    (m_realtimeVisibleList.Count == m_recordVisibleList.Count) && 
                    (index < m_recordVisibleList.Count))
                {
                    m_recordVisibleList[index] = showLineSeries;
                    copyLineSeries = true;
                }
            }
            else
            {
                if (index < m_recordVisibleList.Count)
                {
                    m_recordVisibleList[index] = showLineSeries;
                }

                if (m_realtimeVisibleList != null &&
                    (m_realtimeVisibleList.Count == m_recordVisibleList.Count) &&
                    (index < m_realtimeVisibleList.Count))
                {
                    m_realtimeVisibleList[index] = showLineSeries;
                    copyLineSeries = true;
                }
            }

            // The series and the flag are changed separately, and both must stay in range, so a
            // list shorter than Series does not stop the series from changing.
            if (index < plotModel.Series.Count)
            {
                plotModel.Series[index].IsVisible = showLineSeries;
                plotModel.InvalidatePlot(true);
            }

            if (backPlotModel != null)
            {
                if (copyLineSeries && index < backPlotModel.Series.Count)
                {
                    backPlotModel.Series[index].IsVisible = showLineSeries;
                    backPlotModel.InvalidatePlot(true);
                }
            }
        }

        private void ShowSymbol4PlotModelBak(SensorTypes sensorType, ref PlotModel pPlotModel, ref List<Boolean> pLineSeriesVisibleList)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            if (pLineSeriesVisibleList == null || pLineSeriesVisibleList.Count == 0)
            {
                return;
            }

            double dRows = 0;
            int iTotalCount = 0;
            int iRows = 0;

            SolidColorBrush foreColor;
            m_refPlotPanelConfig.GetTextForeground(out foreColor);

            iTotalCount = 0;
            foreach (LineSeries item in pPlotModel.Series)
            {
                SensorTypes whoType = (SensorTypes)(item.Tag);

                if (whoType != sensorType)
                {
                    continue;
                }

                ++iTotalCount;
            }

            if (iTotalCount == 0)
            {
                return;
            }

            dRows = iRows = 0;
            dRows = iTotalCount;

            iRows = Convert.ToInt32(Math.Ceiling(dRows / (double)4));

            if (m_newLegendGrid == null)
            {
                m_newLegendGrid = new UniformGrid();

                Grid.SetColumn(m_newLegendGrid, 2);
                Grid.SetColumnSpan(m_newLegendGrid, 3);
                Grid.SetRow(m_newLegendGrid, 3);
                _grdMainPanel.Children.Add(m_newLegendGrid);
            }

            if (m_newLegendGrid.Children.Count > 0)
            {
                m_newLegendGrid.Children.Clear();
            }

            m_newLegendGrid.Rows = iRows;
            m_newLegendGrid.Columns = 4;
            m_newLegendGrid.Height = (double)(iRows * 20);

            foreach (LineSeries item in pPlotModel.Series)
            {
                SensorTypes curType = (SensorTypes)(item.Tag);

                if (curType == sensorType)
                {
                    CheckBox legend = new CheckBox();
                    legend.Content = item.Title;
                    legend.Tag = item.Tag;
                    legend.Foreground = foreColor;
                    legend.Click += new RoutedEventHandler(CheckBoxLegendSymbol_Click);

                    Int32 iLegend = pPlotModel.Series.IndexOf(item);
                    legend.IsChecked = pLineSeriesVisibleList[iLegend];
                    
                    m_newLegendGrid.Children.Add(legend);
                }
            }
        }

        private void ShowSymbol4PlotModel(SensorTypes sensorType, ref PlotModel pPlotModel)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            double dRows = 0;
            int iTotalCount = 0;
            int iRows = 0;

            SolidColorBrush foreColor;
            m_refPlotPanelConfig.GetTextForeground(out foreColor);

            iTotalCount = 0;
            foreach (LineSeries item in pPlotModel.Series)
            {
                SensorTypes whoType = (SensorTypes)(item.Tag);

                if (whoType != sensorType)
                {
                    continue;
                }

                ++iTotalCount;
            }

            if (iTotalCount == 0)
            {
                return;
            }

            dRows = iRows = 0;
            dRows = iTotalCount;

            iRows = Convert.ToInt32(Math.Ceiling(dRows / (double)4));

            if (m_newLegendGrid == null)
            {
                m_newLegendGrid = new UniformGrid();
            }

            if (m_newLegendGrid.Children.Count > 0)
            {
                m_newLegendGrid.Children.Clear();
            }

            m_newLegendGrid.Rows = iRows;
            m_newLegendGrid.Columns = 4;
            m_newLegendGrid.Height = (double)(iRows * 20);

            foreach (LineSeries item in pPlotModel.Series)
            {
                SensorTypes curType = (SensorTypes)(item.Tag);

                if (curType == sensorType)
                {
                    CheckBox legend = new CheckBox();
                    legend.Content = item.Title;
                    legend.Tag = item.Tag;
                    legend.Foreground = foreColor;
                    legend.IsChecked = item.IsVisible;
                    legend.Click += new RoutedEventHandler(CheckBoxLegendSymbol_Click);
                    m_newLegendGrid.Children.Add(legend);
                }
            }

            Grid.SetColumn(m_newLegendGrid, 2);
            Grid.SetColumnSpan(m_newLegendGrid, 3);
            Grid.SetRow(m_newLegendGrid, 3);
            _grdMainPanel.Children.Add(m_newLegendGrid);
        }

        private void CheckBoxLegendSymbol_Click(Object sender, RoutedEventArgs e)
        {
            CheckBox checkedBox = sender as CheckBox;

            if (checkedBox == null)
            {
                return;
            }

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.Unknown)
            {
                return;
            }

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.History && m_recordPlotModel == null)
            {
                return;
            }

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.RealTime && m_realtimePlotModel == null)
            {
                return;
            }

            PlotModel plotModel;

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                plotModel = m_realtimePlotModel;
            }
            else
            {
                plotModel = m_recordPlotModel;
            }
            if (plotModel.Series.Count == 0)
            {
                return;
            }

            String strName = String.Empty;
            SensorTypes type = SensorTypes.Unknown;
            Boolean showLineSeries = false;

            strName = checkedBox.Content as String;
            type = (SensorTypes)checkedBox.Tag;

            if (type == SensorTypes.Unknown)
            {
                return;
            }

            Boolean? isChecked = checkedBox.IsChecked;

            if (!isChecked.HasValue)
            {
                showLineSeries = false;
            }
            else
            {
                showLineSeries = (Boolean)(checkedBox.IsChecked);
            }

            ElementCollection<Series> allLines = plotModel.Series;
            Int32 iIndex = OxyPlotFind.IndexOf(ref allLines, strName, type);

            if (iIndex == -1)
            {
                return;
            }

            if (this.RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                if (iIndex < m_realtimeVisibleList.Count)
                {
                    m_realtimeVisibleList[iIndex] = showLineSeries;
                }
            }
            else
            {
                if (iIndex < m_recordVisibleList.Count)
                {
                    m_recordVisibleList[iIndex] = showLineSeries;
                }
            }

            plotModel.Series[iIndex].IsVisible = showLineSeries;
            plotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds a value axis for one sensor type with a localized title and a fixed range: fan
        /// speed 0 to 10000 RPM in steps of 1000, voltage 0 to 20 V in steps of 5, and temperature
        /// 0 to 100 ℃ or the same span in Fahrenheit, 32 to 212 ℉, in steps of 20.
        /// </summary>
        private LinearAxis CreateLinearAxisY(SensorTypes sensorType, OxyColor majorGridlineColor, OxyColor minorGridlineColor, OxyColor axisTitleForeground, OxyColor textForeground)
        {
            const Int32 VAL_MAJOR_STEP_TEMPERATURE = 20;

            const Int32 VAL_MAJOR_STEP_VOLTAGE = 5;

            const Int32 VAL_MAJOR_STEP_FAN_SPEED = 1000;

            // Creates the object of return value
            LinearAxis newYAxis = new LinearAxis();

            // Assigns common property value
            newYAxis.Position = AxisPosition.Left;
            // Dashed major gridlines, no ticks, and zoom and pan allowed, but only inside the
            // absolute bounds set at the end.
            newYAxis.MajorGridlineStyle = LineStyle.Dash;
            newYAxis.MajorGridlineThickness = 1.0;
            newYAxis.MajorGridlineColor = majorGridlineColor;
            // The key is the type name; series reach their axis through YAxisKey with this key.
            newYAxis.Key = sensorType.ToString();
            newYAxis.TickStyle = TickStyle.None;
            newYAxis.IsZoomEnabled = true;
            newYAxis.IsPanEnabled = true;
            newYAxis.TitleColor = axisTitleForeground;
            newYAxis.TextColor = textForeground;

            String strYAxisTitle = String.Empty;
            RetrieveDisplayText4MultiLanguage(sensorType, out strYAxisTitle);
            newYAxis.Title = strYAxisTitle;

            // Assigns difference property value
            switch (sensorType)
            {
                case SensorTypes.FanSpeed:
                    newYAxis.Unit = "RPM";
                    newYAxis.MajorStep = VAL_MAJOR_STEP_FAN_SPEED;
                    newYAxis.Minimum = (double)(0);
                    newYAxis.Maximum = (double)(10000);
                    break;
                case SensorTypes.Temperature:
                    newYAxis.AxisTitleDistance = (newYAxis.AxisTitleDistance * 5 - 2);
                    // The unit and the range follow the current temperature setting;
                    // ChangeTemperatureUnit4PlotModel changes both later when the setting changes.
                    newYAxis.Unit = ( this.CelsiusDegreeSelected ) ? "℃" : "℉";
                    newYAxis.MajorStep = VAL_MAJOR_STEP_TEMPERATURE;
                    if (this.CelsiusDegreeSelected)
                    {
                        newYAxis.Minimum = (double)(0);
                        newYAxis.Maximum = (double)(100);
                    }
                    else
                    {
                        newYAxis.Minimum = (double)(32);
                        newYAxis.Maximum = (double)(212);
                    }
                    break;
                case SensorTypes.Voltage:
                    newYAxis.AxisTitleDistance = (newYAxis.AxisTitleDistance * 5 + 1);
                    newYAxis.Unit = "V";
                    newYAxis.MajorStep = VAL_MAJOR_STEP_VOLTAGE;
                    newYAxis.Minimum = (double)(0);
                    newYAxis.Maximum = (double)(20);
                    break;
                default:

                    break;
            }

            // Gives value for Minimum and Maximum to AbsoluteMinimum/AbsoluteMaximum
            newYAxis.AbsoluteMinimum = newYAxis.Minimum;
            // The absolute bounds equal the range, so zooming and panning can never leave the
            // fixed range.
            newYAxis.AbsoluteMaximum = newYAxis.Maximum;

            return newYAxis;
        }

        /////////////////////////////
        //// OxyPlot real-time
        /////////////////////////////

        private void LoadData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas, ref List<Boolean> pLineSeriesVisibleList)
        {
            // Always rebuilds the visibility list to one true entry per series. When the model
            // already has series, the inner method leaves them as they are and only the list is
            // reset.
            if (pLineSeriesVisibleList == null)
            {
                pLineSeriesVisibleList = new List<Boolean>();
            }

            if (pLineSeriesVisibleList.Count > 0)
            {
                pLineSeriesVisibleList.Clear();
            }

            // Calls the specify method.
            LoadData4PlotPanel(sensorType, ref pPlotPanel, ref pYLinearAxes, ref pHwMonitoredDatas);

            foreach (LineSeries item in pPlotPanel.Series)
            {
                pLineSeriesVisibleList.Add(true);
            }
        }

        /// <summary>
        /// Creates the series only while the model has none, so the live model's series are fixed
        /// by the first sample. Readings are grouped by type in enum order, and the colour index
        /// restarts for each type: three voltage sensors get palette colours 0, 1 and 2, and the
        /// first fan sensor gets colour 0 again.
        /// </summary>
        private void LoadData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            int iColorIndex = 0;
            OxyColor newOxyColor;

            if (pPlotPanel == null)
            {
                return;
            }

            if (pPlotPanel.Series.Count > 0)
            {
                return;
            }

            if (pYLinearAxes == null || pYLinearAxes.Count == 0)
            {
                return;
            }

            // An empty sample creates no series at all, and UpdateSource4PlotPanel then returns
            // early for every later sample.
            if (pHwMonitoredDatas.Count == 0)
            {
                return;
            }

            var orderBySensorType = from m in pHwMonitoredDatas
                                    group m by m.Type
                                        into groupType
                                        orderby groupType.Key
                                        select groupType;
            List<IGrouping<SensorTypes, HardwareMonitoredData>> allGroupedByType = orderBySensorType.ToList();

            foreach (IGrouping<SensorTypes, HardwareMonitoredData> group in allGroupedByType)
            {
                iColorIndex = 0;

                List<HardwareMonitoredData> thisGroupedByType = group.ToList();

                foreach (HardwareMonitoredData hwData in thisGroupedByType)
                {
                    // Skips the items that be not supported.
                    if (hwData.Type == SensorTypes.Reserved)
                    {
                        // A group holds only one type, so leaving the loop at the first Reserved
                        // item skips the whole Reserved group.
                        break;
                    }

                    m_refPlotPanelConfig.GetLineSeriesColor(iColorIndex, out newOxyColor);
                    ++iColorIndex;

                    LineSeries newLineSerie = new LineSeries();
                    newLineSerie.Color = newOxyColor;
                    newLineSerie.Title = hwData.Title;
                    newLineSerie.IsVisible = (hwData.Type == sensorType);
                    newLineSerie.Tag = hwData.Type;
                    // Every non-Reserved type in the data needs an entry in the axis dictionary,
                    // which CreatePlotModel fills for Voltage, FanSpeed and Temperature only; the
                    // indexer throws for any other type.
                    newLineSerie.YAxisKey = pYLinearAxes[hwData.Type].Key;

                    switch (hwData.Type)
                    {
                        case SensorTypes.Voltage:
                            // In OxyPlot's tracker text {0} is the series title, {2} the X value
                            // and {4} the Y value. Voltages show four decimals, temperatures two,
                            // and fan speeds a whole number with thousands separators, such as
                            // 1,235 for 1234.6.
                            newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                            break;
                        case SensorTypes.Temperature:
                            newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                            break;
                        case SensorTypes.FanSpeed:
                            newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0,0}";
                            break;
                        default:
                            newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                            break;
                    }

                    pPlotPanel.Series.Add(newLineSerie);
                }
            }
        }

        /// <summary>
        /// Adds one point per reading at the given time to the series with the same title and type,
        /// then scrolls the time axis when the newest point of the first series reaches the right
        /// edge of the view.
        /// </summary>
        private void UpdateSource4PlotPanel(SensorTypes sensorType, DateTime currentDateTime, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            int iLineSeriesIndex = 0;
            ElementCollection<Series> allLines;
            SensorTypes lineType = SensorTypes.Unknown;
            double value = 0;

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

            allLines = pPlotPanel.Series;

            var orderBySensorType = from m in pHwMonitoredDatas
                                    group m by m.Type into groupType
                                    orderby groupType.Key
                                    select groupType;

            List<IGrouping<SensorTypes, HardwareMonitoredData>> allGroupedByType = orderBySensorType.ToList();

            foreach (IGrouping<SensorTypes, HardwareMonitoredData> group in allGroupedByType)
            {
                List<HardwareMonitoredData> thisGroupedContents = group.ToList();

                foreach (HardwareMonitoredData hwData in thisGroupedContents)
                {
                    // Skips the items that be not supported.
                    if (hwData.Type == SensorTypes.Reserved)
                    {
                        break;
                    }

                    iLineSeriesIndex = 0;
                    // Finds the series by title and type. A sensor that has no series (it was not in
                    // the first sample) is skipped.
                    iLineSeriesIndex = OxyPlotFind.IndexOf(ref allLines, hwData.Title, hwData.Type);
                    // A reading whose title and type match no series is dropped; the series set
                    // does not grow after it is built.
                    if (iLineSeriesIndex < 0)
                    {
                        continue;
                    }
                    LineSeries line = pPlotPanel.Series[iLineSeriesIndex] as LineSeries;

                    if (line != null)
                    {
                        lineType = (SensorTypes)(line.Tag);

                        // Readings come in Celsius. With Fahrenheit selected they are converted
                        // before plotting, for example 50 becomes 122.
                        if (lineType == SensorTypes.Temperature)
                        {
                            value = 0;
                            if (this.CelsiusDegreeSelected)
                            {
                                value = hwData.Value;
                            }
                            else
                            {
                                value = UnitConverter.CelsiusToFahrenheit((double)hwData.Value);
                            }

                            line.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), value));
                        }
                        else
                        {
                            line.Points.Add(new DataPoint(DateTimeAxis.ToDouble(currentDateTime), (double)hwData.Value));
                        }
                    }
                    
                }
            }

            // Series[0] decides the scrolling, with the newest point the loop above added; without
            // one (its sensor missed this sample) nothing scrolls.
            LineSeries xAxisIsMasterLine = pPlotPanel.Series[0] as LineSeries;

            // For date and time axle
            if (xAxisIsMasterLine == null || xAxisIsMasterLine.Points.Count == 0)
            {
                // Scrolling follows the first series only.
                return;
            }

            DataPoint latestDataPoint = xAxisIsMasterLine.Points[xAxisIsMasterLine.Points.Count - 1];
            int iPosition = -1;
            // Looks up the position of the time axis in the model's axes.
            iPosition = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotPanel);

            Axis dateTimeAxis = pPlotPanel.Axes[iPosition];

            if (dateTimeAxis == null)
            {
                return;
            }

            // Once the newest point reaches the visible maximum the view jumps to cover 60 seconds
            // before it and 5 seconds after it. Example: newest point at T gives a view of T − 60
            // s to T + 5 s, so the next scroll happens about a minute later.
            if (latestDataPoint.X >= dateTimeAxis.ActualMaximum)
            {
                double dMaximum = 0;
                double dMinimum = 0;

                DateTime t1 = DateTimeAxis.ToDateTime(latestDataPoint.X);
                dMaximum = DateTimeAxis.ToDouble(t1 + TimeSpan.FromSeconds(5));
                dMinimum = DateTimeAxis.ToDouble(t1 - TimeSpan.FromSeconds(this.TimeSpanViewMaximum));

                // Zoom is ignored while IsZoomEnabled is false, so zoom is turned on just for this
                // call and off again to keep the mouse wheel from zooming.
                dateTimeAxis.IsZoomEnabled = true;
                dateTimeAxis.Zoom(dMinimum, dMaximum);
                dateTimeAxis.IsZoomEnabled = false;
            }
        }

        /// <summary>
        /// The visible value axis gets the full height and a position tier counted from 0 in
        /// reverse key order; hidden axes are reduced to zero length at tier 0. With one axis
        /// visible, as SensorType ensures, that axis always ends up at tier 0.
        /// </summary>
        private void UpdateAxesPosition(ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes)
        {
            if (pYLinearAxes == null || pYLinearAxes.Count == 0)
            {
                return;
            }

            int iPosition = 0;
            LinearAxis realYAxis;
            SensorTypes axeKey;

            foreach (KeyValuePair<SensorTypes, LinearAxis> item in pYLinearAxes.Reverse())
            {
                realYAxis = item.Value;
                axeKey = item.Key;

                if (realYAxis.IsAxisVisible == true)
                {
                    realYAxis.StartPosition = 0.0;
                    realYAxis.EndPosition = 1.0;

                    realYAxis.PositionTier = iPosition;
                    ++iPosition;
                }
                else
                {
                    realYAxis.StartPosition = 0.0;
                    realYAxis.EndPosition = 0.0;

                    realYAxis.PositionTier = 0;
                }

                realYAxis.MajorGridlineStyle = LineStyle.Dash;
                realYAxis.MinorGridlineStyle = LineStyle.None;
            }
        }

        /// <summary>
        /// Shows only the selected type's axis, hides every series of the other types, and gives
        /// the selected type's series the visibility stored at their index in the list, or shows
        /// them when the list is shorter than Series.
        /// </summary>
        private void ChangeVisible4YAxesPosition(SensorTypes sensorType, ref PlotModel pPlotModel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref List<Boolean> pLineSeriesVisibleList)
        {
            if (sensorType == SensorTypes.Unknown)
            {
                return;
            }

            if (pPlotModel == null)
            {
                return;
            }

            if (pYLinearAxes == null || pYLinearAxes.Count == 0)
            {
                return;
            }

            LinearAxis realYAxis;
            SensorTypes axeKey;

            foreach (KeyValuePair<SensorTypes, LinearAxis> item in pYLinearAxes.Reverse())
            {
                realYAxis = item.Value;
                axeKey = item.Key;

                realYAxis.IsAxisVisible = (axeKey == sensorType);
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            SensorTypes tagType;
            int iPosition;

            foreach (LineSeries line in pPlotModel.Series)
            {
                tagType = SensorTypes.Unknown;
                iPosition = 0;
                tagType = (SensorTypes)line.Tag;

                if (tagType != sensorType)
                {
                    line.IsVisible = false;
                    continue;
                }

                iPosition = pPlotModel.Series.IndexOf(line);

                if (iPosition < pLineSeriesVisibleList.Count)
                {
                    line.IsVisible = pLineSeriesVisibleList[iPosition];
                }
                else
                {
                    line.IsVisible = (tagType == sensorType);
                }
            }
        }

        private Boolean CheckPointsEmpty4LineSeries(ref PlotModel pPlotSource)
        {
            Boolean bAllEmtpy = true;

            if (pPlotSource == null)
            {
                return bAllEmtpy;
            }

            if (pPlotSource.Series.Count == 0)
            {
                return bAllEmtpy;
            }

            foreach (LineSeries item in pPlotSource.Series)
            {
                if (item.Points.Count != 0)
                {
                    bAllEmtpy = false;
                    break;
                }
            }

            return bAllEmtpy;
        }

        /// <summary>
        /// Removes the points but keeps the series, so series indexes, legend tags and visibility
        /// lists stay valid.
        /// </summary>
        private void ClearPoints4LineSeries(ref PlotModel pPlotSource)
        {
            if (pPlotSource == null)
            {
                return;
            }

            if (pPlotSource.Series.Count == 0)
            {
                return;
            }

            foreach (LineSeries item in pPlotSource.Series)
            {
                if (item.Points.Count != 0)
                {
                    item.Points.Clear();
                }
            }

            pPlotSource.InvalidatePlot(true);
        }

        /// <summary>
        /// Ignores Unknown, then updates the buttons and, for each model that exists, the axis and
        /// series visibility, the axis layout and the legend. Both models share one legend grid, so
        /// when both exist the legend is filled last from the history model.
        /// </summary>
        private void SwitchSensorType4PlotModel(SensorTypes sensorType)
        {
            if (sensorType == SensorTypes.Unknown)
            {
                return;
            }

            try
            {
                this.SwitchSensorTypeButton(sensorType);

                if (m_realtimePlotModel != null && m_realtimeValueAxes != null)
                {
                    this.ChangeVisible4YAxesPosition(sensorType, ref m_realtimePlotModel, ref m_realtimeValueAxes, ref m_realtimeVisibleList);
                    this.UpdateAxesPosition(ref m_realtimeValueAxes);
                    m_realtimePlotModel.InvalidatePlot(true);
                    ShowSymbol4PlotModel(sensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);
                }

                if (m_recordPlotModel != null && m_recordValueAxes != null)
                {
                    this.ChangeVisible4YAxesPosition(sensorType, ref m_recordPlotModel, ref m_recordValueAxes, ref m_recordVisibleList);
                    this.UpdateAxesPosition(ref m_recordValueAxes);
                    m_recordPlotModel.InvalidatePlot(true);
                    ShowSymbol4PlotModel(sensorType, ref m_recordPlotModel, ref m_recordVisibleList);
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Fixes the time axis to the run: minimum and absolute minimum at the start time, maximum
        /// and absolute maximum the duration in hours later, with the view on the first 60 seconds.
        /// Example: a 2-hour run can be panned over 2 hours, seen one minute at a time. A zero
        /// duration leaves the axis as it was.
        /// </summary>
        private void SetupTimeBoundary4PlotModle(ref PlotModel pPlotModel, DateTime startTime, int recordDuration)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (recordDuration == 0)
            {
                return;
            }

            int iPosition = 0;
            DateTimeAxis dateTimeAxis = null;
            iPosition = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotModel);

            // The axis lookup can return -1, in which case the axis is left as it was.
            if (iPosition == -1)
            {
                return;
            }

            dateTimeAxis = pPlotModel.Axes[iPosition] as DateTimeAxis;

            if (dateTimeAxis == null)
            {
                return;
            }

            dateTimeAxis.IntervalType = DateTimeIntervalType.Auto;
            DateTime timeBegin = startTime;
            dateTimeAxis.Minimum = DateTimeAxis.ToDouble(timeBegin);
            dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;

            TimeSpan recordDurationTime = TimeSpan.FromHours(recordDuration);
            DateTime timeEnd = timeBegin + recordDurationTime;
            dateTimeAxis.Maximum = DateTimeAxis.ToDouble(timeEnd);
            dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;

            // Zoom is turned on only for the Zoom call, as in UpdateSource4PlotPanel.
            dateTimeAxis.IsZoomEnabled = true;
            
            DateTime timeViewEnd = timeBegin + TimeSpan.FromSeconds(TimeSpanViewMaximum);
            dateTimeAxis.Zoom(DateTimeAxis.ToDouble(timeBegin), DateTimeAxis.ToDouble(timeViewEnd));
            dateTimeAxis.IsZoomEnabled = false;
        }

        /// <summary>
        /// Converts both models under the sampling lock. Before the sampling timer and the lock
        /// exist, during construction, nothing is converted; points added later use the current
        /// setting anyway.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModel(Boolean bCelciusDegree)
        {
            if (m_historyRecordLock == null)
            {
                return;
            }

            try
            {
                lock (m_historyRecordLock)
                {
                    // A model is converted only when both it and its axis dictionary exist.
                    if (m_realtimePlotModel != null && m_realtimeValueAxes != null)
                    {
                        this.ChangeTemperatureUnit4PlotModel(ref m_realtimePlotModel, bCelciusDegree);
                    }

                    if (m_recordPlotModel != null && m_recordValueAxes != null)
                    {
                        this.ChangeTemperatureUnit4PlotModel(ref m_recordPlotModel, bCelciusDegree);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Switches the temperature axis unit and range and converts every temperature point in
        /// place: to Celsius when Celsius is now selected, otherwise to Fahrenheit. Example: a
        /// point at 122 becomes 50 when switching to Celsius. The existing points are taken to be
        /// in the other unit.
        /// </summary>
        private void ChangeTemperatureUnit4PlotModel(ref PlotModel sourcePlotModel, Boolean bCelciusDegree)
        {
            int iPosition = 0;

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

            // Finds the temperature axis; the model is left as it was when there is none.
            iPosition = OxyPlotFind.IndexOfAxes(SensorTypes.Temperature, false, ref sourcePlotModel);

            if (iPosition == -1)
            {
                return;
            }

            // The unit text comes from the property, which is already set to the new value when
            // its callback runs this method.
            sourcePlotModel.Axes[iPosition].Unit = (this.CelsiusDegreeSelected) ? "℃" : "℉";

            if (bCelciusDegree)
            {
                sourcePlotModel.Axes[iPosition].Minimum = (double)(0);
                sourcePlotModel.Axes[iPosition].Maximum = (double)(100);
            }
            else
            {
                sourcePlotModel.Axes[iPosition].Minimum = (double)(32);
                sourcePlotModel.Axes[iPosition].Maximum = (double)(212);
            }

            // The absolute bounds follow the new range, so zooming stays inside 0 to 100 ℃ or 32
            // to 212 ℉.
            sourcePlotModel.Axes[iPosition].AbsoluteMinimum = sourcePlotModel.Axes[iPosition].Minimum;
            sourcePlotModel.Axes[iPosition].AbsoluteMaximum = sourcePlotModel.Axes[iPosition].Maximum;

            SensorTypes lineType;
            double value;

            foreach (LineSeries item in sourcePlotModel.Series)
            {
                lineType = SensorTypes.Unknown;
                lineType = (SensorTypes)(item.Tag);

                if (lineType != SensorTypes.Temperature)
                {
                    continue;
                }

                // The NaN points that break history lines stay NaN after conversion, so the breaks
                // stay where they are.
                for (int i = 0; i < item.Points.Count; i++)
                {
                    value = 0;

                    if (bCelciusDegree)
                    {
                        DataPoint dataPoint = item.Points[i];
                        value = UnitConverter.FahrenheitToCelsius(dataPoint.Y);
                    }
                    else
                    {
                        DataPoint dataPoint = item.Points[i];
                        value = UnitConverter.CelsiusToFahrenheit(dataPoint.Y);
                    }

                    // A point is replaced with a new one at the same X and the converted Y, since
                    // a DataPoint cannot be changed.
                    item.Points[i] = new DataPoint(item.Points[i].X, value);
                }
            }

            sourcePlotModel.InvalidatePlot(true);
        }

        /////////////////////////////
        //// OxyPlot reocord hostory
        /////////////////////////////

        private void ShowHistoryPlotPanel(String dateText)
        {
            // An empty date text loads nothing.
            if (dateText.Length == 0)
            {
                return;
            }

            try
            {
                LogRecordDecoder logDecoder = new LogRecordDecoder();
                HardwareMonitoredDataCollection hwMonitoredDatas;
                // Today's key comes from the decoder, and the comparison ignores case.
                String strToday = logDecoder.ToDateString(DateTime.Now);

                // While recording, today's entry means the live view: history points are cleared
                // and the live model is shown, or nothing changes when it is already shown.
                if (CheckRecordingTimerRunning() && String.Compare(dateText, strToday, true) == 0)
                {
                    if (this.RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
                    {
                        ClearPoints4LineSeries(ref m_recordPlotModel);
                        this.RecordTimePeriod = HardwareMonitorTimePeriods.RealTime;
                        _oxyPlotControl.Model = m_realtimePlotModel;
                    }
                    
                    return;
                }

                hwMonitoredDatas = new HardwareMonitoredDataCollection();
                // The decoder fills the collection with the readings logged for that date.
                logDecoder.GetHardwareMonitorDatas(dateText, ref hwMonitoredDatas);

                // A day with no readings falls back to the live view instead of an empty chart.
                if (hwMonitoredDatas.Count == 0)
                {
                    if (this.RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
                    {
                        ClearPoints4LineSeries(ref m_recordPlotModel);
                        this.RecordTimePeriod = HardwareMonitorTimePeriods.RealTime;
                        _oxyPlotControl.Model = m_realtimePlotModel;
                    }

                    return;
                }

                // The history model is created on the first load that finds data; its first axis
                // is the time axis, which is allowed to zoom so a whole day can be examined.
                if (m_recordPlotModel == null)
                {
                    this.CreatePlotModel(ref m_recordDateTimeAxis, ref m_recordValueAxes, out m_recordPlotModel);
                    
                    if (m_recordPlotModel == null)
                    {
                        return;
                    }

                    // Unlocks time axis to support zoom
                    m_recordPlotModel.Axes[0].IsZoomEnabled = true;

                    this.RecordTimePeriod = HardwareMonitorTimePeriods.History;
                    _oxyPlotControl.Model = m_recordPlotModel;
                }

                // Switches the plot control to the history model when something else was shown.
                if (this.RecordTimePeriod != HardwareMonitorTimePeriods.History)
                {
                    this.RecordTimePeriod = HardwareMonitorTimePeriods.History;
                    _oxyPlotControl.Model = m_recordPlotModel;
                }

                // The steps depend on each other: the series are rebuilt and take the old history
                // visibility, the live visibility list overwrites it when the lengths match, the
                // points are added and visibility is applied, NaN gaps are inserted, and finally
                // the time axis is fitted to the data.
                this.LoadHistoryData4PlotPanel(this.SensorType, ref m_recordPlotModel, ref m_recordValueAxes, ref hwMonitoredDatas, ref m_recordVisibleList);
                this.SyncLineSeriesVisibleList(ref this.m_realtimeVisibleList, ref  this.m_recordVisibleList);
                this.UpdateHistoryData4PlotPanel(this.SensorType, ref m_recordPlotModel, ref hwMonitoredDatas, ref this.m_recordVisibleList);
                this.AddBrokenLine4PlotPanel(ref m_recordPlotModel);
                this.SetupTimeBoundary4PlotModle(ref m_recordPlotModel);
                m_recordPlotModel.InvalidatePlot(true);
                ShowSymbol4PlotModel(this.SensorType, ref m_recordPlotModel, ref m_recordVisibleList);
            }
            catch(Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// After rebuilding the series, an existing list is applied by index and keeps its length
        /// even when the new day has a different number of series; an empty list is filled with one
        /// true entry per series.
        /// </summary>
        private void LoadHistoryData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas, ref List<Boolean> pLineSeriesVisibleList)
        {
            if (pLineSeriesVisibleList == null)
            {
                pLineSeriesVisibleList = new List<Boolean>();
            }

            LoadHistoryData4PlotPanel(sensorType, ref pPlotPanel, ref pYLinearAxes, ref pHwMonitoredDatas);

            if (pLineSeriesVisibleList.Count > 0)
            {
                Int32 iIndex = 0;

                foreach (LineSeries item in pPlotPanel.Series)
                {
                    if (iIndex < pLineSeriesVisibleList.Count)
                    {
                        item.IsVisible = pLineSeriesVisibleList[iIndex];
                    }
                   
                    ++iIndex;
                }
            }
            else
            {
                // Only the number of series matters here: one true entry is added for each.
                foreach (Series item in pPlotPanel.Series)
                {
                    LineSeries line = item as LineSeries;
                    pLineSeriesVisibleList.Add(true);
                }
            }
        }

        /// <summary>
        /// Replaces all series with one per distinct title within each type, titles in text order
        /// and types in enum order; the colour index restarts for each type. The time axis range is
        /// first set to the earliest and latest detection time in the data.
        /// </summary>
        private void LoadHistoryData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes, ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            int iColorIndex = 0;
            OxyColor newOxyColor;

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

            DateTime maxDateTime = pHwMonitoredDatas.Max(x => x.DetectionTime);
            DateTime minDateTime = pHwMonitoredDatas.Min(x => x.DetectionTime);

            int index = -1;
            // The time axis position is looked up in the live model and used for this model; both
            // are built by CreatePlotModel with the same axis order.
            index = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref m_realtimePlotModel);

            if (index == -1)
            {
                return;
            }

            // SetupTimeBoundary4PlotModle later replaces this range when it finds a valid one.
            pPlotPanel.Axes[index].Maximum = DateTimeAxis.ToDouble(maxDateTime);
            pPlotPanel.Axes[index].Minimum = DateTimeAxis.ToDouble(minDateTime);


            var orderBySensorType = from m in pHwMonitoredDatas
                                    group m by m.Type into groupType
                                    orderby groupType.Key
                                    select groupType;

            List<IGrouping<SensorTypes, HardwareMonitoredData>> allGroupedByType = orderBySensorType.ToList();

            foreach (IGrouping<SensorTypes, HardwareMonitoredData> group in allGroupedByType)
            {
                iColorIndex = 0;

                List<HardwareMonitoredData> thisGroupedByType = group.ToList();

                var orderBySensorTitle = from m in thisGroupedByType
                                         group m by m.Title
                                             into groupTitle
                                             orderby groupTitle.Key
                                             select groupTitle;
                List<IGrouping<String, HardwareMonitoredData>> allGroupedByTitle = orderBySensorTitle.ToList();

                foreach (IGrouping<String, HardwareMonitoredData> childGroup in allGroupedByTitle)
                {
                    List<HardwareMonitoredData> thisGroupedByTitle = childGroup.ToList();

                    // looks up the only one
                    foreach (HardwareMonitoredData hwData in thisGroupedByTitle)
                    {
                        // Skips the items that be not supported.
                        if (hwData.Type == SensorTypes.Reserved)
                        {
                            // A group holds only one type, so leaving at the first Reserved item
                            // skips the whole Reserved group.
                            break;
                        }

                        m_refPlotPanelConfig.GetLineSeriesColor(iColorIndex, out newOxyColor);
                        ++iColorIndex;

                        LineSeries newLineSerie = new LineSeries();
                        newLineSerie.Color = newOxyColor;
                        newLineSerie.Title = hwData.Title;
                        newLineSerie.IsVisible = (hwData.Type == sensorType);
                        newLineSerie.Tag = hwData.Type;
                        newLineSerie.YAxisKey = pYLinearAxes[hwData.Type].Key;

                        // History lines are interrupted at the NaN points inserted by
                        // AddBrokenLine4PlotPanel; with the broken-line style None nothing is
                        // drawn across a gap.
                        newLineSerie.BrokenLineColor = OxyColors.Gray;
                        newLineSerie.BrokenLineStyle = LineStyle.None;
                        newLineSerie.BrokenLineThickness = 1.0;

                        switch (hwData.Type)
                        {
                            case SensorTypes.Voltage:
                                newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                                break;
                            case SensorTypes.Temperature:
                                newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.00}";
                                break;
                            case SensorTypes.FanSpeed:
                                newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0,0}";
                                break;
                            default:
                                newLineSerie.TrackerFormatString = "{0}\nTime: {2}\nValue: {4:0.0000}";
                                break;
                        }

                        pPlotPanel.Series.Add(newLineSerie);
                        // Only the first reading of each title creates a series;
                        // UpdateHistoryData4PlotPanel adds every reading as a point later.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds each logged reading as a point at its own detection time, in the order the log
        /// lists them within each type, and sets each series' visibility: other types hidden, the
        /// selected type from the list at the series index, or shown when the list is shorter.
        /// </summary>
        private void UpdateHistoryData4PlotPanel(SensorTypes sensorType, ref PlotModel pPlotPanel, ref HardwareMonitoredDataCollection pHwMonitoredDatas, ref List<Boolean> pLineSeriesVisibleList)
        {
            int iLineSeriesIndex = 0;
            ElementCollection<Series> allLines;
            SensorTypes lineType = SensorTypes.Unknown;
            double value = 0;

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

            allLines = pPlotPanel.Series;

            var orderBySensorType = from m in pHwMonitoredDatas
                                    group m by m.Type into groupType
                                    orderby groupType.Key
                                    select groupType;

            List<IGrouping<SensorTypes, HardwareMonitoredData>> allGroupedByType = orderBySensorType.ToList();

            foreach (IGrouping<SensorTypes, HardwareMonitoredData> group in allGroupedByType)
            {
                List<HardwareMonitoredData> thisGroupedContents = group.ToList();

                foreach (HardwareMonitoredData hwData in thisGroupedContents)
                {
                    // Skips the items that be not supported.
                    if (hwData.Type == SensorTypes.Reserved)
                    {
                        // A group holds only one type, so the break skips every Reserved reading.
                        break;
                    }

                    iLineSeriesIndex = 0;
                    iLineSeriesIndex = OxyPlotFind.IndexOf(ref allLines, hwData.Title, hwData.Type);
                    // Readings whose title and type match no series are skipped.
                    if (iLineSeriesIndex < 0)
                    {
                        continue;
                    }
                    LineSeries line = pPlotPanel.Series[iLineSeriesIndex] as LineSeries;

                    if (line != null)
                    {
                        lineType = (SensorTypes)(line.Tag);

                        if (lineType != sensorType)
                        {
                            line.IsVisible = false;
                        }
                        else
                        {
                            if (iLineSeriesIndex < pLineSeriesVisibleList.Count)
                            {
                                line.IsVisible = pLineSeriesVisibleList[iLineSeriesIndex];
                            }
                            else
                            {
                                line.IsVisible = true;
                            }
                        }

                        if (lineType == SensorTypes.Temperature)
                        {
                            value = 0;

                            // Logged temperatures are plotted in Fahrenheit when that is selected,
                            // as in the live view.
                            if (this.CelsiusDegreeSelected)
                            {
                                value = hwData.Value;
                            }
                            else
                            {
                                value = UnitConverter.CelsiusToFahrenheit((double)hwData.Value);
                            }

                            line.Points.Add(new DataPoint(DateTimeAxis.ToDouble(hwData.DetectionTime), value));
                        }
                        else
                        {
                            line.Points.Add(new DataPoint(DateTimeAxis.ToDouble(hwData.DetectionTime), (double)hwData.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a NaN point before any sample that follows the previous one by more than the
        /// log's own interval plus 20 percent, so the line breaks there instead of bridging the
        /// gap. Example: samples 5 seconds apart give a tolerance of 6 seconds, so a 20-second gap
        /// gets a break and a 6-second gap does not.
        /// </summary>
        private void AddBrokenLine4PlotPanel(ref PlotModel pPlotModel)
        {
            DataPoint dataPoint;
            DateTime dt2;
            DateTime dt1;
            int iRead = 0;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            foreach (LineSeries line in pPlotModel.Series)
            {
                if (line.Points.Count != 0)
                {
                    dt1 = DateTime.Now;
                    iRead = 0;
                    // The log's own record interval: the smallest spacing of its samples, in whole
                    // seconds.
                    Int32 iLogInterval = Convert.ToInt32(Enumerable.Range(1, line.Points.Count - 1)
                        .Select(k => (DateTimeAxis.ToDateTime(line.Points[k].X) - DateTimeAxis.ToDateTime(line.Points[k - 1].X)).TotalSeconds)
                        .Where(s => s > 0).DefaultIfEmpty(0).Min());

                    // The interval is the smallest positive gap between neighbouring points,
                    // rounded to whole seconds; for gaps of 5, 5 and 20 seconds it is 5. With one
                    // point, or no positive gap, it is 0, and 0 never marks a gap.
                    for (int i = 0; i < line.Points.Count; i++)
                    {
                        dataPoint = line.Points[i];
                        dt2 = DateTimeAxis.ToDateTime(dataPoint.X);

                        if (i == 0)
                        {
                            dt1 = dt2;
                        }
                        else
                        {
                            // dt1 is the previous point and dt2 the current one; the order does
                            // not matter because CheckExceedTolerance uses the absolute
                            // difference.
                            if (CheckExceedTolerance(dt2, dt1, iLogInterval))
                            {
                                iRead = i + 1;

                                // No NaN is inserted when the gap is before the last point.
                                if (iRead < line.Points.Count)
                                {
                                    line.Points.Insert(i, new DataPoint(double.NaN, double.NaN));
                                }

                                // After an insert the current point has moved up one index; this
                                // step and the loop's own step continue with the point after it,
                                // and dt1 holds the current point's time.
                                i++;
                                dt1 = dt2;
                                continue;
                            }

                            dt1 = dt2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fits the history time axis to the collected times; the axis keeps its earlier range when
        /// no usable time exists or the computed range is invalid.
        /// </summary>
        private void SetupTimeBoundary4PlotModle(ref PlotModel pPlotModel)
        {
            double dMinimum = 0.0;
            double dMaximum = 0.0;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            List<double> timeArray = new List<double>();

            // Times are taken from the first series that has points with a non-zero, non-NaN X, so
            // the inserted NaN gap markers are skipped.
            foreach (LineSeries line in pPlotModel.Series)
            {
                if (line.Points.Count != 0)
                {
                    foreach (DataPoint item in line.Points)
                    {
                        if (item.X != 0 && !(Double.IsNaN(item.X)))
                        {
                            timeArray.Add(item.X);
                        }
                    }

                    if (timeArray.Count > 0)
                    {
                        break;
                    }
                }
            }

            if (timeArray.Count == 0)
            {
                return;
            }

            int iPosition = 0;
            iPosition = OxyPlotFind.IndexOfAxes(SensorTypes.Unknown, true, ref pPlotModel);

            if (iPosition == -1)
            {
                return;
            }

            DateTimeAxis dateTimeAxis = pPlotModel.Axes[iPosition] as DateTimeAxis;

            if (dateTimeAxis == null)
            {
                return;
            }

            // RetrieveTimeBoundary returns 0 for both bounds when it finds no valid range, which
            // the check below rejects.
            RetrieveTimeBoundary(ref timeArray, out dMinimum, out dMaximum);

            if (dMinimum != 0.0 && dMaximum != 0.0 && dMaximum > dMinimum)
            {
                // Absolute bounds equal the range, so the history can be zoomed but not panned
                // outside its own samples.
                dateTimeAxis.Maximum = dMaximum;
                dateTimeAxis.Minimum = dMinimum;
                dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;
                dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;
            }

            pPlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// One time gives a one-minute window from that time. Otherwise the spacing of the first
        /// two times decides: a short log gets a two-minute window from its earliest time, and a
        /// longer one is shown from its earliest time to its latest.
        /// </summary>
        private void RetrieveTimeBoundary(ref List<double> timeArray, out double pMinimumValue, out double pMaximumValue)
        {
            int iIndex = 0;
            double minX = 0.0;
            double maxX = 0.0;
            pMinimumValue = 0.0;
            pMaximumValue = 0.0;

            if (timeArray.Count == 0)
            {
                return;
            }

            if (timeArray.Count == 1)
            {
                minX = timeArray[0];
                DateTime t1 = DateTimeAxis.ToDateTime(minX);
                DateTime t2 = t1 + TimeSpan.FromMinutes(1);
                maxX = DateTimeAxis.ToDouble(t2);
            }
            else
            {
                minX = timeArray[0];
                maxX = timeArray[1];
                
                DateTime t1 = DateTimeAxis.ToDateTime(minX);
                DateTime t2 = DateTimeAxis.ToDateTime(maxX);
                TimeSpan timeSpan = t2 - t1;

                // Seconds is only the seconds part of the gap, so a 65-second gap counts as 5.
                // Each threshold times its spacing is about two minutes: 5 s × 24, 10 s × 12, 15 s
                // × 8, 20 s × 6, 25 s × 5 and 30 s × 4.
                switch (timeSpan.Seconds)
                {
                    case 5:
                        iIndex = VAL_DEFAULT_RECORD_DURATION_MAX;
                        break;
                    case 10:
                        iIndex = 12;
                        break;
                    case 15:
                        iIndex = 8;
                        break;
                    case 20:
                        iIndex = 6;
                        break;
                    case 25:
                        iIndex = 5;
                        break;
                    case 30:
                        iIndex = 4;
                        break;
                    default:
                        // A spacing that matches no case leaves iIndex at 0, so the short-log check
                        // below never applies and the full range of the collected times is shown.
                        break;
                }

                // Example: samples 10 seconds apart and only 7 of them, fewer than 12, give a
                // window from the earliest time plus two minutes.
                if (timeArray.Count < iIndex)
                {
                    minX = timeArray.Min();
                    t1 = DateTimeAxis.ToDateTime(minX);
                    t2 = t1 + TimeSpan.FromMinutes(2);
                    maxX = DateTimeAxis.ToDouble(t2);
                }
                else
                {
                    // A longer log is shown whole, from its first sample to its last.
                    minX = timeArray.Min();
                    maxX = timeArray.Max();
                }
            }

            // Bounds are returned only when the minimum is below the maximum; otherwise both stay
            // 0.
            if (minX < maxX)
            {
                pMinimumValue = minX;
                pMaximumValue = maxX;
            }
            
        }

        /// <summary>
        /// Copies the flags only when both lists are non-empty and have the same length, so the
        /// live choices reach a history day with the same series layout. With 12 live and 10
        /// history entries nothing is copied.
        /// </summary>
        private void SyncLineSeriesVisibleList(ref List<Boolean> sourceVisibleList, ref List<Boolean> destinationVisibleList)
        {
            if (sourceVisibleList.Count == 0)
            {
                return;
            }

            if (destinationVisibleList.Count == 0)
            {
                return;
            }

            if (sourceVisibleList.Count != destinationVisibleList.Count)
            {
                return;
            }

            for (Int32 i = 0; i < sourceVisibleList.Count; ++i)
            {
                destinationVisibleList[i] = sourceVisibleList[i];
            }
        }

        /// <summary>
        /// Compares the absolute time difference with the tolerance for the given interval, and
        /// only a strictly larger difference counts. Example: interval 5 gives a tolerance of 6 s,
        /// so 6 s is within it and 7 s exceeds it. Equal times, or an interval of 0, never exceed
        /// it.
        /// </summary>
        private Boolean CheckExceedTolerance(DateTime t1, DateTime t2, Int32 recordInterval)
        {
            Boolean bOut = false;
            Int32 iStatus = 0;
            TimeSpan diff;
            TimeSpan tolerance;

            Int32 iMaximumRecordInterval = 0;

            iStatus = DateTime.Compare(t1, t2);

            if (iStatus == 0)
            {
                return bOut;
            }

            if (iStatus > 0)
            {
                diff = t1 - t2;
            }
            else
            {
                diff = t2 - t1;
            }

            // The tolerance follows the interval the log was recorded at, not the one selected now.
            this.RetrieveRecordIntervalTolerance(recordInterval, out iMaximumRecordInterval);

            if (iMaximumRecordInterval == 0)
            {
                return bOut;
            }

            tolerance = TimeSpan.FromSeconds(iMaximumRecordInterval);
            iStatus = TimeSpan.Compare(diff, tolerance);
            bOut = (iStatus == 1);

            return bOut;
        }

        /// <summary>
        /// Adds 20 percent of the interval, rounded up to whole seconds: 5 gives 5 + 1 = 6, 7 gives
        /// 7 + 2 = 9, and 30 gives 30 + 6 = 36. An interval of 0 gives 0.
        /// </summary>
        private void RetrieveRecordIntervalTolerance(Int32 currentRecordInterval, out Int32 pMaxRecordInterval)
        {
            double dCurrentRecordInterval = 0.0;
            double dTolerancePercent = 0.0;

            pMaxRecordInterval = 0;

            if (currentRecordInterval == 0)
            {
                return;
            }

            dCurrentRecordInterval = (double)(currentRecordInterval);
            dTolerancePercent = 0.2;
            pMaxRecordInterval = Convert.ToInt32(Math.Ceiling(dCurrentRecordInterval * dTolerancePercent));
            pMaxRecordInterval = pMaxRecordInterval + currentRecordInterval;
        }
        #endregion

        #region Language Method

        /// <summary>
        /// Reads the language from MultiLanguagePath and loads the matching resource for this
        /// control's texts. Any failure leaves the current texts as they are, and the path object
        /// is always disposed.
        /// </summary>
        private void LoadLanguageResource()
        {
            String strLanguageIso = String.Empty;
            MultiLanguagePath MLP = null;
            MultiLanguageResource MLR = null;

            try
            {
                MLP = new MultiLanguagePath(false);
                MLP.GetLanguage(out strLanguageIso);

                MLR = new MultiLanguageResource(this, "_gbtetucLanguage", "Norrano.EasyTune.UserControls.data.xml");
                MLR.LoadResource(strLanguageIso, true);
            }
            catch
            {

            }
            finally
            {
                if (MLP != null)
                {
                    MLP.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the display text of the first XML element named after the sensor type, from the
        /// language folder under the current working directory. Unknown and Reserved give an empty
        /// text; a missing file or any failure gives the enum name; a file without such an element
        /// leaves the text empty.
        /// </summary>
        private void RetrieveDisplayText4MultiLanguage(SensorTypes sensorType, out String pDisplayText)
        {
            String strAppPath = String.Empty;
            String strXmlFilePath = String.Empty;
            String strLanguage = String.Empty;
            MultiLanguagePath mlpMgr = null;

            pDisplayText = String.Empty;

            if (sensorType == SensorTypes.Unknown)
            {
                return;
            }

            // The following types must be equal to the element name
            if (sensorType == SensorTypes.Reserved)
            {
                return;
            }

            try
            {
                mlpMgr = new MultiLanguagePath(false);
                mlpMgr.GetLanguage(out strLanguage);
                strAppPath = Directory.GetCurrentDirectory();
                // The file path is built from the working directory, not the executable's folder,
                // then the Languages folder, the language name and the file name.
                strXmlFilePath = Path.Combine(strAppPath, "Languages", strLanguage, "Norrano.EasyTune.UserControls.data.xml");

                if (!File.Exists(strXmlFilePath))
                {
                    pDisplayText = sensorType.ToString();
                    return;
                }

                XDocument xmlDoc = XDocument.Load(strXmlFilePath);
                IEnumerable<XElement> elements = xmlDoc.Descendants(sensorType.ToString());

                String strDisplayText;

                foreach (XElement element in elements)
                {
                    // The element's text content is used, and only the first matching element is
                    // read.
                    strDisplayText = (String)element;
                    pDisplayText = strDisplayText;
                    break;
                }
            }
            catch(Exception)
            {
                pDisplayText = sensorType.ToString();
            }
            finally
            {
                if (mlpMgr != null)
                {
                    mlpMgr.Dispose();
                }
            }
        }

        #endregion
    }
}
