/*
 * Runs a mostly hidden WPF window as a background fan-control and sensor-alert agent built on an
 * engine Windows service. The constructor creates a collapsed tray icon, loads language resources
 * and calls InitObjects. When the service is running, that builds the hardware monitor, the
 * embedded fan switch, one generation-specific fan manager and the alert manager; otherwise it
 * asks the service to start and repeats InitObjects from the Running event. StartWholeSystem then
 * starts a 3-second DispatcherTimer only if software fan control or alerts are active; each tick
 * feeds sensor data to the fan manager and shows alert balloons, and the app shuts itself down
 * when neither feature is needed. The window is visible only in debug mode, where it shows log
 * text.
 */
using Norrano.Diagnostics;
using Norrano.Engine;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.Engine.Utilities;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.MultiLanguage;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;
using Norrano.SIV.Profile.HardwareMonitor.Alert.Service;
using Norrano.SIV.Profile.Preferences;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;
using Norrano.SIV.UnifiedManagement.HardwareMonitor.Alert;
using Norrano.SkinColor;
using Norrano.WinRegistry;
using Hardcodet.Wpf.TaskbarNotification;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using thermald.Ballons;

namespace thermald
{
	/// <summary>
	/// MainWindow.xaml 的互動邏輯
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Delay in milliseconds between a resume notification and re-running fan setup, so
		/// HandleResume4PowerMode's timer waits 5 seconds before it fires.
		/// </summary>
		private const int VAL_POWER_RESUME_WAIT_TIME = 5000;

		/// <summary>
		/// Upper bound on EngineServiceWaitCount in the wait-procedure tick; at 1-second ticks, 30
		/// counted ticks is about 30 seconds before the service is started directly.
		/// </summary>
		private const int VAL_MAX_SERVICE_WAIT = 30;

		private const string STR_LANGUAGE_FILE_NAME = "thermald.xml";

		private AppPreferences m_preferenceManager = null;

		private GuiSkinInfo m_themeManager = null;

		private MultiLanguagePath m_cultureManager = null;

		private AppCloseInfo m_closeNotifier = null;

		/// <summary>
		/// Wrapper around the engine service, created once in InitObjects. Its Running and Stopped
		/// events drive re-initialisation and shutdown, and each StartWholeSystem variant refuses
		/// to run unless its Status is Running.
		/// </summary>
		private EasyTuneEngineServiceAsynchronizeManagement m_easyTuneEngineManager = null;

		private HardwareMonitorControlModule m_hardwareMonitorManager = null;

		/// <summary>
		/// Created once by InitHardwareMonitorTimer; its Tick is the main monitoring loop, and
		/// suspend, shutdown and tray cleanup stop it.
		/// </summary>
		private DispatcherTimer m_hardwareMonitorDispatcherTimer = null;

		/// <summary>
		/// Kept for the group-number query in InitEngineObjects; the power and session handlers use
		/// their own fresh instances.
		/// </summary>
		private SmartFanEmbeddedControlSwitchModule m_fanEmbeddedControlManager = null;

		/// <summary>
		/// Holds the 1st, 2nd or 3rd generation fan manager chosen from the group number. It is
		/// null until InitEngineObjects succeeds and again after FreeEngineObjects, which the
		/// resume and tick handlers check.
		/// </summary>
		private ControlFanSpeedManagementBase m_fanSpeedIndependentManager = null;

		/// <summary>
		/// Alert manager created by InitControlSystemAlertManagement and read on every monitoring
		/// tick.
		/// </summary>
		private ControlSystemAlertManagement m_systemAlertManager = null;

		/// <summary>
		/// Fan titles passed to the alert manager; filled only when the flow indicator is enabled,
		/// otherwise left empty.
		/// </summary>
		private List<string> m_fanControlTitleTable = null;

		/// <summary>
		/// Collapsed tray icon whose only role here is hosting the custom warning balloon.
		/// </summary>
		private TaskbarIcon m_wpfTaskbarIcon = null;

		public bool HasLoaded
		{
			get;
			protected set;
		}

		/// <summary>
		/// Interval of the monitoring timer and base of the balloon close timeout; zero until a
		/// StartWholeSystem variant sets 3 seconds.
		/// </summary>
		public TimeSpan ScanTime
		{
			get;
			set;
		}

		public string ProfilePath
		{
			get;
			set;
		}

		public string SystemAlertFileName
		{
			get;
			set;
		}

		public bool IsRestoreFanConfig
		{
			get;
			set;
		}

		public bool DebugMode
		{
			get;
			set;
		}

		/// <summary>
		/// Counter advanced by the wait-procedure tick and compared against VAL_MAX_SERVICE_WAIT.
		/// </summary>
		public int EngineServiceWaitCount
		{
			get;
			set;
		}

		/// <summary>
		/// Group number reported by the embedded fan switch; it picks the fan generation and seeds
		/// alert profiles in InitControlSystemAlertManagement.
		/// </summary>
		public ulong GroupNumber
		{
			get;
			set;
		}

		/// <summary>
		/// Copied from the fan manager after it is initialised. HandleResume4PowerMode uses it to
		/// choose the resume handler, and it stays NA if no manager was created.
		/// </summary>
		public FanControlGenerations SmartFanControlGeneration
		{
			get;
			set;
		}

		public bool IsDisposed
		{
			get;
			protected set;
		}

		/// <summary>
		/// The order matters: the tray icon and language resources are set up before InitObjects,
		/// so later balloons and the warning window can use them. Event handlers and the debug
		/// window are wired only when InitObjects does not request shutdown. Any exception is
		/// written to the console and leaves pbShutdown as it was. The shutdown request is acted on
		/// after the try block, once construction ends.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			bool pbShutdown = false;
			try
			{
				HasLoaded = false;
				ScanTime = TimeSpan.Zero;
				ProfilePath = string.Empty;
				SystemAlertFileName = string.Empty;
				IsRestoreFanConfig = false;
				DebugMode = false;
				EngineServiceWaitCount = 0;
				GroupNumber = 0uL;
				SmartFanControlGeneration = FanControlGenerations.NA;
				IsDisposed = false;
				InitTaskbarIconObjects();
				InitLanguageResource();
				InitObjects(out pbShutdown);
				if (!pbShutdown)
				{
					InitEventObjects();
					InitDebugWindow();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			if (pbShutdown)
			{
				Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// Only sets the flag once; nothing else happens on load.
		/// </summary>
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			if (!HasLoaded)
			{
				HasLoaded = true;
			}
		}

		private void MainWindow_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
		}

		private void btnClearLog_Click(object sender, RoutedEventArgs e)
		{
			_logTextBox.Text = string.Empty;
		}

		private void btnClearErrorLog_Click(object sender, RoutedEventArgs e)
		{
			_errorLogTextBox.Text = string.Empty;
		}

		/// <summary>
		/// The monitoring timer is stopped before the managers it uses are released. Then the tray
		/// icon, the engine-level managers and finally the service, theme, language, preference and
		/// close-notifier objects are freed.
		/// </summary>
		private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
		{
			StopHardwareMonitorTimer();
			FreeSystemAlertTaskbarNotifier();
			FreeEngineObjects();
			FreeObjects();
		}

		/// <summary>
		/// Suspend only stops monitoring. Resume re-enables embedded fan control through a new
		/// switch instance and schedules HandleResume4PowerMode's delayed setup, which is the path
		/// that restarts the monitoring timer stopped on suspend.
		/// </summary>
		private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			ShowDebugLog("SystemEvents_PowerModeChanged: enter");
			switch (e.Mode)
			{
			case PowerModes.Suspend:
				ShowDebugLog("\tPowerModes.Suspend");
				StopHardwareMonitorTimer();
				break;
			case PowerModes.Resume:
				ShowDebugLog("\tPowerModes.Resume");
			{
				SmartFanEmbeddedControlSwitchModule smartFanEmbeddedControlSwitchModule = new SmartFanEmbeddedControlSwitchModule();
				smartFanEmbeddedControlSwitchModule.Enable(true);
				HandleResume4PowerMode();
				break;
			}
			case PowerModes.StatusChange:
				ShowDebugLog("\tPowerModes.StatusChange");
				break;
			}
			ShowDebugLog("SystemEvents_PowerModeChanged: exit");
		}

