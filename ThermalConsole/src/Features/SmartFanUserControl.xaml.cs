/*
 * Shows four fan-level buttons (Silent, Standard, Performance, Turbo) and applies the chosen level
 * to the board's fan headers. The constructor sets up the fan module and the profile helpers; if
 * the module reports no support or set-up throws, the control is disabled. On its first Loaded
 * event, work is queued on the dispatcher that creates the busy dialog and reads the current level
 * from the profile creator, passing along high-amperage header data and the titles to skip. A
 * click runs a BackgroundWorker that writes the level, adjusts each header's profile, pushes the
 * smart-mode configs to the hardware and resets auto fan stop. Back on the UI thread it closes the
 * dialog, calls Write2NVRAM on success and raises the bubbling Changed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
using Norrano.MetroControls;
using Norrano.SIV.Profile.CoolingDevice.Fan;

using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;


namespace ThermalConsole.Features
{
    /// <summary>
    /// Interaction logic for SmartFanUserControl.xaml
    /// </summary>
    public partial class SmartFanUserControl : UserControl
    {
        #region Fields
        /// <summary>
        /// Either passed to the constructor or created in InitObjects. Its IsSupported decides
        /// whether the control works at all, and its GroupNumber and FanControlCount drive the
        /// per-header checks. Disposed when dispatcher shutdown starts.
        /// </summary>
        private SmartGuardianFanControlModule m_fanControlManager;
        /// <summary>
        /// Reads the stored level when buttons are initialised and writes a new level in the
        /// worker; built from the fan module.
        /// </summary>
        private SmartFanMultiCurveConfigProfileCreator m_smartFanConfigProfileCreator;
        /// <summary>
        /// Reads and writes the per-index profile; its FanControlCount bounds both loops in the
        /// worker.
        /// </summary>
        private SmartFanMultiCurveConfigProfileManagement m_fanConfigProfileManager;
        /// <summary>
        /// Created only on the first deferred load, so it is null before then. Every use checks for
        /// null, so a click before load shows no dialog.
        /// </summary>
        private AsyncProgressDialogManager m_busyProgressDialogManager;
        /// <summary>
        /// Looked up on the UI thread before a level is written, to decide which Write overload is
        /// used.
        /// </summary>
        private FanTachometerTypeManagement m_fanTachometerTypeManager;
        #endregion


        #region Constructors
        /// <summary>
        /// Passing null makes InitObjects create its own fan module.
        /// </summary>
        public SmartFanUserControl() : this(null)
        {
        }

        public SmartFanUserControl(SmartGuardianFanControlModule oFanControlManager)
        {
            InitializeComponent();

            // False makes the first Loaded event take the deferred path in
            // SmartFanUserControl_Loaded.
            this.HasLoaded = false;
            // Starting at None means the first click on any level differs from FanLevel, so the
            // write is never skipped.
            this.FanLevel = SmartFanLevels.None;

            // If the fan module is unsupported or set-up throws, the whole control is disabled.
            // Only the shutdown handler is attached in that case, so it never loads data.
            if (!InitObjects(oFanControlManager))
            {
                this.IsEnabled = false;
                this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
                return;
            }

            // The Loaded handler is attached only when InitObjects succeeds, so a disabled control
            // never reads the profile.
            InitEventHandlers();
        }
        #endregion


        #region RoutedEvent
        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent ChangedEvent = EventManager.RegisterRoutedEvent(
            "Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SmartFanUserControl));

        // Provide CLR accessors for the event
        public event RoutedEventHandler Changed
        {
            add { AddHandler(ChangedEvent, value); }
            remove { RemoveHandler(ChangedEvent, value); }
        }
        #endregion


        #region Properties
        /// <summary>
        /// Set true on the first Loaded event and never reset; every later Loaded event re-reads
        /// the level synchronously.
        /// </summary>
        public bool HasLoaded { get; protected set; }
        /// <summary>
        /// Changed only by SelectFanWizardButton and holds the level whose button is checked.
        /// SetupFanLevelAtBackground compares against it to skip a redundant write.
        /// </summary>
        public SmartFanLevels FanLevel { get; private set; }
        #endregion


        #region Protected Methods
        // This method raises the Changed event
        protected void RaiseChangedEvent()
        {
            // Called from RunWorkerCompleted on the UI thread, whether the write succeeded or not.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ChangedEvent);
            RaiseEvent(newEventArgs);
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Repeat calls keep existing helpers: each is created only when its field is null, while a
        /// non-null argument always replaces the stored module. Returns the module's IsSupported,
        /// or false if any step throws.
        /// </summary>
        private bool InitObjects(SmartGuardianFanControlModule oFanControlManager)
        {
            bool bInit = false;

            try
            {
                if (oFanControlManager != null)
                {
                    this.m_fanControlManager = oFanControlManager;
                }
                else
                {
                    if (this.m_fanControlManager == null)
                    {
                        this.m_fanControlManager = new SmartGuardianFanControlModule();
                    }
                }


                // When unsupported, the helpers stay null and the method returns false.
                if (this.m_fanControlManager.IsSupported == true)
                {
                    if (this.m_smartFanConfigProfileCreator == null)
                    {
                        this.m_smartFanConfigProfileCreator = new SmartFanMultiCurveConfigProfileCreator(this.m_fanControlManager);
                    }

                    // A default profile is created when none exists, so the later Read in
                    // InitFanWizardButton has data.
                    if (this.m_smartFanConfigProfileCreator.IsExist() == false)
                    {
                        this.m_smartFanConfigProfileCreator.CreateNew();
                    }

                    if (this.m_fanConfigProfileManager == null)
                    {
                        // Sized by the module's fan control count, which then bounds the worker's
                        // loops and RetrieveSkipCheckItems.
                        this.m_fanConfigProfileManager = new SmartFanMultiCurveConfigProfileManagement(m_fanControlManager.FanControlCount);
                    }

                    if (this.m_fanTachometerTypeManager == null)
                    {
                        this.m_fanTachometerTypeManager = new FanTachometerTypeManagement();
                    }
                }

                bInit = m_fanControlManager.IsSupported;
            }
            catch (Exception)
            {
                bInit = false;
            }

            return bInit;
        }

        private void InitEventHandlers()
        {
            this.Loaded += SmartFanUserControl_Loaded;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Buttons stay disabled while the level is read and are re-enabled only if Read returns;
        /// an exception leaves them disabled for the caller's catch. The dictionary holds at most
        /// one entry, the high-amperage header title mapped to its scaled minimum duty.
        /// </summary>
        private void InitFanWizardButton()
        {
            SmartFanLevels fanLevel = SmartFanLevels.None;

            Dictionary<string, int> fanHeaderInfoDict = null;
            string currentFanControlTitle = string.Empty;
            int currentMinimumDutyCycleValue = 0;

            List<string> skipCheckFanControlTitleList = null;

            EnableFanWizardButton(false);

            fanHeaderInfoDict = new Dictionary<string, int>();
            // Unsupported hardware or a blank title still reports success but yields an empty
            // title, so no entry is added.
            if (RetrieveHighAmperageFanHeaderInfo(out currentFanControlTitle, out currentMinimumDutyCycleValue)
                && !string.IsNullOrEmpty(currentFanControlTitle) && !string.IsNullOrWhiteSpace(currentFanControlTitle))
            {
                fanHeaderInfoDict.Add(currentFanControlTitle, currentMinimumDutyCycleValue);
            }

            skipCheckFanControlTitleList = new List<string>();
            // The list is filled by ref with the titles of headers handled by their own rules.
            RetrieveSkipCheckItems(ref skipCheckFanControlTitleList);

            this.m_smartFanConfigProfileCreator.Read(fanHeaderInfoDict, skipCheckFanControlTitleList, out fanLevel);

            EnableFanWizardButton(true);
            SelectFanWizardButton(fanLevel);
        }

        private void EnableFanWizardButton(bool bEnable)
        {
            this._btnFanLevelSilent.IsEnabled = bEnable;
            this._btnFanLevelStandard.IsEnabled = bEnable;
            this._btnFanLevelPerformance.IsEnabled = bEnable;
            this._btnFanLevelTurbo.IsEnabled = bEnable;
        }

        /// <summary>
        /// Toggles one button only; None or any other value changes nothing.
        /// </summary>
        private void EnableFanWizardButton(SmartFanLevels level, bool bEnable)
        {
            switch (level)
            {
                case SmartFanLevels.Standard:
                    {
                        this._btnFanLevelStandard.IsEnabled = bEnable;
                    }
                    break;

                case SmartFanLevels.Silent:
                    {
                        this._btnFanLevelSilent.IsEnabled = bEnable;
                    }
                    break;

                case SmartFanLevels.Performance:
                    {
                        this._btnFanLevelPerformance.IsEnabled = bEnable;
                    }
                    break;

                case SmartFanLevels.Turbo:
                    {
                        this._btnFanLevelTurbo.IsEnabled = bEnable;
                    }
                    break;
            }
        }

        /// <summary>
        /// FanLevel is set first so the stored level and the check states always agree. Each of the
        /// four levels checks exactly one button; any other value, None included, unchecks all
        /// four.
        /// </summary>
        private void SelectFanWizardButton(SmartFanLevels fanLevel)
        {
            this.FanLevel = fanLevel;

            switch (fanLevel)
            {
                case SmartFanLevels.Standard:
                    {
                        this._btnFanLevelSilent.IsChecked = false;
                        this._btnFanLevelStandard.IsChecked = true;
                        this._btnFanLevelPerformance.IsChecked = false;
                        this._btnFanLevelTurbo.IsChecked = false;
                    }
                    break;

                case SmartFanLevels.Silent:
                    {
                        this._btnFanLevelSilent.IsChecked = true;
                        this._btnFanLevelStandard.IsChecked = false;
                        this._btnFanLevelPerformance.IsChecked = false;
                        this._btnFanLevelTurbo.IsChecked = false;
                    }
                    break;

                case SmartFanLevels.Performance:
                    {
                        this._btnFanLevelSilent.IsChecked = false;
                        this._btnFanLevelStandard.IsChecked = false;
                        this._btnFanLevelPerformance.IsChecked = true;
                        this._btnFanLevelTurbo.IsChecked = false;
                    }
                    break;

                case SmartFanLevels.Turbo:
                    {
                        this._btnFanLevelSilent.IsChecked = false;
                        this._btnFanLevelStandard.IsChecked = false;
                        this._btnFanLevelPerformance.IsChecked = false;
                        this._btnFanLevelTurbo.IsChecked = true;
                    }
                    break;

                default:
                    {
                        this._btnFanLevelSilent.IsChecked = false;
                        this._btnFanLevelStandard.IsChecked = false;
                        this._btnFanLevelPerformance.IsChecked = false;
                        this._btnFanLevelTurbo.IsChecked = false;
                    }
                    break;
            }
        }

        private void SetupFanLevelAtBackground(object sender, SmartFanLevels newFanLevel)
        {
            bool bAnyFanIndicatorExist = false;
            List<CoolingDeviceTypes> allDevTypes = null;

            // Clicking the current level re-applies the check states, undoing whatever the click
            // changed, and writes nothing.
            if (this.FanLevel == newFanLevel)
            {
                SelectFanWizardButton(newFanLevel);
                return;
            }

            // The flow-indicator lookup fills allDevTypes by ref. With no tachometer manager, the
            // flag stays false and the level is written without device types.
            allDevTypes = new List<CoolingDeviceTypes>();
            if (this.m_fanTachometerTypeManager != null)
            {
                bAnyFanIndicatorExist = m_fanTachometerTypeManager.IsAnyFlowIndicatorExist(ref allDevTypes);
            }

            // Captured for rollback, because FanLevel becomes newFanLevel as soon as the worker
            // starts, well before it finishes.
            SmartFanLevels oldFanLevel = this.FanLevel;
            BackgroundWorker bWorker = new BackgroundWorker();

            // Runs off the UI thread. In order it writes the level, adjusts each header's profile,
            // applies the configs to the hardware and resets auto fan stop. Any exception ends up
            // in ea.Error.
            bWorker.DoWork += new DoWorkEventHandler((o, ea) =>
                {
                    if (!bAnyFanIndicatorExist)
                    {
                        this.m_smartFanConfigProfileCreator.Write(newFanLevel);
                    }
                    else
                    {
                        this.m_smartFanConfigProfileCreator.Write(newFanLevel, allDevTypes);
                    }


                    // First pass, for each index: a high-amperage title is checked first, then
                    // tachometer mode, and everything else goes to the VRM/MOS path. Because of
                    // this order, a high-amperage header in tachometer mode gets the high-amperage
                    // profile.
                    for (int i = 0; i < this.m_fanConfigProfileManager.FanControlCount; i++)
                    {
                        bool bModify = false;
                        SmartFanMultiCurveConfig currentFanConfig = null;


                        // Fills currentFanConfig by ref from the stored profile for index i.
                        this.m_fanConfigProfileManager.Read(i, ref currentFanConfig);


                        if (CheckHighAmperageFanTitle(currentFanConfig.Title))
                        {
                            // The result is only logged; a failure neither stops the loop nor sets
                            // ea.Error.
                            if (!ModifyProfile4HighAmperageFanHeader(i, newFanLevel, ref currentFanConfig, out bModify))
                            {
                                System.Console.WriteLine("ModifyProfile4HighAmperageFanHeader is failed.");
                            }
                            else
                            {
                                System.Console.WriteLine("ModifyProfile4HighAmperageFanHeader is successful.");
                            }
                        }
                        else if (CheckTachometerMode(this.m_fanControlManager.GroupNumber, i))
                        {
                            // Writing Tachometer into the profile makes the second pass leave this
                            // index alone.
                            currentFanConfig.Mode = FanConfigMode.Tachometer;
                            this.m_fanConfigProfileManager.Write(i, currentFanConfig);
                        }
                        else
                        {
                            // For titles that are not VRM/MOS headers, this returns true and
                            // changes nothing.
                            if (!ModifyProfile4VrmMosFanHeader(i, newFanLevel, ref currentFanConfig, out bModify))
                            {
                                System.Console.WriteLine("ModifyProfile4VrmMosFanHeader is failed.");
                            }
                            else
                            {
                                System.Console.WriteLine("ModifyProfile4VrmMosFanHeader is successful.");
                            }
                        }
                    }


                    // Second pass: each profile is re-read after the first pass's writes, and
                    // SmartModeConfig is sent to the hardware only for modes other than PWM and
                    // Tachometer. For example, an index set to Tachometer above is not sent.
                    for (int i = 0; i < this.m_fanConfigProfileManager.FanControlCount; i++)
                    {
                        SmartFanMultiCurveConfig currentFanConfig = new SmartFanMultiCurveConfig();


                        this.m_fanConfigProfileManager.Read(i, ref currentFanConfig);

                        if ((currentFanConfig.Mode != FanConfigMode.PWM) && (currentFanConfig.Mode != FanConfigMode.Tachometer))
                        {
                            this.m_fanControlManager.Set(i, currentFanConfig.SmartModeConfig);
                        }
                    }


                    // Runs after all hardware writes; its result is ignored.
                    ResetDefaultAutoFanStopMode();
                }
            );

            // The worker is started from the UI thread, so this handler runs there and can touch
            // the buttons and the dialog.
            bWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler((o, ea) =>
                {
                    // Close busy progress dialog
                    if (this.m_busyProgressDialogManager != null)
                    {
                        this.m_busyProgressDialogManager.Close();
                    }

                    // A level that failed to be written is not shown as applied.
                    if (ea.Error != null)
                    {
                        // Restores the previous check state and FanLevel. Profile writes made
                        // before the failure are left as they are.
                        SelectFanWizardButton(oldFanLevel);
                    }


                    // Write2NVRAM is called only after an error-free run.
                    if (ea.Error == null && this.m_fanControlManager != null)
                    {
                        this.m_fanControlManager.Write2NVRAM();
                    }


                    // Raise changed event
                    this.RaiseChangedEvent();
                }
            );

            // Show busy progress dialog
            if (this.m_busyProgressDialogManager != null)
            {
                // The dialog is shown before RunWorkerAsync, so it is up before the worker can
                // complete and close it.
                string strBusyHeader = string.Empty;
                string strBusyContent = string.Empty;

                // Header and body text come from the language helper for the new level.
                ThermalConsole.Languages.SmartFanText.GetSmartFanAutoBusyIndicatorString(this, true, newFanLevel, out strBusyHeader, out strBusyContent);

                this.m_busyProgressDialogManager.Show(strBusyHeader, strBusyContent);
            }

            bWorker.RunWorkerAsync();

            // Buttons and FanLevel switch at once, before the work finishes, and are reverted on
            // error. A second click during the work is compared against newFanLevel.
            SelectFanWizardButton(newFanLevel);
        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// On the first Loaded event, HasLoaded is set and dialog creation plus the profile read
        /// are queued with BeginInvoke at Normal priority, so they run after the current dispatcher
        /// work. Later Loaded events read at once.
        /// </summary>
        private void SmartFanUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.HasLoaded)
                {
                    this.HasLoaded = true;

                    // The outer try only covers queuing the work; exceptions in the queued
                    // delegate are caught by its own catch, which disables the buttons.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, ((System.Action)(delegate
                        {
                            try
                            {
                                if (this.m_busyProgressDialogManager == null)
                                {
                                    // The dialog manager is given this control.
                                    this.m_busyProgressDialogManager = new AsyncProgressDialogManager(this);
                                }

                                InitFanWizardButton();
                            }
                            catch
                            {
                                EnableFanWizardButton(false);
                            }
                        })));
                }
                else
                {
                    InitFanWizardButton();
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
        /// Disposes each helper that exists. This also runs when init failed, where only some
        /// helpers may have been created; the fields are not cleared.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (this.m_fanControlManager != null)
            {
                this.m_fanControlManager.Dispose();
            }

            if (this.m_smartFanConfigProfileCreator != null)
            {
                this.m_smartFanConfigProfileCreator.Dispose();
            }

            if (this.m_fanConfigProfileManager != null)
            {
                this.m_fanConfigProfileManager.Dispose();
            }

            if (this.m_fanTachometerTypeManager != null)
            {
                this.m_fanTachometerTypeManager.Dispose();
            }
        }

        /// <summary>
        /// The four click handlers differ only in the level they pass.
        /// </summary>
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

        /// <summary>
        /// Returns false when there is no instance or when creating a missing entry with
        /// Create(false) fails. Returns true when the feature is unsupported, and otherwise
        /// whatever Reset returns.
        /// </summary>
        private bool ResetDefaultAutoFanStopMode()
        {
            bool bIsOk = false;

            ControlAutoFanStop2ndGenerationManagement oControlManagement = null;

            oControlManagement = ControlAutoFanStop2ndGenerationManagement.Instance;
            if (oControlManagement == null)
            {
                return bIsOk;
            }

            if (oControlManagement.IsSupported == false)
            {
                bIsOk = true;
                return bIsOk;
            }

            if (oControlManagement.Exist == false)
            {
                bIsOk = oControlManagement.Create(false);
                if (bIsOk == false)
                {
                    return bIsOk;
                }
            }

            bIsOk = oControlManagement.Reset();

            return bIsOk;
        }

        /// <summary>
        /// Blank titles return false before the singleton is fetched; an unsupported manager also
        /// gives false.
        /// </summary>
        private bool CheckHighAmperageFanTitle(string targetFanControlTitle)
        {
            bool bIsOk = false;
            ControlHighAmperageFanHeader2ndGenerationManagement oControlManager = null;

            if (string.IsNullOrEmpty(targetFanControlTitle) || string.IsNullOrWhiteSpace(targetFanControlTitle))
            {
                return bIsOk;
            }

            oControlManager = ControlHighAmperageFanHeader2ndGenerationManagement.Instance;
            if (oControlManager == null)
            {
                return bIsOk;
            }

            if (oControlManager.IsSupported == false)
            {
                return bIsOk;
            }

            bIsOk = oControlManager.IsHighAmperageFanTitle(targetFanControlTitle);

            return bIsOk;
        }

        /// <summary>
        /// An unsupported manager counts as success with no change; pbModifyContent stays false on
        /// every early return.
        /// </summary>
        private bool ModifyProfile4HighAmperageFanHeader(int targetFanControlIndex, SmartFanLevels targetFanLevel, ref SmartFanMultiCurveConfig targetSmartFanMultiCurveConfig, out bool pbModifyContent)
        {
            bool bIsOk = false;
            ControlHighAmperageFanHeader2ndGenerationManagement oControlManager = null;

            pbModifyContent = false;

            oControlManager = ControlHighAmperageFanHeader2ndGenerationManagement.Instance;
            if (oControlManager == null)
            {
                return bIsOk;
            }

            if (oControlManager.IsSupported == false)
            {
                bIsOk = true;
                return bIsOk;
            }

            bIsOk = oControlManager.WriteProfile(targetFanControlIndex, targetFanLevel, ref targetSmartFanMultiCurveConfig, out pbModifyContent);

            return bIsOk;
        }

        /// <summary>
        /// Unsupported hardware or a blank header title returns true with an empty title and 0,
        /// which the caller treats as having no entry.
        /// </summary>
        private bool RetrieveHighAmperageFanHeaderInfo(out string pCurrentFanControlTitle, out int pCurrentMinimumDutyCycleValue)
        {
            bool bIsOk = false;
            ControlHighAmperageFanHeader2ndGenerationManagement oControlManager = null;

            pCurrentFanControlTitle = string.Empty;
            pCurrentMinimumDutyCycleValue = 0;

            oControlManager = ControlHighAmperageFanHeader2ndGenerationManagement.Instance;
            if (oControlManager == null)
            {
                return bIsOk;
            }

            if (oControlManager.IsSupported == false)
            {
                bIsOk = true;
                return bIsOk;
            }

            if (string.IsNullOrEmpty(oControlManager.FanControlTitle) || string.IsNullOrWhiteSpace(oControlManager.FanControlTitle))
            {
                bIsOk = true;
                return bIsOk;
            }

            pCurrentFanControlTitle = oControlManager.FanControlTitle;
            if (oControlManager.MinimumDutyCyclePercentage > 0)
            {
                // Scales a 0–100 percentage to 0–255 and rounds: 100 gives 255 and 40 gives 102. A
                // value of 0 or below leaves 0.
                pCurrentMinimumDutyCycleValue = Convert.ToInt32(oControlManager.MinimumDutyCyclePercentage * 2.55);
            }

            bIsOk = true;
            return bIsOk;
        }

        /// <summary>
        /// The list is cleared, then left empty if the module is null, GroupNumber is 0, the
        /// profile manager is null or the count is 0. Each non-blank title is added at most once:
        /// as a VRM/MOS title, as a tachometer-mode index or as a high-amperage title.
        /// </summary>
        private void RetrieveSkipCheckItems(ref List<string> pskipCheckFanControlTitleList)
        {
            ControlVrmMosFanHeader2ndGenerationManagement oVrmMosManager = null;
            ulong motherboardID = 0;
            int exportFanControlCount = 0;
            bool bVrmMosChecking = false;

            if (pskipCheckFanControlTitleList == null)
            {
                return;
            }

            if (pskipCheckFanControlTitleList.Count > 0)
            {
                pskipCheckFanControlTitleList.Clear();
            }

            if (this.m_fanControlManager == null)
            {
                return;
            }
            motherboardID = this.m_fanControlManager.GroupNumber;
            if (motherboardID == 0)
            {
                return;
            }

            if (this.m_fanConfigProfileManager == null)
            {
                return;
            }
            exportFanControlCount = this.m_fanConfigProfileManager.FanControlCount;
            if (exportFanControlCount == 0)
            {
                return;
            }

            oVrmMosManager = new ControlVrmMosFanHeader2ndGenerationManagement();
            // Checked once per board; when it is false, no title is matched as VRM/MOS.
            bVrmMosChecking = oVrmMosManager.IsExist(motherboardID);

            for (int i = 0; i < exportFanControlCount; i++)
            {
                SmartFanMultiCurveConfig fanMultiCurveConfig = new SmartFanMultiCurveConfig();

                this.m_fanConfigProfileManager.Read(i, ref fanMultiCurveConfig);

                if (!string.IsNullOrEmpty(fanMultiCurveConfig.Title) && !string.IsNullOrWhiteSpace(fanMultiCurveConfig.Title))
                {
                    if (bVrmMosChecking && oVrmMosManager.IsFanControlTitle(motherboardID, fanMultiCurveConfig.Title))
                    {
                        pskipCheckFanControlTitleList.Add(fanMultiCurveConfig.Title);
                    }
                    else if (CheckFanConfigMode4TachometerMode(motherboardID, i))
                    {
                        pskipCheckFanControlTitleList.Add(fanMultiCurveConfig.Title);
                    }
                    else if (CheckHighAmperageFanHeaderExist(fanMultiCurveConfig.Title))
                    {
                        pskipCheckFanControlTitleList.Add(fanMultiCurveConfig.Title);
                    }
                }
            }
        }

        /// <summary>
        /// Titles that are not VRM/MOS headers succeed unchanged. Matching ones get the index's
        /// calibration data read and passed to WriteProfile with the target level.
        /// </summary>
        private bool ModifyProfile4VrmMosFanHeader(int targetFanControlIndex, SmartFanLevels targetFanLevel, ref SmartFanMultiCurveConfig targetSmartFanMultiCurveConfig, out bool pbModifyContent)
        {
            bool bIsOk = false;
            ControlVrmMosFanHeader2ndGenerationManagement oVrmMosManager = null;
            ulong motherboardID = 0;

            FanCalibrateDataManagement fanCalibrateManagement = null;
            FanSpeedDataCollection endFanSpeedDataCollection = null;

            pbModifyContent = false;

            if (this.m_fanControlManager == null)
            {
                return bIsOk;
            }
            motherboardID = this.m_fanControlManager.GroupNumber;

            oVrmMosManager = new ControlVrmMosFanHeader2ndGenerationManagement();
            if (oVrmMosManager.IsFanControlTitle(motherboardID, targetSmartFanMultiCurveConfig.Title) == false)
            {
                bIsOk = true;
                return bIsOk;
            }


            // A new calibration manager is built on each call, sized by the module's fan control
            // count.
            fanCalibrateManagement = new FanCalibrateDataManagement(this.m_fanControlManager.FanControlCount);
            endFanSpeedDataCollection = new FanSpeedDataCollection();
            fanCalibrateManagement.Read(targetFanControlIndex, ref endFanSpeedDataCollection);


            bIsOk = oVrmMosManager.WriteProfile(motherboardID, targetFanControlIndex, targetFanLevel,
                                                endFanSpeedDataCollection, ref targetSmartFanMultiCurveConfig, out pbModifyContent);

            return bIsOk;
        }

        /// <summary>
        /// True only when the mode selection reports Tachometer for this group and index; the
        /// lookup's own return value is not used.
        /// </summary>
        private bool CheckTachometerMode(ulong groupNumber, int fanControlIndex)
        {
            FanConfigMode getMode = FanConfigMode.Auto;


            FanConfigModeSelection.GetFanConfigMode(groupNumber, fanControlIndex, out getMode);


            return (getMode == FanConfigMode.Tachometer);
        }

        /// <summary>
        /// Same lookup as CheckTachometerMode, used when building the skip list.
        /// </summary>
        private bool CheckFanConfigMode4TachometerMode(ulong motherboardID, int fanControlIndex)
        {
            FanConfigMode targetMode = FanConfigMode.Auto;


            FanConfigModeSelection.GetFanConfigMode(motherboardID, fanControlIndex, out targetMode);


            return (targetMode == FanConfigMode.Tachometer);
        }

        /// <summary>
        /// Unlike CheckHighAmperageFanTitle, this neither rejects blank titles nor checks
        /// IsSupported, and any exception gives false.
        /// </summary>
        private bool CheckHighAmperageFanHeaderExist(string targetFanControlTitle)
        {
            bool bIsOk = false;
            ControlHighAmperageFanHeader2ndGenerationManagement oHighAmpFanHeaderManager = null;

            try
            {
                oHighAmpFanHeaderManager = ControlHighAmperageFanHeader2ndGenerationManagement.Instance;
                if (oHighAmpFanHeaderManager != null)
                {
                    bIsOk = oHighAmpFanHeaderManager.IsHighAmperageFanTitle(targetFanControlTitle);
                }
            }
            catch (Exception)
            {
                bIsOk = false;
            }

            return bIsOk;
        }
    }
}
