/*
 * Hosts a chart of hardware sensor readings (voltage, fan speed or temperature) together with the
 * controls to record them: sample interval, record duration, the day of a stored log, and a
 * start/stop toggle. The constructor queues two work items on the application dispatcher, one
 * wiring events, creating the monitor module and timers, building the real-time chart and filling
 * the combo boxes, and one reading skin and language settings. Skin and language managers report
 * changes from outside the UI thread; their handlers marshal to the dispatcher and set the
 * matching dependency properties. Sampling runs on a DispatcherTimer whose period is
 * RecordInterval seconds, a second DispatcherTimer ticks once a second, and Dispose stops the
 * timers and releases the skin and language managers.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;

using Norrano.Diagnostics;

using Timers = System.Timers;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.HardwareMonitor.Log;
using Norrano.OxyPlotControls.Data;

using Norrano.SkinColor;
using Norrano.MultiLanguage;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    public partial class HardwareMonitorHistoryRecordUserControl : UserControl, IDisposable
    {
        /// <summary>
        /// Seconds between samples when RecordInterval is not set; InitObjects turns the value into
        /// the sampling timer's period with TimeSpan.FromSeconds.
        /// </summary>
        private const int VAL_DEFAULT_RECORD_INTERVAL = 5;
        private const int VAL_DEFAULT_RECORD_DURATION = 1;

        private const int VAL_DEFAULT_RECORD_INTERVAL_MAX = 30;
        private const int VAL_DEFAULT_RECORD_DURATION_MAX = 24;

        private const double VAL_TIMESPANAXIS_DEFAULT_MAXIMUM = 60;

        private const int VAL_MAX_RETRY_GET_HWMDATAS = 3;

        // The language file of the host program, and the node that holds the chart's sensor titles.
        private const string STR_LANGUAGE_FILE_NAME = "ThermalConsole.xml";
        /// <summary>
        /// Resource key of the XML data provider that every MultiLanguageResource in this control
        /// is given along with the language file name.
        /// </summary>
        private const string STR_LANGUAGE_PROVIDER = "languageXmlDataProvider";
        private const string STR_NODE_RECORD_ROOT_PATH = "ThermalConsole/HwMonitorHistoryRecordPanel";

        #region Dependency Properties
        public static readonly DependencyProperty AccentColorProperty =
            DependencyProperty.Register("AccentColor", typeof(GuiAccentColors), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(OnAccentColorChanged));

        public static readonly DependencyProperty AppThemeProperty =
            DependencyProperty.Register("AppTheme", typeof(AppThemeTypes), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(OnAppThemeChanged));

        public static readonly DependencyProperty AppLanguageProperty =
            DependencyProperty.Register("AppLanguage", typeof(string), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(OnAppLanguageChanged));

        /// <summary>
        /// Read once by InitObjects when the sampling timer is created, so the timer's first period
        /// is the value at that moment; later changes go through OnRecordIntervalChanged.
        /// </summary>
        public static readonly DependencyProperty RecordIntervalProperty =
            DependencyProperty.Register("RecordInterval", typeof(int), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(VAL_DEFAULT_RECORD_INTERVAL, OnRecordIntervalChanged));

        public static readonly DependencyProperty RecordDurationProperty =
            DependencyProperty.Register("RecordDuration", typeof(int), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(VAL_DEFAULT_RECORD_DURATION, OnRecordDurationChanged));

        /// <summary>
        /// The chart starts on voltage sensors unless a value is set; SwitchSensorTypeButton checks
        /// the one toggle button matching this value.
        /// </summary>
        public static readonly DependencyProperty SensorTypeProperty =
            DependencyProperty.Register("SensorType", typeof(SensorTypes), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(SensorTypes.Voltage, OnSensorTypeChanged));

        /// <summary>
        /// The CLR wrapper for this property is CelsiusDegreeSelected, a different name from the
        /// registered "CelsiusDegreeEnabled".
        /// </summary>
        public static readonly DependencyProperty CelsiusDegreeEnabledProperty =
            DependencyProperty.Register("CelsiusDegreeEnabled", typeof(bool), typeof(HardwareMonitorHistoryRecordUserControl),
                                        new UIPropertyMetadata(true, OnCelsiusDegreeEnabledChanged));
        #endregion

        #region Public Event
        public event RecordStateChangedEventHandler RecordStateChanged;
        #endregion

        #region Private Members

        #region System Objects
        // Hardware Monitor Control Module
        private HardwareMonitorControlModule m_hardwareMonitorMgr;

        // The multi language manager
        private MultiLanguagePath m_cultureMgr;

        // Skin setting manager
        private GuiSkinInfo m_themeMgr;

        /// <summary>
        /// Separate from the two DispatcherTimers below; Dispose stops it through
        /// StopRecordDurationTimer.
        /// </summary>
        private System.Timers.Timer m_recordDurationTimer;
        /// <summary>
        /// Created in InitObjects with a fixed one-second period and
        /// RecordCountDispatcherTimer_Elapsed as its tick handler.
        /// </summary>
        private DispatcherTimer m_recordCountDispatcherTimer;
        /// <summary>
        /// Sampling timer; InitObjects creates it with HardwareMonitorDispatcherTimer_Tick as
        /// handler, and StartRecordingTimer refuses to start it while it is null or already
        /// enabled.
        /// </summary>
        private DispatcherTimer m_hardwareMonitorDispatcherTimer;

        /// <summary>
        /// Created together with the sampling timer in InitObjects, so it stays null until that
        /// dispatcher work item has run.
        /// </summary>
        private object m_historyRecordLock;
        #endregion

        #region Plot Panel Members
        /// <summary>
        /// Supplies the eight chart colours per accent and the accent brush for the elapsed-time
        /// text; the constructor and InitControlObjects both create it if missing, and
        /// ChangeColor4ControlObjects does nothing while it is null.
        /// </summary>
        private Utilities.OxyPlotPanelConfig m_refPlotPanelConfig;
        private PlotViewPort m_plotViewPortMgr = null;

        #region Realtime PlotModel Objects
        // Display realtime monitored data
        private PlotModel m_realtimePlotModel;

        // Define time axis
        private DateTimeAxis m_realtimeDateTimeAxis;

        // Define value axes
        private SortedDictionary<SensorTypes, LinearAxis> m_realtimeValueAxes;

        /// <summary>
        /// Filled by LoadData4PlotPanel through a ref argument and then read by
        /// ShowSymbol4PlotModel for the same sensor type.
        /// </summary>
        private List<bool> m_realtimeVisibleList;
        #endregion

        #region Record PlotModel Objects
        /// <summary>
        /// Recoloured alongside the real-time model whenever it is not null; the shown code never
        /// assigns it.
        /// </summary>
        private PlotModel m_recordPlotModel;

        // Define time axis
        private DateTimeAxis m_recordDateTimeAxis;

        // Define value axes
        private SortedDictionary<SensorTypes, LinearAxis> m_recordValueAxes;

        private List<bool> m_recordVisibleList;
        #endregion
        #endregion
        #region History Record Objects
        private LogRecordDirectory m_logDirectoryMgr;
        /// <summary>
        /// Keys are the day strings shown in the record date combo box; InitDateCombobox fills it
        /// once from the log directory.
        /// </summary>
        private SortedList<string, string> m_logFiles;
        private HardwareMonitorRecordServiceWrapper m_hwmRecordServiceMgr;
        #endregion

        #region misc members
        private UniformGrid m_newLegendGrid;
        #endregion
        #endregion

        #region Public Constructor
        /// <summary>
        /// Design surfaces and XAML need a parameterless constructor; passing null makes
        /// InitObjects create its own monitor module.
        /// </summary>
        public HardwareMonitorHistoryRecordUserControl()
            : this(oHardwareMonitorManager: null)
        {
        }

        public HardwareMonitorHistoryRecordUserControl(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            // InitDependencyProperties runs before the design-mode check, so RecordDays and the
            // state flags exist even in a designer, where nothing else is set up.
            InitializeComponent();
            InitDependencyProperties();

            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if (m_refPlotPanelConfig == null)
            {
                m_refPlotPanelConfig = new Utilities.OxyPlotPanelConfig();
            }

            if (m_plotViewPortMgr == null)
            {
                m_plotViewPortMgr = new PlotViewPort();
            }

            // Both tasks only post work to the dispatcher with BeginInvoke, so each task ends as
            // soon as its work is queued; the initialisation itself runs later on the UI thread
            // once the constructor has returned.
            try
            {

                var initWatch = Stopwatch.StartNew();

                List<Task> initTasks = new List<Task>();

                // The three calls stay in one work item because InitControlObjects uses the
                // monitor module that InitObjects creates, and InitEventHandlers must hook Loaded
                // before the control can be shown.
                var initControlsTask = Task.Factory.StartNew(() =>
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        try
                        {
                            InitEventHandlers();
                            InitObjects(oHardwareMonitorManager);
                            InitControlObjects();
                        }
                        catch (System.Exception ex)
                        {
                            DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                        }
                    }));
                });

                initTasks.Add(initControlsTask);

                // This task runs alongside the first one on the thread pool, so either work item
                // may be queued first; skin and language setup cannot rely on the chart already
                // existing.
                var initGuiResourcesTask = Task.Factory.StartNew(() =>
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        try
                        {
                            InitGuiResource();
                        }
                        catch (System.Exception ex)
                        {
                            DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                        }
                    }));
                });

                initTasks.Add(initGuiResourcesTask);

                // Wait blocks the constructing thread only until both work items are queued; the
                // continuation posts its message with BeginInvoke rather than Invoke, so it never
                // waits on the blocked UI thread.
                Task.Factory.ContinueWhenAll(initTasks.ToArray(), (result) =>
                {
                    // The elapsed time covers starting the tasks and queueing the work, not the
                    // initialisation the work items perform.
                    var elapseTime = initWatch.ElapsedMilliseconds;

                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Console.WriteLine("  ContinueWhenAll = {0} ms", elapseTime.ToString());
                    }));

                }).Wait();


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Set to false in InitDependencyProperties; the shown code sets it nowhere else.
        /// </summary>
        public bool HasLoaded { get; protected set; }

        public GuiAccentColors AccentColor
        {
            get { return (GuiAccentColors)GetValue(AccentColorProperty); }
            set { SetValue(AccentColorProperty, value); }
        }

        public AppThemeTypes AppTheme
        {
            get { return (AppThemeTypes)GetValue(AppThemeProperty); }
            set { SetValue(AppThemeProperty, value); }
        }

        public string AppLanguage
        {
            get { return (string)GetValue(AppLanguageProperty); }
            set { SetValue(AppLanguageProperty, value); }
        }

        public int RecordInterval
        {
            get { return (int)GetValue(RecordIntervalProperty); }
            set { SetValue(RecordIntervalProperty, value); }
        }

        public int RecordDuration
        {
            get { return (int)GetValue(RecordDurationProperty); }
            set { SetValue(RecordDurationProperty, value); }
        }

        public SensorTypes SensorType
        {
            get { return (SensorTypes)GetValue(SensorTypeProperty); }
            set { SetValue(SensorTypeProperty, value); }
        }

        public bool CelsiusDegreeSelected
        {
            get { return (bool)GetValue(CelsiusDegreeEnabledProperty); }
            set { SetValue(CelsiusDegreeEnabledProperty, value); }
        }

        public DateTime RecordStartTime { get; protected set; }

        public ObservableCollection<ComboBoxItem> RecordDays { get; protected set; }

        public HardwareMonitorTimePeriods RecordTimePeriod { get; protected set; }

        public HistoryRecordStates RecordState { get; protected set; }

        public bool IsDisposed { get; protected set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Forwards true to StartRecordProcedure.
        /// </summary>
        public void Start()
        {
            StartRecordProcedure(true);
        }

        public void Stop()
        {
            StopRecordProcedure();
        }

        /// <summary>
        /// Reports only whether the sampling timer is running, as judged by
        /// CheckRecordingTimerRunning.
        /// </summary>
        public bool IsRunning()
        {
            return CheckRecordingTimerRunning();
        }

        /// <summary>
        /// Swaps the monitor module only while no recording is running; a null argument replaces
        /// the current module with a new one switched to hardware-register sampling if it is not
        /// already using it.
        /// </summary>
        public void ResetHardwareMonitorControlObject(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            if (CheckRecordingTimerRunning())
            {
                return;
            }

            if (oHardwareMonitorManager != null)
            {
                // Setting null first makes no difference to the result; the next line overwrites
                // the field either way.
                m_hardwareMonitorMgr = null;
                m_hardwareMonitorMgr = oHardwareMonitorManager;
                return;
            }

            m_hardwareMonitorMgr = null;
            m_hardwareMonitorMgr = new HardwareMonitorControlModule();
            if (m_hardwareMonitorMgr.SourceType != HardwareMonitorSourceTypes.HwRegister)
            {
                m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.HwRegister);
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The IsDisposed check makes repeated calls harmless; timers are stopped before the skin
        /// and language managers are released, and the ShutdownStarted handler is removed so a
        /// later dispatcher shutdown does not call back into a disposed control.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                StopRecordingTimer();
                StopRecordDurationTimer();
                StopRecordCountTimer();

                if (m_themeMgr != null)
                {
                    m_themeMgr.Dispose();
                }

                if (m_cultureMgr != null)
                {
                    m_cultureMgr.Dispose();
                }

                this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
            }

            IsDisposed = true;
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A manager passed in always wins; otherwise a module that already exists is kept, and
        /// only when there is none is a new one created and switched to hardware-register sampling.
        /// Each timer and the record service wrapper are created only if still null, so a second
        /// call leaves existing ones untouched.
        /// </summary>
        private void InitObjects(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            int recordInterval = 0;

            try
            {
                if (oHardwareMonitorManager != null)
                {
                    m_hardwareMonitorMgr = oHardwareMonitorManager;
                }
                else if (m_hardwareMonitorMgr == null)
                {
                    m_hardwareMonitorMgr = new HardwareMonitorControlModule();
                    if (m_hardwareMonitorMgr.SourceType != HardwareMonitorSourceTypes.HwRegister)
                    {
                        m_hardwareMonitorMgr.Initialize(HardwareMonitorSourceTypes.HwRegister);
                    }
                }

                recordInterval = RecordInterval;

                if (m_hardwareMonitorDispatcherTimer == null)
                {
                    m_hardwareMonitorDispatcherTimer = new DispatcherTimer();
                    m_hardwareMonitorDispatcherTimer.Tick += HardwareMonitorDispatcherTimer_Tick;
                    // With the default of 5 the timer fires every five seconds; a RecordInterval
                    // of 0 would give a zero-length period.
                    m_hardwareMonitorDispatcherTimer.Interval = TimeSpan.FromSeconds(recordInterval);
                    m_historyRecordLock = new object();
                }

                if (m_recordCountDispatcherTimer == null)
                {
                    m_recordCountDispatcherTimer = new DispatcherTimer();
                    m_recordCountDispatcherTimer.Tick += RecordCountDispatcherTimer_Elapsed;
                    m_recordCountDispatcherTimer.Interval = TimeSpan.FromSeconds(1);
                }

                if (m_hwmRecordServiceMgr == null)
                {
                    m_hwmRecordServiceMgr = new HardwareMonitorRecordServiceWrapper();
                }
            }
            catch (Exception ex)
            {
                // Any failure part way leaves the objects created so far in place and the rest
                // null; the exception is only logged.
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Handlers are added without first being removed, so each call subscribes them once more.
        /// </summary>
        private void InitEventHandlers()
        {
            this.Loaded += HardwareMonitorHistoryRecordUserControl_Loaded;
            this.Unloaded += HardwareMonitorHistoryRecordUserControl_Unloaded;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// The theme and accent are only written when the skin manager reports something other than
        /// the Dark and Unknown fallbacks, so a failed read leaves both properties as they were and
        /// fires no change callback.
        /// </summary>
        private void InitGuiResource()
        {
            GuiAccentColors accentColor = GuiAccentColors.Unknown;
            AppThemeTypes appTheme = AppThemeTypes.Dark;

            InitAccentColorChangedEventHandler(out accentColor, out appTheme);

            if (appTheme != AppThemeTypes.Dark)
            {
                AppTheme = appTheme;
            }

            if (accentColor != GuiAccentColors.Unknown)
            {
                AccentColor = accentColor;
            }

            // Runs after the skin properties are set; InitLanguageResource itself returns at once
            // if the language manager already exists.
            InitLanguageResource();
        }

        /// <summary>
        /// Resets the state flags; RecordDays is kept if it already exists so items bound to the
        /// date combo box are not lost.
        /// </summary>
        private void InitDependencyProperties()
        {
            HasLoaded = false;

            if (RecordDays == null)
            {
                RecordDays = new ObservableCollection<ComboBoxItem>();
            }

            RecordTimePeriod = HardwareMonitorTimePeriods.Unknown;
            IsDisposed = false;
        }

        /// <summary>
        /// Requires InitObjects to have set m_hardwareMonitorMgr, since current data is read from
        /// it. The combo boxes get their starting selection before their SelectionChanged handlers
        /// are attached, so setting it does not trigger those handlers.
        /// </summary>
        private void InitControlObjects()
        {
            HardwareMonitoredDataCollection monitoredDatas = null;

            SwitchSensorTypeButton(SensorType);
            // Puts the controls in the not-recording state: duration selectable, toggle off,
            // elapsed time reset to 00:00:00.
            EnableControlObjects(false);

            if (m_refPlotPanelConfig == null)
            {
                m_refPlotPanelConfig = new Utilities.OxyPlotPanelConfig();
            }

            InitRecordIntervalCombobox(RecordInterval);
            InitRecordDurationCombobox(RecordDuration);

            ChangeForeground4ControlObjects(AccentColor);

            CreatePlotModel(ref m_realtimeDateTimeAxis, ref m_realtimeValueAxes, out m_realtimePlotModel);
            _oxyPlotControl.Model = m_realtimePlotModel;
            _oxyPlotControl.Background = Brushes.Transparent;

            // The real-time chart's time range is set from the current clock and the selected
            // duration before any data is loaded.
            SetupTimeBoundary4PlotModle(ref m_realtimePlotModel, HardwareMonitorTimePeriods.RealTime, DateTime.Now, RecordDuration);

            monitoredDatas = new HardwareMonitoredDataCollection();
            // Reads one snapshot of current readings so the chart has points before the sampling
            // timer runs.
            m_hardwareMonitorMgr.GetCurrentMonitoredData(ref monitoredDatas, false, false);

            // The visible list filled here is the one ShowSymbol4PlotModel reads two lines later,
            // so these calls must stay in this order.
            LoadData4PlotPanel(SensorType, ref m_realtimePlotModel, ref m_realtimeValueAxes, ref monitoredDatas, ref m_realtimeVisibleList);
            UpdateAxesPosition(ref m_realtimeValueAxes);
            ShowSymbol4PlotModel(SensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);

            InitDateCombobox();
        }

        /// <summary>
        /// The log directory is listed only while the date combo box is still empty, so repeat
        /// calls neither duplicate days nor attach the SelectionChanged handler twice.
        /// </summary>
        private void InitDateCombobox()
        {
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
                if (_cmbRecordDate.Items.Count == 0)
                {
                    m_logDirectoryMgr.GetFiles(ref m_logFiles);

                    if (m_logFiles.Count > 0)
                    {
                        // Keys are ordered by descending string comparison, so the greatest key
                        // comes first; SortedList itself keeps them ascending.
                        var sortedDays = m_logFiles.Keys.OrderByDescending(day => day);

                        foreach (string day in sortedDays)
                        {
                            var dayItem = new ComboBoxItem();
                            dayItem.Content = day;
                            RecordDays.Add(dayItem);
                        }
                    }

                    // RecordDays is bound even when no log files exist, leaving an empty list
                    // bound to the combo box.
                    _cmbRecordDate.ItemsSource = RecordDays;
                    _cmbRecordDate.SelectionChanged += RecordDate_SelectionChanged;

                    ChangeForeground4RecordDateComboBoxControlObjects(AccentColor);
                }

                // The handler is already attached at this point, so selecting the first day runs
                // RecordDate_SelectionChanged; with no days nothing is selected.
                if (_cmbRecordDate.Items.Count > 0)
                {
                    _cmbRecordDate.SelectedIndex = 0;
                }

                // The remove button depends on m_logFiles having entries, so it is re-evaluated
                // after the directory has been read.
                ResetRemoveRecordDateConrtolObject();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Finds the item whose text equals the number ignoring case, for example 5 matches an item
        /// whose content is "5"; index counts every item, and items whose content is not a string
        /// never match. Without a match the first item is selected.
        /// </summary>
        private void InitRecordIntervalCombobox(int scanInterval)
        {
            int index = 0;
            bool found = false;

            foreach (ComboBoxItem item in _cmbRecordInterval.Items)
            {
                string content = item.Content as string;
                if (string.Compare(content, scanInterval.ToString(), true) == 0)
                {
                    found = true;
                    break;
                }

                index++;
            }

            _cmbRecordInterval.SelectedIndex = found ? index : 0;
            _cmbRecordInterval.SelectionChanged += RecordInterval_SelectionChanged;
        }

        /// <summary>
        /// Same matching as the interval box: the duration is compared as text against each item's
        /// string content, and the first item is selected when none matches.
        /// </summary>
        private void InitRecordDurationCombobox(int scanDuration)
        {
            int index = 0;
            bool found = false;

            foreach (ComboBoxItem item in _cmbRecordDuration.Items)
            {
                string content = item.Content as string;
                if (string.Compare(content, scanDuration.ToString(), true) == 0)
                {
                    found = true;
                    break;
                }

                index++;
            }

            _cmbRecordDuration.SelectedIndex = found ? index : 0;
            _cmbRecordDuration.SelectionChanged += RecordDuration_SelectionChanged;
        }
        #endregion

        #region Control Object Methods
        private void SwitchSensorTypeButton(SensorTypes sensorType)
        {
            _btnTypeVoltage.IsChecked = (sensorType == SensorTypes.Voltage);
            _btnTypeFanSpeed.IsChecked = (sensorType == SensorTypes.FanSpeed);
            _btnTypeTemperature.IsChecked = (sensorType == SensorTypes.Temperature);
        }

        /// <summary>
        /// Date and interval stay selectable in both states; only the duration is locked while
        /// recording, and the remove-date button follows from that lock.
        /// </summary>
        private void EnableControlObjects(bool bStartRecording)
        {
            _cmbRecordDate.IsEnabled = true;
            _cmbRecordInterval.IsEnabled = true;
            _cmbRecordDuration.IsEnabled = !bStartRecording;

            ResetRemoveRecordDateConrtolObject();

            _txtTimeConsuming.Text = "00:00:00";
            _btnRecordSwitch.IsChecked = bStartRecording;
        }

        /// <summary>
        /// Does nothing when the toggle is already off; IsChecked is nullable, so an indeterminate
        /// toggle also gets reset.
        /// </summary>
        private void ResetRecordToggleButton()
        {
            if (_btnRecordSwitch.IsChecked == false)
            {
                return;
            }

            _txtTimeConsuming.Text = "00:00:00";
            _btnRecordSwitch.IsChecked = false;
        }

        /// <summary>
        /// The remove-date button is enabled only when the duration box is enabled, which
        /// EnableControlObjects ties to not recording, and at least one log file is known.
        /// </summary>
        private void ResetRemoveRecordDateConrtolObject()
        {
            _btnRemoveRecordDate.IsEnabled = _cmbRecordDuration.IsEnabled;

            if (_cmbRecordDuration.IsEnabled)
            {
                bool hasLogFiles = (m_logFiles != null && m_logFiles.Count > 0);
                _btnRemoveRecordDate.IsEnabled = hasLogFiles;
            }
        }

        private void ChangeForeground4ControlObjects(GuiAccentColors accentColor)
        {
        }

        private void ChangeForeground4RecordDateComboBoxControlObjects(GuiAccentColors accentColor)
        {
        }

        /// <summary>
        /// Derives eight colours from the accent and applies them to each chart model that exists,
        /// then redraws. The final Invoke is synchronous, so ChangeSkin has recoloured the
        /// elapsed-time text before this method returns; any failure is only logged.
        /// </summary>
        private void ChangeColor4ControlObjects(GuiAccentColors newAccentColor)
        {
            if (m_refPlotPanelConfig == null)
            {
                return;
            }

            try
            {
                OxyColor displayColor1, displayColor2, displayColor3, displayColor4;
                OxyColor displayColor5, displayColor6, displayColor7, displayColor8;

                m_refPlotPanelConfig.GetDisplayColor(newAccentColor,
                    out displayColor1, out displayColor2, out displayColor3, out displayColor4,
                    out displayColor5, out displayColor6, out displayColor7, out displayColor8);

                if (m_realtimePlotModel != null)
                {
                    m_refPlotPanelConfig.ConvertColor4PlotPanel(ref m_realtimePlotModel,
                        displayColor1, displayColor2, displayColor3, displayColor4,
                        displayColor5, displayColor6, displayColor7, displayColor8);
                    // Passing true makes OxyPlot refresh the series data as well as repaint.
                    m_realtimePlotModel.InvalidatePlot(true);
                }

                if (m_recordPlotModel != null)
                {
                    m_refPlotPanelConfig.ConvertColor4PlotPanel(ref m_recordPlotModel,
                        displayColor1, displayColor2, displayColor3, displayColor4,
                        displayColor5, displayColor6, displayColor7, displayColor8);
                    m_recordPlotModel.InvalidatePlot(true);
                }

                _oxyPlotControl.InvalidatePlot(true);

                ChangeForeground4ControlObjects(newAccentColor);

                this.Dispatcher.Invoke(new AppAccentColorChangedEventHandler(ChangeSkin), newAccentColor);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Invoke runs ChangeAppTheme synchronously on the control's dispatcher, and errors are
        /// logged at error level.
        /// </summary>
        private void ChangeAppTheme4ControlObjects(AppThemeTypes newAppThemeType)
        {
            try
            {
                this.Dispatcher.Invoke(new AppThemeChangedEventHandler(ChangeAppTheme), newAppThemeType);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString(), EventLogEntryType.Error);
            }
        }
        #endregion

        #region Skin and Language Methods
        /// <summary>
        /// The skin manager is created and subscribed to only once; later calls just read the
        /// current values. If reading throws, the out values keep their Unknown and Dark fallbacks.
        /// </summary>
        private void InitAccentColorChangedEventHandler(out GuiAccentColors pAccentColor, out AppThemeTypes pAppTheme)
        {
            pAccentColor = GuiAccentColors.Unknown;
            pAppTheme = AppThemeTypes.Dark;

            try
            {
                if (m_themeMgr == null)
                {
                    m_themeMgr = new GuiSkinInfo();
                    m_themeMgr.GuiAccentColorChanged += GuiSkinInfo_GuiAccentColorChanged;
                    m_themeMgr.GuiAppThemeChanged += GuiSkinInfo_GuiAppThemeChanged;
                }

                m_themeMgr.GetColor(out pAccentColor);
                m_themeMgr.GetAppTheme(out pAppTheme);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        // The skin settings change on a worker thread; the properties are set on the dispatcher, and their callbacks
        // recolour the control.
        private void GuiSkinInfo_GuiAccentColorChanged(object sender, GuiAccentColorChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() => { AccentColor = e.AccentColor; }));
        }

        private void GuiSkinInfo_GuiAppThemeChanged(object sender, GuiAppThemeChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() => { AppTheme = e.AppTheme; }));
        }

        /// <summary>
        /// The charts have been recoloured by ChangeColor4ControlObjects; the elapsed-time counter takes the accent.
        /// </summary>
        private void ChangeSkin(GuiAccentColors newAccentColor)
        {
            // Relies on m_refPlotPanelConfig being set, which ChangeColor4ControlObjects checks
            // before calling this.
            SolidColorBrush accentForeground;

            m_refPlotPanelConfig.Convert4ContentForeground(newAccentColor, out accentForeground);
            _txtTimeConsuming.Foreground = accentForeground;
        }

        /// <summary>
        /// The chart is drawn in accent and grey colours on a transparent background, which read on either base
        /// theme, so it is only drawn again over the new one.
        /// </summary>
        private void ChangeAppTheme(AppThemeTypes newAppTheme)
        {
            // false redraws without refreshing series data.
            _oxyPlotControl.InvalidatePlot(false);
        }

        /// <summary>
        /// Runs at most once per control: after the language manager exists, changes arrive only
        /// through MultiLanguagePath_MultiLanguageChanged.
        /// </summary>
        private void InitLanguageResource()
        {
            string language = string.Empty;

            if (m_cultureMgr != null)
            {
                return;
            }

            try
            {
                m_cultureMgr = new MultiLanguagePath();
                m_cultureMgr.MultiLanguageChanged += MultiLanguagePath_MultiLanguageChanged;
                m_cultureMgr.GetLanguage(out language);
                // OnAppLanguageChanged loads the texts of this language.
                AppLanguage = language;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        private void MultiLanguagePath_MultiLanguageChanged(object sender, MultiLanguageChangedEventArgs e)
        {
            // Posted with BeginInvoke because the event may be raised off the UI thread and
            // dependency properties must be set on the control's dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() => { AppLanguage = e.LanguageCode; }));
        }

        /// <summary>
        /// A new resource object is built on each call and loads the texts for the current
        /// AppLanguage value; failures are only logged.
        /// </summary>
        private void LoadLanguageResource()
        {
            try
            {
                MultiLanguageResource languageResource = new MultiLanguageResource(this, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);
                languageResource.LoadResource(AppLanguage, true);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The title of a sensor type's axis: its node in the host program's language file, or the type's name.
        /// </summary>
        private void RetrieveDisplayText4MultiLanguage(SensorTypes sensorType, ref string pDisplayText)
        {
            // The enum name doubles as the node name and as the fallback, for example Temperature
            // looks up ThermalConsole/HwMonitorHistoryRecordPanel/Temperature.
            string typeString = sensorType.ToString();

            try
            {
                MultiLanguageResource languageResource = new MultiLanguageResource(this, STR_LANGUAGE_PROVIDER, STR_LANGUAGE_FILE_NAME);
                languageResource.GetString(string.Format(@"{0}/{1}", STR_NODE_RECORD_ROOT_PATH, typeString), typeString, out pDisplayText);
            }
            catch
            {
                pDisplayText = typeString;
            }
        }
        #endregion

        #region Timer Methods
        /// <summary>
        /// Starts sampling only when InitObjects has created the timer and it is not already
        /// enabled; otherwise a second Start is ignored. The period comes from RecordInterval as it
        /// stands now.
        /// </summary>
        private void StartRecordingTimer()
        {
            if (m_hardwareMonitorDispatcherTimer == null)
            {
                return;
            }

            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }

            int recordInterval = RecordInterval;
            StartRecordingTimer(recordInterval);
        }
        #endregion
    }
}
