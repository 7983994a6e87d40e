/*
 * Hosts a WPF panel that lists voltage, temperature and fan probes, shows their live readings, and
 * lets the user edit alert thresholds and display and audio toggles before applying or reverting
 * them. The constructor adopts or creates a hardware monitor module. It then loads the saved alert
 * configuration, or creates defaults when none exists or it is incomplete, and converts it into
 * bindable row collections. Finally it builds a dispatcher timer from the saved scan interval.
 * Each timer tick reads current sensor data and copies values and titles into the rows matched by
 * device identifier, while slider and toggle edits re-compare the rows against the saved lists to
 * enable Apply and Cancel. Apply writes the rows back and starts the thermal daemon; Cancel
 * restores the rows from the saved lists, and a temperature unit change converts every temperature
 * row in place.
 */
using Norrano.ControlHelpers;
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.PowerManagementProtocol;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Globalization.Temperature;
using Norrano.Maths;
using Norrano.SIV.Profile;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;
using Norrano.SIV.Profile.HardwareMonitor.SystemAlert;
using Norrano.SystemManagement;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ThermalConsole.Utilities;
using ThermalConsole.Utilities.AppExe;
using ThermalConsole.Utilities.Fan;

namespace ThermalConsole.Features
{
    /// <summary>
    /// Interaction logic for SystemAlertUserControl.xaml
    /// </summary>
    public partial class SystemAlertUserControl : UserControl
    {
        #region Constant Values
        /// <summary>
        /// Interval in milliseconds used only for the first tick after a quick start; that tick
        /// switches the timer back to ScanTimeInterval, so the panel fills with readings half a
        /// second after the control first loads.
        /// </summary>
        private const Int32 VAL_QUICK_SCANTIME = 500;
        /// <summary>
        /// Fallback scan time in seconds, used when the saved scan time is zero or negative and
        /// when Apply computes a zero-second interval.
        /// </summary>
        private const int VAL_DEFAULT_SCANTIME = 3;
        /// <summary>
        /// Starting value for the scan time read from the configuration; if Read leaves it at 0,
        /// the 3-second default is used instead.
        /// </summary>
        private const Int32 VAL_DISABLE_HARDWARE_MONITOR = 0;
        #endregion Constant Values

        #region Constant Strings
        /// <summary>
        /// Executable name the power supply button uses to look for a running process or to start a
        /// new one.
        /// </summary>
        private const String STR_POWER_SUPPLY_UNIT_EXE = "PowerSupplyUnit.exe";
        private const String STR_POWER_SUPPLY_UNIT_NAME = "PowerSupplyUnit";
        #endregion Constant Strings

        #region Public Events

        /// <summary>
        /// Raised when the mail configuration button is clicked, with that button as the sender;
        /// the click does nothing when nobody has subscribed.
        /// </summary>
        public event EventHandler MailConfigurationButtonClicked;

        #endregion Public Events

        #region Dependency Properties

        /// <summary>
        /// Defaults to Celsius; every change runs OnTemperatureUnitChanged, which converts the
        /// temperature rows already on screen.
        /// </summary>
        public static readonly DependencyProperty TemperatureUnitProperty =
                                DependencyProperty.Register("TemperatureUnit", typeof(TemperatureUnits), typeof(SystemAlertUserControl),
                                new PropertyMetadata(TemperatureUnits.Celsius, OnTemperatureUnitChanged));

        #endregion Dependency Properties

        #region Private Properties

        /// <summary>
        /// The one timer that drives periodic probe refreshes. It is created once by
        /// InitHardwareMonitorTimer, and its Tick handler stops and restarts it around each
        /// refresh.
        /// </summary>
        private DispatcherTimer m_hardwareMonitorDispatcherTimer;

        /// <summary>
        /// Sensor source for both the default alert configuration and every refresh; it is supplied
        /// by a caller or created in InitObjects, and disposed when the dispatcher shuts down.
        /// </summary>
        private HardwareMonitorControlModule m_hardwareMonitorManager;

        /// <summary>
        /// Reads and writes the scan interval and the alert lists; it is created lazily by
        /// InitHardwareMonitorTimer or InitAlertConfigObjects, whichever needs it first.
        /// </summary>
        private SystemAlertDataConfigSimpleStream m_systemAlertDataConfigManager;

        /// <summary>
        /// Bindable rows for the voltage list view; unlike the other two collections, each row
        /// carries a lower/upper selection range edited with a range slider.
        /// </summary>
        private SystemAlertRangeSelectionControlDataConfigCollection m_voltageProbes;
        /// <summary>
        /// Bindable rows for the temperature list view; values are in whichever unit the rows were
        /// last converted to.
        /// </summary>
        private SystemAlertControlDataConfigCollection m_temperatureProbes;
        /// <summary>
        /// Bindable rows for the fan list view; the flow indicator patch may mark some rows
        /// read-only.
        /// </summary>
        private SystemAlertControlDataConfigCollection m_fanSpeedProbes;

        /// <summary>
        /// Saved frequency alerts; no list view shows them, so they are only read or created and
        /// then written back unchanged on Apply.
        /// </summary>
        private List<SystemAlertDataConfig> m_frequencyAlertConfigs;
        /// <summary>
        /// Saved voltage alerts; together with the temperature and fan lists they are the baseline
        /// for change detection and for Cancel.
        /// </summary>
        private List<SystemAlertDataConfig> m_voltageAlertConfigs;
        /// <summary>
        /// Saved temperature alerts; the converted limits are stored in Celsius, which is why
        /// Cancel converts them for Fahrenheit rows.
        /// </summary>
        private List<SystemAlertDataConfig> m_temperatureAlertConfigs;
        /// <summary>
        /// Saved fan alerts, matched to fan rows by DeviceUUID.
        /// </summary>
        private List<SystemAlertDataConfig> m_fanAlertConfigs;
        /// <summary>
        /// Saved power alerts, carried through to Write without being shown.
        /// </summary>
        private List<SystemAlertDataConfig> m_powerAlertConfigs;
        /// <summary>
        /// Saved sound alerts, carried through to Write without being shown.
        /// </summary>
        private List<SystemAlertDataConfig> m_soundAlertConfigs;

        /// <summary>
        /// Created lazily by Patch4FlowIndicator; the Changed handler returns early while it is
        /// still null.
        /// </summary>
        private FlowIndicatorPreferences m_flowIndicatorPreferenceManager;
        /// <summary>
        /// May be supplied through the constructor; otherwise Patch4FlowIndicator creates it the
        /// first time it needs fan control indexes.
        /// </summary>
        private FanTachometerTitleManagement m_fanTachometerTitleManager;
        /// <summary>
        /// Created lazily by Patch4FlowIndicator, which also subscribes to its Changed event; it is
        /// disposed on dispatcher shutdown.
        /// </summary>
        private FanTachometerTypeManagement m_fanTachometerTypeManager;

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Has the User control been loaded?
        /// </summary>
        public Boolean HasLoaded { get; protected set; }

        /// <summary>
        /// Gets or sets the scan time interval.
        /// </summary>
        /// <value>The scan time interval.</value>
        public TimeSpan ScanTimeInterval { get; set; }

        /// <summary>
        /// Gets or sets the source type.
        /// </summary>
        /// <value>The type of the source.</value>
        public HardwareMonitorSourceTypes SourceType { get; set; }

        /// <summary>
        /// True only between a quick start of the timer and its first tick, which resets the flag
        /// and restores the regular interval.
        /// </summary>
        public Boolean QuickUpdateHardwareMonitorInfo { get; protected set; }

