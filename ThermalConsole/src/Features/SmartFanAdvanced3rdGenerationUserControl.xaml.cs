/*
 * Code-behind for a WPF page that edits how each fan header is driven: a Smart curve chart, a
 * fixed RPM and a stair-step chart, each on its own tab. The constructor reads the header count,
 * sizes the profile and calibration stores by it, creates profiles when none are stored, and wires
 * Loaded, Unloaded and dispatcher shutdown. The first Loaded queues chart and mode setup on the
 * dispatcher. Every Loaded starts the live-reading timer and attaches auto-fan-stop handlers, and
 * every Unloaded stops the timer, discards unsaved edits and detaches the handlers. Tab changes,
 * header buttons and Apply or Cancel read the stored profile for FanControlIndex and compare its
 * mode with the chosen tab before they save, reload or open a dialog, and most of them end by
 * refreshing or resetting the unsaved-change flag. A fixed-RPM Apply hands its target to a
 * BackgroundWorker; only one runs at a time, and the chart and Smart tab are disabled while it
 * runs.
 */
using System;




using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;





namespace ThermalConsole.Features

{
   public partial class SmartFanAdvanced3rdGenerationUserControl: System.Windows.Controls.UserControl

    {

        #region Fields

        /// <summary>
        /// Gives the hardware info (group number, temperature input count) and takes mode settings
        /// through Set. It is the host's object when one is passed in, and the title manager is
        /// built on it when none is passed.
        /// </summary>
        private Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule m_fanControlManager = null;

        /// <summary>
        /// Holds the stored mode settings for each header, read and written by header index. It is
        /// sized by the header count, its ProfilesChanged event is handled, and it is disposed when
        /// the dispatcher shuts down.
        /// </summary>
        private Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfigProfileManagement m_fanConfigProfileManager = null;

        /// <summary>
        /// Holds calibration data for each header. Where IsExist is false for a header, the
        /// fixed-RPM tab and the table double-click queue the calibration window instead of going
        /// on. A header's data is deleted when its profile can't be read.
        /// </summary>
        private Norrano.SIV.Profile.CoolingDevice.Fan.Depositary.FanCalibrateDataManagement m_fanCalibrateDataManager = null;

        /// <summary>
        /// The live-reading source. A host-supplied one is used as it is; only one built here gets
        /// Initialize.
        /// </summary>
        private Norrano.Engine.EnvironmentControl.HardwareMonitor.HardwareMonitorControlModule m_hardwareMonitorManager = null;

        private ThermalConsole.Utilities.Fan.FanTachometerTitleManagement m_fanTachometerTitleManager = null;

        /// <summary>
        /// Assigned through InitAutoFanStopManagementObject with the shared Instance. SetupAsync is
        /// called after a temperature input change, and its events are attached on each Loaded and
        /// detached on each Unloaded.
        /// </summary>
        private Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.ControlAutoFanStop3rdGenerationManagement m_autoFanStopManager = null;

        /// <summary>
        /// Stays non-null from StartBackgroundWorker onward. While it is set, a further
        /// StartBackgroundWorker call returns at once, so a second Apply is dropped, not queued.
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_backgroundWorker = null;

        /// <summary>
        /// Created lazily inside the first Loaded's queued block, with this control passed to it.
        /// </summary>
        private Norrano.MetroControls.AsyncProgressDialogManager m_busyProgressDialogManager = null;

        private ThermalConsole.MetroDialog.Structures.FanControlConfigurationSynchronizedSelection m_fanControlConfigurationSynchronizedSelection = null;

        private Norrano.HardwareMonitor.Mediator.Hardware.GraphicsCard.RegGraphicsCardMediator m_graphicsCardMediator = null;

        private System.Collections.Generic.Dictionary<int, string> m_temperatureTitleTable = null;

        private Norrano.EnvironmentControl.Common.HardwareMonitor.HardwareMonitoredDataQueue m_soundHardwareMonitoredDataQueueManager = null;

        private Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartGuardianFanControlCalibrationStatus m_fanControlCalibrationStatus = null;

        /// <summary>
        /// Created here but not started. Every Loaded starts it and every Unloaded stops it, so
        /// ticks only run while the page is shown.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_hardwareMonitorDispatcherTimer = null;

        /// <summary>
        /// The live readings come half a second after the page shows, then every second.
        /// </summary>
        private const int VAL_QUICK_SCANTIME = 500;

        private const int VAL_SCANTIME = 1000;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the fan controller, hardware monitor and header titles the host shares; any passed
        /// as null is created here. A board with no stored fan profiles gets new ones first.
        /// </summary>
        public SmartFanAdvanced3rdGenerationUserControl(Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule oFanControlManager,
                                                        Norrano.Engine.EnvironmentControl.HardwareMonitor.HardwareMonitorControlModule oHardwareMonitorManager,
                                                        ThermalConsole.Utilities.Fan.FanTachometerTitleManagement oFanTachometerTitleManager)
        {
            // The header count sizes both stores and the header buttons, so it is read once,
            // before any of them is built.
            int fanControlCount = 0;

            InitializeComponent();

            // A null argument gets a new module. Everything built after this line depends on
            // m_fanControlManager not being null.
            this.m_fanControlManager = oFanControlManager ?? new Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.SmartGuardianFanControlCoordinateSystemModule();

            this.m_hardwareMonitorManager = oHardwareMonitorManager;
            if (this.m_hardwareMonitorManager == null)
            {
                this.m_hardwareMonitorManager = new Norrano.Engine.EnvironmentControl.HardwareMonitor.HardwareMonitorControlModule();
                // Only a monitor created here is initialized. A host-supplied monitor is taken as
                // already initialized.
                this.m_hardwareMonitorManager.Initialize(Norrano.Engine.EnvironmentControl.HardwareMonitor.HardwareMonitorSourceTypes.SmartGuardian, true);
            }

            this.m_fanTachometerTitleManager = oFanTachometerTitleManager ?? new ThermalConsole.Utilities.Fan.FanTachometerTitleManagement(this.m_fanControlManager);

            fanControlCount = this.RetrieveFanControlCount();
            this.m_fanConfigProfileManager = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfigProfileManagement(fanControlCount);
            // Subscribed before GenerateNewProfile runs, so any ProfilesChanged raised while
            // profiles are generated already reaches the handler.
            this.m_fanConfigProfileManager.ProfilesChanged += this.SmartFanConfigProfile_ProfilesChanged;
            this.m_fanCalibrateDataManager = new Norrano.SIV.Profile.CoolingDevice.Fan.Depositary.FanCalibrateDataManagement(fanControlCount);

            // A board with no stored profiles gets them here, before anything below reads a
            // header's mode or charts.
            if (this.m_fanConfigProfileManager.IsExist() == false)
            {
                this.GenerateNewProfile();
            }

            this.InitAutoFanStopManagementObject(Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.ControlAutoFanStop3rdGenerationManagement.Instance);
            this.InitRegGraphicsCardMediator();
            this.InitBrush4FanStressTableListView();

            // The range object for the fixed-RPM chart axis is created empty here.
            this.LinearAxisRangeX4RpmFixedMode = new ThermalConsole.Utilities.LinearAxisRange();

            this.m_hardwareMonitorDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            // Only the Tick handler is attached here. Start and Stop are left to the Loaded and
            // Unloaded handlers.
            this.m_hardwareMonitorDispatcherTimer.Tick += this.HardwareMonitorDispatcherTimer_Tick;

            this.CreateFanControlIndexButton(fanControlCount);

            // The Loaded and Unloaded pair can fire many times as the page is shown and hidden.
            // Shutdown is hooked on the dispatcher, so the profile store is disposed at
            // application exit even if Unloaded never comes.
            this.Loaded += this.SmartFanAdvanced3rdGenerationUserControl_Loaded;
            this.Unloaded += this.SmartFanAdvanced3rdGenerationUserControl_Unloaded;
            this.Dispatcher.ShutdownStarted += this.Dispatcher_ShutdownStarted;
        }

