/*
 * Shows four fan level buttons (Silent, Standard, Performance, Turbo) and keeps their checked
 * state in line with the fan configs stored through a FanControl manager. On each Load it reads
 * every fan's stored config and compares it with each level's table from
 * FanControlProfileModulatorEx. It does this once with the fixed tables and once with tables built
 * from calibration data, then checks the matching button or none. Clicking a different level
 * writes that level's table into every fan's profile and protect values on a BackgroundWorker.
 * During the write all buttons are disabled, BusyStatus is true, and BusyBegin/BusyStop bracket
 * the work for the host.
 */
namespace ThermalConsole
{
    using Norrano.EnvironmentControl.CoolingDevice.Fan;
    using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
    using Norrano.SIV.Profile.CoolingDevice.Fan;
    using Norrano.UserControls;
    using Norrano.UserControls.ControlHelper;
    using Norrano.UserControls.Diagnostics;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;

    public partial class SmartFanWindow : UserControl, IDynamicGridArea, IBusyIndicator
    {
        /// <summary>
        /// Title passed to CustomMessageBox when setting up the fan manager or its profiles throws
        /// in InitialObjects.
        /// </summary>
        private const string STR_MESSAGEBOX_TITLE = "SIV";

        /// <summary>
        /// Joined with STR_FILE_ATTRIBUTE in IsCalibrateProfileExist to give "FanCalibrate.xml",
        /// looked up in the process's current working directory.
        /// </summary>
        private const string STR_CALIBRATE_FILE_NAME = "FanCalibrate";

        private const string STR_FILE_ATTRIBUTE  = "xml";

        /// <summary>
        /// Milliseconds the worker sleeps after SetupFanLevel returns, so the buttons stay disabled
        /// and BusyStatus stays true for at least three more seconds.
        /// </summary>
        private const int VAL_WAIT_TIME = 3000;

        /// <summary>
        /// Shared by detection (FindFanLevel, CheckSameProfile) and writing (SetupFanLevel); fans
        /// are addressed by index 0 to FanControlCount - 1.
        /// </summary>
        private FanControl m_fanControlMgr;

        /// <summary>
        /// Created on the first Loaded event, so ArrangeGrids depends on that event having run at
        /// least once.
        /// </summary>
        private ThermalConsole.GridControlHelper.SmartFanGridArea m_gridAreaMgr;

        /// <summary>
        /// Event handler called when operation start.
        /// </summary>
        public event EventHandler BusyBegin;

        /// <summary>
        /// Event handler called when operation stop.
        /// </summary>
        public event EventHandler BusyStop;

        /// <summary>
        /// Initializes a new instance of the SmartFanWindow class.
        /// </summary>
        public SmartFanWindow() :
            this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SmartFanWindow class.
        /// </summary>
        public SmartFanWindow(FanControl oFanManager)
        {
            // Must come first so the four button fields exist before the Loaded handler added in
            // InitialObjects can run.
            this.InitializeComponent();
            // The parameterless constructor passes null here, which makes InitialObjects create
            // its own FanControl.
            this.InitialObjects(oFanManager);
        }

        /// <summary>
        /// Level whose button is checked; set by InitialObjects and SelectFanWizardButton.
        /// SetupFanLevelAtBackground compares against it to skip writing a level that is already
        /// selected.
        /// </summary>
        public SmartFanLevels FanLevel { get; private set; }

        /// <summary>
        /// Gets or sets Busy Indicator status.
        /// </summary>
        public bool BusyStatus { get; set; }

        /// <summary>
        /// Arrange Fan Wizard all components. 
        /// </summary>
        public void ArrangeGrids()
        {
            // Re-lays out the grid and buttons, for example after a size change; it relies on
            // m_gridAreaMgr, which is created on the first Load.
            m_gridAreaMgr.Arrange(ref this._mainGridArea,
                                  ref this._btnFanLevelSilent,
                                  ref this._btnFanLevelStandard,
                                  ref this._btnFanLevelPerformance,
                                  ref this._btnFanLevelTurbo);
        }

