/*
 * Runs a fan calibration sweep inside a Metro dialog. On load it creates its hardware and profile
 * managers, hooks dispatcher shutdown for disposal, and starts a BackgroundWorker whose DoWork is
 * PerformLongRunningOperationEx4 when auto fan stop is supported and
 * PerformLongRunningOperationEx2 otherwise. The sweep drives the fans from 100% down to 0% duty in
 * 10% steps, waits for the speed to settle, and samples every fan's RPM. It then stores or deletes
 * per-fan calibration data, records whether a tachometer is a coolant flow indicator, and hands
 * the fans back to their stored profiles. Progress arrives on the UI thread as the DataContext,
 * and completion raises Completed with IsCancel before the disposable managers are released and
 * nulled. StartWork does nothing unless InitObjects has filled the manager fields, and the Cancel
 * button and Unloaded only request a cancel that the sweep notices between steps.
 */
namespace ThermalConsole.MetroDialog
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Controls.Primitives;
    using System.ComponentModel;
    using System.Diagnostics;
    using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
    using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
    using Norrano.SIV.Profile.CoolingDevice.Fan;
    using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
    using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
    using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
    using Norrano.Diagnostics;
    using MahApps.Metro;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;
    using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;
    using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;
    using EnvCommon = Norrano.EnvironmentControl.Common;
    using ThermalConsole.Utilities.Fan;
    using Norrano.SIV.Profile.CoolingDevice.Fan.Preferences;

    /// <summary>
    /// Interaction logic for FanCalibrateCustomDialog.xaml
    /// </summary>
    public partial class FanCalibrateCustomDialog : BaseMetroDialog
    {
        #region "Declaration"

        // Variable
        private const int VAL_WAIT_TIME = 5000;
        /// <summary>
        /// Hardware access to the fan controllers. Its FanControlCount sizes the profile and
        /// calibration managers, so InitObjects fills it first, and a caller may supply it instead
        /// of having it created.
        /// </summary>
        private SmartGuardianFanControlModule m_fanControlManager = null;
        /// <summary>
        /// Stored per-fan multi-curve profiles that the sweeps read to restore each fan afterwards.
        /// Disposed and set to null when a run completes, then recreated by InitObjects on the next
        /// load.
        /// </summary>
        private SmartFanMultiCurveConfigProfileManagement m_fanConfigProfileManager = null;
        /// <summary>
        /// Stored calibration RPM tables per fan. A sweep writes or deletes them at its end, and
        /// they are read back when deciding voltage-mode auto fan stop support.
        /// </summary>
        private FanCalibrateDataManagement m_fanCalibrateManager = null;
        /// <summary>
        /// Non-null only from StartWork until OnOperationCompleted, so a CancelWork after
        /// completion has no worker to cancel.
        /// </summary>
        private BackgroundWorker m_backgroundWorker = null;
        /// <summary>
        /// Turned on by StartWork before the worker starts and turned off by CancelWork.
        /// </summary>
        private EnvCommon.CoolingDevice.Fan.SmartGuardianFanControlCalibrationStatus m_fanControlCalibrationStatus = null;
        /// <summary>
        /// Maps fan indexes to titles for the high-amperage header checks; built from the fan
        /// control manager.
        /// </summary>
        private FanTachometerTitleManagement m_fanTachometerTitleManager = null;
        /// <summary>
        /// Created lazily by InitAutoFanStopManagementObject. It is disposed on shutdown or
        /// completion and then nulled, so the next use creates a new one.
        /// </summary>
        private ControlAutoFanStop2ndGenerationManagement m_autoFanStopManager = null;
        /// <summary>
        /// Follows the same lazy pattern through InitHighAmperageFanHeaderManagementObject, and is
        /// disposed and nulled in the same places.
        /// </summary>
        private ControlHighAmperageFanHeader2ndGenerationManagement m_highAmperageFanHeaderManager = null;

        // Event
        public FanCalibrateCancelEventHandler Completed;
        #endregion

        #region "Property"
        /// <summary>
        /// Brush for the progress bar, with a null default; the constructor sets it from the theme
        /// accent or to white.
        /// </summary>
        public static readonly DependencyProperty ProgressBarForegroundProperty
                                 = DependencyProperty.Register("ProgressBarForeground"
                                                             , typeof(Brush)
                                                             , typeof(FanCalibrateCustomDialog)
                                                             , new PropertyMetadata(null));

        /// <summary>
        /// Set to true by the Cancel button or by a sweep that ended with an exception. A cancel
        /// caused by Unloaded leaves it false. Completed subscribers receive it as Cancel.
        /// </summary>
        public bool IsCancel { get; protected set; }

        public Brush ProgressBarForeground
        {
            get { return (Brush)GetValue(ProgressBarForegroundProperty); }
            set { SetValue(ProgressBarForegroundProperty, value); }
        }
        #endregion

        #region "Constructor"
        /// <summary>
        /// Chains to the main constructor with no dialog settings.
        /// </summary>
        public FanCalibrateCustomDialog(MetroWindow parentWindow)
            : this(parentWindow, null) { }

        public FanCalibrateCustomDialog(MetroWindow parentWindow, MetroDialogSettings settings)
            : base(parentWindow, settings)
        {
            InitializeComponent();

            // With the Theme color scheme the progress bar takes the parent window's
            // AccentColorBrush, and any lookup failure is swallowed, leaving the null default.
            // Every other scheme gets plain white.
            if (parentWindow.MetroDialogOptions.ColorScheme == MetroDialogColorScheme.Theme)
            {
                try
                {
                    // The as-cast yields null when the resource is not a Brush, which again leaves
                    // the bar without a foreground.
                    this.ProgressBarForeground = ThemeManager.GetResourceFromAppStyle(parentWindow, "AccentColorBrush") as Brush;
                }
                catch (Exception)
                { }
            }
            else
            {
                this.ProgressBarForeground = Brushes.White;
            }

            this.IsCancel = false;

            // Objects come before handlers. The Loaded handler calls InitObjects again, but repeat
            // calls only fill fields that are still null.
            InitObjects();
            InitEventHandler();
        }


        #endregion

        /// <summary>
        /// Fills each manager field that is still null and leaves filled ones alone, which lets it
        /// run in both the constructor and every Loaded. The fan control manager comes first
        /// because the profile, calibration and title managers are built from it. A supplied
        /// controller is used only while that field is still empty.
        /// </summary>
        private void InitObjects(SmartGuardianFanControlModule oFanControler = null)
        {
            if(m_fanControlManager == null)
            {
                if (oFanControler == null)
                {
                    m_fanControlManager = new SmartGuardianFanControlModule();

                }
                else
                {
                    m_fanControlManager = oFanControler;
                }
            }

            if(m_fanConfigProfileManager == null)
            {
                // One profile slot per fan control, fixed at creation time.
                m_fanConfigProfileManager = new SmartFanMultiCurveConfigProfileManagement(m_fanControlManager.FanControlCount);
            }

            if(m_fanCalibrateManager == null)
            {
                m_fanCalibrateManager = new FanCalibrateDataManagement(m_fanControlManager.FanControlCount);
            }

            if(m_fanControlCalibrationStatus == null)
            {
                m_fanControlCalibrationStatus = new EnvCommon.CoolingDevice.Fan.SmartGuardianFanControlCalibrationStatus();
            }

            if(m_fanTachometerTitleManager == null)
            {
                // The title manager reads titles through the same fan control manager instance.
                m_fanTachometerTitleManager = new FanTachometerTitleManagement(m_fanControlManager);
            }
        }

        private void InitEventHandler()
        {
            // Loaded starts the sweep and Unloaded requests its cancellation.
            this.Loaded += new RoutedEventHandler(FanCalibrateCustomDialog_Loaded);
            this.Unloaded += new RoutedEventHandler(FanCalibrateCustomDialog_Unloaded);
        }

        /// <summary>
        /// Disposes the profile, auto fan stop and high-amperage managers when they exist; the fan
        /// control and calibration managers are not disposed here. Runs on dispatcher shutdown and
        /// is also called directly when a sweep completes.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (m_fanConfigProfileManager != null)
            {
                m_fanConfigProfileManager.Dispose();
            }

            if (m_autoFanStopManager != null)
            {
                m_autoFanStopManager.Dispose();
            }

            if (m_highAmperageFanHeaderManager != null)
            {
                m_highAmperageFanHeaderManager.Dispose();
            }
        }

        /// <summary>
        /// Reads all temperatures and fan speeds from the hardware and returns the speed at one
        /// index. The out value stays 0 when there is no manager, no reading, or the index is past
        /// the end; for example, three readings and index 3 give 0.
        /// </summary>
        private void RetrieveFanSpeed(int fanControlIndex, out float pTargetFanSpeed)
        {
            List<float> pTargetTemperatures = new List<float>();
            List<float> pTargetFanSpeeds = new List<float>();

            pTargetFanSpeed = 0;

            if (m_fanControlManager == null) { return; }

            // Each call queries the hardware for every fan even though only one value is kept.
            m_fanControlManager.GetHardwareMonitorDatas(ref pTargetTemperatures, ref pTargetFanSpeeds);

            if (pTargetFanSpeeds.Count == 0) { return; }
            if (fanControlIndex >= pTargetFanSpeeds.Count) { return; }

            pTargetFanSpeed = pTargetFanSpeeds[fanControlIndex];
        }

        /// <summary>
        /// Refills the caller's list with current fan speeds. A null list is left alone, and an
        /// existing list is cleared first, so it ends up empty when there is no manager.
        /// </summary>
        private void RetrieveFanSpeed(ref List<float> pTargetFanSpeeds)
        {
            List<float> pTargetTemperatures = new List<float>();

            if (pTargetFanSpeeds == null) { return; }
            if (pTargetFanSpeeds.Count > 0) { pTargetFanSpeeds.Clear(); }

            if (m_fanControlManager == null) { return; }

            m_fanControlManager.GetHardwareMonitorDatas(ref pTargetTemperatures, ref pTargetFanSpeeds);
        }

        #region "Event Handler"
        /// <summary>
        /// Re-running InitObjects rebuilds the profile manager that a previous completion nulled.
        /// </summary>
        private void FanCalibrateCustomDialog_Loaded(object sender, RoutedEventArgs e)
        {
            InitObjects();
            // Removing before adding keeps a single shutdown subscription even if Loaded fires
            // more than once.
            this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
            this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
            // The sweep begins as soon as the dialog is loaded; no user action is needed.
            StartWork(sender, e);
        }

        private void FanCalibrateCustomDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Cancels without setting IsCancel, so a run stopped by unloading reports Cancel as
            // false.
            CancelWork(sender, e);
            
        }

        private void btnCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before CancelWork so that Completed, raised later in OnOperationCompleted,
            // reports the cancel.
            this.IsCancel = true;
            CancelWork(sender, e);
        }

        /// <summary>
        /// Runs on the UI thread once DoWork has returned, been cancelled, or thrown. It clears the
        /// worker so CancelWork has nothing left to cancel, disables Cancel, and raises Completed.
        /// It then disposes and nulls the shared managers, which InitObjects and the Init helpers
        /// rebuild if the dialog loads again.
        /// </summary>
        private void OnOperationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_backgroundWorker = null;
            this._btnCancelButton.IsEnabled = false;
            // A cancelled sweep that finished normally has no Error, so only a thrown exception
            // sets the flag here.
            if (e.Error != null) { this.IsCancel = true; }
            // Completed carries IsCancel, which is true after the Cancel button or a failed sweep.
            ForceCloseDialog();
            // Unhooked so dispatcher shutdown no longer runs the disposal; the direct call below
            // does it now instead.
            this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
            Dispatcher_ShutdownStarted(this, EventArgs.Empty);
            // Nulled after disposal so the next use creates new instances rather than reaching
            // disposed ones.
            m_fanConfigProfileManager = null;
            m_autoFanStopManager = null;
            m_highAmperageFanHeaderManager = null;
        }

        /// <summary>
        /// Raises Completed with the current IsCancel; when nothing is subscribed, nothing happens.
        /// The method itself closes nothing.
        /// </summary>
        private void ForceCloseDialog()
        {
            if(this.Completed == null) { return; }
            this.Completed(this, new FanCalibrateCancelEventArgs() { Cancel = this.IsCancel});
        }

        private void ReportOperationProgress(object sender, ProgressChangedEventArgs e)
        {
            // Replaces the DataContext with the plain percentage integer on each report.
            this.DataContext = e.ProgressPercentage;
        }

        /// <summary>
        /// Calibration sweep used when auto fan stop is not supported. Steps duty from 100% down to
        /// 0% in 10% steps, samples every fan's RPM after each step, then saves or deletes
        /// calibration per fan and restores each fan's stored profile, also after an exception;
        /// the exception is logged and rethrown to the worker.
        /// </summary>
        private void PerformLongRunningOperationEx2(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int iCount = 0;
            // Counts up 0, 10, ..., 100 as the progress value, while iPwmPercetage counts down
            // 100, 90, ..., 0 as the duty actually applied. Inside the loop the two always sum to
            // 100.
            int i4PwmPercetage = 0;
            int iPwmPercetage = 100;
            float fRPM = 0;
            int iWaitingTime4FirstProbingPIntervalPercentage = 0;
            // VAL_WAIT_TIME is only a starting value; every step overwrites it from the
            // preferences before sleeping.
            int iProbingPIntervalEdgeTimeInMillsecond = VAL_WAIT_TIME;
            int iWaitingTime4StartProbingPIntervalPercentage = 0;
            int iWaitingTime4EndProbingPIntervalPercentage = 0;
            
            // check source.
            worker = sender as BackgroundWorker;
            // These silent returns finish the worker without an error, so Completed still fires
            // with IsCancel unchanged.
            if (worker == null) { return; }
            if (m_fanControlManager.IsSupported == false) { return; }
            if (m_fanControlManager.FanControlCount <= 0) { return; }

            iCount = m_fanControlManager.FanControlCount;
            bool[] bFoundMininumFanSpeeds = new bool[iCount];

            // One sample list per fan, indexed like the fan controls.
            FanSpeedDataCollection[] oFanSpeedDataCollections = new FanSpeedDataCollection[iCount];

            // init
            for (int iIndex = 0; iIndex < oFanSpeedDataCollections.Count<FanSpeedDataCollection>(); iIndex++)
            {
                oFanSpeedDataCollections[iIndex] = new FanSpeedDataCollection();
                bFoundMininumFanSpeeds[iIndex] = false;
            }

            try
            {
                // Makes sure stored profiles exist, seeding them from live hardware if needed,
                // because the finally block reads them to restore every fan. The result is
                // ignored.
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences oFanSpeedCalibrationPreferences = new FanSpeedCalibrationPreferences();
                // Yields a progress threshold and two waits in milliseconds: the start wait
                // applies to steps up to the threshold and the end wait to the steps after it.
                oFanSpeedCalibrationPreferences.ReadWaitingTime(out iWaitingTime4FirstProbingPIntervalPercentage
                                                               , out iWaitingTime4StartProbingPIntervalPercentage
                                                               , out iWaitingTime4EndProbingPIntervalPercentage);

                iPwmPercetage = 100;
                // Trace: the first pass applies 100% duty and reports 0, and the eleventh applies
                // 0% (sent as 1%) and reports 100. After it the duty becomes -10, and the break
                // leaves before the counter steps to 110. A full run therefore ends with the
                // counter at 100 and 11 samples per fan.
                for (i4PwmPercetage = 0; i4PwmPercetage <= 100; i4PwmPercetage = i4PwmPercetage + 10)
                {
                    // check if cancel.
                    if (worker.CancellationPending) { break; }
                    // do ...
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        if (iPwmPercetage == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(iIndex, 1); // 0% to 1%
                        }
                        else
                        {
                            // Duty values on this branch are 10 to 100, which pass through the
                            // byte cast unchanged.
                            m_fanControlManager.SetCalibrationPwm(iIndex, (int)(Byte)iPwmPercetage);
                        }
                    }
                    // report to ThermalConsole
                    worker.ReportProgress(i4PwmPercetage);
                    
                    // The first test is always true inside the loop. Example: with a threshold of
                    // 30, progress 0 to 30 (duty 100% to 70%) uses the start wait, and progress 40
                    // to 100 uses the end wait.
                    if(i4PwmPercetage >= 0 && i4PwmPercetage <= iWaitingTime4FirstProbingPIntervalPercentage)
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4StartProbingPIntervalPercentage;
                    }
                    else
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4EndProbingPIntervalPercentage;
                    }

                    // Blocks only the worker thread; the dialog stays responsive meanwhile.
                    Thread.Sleep(iProbingPIntervalEdgeTimeInMillsecond);
                    // Get Target Fan Speed - RPM
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        FanSpeedData oFanSpeedData = new FanSpeedData();

                        // A fan whose reading is missing or out of range is recorded as 0 RPM.
                        this.RetrieveFanSpeed(iIndex, out fRPM);
                        // debug message
                        oFanSpeedData.PwmPercetage = iPwmPercetage;
                        oFanSpeedData.RPM = (float)Math.Round(fRPM);

                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}"
                                          , iIndex, i4PwmPercetage
                                          , oFanSpeedData.PwmPercetage
                                          , oFanSpeedData.RPM);

                        oFanSpeedDataCollections[iIndex].Add(oFanSpeedData);
                    }
                    // 100 >> 90 >> 80 .... >> 10 >> 0
                    iPwmPercetage = iPwmPercetage - 10;

                    if (iPwmPercetage < 0) { break; }
                }

                // adjust to correct some test result.
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    // Corrects each collection in place through the ref; the return value is
                    // ignored.
                    AdjustTestResult(iIndex, ref oFanSpeedDataCollections[iIndex]);
                }

                // check if cancel.
                if (!worker.CancellationPending)
                {
                    for (int iIndex = 0; iIndex < oFanSpeedDataCollections.Count<FanSpeedDataCollection>(); iIndex++)
                    {
                        EnvCommon.CoolingDevice.CoolingDeviceTypes eCoolingDeviceType = EnvCommon.CoolingDevice.CoolingDeviceTypes.FanTachometer;
                            // A first adjusted entry of 0 RPM marks a fan with no readable speed.
                            // Its Manuel profile is switched to Smart and saved, its stored
                            // calibration is deleted, and its tachometer type is still written.
                            // Otherwise the samples become the fan's calibration, and a fan that
                            // looks like a coolant flow indicator also gets a flow-indicator
                            // profile.
                            if (oFanSpeedDataCollections[iIndex][0].RPM == 0)
                            {
                                SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                                m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);
                                if (oSmartFanMultiCurveConfig.Mode == EnvCommon.CoolingDevice.Fan.FanConfigMode.Manuel)
                                {
                                    oSmartFanMultiCurveConfig.Mode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;
                                    m_fanConfigProfileManager.Write(iIndex, oSmartFanMultiCurveConfig);
                                }
                                
                                m_fanCalibrateManager.Delete(iIndex);

                                // flow indicator
                                WriteFanTachometerType(iIndex, oFanSpeedDataCollections[iIndex], out eCoolingDeviceType);

                            }
                            else
                            {
                                m_fanCalibrateManager.Write(iIndex, ref oFanSpeedDataCollections[iIndex]);
                                // flow indicator
                                WriteFanTachometerType(iIndex, oFanSpeedDataCollections[iIndex], out eCoolingDeviceType);
                                // The out type stays FanTachometer whenever the type write threw,
                                // so no flow-indicator profile is created in that case.
                                if (eCoolingDeviceType == EnvCommon.CoolingDevice.CoolingDeviceTypes.CoolantFlowIndicator)
                                {
                                    // create custom profile for flow indicator ...
                                    CreateSmartFanProfile4FlowIndicator(iIndex);
                                }

                            }
                    }
                }
            }
            catch (Exception exp)
            {
                DebugConsole.WriteLine(exp, System.Diagnostics.EventLogEntryType.Error);
                // Rethrowing skips the final progress report below. The exception reaches the
                // worker as RunWorkerCompletedEventArgs.Error, which makes OnOperationCompleted
                // set IsCancel.
                throw;
            }
            finally
            {
                // Hands each fan back from calibration duty to its stored Smart or Manuel setting,
                // after an exception too; other modes get no call here.
                {
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        // Read after the result block, so a fan just switched from Manuel to Smart
                        // is restored to its smart curve.
                        SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();

                        m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);
                        switch (oSmartFanMultiCurveConfig.Mode)
                        {
                            case EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart:
                                SmartFanControlConfig oSmartFanControlConfig = oSmartFanMultiCurveConfig.SmartModeConfig;
                                m_fanControlManager.Set(iIndex, true, oSmartFanControlConfig);
                                break;

                            case EnvCommon.CoolingDevice.Fan.FanConfigMode.Manuel:
                                m_fanControlManager.Set(iIndex, oSmartFanMultiCurveConfig.FixedModeConfig);
                                break;
                        }
                    }
                }
            }
            // Insure a last progress sent at 100%
            if (i4PwmPercetage != 100)
            {
                // Reached only when the loop left early through a cancel; a full run has already
                // reported 100.
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Variant of the Ex2 sweep that also resets auto fan stop to its defaults before sweeping
        /// and sets it up again from the profiles afterwards. Its restore hands Smart fans back to
        /// their curve and every other mode to the fixed setting.
        /// </summary>
        private void PerformLongRunningOperationEx3(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int iCount = 0;
            int i4PwmPercetage = 0;
            int iPwmPercetage = 100;
            float fRPM = 0;
            int iWaitingTime4FirstProbingPIntervalPercentage = 0;
            int iWaitingTime4StartProbingPIntervalPercentage = 0;
            int iWaitingTime4EndProbingPIntervalPercentage = 0;
            int iProbingPIntervalEdgeTimeInMillsecond = VAL_WAIT_TIME;

            // check source.
            worker = sender as BackgroundWorker;
            if (worker == null) { return; }
            if (m_fanControlManager.IsSupported == false) { return; }
            if (m_fanControlManager.FanControlCount <= 0) { return; }

            iCount = m_fanControlManager.FanControlCount;

            bool[] bFoundMininumFanSpeeds = new bool[iCount];

            FanSpeedDataCollection[] oFanSpeedDataCollections = new FanSpeedDataCollection[iCount];

            // init
            for (int iIndex = 0; iIndex < oFanSpeedDataCollections.Count<FanSpeedDataCollection>(); iIndex++)
            {
                oFanSpeedDataCollections[iIndex] = new FanSpeedDataCollection();
                bFoundMininumFanSpeeds[iIndex] = false;
            }


            try
            {
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences oFanSpeedCalibrationPreferences = new FanSpeedCalibrationPreferences();
                oFanSpeedCalibrationPreferences.ReadWaitingTime(out iWaitingTime4FirstProbingPIntervalPercentage
                                                               , out iWaitingTime4StartProbingPIntervalPercentage
                                                               , out iWaitingTime4EndProbingPIntervalPercentage);     

                // Creates the auto fan stop manager if needed, then resets it, first creating its
                // stored setting when none exists. A successful reset adds a 2 s pause before any
                // duty is applied.
                InitAutoFanStopManagementObject(null);
                ResetDefaultAutoFanStopMode();

                iPwmPercetage = 100;
                // Same stepping as the Ex2 sweep: duty falls from 100% to 0% while progress rises
                // from 0 to 100.
                for (i4PwmPercetage = 0; i4PwmPercetage <= 100; i4PwmPercetage = i4PwmPercetage + 10)
                {
                    // check if cancel.
                    if (worker.CancellationPending) { break; }
                    // do ...
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        if (iPwmPercetage == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(iIndex, 1); // 0% to 1%
                        }
                        else
                        {
                            m_fanControlManager.SetCalibrationPwm(iIndex, (int)(Byte)iPwmPercetage);
                        }
                    }
                    // report to ThermalConsole
                    worker.ReportProgress(i4PwmPercetage);
                    
                    if(i4PwmPercetage >= 0 && i4PwmPercetage <= iWaitingTime4FirstProbingPIntervalPercentage)
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4StartProbingPIntervalPercentage;
                    }
                    else
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4EndProbingPIntervalPercentage;
                    }

                    Thread.Sleep(iProbingPIntervalEdgeTimeInMillsecond);
                    // Get Target Fan Speed - RPM
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        FanSpeedData oFanSpeedData = new FanSpeedData();

                        this.RetrieveFanSpeed(iIndex, out fRPM);
                        // debug message
                        oFanSpeedData.PwmPercetage = iPwmPercetage;
                        oFanSpeedData.RPM = (float)Math.Round(fRPM);

                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}"
                                          , iIndex, i4PwmPercetage
                                          , oFanSpeedData.PwmPercetage
                                          , oFanSpeedData.RPM);

                        oFanSpeedDataCollections[iIndex].Add(oFanSpeedData);
                    }
                    // 100 >> 90 >> 80 .... >> 10 >> 0
                    iPwmPercetage = iPwmPercetage - 10;

                    if(iPwmPercetage < 0) { break; }
                }

                // adjust to correct some test result.
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    AdjustTestResult(iIndex, ref oFanSpeedDataCollections[iIndex]);
                }

                // check if cancel.
                if (!worker.CancellationPending)
                {
                    for (int iIndex = 0; iIndex < oFanSpeedDataCollections.Count<FanSpeedDataCollection>(); iIndex++)
                    {
                        EnvCommon.CoolingDevice.CoolingDeviceTypes eCoolingDeviceType = EnvCommon.CoolingDevice.CoolingDeviceTypes.FanTachometer;
                            // Same per-fan decision as the Ex2 sweep: a 0 RPM first entry deletes
                            // the calibration, anything else stores it.
                            if (oFanSpeedDataCollections[iIndex][0].RPM == 0)
                            {
                                SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                                m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);
                                if (oSmartFanMultiCurveConfig.Mode == EnvCommon.CoolingDevice.Fan.FanConfigMode.Manuel)
                                {
                                    oSmartFanMultiCurveConfig.Mode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;
                                    m_fanConfigProfileManager.Write(iIndex, oSmartFanMultiCurveConfig);
                                }
                                
                                m_fanCalibrateManager.Delete(iIndex);

                                // flow indicator
                                WriteFanTachometerType(iIndex, oFanSpeedDataCollections[iIndex], out eCoolingDeviceType);

                            }
                            else
                            {
                                m_fanCalibrateManager.Write(iIndex, ref oFanSpeedDataCollections[iIndex]);
                                // flow indicator
                                WriteFanTachometerType(iIndex, oFanSpeedDataCollections[iIndex], out eCoolingDeviceType);
                                if (eCoolingDeviceType == EnvCommon.CoolingDevice.CoolingDeviceTypes.CoolantFlowIndicator)
                                {
                                    // create custom profile for flow indicator ...
                                    CreateSmartFanProfile4FlowIndicator(iIndex);
                                }

                            }
                    }
                }
            }
            catch (Exception exp)
            {
                DebugConsole.WriteLine(exp, System.Diagnostics.EventLogEntryType.Error);
                throw;
            }
            finally
            {
                // Collects each fan's profile as read after the result block, so auto fan stop is
                // set up from the same profiles used for the restore.
                List<SmartFanMultiCurveConfig> oSmartFanMultiCurveConfigs = new List<SmartFanMultiCurveConfig>();

                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                    m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);

                    // recovery to original mode.
                    if (oSmartFanMultiCurveConfig.Mode == EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart)
                    {
                        SmartFanControlConfig oSmartFanControlConfig = oSmartFanMultiCurveConfig.SmartModeConfig;
                        m_fanControlManager.Set(iIndex, true, oSmartFanControlConfig);
                    }
                    else 
                    {
                        // Any mode other than Smart, not only Manuel, gets the fixed setting here.
                        m_fanControlManager.Set(iIndex, oSmartFanMultiCurveConfig.FixedModeConfig);
                    }

                    oSmartFanMultiCurveConfigs.Add(oSmartFanMultiCurveConfig);
                }

                // Runs after the restore and after this run's calibration writes, so the
                // voltage-mode checks see the new results.
                SetupAutoFanStopMode(oSmartFanMultiCurveConfigs);
            }

            // Insure a last progress sent at 100%
            if (i4PwmPercetage != 100)
            {
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Sweep used when auto fan stop is supported. Beyond the Ex2 steps, it resets auto fan
        /// stop first, snapshots every fan's stored profile before sweeping, and leaves NoReacting
        /// fans at their current duty. It also waits 3 s longer on the first step, then restores
        /// the fans and auto fan stop from the snapshot. Profile writes made later in the same run
        /// do not change how the fans are restored.
        /// </summary>
        private void PerformLongRunningOperationEx4(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int iCount = 0;
            int i4PwmPercetage = 0;
            int iPwmPercetage = 100;
            float fRPM = 0;
            int iWaitingTime4FirstProbingPIntervalPercentage = 0;
            int iWaitingTime4StartProbingPIntervalPercentage = 0;
            int iWaitingTime4EndProbingPIntervalPercentage = 0;
            int iProbingPIntervalEdgeTimeInMillsecond = VAL_WAIT_TIME;
            // Stays null if the try block fails before taking the snapshot; the finally block then
            // reads the profiles itself.
            List<SmartFanMultiCurveConfig> oSmartFanMultiCurveConfigs = null;

            // check source.
            worker = sender as BackgroundWorker;
            if (worker == null) { return; }
            if (m_fanControlManager.IsSupported == false) { return; }
            if (m_fanControlManager.FanControlCount <= 0) { return; }

            iCount = m_fanControlManager.FanControlCount;

            bool[] bFoundMininumFanSpeeds = new bool[iCount];

            FanSpeedDataCollection[] oFanSpeedDataCollections = new FanSpeedDataCollection[iCount];
         
            // init
            for (int iIndex = 0; iIndex < oFanSpeedDataCollections.Count<FanSpeedDataCollection>(); iIndex++)
            {
                oFanSpeedDataCollections[iIndex] = new FanSpeedDataCollection();
                bFoundMininumFanSpeeds[iIndex] = false;
            }


            try
            {
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences oFanSpeedCalibrationPreferences = new FanSpeedCalibrationPreferences();
                oFanSpeedCalibrationPreferences.ReadWaitingTime(out iWaitingTime4FirstProbingPIntervalPercentage
                                                               , out iWaitingTime4StartProbingPIntervalPercentage
                                                               , out iWaitingTime4EndProbingPIntervalPercentage);     

                // The reset happens before the snapshot and before any duty is applied.
                InitAutoFanStopManagementObject(null);
                ResetDefaultAutoFanStopMode();

                oSmartFanMultiCurveConfigs = new List<SmartFanMultiCurveConfig>();
                // Taken after CreateCustomProfilesFromSIO, so on a first run the snapshot holds
                // the freshly seeded profiles.
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                    m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);
                    oSmartFanMultiCurveConfigs.Add(oSmartFanMultiCurveConfig);
                }

                 iPwmPercetage = 100;
                for (i4PwmPercetage = 0; i4PwmPercetage <= 100; i4PwmPercetage = i4PwmPercetage + 10)
                {
                    // check if cancel.
                    if (worker.CancellationPending) { break; }
                    // do ...
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        // check whether this fan must be left alone
                        if (oSmartFanMultiCurveConfigs[iIndex].Mode == EnvCommon.CoolingDevice.Fan.FanConfigMode.NoReacting)
                        // skip set fan speed 
                        {
                            // The skipped fan keeps its current duty but is still sampled below,
                            // so it still gets calibration data and a tachometer type.
                            continue;
                        }

                        if (iPwmPercetage == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(iIndex, 1); // 0% to 1%
                        }
                        else
                        {
                            m_fanControlManager.SetCalibrationPwm(iIndex, (int)(Byte)iPwmPercetage);
                        }
                    }
                    // report to ThermalConsole
                    worker.ReportProgress(i4PwmPercetage);

                    // The first step, at 100% duty, waits the start time plus 3000 ms; for
                    // example, a start wait of 2000 gives 5000 ms. This is checked first, so
                    // progress 0 never gets the plain start wait.
                    if (i4PwmPercetage == 0)
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4StartProbingPIntervalPercentage + 3000;
                    }
                    else if (i4PwmPercetage >= 0 && i4PwmPercetage <= iWaitingTime4FirstProbingPIntervalPercentage)
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4StartProbingPIntervalPercentage;
                    }
                    else
                    {
                        iProbingPIntervalEdgeTimeInMillsecond = iWaitingTime4EndProbingPIntervalPercentage;
                    }

                    Thread.Sleep(iProbingPIntervalEdgeTimeInMillsecond);
                    // Get Target Fan Speed - RPM
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        FanSpeedData oFanSpeedData = new FanSpeedData();

                        this.RetrieveFanSpeed(iIndex, out fRPM);
                        // debug message
                        oFanSpeedData.PwmPercetage = iPwmPercetage;
                        oFanSpeedData.RPM = (float)Math.Round(fRPM);

                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}"
                                          , iIndex, i4PwmPercetage
                                          , oFanSpeedData.PwmPercetage
                                          , oFanSpeedData.RPM);

                        oFanSpeedDataCollections[iIndex].Add(oFanSpeedData);
                    }
                    // 100 >> 90 >> 80 .... >> 10 >> 0
                    iPwmPercetage = iPwmPercetage - 10;

                    if(iPwmPercetage < 0) { break; }
                }

                // adjust to correct some test result.
                for (int iIndex = 0; iIndex < iCount; iIndex++)
                {
                    AdjustTestResult(iIndex, ref oFanSpeedDataCollections[iIndex]);
                }

                // check if cancel.
                if (!worker.CancellationPending)
                {
                    for (int iIndex = 0; iIndex < oFanSpeedDataCollections.Count<FanSpeedDataCollection>(); iIndex++)
                    {
                        EnvCommon.CoolingDevice.CoolingDeviceTypes eCoolingDeviceType = EnvCommon.CoolingDevice.CoolingDeviceTypes.FanTachometer;
                            // Same per-fan decision as the Ex2 sweep. The profile read and written
                            // here is a fresh object, not the snapshot entry.
                            if (oFanSpeedDataCollections[iIndex][0].RPM == 0)
                            {
                                SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                                m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);
                                if (oSmartFanMultiCurveConfig.Mode == EnvCommon.CoolingDevice.Fan.FanConfigMode.Manuel)
                                {
                                    oSmartFanMultiCurveConfig.Mode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;
                                    m_fanConfigProfileManager.Write(iIndex, oSmartFanMultiCurveConfig);
                                }

                                m_fanCalibrateManager.Delete(iIndex);

                                // flow indicator
                                WriteFanTachometerType(iIndex, oFanSpeedDataCollections[iIndex], out eCoolingDeviceType);

                            }
                            else
                            {
                                m_fanCalibrateManager.Write(iIndex, ref oFanSpeedDataCollections[iIndex]);
                                // flow indicator
                                WriteFanTachometerType(iIndex, oFanSpeedDataCollections[iIndex], out eCoolingDeviceType);
                                if (eCoolingDeviceType == EnvCommon.CoolingDevice.CoolingDeviceTypes.CoolantFlowIndicator)
                                {
                                    // create custom profile for flow indicator ...
                                    CreateSmartFanProfile4FlowIndicator(iIndex);
                                }

                            }
                    }
                }
            }
            catch (Exception exp)
            {
                DebugConsole.WriteLine(exp, System.Diagnostics.EventLogEntryType.Error);
                throw;
            }
            finally
            {
                // When the copies were not taken in the try block, the stored profiles are read
                // here. Smart and CoolantFlowIndicator fans go back to their curve, Manuel to the
                // fixed setting; other modes, NoReacting among them, get no call.
                if (oSmartFanMultiCurveConfigs == null)
                {
                    oSmartFanMultiCurveConfigs = new List<SmartFanMultiCurveConfig>();
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                        m_fanConfigProfileManager.Read(iIndex, ref oSmartFanMultiCurveConfig);
                        oSmartFanMultiCurveConfigs.Add(oSmartFanMultiCurveConfig);
                    }
                }
                // Loops over the snapshot, which holds one entry per fan when it was read in full.
                for (int iIndex = 0; iIndex < oSmartFanMultiCurveConfigs.Count; iIndex++)
                {
                    // recovery to original mode.
                    switch (oSmartFanMultiCurveConfigs[iIndex].Mode)
                    {
                        case EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart:
                        // CoolantFlowIndicator mode is restored the same way as Smart, from its
                        // smart-mode config.
                        case EnvCommon.CoolingDevice.Fan.FanConfigMode.CoolantFlowIndicator:
                            m_fanControlManager.Set(iIndex, true, oSmartFanMultiCurveConfigs[iIndex].SmartModeConfig);
                            break;

                        case EnvCommon.CoolingDevice.Fan.FanConfigMode.Manuel:
                            m_fanControlManager.Set(iIndex, oSmartFanMultiCurveConfigs[iIndex].FixedModeConfig);
                            break;
                    }
                }

                // Receives the same snapshot, NoReacting fans included, alongside each fan's
                // voltage-mode flag.
                SetupAutoFanStopMode(oSmartFanMultiCurveConfigs);
            }

            // Insure a last progress sent at 100%
            if (i4PwmPercetage != 100)
            {
                worker.ReportProgress(100);
            }
        }
        #endregion

        #region "Process Calibartion Test Data Function"

        /// <summary>
        /// Adjust fan speed testing result to correct abnormal status
        /// </summary>
        /// <param name="fanControlIndex">Target fan index</param>
        /// <param name="pFanSpeedDatas">source FanSpeed collection ref</param>
        /// <returns>true: adjust successfully; false: adjust fail</returns>
        private bool AdjustTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            bool bResult = false;
            bool bChanged = false;

            if (pFanSpeedDatas == null) { return bResult; }

            if (pFanSpeedDatas.Count == 0) { return bResult; }

            AdjustFanSpeedData oAdjustFanSpeedData = new AdjustFanSpeedData();

            // bChanged is discarded; only the success flag from AdjustFanSpeedData is returned.
            bResult = oAdjustFanSpeedData.Adjust(ref pFanSpeedDatas, out bChanged);

            return bResult;
        }

        /// <summary>
        /// Uses the same guards as AdjustTestResult, but asks AdjustFanSpeedData to rearrange the
        /// samples for PWM mode, in place through the ref.
        /// </summary>
        private bool RearrangeTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            bool bResult = false;

            if (pFanSpeedDatas == null) { return bResult; }

            if (pFanSpeedDatas.Count == 0) { return bResult; }

            AdjustFanSpeedData oAdjustFanSpeedData = new AdjustFanSpeedData();

            bResult = oAdjustFanSpeedData.Rearrange4PwmMode(ref pFanSpeedDatas);

            return bResult;
        }

        /// <summary>
        /// Decides whether a tachometer is a plain fan or a coolant flow indicator and stores that
        /// type for the index. Empty samples, or disabled flow indicator preferences, store
        /// FanTachometer; otherwise FlowIndicatorAnalysis on the samples picks the type. Any
        /// exception returns false and leaves the out value as FanTachometer.
        /// </summary>
        private bool WriteFanTachometerType(int fanTachometerIndex, FanSpeedDataCollection newFanSpeedDatas, out EnvCommon.CoolingDevice.CoolingDeviceTypes pCurrentCoolingDeviceType)
        {
            bool bResult = false;
            FanTachometerTypeManagement oFanTachometerTypeManagement = null;
            EnvCommon.CoolingDevice.CoolingDeviceTypes oCoolingDeviceType = EnvCommon.CoolingDevice.CoolingDeviceTypes.FanTachometer;

            pCurrentCoolingDeviceType = EnvCommon.CoolingDevice.CoolingDeviceTypes.FanTachometer;

            try
            {
                oFanTachometerTypeManagement = new FanTachometerTypeManagement();
                if (newFanSpeedDatas.Count() == 0)
                {
                    bResult = oFanTachometerTypeManagement.Write(fanTachometerIndex, oCoolingDeviceType);
                    return bResult;
                }

                // check flow indicator preferences
                Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences.FlowIndicatorPreferences oFlowIndicatorPreference = null;
                oFlowIndicatorPreference = new Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences.FlowIndicatorPreferences();
                if (oFlowIndicatorPreference.IsEnable() == false)
                {
                    bResult = oFanTachometerTypeManagement.Write(fanTachometerIndex, oCoolingDeviceType);
                    return bResult;
                }

                // check flow indicator or not.
                Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator.FlowIndicatorAnalysis oFlowIndicatorAnalysis = null;
                oFlowIndicatorAnalysis = new Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator.FlowIndicatorAnalysis();
                // The analysis receives a List copy of the samples.
                oCoolingDeviceType = (oFlowIndicatorAnalysis.IsExist(newFanSpeedDatas.ToList()) == false) ? EnvCommon.CoolingDevice.CoolingDeviceTypes.FanTachometer : EnvCommon.CoolingDevice.CoolingDeviceTypes.CoolantFlowIndicator;

                bResult = oFanTachometerTypeManagement.Write(fanTachometerIndex, oCoolingDeviceType);
                // Set even when the write reported false, so callers act on the analysed type.
                pCurrentCoolingDeviceType = oCoolingDeviceType;
            }
            catch
            {
                bResult = false;
            }
            finally
            {
                // Disposed on every exit, including the early returns above.
                if (oFanTachometerTypeManagement != null)
                {
                    oFanTachometerTypeManagement.Dispose();
                }
            }
            return bResult;
        }

        /// <summary>
        /// Gives a fan a new stored profile built from the Balanced smart curve and the RPM
        /// fixed-mode profile. It keeps the fan's current software operation mode, title, control
        /// mode and temperature input. Any exception returns false, and the sweeps ignore the
        /// result.
        /// </summary>
        private bool CreateSmartFanProfile4FlowIndicator(int fanControlIndex)
        {
            bool bResult = false;
            SmartFanControlConfig pBalancedSmartModeConfig = null;
            SmartFanControlConfig pFixedModeConfig = null;    
            SmartFanMultiCurveConfigProfileModulator oSmartFanMultiCurveConfigProfileModulator = null;
            try
            {
                oSmartFanMultiCurveConfigProfileModulator = new SmartFanMultiCurveConfigProfileModulator();

                // get current smart fan profile
                oSmartFanMultiCurveConfigProfileModulator.GetProfile(SmartFanLevels.Balanced, false, out pBalancedSmartModeConfig);
                oSmartFanMultiCurveConfigProfileModulator.GetRPMFixedModeProfile(out pFixedModeConfig);

                SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                // Read only to carry the fan's existing settings into Create.
                m_fanConfigProfileManager.Read(fanControlIndex, ref oSmartFanMultiCurveConfig);

                m_fanConfigProfileManager.Create(fanControlIndex
                                                 , oSmartFanMultiCurveConfig.SoftwareOperationMode
                                                 , oSmartFanMultiCurveConfig.Title
                                                 , oSmartFanMultiCurveConfig.ControlMode
                                                 , oSmartFanMultiCurveConfig.TemperatureInputSelection
                                                 , pBalancedSmartModeConfig
                                                 , pFixedModeConfig);

                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }
        #endregion

        #region "Core Function"
        private void StartWork(object sender, RoutedEventArgs e)
        {
            // Returning here starts no worker, so Completed is not raised for this load.
            if(m_fanControlManager == null) { return; }
            if (m_fanConfigProfileManager == null) { return; }
            if (m_fanCalibrateManager == null) { return; }

            // The calibration status is on before any duty is applied.
            m_fanControlCalibrationStatus.Enable(true);

            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.WorkerReportsProgress = true;

            // This check also creates the auto fan stop manager, which the Ex4 sweep then reuses.
            if (CheckSupported4AutoFanStopMode())
            {
                m_backgroundWorker.DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx4);
            }
            else
            {
                m_backgroundWorker.DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx2);
            }


            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ReportOperationProgress);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnOperationCompleted);

            this._btnCancelButton.IsEnabled = true;
            // Handlers are attached before the start. DoWork then runs on a pool thread, while
            // ProgressChanged and RunWorkerCompleted run on the UI thread that started the worker.
            m_backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending. The sweep finishes its current step, skips
        /// saving results, and still restores the fans in its finally block. The calibration status
        /// is turned off at once, possibly while that step is still running.
        /// </summary>
        private void CancelWork(object sender, RoutedEventArgs e)
        {
            if (m_backgroundWorker != null)
            {
                m_backgroundWorker.CancelAsync();
            }
            m_fanControlCalibrationStatus.Enable(false);
        }

        /// <summary>
        /// Seeds the stored profiles from live hardware only when none exist yet; existing profiles
        /// return true untouched. Each generated profile keeps Smart mode unless
        /// FanConfigModeSelection gives another mode for the fan's index and the controller's
        /// GroupNumber. Returns whether profiles exist afterwards, or false when nothing was
        /// generated or a call threw.
        /// </summary>
        private bool CreateCustomProfilesFromSIO()
        {
            bool bResult = false;
            List<SmartFanMultiCurveConfig> oSmartFanMultiCurveConfig4BIOSes = null;
            ulong u8ThermalMode = 0;
            EnvCommon.CoolingDevice.Fan.FanConfigMode eFanConfigMode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;

            if (m_fanConfigProfileManager == null) {  return bResult; }

            if (m_fanConfigProfileManager.IsExist())
            {
                bResult = true;
                return bResult;
            }

            try
            {
                oSmartFanMultiCurveConfig4BIOSes = new List<SmartFanMultiCurveConfig>();

                RetrieveCustomProfilesFromSIO(ref oSmartFanMultiCurveConfig4BIOSes);
                // check count.
                if (oSmartFanMultiCurveConfig4BIOSes.Count == 0)  { return bResult; }

                // Without a fan control manager the group number stays 0.
                if (m_fanControlManager != null) { u8ThermalMode = m_fanControlManager.GroupNumber; }

                for (int iIndex = 0; iIndex < oSmartFanMultiCurveConfig4BIOSes.Count; iIndex++)
                {
                    // Entries stay aligned with fan indexes, so a null entry only leaves that one
                    // fan without a written profile.
                    if (oSmartFanMultiCurveConfig4BIOSes[iIndex] == null) { continue; }
                    eFanConfigMode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;
                    FanConfigModeSelection.GetFanConfigMode(u8ThermalMode, iIndex, out eFanConfigMode);
                    // Only a non-Smart selection overrides the generated mode.
                    if (eFanConfigMode != EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart) { oSmartFanMultiCurveConfig4BIOSes[iIndex].Mode = eFanConfigMode; }

                    m_fanConfigProfileManager.Write(iIndex, oSmartFanMultiCurveConfig4BIOSes[iIndex]);
                }

                bResult = m_fanConfigProfileManager.IsExist();
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Builds one profile per fan from the live hardware state, all with Smart mode and the
        /// same RPM fixed profile. Fans whose generated profile is null get a null entry, so list
        /// positions match fan indexes.
        /// </summary>
        private bool RetrieveCustomProfilesFromSIO(ref List<SmartFanMultiCurveConfig> pCurrentSmartFanMultiCurveConfig4BIOS)
        {
            bool bResult = false;
            SmartFanControlConfig oFixedFanSpeedConfig = null;
            SmartFanMultiCurveConfigProfileModulator oSmartFanMultiCurveConfigProfileModulator = null;
            bool bIsSoftwareOperationMode = false;
            EnvCommon.CoolingDevice.Fan.FanSpeedControlModes eFanSpeedControlMode = EnvCommon.CoolingDevice.Fan.FanSpeedControlModes.VoltageMode;
            int iTemperatureInputSelection = 0;
            string szFanControlTitle = string.Empty;
            EnvCommon.CoolingDevice.Fan.FanConfigMode eFanConfigMode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;

            if (m_fanControlManager == null) { return bResult; }
            if (m_fanControlManager.FanControlCount == 0) { return bResult; }
            // The caller's list is cleared, so its previous contents are lost even when generation
            // then fails.
            if (pCurrentSmartFanMultiCurveConfig4BIOS.Count > 0) { pCurrentSmartFanMultiCurveConfig4BIOS.Clear(); }
            try
            {
                oSmartFanMultiCurveConfigProfileModulator = new SmartFanMultiCurveConfigProfileModulator();

                // One fixed-mode profile is fetched once and shared by every generated config.
                oSmartFanMultiCurveConfigProfileModulator.GetRPMFixedModeProfile(out oFixedFanSpeedConfig);

                for (int iIndex = 0; iIndex < m_fanControlManager.FanControlCount; iIndex++)
                {
                    SmartFanMultiCurveConfig oSmartFanMultiCurveConfig = null;
                    SmartFanControlConfig oSmartFanControlConfig = new SmartFanControlConfig();

                    bIsSoftwareOperationMode = false;
                    eFanSpeedControlMode = EnvCommon.CoolingDevice.Fan.FanSpeedControlModes.VoltageMode;
                    iTemperatureInputSelection = 0;
                    szFanControlTitle = string.Empty;

                    bIsSoftwareOperationMode = m_fanControlManager.IsSoftwareOperationMode(iIndex);
                    m_fanControlManager.GetFanSpeedControlMode(iIndex, out eFanSpeedControlMode);
                    m_fanControlManager.GetTemperatureInputSelection(iIndex, out iTemperatureInputSelection);
                    m_fanControlManager.GetFanControlTitle(iIndex, out szFanControlTitle);
                    // The fan's live smart-control settings are passed to Generate as the basis of
                    // its profile.
                    m_fanControlManager.Get(iIndex, ref oSmartFanControlConfig);
                    eFanConfigMode = EnvCommon.CoolingDevice.Fan.FanConfigMode.Smart;

                    SmartFanMultiCurveConfigProfileManagement.Generate(iIndex
                                                                     , bIsSoftwareOperationMode
                                                                     , szFanControlTitle
                                                                     , eFanSpeedControlMode
                                                                     , eFanConfigMode
                                                                     , iTemperatureInputSelection
                                                                     , oSmartFanControlConfig
                                                                     , oFixedFanSpeedConfig
                                                                     , out oSmartFanMultiCurveConfig);

                    if (oSmartFanMultiCurveConfig != null)
                    {
                        pCurrentSmartFanMultiCurveConfig4BIOS.Add(oSmartFanMultiCurveConfig);
                    }
                    else
                    {
                        pCurrentSmartFanMultiCurveConfig4BIOS.Add(null);
                    }
                }

                // True when at least one fan produced a profile. The caller looks only at the
                // list's count, and an exception part-way leaves the entries added so far in the
                // list.
                bResult = pCurrentSmartFanMultiCurveConfig4BIOS.Exists(o => o != null);
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }
        #endregion
        
        #region "Auto Fan Stop Function"
        private bool InitAutoFanStopManagementObject(ControlAutoFanStop2ndGenerationManagement oControlAutoFanStopManager)
        {
            // A supplied manager replaces the field; otherwise one is created only when the field
            // is null, so repeat calls reuse it. A failing constructor returns false and leaves
            // the field null.
            bool bResult = false;

            try
            {
                if (oControlAutoFanStopManager != null) { m_autoFanStopManager = oControlAutoFanStopManager; }
                else if (m_autoFanStopManager == null) { m_autoFanStopManager = new ControlAutoFanStop2ndGenerationManagement(); }

                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        private bool ResetDefaultAutoFanStopMode()
        {
            // Brings auto fan stop to its default state before a sweep. Unsupported hardware
            // counts as success with nothing done, and a missing stored setting is created first.
            // A failed create or reset returns false without the pause, and the sweeps ignore the
            // result.
            bool bResult = false;

            bResult = InitAutoFanStopManagementObject(null);
            if (bResult == false) {  return bResult; }

            if (m_autoFanStopManager == null) { return bResult; }

            if (m_autoFanStopManager.IsSupported == false)
            {
                bResult = true;
                return bResult;
            }

            if(m_autoFanStopManager.Exist == false)
            {
                bResult = m_autoFanStopManager.Create(false);
                if (bResult == false) { return bResult; }
            }

            bResult = m_autoFanStopManager.Reset();
            if (bResult == false) { return bResult; }

            // The pause runs on the calling thread, which during a sweep is the worker, and only
            // after a successful reset.
            System.Threading.Thread.Sleep(2000);

            return bResult;
        }

        private bool SetupAutoFanStopMode(List<SmartFanMultiCurveConfig> newSmartFanMultiCurveConfigs)
        {
            // Hands the profiles to the auto fan stop manager with a parallel list of per-fan
            // voltage-mode flags, where flag i belongs to profile i. An empty profile list returns
            // false without touching the manager.
            bool bResult = false;
            List<bool> oIsSupportVoltageModeList = null;
            int iCount = 0;

            if (newSmartFanMultiCurveConfigs.Count == 0) { return bResult; }

            iCount = newSmartFanMultiCurveConfigs.Count;
            bResult = InitAutoFanStopManagementObject(null);
            if (bResult == false) { return bResult; }

            oIsSupportVoltageModeList = new List<bool>();
            for(int iIndex = 0; iIndex < iCount; iIndex++)
            {
                oIsSupportVoltageModeList.Add(this.CheckSupportVoltageMode4AutoFanStop(iIndex));
            }

            if(oIsSupportVoltageModeList.Count == 0) { return bResult; }

            bResult = m_autoFanStopManager.Setup(newSmartFanMultiCurveConfigs, oIsSupportVoltageModeList);

            return bResult;
        }

        private bool CheckSupported4AutoFanStopMode()
        {
            // True only when the manager can be created and reports support.
            bool bResult = false;

            if (InitAutoFanStopManagementObject(null) == false) { return bResult; }
            if (m_autoFanStopManager == null) { return bResult; }

            bResult = m_autoFanStopManager.IsSupported;

            return bResult;
        }

        private bool CheckSupportVoltageMode4AutoFanStop(int fanControlIndex)
        {
            // A fan counts as voltage-mode capable when its high-amperage header protection is
            // enabled. Failing that, it counts when its stored calibration shows it spinning at
            // the first sample and stopped at the last. The minimum duty is discarded here.
            bool bResult = false;
            int iMinimumDutyCyclePercentage = 0;

            // check high amperage fan header 
            if (CheckEnableProtection4HighAmperageFanHeader(fanControlIndex, out iMinimumDutyCyclePercentage))
            {
                bResult = true;
            }
            else
            {
                bResult = CheckSupported4AutoFanStopWithCalibrationData(fanControlIndex);
            }

            return bResult;
        }

        // check which fan is high amperage or not
        private bool InitHighAmperageFanHeaderManagementObject(ControlHighAmperageFanHeader2ndGenerationManagement oControlHighAmperageFanHeaderManager)
        {
            // Same lazy pattern as the auto fan stop helper: a supplied manager replaces the
            // field, otherwise one is created once, and a constructor failure returns false.
            bool bResult = false;

            try
            {
                if (oControlHighAmperageFanHeaderManager != null) { m_highAmperageFanHeaderManager = oControlHighAmperageFanHeaderManager; }
                else if (m_highAmperageFanHeaderManager == null) { m_highAmperageFanHeaderManager = new ControlHighAmperageFanHeader2ndGenerationManagement(); }

                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        private bool CheckSupported4AutoFanStopModeWithHighAmperageFanHeader(int fanControlIndex)
        {
            // The negation of CheckEnableProtection4HighAmperageFanHeader: true for any fan
            // without enabled protection, including when support or title lookup fails.
            bool bResult = false;
            int iMinimumDutyCyclePercentage = 0;

            bResult =!CheckEnableProtection4HighAmperageFanHeader(fanControlIndex, out iMinimumDutyCyclePercentage);
            return bResult;
        }

        private bool CheckEnableProtection4HighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            // True only when every link holds: a non-negative index and a supported high-amperage
            // manager. The title manager must also be supported and yield a title for the index,
            // the high-amperage manager must recognise that title, and protection must be enabled.
            // Only then is the minimum duty filled; every false result leaves it 0.
            bool bResult = false;
            string szTitle = string.Empty;

            pMinimumDutyCyclePercetage = 0;

            if (fanControlIndex < 0) { return bResult; }
            if (this.InitHighAmperageFanHeaderManagementObject(null) == false) { return bResult; }
            if (m_highAmperageFanHeaderManager == null) { return bResult; }
            if (m_highAmperageFanHeaderManager.IsSupported == false) { return bResult; }

            // get fan control title from fan control index.
            if (m_fanTachometerTitleManager == null) { return bResult; }
            if (m_fanTachometerTitleManager.IsSupported == false) { return bResult; }
            if (m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out szTitle) == false) { return bResult; }
            if (string.IsNullOrEmpty(szTitle) && string.IsNullOrWhiteSpace(szTitle)) { return bResult; }

            if (m_highAmperageFanHeaderManager.IsHighAmperageFanTitle(szTitle) == false) { return bResult; }

            if (m_highAmperageFanHeaderManager.IsEnable() == false) { return bResult; }

            bResult = true;
            pMinimumDutyCyclePercetage = m_highAmperageFanHeaderManager.MinimumDutyCyclePercentage;

            return bResult;
        }

        private bool CheckHighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            // Like CheckEnableProtection4HighAmperageFanHeader, but ignores whether protection is
            // enabled. It reports whether the fan's title is a high-amperage header, along with
            // that header's minimum duty.
            bool bResult = false;
            string szTitle = string.Empty;

            pMinimumDutyCyclePercetage = 0;

            if (fanControlIndex < 0) { return bResult; }
            if (this.InitHighAmperageFanHeaderManagementObject(null) == false) { return bResult; }
            if (m_highAmperageFanHeaderManager == null) { return bResult; }
            if (m_highAmperageFanHeaderManager.IsSupported == false) { return bResult; }

            // get fan control title from fan control index.
            if (m_fanTachometerTitleManager == null) { return bResult; }
            if (m_fanTachometerTitleManager.IsSupported == false) { return bResult; }
            if (m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out szTitle) == false) { return bResult; }
            if (string.IsNullOrEmpty(szTitle) && string.IsNullOrWhiteSpace(szTitle)) { return bResult; }

            bResult = m_highAmperageFanHeaderManager.IsHighAmperageFanTitle(szTitle);
            if (bResult == false) { return bResult; }

            pMinimumDutyCyclePercetage = m_highAmperageFanHeaderManager.MinimumDutyCyclePercentage;

            return bResult;
        }

        private bool CheckAnyHighAmperageFanHeaderEnable(out int pFanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            // Scans from index 0 and returns the first fan whose high-amperage protection is
            // enabled, with that header's minimum duty. The outs stay -1 and 0 when no fan
            // qualifies or there are no fans.
            bool bResult = false;
            int iCount = 0;
            int iTempMinimumDutyCyclePercetage = 0;

            pFanControlIndex = -1;
            pMinimumDutyCyclePercetage = 0;

            if (m_fanControlManager == null) { return bResult; }
            if (m_fanControlManager.FanControlCount == 0) { return bResult; }

            iCount = m_fanControlManager.FanControlCount;
            for(int iIndex = 0; iIndex < iCount; iIndex++)
            {
                if (CheckEnableProtection4HighAmperageFanHeader(iIndex, out iTempMinimumDutyCyclePercetage))
                {
                    pFanControlIndex = iIndex;
                    pMinimumDutyCyclePercetage = iTempMinimumDutyCyclePercetage;
                    bResult = true;
                    break;
                }
            }

            return bResult;
        }


        private bool CheckSupported4AutoFanStopWithCalibrationData(int fanControlIndex)
        {
            // Reads the fan's stored calibration and returns true when the first sample spins and
            // the last reads 0 RPM. Example: samples from 1800 down to 0 give true, 1800 down to
            // 350 give false, and a first sample of 0 gives false. With no stored samples the
            // result is false.
            bool bResult = false;
            FanSpeedDataCollection oFanSpeedDatas = null;
            int iLastIndex = 0;

            if (m_fanCalibrateManager == null) { return bResult; }

            oFanSpeedDatas = new FanSpeedDataCollection();
            // Called from the Ex4 finally block after the result block wrote or deleted the
            // calibration, so a completed run is judged on its own samples.
            m_fanCalibrateManager.Read(fanControlIndex, ref oFanSpeedDatas);

            if (oFanSpeedDatas.Count == 0) { return bResult; }

            iLastIndex = oFanSpeedDatas.Count - 1;
            if (oFanSpeedDatas[0].RPM > 0 && oFanSpeedDatas[iLastIndex].RPM == 0)
            {
                bResult = true;                
            }
            else
            {
                bResult = false;
            }


            return bResult;
        }
        #endregion
    }
}
