/*
 * Shows clock, memory, motherboard and processor details that SystemInfoWinRegistry reads and
 * stores. The constructor wires the Loaded, Unloaded and memory-slot events, creates the reader
 * and creates a three-second DispatcherTimer. Each Loaded fills all four groups and starts the
 * timer; only the first one resets text to placeholders beforehand. Timer ticks refresh just the
 * clocks, and Unloaded stops the timer. If the reader cannot be created, the groups are hidden and
 * every update method returns early because the reader is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;
using System.Diagnostics;
using Norrano.UserControls.Diagnostics;
using Norrano.UserControls.ControlHelper;
using Norrano.EnvironmentControl.Common.Mainboard;
using Norrano.EnvironmentControl.Mainboard;
using Norrano.UserControls;

namespace ThermalConsole {
    /// <summary>
    /// Interaction logic for SystemInfoWindow.xaml
    /// </summary>
    public partial class SystemInfoWindow : UserControl, IDynamicGridArea {
        /// <summary>
        /// Passed to the SystemInfoWinRegistry constructor.
        /// </summary>
        const string STR_PRODUCT_NAME = "ThermalConsole";
        /// <summary>
        /// Interval, in seconds, between clock refreshes while the control is loaded.
        /// </summary>
        const int VAL_MAX_SECONDS_UPDATE_CLOCK_INFO = 3;

        /// <summary>
        /// Null if its construction failed; each Update method checks for that and then does
        /// nothing.
        /// </summary>
        SystemInfoWinRegistry m_systemInfoRegMgr;
        /// <summary>
        /// Kept only when a non-null manager is handed to the constructor.
        /// </summary>
        SystemInfoControl m_systemInfoMgr;
        /// <summary>
        /// Created in InitObjects, started on Loaded, stopped on Unloaded; stays null if the reader
        /// failed to build.
        /// </summary>
        DispatcherTimer m_clockInfoTimer;

        #region Properties
        /// <summary>
        /// Set on the first Loaded so placeholder clearing happens once, even though WPF raises
        /// Loaded again whenever the control re-enters the visual tree.
        /// </summary>
        public bool HasLoaded {
            get;
            protected set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Delegates with null, so m_systemInfoMgr stays unset but the registry reader and timer
        /// are still built.
        /// </summary>
        public SystemInfoWindow() : this(null) {
        }

        public SystemInfoWindow(SystemInfoControl oSystemInfoManager) {
            // Must precede InitObjects, which subscribes to _cboMemorySlotValue and may change the
            // stack panels' visibility; both come from the XAML.
            InitializeComponent();

            HasLoaded = false;

            InitObjects(oSystemInfoManager);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The IDynamicGridArea member is satisfied with an empty body.
        /// </summary>
        public void ArrangeGrids() { 
        }
        #endregion

        #region Private methods
        void InitObjects(SystemInfoControl oSystemInfoManager) {
            this.Loaded += new RoutedEventHandler(SystemInfoWindow_Loaded);
            this.Unloaded += new RoutedEventHandler(SystemInfoWindow_Unloaded);

            _cboMemorySlotValue.SelectionChanged += new SelectionChangedEventHandler(MemorySlotValue_SelectionChanged);

            // If the reader fails, the method returns before the timer exists, so Loaded never
            // starts a timer.
            try {
                if (oSystemInfoManager != null)
                    m_systemInfoMgr = oSystemInfoManager;
                
                m_systemInfoRegMgr = new SystemInfoWinRegistry(STR_PRODUCT_NAME);
            }
            catch( Exception ex ) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);

                // Hide all group infomation
                ChangeDisplayState4GroupInfo(false);
                return;
            }

            try {
                // A DispatcherTimer raises Tick on the dispatcher of the thread that created it,
                // which lets the handler set TextBlock text directly.
                m_clockInfoTimer = new DispatcherTimer();
                m_clockInfoTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                m_clockInfoTimer.Interval = TimeSpan.FromSeconds(VAL_MAX_SECONDS_UPDATE_CLOCK_INFO);
            }
            catch (Exception ex) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                
                // Hide all group infomation
                ChangeDisplayState4GroupInfo(false);
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps each panel's layout space reserved, so the window
        /// does not reflow.
        /// </summary>
        void ChangeDisplayState4GroupInfo(bool bVisibility) {
            Visibility visible = Visibility.Hidden;

            if (bVisibility)
                visible = Visibility.Visible;
            else
                visible = Visibility.Hidden;

            _stkClockInfo.Visibility = visible;
            _stkMemoryInfo.Visibility = visible;
            _stkMotherboardInfo.Visibility = visible;
            _stkProcessorInfo.Visibility = visible;
        }

        /// <summary>
        /// Any exception rethrown by an Update method is logged here. It also skips the remaining
        /// updates and the timer start; for example, a clock failure leaves memory, motherboard and
        /// processor unfilled.
        /// </summary>
        void SystemInfoWindow_Loaded(object sender, EventArgs e) {
            try {
                if (!HasLoaded) {
                    HasLoaded = true;

                    // Data will be refreshed at Motherboard NB 'init_SystemInfo()', so clear all information here to prevent show invalid value.
                    ClearClocksGroupInfo();
                    ClearProcessorGroupInfo();
                    ClearMotherboardGroupInfo();
                }

                // False reads the stored clock values without RefreshClocks; only timer ticks ask
                // for a refresh.
                UpdateClocksGroupInfo(false);
                UpdateMemoryGroupInfo();
                UpdateMotherboardGroupInfo();
                UpdateProcessorGroupInfo();

                // The IsEnabled check keeps a repeated Loaded from restarting a running timer.
                if (m_clockInfoTimer != null && !m_clockInfoTimer.IsEnabled) {
                    m_clockInfoTimer.Start();
                }
            }
            catch (Exception ex) {
                 DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Stops clock refreshes while the control is out of the tree; the next Loaded restarts
        /// them.
        /// </summary>
        void SystemInfoWindow_Unloaded(object sender, EventArgs e) {
            try {
                if (m_clockInfoTimer != null && m_clockInfoTimer.IsEnabled) {
                    m_clockInfoTimer.Stop();
                }
            }
            catch (Exception ex) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Catching here keeps an exception out of the dispatcher loop, so the timer keeps ticking
        /// after a failed refresh.
        /// </summary>
        void DispatcherTimer_Tick(object sender, EventArgs e) {
            try {
                UpdateClocksGroupInfo(true);
            }
            catch (Exception ex) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        private void ClearClocksGroupInfo() {
            // These are the same strings UpdateClocksGroupInfo compares against to detect an
            // all-zero reading.
            string strInvalidValue = "0.00 MHZ";

            _txtCpuFrequencyValue.Text = strInvalidValue;
            _txtBclkFrequencyValue.Text = strInvalidValue;
            _txtMultiplierValue.Text = "0.00";
            _txtDDRValue.Text = strInvalidValue;
        }

        private void ClearMotherboardGroupInfo() {
            string strInvalidValue = "N/A";

            _txtModelValue.Text = strInvalidValue;
            _txtBiosVersionValue.Text = strInvalidValue;
        }

        /// <summary>
        /// When bRefreshClock is true, RefreshClocks runs before ReadClocks; otherwise the stored
        /// values are read as they are.
        /// </summary>
        private void UpdateClocksGroupInfo(bool bRefreshClock) {
            if (m_systemInfoRegMgr == null)
                return;

            string  strCpuFrequency = String.Empty;
            string  strBclkFrequency = String.Empty;
            string  strMultiplier = String.Empty;
            string  strDDR = String.Empty;

            try {
                if (bRefreshClock)
                    m_systemInfoRegMgr.RefreshClocks();

                m_systemInfoRegMgr.ReadClocks(ref strCpuFrequency, ref strBclkFrequency, ref strMultiplier, ref strDDR);

                // A multiplier of exactly "0.00" counts as no reading. Placeholders are shown only
                // if the other three values also equal "0.00 MHZ", compared case-insensitively.
                // For example, multiplier "0.00" with CPU "3600.00 MHz" leaves all four text
                // fields showing their previous values.
                if (strMultiplier == "0.00") {
                    if (string.Compare(strCpuFrequency, "0.00 MHZ", true) == 0 &&
                        string.Compare(strBclkFrequency, "0.00 MHZ", true) == 0 &&
                        string.Compare(strDDR, "0.00 MHZ", true) == 0) {
                        ClearClocksGroupInfo();
                    }

                    return;
                }

                _txtCpuFrequencyValue.Text = strCpuFrequency;
                _txtBclkFrequencyValue.Text = strBclkFrequency;
                _txtMultiplierValue.Text = strMultiplier;
                _txtDDRValue.Text = strDDR;
            }
            catch (Exception ex) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                
                // Rethrown after logging; the caller's catch logs it a second time.
                throw;
            }
        }

        private void UpdateMotherboardGroupInfo() {
            if (m_systemInfoRegMgr == null)
                return;
            
            try {
                // First time use 'Motherboard Control API (DLL) to read motherboard info into registry
                if (!m_systemInfoRegMgr.IsMotherboardInfoExist()) {
                    m_systemInfoRegMgr.RefreshMotherboardInfo();
                }

                MotherboardInfo oInfo = new MotherboardInfo();
                // ReadMotherboard receives a freshly constructed MotherboardInfo by ref.
                m_systemInfoRegMgr.ReadMotherboard(ref oInfo);

                _txtModelValue.Text = oInfo.Model;
                _txtBiosVersionValue.Text = oInfo.BiosVersion;
            }
            catch (Exception ex) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);

                throw;
            }
        }

        private void ClearProcessorGroupInfo() {
            string strInvalidValue = "N/A";

            _txtCpuNameValue.Text = strInvalidValue;
            _txtCodeNameValue.Text = strInvalidValue;
            _txtSocketValue.Text = strInvalidValue;
            _txtTechnologyValue.Text = strInvalidValue;
            _txtSpecificationValue.Text = strInvalidValue;
            _txtCoreValue.Text = strInvalidValue;
            _txtThreadValue.Text = strInvalidValue;
        }

        private void UpdateProcessorGroupInfo() {
            if (m_systemInfoRegMgr == null)
                return;
            
            try {
                // First time use 'Motherboard Control API (DLL) to read processor info into registry
                if (!m_systemInfoRegMgr.IsProcessorInfoExist()) {
                    m_systemInfoRegMgr.RefreshProcessorInfo();
                }

                ProcessorInfo oInfo = new ProcessorInfo();
                m_systemInfoRegMgr.ReadProcessor(ref oInfo);

                _txtCpuNameValue.Text = oInfo.Name;
                _txtCodeNameValue.Text = oInfo.CodeName;
                _txtSocketValue.Text = oInfo.Socket;
                _txtTechnologyValue.Text = oInfo.Technology;
                _txtSpecificationValue.Text = oInfo.Specification;
                // Core and thread counts are converted with ToString.
                _txtCoreValue.Text = oInfo.CoreCount.ToString();
                _txtThreadValue.Text = oInfo.ThreadCount.ToString();
            }
            catch (Exception) {
                // Unlike the other Update methods, this one does not log before rethrowing; the
                // Loaded handler's catch logs the exception.
                throw;
            }
        }

        private void UpdateMemoryGroupInfo() {
            if (m_systemInfoRegMgr == null)
                return;

            try {
                MemoryInfoCollection vlistInfoCollection = new MemoryInfoCollection();
                // Memory is re-read on every Loaded and has no refresh step here.
                m_systemInfoRegMgr.ReadMemory(ref vlistInfoCollection);

                _cboMemorySlotValue.ItemsSource = vlistInfoCollection;
                // The combo box shows each item's Title property.
                _cboMemorySlotValue.DisplayMemberPath = "Title";
                // Resetting the selection to the first slot raises SelectionChanged, which fills
                // the detail fields without any user action.
                _cboMemorySlotValue.SelectedIndex = 0;
            }
            catch (Exception ex) {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);

                throw;
            }
        }

        /// <summary>
        /// In a combo box AddedItems holds the newly chosen slot; its properties are copied into
        /// the memory detail text blocks.
        /// </summary>
        void MemorySlotValue_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            foreach (System.Object item in e.AddedItems) {
                MemoryInfo oInfo = item as MemoryInfo;
                
                _txtMemorySerialNumberValue.Text = oInfo.SerialNumber;
                _txtMemoryTypeValue.Text = oInfo.Type;
                _txtMemorySizeValue.Text = oInfo.Capacity;
                _txtMemoryMaxBandwidthValue.Text = oInfo.MaxFrequency;
                _txtMemoryManufacturerValue.Text = oInfo.Manufacture;
                _txtMemoryManufactureDateValue.Text = oInfo.Date;
            }
        }
        #endregion

    } // public partial class SystemInfoWindow : UserControl
} // namespace ThermalConsole