        /// <summary>
        /// Controls arrange according to the size to UserControl.
        /// </summary>
        private void SmartFanWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first Load creates the helper and does the initial layout; later loads
            // reuse it.
            if ( m_gridAreaMgr == null )
            {
                m_gridAreaMgr = new ThermalConsole.GridControlHelper.SmartFanGridArea();
                m_gridAreaMgr.Arrange(ref this._mainGridArea,
                                      ref this._btnFanLevelSilent,
                                      ref this._btnFanLevelStandard,
                                      ref this._btnFanLevelPerformance,
                                      ref this._btnFanLevelTurbo);
            }

            // Runs on every Load, so the buttons are detected again from the stored profiles each
            // time the panel is shown, unless a level is still being written.
            if (this.BusyStatus)
            {
                return;
            }
            // Disables the buttons, runs both detection passes, re-enables them and checks the
            // detected level.
            this.InitFanWizardButton();
        }

        /// <summary>
        /// Fan level is silent state.
        /// </summary>
        private void FanLevelSilent_Click(object sender, RoutedEventArgs e)
        {
            // Each level handler passes the clicked button on as sender, so BusyBegin and BusyStop
            // report it as their source.
            SetupFanLevelAtBackground(sender, SmartFanLevels.Silent);
        }

        /// <summary>
        /// Fan level is standard state.
        /// </summary>
        private void FanLevelStandard_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Standard);
        }

        /// <summary>
        /// Fan level is Performance state.
        /// </summary>
        private void FanLevelPerformance_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Performance);
        }

        /// <summary>
        /// Fan level is turbo state.
        /// </summary>
        private void FanLevelTurbo_Click(object sender, RoutedEventArgs e)
        {
            SetupFanLevelAtBackground(sender, SmartFanLevels.Turbo);
        }

        /// <summary>
        /// FAN Auto Tuning Button.
        /// </summary>
        private void FanAutoTuning_Click(object sender, RoutedEventArgs e)
        {
            // Modal; nothing here re-detects the level after the dialog closes, so the buttons are
            // refreshed on the next Load.
            new FanCalibrateWindow().ShowDialog();
        }

        /// <summary>
        /// Returns true only when FanCalibrate.xml exists in the current working directory, which
        /// need not be the executable's folder.
        /// </summary>
        bool IsCalibrateProfileExist()
        {
            bool bResult = false;

            string currentFolderPath = Directory.GetCurrentDirectory();
            string calibrateFileName = string.Format("{0}.{1}", STR_CALIBRATE_FILE_NAME, STR_FILE_ATTRIBUTE);
            string calibrateFile = Path.Combine(currentFolderPath, calibrateFileName);

            bResult = File.Exists(calibrateFile);

            return bResult;
        }

        /// <summary>
        /// Form initial Objects.
        /// </summary>
        public void InitialObjects(FanControl oFanManager)
        {
            try
            {
                // Subscribed before any manager call, so the handler is attached even if the
                // profile calls below throw.
                this.Loaded += this.SmartFanWindow_Loaded;

                // A manager that is passed in replaces any existing one. With null, an existing
                // manager is kept, or a new one is created when there is none.
                if (oFanManager != null)
                {
                    this.m_fanControlMgr = oFanManager;
                }
                else if (this.m_fanControlMgr == null)
                {
                    this.m_fanControlMgr = new FanControl();
                }

                // Makes sure stored profiles exist before the Loaded handler reads them through
                // ReadFanConfigFromProfile.
                if (!this.m_fanControlMgr.IsProfileExist())
                {
                    this.m_fanControlMgr.CreateNewProfiles();
                }

                this.FanLevel = SmartFanLevels.None;
            }
            catch (System.Exception exceptionMessage)
            {
                // The error is shown to the user and not rethrown, so construction still
                // completes; if it was thrown before this point, FanLevel is not assigned.
                CustomMessageBox.Show(STR_MESSAGEBOX_TITLE, exceptionMessage.Message);
            }
        }

        /// <summary>
        /// Handle the first showing of the Fan Wizard button.
        /// </summary>
        private void InitFanWizardButton()
        {
            // Result of the two detection passes, None unless one of them finds a level shared by
            // every fan.
            SmartFanLevels eSelectLevel = SmartFanLevels.None;

            SmartFanLevels eFanLevel1 = SmartFanLevels.None;    // search from fan profile.
            SmartFanLevels eFanLevel2 = SmartFanLevels.None;    // search from calibrate profile.

            // disable all Fan Wizard Button first.
            EnableFanWizardButton(false);

            // Pass one compares against the fixed level tables. Pass two uses tables built from
            // each fan's calibration data where a calibrate file exists for that fan.
            eFanLevel1 = this.FindFanLevel(false);
            eFanLevel2 = this.FindFanLevel(true);

            // enable all Fan Wizard Button first.
            EnableFanWizardButton(true);

            // The uncalibrated match takes priority. For example, if pass one gives None and pass
            // two gives Turbo, Turbo is checked.
            if ( eFanLevel1 != SmartFanLevels.None )
            {
                eSelectLevel = eFanLevel1;
            }
            else if ( eFanLevel2 != SmartFanLevels.None )
            {
                eSelectLevel = eFanLevel2;
            }

            // select the fan level button.
            this.SelectFanWizardButton(eSelectLevel);
        }

        /// <summary>
        /// Enable all Wizard button.
        /// </summary>
        private void EnableFanWizardButton(bool bEnable)
        {
            // Used to block all level clicks while a write is in progress, and to restore them
            // when detection or the worker finishes.
            this._btnFanLevelSilent.IsEnabled = bEnable;
            this._btnFanLevelStandard.IsEnabled = bEnable;
            this._btnFanLevelPerformance.IsEnabled = bEnable;
            this._btnFanLevelTurbo.IsEnabled = bEnable;
        }

        /// <summary>
        /// Enable backgrounded fan wizard button.
        /// </summary>
        private void EnableFanWizardButton(SmartFanLevels level, bool bEnable)
        {
            // Per-level variant: None changes nothing, and the other four levels each touch only
            // their own button.
            switch (level)
            {
                case SmartFanLevels.None:
                    break;
                case SmartFanLevels.Standard:
                    this._btnFanLevelStandard.IsEnabled = bEnable;
                    break;
                case SmartFanLevels.Silent:
                    this._btnFanLevelSilent.IsEnabled = bEnable;
                    break;
                case SmartFanLevels.Performance:
                    this._btnFanLevelPerformance.IsEnabled = bEnable;
                    break;
                case SmartFanLevels.Turbo:
                    this._btnFanLevelTurbo.IsEnabled = bEnable;
                    break;
            }
        }

        /// <summary>
        /// Select Fan Wizard button 
        /// </summary>
        private void SelectFanWizardButton(SmartFanLevels fanLevel)
        {
            // Stored before the switch, so FanLevel follows the buttons even when None is
            // selected.
            this.FanLevel = fanLevel;

            // Leaves exactly one button checked for a known level, or none at all.
            switch (fanLevel)
            {
                case SmartFanLevels.Standard:
                    this._btnFanLevelSilent.IsChecked = false;
                    this._btnFanLevelStandard.IsChecked = true;
                    this._btnFanLevelPerformance.IsChecked = false;
                    this._btnFanLevelTurbo.IsChecked = false;
                    break;
                case SmartFanLevels.Silent:
                    this._btnFanLevelSilent.IsChecked = true;
                    this._btnFanLevelStandard.IsChecked = false;
                    this._btnFanLevelPerformance.IsChecked = false;
                    this._btnFanLevelTurbo.IsChecked = false;
                    break;
                case SmartFanLevels.Performance:
                    this._btnFanLevelSilent.IsChecked = false;
                    this._btnFanLevelStandard.IsChecked = false;
                    this._btnFanLevelPerformance.IsChecked = true;
                    this._btnFanLevelTurbo.IsChecked = false;
                    break;
                case SmartFanLevels.Turbo:
                    this._btnFanLevelSilent.IsChecked = false;
                    this._btnFanLevelStandard.IsChecked = false;
                    this._btnFanLevelPerformance.IsChecked = false;
                    this._btnFanLevelTurbo.IsChecked = true;
                    break;

                case SmartFanLevels.None:
                default:
                    // Also covers any value outside the four named levels, clearing every button.
                    this._btnFanLevelSilent.IsChecked = false;
                    this._btnFanLevelStandard.IsChecked = false;
                    this._btnFanLevelPerformance.IsChecked = false;
                    this._btnFanLevelTurbo.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Search current fan level.
        /// </summary>
        /// <param name="bUsingCalibrateFile">true : using calibrate file, fale : no using</param>
        private SmartFanLevels FindFanLevel(bool bUsingCalibrateFile)
        {
            // A level is reported only when every fan matches the same level. For example, fans
            // matching [Silent, Silent] give Silent, [Silent, Turbo] give None, and zero fans give
            // None.
            SmartFanLevels eSelectLevel = SmartFanLevels.None;

            for (int index = 0; index < this.m_fanControlMgr.FanControlCount; index++)
            {
                SmartFanConfig FanConfig = new SmartFanConfig();
                // A fresh config is read for each fan, so no values carry over from the previous
                // index.
                this.m_fanControlMgr.ReadFanConfigFromProfile(index, ref FanConfig);

                // Any fan in quiet mode rules out every level for the whole set.
                if (FanConfig.Mode == FanConfigMode.QuietMode)
                {
                    eSelectLevel = SmartFanLevels.None;
                    break;
                }
                else if (this.CheckSameProfile(SmartFanLevels.Silent, index, bUsingCalibrateFile, ref FanConfig) == true)
                {
                    // The first match sets the level, a repeat of the same level moves on to the
                    // next fan, and a different level resets to None and stops.
                    if (eSelectLevel == SmartFanLevels.None)
                    {
                        eSelectLevel = SmartFanLevels.Silent;
                    }
                    else if (eSelectLevel == SmartFanLevels.Silent)
                    {
                        // Skips the rest of this iteration; the fans already checked all agree on
                        // Silent.
                        continue;
                    }
                    else
                    {
                        eSelectLevel = SmartFanLevels.None;
                        break;
                    }
                }
                else if (this.CheckSameProfile(SmartFanLevels.Standard, index, bUsingCalibrateFile, ref FanConfig) == true)
                {
                    if (eSelectLevel == SmartFanLevels.None )
                    {
                        eSelectLevel = SmartFanLevels.Standard;
                    }
                    else if (eSelectLevel == SmartFanLevels.Standard)
                    {
                        continue;
                    }
                    else
                    {
                        eSelectLevel = SmartFanLevels.None;
                        break;
                    }
                }
                else if (this.CheckSameProfile(SmartFanLevels.Performance, index, bUsingCalibrateFile, ref FanConfig) == true)
                {
                    if ( eSelectLevel == SmartFanLevels.None )
                    {
                        eSelectLevel = SmartFanLevels.Performance;
                    }
                    else if ( eSelectLevel == SmartFanLevels.Performance )
                    {
                        continue;
                    }
                    else
                    {
                        eSelectLevel = SmartFanLevels.None;
                        break;
                    }
                }
                else if (this.CheckSameProfile(SmartFanLevels.Turbo, index, bUsingCalibrateFile, ref FanConfig) == true)
                {
                    if ( eSelectLevel == SmartFanLevels.None )
                    {
                        eSelectLevel = SmartFanLevels.Turbo;
                    }
                    else if ( eSelectLevel == SmartFanLevels.Turbo )
                    {
                        continue;
                    }
                    else
                    {
                        eSelectLevel = SmartFanLevels.None;
                        break;
                    }
                }
                else
                {
                    // fan mode is custom.
                    eSelectLevel = SmartFanLevels.None;
                    break;
                }
            }

            // Stays None when the loop breaks on a mismatch, on quiet mode or on a custom fan.
            return eSelectLevel;
        }

        /// <summary>
        /// Check the same profile.
        /// </summary>
        /// <param name="fanLevel">Fan Level</param>
        /// <param name="fanControlIndex">fan control index</param>
        /// <param name="bUsingValibrateFile">using calibrate file or not. true : using file, false : not.</param>
        /// <param name="pFanConfig">not calibrate fan data</param>
        /// <returns>true : same profile, false : different profile.</returns>
        private bool CheckSameProfile(SmartFanLevels fanLevel, int fanControlIndex, bool bUsingValibrateFile, ref SmartFanConfig pFanConfig)
        {
            bool bResult = false;

            // New modulator and collections are made for each call, so one level's table cannot
            // leak into the next comparison.
            FanControlProfileModulatorEx FanProfileModulatorEx = new FanControlProfileModulatorEx();
            FanSpeedDataCollection CurrentFanData = new FanSpeedDataCollection();
            SmartGuardianFanConfigCollection oLevelFanData = new SmartGuardianFanConfigCollection();

            // if not same mode, then return.
            if (pFanConfig.Mode == FanConfigMode.QuietMode)
            {
                // Repeats the caller's quiet-mode check, so the method also gives false when it is
                // called on its own.
                return bResult;
            }
            // Device configs with any count other than three never match. The comparison below
            // then reads entries 0 to 2 of the level table by the same index.
            if (pFanConfig.SmartModeConfig.Count != 3)
            {
                return bResult;
            }

            // Calibrated tables are used only when asked for and when that fan has a calibrate
            // file. Otherwise the fixed table is used, so pass two equals pass one for
            // uncalibrated fans.
            if ((bUsingValibrateFile == true) && (this.m_fanControlMgr.IsCalibrateFileExist(fanControlIndex)))
            {
                this.m_fanControlMgr.ReadCalibrateData(fanControlIndex, ref CurrentFanData);
                FanProfileModulatorEx.GetProfile(fanLevel, ref CurrentFanData, ref oLevelFanData);
            }
            else
            {
                FanProfileModulatorEx.GetProfile(fanLevel, ref oLevelFanData);
            }

            // Compare fan data.
            for (int index = 0; index < pFanConfig.SmartModeConfig.Count; index++)
            {
                // Entries are compared position by position, so a level table holding the same
                // three entries in another order does not match.
                SmartGuardianFanConfig itemProfile = oLevelFanData[index];
                SmartGuardianFanConfig itemPc = pFanConfig.SmartModeConfig[index];
                // Ends true only if all three entries match, because the loop breaks on the first
                // false.
                bResult = this.CheckSameFanConfig(ref itemPc, ref itemProfile);

                // stop at the first different item.
                if (bResult == false)
                {
                    break;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Check the same fan config between PC(Device) and Profile.
        /// </summary>
        /// <param name="src1">PC(Device) Fan Config Data</param>
        /// <param name="src2">Profile Fan Config Data</param>
        private bool CheckSameFanConfig(ref SmartGuardianFanConfig src1, ref SmartGuardianFanConfig src2)
        {
            // Exact equality on seven fields, checked in order; the first field that differs
            // returns false without looking at the rest.
            bool bResult = false;

            if (src1.Slope != src2.Slope)
            {
                return bResult;
            }

            if (src1.StartPWM != src2.StartPWM)
            {
                return bResult;
            }

            if (src1.TemperatureLimitValueOfFanOff != src2.TemperatureLimitValueOfFanOff)
            {
                return bResult;
            }

            if (src1.TemperatureLimitValueOfFanStart != src2.TemperatureLimitValueOfFanStart)
            {
                return bResult;
            }

            if (src1.TemperatureLimitValueOfFanFullSpeed != src2.TemperatureLimitValueOfFanFullSpeed)
            {
                return bResult;
            }

            if (src1.TargetZoneBoundary != src2.TargetZoneBoundary)
            {
                return bResult;
            }

            if (src1.DeltaTemperature != src2.DeltaTemperature)
            {
                return bResult;
            }

            // Reached only when Slope, StartPWM, the three temperature limits, TargetZoneBoundary
            // and DeltaTemperature all match.
            bResult = true;

            return bResult;
        }

        /// <summary>
        /// Starts writing newFanLevel to every fan on a worker thread and updates busy state and
        /// buttons around it.
        /// </summary>
        private void SetupFanLevelAtBackground(object sender, SmartFanLevels newFanLevel)
        {
            // If current state is the same, nothing to do.
            if ( this.FanLevel == newFanLevel )
            {
                // Nothing is written, but the button state is reapplied, since the click may have
                // changed the clicked button's checked state.
                this.SelectFanWizardButton(this.FanLevel);
                return; 
            }

            // A new worker per click; the buttons stay disabled until it completes, so another
            // click cannot start a second worker while this one still runs.
            BackgroundWorker oBgWorker = new BackgroundWorker();

            // setup background work callback.
            oBgWorker.DoWork += delegate(object o, DoWorkEventArgs ea)
            {
                // Runs on a worker thread; SetupFanLevel touches no controls, and an exception it
                // throws arrives in RunWorkerCompleted as ea.Error.
                this.SetupFanLevel(newFanLevel);
                // Holds the worker open after the write, delaying the re-enabling of the buttons
                // and the BusyStop event.
                System.Threading.Thread.Sleep(VAL_WAIT_TIME);
            };

            // setup background worker completed.
            oBgWorker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs ea)
            {
                // The completion handler runs on the UI thread when the worker was started from
                // it, which is why controls can be touched here.
                this.EnableFanWizardButton(true);
                if (ea.Error != null)
                {
                    DebugConsole.WriteLine(ea.Error, EventLogEntryType.Error);
                    // After a failed write no button is checked and FanLevel becomes None, so
                    // clicking any level, even the same one, writes again.
                    this.SelectFanWizardButton(SmartFanLevels.None);
                }
                // Cleared before BusyStop so the host sees the control as idle, and the next Load
                // re-detects the level.
                this.BusyStatus = false;
                // Same condition as for BusyBegin, so BusyStop is raised exactly when BusyBegin
                // was.
                if (this.BusyBegin != null && this.BusyStop != null)
                {
                    this.BusyStop(sender, null);
                }
            };

            // Set before the worker starts, so a Load event during the write skips re-detection
            // and keeps the new selection.
            this.BusyStatus = true;
            if (this.BusyBegin != null && this.BusyStop != null)
            {
                this.BusyBegin(sender, null);
            }

            // Disabled on the UI thread before the worker starts, so no second click can get in
            // first.
            this.EnableFanWizardButton(false);
            oBgWorker.RunWorkerAsync();

            // Checks the new level at once, before the write finishes; FanLevel changes here and
            // is reset to None only if the worker fails.
            this.SelectFanWizardButton(newFanLevel);
        }

        /// <summary>
        /// Setup fan level
        /// </summary>
        private void SetupFanLevel(SmartFanLevels fanLevel)
        {
            FanControlProfileModulatorEx FanProfileModulatorEx = new FanControlProfileModulatorEx();
            // One collection is reused for all fans, so it is cleared before each read to keep one
            // fan's calibration out of the next fan's table.
            FanSpeedDataCollection CurrentFanData = new FanSpeedDataCollection();

            for (int index = 0; index < this.m_fanControlMgr.FanControlCount; index++)
            {
                SmartFanConfig oFanConfig = new SmartFanConfig();
                SmartGuardianFanConfigCollection oLevelFanData = new SmartGuardianFanConfigCollection();

                // read current fan data
                try
                {
                    // clear data before read.
                    if (CurrentFanData.Count > 0)
                    {
                        CurrentFanData.Clear();
                    }
                    // A read failure is only logged, and GetProfile still builds the table from
                    // whatever CurrentFanData holds afterwards.
                    this.m_fanControlMgr.ReadCalibrateData(index, ref CurrentFanData);
                }
                catch (System.Exception exceptionMessage)
                {
                    DebugConsole.WriteLine(exceptionMessage, System.Diagnostics.EventLogEntryType.Error);
                }

                // Builds this fan's level table, adjusted by its calibration data when some was
                // read.
                FanProfileModulatorEx.GetProfile(fanLevel, ref CurrentFanData, ref oLevelFanData);

                try
                {
                    // The existing config is read first so that its other settings are kept when
                    // the mode and level table are replaced below.
                    this.m_fanControlMgr.ReadFanConfigFromProfile(index, ref oFanConfig);
                }
                catch (System.Exception exceptionMessage)
                {
                    DebugConsole.WriteLine(exceptionMessage, EventLogEntryType.Error);
                    // if profile is garbage, delete existing profile and re-create it by default setting.
                    this.m_fanControlMgr.CreateNewProfile(index);
                    // If this second read also throws, the exception leaves SetupFanLevel and the
                    // worker reports it as ea.Error.
                    this.m_fanControlMgr.ReadFanConfigFromProfile(index, ref oFanConfig);   // re-read the profile.
                }

                // 'ModeConfig.Mode = Smart Guardian' and 'ModeConfig.FanConfigCollection = fanLevel Data' then write in to profile.
                oFanConfig.Mode = FanConfigMode.Standard;
                // Existing entries are removed so that the stored config holds only the level's
                // table.
                oFanConfig.SmartModeConfig.Clear();

                foreach (var item in oLevelFanData)
                {
                    oFanConfig.SmartModeConfig.Add(item);
                }

                // The profile is written before the protect values are set from the same level
                // table.
                this.m_fanControlMgr.WriteFanConfigInProfile(index, ref oFanConfig);
                {
                    SmartGuardianFanConfigCollection oFanProtectValues = oLevelFanData;
                    // Receives the very same collection that was just written into the profile.
                    this.m_fanControlMgr.SetProtectValue(index, ref oFanProtectValues);
                }
            }
        }
    }
}
