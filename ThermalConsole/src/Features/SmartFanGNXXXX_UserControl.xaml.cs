/*
 * Lets the user pick one of four fan levels and applies the matching per-fan configuration to the
 * fan hardware. The constructor prepares the fan control module, the level profile store and the
 * per-fan profile store; if the hardware is not supported or setup throws, the whole control is
 * disabled. On load, the stored level is read and its button checked. A level click writes the new
 * level, then reads and applies each fan's stored configuration on a background worker while a
 * busy dialog is shown. When dispatcher shutdown starts, whichever of the three objects exist are
 * disposed.
 */
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.IO;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using ThermalConsole.Utilities;
using Norrano.Resources.EasyTune;
using Norrano.SIV.Profile.Preferences;
using Norrano.MetroControls;
using ThermalConsole.Languages;

namespace ThermalConsole.Features
{
    /// <summary>
    /// SmartFanGNXXXX_UserControl.xaml 的互動邏輯
    /// </summary>
    public partial class SmartFanGNXXXXUserControl : UserControl
    {
        /// <summary>
        /// Joined as name and extension into "FanCalibrate.xml", which IsCalibrateProfileExist
        /// looks for in the working directory.
        /// </summary>
        const string STR_CALIBRATE_FILE_NAME = "FanCalibrate";
        const string STR_FILE_ATTRIBUTE = "xml";
        const int VAL_WAIT_TIME = 3000;

        /// <summary>
        /// Passing null makes InitObjects create its own FanControlModule.
        /// </summary>
        public SmartFanGNXXXXUserControl()
            : this(null)
        {
        }

        public SmartFanGNXXXXUserControl(FanControlModule oFanControlManager)
        {
            this.InitializeComponent();
            // Defaults are set before InitObjects, so a failed setup leaves HasLoaded false and
            // FanLevel NONE.
            this.HasLoaded = false;
            this.FanLevel = SmartFanLevels.NONE;

            // On unsupported hardware or a failed setup, the whole control is disabled and no
            // Loaded handler is attached; the shutdown handler is still attached.
            if (this.InitObjects(oFanControlManager) == false)
            {
                this.IsEnabled = false;
                Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
                return;
            }

            this.InitEventHandlers();
        }

        #region Privavte Variable

        /// <summary>
        /// Hardware access: gives IsSupported and FanControlCount, applies configurations through
        /// SetProtectValue, and is disposed at shutdown even when it was supplied by the caller.
        /// </summary>
        private FanControlModule m_fanControlManager = null;
        /// <summary>
        /// Stores the selected level; Read supplies it on load and Write replaces it on each level
        /// change.
        /// </summary>
        private SmartFanConfigProfileCreator m_smartFanConfigProfileCreator = null;
        /// <summary>
        /// Holds one stored SmartFanConfig per fan, read by index from 0 to FanControlCount - 1.
        /// </summary>
        private SmartFanConfigProfileManagement m_fanConfigProfileManager = null;
        /// <summary>
        /// Created lazily on the first Loaded pass, so a level change before then runs without a
        /// busy dialog.
        /// </summary>
        private AsyncProgressDialogManager m_busyProgressDialogManager = null;

        #endregion

        #region Properies
        /// <summary>
        /// Set on the first Loaded event only; later Loaded events take the synchronous branch.
        /// </summary>
        public bool HasLoaded { get; protected set; }
        /// <summary>
        /// The level whose button is checked; it changes as soon as a click is handled and is put
        /// back only if the background work fails.
        /// </summary>
        public SmartFanLevels FanLevel { get; private set; }
        #endregion 

        #region Private Methods