        #endregion

        #region Properties and Events

        /// <summary>
        /// Raised when the fan picture is clicked on a board whose temperature inputs can't be chosen.
        /// </summary>
        public event ThermalConsole.Utilities.Fan.FanPositionButtonClickedEventHandler FanPositionButtonClicked;

        /// <summary>
        /// Raised when the fan picture is clicked on a board whose fans may take any temperature input.
        /// </summary>
        public event ThermalConsole.Utilities.Fan.FanAndTemperatureInputPositionButtonClickedEventHandler FanAndTemperatureInputPositionButtonClicked;

        /// <summary>
        /// Set true on the first Loaded, before the queued setup runs. It makes the one-time setup
        /// run once and lets later tab changes go through the apply procedure.
        /// </summary>
        public bool HasLoaded { get; protected set; }

        /// <summary>
        /// The temperature input Cancel goes back to.
        /// </summary>
        public int OriginalTemperatureInputSelection { get; protected set; }

        /// <summary>
        /// Set when the stored profiles were changed while the page was not shown (the Smart Fan Auto
        /// page, another program); the next Loaded reloads them.
        /// </summary>
        public bool ProfilesHaveChanged { get; set; }

        /// <summary>
        /// Refreshed from InitModeSwitch whenever the page loads, the header changes or settings
        /// are reloaded.
        /// </summary>
        public Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes FanSpeedControlMode { get; protected set; }

        /// <summary>
        /// Where the shown header's fan is mounted; the fan picture shows it.
        /// </summary>
        public ThermalConsole.Utilities.Fan.FanPositions FanPosition
        {
            // Passes straight through to the fanMountingPoint control, so the page and the picture
            // can't disagree.
            get
            {
                return this.fanMountingPoint.FanPosition;
            }

            set
            {
                this.fanMountingPoint.FanPosition = value;
            }
        }

        /// <summary>
        /// The folder profiles were last saved to or loaded from.
        /// </summary>
        public string ProfileDirectory { get; set; }

        private bool ShowAutoFanStopBusyProgressDialog { get; set; }

        #endregion

        /// <summary>
        /// Stores a new temperature input for the current header. The picture is updated first. The
        /// profile is then read, and when the stored input already matches, only
        /// OriginalTemperatureInputSelection is updated. Otherwise the selection is saved, written
        /// into the profile, the input is marked for use, the unsaved flag is reset, and auto fan
        /// stop is set up again.
        /// </summary>
        private void HandleOnTemperatureInputSelection(int newTemperatureInputSelectedIndex)

        {

            int iFanCtrlID = 0;

            Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig fanConfigMode = null;

            bool bCheckSupported4AutoFanStop = false;


            // The picture shows the new input at once, even when saving below fails or returns
            // early.
            if (fanMountingPoint != null)

            {

                fanMountingPoint.TemperatureInputSelectedIndex = newTemperatureInputSelectedIndex;

            }


            iFanCtrlID = FanControlIndex;


            try

            {

                fanConfigMode = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig();


                m_fanConfigProfileManager.Read(iFanCtrlID, ref fanConfigMode);

            }

            catch (Exception ex)

            {

                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Warning);


                // An unreadable profile is treated as damaged: the header's calibration data is
                // dropped and a new profile is generated before reading again. This second Read
                // has no catch, so a repeated failure leaves the method as an exception.
                m_fanCalibrateDataManager.Delete(iFanCtrlID);


                this.GenerateNewProfile(iFanCtrlID);


                m_fanConfigProfileManager.Read(iFanCtrlID, ref fanConfigMode);

            }



            // Picking the input that is already stored saves nothing. It only makes this input the
            // one Cancel returns to.
            if (fanConfigMode.TemperatureInputSelection == newTemperatureInputSelectedIndex)

            {

                this.OriginalTemperatureInputSelection = newTemperatureInputSelectedIndex;

                return;

            }


            // A false result stops the change before the profile is touched, so the stored profile
            // keeps its old input.
            if (this.SaveTemperatureInputSelection(iFanCtrlID, newTemperatureInputSelectedIndex) == false)

            {

                return;

            }




            try

            {

                // The converter edits fanConfigMode in place. The same object is then written and
                // later passed to SetupAsync.
                Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfigConverter.ChangeTemperatureInputSelectedIndex(newTemperatureInputSelectedIndex, ref fanConfigMode);


                m_fanConfigProfileManager.Write(iFanCtrlID, fanConfigMode);



                this.ChangeUseFlag(newTemperatureInputSelectedIndex, Norrano.HardwareMonitor.Hardware.HardwareMonitorUseFlags.Use);

            }

            catch (Exception ex)

            {

                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Warning);

            }

            finally

