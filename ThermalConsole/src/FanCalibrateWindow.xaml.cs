/*
 * Runs a fan calibration sweep as soon as the window loads, then closes itself. StartWork puts a
 * new FanControl into calibration status and starts a BackgroundWorker. The worker's DoWork
 * handler steps every fan controller's PWM down from 100% to 0% in 10% steps, waits and samples
 * RPM, and re-measures suspected sudden stops. It then adjusts the data and, per fan, either
 * stores the curve or deletes calibration data, and finally restores each fan from its profile.
 * Progress values become the DataContext, and completion clears the worker and closes the window;
 * the Cancel button and Unloaded both go through CancelWork, which the worker notices only at the
 * start of its next step.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Norrano.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using MessageBox = Norrano.UserControls.MessageBoxWindow;
using Norrano.Themes;
using Norrano.UserControls;
using Norrano.UserControls.Diagnostics;
using System.Windows.Media.Imaging;

namespace ThermalConsole
{
    /// <summary>
    /// Interaction logic for FanCalibrateWindow.xaml
    /// </summary>
    public partial class FanCalibrateWindow : CustomChromeWindowNormal
    {
        /// <summary>
        /// Milliseconds the worker sleeps after setting a duty before reading RPM. A re-measurement
        /// of a suspected stop uses 1000 ms instead, and this value is restored once the step is
        /// accepted; eleven steps alone take about 55 s.
        /// </summary>
        private const int VAL_WAIT_TIME = 5000;
        #region Members
        /// <summary>
        /// Null until StartWork. The worker, CancelWork and both result helpers all use this one
        /// instance, so it must exist before the worker starts.
        /// </summary>
        FanControl m_fanControlMgr;
        /// <summary>
        /// Holds the worker only while it runs. OnOperationCompleted clears it, so a later
        /// CancelWork skips CancelAsync.
        /// </summary>
        private BackgroundWorker m_backgroundWorker;
        #endregion
        #region Constructor
        /// <summary>
        /// Only wires the load and unload handlers and sets the themed icon; the controller and
        /// worker are created on Loaded, so calibration starts as soon as the window is shown.
        /// </summary>
        public FanCalibrateWindow()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(FanCalibrateWindow_Loaded);
            this.Unloaded += new RoutedEventHandler(FanCalibrateWindow_Unloaded);
            m_fanControlMgr = null;
            m_backgroundWorker = null;
            this.ChangeWindowIcon();
        }
        #endregion

        #region Cancel Button's event handler
        void FanCalibrateWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.StartWork(sender, e);
        }

        void FanCalibrateWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading the window cancels the same way the Cancel button does.
            this.CancelWork(sender, e);
        }

        private void btnCancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.CancelWork(sender, e);
        }
        #endregion

        #region The DoWork, ProgressChanged, and RunWorkerCompleted event handlers
        private void OnOperationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_backgroundWorker = null;
            this._btnCancelButton.IsEnabled = false;
            // The window closes whether the run finished, was cancelled or failed; e.Error and
            // e.Cancelled are not examined.
            this.Close();
        }
        private void ReportOperationProgress(object sender, ProgressChangedEventArgs e)
        {
            // ProgressChanged is raised on the thread that created the worker, so setting
            // DataContext here is allowed; the value is the 0–100 int given to ReportProgress.
            this.DataContext = e.ProgressPercentage;
        }

        private void PerformLongRunningOperation(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker;
            worker = sender as BackgroundWorker;
            if (worker == null) return;

            #region Get the basic infomation
            // These returns sit before the try block, so the finally restore does not run and no
            // final 100% is reported; the worker still completes and the window closes.
            if (!m_fanControlMgr.IsSupported)
                return;
            if (m_fanControlMgr.FanControlCount <= 0)
                return;
            #endregion

            #region Get Fan status and Initial Struct Collection
            int fanControlCount = 0;
            int myCalibratePwm = 0;
            // A 10% step gives eleven duties: 100, 90, …, 0.
            int myStepPwmPercetage = 10;
            // pwmValue is the duty actually applied and falls from 100, while myCalibratePwm rises
            // from 0 and only serves as progress; they sum to 100.
            int pwmValue = 100;
            int waitTime = VAL_WAIT_TIME;

            fanControlCount = m_fanControlMgr.FanControlCount;
            // Per-fan flag passed to GetFanSpeed, decided once at the 100% step and reused for
            // every later step.
            var checkGetZeroRPM = new bool[fanControlCount];
            // One collection per fan control index. Each accepted step appends exactly one entry
            // to every collection, so all counts stay equal and the retry check can read the count
            // from index 0.
            FanSpeedDataCollection[] myFanSpeedDatas = new FanSpeedDataCollection[fanControlCount];
            float fanRPM = 0;
            
            for (int count = 0; count < myFanSpeedDatas.Count(); count++)
            {
                myFanSpeedDatas[count] = new FanSpeedDataCollection();
                checkGetZeroRPM[count] = false;
            }
            #endregion

            #region Test Fan Speed (rotation speed)
            try
            {
                pwmValue = 100;
                int temp = 0;

                // Calibrate CPU Fan
                for (myCalibratePwm = 0; myCalibratePwm <= 100; myCalibratePwm += myStepPwmPercetage)
                {
                    // Cancellation is checked only here, so after a request the worker may still
                    // sleep one full wait. Breaking leaves partial collections, which are still
                    // adjusted but not written.
                    if (worker.CancellationPending == true)
                        break;

                    #region Calibrate CPU Fan
                    for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
                    {
                        // All fans get the same duty before one shared wait; values stay in
                        // 0..100, so the byte cast does not wrap.
                        m_fanControlMgr.SetCalibrationPwm(fanControlIndex, (byte)pwmValue);
                    }

                    // Progress is reported before the sleep, so it shows the step being measured;
                    // a re-measurement reports the same value again.
                    worker.ReportProgress(myCalibratePwm);

                    System.Threading.Thread.Sleep(waitTime);

                    for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
                    {
                        FanSpeedData myFanSpeedData = new FanSpeedData();

                        //Check the Fan Control status
                        m_fanControlMgr.GetFanSpeed(fanControlIndex, checkGetZeroRPM[fanControlIndex], out fanRPM);
                        
                        //To check PWM=0 (system Fan runs when PWM=100, but stop suddenly when PWM=0)
                        //Because some system, CPU Fan RPM will be zero after VAL_WAIT_TIME
                        //We should check when CPU Fan PWM = 100
                        if (pwmValue == 100)
                        {
                            // At 100% duty, a 0 from the first read sets the flag and the read is
                            // repeated with it. The flag then stays for all later steps of that
                            // fan.
                            checkGetZeroRPM[fanControlIndex] = (fanRPM == 0) ? (true) : (false);

                            m_fanControlMgr.GetFanSpeed(fanControlIndex, checkGetZeroRPM[fanControlIndex], out fanRPM);
                        }

                        myFanSpeedData.PwmPercetage = pwmValue;
                        // Rounded to whole RPM, and anything under 500 counts as stopped, so the
                        // stop check below sees it as 0.
                        myFanSpeedData.RPM = (float)Math.Round(fanRPM);
                        //Make sure the lowest speed is right
                        if (myFanSpeedData.RPM < 500)
                            myFanSpeedData.RPM = 0;
                        myFanSpeedDatas[fanControlIndex].Add(myFanSpeedData);
                    }

                    #endregion

                    //Adjust VAL_WAIT_TIME & PWM Step to find real Step PWM Value
                    bool isNextPWM = false;
                    // Stop detection applies only to duties 100 down to 50; a drop to zero at 40%
                    // or below is recorded without re-measuring.
                    if (pwmValue > 40)
                    {
                        // A previous step is needed for comparison; after the 100% step there is
                        // only one entry.
                        if (myFanSpeedDatas[0].Count > 1)
                        {
                            int myPreItem;
                            int myItem;

                            //Get Last two index of each Fan Control
                            myPreItem = myFanSpeedDatas[0].Count - 2;
                            myItem = myFanSpeedDatas[0].Count - 1;

                            // A single fan going from running to stopped triggers a re-measurement
                            // for all fans.
                            for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
                            {
                                //It means stop CPU Fan Suddenly
                                if ((myFanSpeedDatas[fanControlIndex][myPreItem].RPM != 0) && (myFanSpeedDatas[fanControlIndex][myItem].RPM <= 0))
                                {
                                    isNextPWM = true;
                                    break;
                                }
                            }

                            //Double check
                            if (isNextPWM == true)
                            {
                                //Step PWM from 70% to 60% or from 60% to 50%
                                if (temp < 2)
                                {
                                    //Delete Test Values about Current Pwm
                                    for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
                                    {
                                        // The just-measured entry is dropped from every fan so the
                                        // counts stay equal.
                                        myFanSpeedDatas[fanControlIndex].RemoveAt(myItem);
                                    }
                                    
                                    //Try again to get RPM data
                                    waitTime = 1000;
                                    temp++;
                                    // Example: a fan reads 700 at 60% and 0 at 50% (myCalibratePwm
                                    // 50). The 50% entries are removed, myCalibratePwm drops to 40
                                    // and the for increment brings it back to 50, while continue
                                    // skips the pwmValue decrement. So 50% is measured again after
                                    // 1 s; two such retries are allowed.
                                    myCalibratePwm -= myStepPwmPercetage;
                                    continue;
                                }
                                else
                                {
                                    // A third stop reading in a row is kept, and the normal wait
                                    // returns.
                                    waitTime = VAL_WAIT_TIME;
                                    temp = 0;
                                }
                            }
                            else
                            {
                                // A running reading resets the retry counter and the wait.
                                waitTime = VAL_WAIT_TIME;
                                temp = 0;
                            }
                        }
                    }

                    pwmValue -= myStepPwmPercetage;

                    // After the 0% step pwmValue becomes -10 and the loop breaks here, before the
                    // for increment, so myCalibratePwm ends at 100.
                    if (pwmValue < 0)
                        break;
                }

                #region Adjust Test Result
                for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
                {
                    // Runs even after cancellation; the adjustment rule depends on each
                    // controller's mode.
                    this.AdjustTestResult(fanControlIndex, ref myFanSpeedDatas[fanControlIndex]);
                }
                #endregion

                #region Check Result
                //Let someone stop the calibrate Fan action
                if (worker.CancellationPending != true)
                {
                    for (int fanControlIndex = 0; fanControlIndex < myFanSpeedDatas.Count(); fanControlIndex++)
                    {
                        // A 0 in the first entry of the adjusted data is taken as a fan that did
                        // not spin. Its calibration data is deleted instead of written, and a
                        // Monitoring profile is first switched to Automatic.
                        if (myFanSpeedDatas[fanControlIndex][0].RPM == 0)
                        {
                            SmartFanConfig _fanConfig = new SmartFanConfig();
                            m_fanControlMgr.ReadFanConfigFromProfile(fanControlIndex, ref _fanConfig);
                            //If the config info is semi-auto, we should change it
                            if (_fanConfig.Mode == FanConfigMode.Monitoring)
                            {
                                _fanConfig.Mode = FanConfigMode.Automatic;
                                m_fanControlMgr.WriteFanConfigInProfile(fanControlIndex, ref _fanConfig);
                            }
                            
                            m_fanControlMgr.DeleteCalibrateData(fanControlIndex);
                        }
                        else
                        {
                            // Near-duplicate entries are trimmed before the collection is stored
                            // for this fan.
                            this.RearrangeTestResult(fanControlIndex, ref myFanSpeedDatas[fanControlIndex]);
                            m_fanControlMgr.WriteCalibrateData(fanControlIndex, ref myFanSpeedDatas[fanControlIndex]);
                        }
                    }
                }
                #endregion
            }
            #endregion

            catch (Exception _ex)
            {
                DebugConsole.WriteLine(_ex, EventLogEntryType.Error);
                // The finally block still restores each fan. The rethrow makes the error reach
                // RunWorkerCompleted, which still closes the window.

                throw;
            }
            finally
            {
                {
                    // This runs after a normal end, a cancellation or an exception, and puts every
                    // fan back on its stored profile, since the sweep last set them to a test
                    // duty.
                    for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
                    {
                        SmartFanConfig _fanConfig = new SmartFanConfig();
                        m_fanControlMgr.ReadFanConfigFromProfile(fanControlIndex, ref _fanConfig);
                        //If the fan mode of current status is Automatic mode, we should keep the protect value
                        if (_fanConfig.Mode == FanConfigMode.Automatic)
                        {
                            var SmartGuardianFanConfigs = _fanConfig.SmartModeConfig;

                            // we are using SmartGuardianFanConfigs
                            m_fanControlMgr.UsingExtendedTemperature = true;
                            // Automatic profiles get their smart-mode settings reapplied with
                            // UsingExtendedTemperature on; the flag is switched off once, after
                            // the loop.
                            m_fanControlMgr.SetProtectValue(fanControlIndex, true, ref SmartGuardianFanConfigs);
                        }
                        //If semiautomatic mode, should setfanspeed to restore.
                        else
                        {
                            int fixPwmPercetage = 0;
                            // Other modes: the stored StartPWM is converted to a percentage and
                            // applied as a fixed speed.
                            m_fanControlMgr.ConvertPwm2Percetage((int)_fanConfig.FixedModeConfig.StartPWM, out fixPwmPercetage);
                            m_fanControlMgr.SetFanSpeedFixedMode(fanControlIndex, (byte)fixPwmPercetage);
                        }
                    }
                }
                m_fanControlMgr.UsingExtendedTemperature = false;
            }

            // True only after a cancellation break, so progress reaches 100 before completion; a
            // full sweep already reported 100 on its last step, and an exception skips this line.
            if (myCalibratePwm != 100)
                worker.ReportProgress(100);
        }

        /// <summary>
        /// Re-arrange Fan Speed RPM according to one rule
        /// Rule List:
        /// 1. If there has RPM of X% less than X-step%, don't be count.
        /// </summary>
        /// <param name="fanControlIndex"></param>
        /// <param name="pFanSpeedDatas"></param>
        private void AdjustTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            // Placeholder only; GetFanSpeedControlMode overwrites it.
            FanSpeedControlModes mode = FanSpeedControlModes.PWM;

            // Empty when cancellation came before the first step.
            if (pFanSpeedDatas.Count == 0)
                return;

            if (m_fanControlMgr == null)
                return;

            ThermalConsole.Utilities.AdjustFanSpeedData myAdjust = new ThermalConsole.Utilities.AdjustFanSpeedData();

            // Exceptions are swallowed, so the caller goes on with the collection in whatever
            // state it is and the other fans are still processed.
            try
            {
                m_fanControlMgr.GetFanSpeedControlMode(fanControlIndex, out mode);
                // PWM and Voltage controllers use different adjustment routines; any other mode
                // leaves the data unchanged.
                switch (mode)
                {
                    case FanSpeedControlModes.PWM:
                        myAdjust.Adjust4PwmMode(ref pFanSpeedDatas);
                        break;
                    case FanSpeedControlModes.Voltage:
                        myAdjust.Adjust4VoltageMode(ref pFanSpeedDatas);
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Re-arrange Fan Speed RPM according to following rule
        /// Rule List:
        /// 1. If the controller item has the similar RPM (less 100 RPM), it will be deleted.
        /// Example: 
        ///         Without many rules:  10%, 20%, 30%, 40%, 50%, 60%, 70%
        ///                             (0)  (260)  (500) (650) (680) (690) (690)
        ///         After apply Rule No.1    10%, 20%, 30%, 40%, 50%
        ///                                  (0)  (260)  (500) (650) (690)
        /// </summary>
        /// <param name="pFanSpeedDatas"></param>
        private void RearrangeTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            FanSpeedControlModes mode = FanSpeedControlModes.PWM;

            if (pFanSpeedDatas.Count == 0)
                return;

            if (m_fanControlMgr == null)
                return;

            ThermalConsole.Utilities.AdjustFanSpeedData myAdjust = new ThermalConsole.Utilities.AdjustFanSpeedData();

            // Same handling as AdjustTestResult: errors are ignored and the collection is written
            // as it stands.
            try
            {
                m_fanControlMgr.GetFanSpeedControlMode(fanControlIndex, out mode);
                // Only PWM and Voltage modes are rearranged; other modes keep every entry.
                switch (mode)
                {
                    case FanSpeedControlModes.PWM:
                        myAdjust.Rearrange4PwmMode(ref pFanSpeedDatas);
                        break;
                    case FanSpeedControlModes.Voltage:
                        myAdjust.Rearrange4VoltageMode(ref pFanSpeedDatas);
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #region Utility functions
        /// <summary>
        /// Start to calibrate the Fan Speed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartWork(object sender, RoutedEventArgs e)
        {
            #region Initial Fan Controller
            // A new controller is made per load; calibration status goes on here, before the
            // worker starts, and off in CancelWork.
            m_fanControlMgr = new FanControl();
            m_fanControlMgr.EnableCalibrateStatus(true);
            #endregion

            // Configure the BackgroundWorker.
            m_backgroundWorker = new BackgroundWorker();
            // Both flags must be set, or CancelAsync and ReportProgress throw
            // InvalidOperationException.
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.WorkerReportsProgress = true;

            // Specify the tasks BackgroundWorker will perform (the DoWork handler)
            m_backgroundWorker.DoWork +=
                new DoWorkEventHandler(PerformLongRunningOperation);

            // Specify the processes BackgroundWorker will call
            // when it reports its progress.
            m_backgroundWorker.ProgressChanged += 
                new ProgressChangedEventHandler(ReportOperationProgress);
            // Specify the worker who finishes the jogs
            m_backgroundWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(OnOperationCompleted);

            // Enable Cancel button
            this._btnCancelButton.IsEnabled = true;

            // Invoke the BackgroundWorker's RunWorkerAsync method.
            // If the work you want the background thread to perform takes any amount
            // of time, then the UI appears frozen while the work is being performed.
            m_backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Cancel to calibrate the Fan Speed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelWork(object sender, RoutedEventArgs e)
        {
            // After completion the field is null, so only the calibration status is turned off.
            if (m_backgroundWorker != null)
                m_backgroundWorker.CancelAsync();
            // Status is turned off at once, while the worker may still be inside its current step
            // until it next checks for cancellation.
            m_fanControlMgr.EnableCalibrateStatus(false);
        }
        #endregion

        private void ChangeWindowIcon()
        {
            // colorCode starts as BLUE and is passed by ref, so BLUE stands if GetColor leaves it
            // unchanged.
            ThemeColorManager colorManager = new ThemeColorManager();
            ThemeColor colorCode = ThemeColor.BLUE;
            colorManager.GetColor(ref colorCode);
            this.ChangeWindowIcon(colorCode);
        }

        private void ChangeWindowIcon(ThemeColor themeColor)
        {
            // The Blue icon is used for any theme value not listed below.
            var uri = new Uri("pack://application:,,,/Images/Blue/WindowIcon.ico", UriKind.RelativeOrAbsolute);
            switch (themeColor)
            {
                case ThemeColor.BLUE:
                case ThemeColor.GREEN:
                case ThemeColor.ORANGE:
                case ThemeColor.PURPLE:
                    // The folder name is the enum name as returned by ToString.
                    string _stringPath = string.Format("pack://application:,,,/Images/{0}/WindowIcon.ico", themeColor.ToString());
                    uri = new Uri(_stringPath, UriKind.RelativeOrAbsolute);
                    break;                
                default:
                    break;
            }
            
            // The icon is loaded from the application's pack resource at that URI.
            this.Icon = BitmapFrame.Create(uri);
        }
    }
}