        /// <summary>
        /// Objects that already exist are kept, while a non-null argument replaces the current
        /// manager. The two profile objects are built only when the hardware is supported, and any
        /// exception yields false.
        /// </summary>
        private bool InitObjects(FanControlModule oFanControlManager)
        {
            bool bResult = false;

            try
            {
                if (oFanControlManager != null)
                    this.m_fanControlManager = oFanControlManager;
                else if (this.m_fanControlManager == null)
                    this.m_fanControlManager = new FanControlModule();

                if (this.m_fanControlManager.IsSupported)
                {
                    if (this.m_smartFanConfigProfileCreator == null)
                        this.m_smartFanConfigProfileCreator = new SmartFanConfigProfileCreator(this.m_fanControlManager);

                    // A missing level profile is created here, before any Read or Write reaches
                    // it.
                    if (this.m_smartFanConfigProfileCreator.IsExist() == false)
                        this.m_smartFanConfigProfileCreator.CreateNew();

                    if (this.m_fanConfigProfileManager == null)
                    {
                        this.m_fanConfigProfileManager = new SmartFanConfigProfileManagement(this.m_fanControlManager.FanControlCount);
                    }
                }

                bResult = this.m_fanControlManager.IsSupported;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Called only after InitObjects succeeds, so the Loaded handler always finds the profile
        /// objects set.
        /// </summary>
        private void InitEventHandlers()
        {
            this.Loaded += new RoutedEventHandler(SmartFanUserControl_Loaded);
            Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
        }

        /// <summary>
        /// Buttons stay disabled while the stored level is read; if Read throws they remain
        /// disabled, because both callers catch and disable them again.
        /// </summary>
        private void InitFanWizardButton()
        {
            SmartFanLevels fanLevel = SmartFanLevels.NONE;
            
            EnableFanWizardButton(false);

            this.m_smartFanConfigProfileCreator.Read(out fanLevel);

            EnableFanWizardButton(true);
            SelectFanWizardButton(fanLevel);
        }

        private void EnableFanWizardButton(bool bEnable)
        {
            _btnFanLevelSilent.IsEnabled = bEnable;
            _btnFanLevelStandard.IsEnabled = bEnable;
            _btnFanLevelPerformance.IsEnabled = bEnable;
            _btnFanLevelTurbo.IsEnabled = bEnable;
        }

        /// <summary>
        /// Toggles a single level's button; NONE or any unlisted value changes nothing.
        /// </summary>
        private void EnableFanWizardButton(SmartFanLevels level, bool bEnable)
        {
            switch (level)
            {
                case SmartFanLevels.Standard:
                    _btnFanLevelStandard.IsEnabled = bEnable;
                    break;

                case SmartFanLevels.Silent:
                    _btnFanLevelSilent.IsEnabled = bEnable;
                    break;

                case SmartFanLevels.Performance:
                    _btnFanLevelPerformance.IsEnabled = bEnable;
                    break;

                case SmartFanLevels.Turbo:
                    _btnFanLevelTurbo.IsEnabled = bEnable;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Makes the four buttons behave as a radio group: exactly one is checked for a known
        /// level, none for NONE or any other value. It also records FanLevel.
        /// </summary>
        private void SelectFanWizardButton(SmartFanLevels fanLevel)
        {
            this.FanLevel = fanLevel;

            switch (fanLevel)
            {
                case SmartFanLevels.Standard:
                    _btnFanLevelSilent.IsChecked = false;
                    _btnFanLevelStandard.IsChecked = true;
                    _btnFanLevelPerformance.IsChecked = false;
                    _btnFanLevelTurbo.IsChecked = false;
                    break;

                case SmartFanLevels.Silent:
                    _btnFanLevelSilent.IsChecked = true;
                    _btnFanLevelStandard.IsChecked = false;
                    _btnFanLevelPerformance.IsChecked = false;
                    _btnFanLevelTurbo.IsChecked = false;
                    break;

                case SmartFanLevels.Performance:
                    _btnFanLevelSilent.IsChecked = false;
                    _btnFanLevelStandard.IsChecked = false;
                    _btnFanLevelPerformance.IsChecked = true;
                    _btnFanLevelTurbo.IsChecked = false;
                    break;

                case SmartFanLevels.Turbo:
                    _btnFanLevelSilent.IsChecked = false;
                    _btnFanLevelStandard.IsChecked = false;
                    _btnFanLevelPerformance.IsChecked = false;
                    _btnFanLevelTurbo.IsChecked = true;
                    break;

                case SmartFanLevels.NONE:
                default:
                    _btnFanLevelSilent.IsChecked = false;
                    _btnFanLevelStandard.IsChecked = false;
                    _btnFanLevelPerformance.IsChecked = false;
                    _btnFanLevelTurbo.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// A click on the level that is already active only restores the check marks, since the
        /// click itself may have toggled its button; nothing is written.
        /// </summary>
        private void SetupFanLevelAtBackground(object sender, SmartFanLevels newFanLevel)
        {
            if (FanLevel == newFanLevel)
            {
                SelectFanWizardButton(this.FanLevel);

                return;
            }

            // Captured so that a failure can restore the previous selection.
            SmartFanLevels oldFanLevel = this.FanLevel;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (o, ea) =>
            {
                // The new level is stored first. The loop then applies each fan's configuration in
                // index order; with FanControlCount 3, Read and SetProtectValue run for indices 0,
                // 1 and 2.
                this.m_smartFanConfigProfileCreator.Write(newFanLevel);

                for (int idx = 0; idx < this.m_fanConfigProfileManager.FanControlCount; ++idx)
                {
                    SmartFanConfig oSmartFanConfig;
                    System.Diagnostics.Stopwatch sw;

                    #region Read Profile

                    sw = System.Diagnostics.Stopwatch.StartNew();

                    oSmartFanConfig = new SmartFanConfig();

                    this.m_fanConfigProfileManager.Read(idx, ref oSmartFanConfig);

                    sw.Stop();
                    // Timings go only to the console.
                    System.Console.WriteLine("read profile = {0}ms (index {1} of {2})", sw.ElapsedMilliseconds, idx, this.m_fanConfigProfileManager.FanControlCount);

                    #endregion

                    #region Write Configuration to FanControl

                    sw.Restart();

                    SmartGuardianFanConfigCollection oSmartGuardianFanConfigCollection;

                    oSmartGuardianFanConfigCollection = oSmartFanConfig.SmartModeConfig;

                    // Extended temperature is switched on before each SetProtectValue and switched
                    // off once, after the last fan.
                    this.m_fanControlManager.UsingExtendedTemperature = true;

                    this.m_fanControlManager.SetProtectValue(idx, ref oSmartGuardianFanConfigCollection);

                    sw.Stop();
                    System.Console.WriteLine("set config = {0}ms (index {1} of {2})", sw.ElapsedMilliseconds, idx, this.m_fanConfigProfileManager.FanControlCount);

                    #endregion
                }
                // This is skipped if any read or write above throws; extended temperature is
                // then switched off in RunWorkerCompleted.
                this.m_fanControlManager.UsingExtendedTemperature = false;
            };
            // The worker is started from the UI thread, so this handler runs there and may touch
            // the buttons. On failure, extended temperature is switched off with any error ignored
            // and the old selection is shown again. The stored level written in DoWork is not
            // reverted. The dialog closes on success and on failure.
            worker.RunWorkerCompleted += (o, ea) =>
            {
                if (ea.Error != null)
                {
                    try { this.m_fanControlManager.UsingExtendedTemperature = false; } catch { }
                    SelectFanWizardButton(oldFanLevel);
                }

                if (this.m_busyProgressDialogManager != null)
                {
                    this.m_busyProgressDialogManager.Close();
                }
            };

            // The dialog is shown before the worker starts so that it is open during the whole
            // write.
            if (this.m_busyProgressDialogManager != null)
            {
                string strBusyIndicatorTitleString;
                string strBusyIndicatorMessagesString;

                SmartFanText.GetSmartFanAutoBusyIndicatorString(this, true, newFanLevel, out strBusyIndicatorTitleString, out strBusyIndicatorMessagesString);

                this.m_busyProgressDialogManager.Show(strBusyIndicatorTitleString, strBusyIndicatorMessagesString);
            }

            worker.RunWorkerAsync();

            // The new level is checked at once, before the work finishes, and FanLevel is updated,
            // so a second click on it meanwhile is treated as a no-op.
            SelectFanWizardButton(newFanLevel);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The first load defers dialog creation and button setup through BeginInvoke, so that work
        /// runs after this handler returns; later loads re-read the level at once. Any exception in
        /// either path disables all four buttons.
        /// </summary>
        private void SmartFanUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.HasLoaded)
                {
                    // Use case
                    //  1) Load at first time
                    //  2) Load again when tab button clicked.
                    this.HasLoaded = true;

                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        try
                        {
                            if (this.m_busyProgressDialogManager == null)
                                this.m_busyProgressDialogManager = new AsyncProgressDialogManager(this);

                            this.InitFanWizardButton();
                        }
                        catch
                        {
                            EnableFanWizardButton(false);
                        }
                    }));
                }
                else
                {
                    this.InitFanWizardButton();
                }
            }
            catch
            {
                EnableFanWizardButton(false);
            }
        }

        private void SmartFanUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            System.Console.WriteLine("SmartFanUserControl: Add extra code here");
        }