		/// <summary>
		/// Only a system shutdown disables embedded fan control; a logoff leaves it as it is.
		/// Failures are logged as warnings and not rethrown.
		/// </summary>
		private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
		{
			try
			{
				if (e.Reason == SessionEndReasons.SystemShutdown)
				{
					SmartFanEmbeddedControlSwitchModule smartFanEmbeddedControlSwitchModule = new SmartFanEmbeddedControlSwitchModule();
					smartFanEmbeddedControlSwitchModule.Enable(false);
				}
			}
			catch (Exception e2)
			{
				DebugConsole.WriteLine(e2, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Runs in two phases and may be called more than once: from the constructor and again from
		/// the service's Running event. The first phase creates the theme object and service
		/// wrapper only if missing, so a second call neither recreates them nor subscribes Running
		/// and Stopped twice; a missing service install or any exception sets pbShutdown. The
		/// second phase builds the engine objects and starts the system when the service already
		/// runs, otherwise it schedules a one-shot start request. Timings of both phases go to the
		/// console.
		/// </summary>
		private void InitObjects(out bool pbShutdown)
		{
			string cDebugText = string.Empty;
			bool pbPopupWarningWindow = false;
			string defaultLanguage = "eng";
			Stopwatch watch = null;
			Stopwatch w = null;
			pbShutdown = false;
			cDebugText = $"InitObjects enter{Environment.NewLine}";
			watch = Stopwatch.StartNew();
			w = Stopwatch.StartNew();
			try
			{
				if (m_themeManager == null)
				{
					m_themeManager = new GuiSkinInfo();
				}
				if (m_easyTuneEngineManager == null)
				{
					m_easyTuneEngineManager = new EasyTuneEngineServiceAsynchronizeManagement();
					if (!m_easyTuneEngineManager.IsInstall())
					{
						// Without the service installed nothing here can work, so the caller is
						// told to shut down.
						pbShutdown = true;
					}
					if (!pbShutdown)
					{
						m_easyTuneEngineManager.Running += EasyTuneEngineService_Running;
						m_easyTuneEngineManager.Stopped += EasyTuneEngineService_Stopped;
					}
				}
			}
			catch
			{
				pbShutdown = true;
			}
			finally
			{
				w.Stop();
				cDebugText += $"  new EasyTuneEngineServiceAsynchronizeManagement = {w.ElapsedMilliseconds}ms{Environment.NewLine}";
			}
			if (pbShutdown)
			{
				return;
			}
			// Reuses the stopwatch to time the second phase separately from the first.
			w.Restart();
			try
			{
				if (m_easyTuneEngineManager.Status == ServiceControllerStatus.Running)
				{
					InitEngineObjects(out pbShutdown, out pbPopupWarningWindow);
					if (!pbShutdown)
					{
						if (!pbPopupWarningWindow)
						{
							StartWholeSystem(m_fanSpeedIndependentManager.SmartFanControlGeneration, out pbShutdown);
						}
						else
						{
							// Shown non-modally; StartWholeSystem is deferred to
							// OverwriteWarningWindow_Closed, which applies the user's choice
							// first.
							OverwriteWarningWindow overwriteWarningWindow = new OverwriteWarningWindow();
							if (m_cultureManager != null)
							{
								m_cultureManager.GetLanguage(out defaultLanguage);
								if (m_cultureManager.IsFlowDirectionRightToLeft(defaultLanguage))
								{
									overwriteWarningWindow.FlowDirection = FlowDirection.RightToLeft;
								}
								else
								{
									overwriteWarningWindow.FlowDirection = FlowDirection.LeftToRight;
								}
							}
							overwriteWarningWindow.Show();
							overwriteWarningWindow.Closed += OverwriteWarningWindow_Closed;
						}
					}
				}
				else
				{
					// One-shot timer: StartEngineServiceDispatcherTimer_Tick stops it on its first
					// tick after 1 second and asks the service to start; the Running event then
					// calls InitObjects again.
					DispatcherTimer startEngineServiceDispatcherTimer = new DispatcherTimer();
					startEngineServiceDispatcherTimer.Tick += StartEngineServiceDispatcherTimer_Tick;
					startEngineServiceDispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
					startEngineServiceDispatcherTimer.Start();
				}
			}
			catch
			{
				pbShutdown = true;
			}
			finally
			{
				w.Stop();
				cDebugText += $"  init engine objects = {w.ElapsedMilliseconds}ms{Environment.NewLine}";
			}
			watch.Stop();
			cDebugText += $"  total = {watch.ElapsedMilliseconds}ms{Environment.NewLine}";
			Console.WriteLine(cDebugText);
		}

		/// <summary>
		/// Resumes start-up after the overwrite warning closes. For the A4Axx generation the
		/// 2nd-generation manager is re-initialised with current sensor data, passing the negation
		/// of OverwriteStatus as the second argument and OverwriteStatus itself as the third; for
		/// example, true gives (data, false, true). Other generations go straight to
		/// StartWholeSystem, and its shutdown request closes the application.
		/// </summary>
		private void OverwriteWarningWindow_Closed(object sender, EventArgs e)
		{
			OverwriteWarningWindow overwriteWarningWindow = null;
			HardwareMonitoredDataCollection initialData = null;
			bool pbShutdown = false;
			FanControlGenerations smartFanControlGeneration = FanControlGenerations.NA;
			overwriteWarningWindow = (sender as OverwriteWarningWindow);
			if (overwriteWarningWindow == null)
			{
				return;
			}
			if (m_fanSpeedIndependentManager == null)
			{
				return;
			}
			smartFanControlGeneration = m_fanSpeedIndependentManager.SmartFanControlGeneration;
			initialData = new HardwareMonitoredDataCollection();
			if (m_hardwareMonitorManager != null)
			{
				m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialData);
			}
			if (smartFanControlGeneration == FanControlGenerations.A4Axx && m_fanSpeedIndependentManager is ControlFanSpeed2ndGenerationManagement controlFanSpeed2ndGenerationManagement)
			{
				if (overwriteWarningWindow.OverwriteStatus)
				{
					controlFanSpeed2ndGenerationManagement.Initialize(initialData, false, overwriteWarningWindow.OverwriteStatus);
				}
				else
				{
					controlFanSpeed2ndGenerationManagement.Initialize(initialData, true, overwriteWarningWindow.OverwriteStatus);
				}
			}
			StartWholeSystem(smartFanControlGeneration, out pbShutdown);
			if (pbShutdown)
			{
				Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// Dispatches to the start routine matching the manager's generation. NA or any other value
		/// returns false with pbShutdown false, so nothing starts and nothing shuts down.
		/// </summary>
		private bool StartWholeSystem(FanControlGenerations smartFanControlType, out bool pbShutdown)
		{
			bool result = false;
			pbShutdown = false;
			switch (smartFanControlType)
			{
			case FanControlGenerations.GNxxxx:
				result = StartWholeSystem4GNXXXX(out pbShutdown);
				break;
			case FanControlGenerations.A4Axx:
				result = StartWholeSystem4MultiCurve(out pbShutdown);
				break;
			case FanControlGenerations.WLCPXX:
				result = StartWholeSystem4CoordinateSystem(out pbShutdown);
				break;
			default:
				result = false;
				break;
			}
			return result;
		}

		/// <summary>
		/// Pattern shared by all three start routines: they return false with no shutdown when the
		/// service is not running, a manager is missing, or the fan manager is unsupported or of
		/// another generation. An empty sensor read returns true with pbShutdown set. Otherwise the
		/// manager is set up with the readings, and monitoring starts at 3 seconds only if a fan is
		/// in software mode or alerts are enabled; when neither holds, the result is true with
		/// pbShutdown set.
		/// </summary>
		private bool StartWholeSystem4CoordinateSystem(out bool pbShutdown)
		{
			bool bOperationResult = false;
			HardwareMonitoredDataCollection initialData = null;
			ControlFanSpeed3rdGenerationManagement controlFanSpeed3rdGeneration = null;
			pbShutdown = false;
			if (m_easyTuneEngineManager == null)
			{
				return bOperationResult;
			}
			if (m_easyTuneEngineManager.Status != ServiceControllerStatus.Running)
			{
				return bOperationResult;
			}
			if (m_hardwareMonitorManager == null)
			{
				return bOperationResult;
			}
			if (m_systemAlertManager == null)
			{
				return bOperationResult;
			}
			if (m_fanSpeedIndependentManager == null)
			{
				return bOperationResult;
			}
			if (!m_fanSpeedIndependentManager.IsSupported)
			{
				return bOperationResult;
			}
			if (m_fanSpeedIndependentManager.SmartFanControlGeneration != FanControlGenerations.WLCPXX)
			{
				return bOperationResult;
			}
			controlFanSpeed3rdGeneration = (m_fanSpeedIndependentManager as ControlFanSpeed3rdGenerationManagement);
			if (controlFanSpeed3rdGeneration == null)
			{
				return bOperationResult;
			}
			initialData = new HardwareMonitoredDataCollection();
			m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialData, false);
			if (initialData.Count == 0)
			{
				pbShutdown = true;
				bOperationResult = true;
				return bOperationResult;
			}
			// Applies the first readings before monitoring begins, so fans are set before the
			// first 3-second tick.
			controlFanSpeed3rdGeneration.Setup(initialData);
			if (controlFanSpeed3rdGeneration.IsAnySoftwareOperationMode() || m_systemAlertManager.IsEnableSystemAlert())
			{
				// Fixed 3-second scan, which also gives a balloon timeout of 4000 ms in the tick
				// handler. InitHardwareMonitorTimer ignores this value if the timer already
				// exists.
				ScanTime = TimeSpan.FromSeconds(3.0);
				InitHardwareMonitorTimer(ScanTime);
				StartHardwareMonitorTimer();
				pbShutdown = false;
			}
			else
			{
				pbShutdown = true;
			}
			bOperationResult = true;
			return bOperationResult;
		}

		/// <summary>
		/// Same checks and flow as the coordinate-system routine, but for the A4Axx generation and
		/// the 2nd-generation manager.
		/// </summary>
		private bool StartWholeSystem4MultiCurve(out bool pbShutdown)
		{
			bool bOperationResult = false;
			HardwareMonitoredDataCollection initialData = null;
			ControlFanSpeed2ndGenerationManagement controlFanSpeed2ndGeneration = null;
			pbShutdown = false;
			if (m_easyTuneEngineManager == null)
			{
				return bOperationResult;
			}
			if (m_easyTuneEngineManager.Status != ServiceControllerStatus.Running)
			{
				return bOperationResult;
			}
			if (m_hardwareMonitorManager == null)
			{
				return bOperationResult;
			}
			if (m_systemAlertManager == null)
			{
				return bOperationResult;
			}
			if (m_fanSpeedIndependentManager == null)
			{
				return bOperationResult;
			}
			if (!m_fanSpeedIndependentManager.IsSupported)
			{
				return bOperationResult;
			}
			if (m_fanSpeedIndependentManager.SmartFanControlGeneration != FanControlGenerations.A4Axx)
			{
				return bOperationResult;
			}
			controlFanSpeed2ndGeneration = (m_fanSpeedIndependentManager as ControlFanSpeed2ndGenerationManagement);
			if (controlFanSpeed2ndGeneration == null)
			{
				return bOperationResult;
			}
			initialData = new HardwareMonitoredDataCollection();
			m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialData, false);
			if (initialData.Count == 0)
			{
				pbShutdown = true;
				bOperationResult = true;
				return bOperationResult;
			}
			controlFanSpeed2ndGeneration.Setup(initialData);
			if (controlFanSpeed2ndGeneration.IsAnySoftwareOperationMode() || m_systemAlertManager.IsEnableSystemAlert())
			{
				ScanTime = TimeSpan.FromSeconds(3.0);
				InitHardwareMonitorTimer(ScanTime);
				StartHardwareMonitorTimer();
				pbShutdown = false;
			}
			else
			{
				pbShutdown = true;
			}
			bOperationResult = true;
			return bOperationResult;
		}

		/// <summary>
		/// Same checks and flow as the other start routines, for the GNxxxx generation and the
		/// 1st-generation manager.
		/// </summary>
		private bool StartWholeSystem4GNXXXX(out bool pbShutdown)
		{
			bool bOperationResult = false;
			HardwareMonitoredDataCollection initialData = null;
			ControlFanSpeed1stGenerationManagement controlFanSpeed1stGeneration = null;
			pbShutdown = false;
			if (m_easyTuneEngineManager == null)
			{
				return bOperationResult;
			}
			if (m_easyTuneEngineManager.Status != ServiceControllerStatus.Running)
			{
				return bOperationResult;
			}
			if (m_hardwareMonitorManager == null)
			{
				return bOperationResult;
			}
			if (m_systemAlertManager == null)
			{
				return bOperationResult;
			}
			if (m_fanSpeedIndependentManager == null)
			{
				return bOperationResult;
			}
			if (!m_fanSpeedIndependentManager.IsSupported)
			{
				return bOperationResult;
			}
			if (m_fanSpeedIndependentManager.SmartFanControlGeneration != FanControlGenerations.GNxxxx)
			{
				return bOperationResult;
			}
			controlFanSpeed1stGeneration = (m_fanSpeedIndependentManager as ControlFanSpeed1stGenerationManagement);
			if (controlFanSpeed1stGeneration == null)
			{
				return bOperationResult;
			}
			initialData = new HardwareMonitoredDataCollection();
			m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialData, false);
			if (initialData.Count == 0)
			{
				pbShutdown = true;
				bOperationResult = true;
				return bOperationResult;
			}
			controlFanSpeed1stGeneration.Setup(initialData);
			if (controlFanSpeed1stGeneration.IsAnySoftwareOperationMode() || m_systemAlertManager.IsEnableSystemAlert())
			{
				ScanTime = TimeSpan.FromSeconds(3.0);
				InitHardwareMonitorTimer(ScanTime);
				StartHardwareMonitorTimer();
				pbShutdown = false;
			}
			else
			{
				pbShutdown = true;
			}
			bOperationResult = true;
			return bOperationResult;
		}

		/// <summary>
		/// Releases the objects created by InitObjects plus the preference and close-notifier
		/// objects; unlike FreeEngineObjects, it leaves the fields set.
		/// </summary>
		private void FreeObjects()
		{
			FreePreferenceObject();
			FreeCloseNotifier();
			if (m_easyTuneEngineManager != null)
			{
				m_easyTuneEngineManager.Dispose();
			}
			if (m_themeManager != null)
			{
				m_themeManager.Dispose();
			}
			if (m_cultureManager != null)
			{
				m_cultureManager.Dispose();
			}
		}

		/// <summary>
		/// Builds the engine-side managers lazily, so repeated calls keep existing instances. The
		/// hardware monitor is switched to the engine source if it is not already. The group number
		/// read from the embedded switch is interpreted as a fan generation, and the matching
		/// manager is created and initialised with current sensor data. An unknown generation or
		/// any exception requests shutdown without the warning window. Flow-indicator support then
		/// decides whether fan titles reach the alert manager.
		/// </summary>
		private void InitEngineObjects(out bool pbShutdown, out bool pbPopupWarningWindow)
		{
			HardwareMonitoredDataCollection initialData = null;
			ulong nGroupNumber = 0uL;
			pbShutdown = false;
			pbPopupWarningWindow = false;
			bool bFanControlSupport4FlowIndicator = false;
			try
			{
				if (m_hardwareMonitorManager == null)
				{
					m_hardwareMonitorManager = new HardwareMonitorControlModule();
					if (m_hardwareMonitorManager.SourceType != HardwareMonitorSourceTypes.EasyTuneEngine)
					{
						m_hardwareMonitorManager.Initialize(HardwareMonitorSourceTypes.EasyTuneEngine, false);
					}
				}
				if (m_fanEmbeddedControlManager == null)
				{
					m_fanEmbeddedControlManager = new SmartFanEmbeddedControlSwitchModule();
					m_fanEmbeddedControlManager.GetGroupNumber(out nGroupNumber);
					GroupNumber = nGroupNumber;
				}
				if (m_fanSpeedIndependentManager == null)
				{
					// The group number decides which of the three manager classes is built; a
					// generation with no case in InitControlFanSpeedManagement leaves the manager
					// null.
					FanControlGenerations smartFangenerations = FanControlPlatformAnalyst.Interpret(nGroupNumber);
					InitControlFanSpeedManagement(smartFangenerations, out m_fanSpeedIndependentManager);
					if (m_fanSpeedIndependentManager == null)
					{
						pbShutdown = true;
						pbPopupWarningWindow = false;
						return;
					}
					initialData = new HardwareMonitoredDataCollection();
					if (m_hardwareMonitorManager != null)
					{
						m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialData);
					}
					m_fanSpeedIndependentManager.Initialize(initialData);
					SmartFanControlGeneration = m_fanSpeedIndependentManager.SmartFanControlGeneration;
				}
				InitVolumetricFlowIndicator(m_fanSpeedIndependentManager.SmartFanControlGeneration, out bFanControlSupport4FlowIndicator);
				// The title list is reused across calls and cleared first, so titles from an
				// earlier initialisation do not accumulate.
				if (m_fanControlTitleTable == null)
				{
					m_fanControlTitleTable = new List<string>();
				}
				if (m_fanControlTitleTable.Count > 0)
				{
					m_fanControlTitleTable.Clear();
				}
				if (bFanControlSupport4FlowIndicator)
				{
					m_fanSpeedIndependentManager.GetTitle(ref m_fanControlTitleTable);
				}
				InitControlSystemAlertManagement(bFanControlSupport4FlowIndicator, m_fanControlTitleTable);
			}
			catch (Exception e)
			{
				DebugConsole.WriteLine(e, EventLogEntryType.Error);
				pbShutdown = true;
				pbPopupWarningWindow = false;
			}
		}

