/*
 * Runs a fan calibration sweep inside a dialog. Once loaded, it starts a BackgroundWorker that
 * steps the fans from 100% PWM down to 0% in 10% steps. At each step it waits five seconds and
 * samples each fan's RPM. The samples are cleaned up and saved per fan through the calibration
 * data manager; a fan reading 0 RPM at full duty has its stored calibration deleted instead. Each
 * fan's saved profile is then reapplied to the hardware. Progress reaches the UI through
 * DataContext, and Cancel or unloading only sets the worker's cancellation flag; when the worker
 * ends, Completed is raised with IsCancel.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Threading;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.Preferences;
using ThermalConsole.Utilities.Fan;

namespace ThermalConsole.MetroDialog
{
    /// <summary>
    /// FanCalibrateGNXXXXCustomDialog.xaml 的互動邏輯
    /// </summary>
    public partial class FanCalibrateGNXXXXCustomDialog : BaseMetroDialog
    {
        #region Constant
        /// <summary>
        /// Settle time in milliseconds after each PWM change before RPM is read; a full sweep of 11
        /// steps therefore sleeps for 55 seconds in total.
        /// </summary>
        private const int VAL_WAIT_TIME = 5000;
        #endregion
        /// <summary>
        /// Hardware access for the fans; its FanControlCount sizes the two managers below and every
        /// per-fan array in the sweeps, so it has to exist before they are built.
        /// </summary>
        private Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.FanControlModule m_fanControlManager = null;
        /// <summary>
        /// Holds each fan's saved SmartFanConfig; the sweep reads it to put fans back afterwards
        /// and may switch a Manual profile to Automatic.
        /// </summary>
        private SmartFanConfigProfileManagement m_fanProfileManager = null;
        /// <summary>
        /// Stores per-fan calibration samples: written for fans that spin at full duty, deleted for
        /// fans that read 0 RPM at 100%.
        /// </summary>
        private FanCalibrateDataManagement m_fanCalibrateManager = null;
        /// <summary>
        /// Set only while a sweep runs: created in StartWork and cleared in OnOperationCompleted,
        /// so CancelWork leaves it alone once the worker has finished.
        /// </summary>
        private BackgroundWorker m_backgroundWorker = null;
        
        /// <summary>
        /// Brush for the progress bar, chosen in the constructor from the parent window's dialog
        /// colour scheme.
        /// </summary>
        public static readonly DependencyProperty ProgressBarForegroundProperty = DependencyProperty.Register("ProgressBarForeground", typeof(Brush), typeof(FanCalibrateGNXXXXCustomDialog), new PropertyMetadata(null));

        /// <summary>
        /// Raised from OnOperationCompleted when the worker stops, cancelled or not, passing
        /// IsCancel as Cancel.
        /// </summary>
        public FanCalibrateCancelEventHandler Completed;

        #region .Create Method.
        public FanCalibrateGNXXXXCustomDialog(MetroWindow parentWindow)
            : this(parentWindow, null)
        {
        }

        public FanCalibrateGNXXXXCustomDialog(MetroWindow parentWindow, MetroDialogSettings settings)
            : base(parentWindow, settings)
        {
            InitializeComponent();

            // The Theme scheme takes the app's accent brush; a failed lookup is swallowed and
            // leaves the foreground at its default of null. Any other scheme gets white.
            if (parentWindow.MetroDialogOptions.ColorScheme == MetroDialogColorScheme.Theme)
            {
                try
                {
                    this.ProgressBarForeground = ThemeManager.GetResourceFromAppStyle(parentWindow, "AccentColorBrush") as Brush;
                }
                catch (Exception exp)
                {
                    exp.GetType();
                }
            }
            else
            {
                this.ProgressBarForeground = Brushes.White;
            }

            // InitObjects receives null here, so a new FanControlModule is created; the handlers
            // attached next start the sweep as soon as the dialog loads.
            IsCancel = false;
            InitObjects(null);
            InitEventHandler();
        }

        /// <summary>
        /// Set true only by the Cancel button; unloading cancels the worker without touching it.
        /// </summary>
        public bool IsCancel
        {
            get;
            protected set;
        }

        public Brush ProgressBarForeground
        {
            get
            {
                return (Brush)GetValue(ProgressBarForegroundProperty);
            }
            set
            {
                SetValue(ProgressBarForegroundProperty, value);
            }
        }

        /// <summary>
        /// Each collaborator is created only while its field is still null; the control module
        /// comes first because both managers take their size from its FanControlCount.
        /// </summary>
        private void InitObjects(Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.FanControlModule oFanControler)
        {
            if (m_fanControlManager == null)
            {
                if (oFanControler == null)
                {
                    m_fanControlManager = new Norrano.Engine.EnvironmentControl.CoolingDevice.Fan.FanControlModule();
                }
                else
                {
                    m_fanControlManager = oFanControler;
                }
            }
            if (m_fanProfileManager == null)
            {
                m_fanProfileManager = new SmartFanConfigProfileManagement(m_fanControlManager.FanControlCount);
            }
            if (m_fanCalibrateManager == null)
            {
                m_fanCalibrateManager = new FanCalibrateDataManagement(m_fanControlManager.FanControlCount);
            }
        }
        #endregion

        #region .Event Handler Uility Method.
        private void InitEventHandler()
        {
            this.Loaded += new RoutedEventHandler(FanCalibrateGNXXXXCustomDialog_Loaded);
            this.Unloaded += new RoutedEventHandler(FanCalibrateGNXXXXCustomDialog_Unloaded);
        }

		/// <summary>
		/// Hooked in the Loaded handler; releases the control and profile managers when the
		/// application's dispatcher begins shutting down.
		/// </summary>
		private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
		{
            if (m_fanControlManager != null)
            {
                m_fanControlManager.Dispose();
            }

            if (m_fanProfileManager != null)
            {
                m_fanProfileManager.Dispose();
            }
        }
        #endregion.

        #region .Loaded and Unloaded Event handler.
        private void FanCalibrateGNXXXXCustomDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription if Loaded fires more than
            // once, because delegates to the same method on the same instance compare equal.
            this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
            this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
            StartWork(sender, e);
        }

        private void FanCalibrateGNXXXXCustomDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops a sweep that is still running when the dialog leaves the tree; the worker
            // still runs its restore step before it ends.
            CancelWork(sender, e);
            this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
        }
        #endregion.

        #region .Cancel Button Event Handler.
        private void btnCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before cancelling so the Completed event that follows the worker's exit reports
            // Cancel = true.
            IsCancel = true;
            CancelWork(sender, e);
        }

        /// <summary>
        /// Runs on the UI thread after the sweep method returns or throws; e.Error is not read
        /// here, so Completed carries only IsCancel.
        /// </summary>
        private void OnOperationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_backgroundWorker = null;
            _btnCancelButton.IsEnabled = false;
            ForceCloseDialog();
        }

        private void ForceCloseDialog()
        {
            if (Completed == null) { return; }

            Completed(this, new FanCalibrateCancelEventArgs() { Cancel = IsCancel });
        }
        #endregion

        #region .BackgroundWorker Event and Method.
        /// <summary>
        /// Values arrive as 0 to 100 in steps of 10; the bare integer replaces the dialog's
        /// DataContext.
        /// </summary>
        private void ReportOperationProgress(object sender, ProgressChangedEventArgs e)
        {
            this.DataContext = e.ProgressPercentage;
        }

        /// <summary>
        /// Sweep variant with fans set in ascending order and 0% sent as PWM 1. It gap-fills fan
        /// 0's samples in SmartFanIV mode and rearranges results before saving. Fan profiles are
        /// restored only when no exception occurred.
        /// </summary>
        private void PerformLongRunningOperation(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            Int32 nFanControlCount = 0;
            int nPwmPercentageStep = 0;
            int nPwmPercentage = 100;
            float fFanSpeed = 0.0f;
            bool isException = false;
            FanSpeedDataCollection[] oFanSpeedResults = null;
            bool[] isFanMonitorRequired = null;
            int nWaitingTime = VAL_WAIT_TIME;
            worker = sender as BackgroundWorker;

            // Leaves early when not run by a BackgroundWorker, when fan control is unsupported or
            // when no fans exist; these returns sit before the try, so no restore happens.
            if (worker == null) return;
            
            if (!m_fanControlManager.IsSupported) { return; }
            
            if (m_fanControlManager.FanControlCount <= 0) { return; }
            nFanControlCount = m_fanControlManager.FanControlCount;
            
            isFanMonitorRequired = new bool[nFanControlCount];
            oFanSpeedResults = new FanSpeedDataCollection[nFanControlCount];

            // One sample list and one monitor flag per fan; flags start false, so the first
            // reading of each fan uses the default speed source.
            for (int j = 0; j < oFanSpeedResults.Count(); j++)
            {
                oFanSpeedResults[j] = new FanSpeedDataCollection();
                isFanMonitorRequired[j] = false;
            }
            
            try
            {
                nPwmPercentage = 100;
                nPwmPercentageStep = 0;
                // nPwmPercentageStep climbs 0..100 while nPwmPercentage falls 100..0, so step 0
                // applies 100% and step 100 applies 0%, giving 11 samples per fan.
                while (nPwmPercentageStep <= 100)
                {
                    // Cancellation is checked only here, so CancelAsync takes effect after the
                    // current step's five-second wait and readings.
                    if (worker.CancellationPending) { break; }
                    
                    for (int j = 0; j < nFanControlCount; j++)
                    {
                        // Fans at index 1 and 2 are driven only when they need software
                        // monitoring; every other fan is always driven.
                        if (true == m_fanControlManager.IsRequireSoftwareMonitor(j) || (j != 1 && j != 2))
                        {
                            if (nPwmPercentage == 0)
                            {
                                // A 0% step is sent to the hardware as PWM value 1 while the
                                // sample still records 0%.
                                m_fanControlManager.SetCalibrationPwm(j, 1);
                            }
                            else
                            {
                                m_fanControlManager.SetCalibrationPwm(j, (byte)nPwmPercentage);
                            }
                        }
                    }

                    // Reported before the wait, so the bar shows the step currently being
                    // measured.
                    worker.ReportProgress(nPwmPercentageStep);
                    Thread.Sleep(nWaitingTime);

                    for (int j = 0; j < nFanControlCount; j++)
                    {
                        FanSpeedData oFanSpeedResult = new FanSpeedData();

                        // At the 100% step a zero reading switches this fan to software monitoring
                        // and reads again; that flag then stays fixed for every lower step.
                        m_fanControlManager.GetFanSpeed(j, isFanMonitorRequired[j], out fFanSpeed);
                        if (nPwmPercentage == 100)
                        {
                            isFanMonitorRequired[j] = (fFanSpeed == 0.0f);
                            m_fanControlManager.GetFanSpeed(j, isFanMonitorRequired[j], out fFanSpeed);
                        }

                        oFanSpeedResult.PwmPercetage = nPwmPercentage;
                        // Rounded RPM below 500 counts as stopped: 487.6 rounds to 488 and is
                        // stored as 0.
                        oFanSpeedResult.RPM = (float)Math.Round(fFanSpeed);
                        if (oFanSpeedResult.RPM < 500.0f)
                        {
                            oFanSpeedResult.RPM = 0.0f;
                        }
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", j, nPwmPercentageStep, oFanSpeedResult.PwmPercetage, oFanSpeedResult.RPM);
                        oFanSpeedResults[j].Add(oFanSpeedResult);
                    }

                    // After the 0% step this gives -10 and the loop exits before the step counter
                    // moves, so a finished sweep leaves nPwmPercentageStep at 100.
                    nPwmPercentage -= 10;
                    if (nPwmPercentage < 0)
                    {
                        break;
                    }

                    nPwmPercentageStep += 10;
                }

                Boolean isResult = false;
                float fMaxRPM = 0;
                int nStopFanCnt = 0;
                FanSpeedControlModes eFanSpeedMode = FanSpeedControlModes.SmartFanIV;

                // Only fan 0's control mode is queried, and only fan 0's samples are touched by
                // the gap-filling below.
                m_fanControlManager.GetFanSpeedControlMode(0, out eFanSpeedMode);

                if (eFanSpeedMode == FanSpeedControlModes.SmartFanIV && oFanSpeedResults != null && oFanSpeedResults.Count() > 0)
                {
                    // If the last sample is 0% at 0 RPM, the fan stops cleanly at zero duty and
                    // its data is left unchanged.
                    if (oFanSpeedResults[0].Count > 0)
                    {
                        nStopFanCnt = oFanSpeedResults[0].Count - 1;
                        if (oFanSpeedResults[0][nStopFanCnt].PwmPercetage == 0 && oFanSpeedResults[0][nStopFanCnt].RPM == 0)
                        {
                            isResult = true;
                        }
                    }

                    if (isResult == false)
                    {
                        // Walks from 100% downward, replacing each 0-RPM sample with the last
                        // non-zero RPM seen. For example, 100%:2000, 90%:0, 80%:1700 becomes
                        // 90%:2000. A 0 RPM at 100% ends the walk with nothing filled.
                        for (int j = 0; j < oFanSpeedResults[0].Count; j++)
                        {
                            FanSpeedData oFanSpeedData = oFanSpeedResults[0][j];
                            if (oFanSpeedData == null) continue;

                            if (oFanSpeedData.PwmPercetage == 100 && oFanSpeedData.RPM == 0)
                            {
                                break;
                            }
                            else if (oFanSpeedData.RPM > 0)
                            {
                                fMaxRPM = oFanSpeedData.RPM;
                            }
                            else
                            {
                                oFanSpeedData.RPM = fMaxRPM;
                            }
                        }
                    }
                }

                // Nothing is saved or deleted when the sweep was cancelled.
                if (!worker.CancellationPending)
                {
                    for (int j = 0; j < oFanSpeedResults.Count(); j++)
                    {
                        // Element 0 is the 100% sample; zero RPM there means the fan did not spin
                        // at full duty, so a Manual profile is switched to Automatic and the fan's
                        // calibration data is removed.
                        if(oFanSpeedResults[j][0].RPM == 0)
                        {
                            SmartFanConfig oSmartFanConfig = new SmartFanConfig();
                            this.m_fanProfileManager.Read(j, ref oSmartFanConfig);
                            if (oSmartFanConfig.Mode == FanConfigMode.Manually)
                            {
                                oSmartFanConfig.Mode = FanConfigMode.Automatic;
                                this.m_fanProfileManager.Write(j, ref oSmartFanConfig);
                            }
                            this.m_fanCalibrateManager.Delete(j);
                        }
                        else
                        {
                            // Fans that spin have their samples rearranged in place before they
                            // are stored.
                            RearrangeTestResult(j, ref oFanSpeedResults[j]);
                            this.m_fanCalibrateManager.Write(j, ref oFanSpeedResults[j]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
				Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                isException = true;
                // Rethrowing ends the worker with an error; isException makes the finally block
                // skip the profile restore.
                throw; 
            }
            finally
            {
                // Reapplies each fan's saved profile to end calibration. Automatic profiles push
                // their smart-mode curve with extended temperature on. Others set fixed mode at
                // the saved start PWM converted to a percentage.
                if (isException == false)
                {
                    //還原系統原本Fan profile，必須確實還原
                    for (int j = 0; j < nFanControlCount; j++)
                    {
                        SmartFanConfig oSmartFanConfig = new SmartFanConfig();
                        this.m_fanProfileManager.Read(j, ref oSmartFanConfig);
                        if (oSmartFanConfig.Mode == FanConfigMode.Automatic)
                        {
                            SmartGuardianFanConfigCollection pCollection = oSmartFanConfig.SmartModeConfig;
                            m_fanControlManager.UsingExtendedTemperature = true;
                            m_fanControlManager.SetProtectValue(j, true, ref pCollection);
                        }
                        else
                        {
                            int nPercetage = 0;
                            m_fanControlManager.ConvertPwm2Percetage(oSmartFanConfig.FixedModeConfig.StartPWM, out nPercetage);
                            m_fanControlManager.SetFanSpeedFixedMode(j, (byte)nPercetage);
                        }
                    }                   
                }
                // Reset on every exit from the try, including after an exception.
                m_fanControlManager.UsingExtendedTemperature = false;
            }

            // A cancelled sweep stops before step 100, so 100 is reported here to fill the bar; a
            // finished sweep has already reported 100.
            if (nPwmPercentageStep != 100)
            {
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Sweep that StartWork attaches. Fans are set and read in descending order and 0% is sent
        /// as 0. The CPU OPT fan is held out when the client request asks for it, and every fan's
        /// samples are adjusted. Profiles are restored even after an exception.
        /// </summary>
        private void PerformLongRunningOperationEx2(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            Int32 nFanControlCount = 0;
            int nPwmPercentageStep = 0;
            int nPwmPercentage = 100;
            float fFanSpeed = 0.0f;
            int nWaitingTime = VAL_WAIT_TIME;

            bool[] isFanMonitorRequired = null;
            FanSpeedDataCollection[] oFanSpeedResults = null;

            bool isCPUOPTFanAlwaysFullSpeed = false;
            int nCPUOPT_ProfileIndex = -1;

            worker = sender as BackgroundWorker;
            if (worker == null) return;

            if (!m_fanControlManager.IsSupported) { return; }

            if (m_fanControlManager.FanControlCount <= 0) { return; }
            nFanControlCount = m_fanControlManager.FanControlCount;

            isFanMonitorRequired = new bool[nFanControlCount];
            oFanSpeedResults = new FanSpeedDataCollection[nFanControlCount];

            for (int j = 0; j < oFanSpeedResults.Count(); j++)
            {
                oFanSpeedResults[j] = new FanSpeedDataCollection();
                isFanMonitorRequired[j] = false;
            }

            try
            {
                // Gives the enable flag and the CPU OPT fan index, -1 when disabled or not found;
                // both checks below must pass before a fan is skipped.
                RetrieveCPUOPTFanAlwaysFullSpeed4ClientRequest(out isCPUOPTFanAlwaysFullSpeed, out nCPUOPT_ProfileIndex);

                nPwmPercentage = 100;
                nPwmPercentageStep = 0;
                while (nPwmPercentageStep <= 100)
                {
                    if (worker.CancellationPending) { break; }

                    for (int j = nFanControlCount - 1; j >= 0; j--)
                    {
                        if (true == m_fanControlManager.IsRequireSoftwareMonitor(j) || (j != 1 && j != 2))
                        {
                            // The CPU OPT fan keeps its current speed during the sweep but is
                            // still sampled in the reading loop below.
                            if (isCPUOPTFanAlwaysFullSpeed == true && nCPUOPT_ProfileIndex >= 0 && nCPUOPT_ProfileIndex == j)
                            {
                                //Skip the fans.
                            }
                            else
                            {
                                // Unlike the other sweep, a 0% step is sent to the hardware as 0.
                                m_fanControlManager.SetCalibrationPwm(j, (byte)nPwmPercentage);
                            }
                        }
                    }

                    worker.ReportProgress(nPwmPercentageStep);
                    Thread.Sleep(nWaitingTime);

                    for (int j = nFanControlCount - 1; j >= 0; j--)
                    {
                        FanSpeedData oFanSpeedResult = new FanSpeedData();

                        // Same monitor-flag switch at 100% and the same 500 RPM cut-off as the
                        // other sweep.
                        m_fanControlManager.GetFanSpeed(j, isFanMonitorRequired[j], out fFanSpeed);
                        if (nPwmPercentage == 100)
                        {
                            isFanMonitorRequired[j] = (fFanSpeed == 0.0f);
                            m_fanControlManager.GetFanSpeed(j, isFanMonitorRequired[j], out fFanSpeed);
                        }

                        oFanSpeedResult.PwmPercetage = nPwmPercentage;
                        oFanSpeedResult.RPM = (float)Math.Round(fFanSpeed);
                        if (oFanSpeedResult.RPM < 500.0f)
                        {
                            oFanSpeedResult.RPM = 0.0f;
                        }
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", j, nPwmPercentageStep, oFanSpeedResult.PwmPercetage, oFanSpeedResult.RPM);
                        oFanSpeedResults[j].Add(oFanSpeedResult);
                    }

                    nPwmPercentage -= 10;
                    if (nPwmPercentage < 0)
                    {
                        break;
                    }

                    nPwmPercentageStep += 10;
                }

                // Adjustment runs on every fan even after a cancel, though results are saved only
                // when the sweep was not cancelled.
                for (int j = 0; j < nFanControlCount; j++)
                {
                    AdjustTestResult(j, ref oFanSpeedResults[j]);
                }

                if (!worker.CancellationPending)
                {
                    for (int j = 0; j < oFanSpeedResults.Count(); j++)
                    {
                        // Zero RPM at the 100% sample marks a fan that did not spin; its Manual
                        // profile becomes Automatic and its calibration data is deleted.
                        if (oFanSpeedResults[j][0].RPM == 0)
                        {
                            SmartFanConfig oSmartFanConfig = new SmartFanConfig();
                            this.m_fanProfileManager.Read(j, ref oSmartFanConfig);
                            if (oSmartFanConfig.Mode == FanConfigMode.Manually)
                            {
                                oSmartFanConfig.Mode = FanConfigMode.Automatic;
                                this.m_fanProfileManager.Write(j, ref oSmartFanConfig);
                            }
                            this.m_fanCalibrateManager.Delete(j);
                        }
                        else
                        {
                            this.m_fanCalibrateManager.Write(j, ref oFanSpeedResults[j]);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
				Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                // The exception reaches OnOperationCompleted through the worker, after the finally
                // block has restored the profiles.
                throw;
            }
            finally
            {
                {
                    //還原系統原本Fan profile，必須確實還原
                    for (int j = nFanControlCount - 1; j >= 0; j--)
                    {
                        SmartFanConfig oSmartFanConfig = new SmartFanConfig();
                        this.m_fanProfileManager.Read(j, ref oSmartFanConfig);

                        if (oSmartFanConfig.Mode == FanConfigMode.Automatic)
                        {
                            SmartGuardianFanConfigCollection pCollection = oSmartFanConfig.SmartModeConfig;
                            m_fanControlManager.UsingExtendedTemperature = true;
                            m_fanControlManager.SetProtectValue(j, true, ref pCollection);
                        }
                        else
                        {
                            int nPercetage = 0;

                            m_fanControlManager.ConvertPwm2Percetage(oSmartFanConfig.FixedModeConfig.StartPWM, out nPercetage);
                            m_fanControlManager.SetFanSpeedFixedMode(j, (byte)nPercetage);
                        }
                    }
                }
                // Extended temperature is switched on per Automatic fan above and switched off
                // once here for all of them.
                m_fanControlManager.UsingExtendedTemperature = false;
            }

            if (nPwmPercentageStep != 100)
            {
                worker.ReportProgress(100);
            }
        }
        #endregion.
        #region .Fan Calibrate Tests Result Adjust Method.
        /// <summary>
        /// Runs AdjustFanSpeedData.Adjust on the collection in place and returns its result; the
        /// out flag it also yields is discarded.
        /// </summary>
        private bool AdjustTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            bool result = false;
            bool adjust = false;

            AdjustFanSpeedData oFSDAdjust = new AdjustFanSpeedData();
            result = oFSDAdjust.Adjust(ref pFanSpeedDatas, out adjust);

            return result;
        }

        /// <summary>
        /// Runs AdjustFanSpeedData.Rearrange, which edits the collection passed by reference, and
        /// returns its result.
        /// </summary>
        private bool RearrangeTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            bool result = false;

            AdjustFanSpeedData oFSDAdjust = new AdjustFanSpeedData();
            result = oFSDAdjust.Rearrange(ref pFanSpeedDatas);

            return result;
        }
        #endregion.

        /// <summary>
        /// Starts only when all three managers exist; calibration status is switched on before the
        /// worker starts and switched off again in CancelWork.
        /// </summary>
        private void StartWork(object sender, RoutedEventArgs e)
        {
            if (m_fanControlManager == null) { return; }
            if (m_fanProfileManager == null) { return; }
            if (m_fanCalibrateManager == null) { return; }

            m_fanControlManager.EnableCalibrateStatus(true);
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx2);
            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ReportOperationProgress);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnOperationCompleted);

            _btnCancelButton.IsEnabled = true;
            // Started from the Loaded handler, so ProgressChanged and RunWorkerCompleted are
            // raised back on the UI thread.
            m_backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Only flags cancellation: the worker runs until its next check and still restores the
        /// profiles. Calibration status is turned off at once, whether or not a worker exists.
        /// </summary>
        private void CancelWork(object sender, RoutedEventArgs e)
        {
            if (m_backgroundWorker != null)
            {
                m_backgroundWorker.CancelAsync();
            }
            m_fanControlManager.EnableCalibrateStatus(false);
        }

        #region .Client Request for CPU OPT Fan Always Full Speed
        
        /// <summary>
        /// Out values default to false and -1; the index is the first fan whose profile title
        /// equals CPU OPT ignoring case. The enable flag can come back true while the index stays
        /// -1.
        /// </summary>
        private void RetrieveCPUOPTFanAlwaysFullSpeed4ClientRequest(out Boolean pCurrentEnable, out Int32 pCurrentProfileIndex)
        {
            int nFanControlCount = 0;
            AppClientRequest oAppClientRequest = null;

            pCurrentEnable = false;
            pCurrentProfileIndex = -1;
            if (this.m_fanProfileManager == null) { return; }
            if (this.m_fanControlManager == null) { return; }
            if (this.m_fanControlManager.FanControlCount <= 0) { return; }

            oAppClientRequest = new AppClientRequest();
            pCurrentEnable = oAppClientRequest.IsEnable4CPUOPTFanAlwaysFullSpeed();
            if (pCurrentEnable == false) { return; }

            nFanControlCount = m_fanControlManager.FanControlCount;
            // Find the 'CPU OPT' index from the SmartFanConfig profiles within current Mainboard product.
            for (Int32 i = 0; i < nFanControlCount; i++)
            {
                SmartFanConfig oProfile = new SmartFanConfig();
                
                m_fanProfileManager.Read(i, ref oProfile);
                if (string.Compare(oProfile.Title, "CPU OPT", true, CultureInfo.InvariantCulture) == 0)
                {
                    pCurrentProfileIndex = i;
                    break;
                }
            }
        }
        
        #endregion.
    }
}
