/*
 * Hosts four fan-level buttons that read a smart fan level (Silent, Standard, Performance, Turbo)
 * from a stored profile and apply a new one to the board's fan headers. Construction sets up the
 * fan control manager and the profile objects. The first Loaded event defers reading the current
 * level, passing the high-amperage header entry and the titles of VRM or tachometer headers to
 * that read. A click writes the new level on a BackgroundWorker and rewrites each header's profile
 * by its kind. It then pushes level-control settings to the hardware and resets auto fan stop
 * while a busy dialog is shown. FanLevel is shared by the load and click paths, and Changed
 * bubbles after each background apply ends.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.VRM;
using Norrano.MetroControls;
using ThermalConsole.Languages;


namespace ThermalConsole.Features
{
    /// <summary>
    /// Interaction logic for SmartFan3rdGenerationUserControl.xaml
    /// </summary>
    public partial class SmartFan3rdGenerationUserControl : UserControl
    {
        #region -- Private Members --

        /// <summary>
        /// Source of hardware info (fan control count, group number) and the target of the Set
        /// calls that apply settings. It is supplied by the caller or created in InitObjects, and
        /// is disposed on dispatcher shutdown in either case.
        /// </summary>
        private Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule m_fanControlManager = null;
        /// <summary>
        /// Reads and writes the level-wide profile. It is created once support is confirmed, and it
        /// creates a new profile when none exists yet.
        /// </summary>
        private SmartFanDataPointConfigProfileCreator m_smartFanConfigProfileCreator = null;
        /// <summary>
        /// Per-fan profile store indexed 0..FanControlCount-1. Both background loops and
        /// RetrieveSkipCheckItems read configs from it by that index.
        /// </summary>
        private SmartFanDataPointConfigProfileManagement m_fanConfigProfileManager = null;
        /// <summary>
        /// Created inside the first deferred load, so a click handled before that runs the apply
        /// without showing or closing a busy dialog.
        /// </summary>
        private AsyncProgressDialogManager m_busyProgressDialogManager = null;
        /// <summary>
        /// Reports whether any flow indicator exists, which chooses the Write overload used for a
        /// new level.
        /// </summary>
        private FanTachometerTypeManagement m_fanTachometerTypeManager = null;
        /// <summary>
        /// Stays null until it is passed to the constructor or created lazily by
        /// InitHighAmperageFanHeaderManagementObject on first use.
        /// </summary>
        private ControlHighAmperageFanHeader3rdGenerationManagement m_highAmperageFanHeaderManager = null;

        #endregion // -- Private Members --


        #region -- Overriding Routed Event --

        // 宣告路由事件
        public static readonly RoutedEvent ChangedEvent = EventManager.RegisterRoutedEvent("Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SmartFan3rdGenerationUserControl));
        // 提供CLR事件包裝,附加/移除處理函式
        public event RoutedEventHandler Changed
        {
            // Handlers are stored by the routed event system, so listeners on parent elements also
            // receive Changed as it bubbles up.
            add { AddHandler(ChangedEvent, value); }
            remove { RemoveHandler(ChangedEvent, value); }
        }

        #endregion // -- Overriding Routed Event --


        #region -- Properties --

        /// <summary>
        /// Set to true by the first Loaded event. Later Loaded events, raised each time the control
        /// is loaded into a tree again, reread the buttons synchronously instead of deferring.
        /// </summary>
        public bool HasLoaded
        {
            get;
            protected set;
        }

        /// <summary>
        /// Level shown by the buttons. Only SelectFanWizardButton sets it, and a clicked level is
        /// compared with it to decide whether anything is written. None means no button is checked.
        /// </summary>
        public SmartFanLevels FanLevel
        {
            get;
            private set;
        }

        #endregion // -- Properties --


        #region -- Constructor --

        /// <summary>
        /// Passes nulls, so InitObjects creates its own fan control manager and the high-amperage
        /// manager is left to lazy creation.
        /// </summary>
        public SmartFan3rdGenerationUserControl()
            : this(null, null)
        {
        }

        public SmartFan3rdGenerationUserControl(Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule oFanControlManager)
            : this(oFanControlManager, null)
        {
        }

        /// <summary>
        /// InitObjects must succeed before handlers are attached, because the Loaded path uses the
        /// profile creator that InitObjects sets up.
        /// </summary>
        public SmartFan3rdGenerationUserControl(Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule oFanControlManager, ControlHighAmperageFanHeader3rdGenerationManagement oControlHighAmperageFanHeaderManager)
        {
            // It calls Init share components for XAML.
            this.InitializeComponent();

            // Starts unloaded with no level, so the first Loaded event takes the deferred branch
            // and no level counts as selected.
            this.HasLoaded = false;
            this.FanLevel = SmartFanLevels.None;
            // When the hardware is unsupported or setup throws, the control is disabled and only
            // the shutdown handler is attached, so the buttons are never initialized.
            if (this.InitObjects(oFanControlManager) == false)
            {
                this.IsEnabled = false;
                this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
                return;
            }

            // A null argument is skipped here, and the high-amperage helpers then create the same
            // manager on demand.
            if (oControlHighAmperageFanHeaderManager != null)
            {
                this.InitHighAmperageFanHeaderManagementObject(oControlHighAmperageFanHeaderManager);
            }

            // Attaching Loaded last means button setup waits until the control enters a visual
            // tree.
            this.InitEventHandlers();
        }
        #endregion //-- Constructor --


        #region -- Routed Event Utilities --

        /// <summary>
        /// Raises Changed from this control with bubbling routing. RunWorkerCompleted calls it
        /// after every apply, whether the apply failed or not.
        /// </summary>
        protected void RaiseChangedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(SmartFan3rdGenerationUserControl.ChangedEvent);
            this.RaiseEvent(args);
        }

        #endregion //-- Routed Event Utilities --


        #region -- Private Methods --

        /// <summary>
        /// Returns true only when the fan control manager reports support and nothing threw. Each
        /// object is created only while its field is still null, so a second call reuses the
        /// earlier instances, and a non-null argument replaces the current manager. On unsupported
        /// hardware only the manager is set, and the profile objects stay null.
        /// </summary>
        private bool InitObjects(Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule oFanControlManager)
        {
            bool bResult = false;
            int fanControlCount = 0;

            try
            {
                if (oFanControlManager != null)
                {
                    this.m_fanControlManager = oFanControlManager;
                }
                else if (this.m_fanControlManager == null)
                {
                    this.m_fanControlManager = new Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule();
                }
                
                if (m_fanControlManager.IsSupported == true)
                {
                    // The header count sizes the per-fan profile manager, which then bounds every
                    // per-fan loop.
                    fanControlCount = m_fanControlManager.HardwareInfo.FanControlCount;

                    if (this.m_smartFanConfigProfileCreator == null)
                    {
                        this.m_smartFanConfigProfileCreator = new SmartFanDataPointConfigProfileCreator(m_fanControlManager);
                    }

                    // A missing profile is created here, so InitFanWizardButton has a profile to
                    // read on the first run.
                    if (this.m_smartFanConfigProfileCreator.IsExist() == false)
                    {
                        this.m_smartFanConfigProfileCreator.CreateNew();
                    }

                    if (this.m_fanConfigProfileManager == null)
                    {
                        this.m_fanConfigProfileManager = new SmartFanDataPointConfigProfileManagement(fanControlCount);
                    }

                    if (this.m_fanTachometerTypeManager == null)
                    {
                        this.m_fanTachometerTypeManager = new FanTachometerTypeManagement();
                    }

                }

                // Returns the support flag itself, so an unsupported board yields false even
                // though nothing threw.
                bResult = this.m_fanControlManager.IsSupported;
            }
            catch
            {
                // Any exception from construction or profile creation is reported as unsupported,
                // which makes the constructor disable the control.
                bResult = false;
            }

            return bResult;
        }


        /// <summary>
        /// ShutdownStarted is attached here on the supported path. The constructor attaches it
        /// itself on the failure path, so the handler is attached once on either path.
        /// </summary>
        private void InitEventHandlers()
        {
            this.Loaded += new RoutedEventHandler(SmartFan3rdGenerationUserControl_Loaded);

            this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
        }
        
        /// <summary>
        /// Init selected buttons
        /// </summary>
        private void InitFanWizardButton()
        {
            SmartFanLevels fanLevel = SmartFanLevels.None;
            Dictionary<string, int> needCheckFanControlTitleDictionary = null;
            string currentFanControlTitle = string.Empty;
            int currentMinimumDutyCycleValue = 0;
            List<string> skipCheckFanControlTitleList = null;

            // The buttons are disabled while the profile is read. If Read throws, the catch in the
            // Loaded handler keeps them disabled.
            this.EnableFanWizardButton(false);

            // Maps the high-amperage header title to its minimum duty on a 0-255 scale. It holds
            // at most one entry and stays empty when that header is unsupported or untitled.
            needCheckFanControlTitleDictionary = new Dictionary<string, int>();
            if ( this.RetrieveHighAmperageFanHeaderInfo(out currentFanControlTitle, out currentMinimumDutyCycleValue) )
            {
                // RetrieveHighAmperageFanHeaderInfo returns true with an empty title when the
                // header is unsupported, so this test keeps that case out of the dictionary.
                if (string.IsNullOrEmpty(currentFanControlTitle) == false && string.IsNullOrWhiteSpace(currentFanControlTitle) == false)
                {
                    needCheckFanControlTitleDictionary.Add(currentFanControlTitle, currentMinimumDutyCycleValue);
                }
            }

            // Holds the titles of VRM/MOS headers and tachometer-mode headers, which are gathered
            // so that Read receives them together with the high-amperage entry.
            skipCheckFanControlTitleList = new List<string>();
            this.RetrieveSkipCheckItems( ref skipCheckFanControlTitleList );

            // Read reports through fanLevel which level the stored profile matches. That value
            // becomes FanLevel through SelectFanWizardButton.
            this.m_smartFanConfigProfileCreator.Read(needCheckFanControlTitleDictionary, skipCheckFanControlTitleList, out fanLevel);

            this.EnableFanWizardButton(true);
            this.SelectFanWizardButton(fanLevel);
        }

        /// <summary>
        /// Base on parameter to set ToggleButtons
        /// </summary>
        private void EnableFanWizardButton(bool bEnable)
        {
            // Switches all four buttons together. It is used around the profile read and on
            // failure.
            this._btnFanLevelSilent.IsEnabled = bEnable;
            this._btnFanLevelStandard.IsEnabled = bEnable;
            this._btnFanLevelPerformance.IsEnabled = bEnable;
            this._btnFanLevelTurbo.IsEnabled = bEnable;
        }

        /// <summary>
        /// Per-level overload. None and any unlisted value match no case, so nothing changes.
        /// </summary>
        private void EnableFanWizardButton(SmartFanLevels level, bool bEnable)
        {
            switch (level)
            {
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
        /// Records the level, checks the matching button and unchecks the other three, so at most
        /// one button is checked. None or an unknown value clears all four. This keeps IsChecked in
        /// step with FanLevel after a click has changed it.
        /// </summary>
        private void SelectFanWizardButton(SmartFanLevels fanLevel)
        {
            this.FanLevel = fanLevel;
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
                    this._btnFanLevelSilent.IsChecked = false;
                    this._btnFanLevelStandard.IsChecked = false;
                    this._btnFanLevelPerformance.IsChecked = false;
                    this._btnFanLevelTurbo.IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Runs on the UI thread from a click handler. It compares the new level with FanLevel,
        /// then takes the flow-indicator info and the old level on the UI thread. Next it shows the
        /// busy dialog, starts the worker and selects the new button at once, so FanLevel moves
        /// ahead of the hardware. If the worker throws, the completion handler restores the old
        /// level.
        /// </summary>
        private void SetupFanLevelAtBackground(object sender, SmartFanLevels newFanLevel)
        {
            bool bAnyFanIndicatorExist = false;
            List<CoolingDeviceTypes> allDevTypes = null;

            // Profile is same as acutal PWM.
            if (this.FanLevel == newFanLevel)
            {
                // Re-set Button Selected ( Image base Button )
                this.SelectFanWizardButton(this.FanLevel);
                // Nothing is written when the level is unchanged, and Changed is not raised on
                // this path.
                return;
            }

            // Get all of supported fan indicator device infos.
            allDevTypes = new List<CoolingDeviceTypes>();
            // When the tachometer manager is null, bAnyFanIndicatorExist stays false and the plain
            // Write overload is used.
            if (this.m_fanTachometerTypeManager != null)
            {
                bAnyFanIndicatorExist = this.m_fanTachometerTypeManager.IsAnyFlowIndicatorExist(ref allDevTypes);
            }

            // Kept so that a failed apply can put the buttons back to the level shown before the
            // click.
            SmartFanLevels oldFanLevel = this.FanLevel;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(
                (o, ea) =>
                {
                    // When flow indicators exist, the detected device types are passed along with
                    // the level.
                    if (bAnyFanIndicatorExist == false)
                    {
                        this.m_smartFanConfigProfileCreator.Write(newFanLevel);
                    }
                    else
                    {
                        this.m_smartFanConfigProfileCreator.Write(newFanLevel, allDevTypes);
                    }

                    // First pass: rewrites each header's profile by its kind. Headers with no mode
                    // settings are skipped, and a failed modification only logs and moves on to
                    // the next header.
                    for (int i = 0; i < this.m_fanConfigProfileManager.FanControlCount; i++)
                    {
                        bool bModifyContent = false;
                        SmartFanDataPointConfig smartFanConfig = null;
                        
                        smartFanConfig = new SmartFanDataPointConfig();
                        this.m_fanConfigProfileManager.Read(i, ref smartFanConfig);

                        if (smartFanConfig.ModeSettings.Count == 0)
                        {
                            continue;
                        }

                        // The high-amperage test runs first, so a header that is both
                        // high-amperage and in tachometer mode is handled as high-amperage.
                        if (this.CheckHighAmperageFanTitle(smartFanConfig.Title) == true)
                        {
                            // Modified Profie to match High Amperage Fan Header

                            if (this.ModifyProfile4HighAmperageFanHeader(i, newFanLevel, ref smartFanConfig, out bModifyContent) == false)
                            {
                                System.Console.WriteLine("ModifyProfile4HighAmperageFanHeader is failed.");
                                continue;
                            }

                            System.Console.WriteLine("ModifyProfile4HighAmperageFanHeader is successful.");
                        }
                        else if (CheckTachometerMode(this.m_fanControlManager.HardwareInfo.GroupNumber, i) == true)
                        {
                            // Tachometer-mode headers are only marked and saved here, and the
                            // second pass skips them.
                            smartFanConfig.Mode = FanConfigMode.TachometerControl;
                            this.m_fanConfigProfileManager.Write(i, smartFanConfig);
                        }
                        else
                        {
                            // Every other header goes to the VRM helper. That helper returns true
                            // without changes when the title is not a VRM/MOS header, so ordinary
                            // headers also log success here.
                            if (this.ModifyProfile4VrmMosFanHeader(i, newFanLevel, ref smartFanConfig, out bModifyContent) == false)
                            {
                                System.Console.WriteLine("ModifyProfile4VrmMosFanHeader is failed.");
                                continue;
                            }

                            System.Console.WriteLine("ModifyProfile4VrmMosFanHeader is successful.");
                        }
                    }

                    // Set up mode control for current PWM per FAN.
                    
                    int idxOfMode = 0;
                    // Second pass: rereads each config from the profile manager, so changes saved
                    // in the first pass are what get applied.
                    for (int i = 0; i < this.m_fanConfigProfileManager.FanControlCount; i++)
                    {
                        SmartFanDataPointConfig smartFanConfig = new SmartFanDataPointConfig();
                        this.m_fanConfigProfileManager.Read(i, ref smartFanConfig);

                        // VRM and Tachometer control mode are needed skip apply.
                        if (smartFanConfig.Mode == FanConfigMode.VrmControl
                            || smartFanConfig.Mode == FanConfigMode.TachometerControl)
                        {
                            // VRM and tachometer headers receive no level-control settings here.
                            continue;
                        }
                        // Level Control
                        idxOfMode = smartFanConfig.IndexOfModeSettings(FanConfigMode.LevelControl);
                        // The code treats -1 as having no level-control entry, and such a header
                        // is left unchanged.
                        if (idxOfMode != -1)
                        {
                            this.m_fanControlManager.Set(i, smartFanConfig.ModeSettings[idxOfMode]);
                        }
                    }
                    
                    // Auto fan stop is reset after every level change. Its bool result is ignored,
                    // so a failed reset does not put an error in the completion arguments.
                    this.ResetDefaultAutoFanStopMode();

                    return;
                }
            );

            // Runs on the UI thread, because the worker was started there. The dialog is closed
            // first, so it closes on success and on error alike.
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                            (o, ea) =>
                            {
                                if (this.m_busyProgressDialogManager != null)
                                {
                                    this.m_busyProgressDialogManager.Close();
                                }

                                // A level that failed to be written is not shown as applied.
                                if (ea.Error != null)
                                {
                                    this.SelectFanWizardButton(oldFanLevel);
                                }

                                // Raised on success and on failure, so listeners refresh after
                                // every completed apply.
                                this.RaiseChangedEvent();

                                return;
                            }
            );

            // The caption and message are chosen for the new level before the dialog is shown.
            if (this.m_busyProgressDialogManager != null)
            {
                string strCaption;
                string strMessage;

                // srting number : from language file
                SmartFanText.GetSmartFanAutoBusyIndicatorString(this, true, newFanLevel, out strCaption, out strMessage); 

                this.m_busyProgressDialogManager.Show(strCaption, strMessage);
            }

            // The worker starts before the new button is selected. Completion is posted to this
            // same UI thread, so it cannot run until this method returns, and a revert in
            // RunWorkerCompleted comes after this selection, not before it.
            worker.RunWorkerAsync();

            this.SelectFanWizardButton(newFanLevel);
        }

        #endregion // -- Private Methods --


        #region -- Event Handlers --

        /// <summary>
        /// On the first load, the read is queued with BeginInvoke at Normal priority, so it runs
        /// after the current dispatcher work, and the busy dialog manager is created inside it.
        /// Later loads reread the profile directly.
        /// </summary>
        private void SmartFan3rdGenerationUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.HasLoaded == false)
                {
                    this.HasLoaded = true;

                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                        () =>
                        {
                            try
                            {
                                if (this.m_busyProgressDialogManager == null)
                                {
                                    this.m_busyProgressDialogManager = new AsyncProgressDialogManager(this);
                                }

                                // Init selected buttons
                                this.InitFanWizardButton();
                            }
                            catch
                            {
                                // The queued action runs later, outside the outer try, so this
                                // inner catch is what leaves the buttons disabled if it throws.
                                this.EnableFanWizardButton(false);
                            }
                        }
                        ));
                }
                else
                {
                    // Init selected buttons
                    this.InitFanWizardButton();
                }
            }
            catch
            {
                // Catches a failed synchronous reread on later loads.
                this.EnableFanWizardButton(false);
            }

        }

        private void SmartFanUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            System.Console.WriteLine("SmartFanUserControl: Add extra code here");
        }

        /// <summary>
        /// Disposes the objects this control holds when the dispatcher begins shutting down,
        /// including a fan control manager passed in by the caller. Null fields are skipped.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // dispose objects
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
        /// Each click handler passes a fixed level, and SetupFanLevelAtBackground decides whether
        /// anything is written.
        /// </summary>
        private void FanLevelSilent_Click(object sender, RoutedEventArgs e)
        {
            this.SetupFanLevelAtBackground(sender, SmartFanLevels.Silent);
        }

        private void FanLevelStandard_Click(object sender, RoutedEventArgs e)
        {
            this.SetupFanLevelAtBackground(sender, SmartFanLevels.Standard);
        }

        private void FanLevelPerformance_Click(object sender, RoutedEventArgs e)
        {
            this.SetupFanLevelAtBackground(sender, SmartFanLevels.Performance);
        }

        private void FanLevelTurbo_Click(object sender, RoutedEventArgs e)
        {
            this.SetupFanLevelAtBackground(sender, SmartFanLevels.Turbo);
        }

        #endregion // -- Event Handlers --

        /// <summary>
        /// Returns false when the singleton is missing or creating its config fails, and true when
        /// auto fan stop is unsupported. Otherwise it returns the result of Reset. A missing config
        /// is created with Create(false) before Reset is called.
        /// </summary>
        private bool ResetDefaultAutoFanStopMode()
        {
            bool bResult = false;

            // AutoFanStop3rd component.
            Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.ControlAutoFanStop3rdGenerationManagement oAutoFanStop3rd = null;


            oAutoFanStop3rd = Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.ControlAutoFanStop3rdGenerationManagement.Instance;

            // Check componenet is null, return.
            if (oAutoFanStop3rd == null)
            {
                return bResult;
            }
            // Unsupported hardware is reported as success with nothing reset.
            if (oAutoFanStop3rd.IsSupported == false)
            {
                bResult = true;
                return bResult;
            }

            // Config file doesn't exist, create new one
            if (oAutoFanStop3rd.Exist == false)
            {
                bResult = oAutoFanStop3rd.Create(false);
                if (bResult == false)
                {
                    return bResult;
                }
            }
            
            bResult = oAutoFanStop3rd.Reset();
            return bResult;
        }


        #region -- HighAmperageFanHeader --
        /// <summary>
        /// A null argument keeps the existing manager and creates one only when none exists. It
        /// returns false only if construction throws, which is why the helpers can call it before
        /// each use.
        /// </summary>
        private bool InitHighAmperageFanHeaderManagementObject(ControlHighAmperageFanHeader3rdGenerationManagement oControlHighAmperageFanHeaderManager)
        {
            bool bResult = false;

            try
            {
                if (oControlHighAmperageFanHeaderManager != null)
                {
                    this.m_highAmperageFanHeaderManager = oControlHighAmperageFanHeaderManager;
                }
                else if (this.m_highAmperageFanHeaderManager == null)
                {
                    this.m_highAmperageFanHeaderManager = new ControlHighAmperageFanHeader3rdGenerationManagement();
                }

                bResult = true;

            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Returns true only for a non-blank title that a supported manager recognizes as the
        /// high-amperage header. Every early exit returns false.
        /// </summary>
        private bool CheckHighAmperageFanTitle(string targetFanControlTitle)
        {
            bool bResult = false;

            // NULL string.
            if (string.IsNullOrEmpty(targetFanControlTitle) || string.IsNullOrWhiteSpace(targetFanControlTitle))
            {
                return bResult;
            }

            // get manager.
            if (this.InitHighAmperageFanHeaderManagementObject(null) == false)
            {
                return bResult;
            }
            if (this.m_highAmperageFanHeaderManager == null)
            {
                return bResult;
            }
            if (this.m_highAmperageFanHeaderManager.IsSupported == false)
            {
                return bResult;
            }

            // get fan title info.
            bResult = m_highAmperageFanHeaderManager.IsHighAmperageFanTitle(targetFanControlTitle);

            return bResult;
        }

        /// <summary>
        /// Returns false when the manager cannot be obtained. Without high-amperage support it
        /// returns true with pbModifyContent false, so the caller logs success with no change.
        /// Otherwise WriteProfile edits the config passed by ref.
        /// </summary>
        private bool ModifyProfile4HighAmperageFanHeader(int targetFanControlIndex, SmartFanLevels targetFanLevel, ref SmartFanDataPointConfig targetSmartFanConfig, out bool pbModifyContent)
        {
            bool bResult = false;
            pbModifyContent = false;

            // get manager.
            bResult = InitHighAmperageFanHeaderManagementObject(null);
            if (bResult == false)
            {
                return bResult;
            }
            if (this.m_highAmperageFanHeaderManager == null)
            {
                return bResult;
            }

            // check information.
            if (this.m_highAmperageFanHeaderManager.IsSupported == false)
            {
                bResult = true;
                return bResult;
            }

            // modify profile.
            bResult = this.m_highAmperageFanHeaderManager.WriteProfile(targetFanControlIndex, targetFanLevel, ref targetSmartFanConfig, out pbModifyContent);


            return bResult;
        }

        /// <summary>
        /// Returns false only when the manager cannot be created. Unsupported hardware or a blank
        /// title yields true with an empty title and a duty of zero.
        /// </summary>
        private bool RetrieveHighAmperageFanHeaderInfo(out string pCurrentFanControlTitle, out int pCurrentMinimumDutyCycleValue)
        {
            bool bResult = false;
            pCurrentFanControlTitle = string.Empty;
            pCurrentMinimumDutyCycleValue = 0;

            // get manager.
            bResult = InitHighAmperageFanHeaderManagementObject(null);
            if (bResult == false)
            {
                return bResult;
            }
            if (this.m_highAmperageFanHeaderManager == null)
            {
                return bResult;
            }

            // check fan title information.
            if (this.m_highAmperageFanHeaderManager.IsSupported == false)
            {
                bResult = true;
                return bResult;
            }
            if (string.IsNullOrEmpty(this.m_highAmperageFanHeaderManager.FanControlTitle)
                || string.IsNullOrWhiteSpace(this.m_highAmperageFanHeaderManager.FanControlTitle)) 
            {
                bResult = true;
                return bResult;
            }

            // retrieve information.
            pCurrentFanControlTitle = this.m_highAmperageFanHeaderManager.FanControlTitle;
            // A percentage of 0 or less leaves the duty at 0.
            if (this.m_highAmperageFanHeaderManager.MinimumDutyCyclePercentage > 0)
            {
                // Scales a percentage to 0-255: 20% gives 51 and 100% gives 255. Convert.ToInt32
                // rounds to the nearest integer instead of truncating.
                pCurrentMinimumDutyCycleValue = Convert.ToInt32( this.m_highAmperageFanHeaderManager.MinimumDutyCyclePercentage * 2.55 );
            }
            


            return bResult;
        }

        #endregion

        /// <summary>
        /// Fills the caller's list with the titles of headers that are VRM/MOS headers on this
        /// board or that run in tachometer mode. A non-empty list is cleared first. A missing
        /// manager, group number 0 or zero fans leave the list empty, and a null list is left
        /// untouched.
        /// </summary>
        private void RetrieveSkipCheckItems(ref List<string> pskipCheckFanControlTitleList)
        {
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

            // mother board id.
            ulong motherboardID = this.m_fanControlManager.HardwareInfo.GroupNumber;
            if (motherboardID == 0)
            {
                return;
            }

            if (this.m_fanConfigProfileManager == null)
            {
                return;
            }
            
            // fan control count.
            int fanControlCount = this.m_fanConfigProfileManager.FanControlCount;
            if (fanControlCount == 0)
            {
                return;
            }


            // generic: VRM/MOS.
            ControlVrmMosFanHeader3rdGenerationManagement vrmManagement = new ControlVrmMosFanHeader3rdGenerationManagement();
            // is existed.
            bool isVRMExist = vrmManagement.IsExist(motherboardID);


            // VRM existence is checked once for the whole board. For each fan the VRM title test
            // runs before the tachometer test, and only one of them adds that fan's title.
            for (int idxOfFan = 0; idxOfFan < fanControlCount; idxOfFan++)
            {
                SmartFanDataPointConfig smartFanConfig = new SmartFanDataPointConfig();
                this.m_fanConfigProfileManager.Read(idxOfFan, ref smartFanConfig);

                if (string.IsNullOrEmpty(smartFanConfig.Title)
                    || string.IsNullOrWhiteSpace(smartFanConfig.Title))
                {
                    // Blank titles are never listed, even for headers in tachometer mode.
                    continue;
                }

                if (isVRMExist == true)
                {
                    if (vrmManagement.IsFanControlTitle(motherboardID, smartFanConfig.Title) == true)
                    {
                        pskipCheckFanControlTitleList.Add(smartFanConfig.Title);
                        continue;
                    }
                }


                if (CheckFanConfigMode4TachometerMode(motherboardID, idxOfFan) == true)
                {
                    pskipCheckFanControlTitleList.Add(smartFanConfig.Title);
                    continue;
                }
            }

            return;
        }

        /// <summary>
        /// Returns true without changes when the title is not a VRM/MOS header on this board.
        /// Otherwise it reads the header's calibrated fan speed data and passes it, with the level,
        /// to the VRM WriteProfile, which edits the config by ref.
        /// </summary>
        private bool ModifyProfile4VrmMosFanHeader(int targetFanControlIndex, SmartFanLevels targetFanLevel, ref SmartFanDataPointConfig targetSmartFanConfig, out bool pbModifyContent)
        {
            bool bResult = false;
            pbModifyContent = false;
            if (this.m_fanControlManager == null)
            {
                return bResult;
            }

            // motherboard id.
            ulong motherboardID = m_fanControlManager.HardwareInfo.GroupNumber;
            // VRM component.
            ControlVrmMosFanHeader3rdGenerationManagement vrmManagement = new ControlVrmMosFanHeader3rdGenerationManagement();

            // check fan control header title.
            if (vrmManagement.IsFanControlTitle(motherboardID, targetSmartFanConfig.Title) == false)
            {
                bResult = true;
                return bResult;
            }


            // Sized by the hardware's fan count, and read at the same index as the profile.
            FanCalibrateDataManagement fanCalibrateManager = new FanCalibrateDataManagement(m_fanControlManager.HardwareInfo.FanControlCount);
            // FPWM.
            FanSpeedDataCollection columnHeadings = new FanSpeedDataCollection();
            fanCalibrateManager.Read(targetFanControlIndex, ref columnHeadings);

           

            // modify profile.
            bResult = vrmManagement.WriteProfile(motherboardID, targetFanControlIndex, targetFanLevel, columnHeadings, ref targetSmartFanConfig, out pbModifyContent);
            return bResult;
        }

        /// <summary>
        /// Looks up the header's mode in the board's mode selection. The out parameter replaces the
        /// LevelControl initial value, and only TachometerControl yields true.
        /// </summary>
        private bool CheckTachometerMode(ulong groupNumber, int fanControlIndex)
        {
            FanConfigMode fanConfigMode = FanConfigMode.LevelControl;
            FanConfigModeSelection.GetFanConfigMode(groupNumber, fanControlIndex, out fanConfigMode);
            return fanConfigMode == FanConfigMode.TachometerControl ? true : false;
        }

        /// <summary>
        /// Same test as CheckTachometerMode, used on the skip-list path with the board's group
        /// number.
        /// </summary>
        private bool CheckFanConfigMode4TachometerMode(ulong motherboardID, int fanControlIndex)
        {
            FanConfigMode fanConfigMode = FanConfigMode.LevelControl;
            FanConfigModeSelection.GetFanConfigMode(motherboardID, fanControlIndex, out fanConfigMode);
            return fanConfigMode == FanConfigMode.TachometerControl ? true : false;
        }
    }
}