            {

                // Runs whether the write succeeded or not, so the page never shows this change as
                // unsaved.
                this.ResetUnsavedChangeFlag();

            }




            // Runs even when the write above failed and was logged. SetupAsync is then given the
            // config as edited in memory.
            bCheckSupported4AutoFanStop = this.CheckSupported4AutoFanStopWithCalibrationData(iFanCtrlID);

            this.m_autoFanStopManager.SetupAsync(fanConfigMode, bCheckSupported4AutoFanStop);

        }





        /// <summary>
        /// Reads the stored Smart settings of the current header and compares their
        /// DeltaTemperature with the chart's present interval. It returns true only when they
        /// differ, and false when no Smart settings exist or the read throws.
        /// </summary>
        private bool CheckConfigurationChange4DeltaTemperatureInterval()

        {

            bool bConfigChange = false;

            Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig fanConfigMode = null;

            int iDataPointSetIndex = 0;


            try

            {

                fanConfigMode = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig();


                this.m_fanConfigProfileManager.Read(this.FanControlIndex, ref fanConfigMode);


                iDataPointSetIndex = fanConfigMode.IndexOfModeSettings(Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart);

                if (iDataPointSetIndex >= 0)

                {

                    // IndexOfModeSettings returns a negative index when the mode is absent, so
                    // only a found Smart entry is compared.
                    bConfigChange = this.CheckConfigurationChange4DeltaTemperatureInterval(

                        this.FanControlIndex, fanConfigMode.ModeSettings[iDataPointSetIndex].DeltaTemperature);

                }

            }

            catch

            {

                bConfigChange = false;

            }


            return bConfigChange;

        }





        /// <summary>
        /// fanControlIndex takes no part in the result. Only the given interval and the chart's
        /// current interval are compared, for example 2 against 1 gives true.
        /// </summary>
        private bool CheckConfigurationChange4DeltaTemperatureInterval(int fanControlIndex, int targetDeltaTemperatureInterval)

        {

            return (targetDeltaTemperatureInterval != this.ucSmartFanPlotModel.DeltaTemperatureInterval);

        }





        /// <summary>
        /// Puts the chart's temperature interval back to the stored Smart value, so Cancel also
        /// drops interval edits. For example, a stored DeltaTemperature of 2 sets the chart to 2.
        /// </summary>
        private void ResetConfigurationChange4DeltaTemperatureInterval()

        {

            Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig fanConfigMode = null;

            double dDeltaTemperatureInterval = 0.0;

            int iDataPointSetIndex = 0;


            try

            {

                fanConfigMode = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig();


                this.m_fanConfigProfileManager.Read(this.FanControlIndex, ref fanConfigMode);


                iDataPointSetIndex = fanConfigMode.IndexOfModeSettings(Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart);

                // With no Smart entry the value stays 0.0, and that 0.0 is what gets applied to
                // the chart.
                if (iDataPointSetIndex >= 0)

                {

                    dDeltaTemperatureInterval = fanConfigMode.ModeSettings[iDataPointSetIndex].DeltaTemperature;

                }

            }

            catch

            {

                // A failed read falls back to an interval of 1, not 0.
                dDeltaTemperatureInterval = 1;

            }


            this.ucSmartFanPlotModel.DeltaTemperatureInterval = dDeltaTemperatureInterval;

        }





        /// <summary>
        /// Pushes a fan speed into RpmFixedModeFanSpeed. An equal value is stepped up by 100 and
        /// back, so the setter sees two real changes and anything that reacts to a change runs even
        /// when the speed hasn't moved. For example, 1800 becomes 1900 and then 1800.
        /// </summary>
        private void ChangeRpmFixedModeFanSpeedValue(double newRpmFixedModeFanSpeed)

        {

            if (this.RpmFixedModeFanSpeed == newRpmFixedModeFanSpeed)

            {

                this.RpmFixedModeFanSpeed = newRpmFixedModeFanSpeed + 100;

                this.RpmFixedModeFanSpeed = this.RpmFixedModeFanSpeed - 100;


                return;

            }

            else

            {

                this.RpmFixedModeFanSpeed = newRpmFixedModeFanSpeed;

            }


        }




        /// <summary>
        /// Reads the board product type from the skin info and stores it in MotherboardProductType.
        /// </summary>
        private void InitBrush4FanStressTableListView()

        {

            // GetMotherboardType assigns this through its out parameter, so the initial value only
            // satisfies C# definite assignment.
            Norrano.SkinColor.MotherboardProductTypes motherboardProductType = Norrano.SkinColor.MotherboardProductTypes.Generic_Desktop;




           Norrano.SkinColor.GuiSkinInfo guiSkinInfo = new Norrano.SkinColor.GuiSkinInfo(false);


           guiSkinInfo.GetMotherboardType(out motherboardProductType);


           this.MotherboardProductType = motherboardProductType;

        }




        #region UI Event Handler




        /// <summary>
        /// On the first load the heavy setup is queued, not run inline. On every load the handler
        /// then applies pending profile changes, starts the timer and attaches the auto-fan-stop
        /// handlers. Any exception is logged and not rethrown.
        /// </summary>
        private void SmartFanAdvanced3rdGenerationUserControl_Loaded(object sender, RoutedEventArgs e)

        {

            int fanCtrlIdx = 0;

            string fanCtrlTitle = string.Empty;

            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes fanCtrlMode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes.None;


            try

            {

                // The index is captured before queuing, so the queued block uses the header that
                // was current when Loaded fired.
                fanCtrlIdx = this.FanControlIndex;


                if (this.HasLoaded == false)

                {

                    this.HasLoaded = true;



                    // BeginInvoke queues the block on the UI dispatcher, so it runs after this
                    // handler returns. On the first load the ProfilesHaveChanged handling, timer
                    // start and handler wiring below therefore come before the charts are set up.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>

                        {

                            this.InitChartControl();


                            this.RetrieveFanControlTitle(fanCtrlIdx, out fanCtrlTitle);


                            this._fanButtonName.Text = fanCtrlTitle;


                            this.ResetFanControlIndexButton(fanCtrlIdx);




                            // InitModeSwitch reports the header's control mode through
                            // fanCtrlMode, and the property is set from it.
                            this.InitModeSwitch(fanCtrlIdx, out fanCtrlMode);

                            this.FanSpeedControlMode = fanCtrlMode;


                            this.DrawAllChart(fanCtrlIdx, true, true);


                            this.DisplayCalibrationListView(fanCtrlIdx);


                            this.ChangeImage4FanPosition(fanCtrlIdx);




                            if (this.m_busyProgressDialogManager == null)

                            {

                                this.m_busyProgressDialogManager = new Norrano.MetroControls.AsyncProgressDialogManager(this);

                            }



                            this.fanMountingPoint.FanRotatingStatus = true;

                            this.fanMountingPoint.TemperatureInputSelectedIndex = this.TemperatureInputSelection;

                            // The picture gets the board's group number and temperature input
                            // count from the fan controller's hardware info.
                            this.fanMountingPoint.GroupNumber = m_fanControlManager.HardwareInfo.GroupNumber;
                            this.fanMountingPoint.TemperatureInputCount = m_fanControlManager.HardwareInfo.TemperatureInputCount;


                            this.EnableGrid4FanTachometerTextBlock(this.ucFanTachometerTextBlock.DeviceType);

                        }));

                }




                // Profiles changed while the page was hidden are reloaded here. The Cancel path
                // then drops edits made against the old data, and the flag is cleared last so the
                // reload is not repeated.
                if (this.ProfilesHaveChanged == true)

                {

                    this.HandleProfilesHaveChanged(fanCtrlIdx);


                    this.btnCancelSetting_Click(sender, e);


                    this.ProfilesHaveChanged = false;

                }




                this.StartHardwareMonitorTimer();


                this.AssignAutoFanStopManagerEventHandlers(true);

            }

            catch (Exception ex)

            {

                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);

            }



        }




        /// <summary>
        /// Stops live readings, discards unsaved edits by the Cancel path and detaches
        /// auto-fan-stop handlers, undoing what Loaded set up. ReloadSetting rethrows, and this
        /// handler has no catch.
        /// </summary>
        private void SmartFanAdvanced3rdGenerationUserControl_Unloaded(object sender, RoutedEventArgs e)

        {

            this.StopHardwareMonitorTimer();


            this.btnCancelSetting_Click(sender, e);


            this.AssignAutoFanStopManagerEventHandlers(false);

        }




        /// <summary>
        /// Disposes the profile store when the UI dispatcher shuts down. Nothing else in this
        /// control is released here.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)

        {

            if (m_fanConfigProfileManager != null)

            {

                m_fanConfigProfileManager.Dispose();

            }

        }




        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)

        {

            if ((sender is System.Windows.Controls.TabControl) == false || e.OriginalSource != sender)

            {

                return;

            }


            // Marked handled so that the selection change does not bubble to outer selectors. The
            // OriginalSource check filters out SelectionChanged events that bubble up from nested
            // lists or combo boxes.
            e.Handled = true;




            // Before the first Loaded, a tab change only refreshes the unsaved-change flag and
            // applies nothing.
            if (this.HasLoaded == false)

            {

                this.RefreshUnsavedChangeFlag();

                return;

            }





            this.HandleTabControlSelectionChangedWithApplyProcedure();

        }






        /// <summary>
        /// Checks the tabs in order Smart, fixed RPM, stair step and handles the first one
        /// selected. For fixed RPM without calibration data, the calibration window is queued on
        /// the dispatcher instead of switching modes.
        /// </summary>
        private void HandleTabControlSelectionChangedWithApplyProcedure()

        {

            int iFanCtrlID = this.FanControlIndex;




            if (this.tabSmartFan.IsSelected == true)

            {

                this.HandleSmartFanModeTabControlSelection(iFanCtrlID);

                return;

            }




            if (this.tabRpmFixedMode.IsSelected == true)

            {

                if (this.m_fanCalibrateDataManager.IsExist(iFanCtrlID) == false)

                {

                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>

                        {

                            this.RunCalibrateWindow4CheckfanExist();

                        }));

                }

                else

                {

                    this.HandleRpmFixedModeTabControlSelection(iFanCtrlID);

                }

                return;

            }




            if (this.tabStairStepMode.IsSelected == true)

            {

                this.HandleStairStepModeTabControlSelection(iFanCtrlID);

            }

        }





        /// <summary>
        /// Acts on the stored mode of the header when the Smart tab is chosen. Stored FixedRpm
        /// saves the Smart chart and sets up auto fan stop. Stored StairStepUnified saves the Smart
        /// chart and resets the stair-step chart. Stored Smart, or a mode with no case, changes
        /// nothing. Every path ends by refreshing the unsaved flag.
        /// </summary>
        private void HandleSmartFanModeTabControlSelection(int fanControlIndex)

        {

            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode fanConfigMode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart;


            // RetrieveFanConfigMode overwrites the Smart default through its out parameter, so the
            // switch sees the stored mode.
            this.RetrieveFanConfigMode(fanControlIndex, out fanConfigMode);


            switch (fanConfigMode)

            {

                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.FixedRpm:

                    this.SaveConfig4SmartFanModeChart(fanControlIndex);


                    this.SetupAutoFanStopMode(fanControlIndex);


                    this.ucSmartFanPlotModel.Setup(false);

                    break;


                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.StairStepUnified:

                    this.SaveConfig4SmartFanModeChart(fanControlIndex);


                    this.ucSmartFanStairStepPlotModel.Setup(true);

                    this.ucSmartFanPlotModel.Setup(false);

                    break;



                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart:

                    break;

            }




            this.RefreshUnsavedChangeFlag();

        }





        /// <summary>
        /// When the stored mode is Smart or StairStepUnified, the fixed-RPM tab starts from the
        /// fan's present speed and opens the fixed-mode dialog in Direct mode. A header already
        /// stored as FixedRpm only gets its unsaved flag refreshed.
        /// </summary>
        private void HandleRpmFixedModeTabControlSelection(int fanControlIndex)

        {

            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode fanConfigMode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart;

            double targetRpmFixedModeFanSpeed = 0.0;


            this.RetrieveFanConfigMode(fanControlIndex, out fanConfigMode);


            switch (fanConfigMode)

            {

                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart:

                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.StairStepUnified:

                    // The flag is reset before the dialog opens, so only changes made from here on
                    // count as unsaved.
                    this.ResetUnsavedChangeFlag();


                    this.RetriveCurrentFanSpeed(fanControlIndex, true, out targetRpmFixedModeFanSpeed);

                    this.ChangeRpmFixedModeFanSpeedValue(targetRpmFixedModeFanSpeed);


                    this.ShowFanSetupFixedModeDialog(ThermalConsole.MetroDialog.FanSetupFixedModeConfigTypes.Direct, fanControlIndex);

                    break;

            }




            this.RefreshUnsavedChangeFlag();

        }





        /// <summary>
        /// Acts on the stored mode when the stair-step tab is chosen. Stored Smart saves the
        /// stair-step chart and calls Setup(false) on it and Setup(true) on the Smart chart. Stored
        /// FixedRpm also sets up auto fan stop. StairStepPrecision, StairStepUnified and other
        /// modes change nothing before the flag refresh.
        /// </summary>
        private void HandleStairStepModeTabControlSelection(int fanControlIndex)

        {

            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode fanConfigMode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart;


            this.RetrieveFanConfigMode(fanControlIndex, out fanConfigMode);


            switch (fanConfigMode)

            {

                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart:

                    this.SaveConfig4StairStepModeChart(fanControlIndex);


                    this.ucSmartFanStairStepPlotModel.Setup(false);

                    this.ucSmartFanPlotModel.Setup(true);

                    break;


                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.FixedRpm:

                    this.SaveConfig4StairStepModeChart(fanControlIndex);


                    this.SetupAutoFanStopMode(fanControlIndex);


                    this.ucSmartFanStairStepPlotModel.Setup(false);

                    break;


                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.StairStepPrecision:

                    break;

            }




            this.RefreshUnsavedChangeFlag();

        }





        /// <summary>
        /// Applies the header's stored FixedRpm settings to the fan controller and then stores
        /// FixedRpm as the active mode. It returns false when the profile store is null, when the
        /// profile has no FixedRpm entry, or when anything throws.
        /// </summary>
        private bool SetupAndSaveRpmFixedMode(int fanControlIndex)

        {

            bool bSucceeded = false;

            Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig fanConfigMode = null;

            int iDataPointSetIndex = 0;




            if (this.m_fanConfigProfileManager == null)

            {

                return bSucceeded;

            }




            try

            {

                fanConfigMode = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig();




                m_fanConfigProfileManager.Read(fanControlIndex, ref fanConfigMode);




                iDataPointSetIndex = fanConfigMode.IndexOfModeSettings(Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.FixedRpm);




                if (iDataPointSetIndex >= 0)

                {

                    // The hardware is set before the profile is written. If Set throws, nothing is
                    // stored; if Write throws, the hardware has already changed but the result is
                    // still false.
                    this.m_fanControlManager.Set(fanControlIndex, fanConfigMode.ModeSettings[iDataPointSetIndex]);



                    fanConfigMode.Mode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.FixedRpm;



                    m_fanConfigProfileManager.Write(fanControlIndex, fanConfigMode);


                    bSucceeded = true;

                }

            }

            catch

            {

                bSucceeded = false;

            }




            return bSucceeded;

        }





        /// <summary>
        /// Handles a tab change without applying anything. The Smart tab only refreshes the flag.
        /// Any other tab first needs calibration data, and then loads the fan's present speed into
        /// the fixed-RPM value with the flag reset.
        /// </summary>
        private void HandleTabControlSelectionChangedWithoutApplyProcedure()

        {

            int iFanCtrlID = this.FanControlIndex;




            if (this.tabSmartFan.IsSelected == true)

            {

                this.RefreshUnsavedChangeFlag();


                return;

            }




            if (this.m_fanCalibrateDataManager.IsExist(iFanCtrlID) == false)

            {

                // The calibration window is queued on the dispatcher, so it opens after the
                // current selection change finishes.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>

                    {

                        this.RunCalibrateWindow4CheckfanExist();

                    }));

            }

            else

            {

                this.ResetUnsavedChangeFlag();


                double targetRpmFixedModeFanSpeed = 0.0;


                this.RetriveCurrentFanSpeed(iFanCtrlID, true, out targetRpmFixedModeFanSpeed);

                this.ChangeRpmFixedModeFanSpeedValue(targetRpmFixedModeFanSpeed);

            }

        }





       private void ucSmartFanPlotModel_Changed(object sender, EventArgs e)

        {

            // Only the Smart chart's own Changed event counts. Other senders are ignored.
            if ( (sender is Norrano.OxyPlotControls.Fan.SmartFanPlotModel) == false )

            {

                return;

            }


            this.RefreshUnsavedChangeFlag();

        }





        private void ucSmartFanStairStepPlotModel_Changed(object sender, EventArgs e)

        {

            if ( (sender is Norrano.OxyPlotControls.Fan.SmartFanStairStepPlotModel) == false )

            {

                return;

            }


            this.RefreshUnsavedChangeFlag();

        }




       private void cpuPwmModeToggleSwitch_Checked(object sender, RoutedEventArgs e)

        {

            this.RefreshUnsavedChangeFlag();

        }





        private void cpuPwmModeToggleSwitch_Unchecked(object sender, RoutedEventArgs e)

        {

            this.RefreshUnsavedChangeFlag();

        }





        /// <summary>
        /// Applies the selected tab. Smart saves the chart, sets up auto fan stop and syncs the
        /// plots, unless auto fan stop is unsupported and the synchronized-selection dialog
        /// applies; then only that dialog opens. Fixed RPM starts the background write. Stair step
        /// saves and syncs like Smart. Any exception is logged.
        /// </summary>
        private void btnApplySetting_Click(object sender, RoutedEventArgs e)

        {

            int iFanCtrlID = 0;


            if ((sender is Button) == false)

            {

                return;

            }




            iFanCtrlID = this.FanControlIndex;




            try

            {

                if (this.tabSmartFan.IsSelected == true)

                {
                    // Both conditions must hold for the dialog. If auto fan stop is supported, or
                    // the synchronized selection doesn't apply, the Smart settings are saved
                    // directly.
                    if ((this.CheckSupported4AutoFanStopMode() == false) && (this.CheckShowFanControlConfigurationSynchronizedSelection(iFanCtrlID) == true))
                    {
                        this.ShowFanControlConfigurationSynchronizedSelectionDialog();
                    }
                    else
                    {

                        this.SaveConfig4SmartFanModeChart(iFanCtrlID);


                        this.SetupAutoFanStopMode(iFanCtrlID);


                        this.SyncConfigPlotModel(iFanCtrlID, Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.Smart);

                    }
                }




                else if (this.tabRpmFixedMode.IsSelected == true)

                {

                    // The speed is converted to float for the worker. If a worker already exists
                    // the call returns without writing, yet the flag below is still reset.
                    this.StartBackgroundWorker(iFanCtrlID, System.Convert.ToSingle(this.RpmFixedModeFanSpeed));



                    this.ResetUnsavedChangeFlag();

                }


               



                else if (this.tabStairStepMode.IsSelected == true)

                {

                    this.SaveConfig4StairStepModeChart(iFanCtrlID);


                    this.SetupAutoFanStopMode(iFanCtrlID);


                    this.SyncConfigPlotModel(iFanCtrlID, Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigMode.StairStepUnified);

                }

            }

            catch (Exception ex)

            {

                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);

            }

        }





        private void btnCancelSetting_Click(object sender, RoutedEventArgs e)

        {

            this.ReloadSetting(false);

        }





        /// <summary>
        /// Rereads the header's mode and either redraws all charts (true) or calls Setup(true) on
        /// the three chart controls (false). It then restores the temperature input Cancel goes
        /// back to and the stored delta interval, and clears the unsaved flag. Failures are
        /// rethrown to the caller.
        /// </summary>
        private void ReloadSetting(bool bReloadAllChart)

        {

            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes fanCtrlMode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes.None;




            try

            {

                this.InitModeSwitch(this.FanControlIndex, out fanCtrlMode);

                this.FanSpeedControlMode = fanCtrlMode;




                // Only the false branch is reached from Cancel. The true branch redraws through
                // DrawAllChart, passing false and true.
                if (bReloadAllChart == true)

                {

                    this.DrawAllChart(this.FanControlIndex, false, true);


                }

                else

                {

                    this.ucSmartFanPlotModel.Setup(true);


                    this.fixedModeStairStepChart.Setup(true);


                    this.ucSmartFanStairStepPlotModel.Setup(true);

                }





                this.TemperatureInputSelection = this.OriginalTemperatureInputSelection;


                this.ResetConfigurationChange4DeltaTemperatureInterval();




                this.ResetUnsavedChangeFlag();

            }

            catch

            {

                throw;

            }

        }




        private void btnCalibrate_Click(object sender, RoutedEventArgs e)

        {

            this.ShowFanCalibrateDialog();

        }





        /// <summary>
        /// Switches the page to another header. The button's Tag holds the header index as text.
        /// Clicking the header already shown does nothing. Otherwise the title, index, mode switch,
        /// charts, calibration list and picture are refreshed in that order, and failures are
        /// logged.
        /// </summary>
        private void FanControlIndexButton_Click(object sender, EventArgs e)

        {

            RadioButton btnControlTitle = null;


            int iFanCtrlID = 0;

            string fanCtrlTitle = string.Empty;

            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes fanCtrlMode = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanSpeedControlModes.None;




            btnControlTitle = (RadioButton)sender;

            if (btnControlTitle == null)

            {

                return;

            }




            // int.Parse runs outside the try, so a Tag that isn't a number throws out of this
            // handler.
            iFanCtrlID = int.Parse(btnControlTitle.Tag.ToString());




            if (this.FanControlIndex == iFanCtrlID)

            {

                return;

            }

           
            // Runs before the try, so it takes effect even when the refresh below throws part-way.
            this.ResetIndex4FanControlConfigurationSynchronizedSelection(iFanCtrlID);


            try

            {

                m_fanTachometerTitleManager.GetFanControlTitle(iFanCtrlID, out fanCtrlTitle);


                this._fanButtonName.Text = fanCtrlTitle;




                // FanControlIndex changes only after the title lookup has succeeded. The calls
                // below are then made for the new header.
                this.FanControlIndex = iFanCtrlID;


                this.InitModeSwitch(iFanCtrlID, out fanCtrlMode);

                this.FanSpeedControlMode = fanCtrlMode;




                this.DrawAllChart(iFanCtrlID, true, true);


                this.DisplayCalibrationListView(iFanCtrlID);


                this.ChangeImage4FanPosition(iFanCtrlID);





                this.RefreshUnsavedChangeFlag();

               
                this.EnableGrid4FanTachometerTextBlock(this.ucFanTachometerTextBlock.DeviceType);

            }

            catch (Exception ex)

            {

                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);

            }

        }





        private void fixedModeStairStepChart_Changed(object sender, EventArgs e)

        {

            // Only the fixed-RPM chart's own Changed event counts. Other senders are ignored.
            if ((sender is Norrano.OxyPlotControls.Fan.RPMFixedModePlotModel) == false)

            {

                return;

            }




            this.RefreshUnsavedChangeFlag();

        }





        /// <summary>
        /// Chooses which event the fan picture raises. A group number of 0 raises nothing. Boards
        /// whose group number allows temperature input selection get the fan-and-temperature event,
        /// and the rest get the plain fan-position event.
        /// </summary>
        private void fanPositionButton_Click(object sender, RoutedEventArgs e)

        {

            ulong motherboardGroupNumber = 0;




            motherboardGroupNumber = this.RetrieveMotherboardGroupNumber();

            if (motherboardGroupNumber == 0)

            { return; }


            if (Norrano.EnvironmentControl.Common.Mainboard.GroupNumber.MotherboardGroupBasicParser.IsSupportTemperatureInputSelection( motherboardGroupNumber) == true )

            {

                this.fanAndTemperatureMountingPoint_Click(sender, e);

                return;

            }




            this.fanMountingPoint_Click(sender, e);

        }




        /// <summary>
        /// Raises FanPositionButtonClicked with the header index, shown title and position. It
        /// stays silent when there is no subscriber or when the fan sits at the processor position.
        /// </summary>
        private void fanMountingPoint_Click(object sender, RoutedEventArgs e)

        {

            ThermalConsole.Utilities.Fan.FanPositionEventArgs fanPositionArgs = null;





            if (this.FanPositionButtonClicked == null)

            { return; }





            if (this.FanPosition == ThermalConsole.Utilities.Fan.FanPositions.Processor)

            { return; }




            fanPositionArgs = new ThermalConsole.Utilities.Fan.FanPositionEventArgs();


            fanPositionArgs.ControlIndex = this.FanControlIndex;

            fanPositionArgs.Name = this._fanButtonName.Text;

            fanPositionArgs.Position = this.FanPosition;




            this.FanPositionButtonClicked(this, fanPositionArgs);

        }




        /// <summary>
        /// Raises FanAndTemperatureInputPositionButtonClicked with the fan's position and its
        /// chosen temperature input. It does nothing without a subscriber, or when the shown title
        /// passes CheckProcessorString. The profile read here has no catch, so a read failure
        /// propagates.
        /// </summary>
        private void fanAndTemperatureMountingPoint_Click(object sender, RoutedEventArgs e)

        {

            Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig fanConfigMode = null;



            ThermalConsole.Utilities.Fan.FanAndTemperatureInputPositionEventArgs fanPositionArgs = null;



            int fanConfigIndex = 0;

            int motherboardTemperatureIndex = 0;



            string fanConfigName = string.Empty;

            string motherboardTemperatureName = string.Empty;




            if (this.FanAndTemperatureInputPositionButtonClicked == null)

            { return; }




            fanConfigName = this._fanButtonName.Text;


            if (this.CheckProcessorString(fanConfigName) == true)

            { return; }




            #region 取目前FAN的相關設定




            fanConfigIndex = this.FanControlIndex;




            fanPositionArgs = new ThermalConsole.Utilities.Fan.FanAndTemperatureInputPositionEventArgs();

            // HealthNumber carries the board's group number, the same value the picture button
            // checks against 0.
            fanPositionArgs.HealthNumber = this.RetrieveMotherboardGroupNumber();


            // Fan Position

            fanPositionArgs.FanPosition.ControlIndex = fanConfigIndex;

            fanPositionArgs.FanPosition.Name = fanConfigName;

            fanPositionArgs.FanPosition.Position = this.FanPosition;




            fanConfigMode = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanDataPointConfig();




            m_fanConfigProfileManager.Read(fanConfigIndex, ref fanConfigMode);






            // Temperature Input Position

            fanPositionArgs.TemperatureInputPosition.ControlIndex = fanConfigIndex;


            // The title lookup gets the raw stored selection, even when it is -1. Only the
            // Position below maps -1 to 0.
            RetrieveTemperatureTitle(fanConfigMode.TemperatureInputSelection, out motherboardTemperatureName);

            fanPositionArgs.TemperatureInputPosition.Name = motherboardTemperatureName;




            // A stored selection of -1 is sent as position 0. For example, -1 gives 0 and 3 stays
            // 3.
            if (fanConfigMode.TemperatureInputSelection == -1)

            {

                motherboardTemperatureIndex = 0;

            }

            else

            {

                motherboardTemperatureIndex = fanConfigMode.TemperatureInputSelection;

            }




            fanPositionArgs.TemperatureInputPosition.Position = motherboardTemperatureIndex;


            fanPositionArgs.TemperatureInputPosition.Unit = this.TemperatureUnit;

            #endregion




            this.FanAndTemperatureInputPositionButtonClicked(this, fanPositionArgs);

        }





        /// <summary>
        /// The hand cursor shows only when the picture can be clicked. A title that passes
        /// CheckProcessorString clears the cursor, and any exception falls back to the arrow.
        /// </summary>
        private void fanMountingPoint_MouseEnter(object sender, MouseEventArgs e)

        {

            try

            {

                if (this.CheckProcessorString(this._fanButtonName.Text) == true)

                {

                    // A null Cursor lets the element take its parent's cursor, so no hand appears
                    // over a processor header.
                    this.fanMountingPoint.Cursor = null;


                    return;

                }




                this.fanMountingPoint.Cursor = Cursors.Hand;

            }

            catch

            {

                this.fanMountingPoint.Cursor = Cursors.Arrow;

            }

        }





        private void btnSaveProfile_Click(object sender, RoutedEventArgs e)

        {



            this.ShowSaveProfileDialog();

        }





        private void btnLoadProfile_Click(object sender, RoutedEventArgs e)

        {

            this.ShowImportProfileFilePicker();

        }





        private void ucFanTachometerTextBlock_SwitchDeviceTypeButtonClick(object sender, RoutedEventArgs e)

        {

            ThermalConsole.Features.CustomUserControls.FanTachometerTextBlock fanTachometerTextBlock = null;


            // Only a FanTachometerTextBlock sender can switch the grid. Any other sender is
            // ignored.
            fanTachometerTextBlock = sender as ThermalConsole.Features.CustomUserControls.FanTachometerTextBlock;

            if (fanTachometerTextBlock == null)

            {

                return;

            }




            this.EnableGrid4FanTachometerTextBlock(fanTachometerTextBlock.DeviceType);

        }





        /// <summary>
        /// A double-click on a calibration table row opens the fixed-mode dialog with that row's
        /// speed. This needs calibration data and a progress value from 0 to 99. With no
        /// calibration data, the calibration window is queued instead.
        /// </summary>
        private void lvwFanStressTable_MouseDoubleClick(object sender, MouseButtonEventArgs e)

        {

            System.Windows.Controls.ListView lvwFanStressTable = null;


            int fanControlIndex = 0;


            bool bCalibrateDataExist = false;

            int iProcess = 0;


            int spinningUpFanSpeedMin = 0;




            ThermalConsole.Utilities.Fan.ControlFanSpeedData targetFanSpeedData = null;

            ThermalConsole.Utilities.Fan.ControlFanSpeedData originalFanSpeedData;




            lvwFanStressTable = (sender as ListView);

            if (lvwFanStressTable == null)

            { return; }




            fanControlIndex = this.FanControlIndex;


            this.RetrieveCalibrationTestStatus(fanControlIndex, out bCalibrateDataExist, out iProcess);




            // The row dialog needs both stored calibration data and a progress value from 0 up to
            // but not including 100.
            if (bCalibrateDataExist == true && iProcess >= 0 && iProcess < 100)

            {

                #region Common

                targetFanSpeedData = lvwFanStressTable.SelectedItem as ThermalConsole.Utilities.Fan.ControlFanSpeedData;

                if (targetFanSpeedData == null)

                { return; }



                // A copy is taken so that AdjustData can change the copy while targetFanSpeedData
                // keeps the row's own values.
                originalFanSpeedData = new ThermalConsole.Utilities.Fan.ControlFanSpeedData()

                {

                    PwmPercetage = targetFanSpeedData.PwmPercetage,

                    ReasonableValue = targetFanSpeedData.ReasonableValue,

                    RPM = targetFanSpeedData.RPM

                };

                #endregion




                // On a high-amperage header, rows whose duty is below the spinning-up minimum
                // can't be picked. For example, with a minimum of 30, a 20 % row returns here.
                if (this.CheckHighAmperageFanHeader(fanControlIndex, out spinningUpFanSpeedMin) == true)

                {

                    if (originalFanSpeedData.PwmPercetage < spinningUpFanSpeedMin)

                    {

                        return;

                    }

                }




                ThermalConsole.Utilities.Fan.FanSpeedDataConverter fanSpeedDataConverter = new ThermalConsole.Utilities.Fan.FanSpeedDataConverter();



                // AdjustData works on the copy within the chart's Minimum and Maximum, and the
                // chart's OriginalValue is taken from the adjusted RPM.
                fanSpeedDataConverter.AdjustData(System.Convert.ToInt32(this.fixedModeStairStepChart.Minimum), System.Convert.ToInt32(this.fixedModeStairStepChart.Maximum), ref originalFanSpeedData);

                this.fixedModeStairStepChart.OriginalValue = originalFanSpeedData.RPM;




                Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanCoordinateSystemProfileModulator profileModulator = new Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary.SmartFanCoordinateSystemProfileModulator();


                // The row's duty percentage is converted against a full scale of 255 and then
                // turned into the fixed-mode profile.
                float pwmValue = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartFanDutyCycleConverter.ToPwm(255f, originalFanSpeedData.PwmPercetage);


                Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem.SmartFanDataPointSet fanConfigMode = null;

                profileModulator.GetRPMFixedModeProfile(System.Convert.ToInt32(pwmValue), 70, out fanConfigMode);




                // The profile's FanSpeed is set from the row's unadjusted RPM, not from the
                // adjusted copy.
                fanConfigMode.FanSpeed = System.Convert.ToInt32(targetFanSpeedData.RPM);




                this.ShowFanSetupFixedModeDialog(ThermalConsole.MetroDialog.FanSetupFixedModeConfigTypes.Direct, fanControlIndex, fanConfigMode);




                return;

            }




            if (bCalibrateDataExist == false)

            {

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>

      {

          this.RunCalibrateWindow4CheckfanExist();

      }));

                return;

            }




            // Here calibration data exists and progress is below 0 or at least 100. Only exactly
            // 100 sends the tab control back to its first tab; other values do nothing.
            if ((iProcess == 0 || iProcess == 100))

            {

                this.tabControl.SelectedIndex = 0;

            }

        }




        /// <summary>
        /// Turns a calibration row into a fixed-RPM target rounded down to whole hundreds and
        /// starts the background write with the row's duty percentage. A row with 0 or negative RPM
        /// gives a target of 0. bChangeTabItemSelection is not read.
        /// </summary>
        private void SetupRpmFixedModeFanSpeed4GenericFanHeader(ThermalConsole.Utilities.Fan.ControlFanSpeedData targetFanSpeedData, bool bChangeTabItemSelection)

        {

            float targetRpmFixedModeFanSpeed = 0.0F;


            if (targetFanSpeedData.RPM > 0)

            {

                // Rounds down to a multiple of 100. For example, 1873 RPM gives floor(18.73) = 18,
                // and 18 * 100 = 1800.
                targetRpmFixedModeFanSpeed = (float)Math.Floor(targetFanSpeedData.RPM / 100);

                targetRpmFixedModeFanSpeed *= 100;

            }

            this.ChangeRpmFixedModeFanSpeedValue(targetRpmFixedModeFanSpeed);





            this.StartBackgroundWorker4PwmPercetage(this.FanControlIndex, System.Convert.ToInt32(targetFanSpeedData.PwmPercetage), targetRpmFixedModeFanSpeed);

        }




        /// <summary>
        /// The same as the generic header, except that rows whose duty is below
        /// targetMinimumWorkload return before any value changes.
        /// </summary>
        private void SetupRpmFixedModeFanSpeed4HighAmperageFanHeader(ThermalConsole.Utilities.Fan.ControlFanSpeedData targetFanSpeedData, int targetMinimumWorkload, bool bChangeTabItemSelection)

        {

            float targetRpmFixedModeFanSpeed = 0.0F;


            if (targetFanSpeedData.PwmPercetage < targetMinimumWorkload)

            { return; }



            // The same rounding applies: for example 2450 RPM gives 2400, and 0 RPM leaves the
            // target at 0.
            if (targetFanSpeedData.RPM > 0)

            {

                targetRpmFixedModeFanSpeed = (float)Math.Floor(targetFanSpeedData.RPM / 100);

                targetRpmFixedModeFanSpeed *= 100;

            }

            this.ChangeRpmFixedModeFanSpeedValue(targetRpmFixedModeFanSpeed);





            this.StartBackgroundWorker4PwmPercetage(this.FanControlIndex, System.Convert.ToInt32(targetFanSpeedData.PwmPercetage), targetRpmFixedModeFanSpeed);

        }





        /// <summary>
        /// Starts the fixed-speed write on a BackgroundWorker that supports cancellation and
        /// progress reports. The header index and speed are passed as a TargetFanSpeed argument. A
        /// call made while m_backgroundWorker is still set returns at once and starts nothing.
        /// </summary>
        private void StartBackgroundWorker(int fanControlIndex, float targetFanSpeed)

        {

            if (m_backgroundWorker != null)

            {

                return;

            }





            m_backgroundWorker = new System.ComponentModel.BackgroundWorker();


            m_backgroundWorker.WorkerSupportsCancellation = true;

            m_backgroundWorker.WorkerReportsProgress = true;




            m_backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(PerformLongRunningOperation);

            m_backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnOperationCompleted);




            // The chart and the Smart tab are disabled and the wait cursor is forced for the whole
            // application before the work starts, so nothing else can be edited while it runs.
            this.fixedModeStairStepChart.IsEnabled = false;

            this.tabSmartFan.IsEnabled = false;


            // Mouse.OverrideCursor applies everywhere in the application until it is set back.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;




            TargetFanSpeed currentTargetFanSpeed = new TargetFanSpeed()

            {

                ControlIndex = fanControlIndex,

                Speed = targetFanSpeed,

            };




            // RunWorkerAsync hands currentTargetFanSpeed to the DoWork handler through its
            // Argument, so the worker never reads page state.
            m_backgroundWorker.RunWorkerAsync(currentTargetFanSpeed);

        }




        #endregion

    }

}
