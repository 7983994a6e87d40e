/*
 * Drives a fan header to a fixed speed or duty cycle, stores and redraws the header's fan curves,
 * and builds the header selector for a fan-settings panel. Fixed-speed work runs on a
 * BackgroundWorker. A start method locks the chart, tab and cursor. The DoWork handler picks a
 * duty cycle from the header's calibration data, may step it down while reading the tachometer,
 * writes the fixed mode into the profile and sets it on the fan. OnOperationCompleted restores the
 * UI, clears m_backgroundWorker so another run may start, and redraws the fixed-speed chart. Chart
 * methods read the header's profile and draw the curve and stair-step charts by switching the
 * config's Mode in turn; save methods write a chart's curve to both the profile and the fan. The
 * header buttons and the synchronized selection's descriptions are built in one loop, so both are
 * indexed by header index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;


using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Norrano.Diagnostics;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.MetroControls;
using Norrano.OxyPlotControls.Data.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using ThermalConsole.Languages;
using ThermalConsole.MetroDialog;
using ThermalConsole.MetroDialog.Structures;
using ThermalConsole.Utilities.Fan;
using static ThermalConsole.Utilities.Common.Fan.FanSpeedTableManager;

namespace ThermalConsole.Features
{
    public partial class SmartFanAdvanced3rdGenerationUserControl : UserControl
    {

        #region Perform Long Running Operation

        /// <summary>
        /// DoWork handler that takes a TargetFanSpeed and brings the header to that speed. A header
        /// that reads zero RPM and still reads zero after the 60% probe gets its closest calibrated
        /// duty applied directly. Otherwise the calibrated duty is written into the profile and
        /// refined by up to three test runs. Calibration status is switched on here, and this
        /// method never switches it off.
        /// </summary>
        private void PerformLongRunningOperation(object sender, DoWorkEventArgs e)
        {

            #region Initialize

            float fRetrieveFanSpeed = 0;
            float fTargetFanPwmPercetage = 0;
            float fNewFanSpeed = 0;
            bool bFan0Exist = false;
            bool bFoundInTestRun = false;
            bool bLocateFanSpeed = false;
            TargetFanSpeed objTargetFanSpeed = null;
            FanSpeedDataCollection objFanSpeedDataCollection = null;
            FanSpeedDataConverter objFanSpeedDataConverter = null;

            int iArrayIndex = 0;
            int iFanHeaderIndex = 0;
            int iEnableProtectionPwm = 0;
            TargetFanPwm objTargetFanPwm = null;

            #endregion

            EnableCalibrationStatus(true);

            // Any other argument type, or none, ends the run before the fan is touched.
            objTargetFanSpeed = e.Argument as TargetFanSpeed;
            if (objTargetFanSpeed == null)
            {
                return;
            }
            Console.WriteLine("Info: fanControlIndex = {0}, targetFanSpeed = {1}", objTargetFanSpeed.ControlIndex, objTargetFanSpeed.Speed);

            RetrieveFanSpeed(objTargetFanSpeed.ControlIndex, out fRetrieveFanSpeed);
            Console.WriteLine("  Fan#{0} Speed = {1} RPM", objTargetFanSpeed.ControlIndex, fRetrieveFanSpeed);

            // The probe runs only when the first reading is zero, because && skips it otherwise,
            // and it leaves the header at 60% duty. If the header still reads zero, no speed
            // feedback is available, so the closest calibrated duty is applied without a test run
            // and the method returns.
            if (fRetrieveFanSpeed == 0 && (CheckFanControlExist(objTargetFanSpeed.ControlIndex) == false))
            {
                objFanSpeedDataCollection = new FanSpeedDataCollection();
                m_fanCalibrateDataManager.Read(objTargetFanSpeed.ControlIndex, ref objFanSpeedDataCollection);

                iArrayIndex = 0;
                // A negative index means no match and ends the run here, before any calibrated
                // duty is applied.
                FanSpeedDataParser.FindClosestFanSpeed(objFanSpeedDataCollection, objTargetFanSpeed.Speed, out iArrayIndex);
                bLocateFanSpeed = (iArrayIndex < 0) ? false : true;
                if (bLocateFanSpeed == false)
                {
                    return;
                }
                fTargetFanPwmPercetage = objFanSpeedDataCollection[iArrayIndex].PwmPercetage;
                objFanSpeedDataConverter = new FanSpeedDataConverter();

                SetupAutoFanStopMode(objTargetFanSpeed.ControlIndex);
                // Both branches build the same TargetFanPwm. The calibrated duty is rounded with
                // Convert.ToInt32, which rounds ties to even, so 32.5 becomes 32. Only a
                // high-amperage header can have the duty raised afterwards.
                if (CheckHighAmperageFanHeader(objTargetFanSpeed.ControlIndex, out iFanHeaderIndex) == false)
                {
                    objTargetFanPwm = new TargetFanPwm()
                    {
                        ControlIndex = objTargetFanSpeed.ControlIndex,
                        PwmPercetage = Convert.ToInt32(fTargetFanPwmPercetage),
                        Speed = objFanSpeedDataCollection[iArrayIndex].RPM
                    };
                    SetupPwmPercetage(objTargetFanPwm);
                }
                else
                {
                    objTargetFanPwm = new TargetFanPwm()
                    {
                        ControlIndex = objTargetFanSpeed.ControlIndex,
                        PwmPercetage = Convert.ToInt32(fTargetFanPwmPercetage),
                        Speed = objFanSpeedDataCollection[iArrayIndex].RPM
                    };

                    iEnableProtectionPwm = 0;
                    // When protection is enabled, a duty below iEnableProtectionPwm is raised to
                    // it. For example, a calibrated 20% with a floor of 30 is sent as 30, while
                    // 45% stays 45.
                    if (CheckEnableProtection4HighAmperageFanHeader(objTargetFanSpeed.ControlIndex, out iEnableProtectionPwm) == true)
                    {
                        if (objTargetFanPwm.PwmPercetage < iEnableProtectionPwm)
                        {
                            objTargetFanPwm.PwmPercetage = iEnableProtectionPwm;
                        }
                    }
                    // SetupPwmPercetage runs here on the worker thread directly, not through
                    // StartBackgroundWorker4PwmPercetage, and it stores the duty in the profile as
                    // well as setting it on the header.
                    SetupPwmPercetage(objTargetFanPwm);
                }

                return;
            }


            if (m_busyProgressDialogManager != null)
            {
                string IndicatorText;
                string IndicatorSubText;

                SmartFanText.GetSmartFanAdvancedBusyIndicatorString(this, true, out IndicatorText, out IndicatorSubText);
                if (m_busyProgressDialogManager != null)
                {
                    m_busyProgressDialogManager.Show(IndicatorText, IndicatorSubText);
                }
            }

            // Only reading and matching the calibration data is guarded here. An exception is
            // logged and ends the run with no profile write.
            try
            {
                objFanSpeedDataCollection = new FanSpeedDataCollection();
                m_fanCalibrateDataManager.Read(objTargetFanSpeed.ControlIndex, ref objFanSpeedDataCollection);

                iArrayIndex = 0;
                FanSpeedDataParser.FindClosestFanSpeed(objFanSpeedDataCollection, objTargetFanSpeed.Speed, out iArrayIndex);
                // The flag and the guard test the same index, so fTargetFanPwmPercetage is set
                // exactly when a match is used below.
                bLocateFanSpeed = (iArrayIndex >= 0) ? true : false;
                if (iArrayIndex >= 0)
                {
                    fTargetFanPwmPercetage = objFanSpeedDataCollection[iArrayIndex].PwmPercetage;
                }

            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                return;
            }

            if (bLocateFanSpeed == false)
            {
                Console.WriteLine("  Fan#{0} DutyCycle is not found.", objTargetFanSpeed.ControlIndex);
                return;
            }


            // The calibrated duty is written to the profile before any test run, so the profile
            // holds a fixed-mode entry even if every run fails. A failed write is only logged, and
            // the run carries on.
            if (ChangeRpmFixedModeInProfile(objTargetFanSpeed.ControlIndex, fTargetFanPwmPercetage, objTargetFanSpeed.Speed) == false)
            {
                DebugConsole.WriteLine("Write SmartFanMultiCurveConfig file is failed.");
            }


            // Tolerance widens from 100 to 200 to 300 RPM over at most three runs, each starting
            // again from the calibrated duty. For example, with a 1500 RPM target, a run whose
            // last reading at or above the target is 1650 fails at 100, then matches at 200 if the
            // readings repeat.
            if (fTargetFanPwmPercetage > 0)
            {
                float fTargetDiff = 100;

                for (int j = 0; j < 3; j++)
                {
                    bFoundInTestRun = false;
                    fNewFanSpeed = 0;
                    // fNewFanSpeed receives the duty cycle the run settled on, not a speed, and
                    // that duty is what gets written to the profile.
                    FanTestRunOperation(objTargetFanSpeed, bFan0Exist, fTargetDiff, fTargetFanPwmPercetage, out bFoundInTestRun, out fNewFanSpeed);
                    if (bFoundInTestRun == true)
                    {
                        if (ChangeRpmFixedModeInProfile(objTargetFanSpeed.ControlIndex, fNewFanSpeed, objTargetFanSpeed.Speed) == false)
                        {
                            DebugConsole.WriteLine("Write SmartFanMultiCurveConfig file is failed.");
                            // A failed write after a match ends the method, with the header left
                            // at the matched duty that the test run set last.
                            return;
                        }
                        break;
                    }
                    fTargetDiff += 100;
                }

                // No run matched, so the calibrated duty is set on the header as is, and the
                // profile keeps the calibrated duty written earlier.
                if (bFoundInTestRun == false)
                {
                    StopFanOperation(objTargetFanSpeed, fTargetFanPwmPercetage);
                }

            }
            else
            {
                // A calibrated duty of zero is replaced by 5% for both the profile and the header.
                fTargetFanPwmPercetage = 5;
                if (ChangeRpmFixedModeInProfile(objTargetFanSpeed.ControlIndex, fTargetFanPwmPercetage, objTargetFanSpeed.Speed) == false)
                {
                    DebugConsole.WriteLine("Write SmartFanMultiCurveConfig file is failed.");
                }

                StopFanOperation(objTargetFanSpeed, fTargetFanPwmPercetage);
            }
        }

        /// <summary>
        /// Steps the duty down one percent at a time from upperPwmPercetage, waiting
        /// VAL_MAX_WAIT_TIME after each step. It stops at the first duty whose reading is at or
        /// above the target and within targetDifferent of it. It gives up as soon as a reading
        /// falls below the target, or reads zero for a nonzero target, and lower duties are not
        /// tried after that.
        /// </summary>
        private void FanTestRunOperation(TargetFanSpeed targetArgu, bool bSwitchFanIndex, float targetDifferent, float upperPwmPercetage, out bool pbFoundInTestRun, out float pNewPwmPercetage)
        {
            float fTempFanSpeed = 0;
            float fCurDiff = 0;
            SmartFanCoordinateSystemProfileModulator objSmartFanFixedModeProfileModulator = null;
            SmartFanDataPointSet objSmartFanFixedModeDataPointSet = null;
            int iPwm = 0;

            Console.WriteLine("TestRun enter");
            Console.WriteLine("  Fan#{0} DutyCycle = {1}%, targetDifferent = {2}", targetArgu.ControlIndex, upperPwmPercetage, targetDifferent);

            // Duty percentages become a value on a 0–255 scale through
            // SmartFanDutyCycleConverter.ToPwm and are rounded to int before the fixed-mode point
            // set is built.
            iPwm = Convert.ToInt32(SmartFanDutyCycleConverter.ToPwm(255F, upperPwmPercetage));
            objSmartFanFixedModeProfileModulator = new SmartFanCoordinateSystemProfileModulator();
            objSmartFanFixedModeProfileModulator.GetRPMFixedModeProfile(iPwm, 90, out objSmartFanFixedModeDataPointSet);
            m_fanControlManager.Set(targetArgu.ControlIndex, objSmartFanFixedModeDataPointSet);

            // The caller sees these defaults, not found and duty 0, when the loop ends without a
            // match.
            pNewPwmPercetage = 0;
            pbFoundInTestRun = false;
            // A fractional start keeps its fraction, so 47.5 tries 47.5, 46.5, … 0.5. Each step
            // costs one VAL_MAX_WAIT_TIME wait, so a run from 60% can take up to 61 waits.
            for (float fCurPwmPercetage = upperPwmPercetage; fCurPwmPercetage >= 0; fCurPwmPercetage--)
            {
                iPwm = Convert.ToInt32(SmartFanDutyCycleConverter.ToPwm(255F, fCurPwmPercetage));
                objSmartFanFixedModeProfileModulator.GetRPMFixedModeProfile(iPwm, 90, out objSmartFanFixedModeDataPointSet);
                m_fanControlManager.Set(targetArgu.ControlIndex, objSmartFanFixedModeDataPointSet);


                Thread.Sleep(VAL_MAX_WAIT_TIME);

                RetrieveFanSpeed(targetArgu.ControlIndex, out fTempFanSpeed);
                // fCurDiff is target minus reading. The tolerance check runs only when the reading
                // is at or above the target, so there its absolute value equals reading minus
                // target.
                fCurDiff = targetArgu.Speed - fTempFanSpeed;
                Console.WriteLine("  Fan#{0} DutyCycle = {1} %, curDiff = {2}({3} - {4})", targetArgu.ControlIndex, fCurPwmPercetage, Math.Abs(fCurDiff), fTempFanSpeed, targetArgu.Speed);



                // Example with target 1200 and tolerance 100: 50% reads 1450 (diff 250), so the
                // walk continues; 49% reads 1280 (diff 80), so 49 is returned. Had 49% read 1150,
                // the walk would stop with nothing found. A target of 0 never breaks here, so it
                // matches the first reading of at most the tolerance.
                if (((targetArgu.Speed != 0) && (fTempFanSpeed == 0)) ||
                     (fTempFanSpeed < targetArgu.Speed))
                {
                    break;
                }
                else
                {
                    if (Math.Abs(fCurDiff) <= targetDifferent)
                    {
                        pbFoundInTestRun = true;
                        pNewPwmPercetage = fCurPwmPercetage;
                        Console.WriteLine("  Fan#{0} DutyCycle = {1} %", targetArgu.ControlIndex, fCurPwmPercetage);
                        break;
                    }
                }
            }

        }


        /// <summary>
        /// Applies a fixed duty cycle with no speed check. It is used for targets whose calibrated
        /// duty cycle is zero, and when no test run finds a matching duty cycle.
        /// </summary>
        private void StopFanOperation(TargetFanSpeed targetArgu, float upperPwmPercetage)
        {
            SmartFanDataPointSet objSmartFanFixedModeDataPointSet = null;
            float fSetPwm = 0;
            Console.WriteLine("StopFanOperation enter");
            Console.WriteLine("  Fan#{0} DutyCycle = {1}%", targetArgu.ControlIndex, upperPwmPercetage);

            fSetPwm = SmartFanDutyCycleConverter.ToPwm(255F, upperPwmPercetage);
            SmartFanCoordinateSystemProfileModulator objSmartFanFixedModeProfileModulator = new SmartFanCoordinateSystemProfileModulator();
            objSmartFanFixedModeProfileModulator.GetRPMFixedModeProfile(Convert.ToInt32(fSetPwm), 90, out objSmartFanFixedModeDataPointSet);
            m_fanControlManager.Set(targetArgu.ControlIndex, objSmartFanFixedModeDataPointSet);
        }


        /// <summary>
        /// Probes whether the header responds. It sets a fixed 60% duty, waits VAL_MAX_WAIT_TIME,
        /// and returns true only for a nonzero reading. Any exception, from setting or from
        /// reading, counts as false. The 60% duty is not undone here.
        /// </summary>
        private bool CheckFanControlExist(int targetFanCtronolIndex)
        {
            bool bFoundInTestRun = false;
            int iPwm = 0;
            SmartFanCoordinateSystemProfileModulator objSmartFanFixedModeProfileModulator = null;
            SmartFanDataPointSet objSmartFanFixedModeDataPointSet = null;

            try
            {
                iPwm = Convert.ToInt32(SmartFanDutyCycleConverter.ToPwm(255F, 60.00F));
                objSmartFanFixedModeProfileModulator = new SmartFanCoordinateSystemProfileModulator();
                objSmartFanFixedModeProfileModulator.GetRPMFixedModeProfile(iPwm, 90, out objSmartFanFixedModeDataPointSet);
                m_fanControlManager.Set(targetFanCtronolIndex, objSmartFanFixedModeDataPointSet);

                Thread.Sleep(VAL_MAX_WAIT_TIME);

                float fRetrieveFanSpeed = 0;
                RetrieveFanSpeed(targetFanCtronolIndex, out fRetrieveFanSpeed);
                if (fRetrieveFanSpeed > 0)
                {
                    bFoundInTestRun = true;
                }
                else
                {
                    bFoundInTestRun = false;
                }

            }
            catch
            {
                bFoundInTestRun = false;
            }

            return bFoundInTestRun;
        }



        /// <summary>
        /// RunWorkerCompleted handler wired by both start methods below. BackgroundWorker raises it
        /// on the thread that started the worker, which lets it touch the controls. Any exception
        /// in the restore steps is printed, and the steps after it are skipped.
        /// </summary>
        private void OnOperationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                fixedModeStairStepChart.IsEnabled = true;
                tabSmartFan.IsEnabled = true;

                // Clearing the field is what lets the next start call proceed, since both start
                // methods return while it is non-null.
                m_backgroundWorker = null;
                Mouse.OverrideCursor = null;


                fixedModeStairStepChart.Setup(false);
                if (m_busyProgressDialogManager != null)
                {
                    if (m_busyProgressDialogManager != null)
                    {
                        m_busyProgressDialogManager.Close();
                    }
                }

                // Calibration status is switched off here as well as in the DoWork handlers'
                // finally blocks. EnableCalibrationStatus only forwards the flag, so a repeat call
                // passes false again.
                EnableCalibrationStatus(false);
                this.DrawChart4Test();

                
                SetupAutoFanStopModeAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #endregion


        #region Backgroud worker

        /// <summary>
        /// Starts a run that sets a given duty cycle. Only one worker runs at a time: a call made
        /// while m_backgroundWorker is set is ignored without notice. The chart, tab and cursor are
        /// locked here on the UI thread and released in OnOperationCompleted.
        /// </summary>
        private void StartBackgroundWorker4PwmPercetage(int fanControlIndex, int targetPwmPercetage, float targetFanSpeed)
        {
            if (m_backgroundWorker != null)
            {
                return;
            }

            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.DoWork += new DoWorkEventHandler(PerformLongRunningOperation4PwmPercetage);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnOperationCompleted);

            fixedModeStairStepChart.IsEnabled = false;
            this.tabSmartFan.IsEnabled = false;

            Mouse.OverrideCursor = Cursors.Wait;

            TargetFanPwm objTargetArgu = new TargetFanPwm() { ControlIndex = fanControlIndex, PwmPercetage = targetPwmPercetage, Speed = targetFanSpeed };
            m_backgroundWorker.RunWorkerAsync(objTargetArgu);
        }


        /// <summary>
        /// Stores the duty in the profile, then sets it on the header as a fixed-mode point set.
        /// Without m_fanControlManager it returns before the busy dialog or the profile are
        /// touched. It can run on a worker thread.
        /// </summary>
        private void SetupPwmPercetage(TargetFanPwm targetArgument)
        {
            SmartFanDataPointSet objSmartFanFixedModeDataPointSet = null;
            float fSetPwm = 0;

            string IndicatorText = string.Empty;
            string IndicatorSubText = string.Empty;

            #region Handling Busy Indicator

            if (m_fanControlManager == null)
            {
                return;
            }

            if (m_busyProgressDialogManager != null)
            {
                SmartFanText.GetSmartFanAdvancedBusyIndicatorString(this, true, out IndicatorText, out IndicatorSubText);
                if (m_busyProgressDialogManager != null)
                {
                    m_busyProgressDialogManager.Show(IndicatorText, IndicatorSubText);
                }
            }

            #endregion

            
            // A duty of 0 is stored in the profile as 5, but the header below still receives 0.
            // For example, 45 stores 45 and sends 45, while 0 stores 5 and sends 0.
            float fRPMFixedModeActivatedPointTemp = (targetArgument.PwmPercetage > 0) ? targetArgument.PwmPercetage : (float) 5.00F;
            if (ChangeRpmFixedModeInProfile(targetArgument.ControlIndex, fRPMFixedModeActivatedPointTemp, targetArgument.Speed) == false)
            {
                DebugConsole.WriteLine("Write SmartFanMultiCurveConfig file is failed.");
            }

            SmartFanCoordinateSystemProfileModulator objSmartFanFixedModeProfileModulator = new SmartFanCoordinateSystemProfileModulator();
            fSetPwm = SmartFanDutyCycleConverter.ToPwm(255F, targetArgument.PwmPercetage);
            objSmartFanFixedModeProfileModulator.GetRPMFixedModeProfile(Convert.ToInt32(fSetPwm), 70, out objSmartFanFixedModeDataPointSet);
            m_fanControlManager.Set(targetArgument.ControlIndex, objSmartFanFixedModeDataPointSet);
        }

        /// <summary>
        /// DoWork handler for StartBackgroundWorker4PwmPercetage. A wrong argument type returns
        /// before the status is switched on. Once it is on, finally switches it off on success or
        /// exception. Exceptions are logged and not rethrown, so the completion handler runs as it
        /// would after a success.
        /// </summary>
        private void PerformLongRunningOperation4PwmPercetage(object sender, DoWorkEventArgs e)
        {
            TargetFanPwm objTargetArgu = null;

            objTargetArgu = e.Argument as TargetFanPwm;
            if (objTargetArgu == null)
            {
                return;
            }

            try
            {
                EnableCalibrationStatus(true);

                this.SetupPwmPercetage(objTargetArgu);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                return;
            }
            finally
            {
                EnableCalibrationStatus(false);
            }
        }

        /// <summary>
        /// Creates the status object on first use; later calls reuse it, so on and off reach the
        /// same instance.
        /// </summary>
        private void EnableCalibrationStatus(bool bEnable)
        {
            if (m_fanControlCalibrationStatus == null)
            {
                m_fanControlCalibrationStatus = new SmartGuardianFanControlCalibrationStatus();
            }

            m_fanControlCalibrationStatus.Enable(bEnable);
        }


        #endregion


        #region

        /// <summary>
        /// Starts a run that switches the header to the fixed mode already kept in its profile. It
        /// follows the same one-worker rule and UI locking as StartBackgroundWorker4PwmPercetage.
        /// Only ControlIndex of the argument is read further down.
        /// </summary>
        private void StartBackgroundWorker4FixedModeConfig(int fanControlIndex)
        {
            if (m_backgroundWorker != null)
            {
                return;
            }

            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.DoWork += new DoWorkEventHandler(PerformLongRunningOperation4FixedModeConfig);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnOperationCompleted);

            fixedModeStairStepChart.IsEnabled = false;
            this.tabSmartFan.IsEnabled = false;

            Mouse.OverrideCursor = Cursors.Wait;
            TargetFanPwm objTargetArgu = new TargetFanPwm() { ControlIndex = fanControlIndex, PwmPercetage = 0, Speed = 0 };
            m_backgroundWorker.RunWorkerAsync(objTargetArgu);
        }

        /// <summary>
        /// DoWork handler for StartBackgroundWorker4FixedModeConfig. Status and exception handling
        /// match PerformLongRunningOperation4PwmPercetage.
        /// </summary>
        private void PerformLongRunningOperation4FixedModeConfig(object sender, DoWorkEventArgs e)
        {
            TargetFanPwm objTargetArgu = null;

            objTargetArgu = e.Argument as TargetFanPwm;
            if (objTargetArgu == null)
            {
                return;
            }

            try
            {
                EnableCalibrationStatus(true);

                this.SetupFixedModeConfig(objTargetArgu);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                return;
            }
            finally
            {
                EnableCalibrationStatus(false);
            }
        }

        /// <summary>
        /// ChangeToRpmFixedModeInProfile hands back the header's config, and the RpmFixed point set
        /// found in it is sent to the header. A failed change, or a config without RpmFixed
        /// settings, leaves the header untouched.
        /// </summary>
        private void SetupFixedModeConfig(TargetFanPwm targetArgument)
        {
            SmartFanDataPointConfig objSmartFanInitFixedModeConfig = null;
            SmartFanDataPointSet objSmartFanFixedModeDataPointSet = null;

            string IndicatorText = string.Empty;
            string IndicatorSubText = string.Empty;

            int iModeSettingsIndex = 0;

            #region Handling Busy Indicator

            if (m_fanControlManager == null)
            {
                return;
            }

            if (m_busyProgressDialogManager != null)
            {
                SmartFanText.GetSmartFanAdvancedBusyIndicatorString(this, true, out IndicatorText, out IndicatorSubText);
                if (m_busyProgressDialogManager != null)
                {
                    m_busyProgressDialogManager.Show(IndicatorText, IndicatorSubText);
                }
            }

            #endregion

            if (ChangeToRpmFixedModeInProfile(targetArgument.ControlIndex, out objSmartFanInitFixedModeConfig) == false)
            {
                return;
            }

            iModeSettingsIndex = objSmartFanInitFixedModeConfig.IndexOfModeSettings(FanConfigMode.RpmFixed);
            if (iModeSettingsIndex == -1)
            {
                return;
            }

            objSmartFanFixedModeDataPointSet = objSmartFanInitFixedModeConfig.ModeSettings[iModeSettingsIndex];
            m_fanControlManager.Set(targetArgument.ControlIndex, objSmartFanFixedModeDataPointSet);
        }

        #endregion

        #region Mode switch

        /// <summary>
        /// With a fan control manager, bSupport stays false, so the switch is Hidden, which keeps
        /// its layout space, and unchecked. Without a manager it is Collapsed. pControlMode is
        /// Dynamic on every path.
        /// </summary>
        private void InitModeSwitch(int fanControlIndex, out FanSpeedControlModes pControlMode)
        {
            bool bSupport = false;
            FanSpeedControlModes controlMode = FanSpeedControlModes.Dynamic;

            pControlMode = FanSpeedControlModes.Dynamic;

            if (m_fanControlManager == null)
            {
                this.cpuPwmModeToggleSwitch.IsChecked = false;
                this.cpuPwmModeToggleSwitch.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            pControlMode = controlMode;

            if (bSupport == true)
            {
                this.cpuPwmModeToggleSwitch.Visibility = System.Windows.Visibility.Visible;
                this.cpuPwmModeToggleSwitch.IsChecked = (controlMode == FanSpeedControlModes.Quite) ? true : false;
            }
            else
            {
                this.cpuPwmModeToggleSwitch.Visibility = System.Windows.Visibility.Hidden;
                this.cpuPwmModeToggleSwitch.IsChecked = false;
            }
        }
        

        /// <summary>
        /// Reports whether the switch differs from FanSpeedControlMode: checked means Quite,
        /// unchecked means Dynamic. A null IsChecked converts to false and counts as unchecked. A
        /// missing manager, or a switch that is not Visible or not enabled, gives false. For
        /// example, checked while the mode is Dynamic gives true.
        /// </summary>
        private bool CheckChange4ModeSwitch(int fanControlIndex)
        {
            bool bChanged = false;

            if (m_fanControlManager == null)
            {
                return bChanged;
            }

            if (this.cpuPwmModeToggleSwitch.Visibility != System.Windows.Visibility.Visible)
            {
                return bChanged;
            }


            if (this.cpuPwmModeToggleSwitch.IsEnabled == false)
            {
                return bChanged;
            }

            if (Convert.ToBoolean(this.cpuPwmModeToggleSwitch.IsChecked))
            {
                bChanged = (FanSpeedControlMode != FanSpeedControlModes.Quite) ? true : false;
            }
            else
            {
                bChanged = (FanSpeedControlMode != FanSpeedControlModes.Dynamic) ? true : false;
            }

            return bChanged;
        }



        #endregion

        #region Fan Control ButtonGroup

        /// <summary>
        /// Header buttons are always built with titles and with the synchronized selection.
        /// </summary>
        private void CreateFanControlIndexButton(int buttonCount)
        {
            CreateFanControlIndexButtonWithTitleAndSync(buttonCount);
        }

        /// <summary>
        /// Rebuilds the selector as untitled radio buttons. Tag holds the header index for
        /// FanControlIndexButton_Click, and the first button starts checked.
        /// </summary>
        private void CreateFanControlIndexButtonWithoutTitle(int buttonCount)
        {
            if (_fanButtonLayout.Children.Count > 0)
            {
                _fanButtonLayout.Children.Clear();
            }

            for (int i = 0; i < buttonCount; i++)
            {
                RadioButton CurrentRadioButton = new RadioButton();
                CurrentRadioButton.Tag = i;
                CurrentRadioButton.Margin = new Thickness(10);
                CurrentRadioButton.Click += new RoutedEventHandler(FanControlIndexButton_Click);
                if (i == 0)
                {
                    CurrentRadioButton.IsChecked = true;
                }

                _fanButtonLayout.Children.Add(CurrentRadioButton);
            }
        }

        /// <summary>
        /// Like the untitled version, but each button also gets a gray title from
        /// m_fanTachometerTitleManager.
        /// </summary>
        private void CreateFanControlIndexButtonWithTitle(int buttonCount)
        {
            string TempTitle = string.Empty;

            if (_fanButtonLayout.Children.Count > 0)
            {
                _fanButtonLayout.Children.Clear();
            }

            for (int i = 0; i < buttonCount; i++)
            {
                RadioButton CurrentRadioButton = new RadioButton();
                CurrentRadioButton.Tag = i;
                CurrentRadioButton.Margin = new Thickness(10);
                CurrentRadioButton.Click += new RoutedEventHandler(FanControlIndexButton_Click);

                this.m_fanTachometerTitleManager.GetFanControlTitle(i, out TempTitle);
                CurrentRadioButton.Content = TempTitle;
                CurrentRadioButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 125, 125, 125));

                if (i == 0)
                {
                    CurrentRadioButton.IsChecked = true;
                }

                CurrentRadioButton.Margin = new Thickness(0);
                _fanButtonLayout.Children.Add(CurrentRadioButton);
            }
        }


        /// <summary>
        /// Rebuilds the buttons and the descriptions in one pass, so button i, description i and
        /// header i line up. Headers in StopFanAtIdle mode still get a button, only collapsed,
        /// which keeps ResetFanControlIndexButton's indexing of Children by header index valid.
        /// Only header 0 starts selected, in both the buttons and Index.
        /// </summary>
        private void CreateFanControlIndexButtonWithTitleAndSync(int buttonCount)
        {
            string TempTitle = string.Empty;
            bool bTempSelected = false;
            FanConfigMode fanControlMode = FanConfigMode.SmartFanIII;

            if (_fanButtonLayout.Children.Count > 0)
            {
                _fanButtonLayout.Children.Clear();
            }


            // Emptying the descriptions first keeps them from piling up across rebuilds.
            this.Init4FanControlConfigurationSynchronizedSelection();

            for (int i = 0; i < buttonCount; i++)
            {
                RadioButton CurrentRadioButton = new RadioButton();
                CurrentRadioButton.Tag = i;
                CurrentRadioButton.Margin = new Thickness(10);
                CurrentRadioButton.Click += new RoutedEventHandler(FanControlIndexButton_Click);

                this.m_fanTachometerTitleManager.GetFanControlTitle(i, out TempTitle);
                CurrentRadioButton.Content = TempTitle;
                CurrentRadioButton.Foreground = new SolidColorBrush(Color.FromArgb(255, 125, 125, 125));

                bTempSelected = false;
                if (i == 0)
                {
                    bTempSelected = true;
                    m_fanControlConfigurationSynchronizedSelection.Index = i;
                }

                CurrentRadioButton.Margin = new Thickness(0);
                CurrentRadioButton.IsChecked = bTempSelected;

                this.RetrieveFanConfigMode(i, out fanControlMode);
                CurrentRadioButton.Visibility = (fanControlMode == FanConfigMode.StopFanAtIdle) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
                _fanButtonLayout.Children.Add(CurrentRadioButton);

                m_fanControlConfigurationSynchronizedSelection.Descriptions.Add(new FanControlShortDescription()
                {
                    Title = TempTitle,
                    IsSelected = bTempSelected,
                    IsSupported4AutoFanStop = this.CheckSupported4AutoFanStop(i),
                });
            }
        }

        /// <summary>
        /// Creates the selection on first use and empties its descriptions; Index keeps its old
        /// value.
        /// </summary>
        private void Init4FanControlConfigurationSynchronizedSelection()
        {
            if (m_fanControlConfigurationSynchronizedSelection == null)
            {
                m_fanControlConfigurationSynchronizedSelection = new FanControlConfigurationSynchronizedSelection();
            }

            if (m_fanControlConfigurationSynchronizedSelection.Descriptions.Count > 0)
            {
                m_fanControlConfigurationSynchronizedSelection.Descriptions.Clear();
            }
        }


        /// <summary>
        /// Rebuilds the descriptions with fanControlIndex marked selected, taking the count and
        /// titles from RetrieveFanControlCount and RetrieveFanControlTitle rather than from the
        /// buttons. With no headers, the descriptions end empty and Index keeps its old value. An
        /// index outside 0..count-1 is stored, but no description is marked selected.
        /// </summary>
        private void ResetIndex4FanControlConfigurationSynchronizedSelection(int fanControlIndex)
        {
            bool bTempSelected = false;
            string TempTitle = string.Empty;
            int iSum = 0;

            if (m_fanControlConfigurationSynchronizedSelection == null)
            {
                return;
            }

            if (m_fanControlConfigurationSynchronizedSelection.Descriptions.Count > 0)
            {
                m_fanControlConfigurationSynchronizedSelection.Descriptions.Clear();
            }

            iSum = this.RetrieveFanControlCount();
            if (iSum == 0)
            {
                return;
            }

            m_fanControlConfigurationSynchronizedSelection.Index = fanControlIndex;
            for (int i = 0; i < iSum; i++)
            {
                bTempSelected = (i == fanControlIndex);

                this.RetrieveFanControlTitle(i, out TempTitle);
                m_fanControlConfigurationSynchronizedSelection.Descriptions.Add(new FanControlShortDescription()
                {
                    Title = TempTitle,
                    IsSelected = bTempSelected,
                    IsSupported4AutoFanStop = this.CheckSupported4AutoFanStop(i),
                });
            }

        }

        /// <summary>
        /// Returns true when at least one description with a different title has the same
        /// auto-fan-stop support as the given header. Titles are compared ignoring case under the
        /// invariant culture, so descriptions sharing the header's own title, itself included, are
        /// skipped. Example: for A(true), B(false), C(true), index 0 gives true through C and index
        /// 1 gives false. An index at or past the count gives false.
        /// </summary>
        private bool CheckShowFanControlConfigurationSynchronizedSelection(int fanControlIndex)
        {
            bool bChanged = false;
            FanControlShortDescription objDescription = null;

            if (m_fanControlConfigurationSynchronizedSelection == null)
            {
                return bChanged;
            }

            if (m_fanControlConfigurationSynchronizedSelection.Descriptions.Count == 0)
            {
                return bChanged;
            }

            if (fanControlIndex >= m_fanControlConfigurationSynchronizedSelection.Descriptions.Count)
            {
                return bChanged;
            }

            objDescription = m_fanControlConfigurationSynchronizedSelection.Descriptions[fanControlIndex];
            if (objDescription == null)
            {
                return bChanged;
            }

            foreach (FanControlShortDescription objLoopDescription in m_fanControlConfigurationSynchronizedSelection.Descriptions)
            {
                if (string.Compare(objDescription.Title, objLoopDescription.Title, true, CultureInfo.InvariantCulture) != 0)
                {
                    if (objDescription.IsSupported4AutoFanStop == objLoopDescription.IsSupported4AutoFanStop)
                    {
                        bChanged = true;
                        break;
                    }
                }
            }

            return bChanged;
        }

        /// <summary>
        /// Checks the button at the header's index, which must be below the button count. With zero
        /// or one button it returns early. Setting IsChecked from code does not raise Click, so
        /// FanControlIndexButton_Click does not run. The other buttons in the panel uncheck through
        /// WPF radio grouping.
        /// </summary>
        private void ResetFanControlIndexButton(int fanControlIndex)
        {
            RadioButton objRadioButton = null;

            if (_fanButtonLayout.Children.Count == 0)
            {
                return;
            }

            if (_fanButtonLayout.Children.Count == 1)
            {
                return;
            }

            objRadioButton = _fanButtonLayout.Children[fanControlIndex] as RadioButton;
            if (objRadioButton == null)
            {
                return;
            }

            if (objRadioButton.IsChecked == false)
            {
                objRadioButton.IsChecked = true;
            }
        }

        #endregion

        #region Chart Function

        private void InitChartControl()
        {
        }

        /// <summary>
        /// Redraws both curve charts from the stored profile and selects the tab for the stored
        /// mode. Without SmartFanIII settings it returns false and draws nothing. DrawChart4Test
        /// draws whichever chart matches the config's Mode, so Mode is set to SmartFanIII, then
        /// StepByStep, then restored before the tab is chosen. Any exception, including one from a
        /// config still null after Read, yields false.
        /// </summary>
        private bool HandleProfilesHaveChanged(int fanControlIndex)
        {
            bool bSuccess = false;
            SmartFanDataPointConfig objSmartFanConfig = null;

            bool bProcessorFanControl = false;
            FanConfigMode tSourceMode = FanConfigMode.Unknown;

            if (m_fanConfigProfileManager == null)
            {
                return bSuccess;
            }

            try
            {
                m_fanConfigProfileManager.Read(fanControlIndex, ref objSmartFanConfig);

                bProcessorFanControl = m_fanTachometerTitleManager.IsProcessorFanControlTitle(fanControlIndex);


                if (objSmartFanConfig.IndexOfModeSettings(FanConfigMode.SmartFanIII) == -1)
                {
                    return bSuccess;
                }

                tSourceMode = objSmartFanConfig.Mode;

                //
                // Setup Smart Fan and Chart
                //
                objSmartFanConfig.Mode = FanConfigMode.SmartFanIII;
                this.DrawChart4Test(bProcessorFanControl, objSmartFanConfig);


                #region Setup Stair-Step(Standard) and Chart

                objSmartFanConfig.Mode = FanConfigMode.StepByStep;
                this.DrawChart4Test(bProcessorFanControl, objSmartFanConfig);

                #endregion


                objSmartFanConfig.Mode = tSourceMode;
                // StepByStep selects the stair-step tab, RpmFixed the fixed-speed tab, and every
                // other mode the curve tab.
                switch (objSmartFanConfig.Mode)
                {
                    case FanConfigMode.StepByStep:
                        if (this.tabStairStepMode.IsSelected == false)
                        {
                            this.tabStairStepMode.IsSelected = true;
                        }
                        break;
                    case FanConfigMode.RpmFixed:
                        if (this.tabRpmFixedMode.IsSelected == false)
                        {
                            this.tabRpmFixedMode.IsSelected = true;
                        }
                        break;
                    default:
                        if (this.tabSmartFan.IsSelected == false)
                        {
                            this.tabSmartFan.IsSelected = true;
                        }
                        break;
                }

                bSuccess = true;
            }
            catch
            {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Same mapping as in HandleProfilesHaveChanged, but IsSelected is set even when the tab is
        /// already selected.
        /// </summary>
        private void SelectTabItem(FanConfigMode modeSelection)
        {
            switch (modeSelection)
            {
                case FanConfigMode.RpmFixed:
                    this.tabRpmFixedMode.IsSelected = true;
                    break;
                case FanConfigMode.StepByStep:
                    this.tabStairStepMode.IsSelected = true;
                    break;
                default:
                    this.tabSmartFan.IsSelected = true;
                    break;
            }
        }

        /// <summary>
        /// Reads the header's profile once and draws the curve, fixed-speed and stair-step charts
        /// from it. It then sets the temperature input and marker, the auto-fan-stop state and the
        /// delta-temperature interval. The profile read and the tab choice happen before the try;
        /// exceptions inside the try are logged and rethrown to the caller.
        /// </summary>
        private void DrawAllChart(int fanControlIndex, bool bSelectTabItem, bool bResetTemperature)
        {
            SmartFanDataPointConfig objSmartFanConfig = new SmartFanDataPointConfig();
            bool bLocateFanSpeed = false;
            double dblDeltaTemperature = 0;


            bool bProcessorFanControl = false;
            FanConfigMode tSourceMode = FanConfigMode.Unknown;

            this.ReadSmartFanConfigFromProfile(fanControlIndex, ref objSmartFanConfig);
            if (bSelectTabItem)
            {
                this.SelectTabItem(objSmartFanConfig.Mode);
            }


            try
            {

                bProcessorFanControl = m_fanTachometerTitleManager.IsProcessorFanControlTitle(fanControlIndex);

                #region Setup Smart Fan and Chart

                tSourceMode = objSmartFanConfig.Mode;
                objSmartFanConfig.Mode = FanConfigMode.SmartFanIII;
                this.DrawChart4Test(bProcessorFanControl, objSmartFanConfig);
                objSmartFanConfig.Mode = tSourceMode;

                #endregion

                if (bResetTemperature)
                {
                    this.ResetTemperature4SmartFanPlotModel();
                }

                bLocateFanSpeed = false;
                DrawRpmChart(fanControlIndex, ref objSmartFanConfig, out bLocateFanSpeed);
                // When this call chose the tab and the stored mode put the fixed-speed tab up, but
                // no speed was located, the first tab is selected instead.
                if (bSelectTabItem)
                {
                    if ((this.tabRpmFixedMode.IsSelected == true) && (bLocateFanSpeed == false))
                    {
                        this.tabControl.SelectedIndex = 0;
                    }
                }


                #region Setup Stair-Step(Standard) and Chart

                // Mode is read again because DrawRpmChart takes the config by ref.
                tSourceMode = objSmartFanConfig.Mode;
                objSmartFanConfig.Mode = FanConfigMode.StepByStep;
                this.DrawChart4Test(bProcessorFanControl, objSmartFanConfig);
                objSmartFanConfig.Mode = tSourceMode;

                #endregion

                if (bResetTemperature)
                {
                    this.ResetTemperature4SmartFanStairStepPlotModel();
                }


                // The current and the original selection both take the stored value, so they match
                // after a redraw.
                this.TemperatureInputSelection = objSmartFanConfig.TemperatureInputSelection;
                this.OriginalTemperatureInputSelection = objSmartFanConfig.TemperatureInputSelection;
                this.RefreshTemperatureValueInChart(this.TemperatureInputSelection);

                this.EnableAutoFanStopStatus(fanControlIndex);


                #region Initialize DeltaTemperature

                // The interval comes from the SmartFanIII settings, is capped at 5, and goes to
                // both plot models: 8 becomes 5, and 3 stays 3. Without SmartFanIII settings, both
                // keep their current interval.
                int iModeSettingsIndex = objSmartFanConfig.IndexOfModeSettings(FanConfigMode.SmartFanIII);
                if (iModeSettingsIndex >= 0)
                {
                    dblDeltaTemperature = objSmartFanConfig.ModeSettings[iModeSettingsIndex].DeltaTemperature;
                    if (dblDeltaTemperature > 5)
                    {
                        dblDeltaTemperature = 5;
                    }

                    ucSmartFanPlotModel.DeltaTemperatureInterval = dblDeltaTemperature;
                    ucSmartFanStairStepPlotModel.DeltaTemperatureInterval = dblDeltaTemperature;
                }

                #endregion
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                throw;
            }
        }

        /// <summary>
        /// Draws the curve of the config's mode into its chart: the curve mode into the curve chart,
        /// the stair-step mode into the stair-step chart. A config without that curve leaves the chart
        /// as it is.
        /// </summary>
        private void DrawChart4Test(bool bProcessorFanControl, SmartFanDataPointConfig objSmartFanConfig)
        {
            List<WorkloadTemperaturePair> coordinates = new List<WorkloadTemperaturePair>();
            int iModeSettingsIndex = objSmartFanConfig.IndexOfModeSettings(objSmartFanConfig.Mode);

            if (iModeSettingsIndex < 0)
            {
                return;
            }

            SmartFanDataPointSet objDataPointSet = objSmartFanConfig.ModeSettings[iModeSettingsIndex];
            // SmartFanIII points are converted as RPMCustomized coordinates, and StepByStep points
            // as StairStepping ones. A config whose Mode has settings but is neither of these
            // draws nothing.
            switch (objSmartFanConfig.Mode)
            {
                case FanConfigMode.SmartFanIII:
                    WorkloadTemperaturePairConverter.To(FanConfigMode.RPMCustomized, objDataPointSet, bProcessorFanControl, ref coordinates);
                    ucSmartFanPlotModel.Setup(coordinates, objDataPointSet.DeltaTemperature);
                    break;

                case FanConfigMode.StepByStep:
                    WorkloadTemperaturePairConverter.To(FanConfigMode.StairStepping, objDataPointSet, bProcessorFanControl, ref coordinates);
                    ucSmartFanStairStepPlotModel.Setup(coordinates, objDataPointSet.DeltaTemperature);
                    break;
            }
        }

        /// <summary>
        /// Draws the fixed-RPM chart again from the stored profile, once a fixed speed has been set.
        /// </summary>
        private void DrawChart4Test()
        {
            SmartFanDataPointConfig objSmartFanConfig = new SmartFanDataPointConfig();
            bool bLocateFanSpeed = false;

            // Uses the header on display, FanControlIndex, and ignores whether a speed was
            // located.
            this.ReadSmartFanConfigFromProfile(this.FanControlIndex, ref objSmartFanConfig);
            this.DrawRpmChart(this.FanControlIndex, ref objSmartFanConfig, out bLocateFanSpeed);
        }

        /// <summary>
        /// The fixed-RPM chart spans the speeds the header's calibration measured (in whole
        /// hundreds) and shows the stored fixed speed. pbLocateFanSpeed is false without a calibrated
        /// speed or a stored fixed speed.
        /// </summary>
        private void DrawRpmChart(int fanControlIndex, ref SmartFanDataPointConfig objSmartFanConfig, out bool pbLocateFanSpeed)
        {
            FanSpeedDataCollection fanSpeedDatas = new FanSpeedDataCollection();
            int minimumFanSpeed = 0;
            int maximumFanSpeed = 0;
            double fanSpeed = 0.0d;

            m_fanCalibrateDataManager.Read(fanControlIndex, ref fanSpeedDatas);
            FanSpeedDataParser.GetRange(fanSpeedDatas, out minimumFanSpeed, out maximumFanSpeed);

            // Example: calibration from 645 to 2480 RPM gives an axis from 600 to 2400. The
            // maximum is floored too, so the top measured speed can lie above the axis end.
            this.LinearAxisRangeX4RpmFixedMode.Minimum = Math.Floor(minimumFanSpeed / 100.0) * 100;
            this.LinearAxisRangeX4RpmFixedMode.Maximum = Math.Floor(maximumFanSpeed / 100.0) * 100;

            this.RetriveFanSpeedFromFixedModeConfig(objSmartFanConfig, true, out fanSpeed);
            pbLocateFanSpeed = (maximumFanSpeed > 0) && (fanSpeed > 0);

            // The original value and the shown value both take the stored speed, so the chart
            // starts with the two equal.
            this.fixedModeStairStepChart.OriginalValue = fanSpeed;
            this.ChangeRpmFixedModeFanSpeedValue(fanSpeed);
        }

        /// <summary>
        /// The live temperature marker goes onto the curve just drawn.
        /// </summary>
        private void ResetTemperature4SmartFanPlotModel()
        {
            ucSmartFanPlotModel.InvalidateTemperatureProperty(true);
        }

        /// <summary>
        /// Same reset as for the curve chart, applied to the stair-step chart.
        /// </summary>
        private void ResetTemperature4SmartFanStairStepPlotModel()
        {
            ucSmartFanStairStepPlotModel.InvalidateTemperatureProperty(true);
        }

        /// <summary>
        /// Stores the curve chart as the header's curve, with its delta-temperature interval, makes
        /// the curve the header's mode and sets it on the fan.
        /// </summary>
        private void SaveConfig4SmartFanModeChart(int fanControlIndex)
        {
            List<WorkloadTemperaturePair> coordinates = new List<WorkloadTemperaturePair>();

            ucSmartFanPlotModel.Get(ref coordinates);
            this.SaveConfig4ModeChart(fanControlIndex, FanConfigMode.RPMCustomized, coordinates, ucSmartFanPlotModel.DeltaTemperatureInterval);
        }

        /// <summary>
        /// Stores the stair-step chart as the header's StairStepping curve with its interval, makes
        /// that the header's mode, and sets it on the fan.
        /// </summary>
        private void SaveConfig4StairStepModeChart(int fanControlIndex)
        {
            List<WorkloadTemperaturePair> coordinates = new List<WorkloadTemperaturePair>();

            ucSmartFanStairStepPlotModel.Get(ref coordinates);
            this.SaveConfig4ModeChart(fanControlIndex, FanConfigMode.StairStepping, coordinates, ucSmartFanStairStepPlotModel.DeltaTemperatureInterval);
        }

        /// <summary>
        /// A chart that holds no curve of the mode stores nothing.
        /// </summary>
        private void SaveConfig4ModeChart(int fanControlIndex, FanConfigMode fanConfigMode, List<WorkloadTemperaturePair> coordinates, double deltaTemperatureInterval)
        {
            SmartFanDataPointConfig objSmartFanConfig = new SmartFanDataPointConfig();
            SmartFanDataPointSet objDataPointSet = new SmartFanDataPointSet();
            int iModeSettingsIndex = 0;

            // The chart's coordinates become a point set for the given mode. The interval is
            // rounded with Convert.ToInt32, ties to even, so 2.5 stores 2 and 3.5 stores 4.
            WorkloadTemperaturePairConverter.To(fanConfigMode, coordinates, ref objDataPointSet);
            if (objDataPointSet.DataPoints.Count == 0)
            {
                return;
            }
            objDataPointSet.DeltaTemperature = Convert.ToInt32(deltaTemperatureInterval);

            // The rest of the profile is kept: only the settings stored under this mode are
            // replaced, or added when absent, and Mode switches to it. The profile is written
            // before the fan is set, so a write that throws leaves the fan unchanged.
            this.ReadSmartFanConfigFromProfile(fanControlIndex, ref objSmartFanConfig);

            iModeSettingsIndex = objSmartFanConfig.IndexOfModeSettings(fanConfigMode);
            if (iModeSettingsIndex >= 0)
            {
                objSmartFanConfig.ModeSettings[iModeSettingsIndex] = objDataPointSet;
            }
            else
            {
                objSmartFanConfig.ModeSettings.Add(objDataPointSet);
            }
            objSmartFanConfig.Mode = fanConfigMode;

            m_fanConfigProfileManager.Write(fanControlIndex, objSmartFanConfig);
            m_fanControlManager.Set(fanControlIndex, objDataPointSet);
        }

        /// <summary>
        /// Once the shown header's chart of a mode has been stored, that chart's curve is its saved
        /// curve, the other charts go back to theirs, and nothing is left unsaved.
        /// </summary>
        private void SyncConfigPlotModel(int fanControlIndex, FanConfigMode fanConfigMode)
        {
            if (fanControlIndex != this.FanControlIndex)
            {
                return;
            }

            // StepByStep resets the stair-step chart as saved; every other mode resets the curve
            // chart. The fixed-speed chart is reset in both cases.
            if (fanConfigMode == FanConfigMode.StepByStep)
            {
                ucSmartFanStairStepPlotModel.Setup(false);
                ucSmartFanPlotModel.Setup(true);
            }
            else
            {
                ucSmartFanPlotModel.Setup(false);
                ucSmartFanStairStepPlotModel.Setup(true);
            }
            fixedModeStairStepChart.Setup(true);

            this.ResetUnsavedChangeFlag();
        }

        /// <summary>
        /// Puts the present temperature of the input onto both charts: the graphics card's reading
        /// for its input, the board's for the others.
        /// </summary>
        private void RefreshTemperatureValueInChart(int temperatureInputSelection)
        {
            HardwareMonitoredDataCollection hardwareMonitoredDatas = new HardwareMonitoredDataCollection();
            List<HardwareMonitoredData> vgaHardwareMonitoredDatas = new List<HardwareMonitoredData>();

            // Graphics-card readings are added into a fresh collection, so
            // DrawTemperaturePointChart receives the same type on both paths.
            if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(temperatureInputSelection) == ProductDeviceTypes.VGA)
            {
                this.RetrieveVgaHardwareMonitor(ref vgaHardwareMonitoredDatas);
                hardwareMonitoredDatas.AddRange(vgaHardwareMonitoredDatas);
            }
            else
            {
                m_hardwareMonitorManager.GetCurrentMonitoredData(ref hardwareMonitoredDatas, false, false);
            }

            this.DrawTemperaturePointChart(temperatureInputSelection, hardwareMonitoredDatas);
        }

        /// <summary>
        /// The readings give the input's temperature: the first temperature for the graphics card's
        /// input (its readings hold only the card's), the one titled like the input for a board input.
        /// Readings without it leave the charts as they are.
        /// </summary>
        private void DrawTemperaturePointChart(int temperatureInputSelection, HardwareMonitoredDataCollection hardwareMonitoredDatas)
        {
            int index = -1;
            string temperatureTitle = string.Empty;

            if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(temperatureInputSelection) == ProductDeviceTypes.VGA)
            {
                index = hardwareMonitoredDatas.FindIndex(data => data.Type == SensorTypes.Temperature);
            }
            else
            {
                this.RetrieveTemperatureTitle(temperatureInputSelection, out temperatureTitle);
                index = FindData.IndexOf(SensorTypes.Temperature, temperatureTitle, ref hardwareMonitoredDatas);
            }

            if (index < 0)
            {
                return;
            }

            // Both charts receive the same reading.
            ucSmartFanPlotModel.TemperatureValue = hardwareMonitoredDatas[index].Value;
            ucSmartFanStairStepPlotModel.TemperatureValue = hardwareMonitoredDatas[index].Value;
        }

        #endregion
    }
}
