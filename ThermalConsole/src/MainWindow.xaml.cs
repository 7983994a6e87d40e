/*
 * Starts the program and runs its main window. The constructor queues a check on the engine
 * service, and only once that service runs does StartProgram set up skin, language, units, the
 * hardware monitor and the board's fan-controller generation. That generation decides which
 * feature buttons are enabled and which Smart Fan Auto page is built; pages are made on first
 * request, kept in m_featurePages and shown again later. Flyouts opened from the Smart Fan
 * Advanced page report back through events that update that page while it is shown. Change events
 * from skin, language and units are posted to the dispatcher, and the managers are disposed when
 * the dispatcher shuts down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Threading;

using MahApps.Metro;
using MahApps.Metro.Controls;

using Norrano.Diagnostics;
using Norrano.Engine;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.Engine.Utilities;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Globalization;
using Norrano.Globalization.Temperature;
using Norrano.MultiLanguage;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
using Norrano.SIV.Profile.HardwareMonitor.SystemAlert;
using Norrano.SkinColor;

using ThermalConsole.Languages;
using ThermalConsole.UserControls.HardwareMonitor;
using ThermalConsole.Utilities.Fan;

namespace ThermalConsole
{
    /// <summary>
    /// The main window: the feature menu over one feature page at a time, one flyout at a time, and with
    /// -hardwaremonitor the compact hardware-monitor window in its place.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Pages made so far, keyed by feature; a page is built once and reused on later menu
        /// clicks, so its state survives switching away.
        /// </summary>
        private readonly Dictionary<AppFeatures, FrameworkElement> m_featurePages = new Dictionary<AppFeatures, FrameworkElement>();

        /// <summary>
        /// Created first in StartEngineService; its Stopped event ends the program, and its Running
        /// event starts the deferred StartProgram.
        /// </summary>
        private EasyTuneEngineServiceAsynchronizeManagement m_easyTuneEngineManager;
        private HardwareMonitorControlModule m_hardwareMonitorManager;
        private FanTachometerTitleManagement m_fanTachometerTitleManager;
        private MeasurementSystemManagement m_measurementSystemManager;
        private GuiSkinInfo m_skinInfo;
        private MultiLanguagePath m_languagePath;

        /// <summary>
        /// Read once in the constructor; it decides both that this window starts hidden and that
        /// StartProgram opens the compact monitor window.
        /// </summary>
        private bool m_showHardwareMonitor;
        /// <summary>
        /// Read from the embedded control switch module in StartProgram; zero leaves
        /// m_fanControlGeneration at GenerationNone, which turns off both Smart Fan features.
        /// </summary>
        private ulong m_groupNumber;
        private FanControlGenerations m_fanControlGeneration = FanControlGenerations.GenerationNone;
        /// <summary>
        /// Overwritten by the skin info at the start of StartProgram, before the menu, the
        /// preferences flyout and the monitor window read it.
        /// </summary>
        private MotherboardProductTypes m_motherboardProductType = MotherboardProductTypes.Standard;

        public MainWindow()
        {
            InitializeComponent();

            // With -hardwaremonitor the compact window is shown instead; set before StartupUri shows this window.
            m_showHardwareMonitor = CommandLineOptions.IsShowHardwareMonitor();
            if (m_showHardwareMonitor)
            {
                Visibility = Visibility.Hidden;
            }

            // Hooked before any manager exists; the null checks in the handler cover a shutdown
            // that comes before StartProgram has run.
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            // Queued, so the service check runs after the constructor returns, and its message
            // boxes and any shutdown happen outside construction.
            Dispatcher.BeginInvoke(new Action(StartEngineService));
        }

        #region Start

        /// <summary>
        /// The engine service owns the hardware: without it the program closes; while it is starting the program
        /// waits for it (EasyTuneEngineService_Running).
        /// </summary>
        private void StartEngineService()
        {
            string title;
            string message;

            m_easyTuneEngineManager = new EasyTuneEngineServiceAsynchronizeManagement();
            // Without the service there is nothing to control: a message, then shutdown, with no
            // event hooked.
            if (!m_easyTuneEngineManager.IsInstall())
            {
                SmartFanText.GetEngineNotInstalledString(this, out title, out message);
                MessageBox.Show(message, title);
                Application.Current.Shutdown();
                return;
            }

            // Hooked on both remaining paths, so the program closes whenever the service stops
            // later on.
            m_easyTuneEngineManager.Stopped += EasyTuneEngineService_Stopped;
            // Already running: start at once. Otherwise the message below is shown modally, Start
            // is requested, and StartProgram runs only from the Running event.
            if (m_easyTuneEngineManager.Status == ServiceControllerStatus.Running)
            {
                StartProgram();
                return;
            }

            SmartFanText.GetEngineServiceStartingString(this, out title, out message);
            MessageBox.Show(message, title);
            // Subscribed before Start is called, so a quick change to running cannot go unseen.
            m_easyTuneEngineManager.Running += EasyTuneEngineService_Running;
            m_easyTuneEngineManager.Start();
        }

        private void StartProgram()
        {
            // Skin first: the board type it reports is used further down by the menu, the
            // preferences flyout and the monitor window.
            m_skinInfo = new GuiSkinInfo();
            m_skinInfo.GetMotherboardType(out m_motherboardProductType);
            // Posting to the dispatcher runs each reapply on the window's thread, where WPF
            // objects and application resources may be changed.
            m_skinInfo.GuiAccentColorChanged += (sender, e) => Dispatcher.BeginInvoke(new Action(ApplySkin));
            m_skinInfo.GuiAppThemeChanged += (sender, e) => Dispatcher.BeginInvoke(new Action(ApplySkin));
            ApplySkin();

            m_languagePath = new MultiLanguagePath();
            m_languagePath.MultiLanguageChanged += (sender, e) => Dispatcher.BeginInvoke(new Action(LoadLanguageResource));
            LoadLanguageResource();

            // Created before InitMainMenuPanel shows the first page, so that page already gets the
            // chosen unit.
            m_measurementSystemManager = new MeasurementSystemManagement();
            m_measurementSystemManager.TemperatureUnitChanged += (sender, e) => Dispatcher.BeginInvoke(new Action(ApplyTemperatureUnit));

            m_hardwareMonitorManager = new HardwareMonitorControlModule();
            // Initialized before InitProfiles4HardwareChanged, which takes the present readings
            // from it.
            m_hardwareMonitorManager.Initialize(HardwareMonitorSourceTypes.HKLMHTMLFILE, false);
            // The group number feeds both the alert defaults and the generation below, so it must
            // be read before either.
            new SmartFanEmbeddedControlSwitchModule().GetGroupNumber(out m_groupNumber);

            InitProfiles4HardwareChanged();

            m_fanTachometerTitleManager = new FanTachometerTitleManagement();
            // A zero group number skips the interpretation and leaves GenerationNone.
            if (m_groupNumber != 0)
            {
                m_fanControlGeneration = FanControlPlatformAnalyst.Interpret(m_groupNumber);
            }

            // Needs the generation and board type set above.
            InitMainMenuPanel();
            preferencesFlyout.MotherboardProductType = m_motherboardProductType;

            // The window stays hidden from the constructor; the compact window opens only after
            // every manager it is given exists.
            if (m_showHardwareMonitor)
            {
                ShowHardwareMonitorWindow();
            }
        }

        /// <summary>
        /// On another board than the one seen last, the fan profiles, the fans' calibration and the alert
        /// configuration go back to their defaults (from the board's group number and present readings).
        /// </summary>
        private void InitProfiles4HardwareChanged()
        {
            string title;
            string message;
            int errorCode = 0;
            List<SystemAlertDataConfig> frequencies = null, voltages = null, fans = null, temperatures = null, powers = null, sounds = null;
            HardwareMonitoredDataCollection currentDatas = new HardwareMonitoredDataCollection();

            try
            {
                // Same board as last time: nothing is reset and no message is shown.
                if (!HardwareAid.IsDifferentState(SmartFanText.REG_PROJECT_NAME))
                {
                    return;
                }

                // Stored profiles and calibration go first, then the alert defaults are rebuilt.
                // An exception anywhere stops the remaining steps and skips the message.
                SmartFanConfigProfileManagement.DeleteAll();
                SmartFanMultiCurveConfigProfileManagement.DeleteAll();
                SmartFanDataPointConfigProfileManagement.DeleteAll();
                FanCalibrateDataManagement.DeleteAll();

                using (SystemAlertDataConfigSimpleStream systemAlertDataConfigManager = new SystemAlertDataConfigSimpleStream())
                {
                    // The alert defaults are built from the readings taken at this moment,
                    // together with the board's group number.
                    m_hardwareMonitorManager.GetCurrentMonitoredData(ref currentDatas);
                    systemAlertDataConfigManager.CreateNew(m_groupNumber, currentDatas, ref errorCode, ref frequencies, ref voltages, ref fans, ref temperatures, ref powers, ref sounds);
                }

                SmartFanText.GetMotherboardModelDifferentString(this, out title, out message);
                MessageBox.Show(message, title);
            }
            catch (Exception ex)
            {
                // Errors are only logged; start-up goes on with whatever was reset before the
                // failure.
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Every feature the board has gets its button: the system information, alert and recorder pages work on
        /// any board, Smart Fan Auto needs a fan controller, Smart Fan Advanced a third-generation one.
        /// </summary>
        private void InitMainMenuPanel()
        {
            // Flags are combined by OR. For example, a third-generation controller yields all five
            // features, a second-generation one every feature but Smart Fan Advanced, and no
            // controller only these three.
            AppFeatures boardFeatures = AppFeatures.SystemInformation | AppFeatures.SystemAlert | AppFeatures.HardwareMonitorRecorder;

            if (m_fanControlGeneration != FanControlGenerations.GenerationNone)
            {
                boardFeatures |= AppFeatures.SmartFanAuto;
            }
            if (m_fanControlGeneration == FanControlGenerations.GenerationSmartFan3)
            {
                boardFeatures |= AppFeatures.SmartFanAdvanced;
            }

            mainMenuPanel.MotherboardProductType = m_motherboardProductType;
            // Menu version 6 only for the third generation; every other generation, GenerationNone
            // included, gets version 5.
            mainMenuPanel.SmartFanVersion = (m_fanControlGeneration == FanControlGenerations.GenerationSmartFan3) ? SmartFanUIVersion.Version6 : SmartFanUIVersion.Version5;
            // Each button is set on or off explicitly, so a feature the board lacks is switched
            // off rather than left at the panel's default.
            foreach (AppFeatures feature in new[] { AppFeatures.SystemInformation, AppFeatures.SmartFanAuto, AppFeatures.SmartFanAdvanced,
                                                    AppFeatures.SystemAlert, AppFeatures.HardwareMonitorRecorder })
            {
                mainMenuPanel.EnableAppFeatureButton(feature, boardFeatures.HasFlag(feature));
            }

            // System information is both selected in the menu and shown, so the menu and the
            // content agree from the start.
            mainMenuPanel.AppFeatureSelection = AppFeatures.SystemInformation;
            ShowAppFeature(AppFeatures.SystemInformation);
        }

        #endregion

        #region Feature pages

        /// <summary>
        /// Puts the feature's page in the content area; each page is made when first asked for and kept, its timers
        /// following its Loaded and Unloaded.
        /// </summary>
        private void ShowAppFeature(AppFeatures feature)
        {
            FrameworkElement page;

            // A first visit builds the page; a feature that CreateAppFeaturePage has no page for
            // stores null, and the content area is left empty.
            if (!m_featurePages.TryGetValue(feature, out page))
            {
                page = CreateAppFeaturePage(feature);
                m_featurePages[feature] = page;
            }

            appFeatureContentControl.Content = page;
            // Reapplied on every show, since the unit may have changed while this page was off
            // screen.
            ApplyTemperatureUnit();
        }

        private FrameworkElement CreateAppFeaturePage(AppFeatures feature)
        {
            switch (feature)
            {
                case AppFeatures.SystemInformation:
                    return new Features.SystemInfoUserControl { GroupNumber = m_groupNumber };
                case AppFeatures.SmartFanAuto:
                    return CreateSmartFanAutoPage();
                case AppFeatures.SmartFanAdvanced:
                    Features.SmartFanAdvanced3rdGenerationUserControl advancedPage = new Features.SmartFanAdvanced3rdGenerationUserControl(null, m_hardwareMonitorManager, m_fanTachometerTitleManager);
                    // These two handlers fill and open the matching flyout for the fan header
                    // whose button was clicked.
                    advancedPage.FanPositionButtonClicked += AdvancedPage_FanPositionButtonClicked;
                    advancedPage.FanAndTemperatureInputPositionButtonClicked += AdvancedPage_FanAndTemperatureInputPositionButtonClicked;
                    return advancedPage;
                case AppFeatures.SystemAlert:
                    Features.SystemAlertUserControl systemAlertPage = new Features.SystemAlertUserControl(m_hardwareMonitorManager, m_fanTachometerTitleManager);
                    // Opens the mail settings flyout, which is not among the AppFlyoutFeatures
                    // cases.
                    systemAlertPage.MailConfigurationButtonClicked += SystemAlertPage_MailConfigurationButtonClicked;
                    return systemAlertPage;
                case AppFeatures.HardwareMonitorRecorder:
                    return new HardwareMonitorHistoryRecordUserControl(m_hardwareMonitorManager);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Smart Fan Auto has one page per generation of the board's fan controller.
        /// </summary>
        private FrameworkElement CreateSmartFanAutoPage()
        {
            // GenerationNone and any other value give no page; the menu button is disabled then,
            // so this is not asked for.
            switch (m_fanControlGeneration)
            {
                case FanControlGenerations.GenerationGNXXX:
                    return new Features.SmartFanGNXXXXUserControl();
                case FanControlGenerations.GenerationSmartFan2:
                    return new Features.SmartFanUserControl();
                case FanControlGenerations.GenerationSmartFan3:
                    Features.SmartFan3rdGenerationUserControl smartFanPage = new Features.SmartFan3rdGenerationUserControl();
                    smartFanPage.Changed += SmartFanAutoPage_Changed;
                    return smartFanPage;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A level set on Smart Fan Auto rewrote the fan profiles: the Smart Fan Advanced page reads them again when shown.
        /// </summary>
        private void SmartFanAutoPage_Changed(object sender, RoutedEventArgs e)
        {
            FrameworkElement page;

            // Page stays null when the advanced page was never built, and then nothing is flagged.
            m_featurePages.TryGetValue(AppFeatures.SmartFanAdvanced, out page);
            Features.SmartFanAdvanced3rdGenerationUserControl advancedPage = page as Features.SmartFanAdvanced3rdGenerationUserControl;
            if (advancedPage != null)
            {
                advancedPage.ProfilesHaveChanged = true;
            }
        }

        /// <summary>
        /// The page shown takes the temperature unit chosen in the preferences, when it has one (TemperatureUnit; the
        /// recorder's is its Celsius flag).
        /// </summary>
        private void ApplyTemperatureUnit()
        {
            FrameworkElement page = appFeatureContentControl.Content as FrameworkElement;
            HardwareMonitorHistoryRecordUserControl recorder = page as HardwareMonitorHistoryRecordUserControl;
            DependencyPropertyDescriptor temperatureUnit = null;

            if (page == null || m_measurementSystemManager == null)
            {
                return;
            }

            // Looked up by name on the page's own type, so any page declaring a TemperatureUnit
            // dependency property gets the unit without a shared interface. A page without one
            // gets null and is skipped.
            temperatureUnit = DependencyPropertyDescriptor.FromName("TemperatureUnit", page.GetType(), page.GetType());
            if (temperatureUnit != null)
            {
                temperatureUnit.SetValue(page, m_measurementSystemManager.IsCelsiusTemperatureUnit() ? TemperatureUnits.Celsius : TemperatureUnits.Fahrenheit);
            }
            // The recorder takes the same setting as a Celsius flag, in addition to any
            // TemperatureUnit it may declare.
            if (recorder != null)
            {
                recorder.CelsiusDegreeSelected = m_measurementSystemManager.IsCelsiusTemperatureUnit();
            }
        }

        #endregion

        #region Flyouts

        /// <summary>
        /// Opens one flyout and closes the others.
        /// </summary>
        private void OpenFlyout(Flyout targetFlyout)
        {
            // The others are closed first, so at most one flyout is open; a null target just
            // closes them all.
            foreach (object item in appFlyoutsControl.Items)
            {
                Flyout flyout = item as Flyout;
                if (flyout != null && flyout != targetFlyout)
                {
                    flyout.IsOpen = false;
                }
            }

            if (targetFlyout != null)
            {
                targetFlyout.IsOpen = true;
            }
        }

        /// <summary>
        /// A flyout feature without a case here is ignored.
        /// </summary>
        private void OpenFlyout(AppFlyoutFeatures flyoutFeature)
        {
            switch (flyoutFeature)
            {
                case AppFlyoutFeatures.Preferences:
                    OpenFlyout(preferencesFlyout);
                    break;
                case AppFlyoutFeatures.FanPosition:
                    OpenFlyout(fanPositionFlyout);
                    break;
                case AppFlyoutFeatures.FanAndTemperaturePosition:
                    OpenFlyout(fanAndTemperaturePositionFlyout);
                    break;
            }
        }

        private void AdvancedPage_FanPositionButtonClicked(object sender, FanPositionEventArgs e)
        {
            // Initialized before opening, so the flyout shows this fan's data when it appears.
            fanPositionFlyout.Initialize(e);
            OpenFlyout(AppFlyoutFeatures.FanPosition);
        }

        private void AdvancedPage_FanAndTemperatureInputPositionButtonClicked(object sender, FanAndTemperatureInputPositionEventArgs e)
        {
            fanAndTemperaturePositionFlyout.Initialize(e);
            OpenFlyout(AppFlyoutFeatures.FanAndTemperaturePosition);
        }

        /// <summary>
        /// The Smart Fan Advanced page shows the fan header's new place, when the header is still the one shown.
        /// </summary>
        private void fanPositionFlyout_FanPositionChanged(object sender, FanPositionEventArgs e)
        {
            // The flyout has already stored the new position; the page is updated only if it is
            // still shown and on the same fan header.
            Features.SmartFanAdvanced3rdGenerationUserControl advancedPage = appFeatureContentControl.Content as Features.SmartFanAdvanced3rdGenerationUserControl;

            if (advancedPage != null && advancedPage.FanControlIndex == e.ControlIndex)
            {
                advancedPage.FanPosition = e.Position;
            }
        }

        /// <summary>
        /// The Smart Fan Advanced page takes the header's new temperature source (it stores it and redraws).
        /// </summary>
        private void fanAndTemperaturePositionFlyout_TemperatureInputPositionChanged(object sender, TemperatureInputPositionEventArgs e)
        {
            Features.SmartFanAdvanced3rdGenerationUserControl advancedPage = appFeatureContentControl.Content as Features.SmartFanAdvanced3rdGenerationUserControl;

            // Same check as for the fan position; a change for another header, or while another
            // page is shown, does not reach the page here.
            if (advancedPage != null && advancedPage.FanControlIndex == e.ControlIndex)
            {
                advancedPage.TemperatureInputSelection = e.Position;
            }
        }

        #endregion

        #region Skin and language

        /// <summary>
        /// The skin's accent and base theme become the program's MahApps style, and the menu takes the accent.
        /// </summary>
        private void ApplySkin()
        {
            GuiAccentColors accentColor;
            AppThemeTypes appTheme;

            try
            {
                m_skinInfo.GetColor(out accentColor);
                m_skinInfo.GetAppTheme(out appTheme);

                // Names from the skin are matched to MahApps accents and themes by their enum
                // text; a name with no match falls back to Blue or BaseDark.
                ThemeManager.ChangeAppStyle(Application.Current,
                                            ThemeManager.GetAccent(accentColor.ToString()) ?? ThemeManager.GetAccent("Blue"),
                                            ThemeManager.GetAppTheme(appTheme.ToString()) ?? ThemeManager.GetAppTheme("BaseDark"));
                mainMenuPanel.AccentColor = accentColor;
            }
            catch (Exception ex)
            {
                // On failure the error is logged, and the previous style and menu accent stay.
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        private void LoadLanguageResource()
        {
            string language;

            try
            {
                m_languagePath.GetLanguage(out language);
                // Loads this window's text resources for the language read above; on failure the
                // error is logged and the current strings stay.
                new MultiLanguageResource(this, SmartFanText.STR_LANGUAGE_PROVIDER, SmartFanText.STR_LANGUAGE_FILE_NAME).LoadResource(language, true);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        #endregion

        #region Hardware monitor window

        /// <summary>
        /// The compact window stands in for this one: closing it ends the program, its Back button shows this window.
        /// </summary>
        private void ShowHardwareMonitorWindow()
        {
            HardwareMonitorWindow hardwareMonitorWindow = new HardwareMonitorWindow(m_hardwareMonitorManager, m_fanTachometerTitleManager, m_motherboardProductType);

            // CloseMainWindow decides: true ends the program, false brings this hidden window into
            // view and to the front.
            hardwareMonitorWindow.Closed += (sender, e) =>
            {
                if (hardwareMonitorWindow.CloseMainWindow)
                {
                    Application.Current.Shutdown();
                    return;
                }

                Show();
                Activate();
            };
            hardwareMonitorWindow.Show();
        }

        #endregion

        #region Event handlers

        private void EasyTuneEngineService_Running(object sender, EventArgs e)
        {
            // Posted to the dispatcher, so StartProgram runs on the window's thread.
            Dispatcher.BeginInvoke(new Action(StartProgram));
        }

        private void EasyTuneEngineService_Stopped(object sender, EventArgs e)
        {
            // Any later stop of the service ends the program after a message, whichever page or
            // window is open.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                string title;
                string message;

                SmartFanText.GetEngineServiceStopedString(this, out title, out message);
                MessageBox.Show(message, title);
                Application.Current.Shutdown();
            }));
        }

        private void mainMenuPanel_AppFeatureClick(object sender, RoutedEventArgs e)
        {
            // The menu's current selection names the page to show.
            ShowAppFeature(mainMenuPanel.AppFeatureSelection);
        }

        private void preferencesButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFlyout(AppFlyoutFeatures.Preferences);
        }

        private void SystemAlertPage_MailConfigurationButtonClicked(object sender, EventArgs e)
        {
            OpenFlyout(smtpConfigFlyout);
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // Managers are still null if shutdown came before StartProgram, for example when the
            // service is missing; hence the check.
            foreach (IDisposable disposable in new IDisposable[] { m_easyTuneEngineManager, m_hardwareMonitorManager, m_measurementSystemManager, m_skinInfo, m_languagePath })
            {
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        #endregion
    }
}
