/*
 * Shows clock, processor, motherboard and memory details read from a SystemInfoControlModule, and
 * keeps the clock readings fresh with a DispatcherTimer. On the first Loaded event the module and
 * the shared timer are set up. A one-shot 500 ms timer then queues the memory, motherboard,
 * processor and water-leak updates and starts the shared timer in quick mode. The shared timer's
 * first tick switches it back to ScanTimeInterval, and every tick refreshes only the clock group.
 * Unloaded stops the timer, dispatcher shutdown disposes the module, and most failures are logged
 * to DebugConsole and stop the timer.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.Mainboard;
using Norrano.EnvironmentControl.Common.Mainboard;

namespace ThermalConsole.Features
{
	/// <summary>
	/// SystemInfoUserControl.xaml 的互動邏輯
	/// </summary>
	public partial class SystemInfoUserControl : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Milliseconds, used by the one-shot startup timer and by the first tick after a quick
		/// start of the shared timer.
		/// </summary>
		private const int VAL_QUICK_SCANTIME = 500;
		/// <summary>
		/// Seconds, the default ScanTimeInterval of 3 s.
		/// </summary>
		private const int VAL_DEFAULT_SCANTIME = 3;
		/// <summary>
		/// Read by every Update method; while null the motherboard, processor and memory updates
		/// return early, the clock update throws and the timer cannot be started.
		/// </summary>
		private SystemInfoControlModule m_systemInfoManager = null;
		/// <summary>
		/// The single clock refresh timer, created once by InitHardwareMonitorTimer and reused
		/// across Unloaded and Loaded cycles.
		/// </summary>
		private DispatcherTimer m_clockInfoTimer = null;
		/// <summary>
		/// Separates the first Loaded event, which initializes everything, from later ones, which
		/// only restart the timer.
		/// </summary>
		public bool HasLoaded
		{
			get;
			protected set;
		}
		/// <summary>
		/// Applied only when the timer starts in regular mode or leaves quick mode, so a change
		/// made while the timer runs waits until then.
		/// </summary>
		public TimeSpan ScanTimeInterval
		{
			get;
			set;
		}
		/// <summary>
		/// True while the timer runs at 500 ms; its next tick sets this back to false and restores
		/// ScanTimeInterval.
		/// </summary>
		public bool QuickUpdateHardwareMonitorInfo
		{
			get;
			protected set;
		}
		/// <summary>
		/// Zero means no group; the water-leak update then returns without touching the grid's
		/// visibility.
		/// </summary>
		public ulong GroupNumber
		{
			get;
			set;
		}
		public SystemInfoUserControl()
			: this(null)
		{
		}
		/// <summary>
		/// With a module given, the module and timer are set up here; the later call
		/// InitObjects(null) on Loaded then keeps that module and leaves the existing timer as it
		/// is.
		/// </summary>
		public SystemInfoUserControl(SystemInfoControlModule oSystemInfoManager)
			: base()
		{
			InitializeComponent();
			HasLoaded = false;
			ScanTimeInterval = TimeSpan.FromSeconds(VAL_DEFAULT_SCANTIME);
			QuickUpdateHardwareMonitorInfo = false;
			GroupNumber = 0UL;

			if (oSystemInfoManager != null)
			{
				InitObjects(oSystemInfoManager);
			}
			InitEventHandlers();
		}
		/// <summary>
		/// Starts at the regular interval; it does nothing if the module is null or the timer is
		/// already running.
		/// </summary>
		public void StartTimer()
		{
			StartHardwareMonitorTimer(true);
		}
		public void StopTimer()
		{
			StopHardwareMonitorTimer();
		}
		public bool IsStartTimer()
		{
			return CheckHardwareMonitorTimerRunning();
		}
		/// <summary>
		/// Returns true only if both the module stage and the timer stage succeed; a failure in
		/// either hides the four group panels. Passing null keeps an existing module or creates a
		/// new one, so repeated calls do not replace it.
		/// </summary>
		private bool InitObjects(SystemInfoControlModule oSystemInfoManager)
		{
			bool bResult = false;
			// for SystemInfoControlModule
			try
			{
				if (oSystemInfoManager != null)
				{
					m_systemInfoManager = oSystemInfoManager;
				}
				else if (m_systemInfoManager == null)
				{
					m_systemInfoManager = new SystemInfoControlModule();
				}
				bResult = true;
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Error);
				ChangeDisplayState4GroupInfo(false);
				bResult = false;
			}
			if (!bResult)
			{
				return bResult;
			}
			// for Timer
			try
			{
				bResult = false;
				InitHardwareMonitorTimer();
				bResult = true;
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Error);
				ChangeDisplayState4GroupInfo(false);
				bResult = false;
			}

			return bResult;
		}
		private void InitEventHandlers()
		{
			this.Loaded += SystemInfoUserControl_Loaded;
			this.Unloaded += SystemInfoUserControl_Unloaded;
			// This is the control's own dispatcher, so the module is disposed when the UI thread
			// shuts down, whether or not the control was unloaded.
			this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
			_cboMemorySlotValue.SelectionChanged += MemorySlotValue_SelectionChanged;
		}
		/// <summary>
		/// Hidden, not Collapsed, so the panels keep their layout space.
		/// </summary>
		private void ChangeDisplayState4GroupInfo(bool bVisibility)
		{
			Visibility targetVisible = Visibility.Hidden;
			if (bVisibility)
			{
				targetVisible = Visibility.Visible;
			}
			else
			{
				targetVisible = Visibility.Hidden;
			}
			_stkClockInfo.Visibility = targetVisible;
			_stkMemoryInfo.Visibility = targetVisible;
			_stkMotherboardInfo.Visibility = targetVisible;
			_stkProcessorInfo.Visibility = targetVisible;
		}
		private void SystemInfoUserControl_Loaded(object sender, EventArgs e)
		{
			try
			{
				if (!HasLoaded)
				{
					HasLoaded = true;
					// Initialization is queued, so this catch covers only the scheduling; the
					// queued action runs later outside it.
					Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
					{
						bool bResult = InitObjects(null);
						if (bResult)
						{
							// One-shot timer: its tick handler stops it first, so it fires once,
							// 500 ms after initialization.
							DispatcherTimer hardwareMonitorDispatcherTimerEx = new DispatcherTimer();
							hardwareMonitorDispatcherTimerEx.Tick += InitGroupDispatcherTimerEx_Tick;
							hardwareMonitorDispatcherTimerEx.Interval = TimeSpan.FromMilliseconds(VAL_QUICK_SCANTIME);
							hardwareMonitorDispatcherTimerEx.Start();
						}
						else
						{
							StopHardwareMonitorTimer();
						}
					}));
				}
				else
				{
					// A reload after an unload resumes at the regular interval; there is no quick
					// refresh.
					StartHardwareMonitorTimer(true);
				}
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Error);
				StopHardwareMonitorTimer();
				ClearClocksGroupInfo();
				ClearProcessorGroupInfo();
				ClearMotherboardGroupInfo();
				ClearMemoryGroupInfo();
			}
		}

		/// <summary>
		/// Stops the sending timer so it acts once, runs all four group updates in order, then
		/// starts the shared timer in quick mode.
		/// </summary>
		private void InitGroupDispatcherTimer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer hardwareMonitorDispatcherTimer = null;
			string strCurrentCpuName = string.Empty;
			// get object
			hardwareMonitorDispatcherTimer = sender as DispatcherTimer;
			if (hardwareMonitorDispatcherTimer == null)
			{
				// not DispatcherTimer
				return;
			}
			hardwareMonitorDispatcherTimer.Stop();
			// update data
			try
			{
				Stopwatch sw = Stopwatch.StartNew();
				UpdateClocksGroupInfo(false);
				UpdateMemoryGroupInfo();
				UpdateMotherboardGroupInfo();
				UpdateProcessorGroupInfo(out strCurrentCpuName);
				StartHardwareMonitorTimer(false);
				sw.Stop();
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
				StopHardwareMonitorTimer();
			}
		}
		/// <summary>
		/// Queues the quick start and the group updates as separate dispatcher items, so a failure
		/// in one update does not block the others.
		/// </summary>
		private void InitGroupDispatcherTimerEx_Tick(object sender, EventArgs e)
		{
			DispatcherTimer hardwareMonitorDispatcherTimerEx = null;
			// get object
			hardwareMonitorDispatcherTimerEx = sender as DispatcherTimer;
			if (hardwareMonitorDispatcherTimerEx == null)
			{
				// not DispatcherTimer
				return;
			}
			hardwareMonitorDispatcherTimerEx.Stop();
			// Queued at Normal priority, behind the Send-priority updates queued below.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
			{
				// update data
				try
				{
					StartHardwareMonitorTimer(false);
				}
				catch (Exception ex)
				{
					DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
					StopHardwareMonitorTimer();
				}
			}));
			// Send priority places these updates ahead of the Normal-priority timer start queued
			// above.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
			{
				// update data
				try
				{
					UpdateMemoryGroupInfo();
				}
				catch (Exception ex)
				{
					DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
					StopHardwareMonitorTimer();
				}
			}));
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
			{
				// update data
				try
				{
					UpdateMotherboardGroupInfo();
				}
				catch (Exception ex)
				{
					DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
					StopHardwareMonitorTimer();
				}
			}));
			// The processor update supplies the CPU name that the water-leak check needs, so the
			// two run in one item and in this order.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
			{
				// update data
				string strCurrentCpuName = string.Empty;
				try
				{
					UpdateProcessorGroupInfo(out strCurrentCpuName);
					UpdateWaterLeakSensorGroupInfo(strCurrentCpuName, GroupNumber);
				}
				catch (Exception ex)
				{
					DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
					StopHardwareMonitorTimer();
				}
			}));
		}
		private void SystemInfoUserControl_Unloaded(object sender, EventArgs e)
		{
			try
			{
				StopHardwareMonitorTimer();
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
			}
		}
		private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
		{
			if (m_systemInfoManager != null)
			{
				// The reference is not cleared, so later updates still reach the disposed module.
				m_systemInfoManager.Dispose();
			}
			StopHardwareMonitorTimer();
		}
		private void ClearClocksGroupInfo()
		{
			// Placeholder text, matching the zero readings that UpdateClocksGroupInfo skips.
			string strTemp = "0.00 MHZ";
			_txtCpuFrequencyValue.Text = strTemp;
			_txtBclkFrequencyValue.Text = strTemp;
			_txtMultiplierValue.Text = "0.00";
			_txtDDRValue.Text = strTemp;
		}
		private void ClearMotherboardGroupInfo()
		{
			string strTemp = "N/A";
			_txtModelValue.Text = strTemp;
			_txtBiosVersionValue.Text = strTemp;
		}
		private void ClearProcessorGroupInfo()
		{
			string strTemp = "N/A";
			_txtCpuNameValue.Text = strTemp;
			_txtCodeNameValue.Text = strTemp;
			_txtSocketValue.Text = strTemp;
			_txtTechnologyValue.Text = strTemp;
			_txtSpecificationValue.Text = strTemp;
			_txtCoreValue.Text = strTemp;
			_txtThreadValue.Text = strTemp;
		}
		private void ClearMemoryGroupInfo()
		{
			string strTemp = "N/A";
			_txtMemorySerialNumberValue.Text = strTemp;
			_txtMemoryTypeValue.Text = strTemp;
			_txtMemorySizeValue.Text = strTemp;
			_txtMemoryMaxBandwidthValue.Text = strTemp;
			_txtMemoryManufacturerValue.Text = strTemp;
			_txtMemoryManufactureDateValue.Text = strTemp;
		}
		/// <summary>
		/// Throws when the module is null, unlike the other updates, which return. The caller's
		/// catch then logs the error and stops the timer.
		/// </summary>
		private void UpdateClocksGroupInfo(bool bRefreshClock)
		{
			string strCurrentClock = string.Empty;
			string strCoreMultiplier = string.Empty;
			string strBusSpeed = string.Empty;
			string strDramRatio = string.Empty;
			CultureInfo CI = null;
			if (m_systemInfoManager == null)
			{
				throw new NullReferenceException("SystemInfoControlModule object is null.");
			}
			try
			{
				CI = CultureInfo.CreateSpecificCulture("en-US");
				m_systemInfoManager.GetCurrentProcessorFrequency(out strCurrentClock, out strBusSpeed, out strCoreMultiplier, out strDramRatio);
				// Comparisons ignore case under en-US. Multiplier "0.00" with clock, bus and DRAM
				// all "0.00 MHZ" keeps the old text. Any other multiplier, such as "36.00", with
				// clock "0 MHZ" also keeps the old text. In every other case all four fields are
				// replaced together.
				if (string.Compare(strCoreMultiplier, "0.00", true, CI) == 0)
				{
					// 0.0x && 0 MHZ => NO UPDATE
					if (string.Compare(strCurrentClock, "0.00 MHZ", true, CI) == 0
						&& string.Compare(strBusSpeed, "0.00 MHZ", true, CI) == 0
						&& string.Compare(strDramRatio, "0.00 MHZ", true, CI) == 0)
					{
						return;
					}
				}
				else
				{
					// X.0x && 0 MHZ => NO UPDATE
					if (string.Compare(strCurrentClock, "0 MHZ", true, CI) == 0)
					{
						return;
					}
				}
				_txtCpuFrequencyValue.Text = strCurrentClock;
				_txtBclkFrequencyValue.Text = strBusSpeed;
				_txtMultiplierValue.Text = strCoreMultiplier;
				_txtDDRValue.Text = strDramRatio;
			}
			catch
			{
				throw;
			}
		}
		private void UpdateMotherboardGroupInfo()
		{
			if (m_systemInfoManager == null)
			{
				return;
			}
			try
			{
				MotherboardInfo oMotherboardInfo = new MotherboardInfo();
				// The module fills the new instance through ref; the two fields are copied as
				// returned.
				m_systemInfoManager.GetMotherboardInfo(ref oMotherboardInfo);
				_txtModelValue.Text = oMotherboardInfo.Model;
				_txtBiosVersionValue.Text = oMotherboardInfo.BiosVersion;
			}
			catch
			{
				throw;
			}
		}
		private void UpdateProcessorGroupInfo(out string pCurrentCpuName)
		{
			ProcessorInfo oProcessorInfo = null;
			pCurrentCpuName = string.Empty;
			if (m_systemInfoManager == null)
			{
				return;
			}
			try
			{
				oProcessorInfo = new ProcessorInfo();
				m_systemInfoManager.GetProcessorInfo(ref oProcessorInfo);
				pCurrentCpuName = oProcessorInfo.Name;
				_txtCpuNameValue.Text = oProcessorInfo.Name;
				_txtCodeNameValue.Text = oProcessorInfo.CodeName;
				_txtSocketValue.Text = oProcessorInfo.Socket;
				_txtTechnologyValue.Text = oProcessorInfo.Technology;
				_txtSpecificationValue.Text = oProcessorInfo.Specification;
				// Counts are formatted with the current culture's ToString.
				_txtCoreValue.Text = oProcessorInfo.CoreCount.ToString();
				_txtThreadValue.Text = oProcessorInfo.ThreadCount.ToString();
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Errors are logged here and not rethrown, so a memory failure never stops the timer in
		/// the callers.
		/// </summary>
		private void UpdateMemoryGroupInfo()
		{
			MemoryInfoCollection oMemoryInfoCollection = null;
			if (m_systemInfoManager == null)
			{
				return;
			}
			try
			{
				// Get Memory Info From System
				oMemoryInfoCollection = new MemoryInfoCollection();
				m_systemInfoManager.GetMemoryInfos(ref oMemoryInfoCollection);
				int iCount = oMemoryInfoCollection.Count;
				return;
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
				return;
			}
			finally
			{
				// Update UI
				if (oMemoryInfoCollection != null && oMemoryInfoCollection.Count > 0)
				{
					_cboMemorySlotValue.ItemsSource = oMemoryInfoCollection;
					_cboMemorySlotValue.DisplayMemberPath = "Title";
					// Selecting the first slot raises SelectionChanged when the selection changes,
					// which fills the detail fields.
					_cboMemorySlotValue.SelectedIndex = 0;
				}
			}
		}
		/// <summary>
		/// Each added item must be a MemoryInfo or the cast throws; with several added items, the
		/// last one's values remain.
		/// </summary>
		private void MemorySlotValue_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			foreach (MemoryInfo item in e.AddedItems)
			{
				this._txtMemorySerialNumberValue.Text = item.SerialNumber;
				this._txtMemoryTypeValue.Text = item.Type;
				this._txtMemorySizeValue.Text = item.Capacity;
				this._txtMemoryMaxBandwidthValue.Text = item.MaxFrequency;
				this._txtMemoryManufacturerValue.Text = item.Manufacture;
				this._txtMemoryManufactureDateValue.Text = item.Date;
			}
		}
		/// <summary>
		/// Example: name "Intel(R) ..." with group 0x4008090A shows the grid; an Intel name with
		/// any other nonzero group, or a name without "intel", hides it; an empty name or group 0
		/// leaves it unchanged.
		/// </summary>
		private void UpdateWaterLeakSensorGroupInfo(string sourceCpuName, ulong sourceGroupNumber)
		{
			// IsNullOrWhiteSpace already covers the null and empty cases.
			if (string.IsNullOrEmpty(sourceCpuName) || string.IsNullOrWhiteSpace(sourceCpuName))
			{
				return;
			}
			if (sourceGroupNumber == 0)
			{
				// invalid group
				return;
			}
			// check intel cpu name
			if (sourceCpuName.IndexOf("intel", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				if (sourceGroupNumber == 0x4008090AUL) // intel and water leak card
				{
					// find water leak sensor
					waterLeakSensorStatusGrid.Visibility = System.Windows.Visibility.Visible;//show
				}
				else
				{
					waterLeakSensorStatusGrid.Visibility = System.Windows.Visibility.Hidden;//hide
				}
			}
			else
			{
				// not intel, hide water leak sensor
				waterLeakSensorStatusGrid.Visibility = System.Windows.Visibility.Hidden;
			}
		}
		/// <summary>
		/// Does nothing if the timer exists; the interval set here is replaced whenever
		/// StartHardwareMonitorTimer starts the timer.
		/// </summary>
		private void InitHardwareMonitorTimer()
		{
			if (m_clockInfoTimer != null)
			{
				return;
			}
			m_clockInfoTimer = new DispatcherTimer();
			m_clockInfoTimer.Tick += HardwareMonitorDispatcherTimer_Tick;
			m_clockInfoTimer.Interval = ScanTimeInterval;
		}
		/// <summary>
		/// Acts only on a stopped timer, so calling it while running changes neither the interval
		/// nor the mode. Example: a quick start sets 500 ms; the first tick restores 3 s.
		/// </summary>
		private void StartHardwareMonitorTimer(bool bRegularUpdate)
		{
			if (m_systemInfoManager == null)
			{
				return;
			}
			if (m_clockInfoTimer != null && m_clockInfoTimer.IsEnabled == false)
			{
				if (bRegularUpdate)
				{
					QuickUpdateHardwareMonitorInfo = false;
					m_clockInfoTimer.Interval = ScanTimeInterval;
				}
				else
				{
					QuickUpdateHardwareMonitorInfo = true;
					m_clockInfoTimer.Interval = TimeSpan.FromMilliseconds(VAL_QUICK_SCANTIME);
				}
				m_clockInfoTimer.Start();
			}
		}
		private void StopHardwareMonitorTimer()
		{
			if (m_clockInfoTimer != null && m_clockInfoTimer.IsEnabled)
			{
				m_clockInfoTimer.Stop();
			}
		}
		/// <summary>
		/// Returns false before the timer exists.
		/// </summary>
		private bool CheckHardwareMonitorTimerRunning()
		{
			bool bResult = false;
			if (m_clockInfoTimer == null)
			{
				return bResult;
			}
			bResult = m_clockInfoTimer.IsEnabled;
			return bResult;
		}
		/// <summary>
		/// For a quick start at t=0, the ticks come at 500 ms, then 3.5 s, 6.5 s and so on with the
		/// default 3 s interval.
		/// </summary>
		private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer sourceDispatcherTimer = null;
			// get object
			sourceDispatcherTimer = sender as DispatcherTimer;
			if (sourceDispatcherTimer == null)
			{
				// not DispatcherTimer
				return;
			}
			// init timer interval for StartHardwareMonitorTimer
			if (QuickUpdateHardwareMonitorInfo)
			{
				// Stopped before the interval changes so the new interval counts from the restart
				// below.
				sourceDispatcherTimer.Stop();
				QuickUpdateHardwareMonitorInfo = false;
				sourceDispatcherTimer.Interval = this.ScanTimeInterval;
			}
			// update data
			try
			{
				UpdateClocksGroupInfo(true);
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
				// The restart below starts the timer again at once, so a failed clock read stops
				// only the current tick and never the timer.
				sourceDispatcherTimer.Stop();
			}
			if (sourceDispatcherTimer.IsEnabled == false)
			{
				sourceDispatcherTimer.Start();
			}
		}
	}
}