        /// <summary>
        /// Also attached when setup failed, which is why each object is null-checked before
        /// disposal.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (this.m_fanControlManager != null)
                this.m_fanControlManager.Dispose();

            if (this.m_smartFanConfigProfileCreator != null)
                this.m_smartFanConfigProfileCreator.Dispose();

            if (this.m_fanConfigProfileManager != null)
                this.m_fanConfigProfileManager.Dispose();
        }

        private void FanLevelSilent_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Silent);
        }

        private void FanLevelStandard_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Standard);
        }

        private void FanLevelPerformance_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Performance);
        }

        private void FanLevelTurbo_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Turbo);
        }

        #endregion

        #region Private Auxiliary functions

        /// <summary>
        /// The file is looked up in the process's current working directory, so the result depends
        /// on where the process was started.
        /// </summary>
        private bool IsCalibrateProfileExist()
        {
            string strCurrentWorkingDirectory = System.IO.Directory.GetCurrentDirectory();
            string strFileName = string.Format("{0}.{1}", STR_CALIBRATE_FILE_NAME, STR_FILE_ATTRIBUTE);
            string strCalibrateProfile = System.IO.Path.Combine(strCurrentWorkingDirectory, strFileName);

            return System.IO.File.Exists(strCalibrateProfile);
        }

        /// <summary>
        /// Returns true only when the title equals "CPU OPT" (case-insensitive, invariant culture)
        /// and AppClientRequest reports the setting enabled; any exception gives false.
        /// </summary>
        private bool CheckEnable4CPUOPTFanAlwaysFullSpeed4ClientRequest(string fanControlTitle)
        {
            bool bEnable = false;

            // A null or empty title returns here; a whitespace-only title passes this check and
            // fails the comparison below instead.
            if ((String.IsNullOrEmpty(fanControlTitle) == true) && (String.IsNullOrWhiteSpace(fanControlTitle) == true))
                return bEnable;

            if (String.Compare(fanControlTitle, "CPU OPT", true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                return bEnable;

            try
            {
                AppClientRequest oAppClientRequest = new AppClientRequest();

                bEnable = oAppClientRequest.IsEnable4CPUOPTFanAlwaysFullSpeed();
            }
            catch
            {
                bEnable = false;
            }

            return bEnable;
        }
        #endregion
    }
}
