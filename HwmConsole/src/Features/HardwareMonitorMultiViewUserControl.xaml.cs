/*
 * Hosts live sensor plots for voltage, temperature, fan, flow and sound, and feeds them from a
 * hardware monitor module on a DispatcherTimer. Start arms a quick first scan at
 * ScanQuickInterval; after that first tick, every tick runs at ScanInterval. Each tick stops the
 * timer, reads the current sensor data, and restarts the timer in its finally block. The tick that
 * first creates the lock object initializes the plots and decides whether the flow and sound plots
 * are shown; later ticks only append data and use those visibility settings as switches. Fan-type
 * readings are split into fan and flow lists by asking a flow-indicator status object, built
 * lazily from the fan control titles, whether each reading's title is a flow indicator.
 * Unit-change events relabel the temperature and flow plots, and Dispose or dispatcher shutdown
 * stop the timer and release the helpers.
 */
namespace HwmConsole.Features
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Threading;
    using System.Windows.Threading;
    using System.Linq;
    using Norrano.Engine.EnvironmentControl.HardwareMonitor;
    using Norrano.Globalization;
    using Norrano.EnvironmentControl.Common;
    using Norrano.EnvironmentControl.Common.HardwareMonitor;
    using HwmConsole.Utilities.Fan;

    /// <summary>
    /// Interaction logic for HardwareMonitorMultiViewUserControl.xaml
    /// </summary>
    public partial class HardwareMonitorMultiViewUserControl : UserControl, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Hardware monitor module read on every tick. It is either supplied to the constructor or
        /// created there, and it is switched to the Allowed source type if it reads another one.
        /// </summary>
        HardwareMonitorControlModule m_hardwareMonitorManager;

        /// <summary>
        /// Created once by InitMeasurementSystemObject. Its unit-change events relabel the
        /// temperature and flow plots, and it is disposed both in Dispose and on dispatcher
        /// shutdown.
        /// </summary>
        Norrano.Globalization.MeasurementSystemManagement m_measurementSystemManager;

        /// <summary>
        /// Flow indicator preference. Besides the single read in the constructor, IsEnable is asked
        /// again by every flow extraction and every flow check rather than being cached.
        /// </summary>
        Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences.FlowIndicatorPreferences m_flowIndicatorPreferenceManager;
        /// <summary>
        /// Built lazily by CheckFlowIndicator from the fan control titles, but only once a
        /// FanControlTitleReader reports support. It stays null until then and is disposed in
        /// Dispose.
        /// </summary>
        Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator.FlowIndicatorSupportStatus m_flowIndicatorSupportStatusManager;

        /// <summary>
        /// Created by the first sound extraction and kept for the control's lifetime, so the queue
        /// carries its state from one tick to the next.
        /// </summary>
        Norrano.EnvironmentControl.Common.HardwareMonitor.HardwareMonitoredDataQueue m_soundHardwareMonitoredDataQueueManager;

        /// <summary>
        /// 硬體感知監控 - Timer
        /// </summary>
        DispatcherTimer m_hardwareMonitorDispatcherTimer;

        /// <summary>
        /// 硬體感知監控 - Timer Lock
        /// </summary>
        object m_hardwareMonitorDispatcherTimerLock;
        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless form, as XAML instantiation needs. It creates its own hardware monitor
        /// module through the null path of the other constructor.
        /// </summary>
        public HardwareMonitorMultiViewUserControl() : this(null)
        {
        }
        public HardwareMonitorMultiViewUserControl(HardwareMonitorControlModule oHardwareMonitorManager)
        {
            // InitializeComponent runs first so the named plot models exist before the handlers
            // below can touch them.
            InitializeComponent();

            // A supplied module is used as is, apart from the source-type switch below. That
            // switch also affects anyone else holding the same module.
            if (oHardwareMonitorManager != null)
            {
                m_hardwareMonitorManager = oHardwareMonitorManager;
            }
            else
            {
                m_hardwareMonitorManager = new Norrano.Engine.EnvironmentControl.HardwareMonitor.HardwareMonitorControlModule();
            }

            // Ensures the module reads the Allowed source type. Initialize is skipped when the
            // module already does, so a shared module that is already set up is not initialized
            // again.
            if (m_hardwareMonitorManager.SourceType != HardwareMonitorSourceTypes.Allowed)
            {
                m_hardwareMonitorManager.Initialize(HardwareMonitorSourceTypes.Allowed);
            }

            InitMeasurementSystemObject();
            // Creates the timer at ScanInterval (3 seconds unless set) but does not start it.
            // Polling begins only through Start or through a change of ScanInterval.
            InitDispatcherTimer(ScanInterval);

            Loaded += new RoutedEventHandler(HardwareMonitorMultiViewUserControl_Loaded);

            // Ties clean-up to dispatcher shutdown, so the timer stops and the measurement manager
            // is released even if Dispose is never called.
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            bool bFlowIndicatorFlag = false;

            m_flowIndicatorPreferenceManager = new Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences.FlowIndicatorPreferences();
            // The preference is read once here, for the grid layout. Later flow checks query it
            // again.
            bFlowIndicatorFlag = m_flowIndicatorPreferenceManager.IsEnable();

            InitRootGrid(bFlowIndicatorFlag);
        }

        #endregion

        #region Public Properties

        public static readonly DependencyProperty AccentColorProperty = DependencyProperty.Register("AccentColor",
                                                                                                        typeof(Norrano.SkinColor.GuiAccentColors),
                                                                                                        typeof(HardwareMonitorMultiViewUserControl),
                                                                                                        new UIPropertyMetadata(default(Norrano.SkinColor.GuiAccentColors)));

        /// <summary>
        /// [DependencyProperty] 
        /// 硬體感知監控 - 設定Thrme強調色
        /// </summary>
        public Norrano.SkinColor.GuiAccentColors AccentColor
        {
            get
            {
                return (Norrano.SkinColor.GuiAccentColors)GetValue(AccentColorProperty);
            }
            set
            {
                SetValue(AccentColorProperty, value);
            }
        }

        /// <summary>
        /// Default scan period of 3 seconds. OnScanIntervalChanged applies every later change to
        /// the timer and also starts it.
        /// </summary>
        public static readonly DependencyProperty ScanIntervalProperty = DependencyProperty.Register("ScanInterval",
                                                                                                    typeof(TimeSpan),
                                                                                                    typeof(HardwareMonitorMultiViewUserControl),
                                                                                                    new UIPropertyMetadata(TimeSpan.FromSeconds(3), OnScanIntervalChanged));

        /// <summary>
        /// [DependencyProperty] 
        /// 硬體感知監控 - 設定掃描周期            
        /// </summary>
        public TimeSpan ScanInterval
        {
            get
            {
                return (TimeSpan)GetValue(ScanIntervalProperty);
            }
            set
            {
                SetValue(ScanIntervalProperty, value);
            }
        }

        /// <summary>
        /// True by default, so the first tick after the timer starts, whether through Start or
        /// through a ScanInterval change, switches the timer's interval to ScanInterval.
        /// </summary>
        public static readonly DependencyProperty ScanQuickFlagProperty = DependencyProperty.Register("ScanQuickFlag",
                                                                                        typeof(bool),
                                                                                        typeof(HardwareMonitorMultiViewUserControl),
                                                                                        new UIPropertyMetadata(true));

        /// <summary>
        /// [DependencyProperty] 
        /// 硬體感知監控 - 設定快速掃描旗標(僅限開啟硬體感知監控頁面時使用)
        /// </summary>
        public bool ScanQuickFlag
        {
            get
            {
                return (bool)GetValue(ScanQuickFlagProperty);
            }
            set
            {
                SetValue(ScanQuickFlagProperty, value);
            }
        }

        /// <summary>
        /// Default of 1 second, used only by Start as the delay before the first tick.
        /// </summary>
        public static readonly DependencyProperty ScanQuickIntervalProperty = DependencyProperty.Register("ScanQuickInterval",
                                                                                                       typeof(TimeSpan),
                                                                                                       typeof(HardwareMonitorMultiViewUserControl),
                                                                                                       new UIPropertyMetadata(TimeSpan.FromSeconds(1)));


        /// <summary>
        /// [DependencyProperty] 
        /// 硬體感知監控 - 設定快速掃描周期 (僅限開啟硬體感知監控頁面時使用)
        /// </summary>
        public TimeSpan ScanQuickInterval
        {
            get
            {
                return (TimeSpan)GetValue(ScanQuickIntervalProperty);
            }
            set
            {
                SetValue(ScanQuickIntervalProperty, value);
            }
        }
        /// <summary>
        /// Set by Dispose(bool), so any later Dispose call does nothing.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// 硬體感知監控 - 啟動defaultTimer
        /// </summary>
        public void Start ()
        {
            // StartDispatcherTimer starts the timer only when it is not enabled, so stopping first
            // makes the start below always take place with the quick interval.
            StopDispatcherTimer ();

            // Re-arms the quick scan: the first tick fires after ScanQuickInterval and then sets
            // the period back to ScanInterval. With the defaults, the first tick comes 1 s after
            // Start, then one tick 3 s after each tick finishes.
            ScanQuickFlag = true;

            StartDispatcherTimer (ScanQuickInterval);
        }

        /// <summary>
        /// 硬體感知監控 - 停止defaultTimer
        /// </summary>
        public void Stop ()
        {
            // Only stops the timer. Plots, helpers and the quick-scan flag are left as they are,
            // so Start can resume.
            StopDispatcherTimer ();
        }

        /// <summary>
        /// 檢查DispatcherTimer是否啟動中
        /// </summary>
        /// <returns></returns>
        public bool IsRunning ()
        {
            // Returns false before the timer exists; otherwise it returns the timer's IsEnabled.
            return CheckDispatcherTimerRunning ();
        }

        #endregion

        #region Public Methods

        public void Dispose ()
        {
            Dispose (true);

            GC.SuppressFinalize (this);
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose (bool disposing)
        {
            // The IsDisposed guard makes a second Dispose a no-op.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Unsubscribing keeps the dispatcher from holding this control through the
                    // handler, and from running shutdown clean-up on a control that was already
                    // disposed.
                    Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;

                    FreeMeasurementSystemObject ();

                    StopDispatcherTimer ();

                    if (m_flowIndicatorSupportStatusManager != null)
                    {
                        // The status object exists only after a flow check has found support.
                        m_flowIndicatorSupportStatusManager.Dispose ();
                    }
                }

                IsDisposed = true;
            }
        }

        #endregion

        #region Private Methods
        void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // Performs the same timer stop as Dispose, run when the dispatcher begins shutting
            // down.
            StopDispatcherTimer();

            if (m_measurementSystemManager != null)
            {
                m_measurementSystemManager.Dispose();
            }
        }

        void HardwareMonitorMultiViewUserControl_Loaded (object sender, RoutedEventArgs e)
        {

        }

        void InitRootGrid(bool bShowFlowRateHardwareMonitorPlotModel)
        {
        }

        /// <summary>
        /// 初始化量測系統物件(僅需初始化一次)
        /// </summary>
        /// <returns></returns>
        bool InitMeasurementSystemObject()
        {
            bool bReturn = false;

            // Already created: the method reports success without subscribing the unit handlers a
            // second time.
            if (m_measurementSystemManager != null)
            {
                bReturn = true;

                return bReturn;
            }

            // Any exception while creating the manager or subscribing its events yields false
            // instead of propagating.
            try
            {
                m_measurementSystemManager = new MeasurementSystemManagement();
                m_measurementSystemManager.TemperatureUnitChanged += MeasurementSystemManagement_TemperatureUnitChanged;
                m_measurementSystemManager.VolumetricFlowRateUnitChanged += MeasurementSystemManagement_VolumetricFlowRateUnitChanged;
                
                bReturn = true;
            }
            catch
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// 釋放係統資料(僅需釋放一次)
        /// </summary>
        void FreeMeasurementSystemObject()
        {
            if (m_measurementSystemManager != null)
            {
                m_measurementSystemManager.Dispose();
            }
        }

        /// <summary>
        /// 溫度單位切換 Callback
        /// </summary>
        void MeasurementSystemManagement_TemperatureUnitChanged(object sender, EventArgs e)
        {
            MeasurementSystemManagement sourceMeasurementSystemManager = null;
            Norrano.Globalization.Temperature.TemperatureUnits tarUnit = Norrano.Globalization.Temperature.TemperatureUnits.Celsius;
       
            sourceMeasurementSystemManager = sender as MeasurementSystemManagement;
            if (sourceMeasurementSystemManager == null)
            {
                return;
            }

            // Temperature unit changes are ignored while the temperature plot is hidden.
            if (temperatureHardwareMonitorPlotModel.Visibility != Visibility.Visible)
            {
                return;
            }

            sourceMeasurementSystemManager.ReadTemperatureUnitSelection(out tarUnit);

            // The unit is read here and applied through the application dispatcher, so SensorUnit
            // is set on the UI thread whatever thread raised the event.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                // Celsius shows "℃"; any other unit shows "℉".
                temperatureHardwareMonitorPlotModel.SensorUnit = tarUnit == Norrano.Globalization.Temperature.TemperatureUnits.Celsius ? "℃" : "℉";
            }));
        }

        /// <summary>
        /// 體積流量單位切換 Callback
        /// </summary>
        void MeasurementSystemManagement_VolumetricFlowRateUnitChanged(object sender, EventArgs e)
        {
            MeasurementSystemManagement sourceMeasurementSystemManager = null;
            Norrano.Globalization.Flow.FlowUnits tarUnit = Norrano.Globalization.Flow.FlowUnits.LPM;

            sourceMeasurementSystemManager = sender as MeasurementSystemManagement;
            if (sourceMeasurementSystemManager == null)
            {
                return;
            }

            // The flow plot stays hidden until the first tick finds flow readings, so flow unit
            // changes before that point are dropped.
            if (flowHardwareMonitorPlotModel.Visibility != Visibility.Visible)
            {
                return;
            }

            sourceMeasurementSystemManager.ReadFlowUnitSelection(out tarUnit);

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                // LPM shows "LPM"; any other flow unit shows "GPM".
                flowHardwareMonitorPlotModel.SensorUnit = tarUnit == Norrano.Globalization.Flow.FlowUnits.LPM ? "LPM" : "GPM";
            }));
        }

        /// <summary>
        /// 硬體感知監控 - 取出Fan與Flow感測器資訊
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">原始硬體監控項目</param>
        /// <param name="destinationFanHardwareMonitoredDatas">目的硬體監控項目(風扇)</param>
        /// <param name="destinationFlowHardwareMonitoredDatas">目的硬體監控項目(流量)</param>
        void RetrieveHardwareMonitorData4FanAndFlow(HardwareMonitoredDataCollection sourceHardwareMonitoredDatas,
                                           ref List<HardwareMonitoredData> destinationFanHardwareMonitoredDatas,
                                           ref List<HardwareMonitoredData> destinationFlowHardwareMonitoredDatas)
        {
            // Splits the same source into two lists. A Fan-type reading goes to the fan list when
            // it is not a flow indicator, and to the flow list, retyped as Flow, when it is one.
            RetrieveHardwareMonitorData4Fan(sourceHardwareMonitoredDatas, ref destinationFanHardwareMonitoredDatas);
            RetrieveHardwareMonitorData4Flow(sourceHardwareMonitoredDatas, ref destinationFlowHardwareMonitoredDatas);
            RetrieveHardwareMonitorData4Flow(sourceHardwareMonitoredDatas, ref destinationFlowHardwareMonitoredDatas);
        }

        /// <summary>
        /// 硬體感知監控 - 取出Fan感測器資訊
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">原始硬體監控項目</param>
        /// <param name="destinationFanHardwareMonitoredDatas">目的硬體監控項目(風扇)</param>
        void RetrieveHardwareMonitorData4Fan(HardwareMonitoredDataCollection sourceHardwareMonitoredDatas,
                                           ref List<HardwareMonitoredData> destinationFanHardwareMonitoredDatas)
        {
            // A null destination is left untouched. Otherwise the list is emptied first, so it
            // holds only this call's readings, even when the source is empty.
            if (destinationFanHardwareMonitoredDatas == null)
            {
                return; 
            }

            if (destinationFanHardwareMonitoredDatas.Count > 0)
            {
              destinationFanHardwareMonitoredDatas.Clear();
            }

            if (sourceHardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            foreach (HardwareMonitoredData sourceHardwareMonitoredData in sourceHardwareMonitoredDatas)
            {
                // Only Fan-type readings are considered; voltages, temperatures and sounds are
                // dropped.
                if (sourceHardwareMonitoredData.Type != SensorTypes.Fan)
                {
                    continue;
                }
                // Flow indicators are left out here because the flow extraction reports them. With
                // the preference off, CheckFlowIndicator returns false and every Fan-type reading
                // stays in this list.
                if (CheckFlowIndicator(sourceHardwareMonitoredData))
                {
                    continue;
                }

                destinationFanHardwareMonitoredDatas.Add(new HardwareMonitoredData
                {
                    Type = sourceHardwareMonitoredData.Type,
                    Title = sourceHardwareMonitoredData.Title,
                    DeviceUUID = sourceHardwareMonitoredData.DeviceUUID,
                    Value = sourceHardwareMonitoredData.Value,
                    Unit = sourceHardwareMonitoredData.Unit,
                    DetectionTime = sourceHardwareMonitoredData.DetectionTime,
                    DisplayItem = sourceHardwareMonitoredData.DisplayItem,
                });
            }
        }

        /// <summary>
        /// 硬體感知監控 - 取出Flow感測器資訊
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">原始硬體監控項目</param>
        /// <param name="destinationFlowHardwareMonitoredDatas">目的硬體監控項目(流量)</param>
        void RetrieveHardwareMonitorData4Flow(HardwareMonitoredDataCollection sourceHardwareMonitoredDatas,
                                           ref List<HardwareMonitoredData> destinationFlowHardwareMonitoredDatas)
        {
            if (destinationFlowHardwareMonitoredDatas == null)
            {
                return;
            }

            if (destinationFlowHardwareMonitoredDatas.Count > 0)
            {
                destinationFlowHardwareMonitoredDatas.Clear();
            }

            if (sourceHardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            // With no preference object, or with the preference disabled, the flow list stays
            // empty. This keeps the flow plot hidden on the first tick.
            if (m_flowIndicatorPreferenceManager == null)
            {
                return;
            }

            if (!m_flowIndicatorPreferenceManager.IsEnable())
            {
                return;
            }


            foreach (HardwareMonitoredData sourceHardwareMonitoredData in sourceHardwareMonitoredDatas)
            {
                // Flow readings are taken from Fan-type readings, and only those that
                // CheckFlowIndicator accepts are kept.
                if (sourceHardwareMonitoredData.Type != SensorTypes.Fan)
                {
                    continue;
                }

                if (!CheckFlowIndicator(sourceHardwareMonitoredData))
                {
                    continue;
                }

                // The copy is retyped to SensorTypes.Flow. FindData.IsAnyExist checks for that
                // type on the first tick to decide whether the flow plot is shown.
                destinationFlowHardwareMonitoredDatas.Add(new HardwareMonitoredData
                {
                    Type = SensorTypes.Flow,
                    Title = sourceHardwareMonitoredData.Title,
                    DeviceUUID = sourceHardwareMonitoredData.DeviceUUID,
                    Value = sourceHardwareMonitoredData.Value,
                    Unit = sourceHardwareMonitoredData.Unit,
                    DetectionTime = sourceHardwareMonitoredData.DetectionTime,
                    DisplayItem = sourceHardwareMonitoredData.DisplayItem,
                });
            }
        }
      
        /// <summary>
        /// 硬體感知監控 - 取出Sound感測器資訊
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">原始硬體監控項目</param>
        /// <param name="destinationFlowHardwareMonitoredDatas">目的硬體監控項目(聲音)</param>
        void RetrieveHardwareMonitorData4Sound(HardwareMonitoredDataCollection sourceHardwareMonitoredDatas,
                                           ref List<HardwareMonitoredData> destinationFlowHardwareMonitoredDatas)
        {
            // Follows the same null and clear-first rules as the fan and flow extractions.
            if (destinationFlowHardwareMonitoredDatas == null)
            {
                return;
            }

            if (destinationFlowHardwareMonitoredDatas.Count > 0)
            {
                destinationFlowHardwareMonitoredDatas.Clear();
            }

            if (sourceHardwareMonitoredDatas.Count == 0)
            {
                return;
            }


            // The queue is created on first use and then reused on every tick.
            if (m_soundHardwareMonitoredDataQueueManager == null)
            {
                m_soundHardwareMonitoredDataQueueManager = new HardwareMonitoredDataQueue();
            }

            foreach (HardwareMonitoredData sourceHardwareMonitoredData in sourceHardwareMonitoredDatas)
            {
                if (sourceHardwareMonitoredData.Type != SensorTypes.Sound)
                {
                    continue;
                }

                HardwareMonitoredData sourceDetectedHardwareMonitoredData = null;
                HardwareMonitoredData destinationDetectedHardwareMonitoredData = null;

                // A copy of each Sound reading is handed to the queue. The list then receives the
                // item the queue returns through its out parameter, not the copy itself.
                sourceDetectedHardwareMonitoredData = new HardwareMonitoredData
                {
                    Type = sourceHardwareMonitoredData.Type,
                    Title = sourceHardwareMonitoredData.Title,
                    DeviceUUID = sourceHardwareMonitoredData.DeviceUUID,
                    Value = sourceHardwareMonitoredData.Value,
                    Unit = sourceHardwareMonitoredData.Unit,
                    DetectionTime = sourceHardwareMonitoredData.DetectionTime,
                    DisplayItem = sourceHardwareMonitoredData.DisplayItem,
                };
                m_soundHardwareMonitoredDataQueueManager.Enqueue(sourceDetectedHardwareMonitoredData,
                                                                out destinationDetectedHardwareMonitoredData);
                
                destinationFlowHardwareMonitoredDatas.Add(destinationDetectedHardwareMonitoredData);
            }
        }

        /// <summary>
        /// 檢查硬體監控項目是否為Flow Indicator
        /// </summary>
        /// <param name="sourceHardwareMonitoredData">來源硬體監控項目</param>
        /// <returns></returns>
        bool CheckFlowIndicator(HardwareMonitoredData sourceHardwareMonitoredData)
        {
            bool bIsDeviceName = false;
            FanControlTitleReader fanControlTitleManager = null;
            List<string> fanControlTitles = null;

            // With no preference object, or with the preference off, no reading counts as a flow
            // indicator.
            if (m_flowIndicatorPreferenceManager == null)
            {
                return bIsDeviceName;
            }

            if (!m_flowIndicatorPreferenceManager.IsEnable())
            {
                return bIsDeviceName;
            }

            // A blank title is rejected before any profile work.
            if (string.IsNullOrEmpty(sourceHardwareMonitoredData.Title) || string.IsNullOrWhiteSpace(sourceHardwareMonitoredData.Title))
            {
                return bIsDeviceName;
            }

            try
            {
                // The status object is built once from all fan control titles. While the reader
                // reports no support, the object stays null, so a new reader is created and
                // disposed on every call, which means once per Fan-type reading on each tick.
                if (m_flowIndicatorSupportStatusManager == null)
                {
                    fanControlTitleManager = new FanControlTitleReader();

                    if (fanControlTitleManager.IsSupported)
                    {
                        fanControlTitles = new List<string>();

                        fanControlTitleManager.Read(ref fanControlTitles);

                        m_flowIndicatorSupportStatusManager = new Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator.FlowIndicatorSupportStatus();
                        m_flowIndicatorSupportStatusManager.Initialize(fanControlTitles);
                    }
                }

                if (m_flowIndicatorSupportStatusManager == null)
                {
                    // Without support data, nothing counts as a flow indicator.
                    return bIsDeviceName;
                }

                // The answer comes from the status object, which was initialized with the fan
                // control titles and is given only the reading's title.
                bIsDeviceName = m_flowIndicatorSupportStatusManager.IsFlowIndicator(sourceHardwareMonitoredData.Title);
                if (bIsDeviceName == false)
                {
                    return bIsDeviceName;
                }
            }
            catch
            {
                // Any failure while reading titles or checking the reading counts as not a flow
                // indicator.
                bIsDeviceName = false;
            }
            finally
            {
                // The reader is disposed whenever this call created one, whether the call
                // succeeds, returns early or throws.
                if (fanControlTitleManager != null)
                {
                    fanControlTitleManager.Dispose();
                }
            }

            return bIsDeviceName;
        }

        void InitDispatcherTimer (TimeSpan newScanInterval)
        {
            // The timer is created once; later calls only change its interval.
            if (m_hardwareMonitorDispatcherTimer == null)
            {
                m_hardwareMonitorDispatcherTimer = new DispatcherTimer();
                m_hardwareMonitorDispatcherTimer.Tick += HardwareMonitorDispatcherTimer_Tick;
                m_hardwareMonitorDispatcherTimer.Interval = newScanInterval;
            }
            else
            {
                // A different interval stops the timer, so it must be started again, which
                // StartDispatcherTimer does. An equal interval leaves a running timer running.
                if (m_hardwareMonitorDispatcherTimer.Interval != newScanInterval)
                {
                    m_hardwareMonitorDispatcherTimer.Stop();

                    m_hardwareMonitorDispatcherTimer.Interval = newScanInterval;
                }
            }
        }

        /// <summary>
        /// 啟動Timer
        /// </summary>
        void StartDispatcherTimer (TimeSpan newScanInterval)
        {
            InitDispatcherTimer (newScanInterval);

            // Starting only when disabled avoids resetting a countdown that is already running. A
            // timer stopped by an interval change above is started again here.
            if (m_hardwareMonitorDispatcherTimer != null && m_hardwareMonitorDispatcherTimer.IsEnabled == false)
            {
                m_hardwareMonitorDispatcherTimer.Start();
            }
        }

        void StopDispatcherTimer()
        {
            if (m_hardwareMonitorDispatcherTimer != null)
            {
                m_hardwareMonitorDispatcherTimer.Stop();
            }
        }

        bool CheckDispatcherTimerRunning ()
        {
            bool bIsRunning = false;

            if (m_hardwareMonitorDispatcherTimer == null)
            {
                return bIsRunning;
            }


            bIsRunning = m_hardwareMonitorDispatcherTimer.IsEnabled;

            return bIsRunning;
        }

        void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer sourceDispatcherTimer = null;
            // One timestamp per tick is shared by all plots, so their points for this tick carry
            // the same time.
            DateTime dtDetectionTime = DateTime.Now;
        
            // A fresh collection is created on each tick and filled by the module through the ref
            // argument.
            HardwareMonitoredDataCollection currentHardwareMonitoredData = new HardwareMonitoredDataCollection();

            List<HardwareMonitoredData> destinationHardwareMonitoredData = null;
            List<HardwareMonitoredData> destinationFanHardwareMonitoredDatas = new List<HardwareMonitoredData>();
            List<HardwareMonitoredData> destinationFlowRateHardwareMonitoredDatas = new List<HardwareMonitoredData>();
            List<HardwareMonitoredData> destinationSoundsDatas = new List<HardwareMonitoredData>();

            bool bIsDispatcherTimerLockNull = false;
            bool bIsSoundDataOK = false;

            sourceDispatcherTimer = sender as DispatcherTimer;
            if (sourceDispatcherTimer == null)
            {
                return;
            }

            // The timer is paused for the whole tick and restarted in finally, so the next
            // interval counts from the end of this tick.
            sourceDispatcherTimer.Stop();

            // Ends the quick phase. After the first tick (for example at 1 s), the period becomes
            // ScanInterval (for example 3 s) once the timer is restarted below.
            if (ScanQuickFlag)
            {
                // 若有啟動快速掃描
                ScanQuickFlag = false;

                sourceDispatcherTimer.Interval = ScanInterval;
            }

            try
            {
                // The lock object doubles as a first-tick marker: the tick that creates it takes
                // the Initialize path, and every later tick takes the Add path. If that first tick
                // reads no data and returns, later ticks still take the Add path.
                if (m_hardwareMonitorDispatcherTimerLock == null)
                {
                    m_hardwareMonitorDispatcherTimerLock = new object();

                    bIsDispatcherTimerLockNull = true;
                }

                lock (m_hardwareMonitorDispatcherTimerLock)
                {
                    // Try Get Current Monitored Data
                    m_hardwareMonitorManager.GetCurrentMonitoredData(ref currentHardwareMonitoredData, false, false);

                    // An empty read writes a console line and returns; the finally block still
                    // restarts the timer.
                    if (currentHardwareMonitoredData.Count == 0)
                    {
                        System.Console.WriteLine("hwmDatas.Count == 0");
                        return;
                    }

                    // This snapshot list goes to the voltage and temperature plots, and to the fan
                    // plot when no flow plot is shown. The extraction methods read the original
                    // collection instead.
                    destinationHardwareMonitoredData = currentHardwareMonitoredData.ToList();

                    // Initialize Data
                    if (bIsDispatcherTimerLockNull)
                    {
                        // Voltage
                        voltageHardwareMonitorPlotModel.Initialize(destinationHardwareMonitoredData, dtDetectionTime);

                        // Temperature
                        temperatureHardwareMonitorPlotModel.Initialize(destinationHardwareMonitoredData, dtDetectionTime);

                        // Fan
                        RetrieveHardwareMonitorData4FanAndFlow(currentHardwareMonitoredData, ref destinationFanHardwareMonitoredDatas, ref destinationFlowRateHardwareMonitoredDatas);
                        // The flow plot is shown and initialized only if the first tick finds at
                        // least one reading retyped as Flow.
                        bool bIsFlowController = FindData.IsAnyExist(Norrano.EnvironmentControl.Common.HardwareMonitor.SensorTypes.Flow, destinationFlowRateHardwareMonitoredDatas);

                        // The fan plot is initialized with fan readings only, whether or not any
                        // flow readings were split off.
                        fanHardwareMonitorPlotModel.Initialize(destinationFanHardwareMonitoredDatas, dtDetectionTime);

                        if (bIsFlowController)
                        {
                            if (flowHardwareMonitorPlotModel.Visibility != Visibility.Visible)
                            {
                                flowHardwareMonitorPlotModel.Visibility = Visibility.Visible;
                            }

                            flowHardwareMonitorPlotModel.Initialize(destinationFlowRateHardwareMonitoredDatas, dtDetectionTime);
                        }

                        // Sound
                        RetrieveHardwareMonitorData4Sound(currentHardwareMonitoredData, ref destinationSoundsDatas);
                        // Likewise, the sound plot is shown only if the first tick yields sound
                        // readings.
                        bIsSoundDataOK = destinationSoundsDatas.Count > 0;
                        if (bIsSoundDataOK)
                        {
                            if (soundHardwareMonitorPlotModel.Visibility != Visibility.Visible)
                            {
                                soundHardwareMonitorPlotModel.Visibility = Visibility.Visible;
                            }

                            soundHardwareMonitorPlotModel.Initialize(destinationSoundsDatas, dtDetectionTime);
                        }
                    }
                    // Update Data
                    else
                    {
                        // Voltage
                        voltageHardwareMonitorPlotModel.Add(destinationHardwareMonitoredData, dtDetectionTime);

                        // Temperature
                        temperatureHardwareMonitorPlotModel.Add(destinationHardwareMonitoredData, dtDetectionTime);

                        // FlowRate Indicator Or RPM indicator //////////////////////////////////////////////////////////////////////
                        if (flowHardwareMonitorPlotModel.Visibility == Visibility.Visible)
                        {
                            // The visibility set on the first tick acts as the switch here. With
                            // the flow plot shown, fan and flow readings are split again on each
                            // tick.
                            RetrieveHardwareMonitorData4FanAndFlow(currentHardwareMonitoredData, ref destinationFanHardwareMonitoredDatas, ref destinationFlowRateHardwareMonitoredDatas);

                            fanHardwareMonitorPlotModel.Add(destinationFanHardwareMonitoredDatas, dtDetectionTime);
                            flowHardwareMonitorPlotModel.Add(destinationFlowRateHardwareMonitoredDatas, dtDetectionTime);
                        }
                        else
                        {

                            // Without a flow plot, the fan plot receives the full list of
                            // readings, as the voltage and temperature plots do, rather than the
                            // fan-only list used at initialization.
                            fanHardwareMonitorPlotModel.Add(destinationHardwareMonitoredData, dtDetectionTime);
                        }

                        // Sound Indicator
                        RetrieveHardwareMonitorData4Sound(currentHardwareMonitoredData, ref destinationSoundsDatas);
                        // Sound readings are extracted on every tick, which also feeds the queue.
                        // They are plotted only if the first tick made the sound plot visible.
                        bIsSoundDataOK = destinationSoundsDatas.Count > 0;

                        if (soundHardwareMonitorPlotModel.Visibility == Visibility.Visible)
                        {
                            if (bIsSoundDataOK)
                            {
                                soundHardwareMonitorPlotModel.Add(destinationSoundsDatas, dtDetectionTime);
                            }
                        }
                        
                    }
                }
            }
            catch (System.Exception exc)
            {
               // Exceptions are only written to the console, so a failing read does not stop
               // polling.
               Console.WriteLine (exc.ToString ());
            }
            finally
            {
                // Restarts the timer after normal completion, after the empty-data return, and
                // after exceptions. The interval may have just been changed to ScanInterval above.
                sourceDispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Runs for every change of ScanInterval and starts the timer with the new period, even if
        /// Stop had stopped it. The quick-scan flag is not re-armed here.
        /// </summary>
        static void OnScanIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorMultiViewUserControl ucTarget = null;
            TimeSpan newScanInterval = TimeSpan.Zero;

            ucTarget = obj as HardwareMonitorMultiViewUserControl;
            if (ucTarget == null)
            {
                return;
            }

            newScanInterval = (TimeSpan)args.NewValue;

            ucTarget.StartDispatcherTimer(newScanInterval);
        }

        #endregion
    }
}