        /// <summary>
        /// CLR wrapper over TemperatureUnitProperty, so setting it from code also triggers the row
        /// conversion callback.
        /// </summary>
        public TemperatureUnits TemperatureUnit
        {
            // Boxed dependency property value cast back to the enum.
            get { return (TemperatureUnits)GetValue(TemperatureUnitProperty); }
            set { SetValue(TemperatureUnitProperty, value); }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Parameterless form used by XAML; it passes nulls, so InitObjects creates its own monitor
        /// module.
        /// </summary>
        public SystemAlertUserControl() :
            this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemAlertUserControl"/> class.
        /// </summary>
        public SystemAlertUserControl(
            HardwareMonitorControlModule oHardwareMonitorManager) :
            this(oHardwareMonitorManager, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemAlertUserControl"/> class.
        /// </summary>
        public SystemAlertUserControl(
            HardwareMonitorControlModule oHardwareMonitorManager,
            FanTachometerTitleManagement oFanTachometerTitleManager)
        {
            // Initialize this control.
            InitializeComponent();

            // Loaded checks this flag so the one-time deferred setup runs only on the first load.
            HasLoaded = false;
            // Zero until InitHardwareMonitorTimer reads the configuration; while it stays zero,
            // the timer cannot be started and IsTimerRunning reports false.
            ScanTimeInterval = TimeSpan.Zero;
            // Placeholder until InitObjects copies or chooses the real source type.
            SourceType = HardwareMonitorSourceTypes.Default;
            // Cleared so the first Start call decides between a quick and a regular interval.
            QuickUpdateHardwareMonitorInfo = false;

            // Order matters: InitObjects must supply the monitor module before
            // InitAlertConfigObjects, which returns without building any rows when the module is
            // null. The timer is created last and reads the scan interval on its own.
            InitEventHandler();

            // Initialize relative objects.
            InitObjects(oHardwareMonitorManager, oFanTachometerTitleManager);

            // Create & initialize alert control objects.
            InitAlertConfigObjects();

            // Initialize hardware monitor timer.
            InitHardwareMonitorTimer();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Starts at the regular interval and keeps the current monitor module.
        /// </summary>
        public void StartTimer()
        {
            StartHardwareMonitorTimer(true);
        }

        /// <summary>
        /// Returns at once while the timer runs, so the monitor module is never swapped under a
        /// running refresh.
        /// </summary>
        public void StartTimer(Boolean bReleasePreviousObject)
        {
            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
            { 
                return;
            }

            if (bReleasePreviousObject)
            {
                // Clearing the field sends InitObjects into its create branch, so a fresh module
                // is built and initialized.
                m_hardwareMonitorManager = null;
                InitObjects(null, null);
            }

            StartHardwareMonitorTimer(true);
        }

        /// <summary>
        /// Adopts the given module before starting; a null argument keeps the current module.
        /// </summary>
        public void StartTimer(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }

            // Release the object created in this instance.
            if (oHardwareMonitorManager != null)
            {
                m_hardwareMonitorManager = null;
                InitObjects(oHardwareMonitorManager, null);
            }

            StartHardwareMonitorTimer(true);
        }

        /// <summary>
        /// Pauses refreshing without releasing any object; StartTimer can resume it.
        /// </summary>
        public void StopTimer()
        {
            StopHardwareMonitorTimer();
        }

        /// <summary>
        /// False when the timer was never created or the scan interval is zero, even if the timer
        /// object exists.
        /// </summary>
        public Boolean IsTimerRunning()
        {
            return CheckHardwareMonitorTimerRunning();
        }

        #endregion Public Methods

        #region Private Methods

        #region Initialization

        /// <summary>
        /// Picks the monitor module and its source type. A supplied module still at Default is
        /// switched to SmartGuardian and initialized with false, while a supplied module that
        /// already has a source type keeps it and SourceType copies it. With no module supplied and
        /// none held, a new one is created and initialized with true; with none supplied but one
        /// already held, nothing changes.
        /// </summary>
        private void InitObjects(
            HardwareMonitorControlModule oHardwareMonitorManager,
            FanTachometerTitleManagement oFanTachometerTitleManager)
        {
            try
            {
                if (oHardwareMonitorManager != null)
                {
                    // A supplied module always replaces the held one, even when a module is
                    // already held.
                    m_hardwareMonitorManager = oHardwareMonitorManager;
                    // Has initialized or not.
                    if (m_hardwareMonitorManager.SourceType == HardwareMonitorSourceTypes.Default)
                    {
                        SourceType = HardwareMonitorSourceTypes.SmartGuardian;

                        if (m_hardwareMonitorManager.SourceType != SourceType)
                        {
                            m_hardwareMonitorManager.Initialize(SourceType, false);
                        }
                    }
                    else
                    {
                        // Copying the module's source type keeps this control's SourceType in step
                        // with a module that was initialized elsewhere.
                        SourceType = m_hardwareMonitorManager.SourceType;
                    }
                }
                else if (m_hardwareMonitorManager == null)
                {
                    SourceType = HardwareMonitorSourceTypes.SmartGuardian;

                    m_hardwareMonitorManager = new HardwareMonitorControlModule();

                    if (m_hardwareMonitorManager.SourceType != SourceType)
                    {
                        m_hardwareMonitorManager.Initialize(SourceType, true);
                    }
                }

                // The title manager is adopted only once; later calls with a different manager
                // leave the first one in place.
                if (m_fanTachometerTitleManager == null)
                {
                    if (oFanTachometerTitleManager != null)
                    {
                        m_fanTachometerTitleManager = oFanTachometerTitleManager;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the constructor carries on, possibly with a
                // null module, which then makes InitAlertConfigObjects skip building rows.
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// The shutdown hook is the only place the module and managers are disposed; Unloaded only
        /// stops the timer.
        /// </summary>
        private void InitEventHandler()
        {
            Loaded += SystemAlertUserControl_Loaded;
            Unloaded += SystemAlertUserControl_Unloaded;

            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Builds the timer and reads the scan interval once; a second call returns at the first
        /// check, so Tick is never subscribed twice.
        /// </summary>
        private void InitHardwareMonitorTimer()
        {
            // Despite its field-style name this is a local, filled by reference from the saved
            // configuration.
            Int32 m_scanTimeSeconds = VAL_DISABLE_HARDWARE_MONITOR;

            if (m_hardwareMonitorDispatcherTimer != null)
            {
                return;
            }

            if (m_systemAlertDataConfigManager == null)
            { 
                m_systemAlertDataConfigManager = new SystemAlertDataConfigSimpleStream();
            }

            try
            {
                // Worked example: a saved value of 5 gives a 5-second interval; a saved value of 0
                // or a negative number gives the 3-second default.
                m_systemAlertDataConfigManager.Read(ref m_scanTimeSeconds);
                if (m_scanTimeSeconds > 0)
                {
                    ScanTimeInterval = TimeSpan.FromSeconds(m_scanTimeSeconds);
                }
                else
                {
                    ScanTimeInterval = TimeSpan.FromSeconds(VAL_DEFAULT_SCANTIME);
                }

                if (m_hardwareMonitorDispatcherTimer == null)
                {
                    // Create & initialize hardware monitor timer.
                    m_hardwareMonitorDispatcherTimer = new DispatcherTimer();
                }
                // The handler is attached just once, because the method returns early whenever the
                // timer already exists.
                m_hardwareMonitorDispatcherTimer.Tick += HardwareMonitorDispatcherTimer_Tick;
                // Sets the regular interval now; StartHardwareMonitorTimer may still override it
                // with the 500 ms quick interval.
                m_hardwareMonitorDispatcherTimer.Interval = ScanTimeInterval;
            }
            catch (Exception ex)
            {
                // If Read throws, ScanTimeInterval stays zero and the timer may be null, so every
                // later start request returns without starting anything.
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// With bRegularUpdate false, the first tick arrives after 500 ms and then Tick restores
        /// ScanTimeInterval; with true, the timer starts straight at ScanTimeInterval. A timer that
        /// is already running is left alone, so a quick start cannot shorten its current interval.
        /// </summary>
        private void StartHardwareMonitorTimer(Boolean bRegularUpdate)
        {
            if (m_hardwareMonitorDispatcherTimer == null)
            {
                return;
            }
            // A zero interval stands for disabled monitoring; the timer stays stopped.
            if (ScanTimeInterval == TimeSpan.Zero)
            {
                return;
            }

            if (m_hardwareMonitorDispatcherTimer.IsEnabled == false)
            {
                // Repeats the zero-interval test, so past the earlier check this branch is always
                // taken.
                if (IsEnableHardwareMonitor())
                {
                    if (bRegularUpdate)
                    {
                        QuickUpdateHardwareMonitorInfo = false;

                        m_hardwareMonitorDispatcherTimer.Interval = ScanTimeInterval;
                    }
                    else
                    {
                        // Starts quick update for a while.
                        QuickUpdateHardwareMonitorInfo = true;

                        // For quick update the probes.
                        m_hardwareMonitorDispatcherTimer.Interval = TimeSpan.FromMilliseconds(VAL_QUICK_SCANTIME);
                    }

                    // Starts timer.
                    m_hardwareMonitorDispatcherTimer.Start();
                }
            }
        }

        /// <summary>
        /// Safe to call before the timer exists or while it is already stopped.
        /// </summary>
        private void StopHardwareMonitorTimer()
        {
            if (m_hardwareMonitorDispatcherTimer != null)
            {
                if (m_hardwareMonitorDispatcherTimer.IsEnabled)
                {
                    // Stops timer first.
                    m_hardwareMonitorDispatcherTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Mirrors the preconditions of StartHardwareMonitorTimer, so it reports running only when
        /// a start could have succeeded.
        /// </summary>
        private Boolean CheckHardwareMonitorTimerRunning()
        {
            Boolean isRunning = false;

            if (m_hardwareMonitorDispatcherTimer == null)
            {
                return isRunning;
            }
            if (ScanTimeInterval == TimeSpan.Zero)
            {
                return isRunning;
            }

            isRunning = m_hardwareMonitorDispatcherTimer.IsEnabled;

            return isRunning;
        }

        /// <summary>
        /// Creates fresh saved lists and row collections on every call. If no saved configuration
        /// exists, defaults are built from a snapshot of the current sensors; otherwise the saved
        /// lists are read and rebuilt when they are incomplete. The lists are then converted into
        /// rows, Apply and Cancel are disabled, and the rows are bound to the three list views.
        /// Exceptions are logged and rethrown, so a failure here aborts the constructor.
        /// </summary>
        private void InitAlertConfigObjects()
        {
            Int32 iErrorCode = 0;
            HardwareMonitoredDataCollection oCurrentHwMonitoredDatas = null;
            SmartGuardianFanControlModule oSmartGuardian = null;
            Int32 iCurrentFlowIndicatorCount = 0;

            // Without a monitor module no readings exist to build defaults from, so the row
            // collections stay null and the list views stay unbound.
            if (m_hardwareMonitorManager == null)
            {
                return;
            }

            if (m_systemAlertDataConfigManager == null)
            {
                m_systemAlertDataConfigManager = new SystemAlertDataConfigSimpleStream();
            }

            // Preset before being passed by reference to CreateNew or Read; its value after those
            // calls is not inspected here.
            iErrorCode = 3;

            try
            {
                m_voltageProbes = new SystemAlertRangeSelectionControlDataConfigCollection();
                m_temperatureProbes = new SystemAlertControlDataConfigCollection();
                m_fanSpeedProbes = new SystemAlertControlDataConfigCollection();

                m_frequencyAlertConfigs = new List<SystemAlertDataConfig>();
                m_voltageAlertConfigs = new List<SystemAlertDataConfig>();
                m_temperatureAlertConfigs = new List<SystemAlertDataConfig>();
                m_fanAlertConfigs = new List<SystemAlertDataConfig>();
                m_powerAlertConfigs = new List<SystemAlertDataConfig>();
                m_soundAlertConfigs = new List<SystemAlertDataConfig>();

                // Create initialized configuration to setup.
                if (m_systemAlertDataConfigManager.IsExist() == false)
                {
                    // Defaults come from a single snapshot of the current sensors, so each sensor
                    // reported at this moment gets one entry in the matching list.
                    oCurrentHwMonitoredDatas = new HardwareMonitoredDataCollection();
                    ReadMonitoredData(ref oCurrentHwMonitoredDatas);
                    oSmartGuardian = new SmartGuardianFanControlModule();
                    // The fan control module is created only to supply its group number to the
                    // default configuration.
                    m_systemAlertDataConfigManager.CreateNew(oSmartGuardian.GroupNumber, oCurrentHwMonitoredDatas, ref iErrorCode, ref m_frequencyAlertConfigs, ref m_voltageAlertConfigs, ref m_fanAlertConfigs, ref m_temperatureAlertConfigs, ref m_powerAlertConfigs, ref m_soundAlertConfigs);
                }
                else
                {
                    // A saved file whose voltage, fan or temperature list is empty is treated as
                    // unusable and regenerated from current readings; the frequency, power and
                    // sound lists may be empty without triggering this.
                    m_systemAlertDataConfigManager.Read(ref iErrorCode, ref m_frequencyAlertConfigs, ref m_voltageAlertConfigs, ref m_fanAlertConfigs, ref m_temperatureAlertConfigs, ref m_powerAlertConfigs, ref m_soundAlertConfigs);
                    // To check saved configaurtion is illegal or not.
                    if ((m_voltageAlertConfigs.Count == 0)
                        || (m_fanAlertConfigs.Count == 0)
                        || (m_temperatureAlertConfigs.Count == 0))
                    {
                        oCurrentHwMonitoredDatas = new HardwareMonitoredDataCollection();
                        ReadMonitoredData(ref oCurrentHwMonitoredDatas);
                        oSmartGuardian = new SmartGuardianFanControlModule();
                        m_systemAlertDataConfigManager.CreateNew(oSmartGuardian.GroupNumber, oCurrentHwMonitoredDatas, ref iErrorCode, ref m_frequencyAlertConfigs, ref m_voltageAlertConfigs, ref m_fanAlertConfigs, ref m_temperatureAlertConfigs, ref m_powerAlertConfigs, ref m_soundAlertConfigs);
                    }
                }

                // Rows are built from the saved lists, so right after loading every row matches
                // its saved entry.
                SystemAlertConverter.ToControlDataConfig(ref m_voltageAlertConfigs, ref m_voltageProbes);

                SystemAlertConverter.ToControlDataConfig(ref m_fanAlertConfigs, ref m_fanSpeedProbes);
                // Runs after the fan rows exist so the read-only flags land on the rows being
                // bound; the returned count is not used.
                Patch4FlowIndicator(ref m_fanSpeedProbes, out iCurrentFlowIndicatorCount);

                // The unit in effect at this moment decides how temperature rows are first built;
                // later unit changes are handled by HandleOnTemperatureUnit.
                if (TemperatureUnit == TemperatureUnits.Celsius)
                {
                    SystemAlertConverter.ToControlDataConfig(ref m_temperatureAlertConfigs, ref m_temperatureProbes);
                }
                else
                {
                    SystemAlertConverter.ToControlDataConfig(ref m_temperatureAlertConfigs, ref m_temperatureProbes, false);
                }

                // Check unsaved configurations flag.
                ResetUnsavedChangeFlag();

                // Binding happens last, so the list views never see half-filled collections.
                _voltageListView.ItemsSource = m_voltageProbes;
                _temperatureListView.ItemsSource = m_temperatureProbes;
                _fanListView.ItemsSource = m_fanSpeedProbes;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                // Rethrowing lets the caller see the failure after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// Called right after rows are built from the saved lists, when no comparison is needed
        /// because nothing can differ yet.
        /// </summary>
        private void ResetUnsavedChangeFlag()
        { 
            // Configuration has not been changed.
            _btnApplyConfig.IsEnabled = false;
            _btnCancelConfig.IsEnabled = false;
        }

        /// <summary>
        /// Apply and Cancel always share one enabled state, driven by a full comparison of rows
        /// against saved lists.
        /// </summary>
        private void RefreshUnsavedChangeFlag()
        {
            Boolean hasChanged = false;

            // Check configurations has been changed or not.
            hasChanged = CheckConfigurationChange();
            // Configuration has been changed.
            _btnApplyConfig.IsEnabled = hasChanged;
            _btnCancelConfig.IsEnabled = hasChanged;
        }

        /// <summary>
        /// Checks voltage rows, then temperature rows, then fan rows, and returns true at the first
        /// row that differs from its saved entry. Each row finds its saved entry by DeviceUUID, so
        /// row order need not match list order. It returns false when any row collection is null,
        /// which happens when no monitor module was available.
        /// </summary>
        private Boolean CheckConfigurationChange()
        {
            Boolean isSame = false;
            Int32 iIndex = 0;

            if (m_voltageProbes == null)
            { 
                return false;
            }

            if (m_temperatureProbes == null)
            {
                return false;
            }

            if (m_fanSpeedProbes == null)
            {
                return false;
            }

            foreach (SystemAlertRangeSelectionControlDataConfig oVoltageControlData in m_voltageProbes)
            {
                // The row's DeviceUUID gives the index of the matching saved entry, which is then
                // compared field by field.
                iIndex = SystemAlertDataConfig.IndexOf(oVoltageControlData.DeviceUUID, ref m_voltageAlertConfigs);
                isSame = SystemAlertControlDataConfig.CompareDataConfig(m_voltageAlertConfigs[iIndex], oVoltageControlData);
                if (isSame == false)
                {
                    break;
                }
            }
            if (isSame == false)
            {
                return true;
            }

            foreach (SystemAlertControlDataConfig oTemperatureControlData in m_temperatureProbes)
            {
                iIndex = SystemAlertDataConfig.IndexOf(oTemperatureControlData.DeviceUUID, ref m_temperatureAlertConfigs);
                isSame = SystemAlertControlDataConfig.CompareDataConfig(m_temperatureAlertConfigs[iIndex], oTemperatureControlData);
                if (isSame == false)
                {
                    break;
                }
            }
            if (isSame == false)
            {
                return true;
            }

            foreach (SystemAlertControlDataConfig oFanSpeedControlData in m_fanSpeedProbes)
            {
                iIndex = SystemAlertDataConfig.IndexOf(oFanSpeedControlData.DeviceUUID, ref m_fanAlertConfigs);
                isSame = SystemAlertControlDataConfig.CompareDataConfig(m_fanAlertConfigs[iIndex], oFanSpeedControlData);
                if (isSame == false)
                {
                    break;
                }
            }

            return (isSame == false);
        }

        /// <summary>
        /// The power supply button is shown only when power supply management is supported, and
        /// disabled when neither unit 0 nor unit 1 exists. When a unit exists its enabled state is
        /// left as it already is. Any exception hides the button.
        /// </summary>
        private void ShowPowerSupplyButton()
        {
            PowerSupplyManagementModule oPowerSupply = null;

            try
            {
                oPowerSupply = new PowerSupplyManagementModule();
                if (oPowerSupply.IsSupported)
                {
                    // Visible here but possibly disabled by the next check.
                    btnPowerSupplyHardwareMonitor.Visibility = Visibility.Visible;

                    // PSU 1 & 2 does not exist.
                    if ((oPowerSupply.IsExist(0) == false) && (oPowerSupply.IsExist(1) == false))
                    {
                        btnPowerSupplyHardwareMonitor.IsEnabled = false;
                    }
                }
                else
                { 
                    btnPowerSupplyHardwareMonitor.Visibility = Visibility.Hidden;
                }
            }
            catch
            {
                // Construction or query failures hide the button instead of letting the error
                // reach the deferred Loaded work.
                btnPowerSupplyHardwareMonitor.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Marks fan rows whose cooling device type is not Normal as read-only and counts them. It
        /// returns without changes when the preference is off, the list is empty, no flow indicator
        /// is present, or fan control indexes cannot be looked up. A fan row back at Normal is made
        /// editable again; when no flow indicator remains, FanTachometerTypeManagement_Changed
        /// clears every row.
        /// </summary>
        private void Patch4FlowIndicator(
                ref SystemAlertControlDataConfigCollection pTargetSystemAlertControlDataConfigs,
                out Int32 pCurrentFlowIndicatorCount)
        { 
            // -1 is the sentinel GetFanControlIndex leaves when a title has no fan control.
            Int32 iFanControl = -1;
            CoolingDeviceTypes enCoolingDeviceType = CoolingDeviceTypes.Normal;

            // Set before any early return, so every exit reports a count of zero unless rows were
            // actually patched.
            pCurrentFlowIndicatorCount = 0;

            // Initialize.
            if (m_flowIndicatorPreferenceManager == null)
            { 
                m_flowIndicatorPreferenceManager = new FlowIndicatorPreferences();
            }

            // Check the function is enabled or not.
            if (m_flowIndicatorPreferenceManager.IsEnable() == false)
            {
                return;
            }

            if (pTargetSystemAlertControlDataConfigs.Count == 0)
            {
                return;
            }

            // Initialize.
            if (m_fanTachometerTypeManager == null)
            { 
                m_fanTachometerTypeManager = new FanTachometerTypeManagement();

                // Subscribed only when the manager is created, so each control listens once; the
                // preference manager already exists by now, which the Changed handler relies on.
                m_fanTachometerTypeManager.Changed += FanTachometerTypeManagement_Changed;
            }

            if (m_fanTachometerTypeManager.IsAnyFlowIndicatorExist() == false)
            {
                return;
            }

            // Initialize.
            if (m_fanTachometerTitleManager == null)
            { 
                m_fanTachometerTitleManager = new FanTachometerTitleManagement();
            }

            // The system does not support acquiring fan control index.
            if (m_fanTachometerTitleManager.IsSupported == false)
            {
                return;
            }

            pCurrentFlowIndicatorCount = 0;

            // Non-fan rows are skipped entirely and keep their current read-only state.
            foreach (SystemAlertControlDataConfig oControlDataConfig in pTargetSystemAlertControlDataConfigs)
            {
                if (oControlDataConfig.Type == Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Fan)
                {
                    // The row title is the key used to find the fan control, so a title changed by
                    // UpdateProbePanel can change the mapping on the next patch.
                    m_fanTachometerTitleManager.GetFanControlIndex(oControlDataConfig.Title, out iFanControl);
                    if (iFanControl == -1)
                    {
                        // A fan without a control index keeps whatever read-only state it already
                        // had.
                        continue;
                    }

                    // Worked example: two fan rows mapping to controls 0 and 1, with types Normal
                    // and a non-Normal type, become editable and read-only respectively, and the
                    // count becomes 1.
                    m_fanTachometerTypeManager.Read(iFanControl, out enCoolingDeviceType);
                    if (enCoolingDeviceType != CoolingDeviceTypes.Normal)
                    {
                        oControlDataConfig.ReadOnly = true;
                        pCurrentFlowIndicatorCount++;
                    }
                    else
                    {
                        oControlDataConfig.ReadOnly = false;
                    }
                }
            }
        }
        #endregion Initialization

        #region Event Handler
        /// <summary>
        /// Reacts to changes in fan tachometer types. When no flow indicator remains, it clears
        /// read-only on the fan rows directly on the thread that raised the event. Otherwise it
        /// queues a full Patch4FlowIndicator run on the application dispatcher, so the rows are
        /// re-evaluated there. It does nothing while the flow indicator preference is off.
        /// </summary>
        private void FanTachometerTypeManagement_Changed(object sender, EventArgs e)
        {
            FanTachometerTypeManagement oFanTachometerTypeManager = null;

            oFanTachometerTypeManager = sender as FanTachometerTypeManagement;
            if (oFanTachometerTypeManager == null)
            { 
                return;
            }

            // Initialize.
            if (m_flowIndicatorPreferenceManager == null)
            {
                // The preference manager is created before this handler is subscribed, so this
                // guard only matters if the field has been cleared.
                return;
            }

            // Check the function is enabled or not.
            if (m_flowIndicatorPreferenceManager.IsEnable() == false)
            {
                return;
            }

            // Lose TAC20 or TAC21 connectivity.
            if (oFanTachometerTypeManager.IsAnyFlowIndicatorExist() == false)
            {
                // Reactivate all the TAC20 & TAC21 fan.
                foreach (SystemAlertControlDataConfig oControlDataConfig in m_fanSpeedProbes)
                {
                    // Only fan rows can have been made read-only by the patch, so other sensor
                    // types are left untouched.
                    if (oControlDataConfig.Type == Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Fan)
                    {
                        if (oControlDataConfig.ReadOnly)
                        {
                            oControlDataConfig.ReadOnly = false;
                        }
                    }
                }
            }
            else
            {
                // BeginInvoke queues the work and returns, so this handler does not wait for the
                // patch to finish.
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    (Action)(() =>
                    {
                        // The count is required by the out parameter but is not used.
                        Int32 iCurrentFlowIndicatorCount = 0;

                        // Write to the UI thread.
                        Patch4FlowIndicator(ref m_fanSpeedProbes, out iCurrentFlowIndicatorCount);
                    })
                );
            }

            return;
        }

        /// <summary>
        /// On the first load, setup is queued on the application dispatcher and runs after this
        /// handler returns. That setup ensures a monitor module, quick-starts the timer so readings
        /// appear after 500 ms, and configures the power supply button. Later loads, which follow
        /// an Unloaded that stopped the timer, restart it at the regular interval.
        /// </summary>
        private void SystemAlertUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (HasLoaded == false)
                {
                    // Set before the deferred work runs, so a second Loaded event arriving before
                    // that work cannot queue it twice.
                    HasLoaded = true;

                    Application.Current.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        (Action)(() =>
                            {
                                try
                                {
                                    // Passing nulls creates a module only if none is held; a
                                    // module adopted earlier is kept.
                                    InitObjects(null, null);
                                    StartHardwareMonitorTimer(false);
                                    // Shows power supply button.
                                    ShowPowerSupplyButton();
                                }
                                catch
                                {
                                    // Failures in the deferred setup stop the timer without
                                    // logging, unlike failures in this handler itself.
                                    StopHardwareMonitorTimer();
                                }
                            })
                    );
                }
                else
                {
                    StartHardwareMonitorTimer(true);
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                StopHardwareMonitorTimer();
            }
        }

        /// <summary>
        /// Stops refreshing and reverts unsaved edits by reusing the Cancel logic, so the next load
        /// shows the saved values again.
        /// </summary>
        private void SystemAlertUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopHardwareMonitorTimer();

            // Retreat the UI with previous configurations.
            btnCancelConfig_Click(sender, e);
        }

        /// <summary>
        /// Releases the monitor module, the configuration stream and the tachometer type manager
        /// when the dispatcher shuts down; the timer is not stopped here.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // To release relative objects in this thread.
            if (m_hardwareMonitorManager != null)
            {
                m_hardwareMonitorManager.Dispose();
            }
            if (m_systemAlertDataConfigManager != null)
            { 
                m_systemAlertDataConfigManager.Dispose();
            }
            if (m_fanTachometerTypeManager != null)
            { 
                m_fanTachometerTypeManager.Dispose();
            }
        }

        /// <summary>
        /// Forwards the click only when a subscriber exists; the event arguments pass through
        /// unchanged.
        /// </summary>
        private void btnMailConfigure_Click(object sender, RoutedEventArgs e)
        {
            if (MailConfigurationButtonClicked == null)
            {
                return;
            }
            MailConfigurationButtonClicked(sender, e);
        }

        /// <summary>
        /// Keeps one instance of the power supply program: it starts the program when no such
        /// process is found and brings the existing window to the front otherwise. Errors are
        /// logged only.
        /// </summary>
        private void btnPowerSupplyHardwareMonitor_Click(object sender, RoutedEventArgs e)
        { 
            AppProcess oApp = null;

            try
            {
                // Finds PowerSupplyUnit.exe process object.
                oApp = new AppProcess(STR_POWER_SUPPLY_UNIT_EXE);
                // Start PowerSupplyUnit.exe
                if (oApp.IsProcessExist() == false)
                {
                    oApp.Start(true);
                }
                // Show up the window.
                else
                {
                    oApp.ForceWindowToTop();
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Starts the hardware monitor application each time the button is clicked; no check for an
        /// existing process is made here.
        /// </summary>
        private void btnHardwareMonitor_Click(object sender, RoutedEventArgs e)
        {
            HardwareMonitorApp oApp = new HardwareMonitorApp();

            oApp.Start();
        }

        /// <summary>
        /// Copies the edited rows into the saved voltage, fan and temperature lists, making them
        /// the new baseline, and writes every list with the scan interval. It then refreshes Apply
        /// and Cancel, which normally disables both. The thermal daemon is started in the finally
        /// block whether or not the write succeeded.
        /// </summary>
        private void btnApplyConfig_Click(object sender, RoutedEventArgs e)
        {
            Int32 iScanTimeInterval = 0;

            if (m_systemAlertDataConfigManager == null)
            {
                return;
            }

            try
            {
                // Convert.ToInt32 rounds to the nearest integer with ties to even: 3.0 seconds
                // gives 3, 2.5 gives 2, and 0.4 gives 0, which the next check turns into 3.
                iScanTimeInterval = Convert.ToInt32(ScanTimeInterval.TotalSeconds);
                if (iScanTimeInterval == 0)
                { 
                    iScanTimeInterval = VAL_DEFAULT_SCANTIME;
                }

                // Rows are converted back before writing, so the lists passed to Write hold the
                // user's current edits.
                SystemAlertConverter.ToDataConfig(ref m_voltageProbes, ref m_voltageAlertConfigs);
                SystemAlertConverter.ToDataConfig(ref m_fanSpeedProbes, ref m_fanAlertConfigs);
                SystemAlertConverter.ToDataConfig(ref m_temperatureProbes, ref m_temperatureAlertConfigs);

                // The write call takes the temperature list before the fan list, an order
                // different from Read and CreateNew.
                m_systemAlertDataConfigManager.Write(iScanTimeInterval, m_frequencyAlertConfigs, m_voltageAlertConfigs, m_temperatureAlertConfigs, m_fanAlertConfigs, m_powerAlertConfigs, m_soundAlertConfigs);

                // Refresh this button.
                RefreshUnsavedChangeFlag();
            }
            catch (Exception ex)
            {
                // Errors go to the console instead of DebugConsole, and the buttons keep their
                // previous state because the refresh is skipped.
                Console.WriteLine(ex);
            }
            finally
            {
                // Runs on every Apply, including failed writes.
                ThermalDaemonApp oThermalApp = new ThermalDaemonApp();
                oThermalApp.Start();
            }
        }

        /// <summary>
        /// Restores every row from its saved entry, matched by DeviceUUID, and assigns a property
        /// only where the saved value differs. Voltage bounds, temperature limits and fan limits
        /// are rebuilt from the stored selection range and its precision. Unloaded calls this too,
        /// so leaving the panel discards unsaved edits.
        /// </summary>
        private void btnCancelConfig_Click(object sender, RoutedEventArgs e)
        {
            Int32 iIndex = 0;
            Single fltRangeValue = (Single)0;

            // No rows exist when no hardware monitor module was obtained.
            if (m_voltageProbes == null)
            {
                return;
            }

            #region Retreat Voltage configs
            foreach (SystemAlertRangeSelectionControlDataConfig oVoltageControlData in m_voltageProbes)
            {
                iIndex = SystemAlertDataConfig.IndexOf(oVoltageControlData.DeviceUUID, ref m_voltageAlertConfigs);
                SystemAlertDataConfig oVoltageData = m_voltageAlertConfigs[iIndex];

                // This probe enabled or not.
                if (oVoltageData.DisplayItem != oVoltageControlData.DisplayItem)
                {
                    oVoltageControlData.DisplayItem = oVoltageData.DisplayItem;
                }

                // Audio warning is enabled or not.
                if (oVoltageData.EnableAudio != oVoltageControlData.EnableAudio)
                {
                    oVoltageControlData.EnableAudio = oVoltageData.EnableAudio;
                }

                // The stored lower bound is turned into a row value with BasicMath.Division using
                // the range's Precision, the same way for the upper bound below.
                fltRangeValue = BasicMath.Division(oVoltageData.SelectionRange.LowerValue, oVoltageData.SelectionRange.Precision);
                if (fltRangeValue != oVoltageControlData.SelectionRange.MinimumValue)
                {
                    oVoltageControlData.SelectionRange.MinimumValue = fltRangeValue;
                }

                fltRangeValue = BasicMath.Division(oVoltageData.SelectionRange.UpperValue, oVoltageData.SelectionRange.Precision);
                if (fltRangeValue != oVoltageControlData.SelectionRange.MaximumValue)
                {
                    oVoltageControlData.SelectionRange.MaximumValue = fltRangeValue;
                }
            }
            #endregion Retreat Voltage configs

            #region Retreat Temperature configs
            foreach (SystemAlertControlDataConfig oTemperatureControlData in m_temperatureProbes)
            {
                iIndex = SystemAlertDataConfig.IndexOf(oTemperatureControlData.DeviceUUID, ref m_temperatureAlertConfigs);
                SystemAlertDataConfig oTemperatureData = m_temperatureAlertConfigs[iIndex];

                if (oTemperatureData.DisplayItem != oTemperatureControlData.DisplayItem)
                {
                    oTemperatureControlData.DisplayItem = oTemperatureData.DisplayItem;
                }

                if (oTemperatureData.EnableAudio != oTemperatureControlData.EnableAudio)
                {
                    oTemperatureControlData.EnableAudio = oTemperatureData.EnableAudio;
                }

                // The saved range type chooses which bound the single limit represents; any other
                // type keeps the row's current limit, so that row's limit is left unchanged.
                switch (oTemperatureData.SelectingRangeType)
                {
                    case TuningSelectingRangeTypes.LowerValue:
                        fltRangeValue = BasicMath.Division(oTemperatureData.SelectionRange.LowerValue, oTemperatureData.SelectionRange.Precision);
                        break;
                    case TuningSelectingRangeTypes.UpperValue:
                        fltRangeValue = BasicMath.Division(oTemperatureData.SelectionRange.UpperValue, oTemperatureData.SelectionRange.Precision);
                        break;
                    default:
                        fltRangeValue = oTemperatureControlData.LimitValue;
                        break;
                }
                if (fltRangeValue != oTemperatureControlData.LimitValue)
                {
                    // The value from the saved list is used as a Celsius value, so only Fahrenheit
                    // rows need conversion.
                    if (TemperatureUnitConverter.IsCelsiusUnit(oTemperatureControlData.Unit))
                    {
                        oTemperatureControlData.LimitValue = fltRangeValue;
                    }
                    else
                    {
                        // Fahrenheit limits are rounded to whole degrees: 37.5 °C becomes 99.5 °F,
                        // which Math.Round turns into 100 by rounding ties to even.
                        oTemperatureControlData.LimitValue = Convert.ToSingle(Math.Round(TemperatureUnitConverter.CelsiusToFahrenheit(fltRangeValue)));
                    }
                }
            }
            #endregion Retreat Temperature configs

            #region Retreat Fan Speed configs
            foreach (SystemAlertControlDataConfig oFanControlData in m_fanSpeedProbes)
            {
                iIndex = SystemAlertDataConfig.IndexOf(oFanControlData.DeviceUUID, ref m_fanAlertConfigs);
                SystemAlertDataConfig oFanData = m_fanAlertConfigs[iIndex];

                if (oFanData.DisplayItem != oFanControlData.DisplayItem)
                {
                    oFanControlData.DisplayItem = oFanData.DisplayItem;
                }

                if (oFanData.EnableAudio != oFanControlData.EnableAudio)
                {
                    oFanControlData.EnableAudio = oFanData.EnableAudio;
                }

                // Fan limits use the same range-type choice as temperatures but are never
                // unit-converted.
                switch (oFanData.SelectingRangeType)
                {
                    case TuningSelectingRangeTypes.LowerValue:
                        fltRangeValue = BasicMath.Division(oFanData.SelectionRange.LowerValue, oFanData.SelectionRange.Precision);
                        break;
                    case TuningSelectingRangeTypes.UpperValue:
                        fltRangeValue = BasicMath.Division(oFanData.SelectionRange.UpperValue, oFanData.SelectionRange.Precision);
                        break;
                    default:
                        fltRangeValue = oFanControlData.LimitValue;
                        break;
                }
                if (fltRangeValue != oFanControlData.LimitValue)
                { 
                    oFanControlData.LimitValue = fltRangeValue;
                }
            }
            #endregion Retreat Fan Speed configs

            // Refresh this button.
            RefreshUnsavedChangeFlag();
        }
        #region Timer Ticks
        /// <summary>
        /// Stops the timer during each refresh so a slow sensor read cannot overlap the next tick,
        /// and restores the regular interval after a quick start. The timer restarts only if
        /// UpdateProbePanel succeeds; after an exception it stays stopped until something starts it
        /// again.
        /// </summary>
        private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer oDispatcherTimer = null;

            #region Cast object
            oDispatcherTimer = sender as DispatcherTimer;
            if (oDispatcherTimer == null)
            {
                return;
            }
            #endregion Cast object

            #region Update the Probe panel
            // Stops timer first.
            oDispatcherTimer.Stop();
            // Only the first tick after a quick start takes this branch; every later tick uses
            // ScanTimeInterval.
            if (QuickUpdateHardwareMonitorInfo)
            {
                QuickUpdateHardwareMonitorInfo = false;
                // Recovery timer setting before.
                oDispatcherTimer.Interval = ScanTimeInterval;
            }

            try
            {
                // To update probe status.
                UpdateProbePanel();
                // Starts timer.
                oDispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
            #endregion Update the Probe panel
        }
        #endregion Timer Ticks

        /// <summary>
        /// Any ToggleButton qualifies, so check boxes and other toggle buttons in a row template
        /// all refresh the Apply and Cancel state.
        /// </summary>
        private void CommonCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender is ToggleButton) == false)
            {
                return;
            }

            RefreshUnsavedChangeFlag();
        }

        /// <summary>
        /// Same as the Checked handler, because both states can make rows differ from or match the
        /// saved lists.
        /// </summary>
        private void CommonCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if ((sender is ToggleButton) == false)
            {
                return;
            }

            RefreshUnsavedChangeFlag();
        }

        /// <summary>
        /// The conversion direction comes from the first row's unit, not from newValue, and every
        /// row is flipped that way. Worked example: Celsius rows become Fahrenheit, with a limit of
        /// 80 becoming 176 and a value range of 0 to 100 becoming 32 to 212. Limits and readings
        /// are rounded to whole degrees, while range bounds are not.
        /// </summary>
        private void HandleOnTemperatureUnit(TemperatureUnits newValue)
        {
            Boolean bOldUnitCelsius = false;
            Single fltValue = (Single)0;

            // Empty collection: nothing to convert. A null collection, seen when no monitor module
            // was available, throws here, and OnTemperatureUnitChanged logs the exception.
            if (m_temperatureProbes.Count == 0)
            { 
                return;
            }

            // Transfer to be System Configuration UI unit
            bOldUnitCelsius = TemperatureUnitConverter.IsCelsiusUnit(m_temperatureProbes[0].Unit);

            foreach (SystemAlertControlDataConfig oTemperatureControlData in m_temperatureProbes)
            {
                if (bOldUnitCelsius)
                {
                    oTemperatureControlData.Unit = TemperatureUnitConverter.FahrenheitUnit;

                    // Range bounds are converted without rounding so slider limits keep fractional
                    // degrees, for example 30 °C becomes 86 °F and 35.5 °C becomes 95.9 °F.
                    oTemperatureControlData.ValueRange.MaximumValue = Convert.ToSingle(TemperatureUnitConverter.CelsiusToFahrenheit(oTemperatureControlData.ValueRange.MaximumValue));
                    oTemperatureControlData.ValueRange.MinimumValue = Convert.ToSingle(TemperatureUnitConverter.CelsiusToFahrenheit(oTemperatureControlData.ValueRange.MinimumValue));

                    fltValue = Convert.ToSingle(Math.Round(TemperatureUnitConverter.CelsiusToFahrenheit(oTemperatureControlData.LimitValue)));
                    oTemperatureControlData.LimitValue = fltValue;

                    fltValue = Convert.ToSingle(Math.Round(TemperatureUnitConverter.CelsiusToFahrenheit(oTemperatureControlData.HardwareMonitorValue)));
                    oTemperatureControlData.HardwareMonitorValue = fltValue;
                }
                else
                {
                    oTemperatureControlData.Unit = TemperatureUnitConverter.CelsiusUnit;

                    // Reverse case: 212 °F becomes 100 °C and 32 °F becomes 0 °C.
                    oTemperatureControlData.ValueRange.MaximumValue = Convert.ToSingle(TemperatureUnitConverter.FahrenheitToCelsius(oTemperatureControlData.ValueRange.MaximumValue));
                    oTemperatureControlData.ValueRange.MinimumValue = Convert.ToSingle(TemperatureUnitConverter.FahrenheitToCelsius(oTemperatureControlData.ValueRange.MinimumValue));

                    fltValue = Convert.ToSingle(Math.Round(TemperatureUnitConverter.FahrenheitToCelsius(oTemperatureControlData.LimitValue)));
                    oTemperatureControlData.LimitValue = fltValue;

                    fltValue = Convert.ToSingle(Math.Round(TemperatureUnitConverter.FahrenheitToCelsius(oTemperatureControlData.HardwareMonitorValue)));
                    oTemperatureControlData.HardwareMonitorValue = fltValue;
                }
            }
        }
        #endregion Event Handler

        #region For new timer operation
        /// <summary>
        /// Reads the current sensor data, excluding frequency data, and copies each reading into
        /// the row with the same DeviceUUID in the fan, temperature or voltage collection. Readings
        /// without a matching row, and sensor types other than these three, are ignored. Exceptions
        /// are logged and rethrown to the tick handler, which then leaves the timer stopped.
        /// </summary>
        private void UpdateProbePanel()
        {
            Int32 iIndex = 0;
            HardwareMonitoredDataCollection oCurrentHwMonitoredDatas = new HardwareMonitoredDataCollection();
            SystemAlertControlDataConfig oControlData = null;
            SystemAlertRangeSelectionControlDataConfig oRangeSelectionControlData = null;

            try
            {
                // An empty collection is rebound to its list view on each tick; ItemsSource is
                // reassigned only for empty collections.
                if (m_voltageProbes.Count == 0)
                {
                    _voltageListView.ItemsSource = m_voltageProbes;
                }
                if (m_temperatureProbes.Count == 0)
                {
                    _temperatureListView.ItemsSource = m_temperatureProbes;
                }
                if (m_fanSpeedProbes.Count == 0)
                {
                    _fanListView.ItemsSource = m_fanSpeedProbes;
                }

                // To obtain the monitored data.
                ReadMonitoredData(ref oCurrentHwMonitoredDatas, false);

                // To update the probes.
                foreach (HardwareMonitoredData oMonitoredData in oCurrentHwMonitoredDatas)
                {
                    switch (oMonitoredData.Type)
                    {
                        case Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Fan:
                            iIndex = SystemAlertControlDataConfigCollection.IndexOf(oMonitoredData.DeviceUUID, ref m_fanSpeedProbes);
                            if (iIndex != -1)
                            {
                                oControlData = m_fanSpeedProbes[iIndex];
                                // IsNullOrWhiteSpace already rejects null and empty strings, so
                                // only non-blank titles replace a row title.
                                if ((string.IsNullOrEmpty(oMonitoredData.Title) == false)
                                    && (string.IsNullOrWhiteSpace(oMonitoredData.Title) == false))
                                {
                                    // The comparison ignores case, so a title that differs only in
                                    // letter case is not copied into the row.
                                    if (String.Compare(oControlData.Title, oMonitoredData.Title, true, CultureInfo.InvariantCulture) != 0)
                                    {
                                        oControlData.Title = oMonitoredData.Title;
                                    }
                                }

                                oControlData.HardwareMonitorValue = oMonitoredData.Value;
                            }
                            break;
                        case Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Temperature:
                            iIndex = SystemAlertControlDataConfigCollection.IndexOf(oMonitoredData.DeviceUUID, ref m_temperatureProbes);
                            if (iIndex != -1)
                            {
                                oControlData = m_temperatureProbes[iIndex];
                                if ((string.IsNullOrEmpty(oMonitoredData.Title) == false)
                                    && (string.IsNullOrWhiteSpace(oMonitoredData.Title) == false))
                                {
                                    if (String.Compare(oControlData.Title, oMonitoredData.Title, true, CultureInfo.InvariantCulture) != 0)
                                    {
                                        oControlData.Title = oMonitoredData.Title;
                                    }
                                }

                                // When the options have changed, we should update the content information immediately.
                                if (TemperatureUnit == TemperatureUnits.Fahrenheit)
                                {
                                    // Raw readings are treated as Celsius: 45 °C shows as 113 °F.
                                    // Unlike HandleOnTemperatureUnit, this value is not rounded.
                                    oControlData.HardwareMonitorValue = Convert.ToSingle(TemperatureUnitConverter.CelsiusToFahrenheit(Convert.ToSingle(oMonitoredData.Value)));
                                    oControlData.Unit = TemperatureUnitConverter.FahrenheitUnit;
                                }
                                else
                                { 
                                    oControlData.HardwareMonitorValue = oMonitoredData.Value;
                                    oControlData.Unit = TemperatureUnitConverter.CelsiusUnit;
                                }
                            }
                            break;
                        case Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Voltage:
                            iIndex = SystemAlertRangeSelectionControlDataConfig.IndexOf(oMonitoredData.DeviceUUID, ref m_voltageProbes);
                            if (iIndex != -1)
                            {
                                oRangeSelectionControlData = m_voltageProbes[iIndex];
                                // The null test guards against null entries in the voltage
                                // collection, which the fan and temperature branches do not check
                                // for.
                                if (oRangeSelectionControlData != null)
                                {
                                    if ((string.IsNullOrEmpty(oMonitoredData.Title) == false)
                                        && (string.IsNullOrWhiteSpace(oMonitoredData.Title) == false))
                                    {
                                        if (String.Compare(oRangeSelectionControlData.Title, oMonitoredData.Title, true, CultureInfo.InvariantCulture) != 0)
                                        {
                                            oRangeSelectionControlData.Title = oMonitoredData.Title;
                                        }
                                    }

                                    oRangeSelectionControlData.HardwareMonitorValue = oMonitoredData.Value;
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                throw;
            }
        }
        #endregion For new timer operation

        /// <summary>
        /// Zero is the only value that counts as disabled; any non-zero interval enables
        /// monitoring.
        /// </summary>
        private Boolean IsEnableHardwareMonitor()
        {
            if (ScanTimeInterval == TimeSpan.Zero)
            {
                return false;
            }
            return true;
        }
        #region Voltage Event Handler
        /// <summary>
        /// Attaches the row Loaded handler to every item container already generated when the list
        /// view loads. Items without a container at that moment, because of virtualization or later
        /// additions, get no handler this way.
        /// </summary>
        private void VoltageAlertListView_Loaded(object sender, RoutedEventArgs e)
        {
            ListView oItems = null;
            SystemAlertRangeSelectionControlDataConfig oRangeSelectionControlData = null;
            ListViewItem oListViewItemUsedTemplate = null;

            oItems = sender as ListView;
            if (oItems == null)
            {
                return;
            }

            for (Int32 i = 0; i < oItems.Items.Count; i++)
            {
                oRangeSelectionControlData = oItems.Items[i] as SystemAlertRangeSelectionControlDataConfig;

                if (oRangeSelectionControlData != null)
                {
                    // ContainerFromItem returns null for items whose container has not been
                    // generated yet, so those rows are skipped.
                    oListViewItemUsedTemplate = (ListViewItem)oItems.ItemContainerGenerator.ContainerFromItem(oRangeSelectionControlData);

                    if (oListViewItemUsedTemplate != null)
                    {
                        oListViewItemUsedTemplate.Loaded += VoltageAlertListViewItem_Loaded;
                    }
                }
            }
        }

        /// <summary>
        /// Wires the first range slider found in the row so moving either thumb refreshes the Apply
        /// and Cancel state, and wires every toggle button in the row. A row without a range slider
        /// returns early, so its toggle buttons are left unwired too.
        /// </summary>
        private void VoltageAlertListViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            RangeSlider oRangeSlider = null;
            List<ToggleButton> oCommonCheckBox = null;
            ListViewItem oCurListViewItem = null;

            oCurListViewItem = sender as ListViewItem;

            if (oCurListViewItem == null)
            {
                return;
            }

            oRangeSlider = VisualControlHelper.GetVisualChild<RangeSlider>(oCurListViewItem);

            if (oRangeSlider == null)
            {
                return;
            }

            oRangeSlider.LowerValueChanged += VoltageAlertRangeSlider_ValueChanged;
            oRangeSlider.UpperValueChanged += VoltageAlertRangeSlider_ValueChanged;

            oCommonCheckBox = VisualControlHelper.GetVisualChildCollection<ToggleButton>(oCurListViewItem);

            // No toggle buttons in the row: only the slider stays wired.
            if (oCommonCheckBox.Count == 0)
            {
                return;
            }

            foreach (ToggleButton oItem in oCommonCheckBox)
            {
                oItem.Checked += CommonCheckBox_Checked;
                oItem.Unchecked += CommonCheckBox_Unchecked;
            }
        }

        /// <summary>
        /// Detaches exactly what the row Loaded handler attached, using the same visual-tree
        /// lookups, so both handlers find the same controls.
        /// </summary>
        private void VoltageAlertListViewItem_Unloaded(object sender, RoutedEventArgs e)
        {
            RangeSlider oRangeSlider = null;
            List<ToggleButton> oCommonCheckBox = null;
            ListViewItem oCurListViewItem = null;

            oCurListViewItem = sender as ListViewItem;

            if (oCurListViewItem == null)
            {
                return;
            }

            oRangeSlider = VisualControlHelper.GetVisualChild<RangeSlider>(oCurListViewItem);

            if (oRangeSlider == null)
            {
                return;
            }

            oRangeSlider.LowerValueChanged -= VoltageAlertRangeSlider_ValueChanged;
            oRangeSlider.UpperValueChanged -= VoltageAlertRangeSlider_ValueChanged;

            oCommonCheckBox = VisualControlHelper.GetVisualChildCollection<ToggleButton>(oCurListViewItem);

            if (oCommonCheckBox.Count == 0)
            {
                return;
            }

            foreach (ToggleButton oItem in oCommonCheckBox)
            {
                oItem.Checked -= CommonCheckBox_Checked;
                oItem.Unchecked -= CommonCheckBox_Unchecked;
            }
        }

        /// <summary>
        /// The slider's Tag holds the row's device identifier as a UInt16; a value that matches no
        /// voltage row means the slider is not one of these rows, and the state is not refreshed.
        /// </summary>
        private void VoltageAlertRangeSlider_ValueChanged(object sender, RangeParameterChangedEventArgs e)
        {
            RangeSlider oRangeSlider = null;

            oRangeSlider = sender as RangeSlider;

            if (oRangeSlider == null)
            {
                return;
            }

            // Get RangeSlider tag, and confirm tag is vaild.
            if (SystemAlertRangeSelectionControlDataConfig.IndexOf(Convert.ToUInt16(oRangeSlider.Tag), ref m_voltageProbes) == -1)
            {
                return;
            }
            RefreshUnsavedChangeFlag();
        }

        /// <summary>
        /// Rounds the slider's UpperValue to five decimals and writes it back, logging the value to
        /// the console before and after, then refreshes the Apply and Cancel state.
        /// </summary>
        private void VoltageAlertRangeSlider_LowerValueChanged(object sender, RangeParameterChangedEventArgs e)
        {
            RangeSlider oSlider = null;
            Double fltNewValue = 0;

            oSlider = sender as RangeSlider;

            if (oSlider == null)
            {
                return;
            }

            // Get RangeSlider tag, and confirm tag is vaild.
            if (SystemAlertRangeSelectionControlDataConfig.IndexOf(Convert.ToUInt16(oSlider.Tag), ref m_voltageProbes) == -1)
            {
                return;
            }

            fltNewValue = Convert.ToDouble(oSlider.UpperValue);

            System.Console.WriteLine("oSlider.LowerValue = {0}", oSlider.UpperValue);

            // Worked example: 1.2345678 becomes 1.23457.
            fltNewValue = Math.Round(fltNewValue, 5);
            oSlider.UpperValue = Math.Round(fltNewValue, 5);

            System.Console.WriteLine("oSlider.LowerValue new = {0}", oSlider.UpperValue);
            // Refresh this button.
            RefreshUnsavedChangeFlag();
        }

        /// <summary>
        /// Rounds the slider's LowerValue to five decimals and writes it back, logging before and
        /// after, then refreshes the Apply and Cancel state.
        /// </summary>
        private void VoltageAlertRangeSlider_UpperValueChanged(object sender, RangeParameterChangedEventArgs e)
        {
            RangeSlider oSlider = null;
            Double fltNewValue = 0;

            oSlider = sender as RangeSlider;

            if (oSlider == null)
            {
                return;
            }

            // Get RangeSlider tag, and confirm tag is vaild.
            if (SystemAlertRangeSelectionControlDataConfig.IndexOf(Convert.ToUInt16(oSlider.Tag), ref m_voltageProbes) == -1)
            {
                return;
            }

            fltNewValue = Convert.ToDouble(oSlider.LowerValue);

            System.Console.WriteLine("oSlider.LowerValue = {0}", oSlider.LowerValue);

            fltNewValue = Math.Round(fltNewValue, 5);
            oSlider.LowerValue = Math.Round(fltNewValue, 5);

            System.Console.WriteLine("oSlider.LowerValue new = {0}", oSlider.LowerValue);
            // Refresh this button.
            RefreshUnsavedChangeFlag();
        }
        #endregion Voltage Event Handler

        #region Fan Speed Event Handler
        /// <summary>
        /// Same container wiring as the voltage list, attaching the fan row Loaded handler to each
        /// generated container.
        /// </summary>
        private void FanAlertListView_Loaded(object sender, RoutedEventArgs e)
        {
            ListView oItems = null;
            SystemAlertControlDataConfig oControlData = null;
            ListViewItem oListViewItemUsedTemplate = null;

            oItems = sender as ListView;
            if (oItems == null)
            {
                return;
            }

            for (Int32 i = 0; i < oItems.Items.Count; i++)
            {
                oControlData = oItems.Items[i] as SystemAlertControlDataConfig;

                if (oControlData != null)
                {
                    oListViewItemUsedTemplate = (ListViewItem)oItems.ItemContainerGenerator.ContainerFromItem(oControlData);

                    if (oListViewItemUsedTemplate != null)
                    {
                        oListViewItemUsedTemplate.Loaded += FanAlertListViewItem_Loaded;
                    }
                }
            }
        }

        /// <summary>
        /// Wires the row's first plain slider and all its toggle buttons; a row without a slider
        /// gets neither.
        /// </summary>
        private void FanAlertListViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            Slider oSlider = null;
            List<ToggleButton> oCommonCheckBox = null;
            ListViewItem oCurListViewItem = null;

            oCurListViewItem = sender as ListViewItem;
            if (oCurListViewItem == null)
            {
                return;
            }

            oSlider = VisualControlHelper.GetVisualChild<Slider>(oCurListViewItem);
            if (oSlider == null)
            {
                return;
            }

            oSlider.ValueChanged += FanAlertSlider_ValueChanged;

            oCommonCheckBox = VisualControlHelper.GetVisualChildCollection<ToggleButton>(oCurListViewItem);

            if (oCommonCheckBox.Count == 0)
            {
                return;
            }

            foreach (ToggleButton oItem in oCommonCheckBox)
            {
                oItem.Checked += CommonCheckBox_Checked;
                oItem.Unchecked += CommonCheckBox_Unchecked;
            }
        }

        /// <summary>
        /// Mirrors the fan row Loaded handler so the same slider and toggle buttons are detached.
        /// </summary>
        private void FanAlertListViewItem_Unloaded(object sender, RoutedEventArgs e)
        {
            Slider oSlider = null;
            List<ToggleButton> oCommonCheckBox = null;
            ListViewItem oCurListViewItem = null;

            oCurListViewItem = sender as ListViewItem;
            if (oCurListViewItem == null)
            {
                return;
            }

            oSlider = VisualControlHelper.GetVisualChild<Slider>(oCurListViewItem);
            if (oSlider == null)
            {
                return;
            }

            oSlider.ValueChanged -= FanAlertSlider_ValueChanged;

            oCommonCheckBox = VisualControlHelper.GetVisualChildCollection<ToggleButton>(oCurListViewItem);

            if (oCommonCheckBox.Count == 0)
            {
                return;
            }

            foreach (ToggleButton oItem in oCommonCheckBox)
            {
                oItem.Checked -= CommonCheckBox_Checked;
                oItem.Unchecked -= CommonCheckBox_Unchecked;
            }
        }

        /// <summary>
        /// A Tag matching no fan row leaves the Apply and Cancel state as it is.
        /// </summary>
        private void FanAlertSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            Slider oSlider = null;

            oSlider = sender as Slider;

            if (oSlider == null)
            {
                return;
            }

            // Get Slicer tag, and confirm tag is vaild.
            if (SystemAlertControlDataConfigCollection.IndexOf(Convert.ToUInt16(oSlider.Tag), ref m_fanSpeedProbes) == -1)
            {
                return;
            }

            RefreshUnsavedChangeFlag();
        }
        #endregion Fan Speed Event Handler

        #region Temperature Event Handler
        /// <summary>
        /// Same container wiring as the voltage list, for temperature rows.
        /// </summary>
        private void TemperatureAlertListView_Loaded(object sender, RoutedEventArgs e)
        {
            ListView oItems = null;
            SystemAlertControlDataConfig oControlData = null;
            ListViewItem oListViewItemUsedTemplate = null;

            oItems = sender as ListView;
            if (oItems == null)
            {
                return;
            }

            for (Int32 i = 0; i < oItems.Items.Count; i++)
            {
                oControlData = oItems.Items[i] as SystemAlertControlDataConfig;

                if (oControlData != null)
                {
                    oListViewItemUsedTemplate = (ListViewItem)oItems.ItemContainerGenerator.ContainerFromItem(oControlData);

                    if (oListViewItemUsedTemplate != null)
                    {
                        oListViewItemUsedTemplate.Loaded += TemperatureAlertListViewItem_Loaded;
                    }
                }
            }
        }

        /// <summary>
        /// Wires the row's first slider and all its toggle buttons; a row without a slider gets
        /// neither.
        /// </summary>
        private void TemperatureAlertListViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            Slider oSlider = null;
            List<ToggleButton> oCommonCheckBox = null;
            ListViewItem oCurListViewItem = null;

            oCurListViewItem = sender as ListViewItem;
            if (oCurListViewItem == null)
            {
                return;
            }

            oSlider = VisualControlHelper.GetVisualChild<Slider>(oCurListViewItem);
            if (oSlider == null)
            {
                return;
            }

            oSlider.ValueChanged += TemperatureAlertSlider_ValueChanged;

            oCommonCheckBox = VisualControlHelper.GetVisualChildCollection<ToggleButton>(oCurListViewItem);

            if (oCommonCheckBox.Count == 0)
            {
                return;
            }

            foreach (ToggleButton oItem in oCommonCheckBox)
            {
                oItem.Checked += CommonCheckBox_Checked;
                oItem.Unchecked += CommonCheckBox_Unchecked;
            }
        }

        /// <summary>
        /// Mirrors the temperature row Loaded handler so the same controls are detached.
        /// </summary>
        private void TemperatureAlertListViewItem_Unloaded(object sender, RoutedEventArgs e)
        {
            Slider oSlider = null;
            List<ToggleButton> oCommonCheckBox = null;
            ListViewItem oCurListViewItem = null;

            oCurListViewItem = sender as ListViewItem;
            if (oCurListViewItem == null)
            {
                return;
            }

            oSlider = VisualControlHelper.GetVisualChild<Slider>(oCurListViewItem);
            if (oSlider == null)
            {
                return;
            }

            oSlider.ValueChanged -= TemperatureAlertSlider_ValueChanged;

            oCommonCheckBox = VisualControlHelper.GetVisualChildCollection<ToggleButton>(oCurListViewItem);

            if (oCommonCheckBox.Count == 0)
            {
                return;
            }

            foreach (ToggleButton oItem in oCommonCheckBox)
            {
                oItem.Checked -= CommonCheckBox_Checked;
                oItem.Unchecked -= CommonCheckBox_Unchecked;
            }
        }

        /// <summary>
        /// A Tag matching no temperature row leaves the Apply and Cancel state as it is.
        /// </summary>
        private void TemperatureAlertSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            Slider oSlider = null;

            oSlider = sender as Slider;

            if (oSlider == null)
            {
                return;
            }

            // Get Slicer tag, and confirm tag is vaild.
            if (SystemAlertControlDataConfigCollection.IndexOf(Convert.ToUInt16(oSlider.Tag), ref m_temperatureProbes) == -1)
            {
                return;
            }

            RefreshUnsavedChangeFlag();
        }
        #endregion Temperature Event Handler

        #region Wrapping for HardwareMonitor
        /// <summary>
        /// Refills the given collection in place: a null collection is ignored, existing entries
        /// are cleared, and the collection stays empty when no monitor module is held. Default
        /// configuration creation uses this form.
        /// </summary>
        private void ReadMonitoredData(ref HardwareMonitoredDataCollection pHwMonitoredDatas)
        {
            if (pHwMonitoredDatas == null)
            {
                return;
            }

            if (pHwMonitoredDatas.Count > 0)
            {
                pHwMonitoredDatas.Clear();
            }

            if (m_hardwareMonitorManager != null)
            {
                m_hardwareMonitorManager.GetCurrentMonitoredData(ref pHwMonitoredDatas);
            }
        }

        /// <summary>
        /// Same refill contract, but forwards the frequency flag to the module; the periodic
        /// refresh passes false.
        /// </summary>
        private void ReadMonitoredData(ref HardwareMonitoredDataCollection pHwMonitoredDatas, Boolean bFrequencyDatas)
        {
            if (pHwMonitoredDatas == null)
            {
                return;
            }

            if (pHwMonitoredDatas.Count > 0)
            {
                pHwMonitoredDatas.Clear();
            }

            if (m_hardwareMonitorManager != null)
            {
                m_hardwareMonitorManager.GetCurrentMonitoredData(ref pHwMonitoredDatas, bFrequencyDatas);
            }
        }
        #endregion Wrapping for HardwareMonitor
        #endregion Private Methods

        #region Static Methods
        /// <summary>
        /// Dependency property change callback. It converts the temperature rows of the control
        /// whose unit changed and logs any exception instead of letting it escape the property
        /// system.
        /// </summary>
        private static void OnTemperatureUnitChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SystemAlertUserControl oSystemAlertUserControl = null;
            TemperatureUnits enTempUnit = TemperatureUnits.Celsius;

            #region Cast object
            oSystemAlertUserControl = obj as SystemAlertUserControl;
            if (oSystemAlertUserControl == null)
            {
                return;
            }
            #endregion Cast object

            try
            {
                #region Retrieve current selected temperature unit
                // The new unit is read here, although the conversion direction is decided from the
                // rows' current unit.
                enTempUnit = (TemperatureUnits)args.NewValue;
                #endregion Retrieve current selected temperature unit

                oSystemAlertUserControl.HandleOnTemperatureUnit(enTempUnit);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }
        #endregion Static Methods

    }
}
