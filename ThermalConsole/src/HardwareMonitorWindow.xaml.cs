/*
 * Shows a side-docked window that lists configured hardware sensor readings and refreshes them on
 * a DispatcherTimer. The constructor attaches event handlers, then obtains the monitor module and
 * alert-config stream, then reads the scan interval, in that order because the timer setup reads
 * from that stream. On the first Loaded event the window is placed beside the taskbar, and the
 * stored alert configs are read, filtered, sorted and bound to the list view. Fan rows may be
 * retyped as flow-rate rows, and a first refresh then runs. The timer fires once after 500 ms and
 * then at the configured interval, each tick copying live values into the bound rows with unit
 * conversion. After layout, the height is fitted to the row count and capped at the screen height
 * the taskbar leaves free.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Microsoft.Win32;

using Norrano.SkinColor;
using Norrano.Globalization;
using Norrano.Globalization.Temperature;
using Norrano.Diagnostics;
using Norrano.ControlHelpers;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.SIV.Profile.HardwareMonitor.SystemAlert;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;
using ThermalConsole.Utilities.Fan;
using Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using ThermalConsole.Themes;

namespace ThermalConsole
{
    /// <summary>
    /// HardwareMonitorWindow.xaml 的互動邏輯
    /// </summary>
    public partial class HardwareMonitorWindow
    {
        #region Constant data member
        /// <summary>
        /// Delay in milliseconds for the first tick after Loaded, so values appear soon instead of
        /// after a full scan interval; the tick handler then switches the timer to
        /// ScanTimeInterval.
        /// </summary>
        private const int VAL_QUICK_SCANTIME = 500;   /* mini seconds*/
        /// <summary>
        /// Fallback scan interval in seconds, used when the value read from the alert-config stream
        /// is zero or negative.
        /// </summary>
        private const int VAL_DEFAULT_SCANTIME = 3;   /*seconds */
        /// <summary>
        /// Fixed width applied by every taskbar placement method; it is also subtracted from the
        /// screen width to dock the window at the right edge.
        /// </summary>
        private const int VAL_WINDOW_WIDTH = 340;
        #endregion

        #region Local data member
        /// <summary>
        /// Answers the unit questions (Celsius or Fahrenheit, litres or gallons per minute); it is
        /// queried on every refresh, so a unit change shows at the next tick. Disposed on
        /// dispatcher shutdown.
        /// </summary>
        private MeasurementSystemManagement         m_measurementSystemManager;

        /// <summary>
        /// Source of live sensor readings, either passed in by the caller or created here and
        /// initialized for the HKLMHTMLFILE source.
        /// </summary>
        private HardwareMonitorControlModule        m_hardwareMonitorManager;
        /// <summary>
        /// Reads the scan interval and the stored alert configs; it must exist before
        /// InitHardwareMonitorTimer runs, which is why InitObjects is called first.
        /// </summary>
        private SystemAlertDataConfigSimpleStream   m_systemAlertDataConfigManager;

        /// <summary>
        /// Created once, and its Tick handler is attached only in InitHardwareMonitorTimer, so
        /// running that method a second time would attach the handler twice.
        /// </summary>
        private DispatcherTimer                     m_hardwareMonitorDispatcherTimer;
        /// <summary>
        /// Rows bound to the list view. They are built once in InitAlertConfigObjects and updated
        /// in place by every tick; while this is null, refreshes are skipped.
        /// </summary>
        private SystemAlertControlDataConfigCollection   m_hardwareMonitorDatas;
        /// <summary>
        /// Created lazily by Patch4FlowIndicator; when its IsEnable returns false, no fan row is
        /// turned into a flow-rate row.
        /// </summary>
        private FlowIndicatorPreferences            m_flowIndicatorPreferenceManager;
        /// <summary>
        /// Maps a fan row's title to a fan control index; kept from the constructor argument if one
        /// was given, otherwise created by Patch4FlowIndicator.
        /// </summary>
        private FanTachometerTitleManagement        m_fanTachometerTitleManager;
        /// <summary>
        /// Reports the cooling-device type behind a fan control index; any type other than Unknown
        /// marks that fan as a flow indicator.
        /// </summary>
        private FanTachometerTypeManagement         m_fanTachometerTypeManager;
        /// <summary>
        /// Created on the first flow-rate value and reused to convert a fan's RPM reading into LPM
        /// or GPM.
        /// </summary>
        private FlowIndicatorConverter              m_flowIndicatorConverter;
        /// <summary>
        /// Created lazily by RetrieveDecibel; sound readings are enqueued here and may be replaced
        /// by the item the queue hands back.
        /// </summary>
        private HardwareMonitoredDataQueue          m_soundHardwareMonitoredDataQueueManager;
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Backing store for MotherboardProductType, defaulting to the ordinary product. The
        /// constructor assigns it after ChangeAppGlowBrush, which receives the type as an argument
        /// rather than reading this property.
        /// </summary>
        public static readonly DependencyProperty MotherboardProductTypeProperty = DependencyProperty.Register(
                                                    "MotherboardProductType", 
                                                    typeof(MotherboardProductTypes), 
                                                    typeof(HardwareMonitorWindow), 
                                                    new UIPropertyMetadata(MotherboardProductTypes.OrdinaryMotherboardProduct)); 
        #endregion

        #region Public properties
        /// <summary>
        /// Set true by the first Loaded event, so placement, list building and the first refresh
        /// are not repeated if Loaded fires again.
        /// </summary>
        public bool HasLoaded { get; protected set; }

        /// <summary>
        /// Zero means no interval is known; StartHardwareMonitorTimer will not start the timer
        /// while it stays zero, which happens when InitHardwareMonitorTimer throws before assigning
        /// it.
        /// </summary>
        public TimeSpan ScanTimeInterval { get; set; }

        /// <summary>
        /// Mirrors the monitor module's source: HKLMHTMLFILE when this window initialized the
        /// module, otherwise whatever source a supplied module already had.
        /// </summary>
        public HardwareMonitorSourceTypes SourceType { get; set; }

        public Point MouseStartPoint { get; set; }

        /// <summary>
        /// Starts true in the constructor; only the back button clears it before closing, so code
        /// reading it after close can tell that path apart.
        /// </summary>
        public bool CloseMainWindow { get; set; }

        /// <summary>
        /// True while the timer runs on the 500 ms first interval; the next tick clears it and
        /// restores ScanTimeInterval.
        /// </summary>
        public bool QuickUpdateHardwareMonitorInfo { get; protected set; }

        /// <summary>
        /// True when Patch4FlowIndicator retyped at least one fan row; UpdateBindingVariable tries
        /// its fan-fallback lookup for flow-rate rows only while this is set.
        /// </summary>
        public bool FlowIndicatorFlag { get; protected set; }

        public MotherboardProductTypes MotherboardProductType
        {
            get
            {
                return (MotherboardProductTypes) (GetValue(MotherboardProductTypeProperty));
            }
            set
            {
                SetValue(MotherboardProductTypeProperty, value);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Every shorter constructor chains into the three-argument one, with null for any manager
        /// not given and the ordinary product type.
        /// </summary>
        public HardwareMonitorWindow()
            : this(null, null, MotherboardProductTypes.OrdinaryMotherboardProduct)
        {

        }
        public HardwareMonitorWindow(HardwareMonitorControlModule oHardwareMonitorManager)
            : this(oHardwareMonitorManager, null, MotherboardProductTypes.OrdinaryMotherboardProduct)
        {

        }
        public HardwareMonitorWindow(HardwareMonitorControlModule oHardwareMonitorManager, 
                                    FanTachometerTitleManagement oFanTachometerTitleManager)
            : this(oHardwareMonitorManager, oFanTachometerTitleManager, MotherboardProductTypes.OrdinaryMotherboardProduct)
        {

        }
        /// <summary>
        /// Handlers are attached first so Loaded is caught. InitObjects must create the
        /// alert-config stream before InitHardwareMonitorTimer reads the scan interval from it.
        /// Null arguments make InitObjects build its own monitor module and leave the title manager
        /// for Patch4FlowIndicator to create.
        /// </summary>
        public HardwareMonitorWindow(   HardwareMonitorControlModule   oHardwareMonitorManager, 
                                        FanTachometerTitleManagement   oFanTachometerTitleManager, 
                                        MotherboardProductTypes        newMotherboardProductType)
        {
            InitializeComponent();
            
            HasLoaded               = false;
            ScanTimeInterval        = TimeSpan.Zero;
            SourceType              = HardwareMonitorSourceTypes.None;
            CloseMainWindow         = true;
            FlowIndicatorFlag       = false;

            InitEventHandler();
            InitObjects(oHardwareMonitorManager, oFanTachometerTitleManager);
            InitHardwareMonitorTimer();
            ChangeAppGlowBrush(newMotherboardProductType);

            MotherboardProductType  = newMotherboardProductType;
        }
        #endregion

        #region Behavior control functions
        /// <summary>
        /// Starts on the regular interval at once and keeps the current monitor module;
        /// StartHardwareMonitorTimer itself ignores a missing or already running timer.
        /// </summary>
        public void StartTimer()
        {
            StartHardwareMonitorTimer(true);
        }
        /// <summary>
        /// Ignored while the timer runs. With true, the monitor module is dropped and InitObjects
        /// creates a fresh one for HKLMHTMLFILE; the other managers survive because InitObjects
        /// only fills fields that are null.
        /// </summary>
        public void StartTimer(bool bReleasePreviousObject)
        {
            if (m_hardwareMonitorDispatcherTimer == null)
                return;

            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
                return;

            if (bReleasePreviousObject)
            {
                m_hardwareMonitorManager        = null;

                InitObjects(null, null);
            }

            StartHardwareMonitorTimer(true);
        }
        /// <summary>
        /// Ignored while the timer runs. A null argument keeps the current module; a non-null one
        /// replaces it, and the window adopts its SourceType or initializes it when that is None.
        /// </summary>
        public void StartTimer(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            if (m_hardwareMonitorDispatcherTimer == null)
                return;

            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
                return;

            if (oHardwareMonitorManager != null)
            {
                m_hardwareMonitorManager        = null;

                InitObjects(oHardwareMonitorManager, null);
            }

            StartHardwareMonitorTimer(true);
        }
        public void StopTimer()
        {
            StopHardwareMonitorTimer();
        }
        public bool IsTimerRunning()
        {
            return CheckHardwareMonitorTimerRunning();
        }
        #endregion

        #region Private member functions
        /// <summary>
        /// Loaded drives one-time setup, Unloaded stops the timer, Closed detaches the
        /// display-settings handler, and dispatcher shutdown disposes the managers.
        /// </summary>
        private void InitEventHandler()
        {
            this.Loaded     += new RoutedEventHandler(this.HardwareMonitorWindow_Loaded);
            this.Unloaded   += new RoutedEventHandler(this.HardwareMonitorWindow_Unloaded);
            this.Closed     += new EventHandler(this.HardwareMonitorWindow_Closed);
            
            this.Dispatcher.ShutdownStarted     += new EventHandler(this.Dispatcher_ShutdownStarted);
            // SystemEvents is static, so this subscription keeps a reference to the window until
            // the Closed handler removes it.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }
        /// <summary>
        /// Exceptions are logged and swallowed, so fields may stay null afterwards; a missing
        /// config stream then makes InitHardwareMonitorTimer throw, which leaves ScanTimeInterval
        /// at zero and the timer never starts.
        /// </summary>
        private void InitObjects(HardwareMonitorControlModule oHardwareMonitorManager, FanTachometerTitleManagement oFanTachometerTitleManager)
        {
            try
            {
                if (m_measurementSystemManager == null)
                    m_measurementSystemManager = new MeasurementSystemManagement();

                if (oHardwareMonitorManager == null)
                {
                    m_hardwareMonitorManager    = new HardwareMonitorControlModule();
                    
                    SourceType                  = HardwareMonitorSourceTypes.HKLMHTMLFILE;
                    // Initialize is called only when the new module is not already on the
                    // HKLMHTMLFILE source.
                    if (m_hardwareMonitorManager.SourceType != SourceType)
                        m_hardwareMonitorManager.Initialize(SourceType, false);
                }
                else
                {
                    m_hardwareMonitorManager    = oHardwareMonitorManager;
                    // A supplied module still on None is initialized like a new one; one already
                    // initialized keeps its source and this window copies it.
                    if (m_hardwareMonitorManager.SourceType == HardwareMonitorSourceTypes.None)
                    {
                        SourceType              = HardwareMonitorSourceTypes.HKLMHTMLFILE;

                        if (m_hardwareMonitorManager.SourceType != SourceType)
                            m_hardwareMonitorManager.Initialize(SourceType, false);
                    }
                    else
                    {
                        SourceType              = m_hardwareMonitorManager.SourceType;
                    }
                }

                if (m_systemAlertDataConfigManager == null)
                    m_systemAlertDataConfigManager  = new SystemAlertDataConfigSimpleStream();

                // A title manager already held is kept; the argument only fills an empty field, so
                // later calls with a new one have no effect.
                if (m_fanTachometerTitleManager == null && oFanTachometerTitleManager != null)
                    m_fanTachometerTitleManager = oFanTachometerTitleManager;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        private void InitHardwareMonitorTimer()
        {
            int iTempVal    = 0;

            try
            {
                if (m_hardwareMonitorDispatcherTimer == null)
                    m_hardwareMonitorDispatcherTimer    = new DispatcherTimer();

                // Read fills the scan time in seconds. For example, a stored 5 gives a 5 s
                // interval, while a stored 0 or a negative value gives the 3 s default.
                m_systemAlertDataConfigManager.Read(ref iTempVal);
                if (iTempVal > 0)
                {
                    ScanTimeInterval                = TimeSpan.FromSeconds(iTempVal);
                }
                else
                {
                    ScanTimeInterval                = TimeSpan.FromSeconds(VAL_DEFAULT_SCANTIME);
                }

                // The handler is attached here and nowhere else, and the interval set here is
                // reassigned by every start anyway.
                m_hardwareMonitorDispatcherTimer.Tick           += new EventHandler(this.HardwareMonitorDispatcherTimer_Tick);
                m_hardwareMonitorDispatcherTimer.Interval       = ScanTimeInterval;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        private void StartHardwareMonitorTimer(bool bRegularUpdate)
        {
            if (m_hardwareMonitorDispatcherTimer == null)
                return;

            // A zero interval means setup did not finish, so the timer stays off.
            if (ScanTimeInterval == TimeSpan.Zero)
                return;

            // A timer that is already running keeps its current interval, so repeated calls do
            // nothing.
            if (!m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                // A regular start uses ScanTimeInterval directly. A quick start sets 500 ms and
                // raises the flag so the first tick restores the regular interval; with a 3 s
                // interval, ticks then come at 0.5 s, 3.5 s, 6.5 s and so on.
                if (bRegularUpdate)
                {
                    QuickUpdateHardwareMonitorInfo              = false;
                    m_hardwareMonitorDispatcherTimer.Interval   = ScanTimeInterval; 
                }
                else
                {
                    QuickUpdateHardwareMonitorInfo              = true;
                    m_hardwareMonitorDispatcherTimer.Interval   = TimeSpan.FromMilliseconds(VAL_QUICK_SCANTIME);
                }

                m_hardwareMonitorDispatcherTimer.Start();
            }
        }
        private void StopHardwareMonitorTimer()
        {
            if (   (m_hardwareMonitorDispatcherTimer != null)
                && (m_hardwareMonitorDispatcherTimer.IsEnabled))
            {
                m_hardwareMonitorDispatcherTimer.Stop();
            }
        }
        private bool CheckHardwareMonitorTimerRunning()
        {
            bool bRunning   = false;

            if (m_hardwareMonitorDispatcherTimer == null)
                return bRunning;

            bRunning    = m_hardwareMonitorDispatcherTimer.IsEnabled;

            return bRunning;
        }
        /// <summary>
        /// Builds the bound row list once per window and ensures the monitor module and config
        /// stream exist, creating and initializing them if InitObjects left them null.
        /// </summary>
        private void InitAlertConfigObjects()
        {
            int                                 iScanTime                   = VAL_DEFAULT_SCANTIME;
            int                                 iCurrentFlowIndicatorCount  = 0;
            List<SystemAlertDataConfig>         oAllSystemAlertConfigs      = null;

            if (m_hardwareMonitorManager == null)
            {
                m_hardwareMonitorManager    = new HardwareMonitorControlModule();

                SourceType                  = HardwareMonitorSourceTypes.HKLMHTMLFILE;
                // Here Initialize receives true while InitObjects passes false, for the same
                // HKLMHTMLFILE source.
                if (m_hardwareMonitorManager.SourceType != SourceType)
                    m_hardwareMonitorManager.Initialize(SourceType, true);
            }

            if (m_systemAlertDataConfigManager == null)
                m_systemAlertDataConfigManager  = new SystemAlertDataConfigSimpleStream();

            // Once the list exists, later calls only ensure the managers exist and return before
            // any rereading.
            if (m_hardwareMonitorDatas != null)
                return;

            m_hardwareMonitorDatas  = new SystemAlertControlDataConfigCollection();
            try
            {

#region Detail(Deferred Task)
                iScanTime                       = VAL_DEFAULT_SCANTIME;
                oAllSystemAlertConfigs          = new List<SystemAlertDataConfig>();
                // Reads the scan time and every stored config in one call; the scan time read here
                // does not change the timer, which InitHardwareMonitorTimer has already set.
                m_systemAlertDataConfigManager.Read(ref iScanTime, ref oAllSystemAlertConfigs);
                InitBindingVariable(oAllSystemAlertConfigs, ref m_hardwareMonitorDatas);

                // Must run after InitBindingVariable because it retypes rows already in the list;
                // the number of retyped rows decides FlowIndicatorFlag.
                Patch4FlowIndicator(ref m_hardwareMonitorDatas, out iCurrentFlowIndicatorCount);
                FlowIndicatorFlag               = (iCurrentFlowIndicatorCount > 0);
#endregion
            
                // The list view is bound only after patching, so flow-rate rows appear with their
                // final type and unit from the start.
                _hardwareMonitorListView.ItemsSource    = m_hardwareMonitorDatas;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Per-type overload: converts each non-empty group, keeps rows whose DisplayItem is true,
        /// and appends them group by group in the order frequency, voltage, fan, temperature,
        /// power, sound, before a final sort by SequenceNumber.
        /// </summary>
        private void InitBindingVariable(   List<SystemAlertDataConfig> frequencyAlertConfigs,
                                            List<SystemAlertDataConfig> voltageAlertConfigs,
                                            List<SystemAlertDataConfig> fanAlertConfigs,
                                            List<SystemAlertDataConfig> temperatureAlertConfigs,
                                            List<SystemAlertDataConfig> powerAlertConfigs,
                                            List<SystemAlertDataConfig> soundAlertConfigs,
                                            ref SystemAlertControlDataConfigCollection pControlSystemAlertDataConfigs)
                                            
        {
            bool                                bIsCelsiusTemperatureUnit       = false;

            SystemAlertControlDataConfigCollection   oAllSystemAlertControlConfigs   = null;
            SystemAlertControlDataConfigCollection   oTempSystemAlertControlConfigs  = null;

            //Check if contain the historical data
            if (pControlSystemAlertDataConfigs.Count > 0)
                pControlSystemAlertDataConfigs.Clear();


            // The unit choice is read once per build; live values get their unit re-stamped on
            // every tick by UpdateBindingVariable.
            bIsCelsiusTemperatureUnit       = m_measurementSystemManager.IsCelsiusTemperatureUnit();

            oAllSystemAlertControlConfigs   = new SystemAlertControlDataConfigCollection();
            oTempSystemAlertControlConfigs  = new SystemAlertControlDataConfigCollection();

            //Prepare AlertDataConfig for frequency type
            if (frequencyAlertConfigs.Count > 0)
            {
                SystemAlertConverter.ToControlDataConfig(ref frequencyAlertConfigs, ref oTempSystemAlertControlConfigs);

                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                        oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                }

            }

            //Prepare AlertDataConfig for voltage type
            if (voltageAlertConfigs.Count > 0)
            {
                SystemAlertConverter.ToControlDataConfig(ref voltageAlertConfigs, ref oTempSystemAlertControlConfigs);
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                        oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                }
            }

            //Prepare AlertDataConfig for fan type
            if (fanAlertConfigs.Count > 0)
            {
                SystemAlertConverter.ToControlDataConfig(ref fanAlertConfigs, ref oTempSystemAlertControlConfigs);
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                        oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                }
            }

            //Prepare AlertDataConfig for temperature type
            if (temperatureAlertConfigs.Count > 0)
            {
                SystemAlertConverter.ToControlDataConfig(ref temperatureAlertConfigs, ref oTempSystemAlertControlConfigs);
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                    {
                        // Only the Fahrenheit unit is assigned here; in Celsius mode a temperature
                        // row keeps whatever unit the converter gave it.
                        if (!bIsCelsiusTemperatureUnit)
                            oSystemAlertControlConfig.Unit  = TemperatureUnitConverter.FahrenheitUnit;

                        oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                    }
                }
            }

            //Prepare AlertDataConfig for power type
            if (powerAlertConfigs.Count > 0)
            {
                SystemAlertConverter.ToControlDataConfig(ref powerAlertConfigs, ref oTempSystemAlertControlConfigs);
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                        oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                }
            }

            //Prepare AlertDataConfig for sound type
            if (soundAlertConfigs.Count > 0)
            {
                SystemAlertConverter.ToControlDataConfig(ref soundAlertConfigs, ref oTempSystemAlertControlConfigs);
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                        oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                }
            }

            if (oAllSystemAlertControlConfigs.Count > 0)
            {
                // OrderBy sorts ascending and is stable, so rows with equal SequenceNumber keep
                // their group order; a fan row and a temperature row both numbered 2 stay fan
                // first.
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oAllSystemAlertControlConfigs.OrderBy(i => i.SequenceNumber))
                {
                    pControlSystemAlertDataConfigs.Add(oSystemAlertControlConfig);
                }
            }
        }
        /// <summary>
        /// Single-list overload: clears the target first and leaves it empty on empty input. It
        /// converts all configs, drops rows whose DisplayItem is false, stamps temperature rows
        /// with the unit in force, and sorts ascending by SequenceNumber, so sequences 3, 1, 2 end
        /// up as 1, 2, 3.
        /// </summary>
        private void InitBindingVariable(List<SystemAlertDataConfig>                allSystemAlertDataConfigs,
                                         ref SystemAlertControlDataConfigCollection pControlSystemAlertDataConfigs)
        {
            bool                                bIsCelsiusTemperatureUnit       = false;

            SystemAlertControlDataConfigCollection   oAllSystemAlertControlConfigs   = null;
            SystemAlertControlDataConfigCollection   oTempSystemAlertControlConfigs  = null;

            //Check if contain the historical data
            if (pControlSystemAlertDataConfigs.Count > 0)
                pControlSystemAlertDataConfigs.Clear();

            //Check if the parameters data are available
            if (allSystemAlertDataConfigs.Count == 0)
                return;

            bIsCelsiusTemperatureUnit       = m_measurementSystemManager.IsCelsiusTemperatureUnit();

            oAllSystemAlertControlConfigs   = new SystemAlertControlDataConfigCollection();
            oTempSystemAlertControlConfigs  = new SystemAlertControlDataConfigCollection();

            SystemAlertConverter.ToControlDataConfig(ref allSystemAlertDataConfigs, ref oTempSystemAlertControlConfigs);

            foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oTempSystemAlertControlConfigs)
            {
                if (oSystemAlertControlConfig.DisplayItem)
                {
                    // Temperature rows get an explicit unit in both modes, so the header matches
                    // the values UpdateBindingVariable will write.
                    if (oSystemAlertControlConfig.Type == SensorTypes.Temperature)
                    {
                        if (!bIsCelsiusTemperatureUnit)
                            oSystemAlertControlConfig.Unit  = TemperatureUnitConverter.FahrenheitUnit;
                        else
                            oSystemAlertControlConfig.Unit  = TemperatureUnitConverter.CelsiusUnit;
                    }

                    oAllSystemAlertControlConfigs.Add(oSystemAlertControlConfig);
                }
            }

            if (oAllSystemAlertControlConfigs.Count > 0)
            {
                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in oAllSystemAlertControlConfigs.OrderBy(i => i.SequenceNumber))
                {
                    pControlSystemAlertDataConfigs.Add(oSystemAlertControlConfig);
                }
            }
        }
        /// <summary>
        /// Refresh pass run on Loaded and on every tick. It takes one snapshot of current readings
        /// and writes each shown row's HardwareMonitorValue in place, converting temperature, flow
        /// and sound values; rows with no matching reading keep their last value.
        /// </summary>
        private void UpdateBindingVariable()
        {
            HardwareMonitoredDataCollection  oCurrentHardwareMonitoredDatas      = null;
            int                             iIndex                              = 0;
            bool                            bIsCelsiusTemperatureUnit           = false;
            bool                            bIsLiterPerMinuteUnit               = false;
            bool                            bIsDecibelValueExist                = false;
            float                           iCurrentDecibelValue                = 0;

            if (m_hardwareMonitorDatas == null)
                return;

            if (m_hardwareMonitorDatas.Count == 0)
                return;

            try
            {
                // Both unit choices are read on each pass, so switching units takes effect at the
                // next tick.
                bIsCelsiusTemperatureUnit               = m_measurementSystemManager.IsCelsiusTemperatureUnit();
                bIsLiterPerMinuteUnit                   = m_measurementSystemManager.IsFlowRateUnit4LiterPerMinute();

                oCurrentHardwareMonitoredDatas              = new HardwareMonitoredDataCollection();
                // One snapshot per pass; each row is then matched against it by sensor type and
                // DeviceUUID.
                m_hardwareMonitorManager.GetCurrentMonitoredData(ref oCurrentHardwareMonitoredDatas);

                foreach (SystemAlertControlDataConfig oSystemAlertControlConfig in m_hardwareMonitorDatas)
                {
                    if (oSystemAlertControlConfig.DisplayItem)
                    {
                        iIndex  = FindData.IndexOf(oSystemAlertControlConfig.Type, (int)oSystemAlertControlConfig.DeviceUUID, ref oCurrentHardwareMonitoredDatas);
                        if (iIndex == -1)
                        {
                            // A row retyped to FlowRate still refers to a fan device, so when the
                            // direct lookup fails its reading is sought under SensorTypes.Fan with
                            // the same DeviceUUID. This fallback runs only while flow rows exist
                            // and only for flow-rate rows.
                            if (!FlowIndicatorFlag)
                                continue;

                            if (oSystemAlertControlConfig.Type != SensorTypes.FlowRate)
                                continue;

                            iIndex  = FindData.IndexOf(SensorTypes.Fan, (int)oSystemAlertControlConfig.DeviceUUID, ref oCurrentHardwareMonitoredDatas);
                            if (iIndex == -1)
                                continue;
                        }
                        
                        HardwareMonitoredData oHardwareMonitoredData    = oCurrentHardwareMonitoredDatas[iIndex];
                        // The switch is on the reading's type, not the row's, so a flow-rate row
                        // resolved through the fan fallback lands in the Fan case.
                        switch (oHardwareMonitoredData.Type)
                        {
                            case SensorTypes.Temperature:
                                if (bIsCelsiusTemperatureUnit)
                                {
                                    oSystemAlertControlConfig.HardwareMonitorValue= oHardwareMonitoredData.Value;
                                    oSystemAlertControlConfig.Unit                = TemperatureUnitConverter.CelsiusUnit;
                                }
                                else
                                {
                                    // The Fahrenheit value is rounded to two decimals with
                                    // midpoints away from zero, so a converted 113.546 is shown as
                                    // 113.55.
                                    oSystemAlertControlConfig.HardwareMonitorValue= Convert.ToSingle(Math.Round(TemperatureUnitConverter.CelsiusToFahrenheit(oHardwareMonitoredData.Value), 2, MidpointRounding.AwayFromZero));
                                    oSystemAlertControlConfig.Unit                = TemperatureUnitConverter.FahrenheitUnit;
                                }
                                break;
                            case SensorTypes.Fan:
                                // Only a positive RPM on a flow-rate row is converted, to LPM or
                                // GPM depending on the unit setting; a zero reading, or any plain
                                // fan row, is copied unchanged.
                                if (   (oHardwareMonitoredData.Value > 0)
                                    && (oSystemAlertControlConfig.Type == SensorTypes.FlowRate))
                                {
                                    if (m_flowIndicatorConverter == null)
                                        m_flowIndicatorConverter    = new FlowIndicatorConverter();

                                    if (bIsLiterPerMinuteUnit)
                                    {
                                        oSystemAlertControlConfig.HardwareMonitorValue  = Convert.ToSingle(m_flowIndicatorConverter.RPMToLPM((double)oHardwareMonitoredData.Value));
                                    }
                                    else
                                    {
                                        oSystemAlertControlConfig.HardwareMonitorValue  = Convert.ToSingle(m_flowIndicatorConverter.RPMToGPM((double)oHardwareMonitoredData.Value));
                                    }
                                }
                                else
                                {
                                    oSystemAlertControlConfig.HardwareMonitorValue= oHardwareMonitoredData.Value;
                                }
                                break;
                            case SensorTypes.Sound:
                                // Reset before each sound row; RetrieveDecibel then reports either
                                // the raw reading or the value the queue hands back.
                                bIsDecibelValueExist                            = false;
                                iCurrentDecibelValue                            = 0;
                                RetrieveDecibel(oHardwareMonitoredData, 
                                                out bIsDecibelValueExist, 
                                                out iCurrentDecibelValue);

                                oSystemAlertControlConfig.HardwareMonitorValue  = iCurrentDecibelValue;
                                break;
                            default:
                                // Voltage, frequency, power and any other type are shown exactly
                                // as read.
                                oSystemAlertControlConfig.HardwareMonitorValue= oHardwareMonitoredData.Value;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Prints the taskbar position, always-on-top, auto-hide and bounds to the console, then
        /// blocks on Console.ReadLine until a line is entered.
        /// </summary>
        private void Test1()
        {
            TaskbarInfo oTaskbarManager     =   new TaskbarInfo();
            Console.WriteLine("Position: {0}, AlwaysOnTop: {1}; AutoHide: {2}; Bounds: {3}", 
                                oTaskbarManager.Position,
                                oTaskbarManager.AlwaysOnTop,
                                oTaskbarManager.AutoHide,
                                oTaskbarManager.Bounds);
            Console.ReadLine();
        }
        /// <summary>
        /// Turns fan rows that sit on a flow-indicator device into flow-rate rows and counts them.
        /// It does nothing when the preference is disabled, the list is empty, no flow indicator
        /// exists, or title lookup is unsupported.
        /// </summary>
        private void Patch4FlowIndicator(ref SystemAlertControlDataConfigCollection   pTargetSystemAlertControlDataConfigs,
                                         out int                                    pCurrentFlowIndicatorCount)
        {
            int                             iFanTachometerControlIdx    =   0;
            CoolingDeviceTypes              oFanTachometerType          =   CoolingDeviceTypes.Unknown;

            // The count is zero on every early return, which keeps FlowIndicatorFlag false.
            pCurrentFlowIndicatorCount  =   0;
            
            if (m_flowIndicatorPreferenceManager == null)
                m_flowIndicatorPreferenceManager        =   new FlowIndicatorPreferences();

            if (!m_flowIndicatorPreferenceManager.IsEnable())
                return;

            if (pTargetSystemAlertControlDataConfigs.Count == 0)
                return;

            if (m_fanTachometerTypeManager == null)
                m_fanTachometerTypeManager              =   new FanTachometerTypeManagement();

            if (!m_fanTachometerTypeManager.IsAnyFlowIndicatorExist())
                return;

            if (m_fanTachometerTitleManager == null)
                m_fanTachometerTitleManager             =   new FanTachometerTitleManagement();

            if (!m_fanTachometerTitleManager.IsSupported)
                return;

            pCurrentFlowIndicatorCount                  =   0;
            foreach (SystemAlertControlDataConfig oSystemAlertDataConfig in pTargetSystemAlertControlDataConfigs)
            {
                if (oSystemAlertDataConfig.Type != SensorTypes.Fan)
                    continue;

                // The row's title is mapped to a fan control index; -1 means the title matches no
                // fan control and the row stays a fan row.
                m_fanTachometerTitleManager.GetFanControlIndex(oSystemAlertDataConfig.Title, out iFanTachometerControlIdx);
                if (iFanTachometerControlIdx == -1)
                    continue;

                m_fanTachometerTypeManager.Read(iFanTachometerControlIdx, out oFanTachometerType);
                // Any known cooling-device type counts as a flow indicator. The row's type changes
                // for good in the bound list, which is why UpdateBindingVariable must look up its
                // reading under the Fan type.
                if (oFanTachometerType != CoolingDeviceTypes.Unknown)
                {
                    oSystemAlertDataConfig.Type             =   SensorTypes.FlowRate;

                    // The unit text follows the current litres-or-gallons setting, falling back to
                    // "LPM" when no measurement manager exists.
                    if (m_measurementSystemManager != null)
                        oSystemAlertDataConfig.Unit         =   m_measurementSystemManager.IsFlowRateUnit4LiterPerMinute() ? "LPM" : "GPM";
                    else
                        oSystemAlertDataConfig.Unit         =   "LPM";

                    pCurrentFlowIndicatorCount              =   pCurrentFlowIndicatorCount + 1;
                }
            }
        }
        #endregion

        #region Events handler
        /// <summary>
        /// The first Loaded places the window, builds and binds the list, and fills it once; every
        /// Loaded then starts the timer on the quick interval. The resize is queued on the
        /// dispatcher so it runs after the current work, when item containers may exist.
        /// </summary>
        private void HardwareMonitorWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (HasLoaded == false)
                {
                    HasLoaded               = true;

                    // Placement fixes width, position and a first height; ResizeWindowLayout later
                    // shrinks the height to fit the rows.
                    InitWindowStartupLocation();
                    InitAlertConfigObjects();
                    UpdateBindingVariable();
                }

                // Runs on every Loaded and does nothing when the timer is already running.
                StartHardwareMonitorTimer(false);

                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(()=>{ResizeWindowLayout();}));               
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        /// <summary>
        /// Stops ticking while the window is out of the tree; a later Loaded restarts it with a
        /// quick first tick.
        /// </summary>
        private void HardwareMonitorWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            StopHardwareMonitorTimer();
        }
        private void HardwareMonitorWindow_Closing(object sender, CancelEventArgs e)
        {
            // Writes only a console line and changes nothing about closing.
            Console.WriteLine("HardwareMonitorWindow: Add extra code here");
        }
        private void HardwareMonitorWindow_Closed(object sender, EventArgs e)
        {
            // Removing with a new delegate works because delegate equality compares target and
            // method, so this matches the handler added in InitEventHandler.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
        }
        /// <summary>
        /// Disposes the measurement manager, config stream and tachometer type manager when the
        /// dispatcher shuts down; each is checked for null since some are created lazily.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (m_measurementSystemManager != null)
                m_measurementSystemManager.Dispose();
            if (m_systemAlertDataConfigManager != null)
                m_systemAlertDataConfigManager.Dispose();
            if (m_fanTachometerTypeManager != null)
                m_fanTachometerTypeManager.Dispose();
        }
        /// <summary>
        /// Re-docks the window after a resolution, monitor or taskbar change; failures are logged
        /// only as warnings.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            try
            {
                InitWindowStartupLocation();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
            }
        }
        /// <summary>
        /// Stops the timer during the refresh so a slow update cannot stack ticks. After the first
        /// quick tick the interval returns to ScanTimeInterval, and the timer restarts after the
        /// refresh. Start sits inside the try, so an exception escaping the refresh would leave it
        /// stopped.
        /// </summary>
        private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer oDispatcherTimer    =   null;

            // A sender that is not a DispatcherTimer leaves everything untouched.
            if (!(sender is DispatcherTimer))
                return;

            oDispatcherTimer    = sender as DispatcherTimer;
            if (oDispatcherTimer == null)
                return;

            oDispatcherTimer.Stop();

            if (QuickUpdateHardwareMonitorInfo)
            {
                QuickUpdateHardwareMonitorInfo  = false;

                oDispatcherTimer.Interval       = ScanTimeInterval;
            }

            try
            {
                UpdateBindingVariable();
            
                oDispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        private void returnBackButton_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before Close so the Closed path and the owner see that the back button ended
            // the window.
            CloseMainWindow     = false;
            this.Close();
        }
        #endregion

        #region Sound HardwareMonitor
        /// <summary>
        /// Gives the value to show for a sound reading. A non-sound reading yields false and 0;
        /// otherwise the raw value is used unless the queue returns an item, whose value then wins.
        /// </summary>
        private void RetrieveDecibel(HardwareMonitoredData newHardwareMonitoredData,
                                     out bool              pbDecibelValueExist,
                                     out float             pCurrentDecibelValue)
        {
            HardwareMonitoredData        oPendingHardwareMonitoredData = null;

            pbDecibelValueExist         = false;
            pCurrentDecibelValue        = 0;
            if (newHardwareMonitoredData.Type != SensorTypes.Sound)
                return;

            pbDecibelValueExist         = true;
            pCurrentDecibelValue        = (float)newHardwareMonitoredData.Value;

            if (m_soundHardwareMonitoredDataQueueManager == null)
                m_soundHardwareMonitoredDataQueueManager    = new HardwareMonitoredDataQueue();

            if (m_soundHardwareMonitoredDataQueueManager != null)
            {
                // Every sound reading is enqueued; a non-null item handed back replaces the raw
                // value as the displayed decibel level.
                m_soundHardwareMonitoredDataQueueManager.Enqueue(newHardwareMonitoredData, out oPendingHardwareMonitoredData);
                if (oPendingHardwareMonitoredData != null)
                {
                    pCurrentDecibelValue    = (float)oPendingHardwareMonitoredData.Value;
                }
            }
        }
        #endregion
        
        #region Window General UI
        /// <summary>
        /// Chooses the placement by taskbar edge; an unknown position leaves the size and position
        /// unchanged.
        /// </summary>
        private void InitWindowStartupLocation()
        {
            TaskbarInfo oTaskbarManager     =   new TaskbarInfo();

            switch (oTaskbarManager.Position)
            {
                case TaskbarPosition.Top:
                    ChangeWindowStartupLocation4Top(oTaskbarManager);
                    break;
                case TaskbarPosition.Bottom:
                    ChangeWindowStartupLocation4Bottom(oTaskbarManager);
                    break;
                case TaskbarPosition.Right:
                    ChangeWindowStartupLocation4Right(oTaskbarManager);
                    break;
                case TaskbarPosition.Left:
                    ChangeWindowStartupLocation4Left(oTaskbarManager);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Docks at the right edge below the taskbar. With a 1920x1080 virtual screen and a 40 px
        /// taskbar, height is 1040, Left is 1580 and Top is 40; with auto-hide, height is 1080 and
        /// Top is 0.
        /// </summary>
        private void ChangeWindowStartupLocation4Top(TaskbarInfo oTaskbarManager)
        {
            if (oTaskbarManager.Position != TaskbarPosition.Top)
                return;

            this.Width  = VAL_WINDOW_WIDTH;

            this.Height = oTaskbarManager.AutoHide ? SystemParameters.VirtualScreenHeight : SystemParameters.VirtualScreenHeight - oTaskbarManager.Bounds.Height;

            this.Left   = SystemParameters.VirtualScreenWidth - this.Width;
            this.Top    = oTaskbarManager.AutoHide ? 0.0 : oTaskbarManager.Bounds.Height;
        }
        /// <summary>
        /// Docks at the top right, stopping above the taskbar unless it auto-hides.
        /// </summary>
        private void ChangeWindowStartupLocation4Bottom(TaskbarInfo oTaskbarManager)
        {
            if (oTaskbarManager.Position != TaskbarPosition.Bottom)
                return;

            this.Width  = VAL_WINDOW_WIDTH;

            this.Height = oTaskbarManager.AutoHide ? SystemParameters.VirtualScreenHeight : SystemParameters.VirtualScreenHeight - oTaskbarManager.Bounds.Height;

            // Uses the primary screen's right edge when the window fits on it; with a 1920 primary
            // and 3840 virtual width, Left is 1580, staying on the primary screen.
            if (this.Width < SystemParameters.PrimaryScreenWidth)
                this.Left       = SystemParameters.PrimaryScreenWidth - this.Width;
            else
                this.Left       = SystemParameters.VirtualScreenWidth - this.Width;

            this.Top    = 0.0;
        }
        /// <summary>
        /// Full virtual height, placed left of the taskbar unless it auto-hides. With a 1920 wide
        /// screen and a 60 px taskbar, Left is 1920 - 340 - 60 = 1520.
        /// </summary>
        private void ChangeWindowStartupLocation4Right(TaskbarInfo oTaskbarManager)
        {
            if (oTaskbarManager.Position != TaskbarPosition.Right)
                return;

            this.Width  = VAL_WINDOW_WIDTH;

            this.Height = SystemParameters.VirtualScreenHeight;

            if (oTaskbarManager.AutoHide)
                this.Left   = SystemParameters.VirtualScreenWidth - this.Width;
            else
                this.Left   = SystemParameters.VirtualScreenWidth - this.Width - oTaskbarManager.Bounds.Width;

            this.Top    = 0.0;
        }
        /// <summary>
        /// Full virtual height at the right edge; the taskbar on the opposite side does not affect
        /// size or position.
        /// </summary>
        private void ChangeWindowStartupLocation4Left(TaskbarInfo oTaskbarManager)
        {
            if (oTaskbarManager.Position != TaskbarPosition.Left)
                return;

            this.Width  = VAL_WINDOW_WIDTH;

            this.Height = SystemParameters.VirtualScreenHeight;

            this.Left   = SystemParameters.VirtualScreenWidth - this.Width;
            this.Top    = 0.0;
        }
        /// <summary>
        /// Fits the height to the rows using the first realized item's height and returns early if
        /// the list is empty or no measured container exists yet, keeping the placement height.
        /// </summary>
        private void ResizeWindowLayout()
        {
            double  iListboxItemHeight  = 0;
            double  iContentHeight      = 0;
            double  iMaximumHeight      = 0;

            ListBoxItem     oListBoxItem    = null;

            if (_hardwareMonitorListView.HasItems == false)
                return;

            if (_hardwareMonitorListView.Items.Count == 0)
                return;

            oListBoxItem    = _hardwareMonitorListView.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
            if (oListBoxItem == null)
                return;

            if (   (oListBoxItem.ActualHeight == 0)
                || (double.IsNaN(oListBoxItem.ActualHeight)))
                return;

            // Count plus one row heights, plus the title bar. With 8 items of 30 px and a 32 px
            // title bar, (8 + 1) * 30 + 32 = 302.
            iListboxItemHeight  = (_hardwareMonitorListView.Items.Count + 1) * oListBoxItem.ActualHeight;
            iContentHeight      = TitleBarHeight + iListboxItemHeight;

            RetrieveMaximumHeight4Window(out iMaximumHeight);
            // Content taller than the free screen height is clamped, and the list then scrolls
            // inside the capped window.
            if (   (iMaximumHeight > 0)
                && (iContentHeight > iMaximumHeight))
            {
                this.Height     = iMaximumHeight;
                return;
            }

            this.Height     = iContentHeight;
        }
        /// <summary>
        /// Free height for the window: the virtual screen height minus the taskbar height when a
        /// visible taskbar lies at the top or bottom, otherwise the full virtual height.
        /// </summary>
        private void RetrieveMaximumHeight4Window(out double  pNewMaximumHeight)
        {
            TaskbarInfo     oTaskbarManager     =   new TaskbarInfo();

            //Check if the height is beyond the max height
            pNewMaximumHeight   = 0;
            switch (oTaskbarManager.Position)
            {
                case TaskbarPosition.Top:
                case TaskbarPosition.Bottom:
                    if (!oTaskbarManager.AutoHide)
                    {
                        pNewMaximumHeight   = SystemParameters.VirtualScreenHeight - oTaskbarManager.Bounds.Height;
                        break;
                    }

                    pNewMaximumHeight   = SystemParameters.VirtualScreenHeight;
                    break;
                default:
                    pNewMaximumHeight   = SystemParameters.VirtualScreenHeight;
                    break;
            }
        }
        /// <summary>
        /// Sets both the active and inactive glow to the theme brush, but only for the ordinary
        /// product type; other types keep the glow from the XAML or theme.
        /// </summary>
        private void ChangeAppGlowBrush(MotherboardProductTypes newMotherboardProductType)
        {
            Brush                       oAppGlowBrush               = null;

            if (newMotherboardProductType == MotherboardProductTypes.OrdinaryMotherboardProduct)
            {
                oAppGlowBrush           = AppColorThemeFinder.FindWindowGlowBrush(this, newMotherboardProductType, true);
                this.GlowBrush          = oAppGlowBrush;
                this.NonActiveGlowBrush = oAppGlowBrush;
            }
        }
        /// <summary>
        /// Sets the background from the theme for the given product type and always returns true.
        /// </summary>
        private bool ChangeAppBackground(MotherboardProductTypes    newMotherboardProductType)
        {
            bool                        bChangeSuccessfully         =   true;

            this.Background             =   AppColorThemeFinder.FindWindowBackgroundBrush(this, newMotherboardProductType, false);

            return bChangeSuccessfully;
        }
        #endregion
        
    }
}