		/// <summary>
		/// Maps WLCPXX, A4Axx and GNxxxx to the 3rd, 2nd and 1st generation managers; any other
		/// value, including NA, yields null.
		/// </summary>
		private void InitControlFanSpeedManagement(FanControlGenerations fanControlGeneration, out ControlFanSpeedManagementBase pControlFanSpeedManagementObject)
		{
			pControlFanSpeedManagementObject = null;
			switch (fanControlGeneration)
			{
			case FanControlGenerations.WLCPXX:
				pControlFanSpeedManagementObject = new ControlFanSpeed3rdGenerationManagement();
				break;
			case FanControlGenerations.A4Axx:
				pControlFanSpeedManagementObject = new ControlFanSpeed2ndGenerationManagement();
				break;
			case FanControlGenerations.GNxxxx:
				pControlFanSpeedManagementObject = new ControlFanSpeed1stGenerationManagement();
				break;
			}
		}

		/// <summary>
		/// Returns true at once if the alert manager already exists. Otherwise a failed first
		/// Initialize leads to profiles being created from the group number and current sensor
		/// data, and Initialize is retried once. With no hardware monitor the retry is skipped and
		/// false is returned. Changed is subscribed only after a successful Initialize.
		/// </summary>
		private bool InitControlSystemAlertManagement(bool bFanControlSupport4FlowIndicator, List<string> sourceFanControlTitleTable)
		{
			bool bOperationResult = false;
			HardwareMonitoredDataCollection initialData = null;
			if (m_systemAlertManager != null)
			{
				bOperationResult = true;
				return bOperationResult;
			}
			m_systemAlertManager = new ControlSystemAlertManagement();
			bOperationResult = m_systemAlertManager.Initialize(sourceFanControlTitleTable);
			if (!bOperationResult)
			{
				if (m_hardwareMonitorManager == null)
				{
					return bOperationResult;
				}
				initialData = new HardwareMonitoredDataCollection();
				m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialData);
				m_systemAlertManager.CreateProfiles(GroupNumber, initialData, true);
				bOperationResult = m_systemAlertManager.Initialize(sourceFanControlTitleTable);
			}
			if (!bOperationResult)
			{
				return bOperationResult;
			}
			m_systemAlertManager.Changed += SystemAlertManager_Changed;
			return bOperationResult;
		}

		/// <summary>
		/// On each alert-settings change, the app exits if alerts are disabled and no fan is in
		/// software mode; a missing fan manager counts as no software mode. The shutdown is queued
		/// on the dispatcher rather than run inside the event.
		/// </summary>
		private void SystemAlertManager_Changed(object sender, EventArgs e)
		{
			ControlSystemAlertManagement controlSystemAlertManager = null;
			bool bControlFanSpeedStatus = false;
			controlSystemAlertManager = (sender as ControlSystemAlertManagement);
			if (controlSystemAlertManager == null)
			{
				return;
			}
			bool bSystemAlertStatus = controlSystemAlertManager.IsEnableSystemAlert();
			if (m_fanSpeedIndependentManager != null)
			{
				bControlFanSpeedStatus = m_fanSpeedIndependentManager.IsAnySoftwareOperationMode();
			}
			if (!bSystemAlertStatus && !bControlFanSpeedStatus)
			{
				Application current = Application.Current;
				current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
				{
					Application.Current.Shutdown();
				});
			}
		}

		/// <summary>
		/// The fields are nulled after disposal, so the null checks in the resume handlers stop
		/// them from using released managers.
		/// </summary>
		private void FreeEngineObjects()
		{
			if (m_fanSpeedIndependentManager != null)
			{
				m_fanSpeedIndependentManager.Dispose();
				m_fanSpeedIndependentManager = null;
			}
			if (m_systemAlertManager != null)
			{
				m_systemAlertManager.Dispose();
				m_systemAlertManager = null;
			}
		}

		private void StartEngineDispatcherTimer()
		{
			DispatcherTimer startEngineServiceDispatcherTimer = new DispatcherTimer();
			startEngineServiceDispatcherTimer.Tick += StartEngineServiceDispatcherTimer_Tick;
			startEngineServiceDispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000.0);
			startEngineServiceDispatcherTimer.Start();
		}

		/// <summary>
		/// Fires once: the timer stops itself before asking the service to start, so each such
		/// timer sends at most one start request.
		/// </summary>
		private void StartEngineServiceDispatcherTimer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer dispatcherTimer = null;
			dispatcherTimer = (sender as DispatcherTimer);
			if (dispatcherTimer == null)
			{
				return;
			}
			dispatcherTimer.Stop();
			if (m_easyTuneEngineManager != null)
			{
				m_easyTuneEngineManager.Start();
			}
		}

		/// <summary>
		/// Polls the service once per tick. While fewer than 30 waits are counted, a running
		/// service leaves the timer going without counting, a start-pending service stops the
		/// timer, and any other status adds one to the count. At 30 the timer stops and a start is
		/// requested directly; for example, 30 ticks that see Stopped lead to Start on the 31st. A
		/// missing wrapper just stops the timer.
		/// </summary>
		private void StartEngineService4WaitProcedureDispatcherTimer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer dispatcherTimer = null;
			dispatcherTimer = (sender as DispatcherTimer);
			if (dispatcherTimer == null)
			{
				return;
			}
			if (m_easyTuneEngineManager == null)
			{
				dispatcherTimer.Stop();
			}
			else if (EngineServiceWaitCount < VAL_MAX_SERVICE_WAIT)
			{
				if (m_easyTuneEngineManager.Status == ServiceControllerStatus.Running)
				{
					return;
				}
				if (m_easyTuneEngineManager.Status != ServiceControllerStatus.StartPending)
				{
					EngineServiceWaitCount++;
					Console.WriteLine("EngineServiceWaitCount = {0}", EngineServiceWaitCount);
				}
				else
				{
					dispatcherTimer.Stop();
				}
			}
			else
			{
				dispatcherTimer.Stop();
				m_easyTuneEngineManager.Start();
			}
		}

		/// <summary>
		/// Called when the service reports Running. InitObjects now takes the running branch and
		/// builds the engine objects, since the wrapper already exists and is not recreated.
		/// </summary>
		private void EasyTuneEngineService_Running(object sender, EventArgs e)
		{
			bool pbShutdown = false;
			InitObjects(out pbShutdown);
			if (pbShutdown)
			{
				Application.Current.Shutdown();
			}
			else
			{
				InitDebugWindow();
			}
		}

		/// <summary>
		/// Stopping the engine service ends the application, as each start routine requires it to
		/// be running.
		/// </summary>
		private void EasyTuneEngineService_Stopped(object sender, EventArgs e)
		{
			Application.Current.Shutdown();
		}

		/// <summary>
		/// Static SystemEvents subscriptions, added only from the constructor after InitObjects did
		/// not request shutdown.
		/// </summary>
		private void InitEventObjects()
		{
			Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
			SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
			SystemEvents.SessionEnding += SystemEvents_SessionEnding;
		}

		/// <summary>
		/// When the stored hardware state for the ThermalConsole key differs, all multi-curve fan
		/// profiles and fan calibration data are deleted. The SystemAlertConfig value is then
		/// blanked under the second path returned by the key-path lookup, in the local machine
		/// hive, if that subkey exists. Any error is swallowed.
		/// </summary>
		private void InitProfiles4HardwareChanged()
		{
			string targetKeyPath = "ThermalConsole";
			string leftPath = string.Empty;
			string rightPath = string.Empty;
			RegistryKeyHandle handlerKey = null;
			try
			{
				if (HardwareAid.IsDifferentState(targetKeyPath))
				{
					SmartFanMultiCurveConfigProfileManagement.DeleteAll();
					FanCalibrateDataManagement.DeleteAll();
					RegistryNorranoKeyPath.Get(targetKeyPath, true, out leftPath, out rightPath);
					if (!string.IsNullOrEmpty(rightPath) && !string.IsNullOrWhiteSpace(rightPath))
					{
						handlerKey = new RegistryKeyHandle();
						if (handlerKey.IsSubkeyExist(RegistryHive.LocalMachine, rightPath))
						{
							handlerKey.WriteStringValue(RegistryHive.LocalMachine, rightPath, "SystemAlertConfig", string.Empty);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The icon is collapsed and uses a transparent image, as it only hosts the warning
		/// balloon. The pack URI is built from the entry assembly's name, so the image must be a
		/// resource of the executable. It returns early if an icon already exists, and errors are
		/// written to the console.
		/// </summary>
		private void InitTaskbarIconObjects()
		{
			Uri sourceUri = null;
			string assemblyName = Assembly.GetEntryAssembly().GetName()
				.Name;
			if (m_wpfTaskbarIcon != null)
			{
				return;
			}
			try
			{
				m_wpfTaskbarIcon = new TaskbarIcon();
				sourceUri = new Uri($"pack://application:,,,/{assemblyName};component/Images/empty_transparent.ico", UriKind.RelativeOrAbsolute);
				m_wpfTaskbarIcon.IconSource = BitmapFrame.Create(sourceUri);
				m_wpfTaskbarIcon.Visibility = Visibility.Collapsed;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Decides whether flow-indicator data is used and stores that choice in preferences. NA
		/// returns false and writes nothing, and GNxxxx writes false. The other generations write
		/// true only when auto detection is enabled; for example, A4Axx with auto detection off
		/// results in Enable(false) and a false output.
		/// </summary>
		private void InitVolumetricFlowIndicator(FanControlGenerations smartFanControlStatus, out bool pbFanControlSupport4FlowIndicator)
		{
			FlowIndicatorPreferences flowIndicatorPreferences = null;
			bool bFanControlSupport4FlowIndicator = false;
			pbFanControlSupport4FlowIndicator = false;
			if (smartFanControlStatus == FanControlGenerations.NA)
			{
				return;
			}
			bFanControlSupport4FlowIndicator = (smartFanControlStatus != FanControlGenerations.GNxxxx);
			flowIndicatorPreferences = new FlowIndicatorPreferences();
			if (bFanControlSupport4FlowIndicator && !flowIndicatorPreferences.IsEnableAutoDetection())
			{
				bFanControlSupport4FlowIndicator = false;
			}
			flowIndicatorPreferences.Enable(bFanControlSupport4FlowIndicator);
			pbFanControlSupport4FlowIndicator = bFanControlSupport4FlowIndicator;
		}

		/// <summary>
		/// Waits 5 seconds before redoing fan setup after resume, choosing the GNxxxx handler or
		/// the common handler by the stored generation. Each resume event creates a new timer.
		/// </summary>
		private void HandleResume4PowerMode()
		{
			Timer powerModeResumeTimer = null;
			powerModeResumeTimer = new Timer(VAL_POWER_RESUME_WAIT_TIME);
			if (SmartFanControlGeneration == FanControlGenerations.GNxxxx)
			{
				powerModeResumeTimer.Elapsed += GNXXXXPowerModeResumeTimer_Elapsed;
			}
			else
			{
				powerModeResumeTimer.Elapsed += PowerModeResumeTimer_Elapsed;
			}
			powerModeResumeTimer.Start();
		}

		/// <summary>
		/// Runs once because it stops its timer first, as System.Timers.Timer repeats by default.
		/// The 1st-generation path only resets the manager and sets it up with fresh readings,
		/// without Initialize, then restarts monitoring if software mode or alerts are active.
		/// Errors are logged as warnings.
		/// </summary>
		private void GNXXXXPowerModeResumeTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Timer powerModeResumeTimer = null;
			HardwareMonitoredDataCollection initialSensorsData = null;
			powerModeResumeTimer = (sender as Timer);
			if (powerModeResumeTimer == null)
			{
				return;
			}
			powerModeResumeTimer.Stop();
			if (m_fanSpeedIndependentManager == null)
			{
				return;
			}
			try
			{
				initialSensorsData = new HardwareMonitoredDataCollection();
				m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialSensorsData);
				m_fanSpeedIndependentManager.Reset();
				m_fanSpeedIndependentManager.Setup(initialSensorsData);
				if (m_fanSpeedIndependentManager.IsAnySoftwareOperationMode() || m_systemAlertManager.IsEnableSystemAlert())
				{
					StartHardwareMonitorTimer();
				}
			}
			catch (Exception e2)
			{
				DebugConsole.WriteLine(e2, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Works like the GNxxxx resume handler but is limited to the WLCPXX and A4Axx generations,
		/// which are re-initialised between Reset and Setup. Any other generation returns right
		/// after the timer is stopped.
		/// </summary>
		private void PowerModeResumeTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Timer powerModeResumeTimer = null;
			HardwareMonitoredDataCollection initialSensorsData = null;
			bool bIsWatercoolingSupport = false;
			powerModeResumeTimer = (sender as Timer);
			if (powerModeResumeTimer == null)
			{
				return;
			}
			powerModeResumeTimer.Stop();
			if (m_fanSpeedIndependentManager == null)
			{
				return;
			}
			switch (m_fanSpeedIndependentManager.SmartFanControlGeneration)
			{
			case FanControlGenerations.WLCPXX:
			case FanControlGenerations.A4Axx:
				bIsWatercoolingSupport = true;
				break;
			default:
				bIsWatercoolingSupport = false;
				break;
			}
			if (!bIsWatercoolingSupport)
			{
				return;
			}
			try
			{
				initialSensorsData = new HardwareMonitoredDataCollection();
				m_hardwareMonitorManager.GetCurrentMonitoredData(ref initialSensorsData);
				m_fanSpeedIndependentManager.Reset();
				m_fanSpeedIndependentManager.Initialize(initialSensorsData);
				m_fanSpeedIndependentManager.Setup(initialSensorsData);
				if (m_fanSpeedIndependentManager.IsAnySoftwareOperationMode() || m_systemAlertManager.IsEnableSystemAlert())
				{
					StartHardwareMonitorTimer();
				}
			}
			catch (Exception e2)
			{
				DebugConsole.WriteLine(e2, EventLogEntryType.Warning);
			}
		}

		/// <summary>
		/// Creates the close notifier on first use and subscribes to its status change.
		/// </summary>
		private void InitCloseNotifier()
		{
			if (m_closeNotifier == null)
			{
				m_closeNotifier = new AppCloseInfo();
			}
			m_closeNotifier.CloseStatusChanged += AppCloseInfo_CloseStatusChanged;
		}

		private void FreeCloseNotifier()
		{
			if (m_closeNotifier != null)
			{
				m_closeNotifier.CloseStatusChanged -= AppCloseInfo_CloseStatusChanged;
				m_closeNotifier.Dispose();
				m_closeNotifier.EnableCloseStatus(false);
			}
		}

		/// <summary>
		/// Any close status change is answered by setting the status back to false.
		/// </summary>
		private void AppCloseInfo_CloseStatusChanged(object sender, CloseStatusChangedEventArgs e)
		{
			if (m_closeNotifier != null)
			{
				m_closeNotifier.EnableCloseStatus(false);
			}
		}

		/// <summary>
		/// Creates the timer only once, and a later call with another interval keeps the first one;
		/// for example, a 5-second request after a 3-second timer still ticks every 3 seconds.
		/// </summary>
		private void InitHardwareMonitorTimer(TimeSpan newTimeSpan)
		{
			if (m_hardwareMonitorDispatcherTimer != null)
			{
				return;
			}
			m_hardwareMonitorDispatcherTimer = new DispatcherTimer();
			m_hardwareMonitorDispatcherTimer.Tick += HardwareMonitorDispatcherTimer_Tick;
			m_hardwareMonitorDispatcherTimer.Interval = newTimeSpan;
		}

		/// <summary>
		/// Both helpers check IsEnabled, so repeated starts or stops do nothing extra, and a timer
		/// that was never created is ignored.
		/// </summary>
		private void StartHardwareMonitorTimer()
		{
			if (m_hardwareMonitorDispatcherTimer != null && !m_hardwareMonitorDispatcherTimer.IsEnabled)
			{
				m_hardwareMonitorDispatcherTimer.Start();
			}
		}

		private void StopHardwareMonitorTimer()
		{
			if (m_hardwareMonitorDispatcherTimer != null && m_hardwareMonitorDispatcherTimer.IsEnabled)
			{
				m_hardwareMonitorDispatcherTimer.Stop();
			}
		}

		private bool CheckHardwareMonitorTimerRunning()
		{
			bool bRunningStatus = false;
			if (m_hardwareMonitorDispatcherTimer != null && m_hardwareMonitorDispatcherTimer.IsEnabled)
			{
				bRunningStatus = true;
			}
			return bRunningStatus;
		}

		/// <summary>
		/// Stops monitoring first, so no later timer tick reaches the disposed icon, then disposes
		/// the icon and clears the field.
		/// </summary>
		private void FreeSystemAlertTaskbarNotifier()
		{
			StopHardwareMonitorTimer();
			if (m_wpfTaskbarIcon != null)
			{
				m_wpfTaskbarIcon.Dispose();
				m_wpfTaskbarIcon = null;
			}
		}

		/// <summary>
		/// Main monitoring loop. Sensor readings are taken each tick, and an empty read skips the
		/// whole tick. If a fan is in software mode, the manager applies the readings and its log
		/// goes to the debug view. With alerts enabled, warnings are computed from the same
		/// readings: none closes an open balloon, while any replaces the balloon content and shows
		/// or reopens it.
		/// </summary>
		private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
		{
			HardwareMonitoredDataCollection currentSensorsData = null;
			NotifyObjectCollection notifyCollection = null;
			bool bNotFound = false;
			WarningPopupUserControl userControl = null;
			Popup closeButtonPopup = null;
			GuiAccentColors guiAccentColor = GuiAccentColors.Blue;
			int vitality = 0;
			string controlMessage = string.Empty;
			if (!(sender is DispatcherTimer))
			{
				return;
			}
			currentSensorsData = new HardwareMonitoredDataCollection();
			m_hardwareMonitorManager.GetCurrentMonitoredData(ref currentSensorsData, false, false);
			if (currentSensorsData.Count == 0)
			{
				return;
			}
			if (m_fanSpeedIndependentManager != null && m_fanSpeedIndependentManager.IsSupported && m_fanSpeedIndependentManager.IsAnySoftwareOperationMode())
			{
				m_fanSpeedIndependentManager.Setup(currentSensorsData);
				m_fanSpeedIndependentManager.GetLog(ref controlMessage);
				ShowDebugLog(controlMessage);
			}
			else if (m_fanSpeedIndependentManager != null && m_fanSpeedIndependentManager.IsSupported && m_fanSpeedIndependentManager.IsAnySoftwareOperationMode())
			{
				m_fanSpeedIndependentManager.Setup(currentSensorsData);
				m_fanSpeedIndependentManager.GetLog(ref controlMessage);
				ShowDebugLog(controlMessage);
			}
			// Alert checks only run while alerts are enabled; fan control above still runs when
			// they are not.
			if (!m_systemAlertManager.IsEnableSystemAlert())
			{
				return;
			}
			notifyCollection = new NotifyObjectCollection();
			m_systemAlertManager.GetWarning(currentSensorsData, ref notifyCollection);
			if (notifyCollection.Count <= 0)
			{
				if (m_wpfTaskbarIcon.CustomBalloon != null && m_wpfTaskbarIcon.CustomBalloon.IsOpen)
				{
					m_wpfTaskbarIcon.CloseBalloon();
				}
				return;
			}
			// The close timeout is one second longer than the scan, e.g. 3000 + 1000 = 4000 ms, so
			// while warnings continue the balloon stays open until the next tick refreshes it. It
			// is applied only when the control is created.
			vitality = Convert.ToInt32(ScanTime.TotalMilliseconds) + 1000;
			// The existing balloon's control is reused, so its close timer carries over between
			// ticks.
			closeButtonPopup = m_wpfTaskbarIcon.CustomBalloon;
			if (closeButtonPopup != null && closeButtonPopup.Child != null)
			{
				userControl = (closeButtonPopup.Child as WarningPopupUserControl);
			}
			if (userControl == null)
			{
				userControl = new WarningPopupUserControl();
				userControl.Foreground = Brushes.White;
				userControl.CloseTimeout = TimeSpan.FromMilliseconds(vitality);
				userControl.ScanInterval = ScanTime;
				bNotFound = true;
			}
			if (m_themeManager != null)
			{
				m_themeManager.GetColor(out guiAccentColor);
			}
			// The background follows the theme accent color, and any other accent falls back to
			// the blue default.
			switch (guiAccentColor)
			{
			case GuiAccentColors.Green:
				userControl.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 0, 200, 0));
				break;
			case GuiAccentColors.Orange:
				userControl.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 100, 0));
				break;
			case GuiAccentColors.Red:
				userControl.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
				break;
			default:
				userControl.Background = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 0, 110, byte.MaxValue));
				break;
			}
			// Content is replaced rather than appended, with copies of each entry, so the control
			// holds its own NotifyObject instances.
			if (userControl.NotifyContent.Count > 0)
			{
				userControl.NotifyContent.Clear();
			}
			foreach (NotifyObject item in notifyCollection)
			{
				userControl.NotifyContent.Add(new NotifyObject(item.Message, item.Title));
			}
			// A new control is shown through ShowCustomBalloon; an existing one is reopened if
			// closed and its close timer restarted.
			if (bNotFound)
			{
				m_wpfTaskbarIcon.ShowCustomBalloon(userControl, PopupAnimation.Slide, null);
				return;
			}
			if (m_wpfTaskbarIcon.CustomBalloon != null && !m_wpfTaskbarIcon.CustomBalloon.IsOpen)
			{
				m_wpfTaskbarIcon.CustomBalloon.IsOpen = true;
			}
			userControl.RestartCloseTimer();
		}

		/// <summary>
		/// Creates the preference object once and subscribes to debug-mode changes. The window is
		/// visible only in debug mode and hidden otherwise, and DebugMode gates all log output.
		/// </summary>
		public void InitDebugWindow()
		{
			if (m_preferenceManager == null)
			{
				m_preferenceManager = new AppPreferences();
				m_preferenceManager.DebugModeChanged += ThermalConsolePreferencesControl_DebugModeChanged;
			}
			if (m_preferenceManager.IsDebugMode())
			{
				DebugMode = true;
				base.Visibility = Visibility.Visible;
			}
			else
			{
				DebugMode = false;
				base.Visibility = Visibility.Hidden;
			}
		}

		private void FreePreferenceObject()
		{
			if (m_preferenceManager != null)
			{
				m_preferenceManager.Dispose();
			}
		}

		/// <summary>
		/// Appends a time-stamped line when debug mode is on. If writing fails, for example when
		/// called from a thread that does not own the text box, the same text is appended again
		/// through the application dispatcher.
		/// </summary>
		private void ShowDebugLog(string debugText)
		{
			string dispTxt = string.Empty;
			bool autoScroll = false;
			if (!DebugMode)
			{
				return;
			}
			if (_logTextBox.Text.Length > 0)
			{
				dispTxt = $"{DateTime.Now:HH:mm:ss} {debugText}\r\n";
			}
			else
			{
				dispTxt = $"{DateTime.Now:HH:mm:ss} {debugText}\r\n";
			}
			try
			{
				_logTextBox.AppendText(dispTxt);
				// IsChecked is nullable, so reading Value requires the checkbox not to be in the
				// indeterminate state.
				autoScroll = _logAutoScrollCheckBox.IsChecked.Value;
				if (autoScroll)
				{
					_logTextBox.ScrollToEnd();
				}
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
				Application current = Application.Current;
				current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
				{
					try
					{
						_logTextBox.AppendText(dispTxt);
						autoScroll = _logAutoScrollCheckBox.IsChecked.Value;
						if (autoScroll)
						{
							_logTextBox.ScrollToEnd();
						}
					}
					catch (Exception e)
					{
						DebugConsole.WriteLine(e.ToString(), EventLogEntryType.Error);
					}
				});
			}
		}

		/// <summary>
		/// Same behaviour as ShowDebugLog, but it writes to the error log box and uses its own
		/// auto-scroll checkbox.
		/// </summary>
		private void ShowDebugErrorLog(string debugText)
		{
			string dispTxt = string.Empty;
			bool autoScroll = false;
			if (!DebugMode)
			{
				return;
			}
			if (_errorLogTextBox.Text.Length > 0)
			{
				dispTxt = $"{DateTime.Now:HH:mm:ss} {debugText}\r\n";
			}
			else
			{
				dispTxt = $"{DateTime.Now:HH:mm:ss} {debugText}\r\n";
			}
			try
			{
				_errorLogTextBox.AppendText(dispTxt);
				autoScroll = _errorLogAutoScrollCheckBox.IsChecked.Value;
				if (autoScroll)
				{
					_errorLogTextBox.ScrollToEnd();
				}
			}
			catch (Exception ex)
			{
				DebugConsole.WriteLine(ex, EventLogEntryType.Warning);
				Application current = Application.Current;
				current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
				{
					try
					{
						_errorLogTextBox.AppendText(dispTxt);
						autoScroll = _errorLogAutoScrollCheckBox.IsChecked.Value;
						if (autoScroll)
						{
							_errorLogTextBox.ScrollToEnd();
						}
					}
					catch (Exception e)
					{
						DebugConsole.WriteLine(e.ToString(), EventLogEntryType.Error);
					}
				});
			}
		}

		/// <summary>
		/// Preference events are marshalled to the dispatcher before the window is touched. Turning
		/// debug mode off hides the window and clears the normal log box, while the error log keeps
		/// its text.
		/// </summary>
		private void ThermalConsolePreferencesControl_DebugModeChanged(object sender, EventArgs e)
		{
			Application current = Application.Current;
			current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
			{
				if (m_preferenceManager.IsDebugMode())
				{
					base.Visibility = Visibility.Visible;
					DebugMode = true;
				}
				else
				{
					base.Visibility = Visibility.Hidden;
					_logTextBox.Text = string.Empty;
					DebugMode = false;
				}
			});
		}

		/// <summary>
		/// Created only once; the MultiLanguageChanged handler reloads resources later. At start-up
		/// resources are loaded only when the language differs from "eng", compared
		/// case-insensitively, so English keeps the text the window starts with. Exceptions are
		/// ignored.
		/// </summary>
		private void InitLanguageResource()
		{
			string defaultLanguage = string.Empty;
			if (m_cultureManager != null)
			{
				return;
			}
			try
			{
				m_cultureManager = new MultiLanguagePath();
				m_cultureManager.MultiLanguageChanged += HandleMultiLanguageChanged;
				m_cultureManager.GetLanguage(out defaultLanguage);
				if (string.Compare(defaultLanguage, "eng", ignoreCase: true, System.Globalization.CultureInfo.InvariantCulture) != 0)
				{
					LoadLanguageResource();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Loads text for the current language into the window's "languageXmlDataProvider" resource
		/// from the language file.
		/// </summary>
		private void LoadLanguageResource()
		{
			MultiLanguageResource exampleLanguageResource = new MultiLanguageResource(this, "languageXmlDataProvider", STR_LANGUAGE_FILE_NAME);
			string defaultLanguage = null;
			m_cultureManager.GetLanguage(out defaultLanguage);
			exampleLanguageResource.LoadResource(defaultLanguage, true);
		}

		/// <summary>
		/// Queues the reload on the dispatcher, so it runs there whatever thread raises the event.
		/// </summary>
		private void HandleMultiLanguageChanged(object sender, MultiLanguageChangedEventArgs e)
		{
			try
			{
				Application current = Application.Current;
				current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
				{
					LoadLanguageResource();
				});
			}
			catch (Exception e2)
			{
				DebugConsole.WriteLine(e2, EventLogEntryType.Error);
			}
		}

		/// <summary>
		/// Looks up a message by node name through a fresh resource object. A null, empty or
		/// whitespace name, or any lookup error, yields an empty string.
		/// </summary>
		private void RetrieveText4MultiLanguage(MessageType messageType, string textNodeName, out string pDisplayText)
		{
			if (string.IsNullOrEmpty(textNodeName) || string.IsNullOrWhiteSpace(textNodeName))
			{
				pDisplayText = string.Empty;
				return;
			}
			pDisplayText = string.Empty;
			try
			{
				MultiLanguageResource exampleLanguageResource = new MultiLanguageResource(this, "languageXmlDataProvider", STR_LANGUAGE_FILE_NAME);
				exampleLanguageResource.GetString(messageType, textNodeName, out pDisplayText);
			}
			catch
			{
				pDisplayText = string.Empty;
			}
		}
	}
}
