/*
 * Runs a fan calibration sweep on a BackgroundWorker thread. In each step the fan headers get a
 * calibration PWM, stepping from 100% down to 0% by 10 points; after a wait, every fan's speed is
 * read and one PWM/RPM pair is recorded per fan. In the handlers the constructor attaches, the
 * calibration PWM is then released and the results adjusted. Unless the run was cancelled, each
 * fan's data is then stored or deleted and its tachometer type written, and a finally block writes
 * the stored fan profiles back to the controller. The constructor picks the handler once, by auto
 * fan stop support; the auto-fan-stop variant resets auto fan stop before the sweep and sets it up
 * again afterwards. Manager fields are created lazily and reused, and InitObjects must run before
 * profile, calibration or title managers are touched.
 */
namespace ThermalConsole.MetroDialog.BackgroundWork
{
    using System;
	using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Diagnostics;

    using Norrano.Diagnostics;
    using Norrano.EnvironmentControl.Common.CoolingDevice;
    using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
    using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
    using Norrano.EnvironmentControl.Common.HardwareMonitor;
    using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
    using Norrano.Resources.EasyTune;
    using Norrano.SIV.Profile.CoolingDevice.Fan;
    using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
    using Norrano.SIV.Profile.CoolingDevice.Fan.Preferences;
    using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;
    using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;
    using ThermalConsole.Utilities.Fan;

    /// <summary>
    /// Class FanCalibrate3rdGenerationBackgroundWorker.
    /// Implements the <see cref="ThermalConsole.MetroDialog.BackgroundWork.FanCalibrateBackgroundWorkerBase" />
    /// </summary>
    /// <seealso cref="ThermalConsole.MetroDialog.BackgroundWork.FanCalibrateBackgroundWorkerBase" />
    /// <remarks>
    /// The class is for the 3rd-Generation Fan Control algorithm or the Fan Control Mode of SIV Engine. To do a long-running fan calibration operation.
    /// <para>New Add. Provide feature of auto fan stop mode function during fan calibration.</para>
    /// </remarks>
    internal class FanCalibrate3rdGenerationBackgroundWorker : FanCalibrateBackgroundWorkerBase
    {
        /// <summary>
        /// The m fan control manager
        /// </summary>
        /// <remarks>The type is SmartGuardianFanControlCoordinateSystemModule</remarks>
        private SmartGuardianFanControlCoordinateSystemModule m_fanControlManager;
        /// <summary>
        /// The m fan config profile manager
        /// </summary>
        /// <remarks>The type is SmartFanDataPointConfigProfileManagement</remarks>
        private SmartFanDataPointConfigProfileManagement m_fanConfigProfileManager;
        /// <summary>
        /// The m automatic fan stop manager
        /// </summary>
        /// <remarks>The type is ControlAutoFanStop3rdGenerationManagement</remarks>
        private ControlAutoFanStop3rdGenerationManagement m_autoFanStopManager;
        /// <summary>
        /// The m high amperage fan header manager
        /// </summary>
        /// <remarks>The type is ControlHighAmperageFanHeader3rdGenerationManagement</remarks>
        private ControlHighAmperageFanHeader3rdGenerationManagement m_highAmperageFanHeaderManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="FanCalibrate3rdGenerationBackgroundWorker"/> class.
        /// </summary>
        /// <remarks>If CheckSupported4AutoFanStopMode is true then DoWork include PerformLongRunningOperationEx4 event else PerformLongRunningOperationEx2 event.
        /// <para>New Add. Provide feature of auto fan stop mode function during fan calibration.</para></remarks>
        public FanCalibrate3rdGenerationBackgroundWorker()
        {
            // The handler is chosen once, here, and never re-evaluated.
            // CheckSupported4AutoFanStopMode also creates m_autoFanStopManager as a side effect,
            // so that manager exists from construction on.
            if (CheckSupported4AutoFanStopMode())
            {
                // Ex4 leaves fans in FullSpeed mode out of the calibration PWM. It restores
                // profiles from a snapshot taken before the sweep and reapplies auto fan stop
                // settings at the end.
                DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx4);
            }
            else
            {
                // Ex2 does the same sweep but never touches auto fan stop.
                DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx2);
            }
            SmartFanControlGeneration = FanControlGenerations.ThirdGeneration;
        }

        #region Method

        /// <summary>
        /// Performs the long running operation ex2.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        /// <remarks>
        /// This version include restore the original data point settings if the fan is not implement the TACH signal.
        /// <para>If the DoWork member of the current BackgroundWorker is a PerformLongRunningOperationEx2 event handler then this event handler will call.</para>
        /// </remarks>
        private void PerformLongRunningOperationEx2(object sender, DoWorkEventArgs e)
        {
            // Every counter below is set before the worker check. That way the final progress
            // check after the finally block always has defined values.
            BackgroundWorker worker = null;

            int nFCIEmum = 0;
            int nDutyCyclePercentage = 0;
            // The calibration PWM falls by 10 while nDutyCyclePercentage rises by 10, so inside
            // the loop the two always add up to 100. For example, the pass that reports progress
            // 30 drives PWM 70.
            int nPwm2CalibrationPro = 100;
            float fTargetSpeed = 0.0F;

            int nCalibrationWaitingTime = 0;
            int nStartPwmPercentage = 0, nEndPwmPercentage = 0;
            // The wait chosen inside the loop overwrites this value before every Sleep.
            int iWaitingTime = VAL_WAIT_TIME;

            // Progress reporting and cancellation both go through the worker. Without one, the
            // handler returns at once and reports nothing.
            worker = sender as BackgroundWorker;
            if (worker == null)
                return;

            // InitObjects builds the control manager and, when the hardware is supported and has
            // fans, the calibration, profile and title managers. The two checks below stop the
            // sweep in the cases where InitObjects returned early and left those managers unset.
            InitObjects(null);

            if (!m_fanControlManager.IsSupported)
                return;
            
            if (m_fanControlManager.HardwareInfo.FanControlCount <= 0)
                return;

            // Each index i from 0 to FanControlCount-1 names the same fan header in every call
            // below.
            nFCIEmum = m_fanControlManager.HardwareInfo.FanControlCount;
            bool[] arrModified = new bool[nFCIEmum];
            // Each collection gets one FanSpeedData per completed pass, in falling PWM order.
            // Element 0 therefore holds the reading taken at 100% PWM.
            FanSpeedDataCollection[] arrFSDatas = new FanSpeedDataCollection[nFCIEmum];
            for (int i = 0; i < arrFSDatas.Count(); ++i)
            {
                arrFSDatas[i] = new FanSpeedDataCollection();
                arrModified[i] = false;
            }

            try
            {
                // This copies the controller's current curves into stored profiles when none exist
                // yet, so the Read calls below find data. Its result is not checked.
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences cPreferences = new FanSpeedCalibrationPreferences();
                // All three values come from stored preferences. The first is compared with the
                // progress value to pick the wait; the other two are passed to Thread.Sleep as
                // milliseconds.
                cPreferences.ReadWaitingTime(out nCalibrationWaitingTime, out nStartPwmPercentage, out nEndPwmPercentage);

                nPwm2CalibrationPro = 100;
                // The loop runs at most 11 passes, for progress 0, 10, …, 100 and PWM 100 down to
                // 0. Cancellation is tested only at the top of each pass.
                for (nDutyCyclePercentage = 0; nDutyCyclePercentage <= 100; nDutyCyclePercentage += 10)
                {
                    // A cancel ends the sweep, but the code after the loop still resets the
                    // calibration PWM, adjusts the results and restores profiles. Only the saving
                    // step is skipped.
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        // At the 0% step the controller is sent 1 instead of 0. The recorded
                        // PwmPercetage for that step is still 0.
                        if (nPwm2CalibrationPro == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(i, 1);
                        }
                        else
                        {
                            // In this branch the value is 10 to 100, so the byte cast does not
                            // wrap.
                            m_fanControlManager.SetCalibrationPwm(i, (byte)nPwm2CalibrationPro);
                        }
                    }

                    worker.ReportProgress(nDutyCyclePercentage);

                    // The first part of the test is always true inside the loop, so only the
                    // threshold decides. With a threshold of 50, passes 0 to 50 sleep the start
                    // value and passes 60 to 100 sleep the end value.
                    if (nDutyCyclePercentage >= 0 && nDutyCyclePercentage <= nCalibrationWaitingTime)
                    {
                        iWaitingTime = nStartPwmPercentage;
                    }
                    else
                    {
                        iWaitingTime = nEndPwmPercentage;
                    }
                    // The worker thread blocks here so the fans can change speed before they are
                    // read.
                    Thread.Sleep(iWaitingTime);

                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        FanSpeedData fanSpeedData = new FanSpeedData();

                        // When no speed is available for this index, fTargetSpeed comes back as 0
                        // and is recorded as a zero-RPM point.
                        RetrieveFanSpeed(i, out fTargetSpeed);

                        fanSpeedData.PwmPercetage = (float)nPwm2CalibrationPro;
                        // The reading is rounded to a whole RPM; for example, 1234.6 is stored as
                        // 1235.
                        fanSpeedData.RPM = (float)Math.Round(fTargetSpeed);
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", i, nDutyCyclePercentage, fanSpeedData.PwmPercetage, fanSpeedData.RPM);
                        arrFSDatas[i].Add(fanSpeedData);
                    }
                                        
                    //To calibration are decrease using at press +10
                    nPwm2CalibrationPro -= 10;
                    // After the 0% pass the PWM becomes -10 and the loop breaks before its
                    // increment. nDutyCyclePercentage therefore ends at 100 on a full sweep.
                    if (nPwm2CalibrationPro < 0)
                    {
                        break;
                    }
                }

                // The calibration override is ended before any results are processed. Because this
                // sits after the loop, it also runs when the sweep was cancelled.
                m_fanControlManager.ResetCalibrationPwm();

                
                for (int i = 0; i < nFCIEmum; ++i)
                {
                    // Every fan's collection is passed by ref, so AdjustTestResult may change or
                    // replace it. This runs even after a cancel; its output is kept only when the
                    // check below passes.
                    AdjustTestResult(i, ref arrFSDatas[i]);
                }

                // Only a sweep that was not cancelled writes calibration data or tachometer types.
                if (worker.CancellationPending == false)
                {
                    
                    for (int i = 0; i < arrFSDatas.Count(); ++i)
                    {
                        CoolingDeviceTypes coolingDeviceType = CoolingDeviceTypes.Unknown;
                        // Element 0 is the 100% PWM reading. A fan reading 0 RPM at full drive has
                        // its calibration data deleted instead of written.
                        if(arrFSDatas[i][0].RPM == (float)0)
                        {
                            SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                            m_fanConfigProfileManager.Read(i, ref settings);
                            // A fan with no speed at full drive is moved out of RPMFixedSpeed into
                            // NormalAdjustMode in its stored profile. Other modes are left
                            // unchanged.
                            if (settings.Mode == FanConfigMode.RPMFixedSpeed)
                            {
                                settings.Mode = FanConfigMode.NormalAdjustMode;
                                m_fanConfigProfileManager.Write(i, settings);
                            }
                            
                            // Old calibration data for this fan is removed. The tachometer type is
                            // still written, worked out from the all-zero readings.
                            m_fanCalibrateManager.Delete(i);
                            WriteFanTachometerType(i, arrFSDatas[i], out coolingDeviceType);
                            continue;
                        }
                        
                        // The adjusted collection is stored as this fan's calibration data. The
                        // tachometer type is then derived from the same readings.
                        m_fanCalibrateManager.Write(i, ref arrFSDatas[i]);
                        WriteFanTachometerType(i, arrFSDatas[i], out coolingDeviceType);
                        // Only a fan classed as a flow indicator gets its stored profile rebuilt
                        // from the default data point sets.
                        if (coolingDeviceType == CoolingDeviceTypes.FlowIndicator)
                        {
                            CreateSmartFanProfile4FlowIndicator(i);
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                // The error is logged before the calibration PWM is released and the exception
                // rethrown.
                DebugConsole.WriteLine(eError, EventLogEntryType.Error);
                // The calibration PWM is released here; the finally block then reapplies the
                // profiles, and the exception still propagates to RunWorkerCompleted.
                try
                {
                    m_fanControlManager.ResetCalibrationPwm();
                }
                catch (Exception eReset)
                {
                    // A failure in the reset is only logged, so the exception rethrown below is
                    // the original one, not this one.
                    DebugConsole.WriteLine(eReset, EventLogEntryType.Error);
                }
                // A bare throw keeps the original stack trace for the worker's completion handler.
                throw;
            }
            finally
            {
                // Each fan gets the mode settings stored for its current mode written back to the
                // controller, after an error too; a mode with no stored settings is left as is.
                {
                    int iCount = 0;
                    // nFCIEmum is set before the try block, so this loop always covers every fan
                    // header.
                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                        m_fanConfigProfileManager.Read(i, ref settings);

                        // IndexOfModeSettings returns -1 when the profile holds no settings for
                        // its current mode. That fan is then skipped.
                        iCount = settings.IndexOfModeSettings(settings.Mode);
                        if (iCount != -1)
                        {
                            // The fan's settings for its current mode are pushed back to the
                            // controller.
                            m_fanControlManager.Set(i, settings.ModeSettings[iCount]);
                        }
                    }
                }
            }


            // A full sweep ends with progress 100 already reported, so no extra report is sent. A
            // cancel at progress 40 leaves 40 here and triggers a final ReportProgress(100). An
            // exception skips this line entirely.
            if (nDutyCyclePercentage != 100)
            {
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Performs the long running operation ex3.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        /// <exception cref="Exception"></exception>
        private void PerformLongRunningOperationEx3(object sender, DoWorkEventArgs e)
        {
            // This handler matches Ex2's sweep, with two additions: auto fan stop is reset before
            // the sweep, and the profiles it restores are handed to SetupAutoFanStopMode in
            // finally.
            BackgroundWorker worker = null;

            int nFCIEmum = 0;
            int nDutyCyclePercentage = 0;
            int nPwm2CalibrationPro = 100;
            float fTargetSpeed = 0.0F;
            
            int nCalibrationWaitingTime = 0;
            int nStartPwmPercentage = 0, nEndPwmPercentage = 0;
            int iWaitingTime = VAL_WAIT_TIME;

            worker = sender as BackgroundWorker;
            if (worker == null)
                return;

            InitObjects(null);

            if (!m_fanControlManager.IsSupported)
                return;
            
            if (m_fanControlManager.HardwareInfo.FanControlCount <= 0)
                return;

            nFCIEmum = m_fanControlManager.HardwareInfo.FanControlCount;
            bool[] arrModified = new bool[nFCIEmum];
            FanSpeedDataCollection[] arrFSDatas = new FanSpeedDataCollection[nFCIEmum];
            for (int i = 0; i < arrFSDatas.Count(); ++i)
            {
                arrFSDatas[i] = new FanSpeedDataCollection();
                arrModified[i] = false;
            }

            try
            {
                CreateCustomProfilesFromSIO();
                
                FanSpeedCalibrationPreferences cPreferences = new FanSpeedCalibrationPreferences();
                cPreferences.ReadWaitingTime(out nCalibrationWaitingTime, out nStartPwmPercentage, out nEndPwmPercentage);

                // The auto-fan-stop manager is made sure to exist before its defaults are reset.
                InitAutoFanStopManagementObject(null);

                // The reset is done before any calibration PWM is applied. Its result is ignored;
                // after a successful reset the call pauses for two seconds.
                ResetDefaultAutoFanStopMode();
                
                nPwm2CalibrationPro = 100;
                for (nDutyCyclePercentage = 0; nDutyCyclePercentage <= 100; nDutyCyclePercentage += 10)
                {
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        if (nPwm2CalibrationPro == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(i, 1);
                        }
                        else
                        {
                            m_fanControlManager.SetCalibrationPwm(i, (byte)nPwm2CalibrationPro);
                        }
                    }

                    worker.ReportProgress(nDutyCyclePercentage);

                    if (nDutyCyclePercentage >= 0 && nDutyCyclePercentage <= nCalibrationWaitingTime)
                    {
                        iWaitingTime = nStartPwmPercentage;
                    }
                    else
                    {
                        iWaitingTime = nEndPwmPercentage;
                    }
                    Thread.Sleep(iWaitingTime);

                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        FanSpeedData fanSpeedData = new FanSpeedData();

                        RetrieveFanSpeed(i, out fTargetSpeed);

                        fanSpeedData.PwmPercetage = (float)nPwm2CalibrationPro;
                        fanSpeedData.RPM = (float)Math.Round(fTargetSpeed);
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", i, nDutyCyclePercentage, fanSpeedData.PwmPercetage, fanSpeedData.RPM);
                        arrFSDatas[i].Add(fanSpeedData);
                    }
                                        
                    //To calibration are decrease using at press +10
                    nPwm2CalibrationPro -= 10;
                    if (nPwm2CalibrationPro < 0)
                    {
                        break;
                    }
                }

                
                // No ResetCalibrationPwm call comes before these adjustments in this handler.
                for (int i = 0; i < nFCIEmum; ++i)
                {
                    AdjustTestResult(i, ref arrFSDatas[i]);
                }

                if (worker.CancellationPending == false)
                {
                    
                    for (int i = 0; i < arrFSDatas.Count(); ++i)
                    {
                        CoolingDeviceTypes coolingDeviceType = CoolingDeviceTypes.Unknown;
                        if(arrFSDatas[i][0].RPM == (float)0)
                        {
                            SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                            m_fanConfigProfileManager.Read(i, ref settings);
                            if (settings.Mode == FanConfigMode.RPMFixedSpeed)
                            {
                                settings.Mode = FanConfigMode.NormalAdjustMode;
                                m_fanConfigProfileManager.Write(i, settings);
                            }
                            
                            m_fanCalibrateManager.Delete(i);
                            WriteFanTachometerType(i, arrFSDatas[i], out coolingDeviceType);
                            continue;
                        }
                        
                        m_fanCalibrateManager.Write(i, ref arrFSDatas[i]);
                        WriteFanTachometerType(i, arrFSDatas[i], out coolingDeviceType);
                        if (coolingDeviceType == CoolingDeviceTypes.FlowIndicator)
                        {
                            CreateSmartFanProfile4FlowIndicator(i);
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                DebugConsole.WriteLine(eError, EventLogEntryType.Error);
                // The exception is logged and rethrown, and finally still restores profiles and
                // sets up auto fan stop.
                throw;
            }
            finally
            {
                // The list collects only profiles whose current mode has stored settings, in fan
                // order. That list is what SetupAutoFanStopMode receives.
                List<SmartFanDataPointConfig> lstSettings = null;
                int iCount = 0;

                lstSettings = new List<SmartFanDataPointConfig>();
                for (int i = 0; i < nFCIEmum; ++i)
                {
                    SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                    m_fanConfigProfileManager.Read(i, ref settings);

                    iCount = settings.IndexOfModeSettings(settings.Mode);
                    if (iCount != -1)
                    {
                        m_fanControlManager.Set(i, settings.ModeSettings[iCount]);

                        // The profile is added only after its settings were pushed to the
                        // controller.
                        lstSettings.Add(settings);
                    }
                }

                // Auto fan stop is set up again from the restored profiles. This runs whether the
                // sweep finished, was cancelled or threw.
                SetupAutoFanStopMode(lstSettings);
            }

            if (nDutyCyclePercentage != 100)
            {
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Performs the long running operation ex4.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        /// <remarks>This version merges the old FanCalibration3rdGeneration version and allows auto fan stop gen2 to be performed while executing fan calibration.</remarks>
        private void PerformLongRunningOperationEx4(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;

            int nFCIEmum = 0;
            int nDutyCyclePercentage = 0;
            int nPwm2CalibrationPro = 100;
            float fTargetSpeed = 0.0F;
            
            int nCalibrationWaitingTime = 0;
            int nStartPwmPercentage = 0, nEndPwmPercentage = 0;
            int iWaitingTime = VAL_WAIT_TIME;
            // The list is declared outside try so the finally block can tell whether the snapshot
            // was taken.
            List<SmartFanDataPointConfig> lstSettings = null;

            worker = sender as BackgroundWorker;
            if (worker == null)
                return;

            InitObjects(null);

            if (!m_fanControlManager.IsSupported)
                return;
            
            if (m_fanControlManager.HardwareInfo.FanControlCount <= 0)
                return;

            nFCIEmum = m_fanControlManager.HardwareInfo.FanControlCount;
            bool[] arrModified = new bool[nFCIEmum];
            FanSpeedDataCollection[] arrFSDatas = new FanSpeedDataCollection[nFCIEmum];
            for (int i = 0; i < arrFSDatas.Count(); ++i)
            {
                arrFSDatas[i] = new FanSpeedDataCollection();
                arrModified[i] = false;
            }

            try
            {
                CreateCustomProfilesFromSIO();
                
                FanSpeedCalibrationPreferences cPreferences = new FanSpeedCalibrationPreferences();
                cPreferences.ReadWaitingTime(out nCalibrationWaitingTime, out nStartPwmPercentage, out nEndPwmPercentage);

                // The auto-fan-stop manager exists already from the constructor; this keeps that
                // instance.
                InitAutoFanStopManagementObject(null);

                // The auto fan stop defaults are reset before the sweep. A successful reset pauses
                // for two seconds.
                ResetDefaultAutoFanStopMode();

                // Settings are read before the sweep and reused in finally, so the profiles
                // restored are the ones in force when calibration began, apart from mode changes
                // made after the sweep.
                lstSettings = new List<SmartFanDataPointConfig>();

                // One profile per fan is read in fan order, so lstSettings[i] is fan i for the
                // rest of the method.
                for (int i = 0; i < nFCIEmum; ++i)
                {
                    SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                    m_fanConfigProfileManager.Read(i, ref settings);
                    lstSettings.Add(settings);
                }

                nPwm2CalibrationPro = 100;
                for (nDutyCyclePercentage = 0; nDutyCyclePercentage <= 100; nDutyCyclePercentage += 10)
                {
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        // A fan in FullSpeed mode gets no calibration PWM. Its speed is still read
                        // and recorded at every step, at whatever speed it runs.
                        if (lstSettings[i].Mode != FanConfigMode.FullSpeed)
                        {
                            if (nPwm2CalibrationPro == 0)
                            {
                                m_fanControlManager.SetCalibrationPwm(i, 1);
                            }
                            else
                            {
                                m_fanControlManager.SetCalibrationPwm(i, (byte)nPwm2CalibrationPro);
                            }
                        }
                    }

                    worker.ReportProgress(nDutyCyclePercentage);

                    // The first pass waits 3000 ms longer than the start value. With a start value
                    // of 2000, the first wait is 5000 ms, and later passes at or under the
                    // threshold wait 2000.
                    if (nDutyCyclePercentage == 0)
                    {
                        iWaitingTime = nStartPwmPercentage + 3000;
                    }
                    else if (nDutyCyclePercentage >= 0 && nDutyCyclePercentage <= nCalibrationWaitingTime)
                    {
                        iWaitingTime = nStartPwmPercentage;
                    }
                    else
                    {
                        iWaitingTime = nEndPwmPercentage;
                    }
                    Thread.Sleep(iWaitingTime);

                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        FanSpeedData fanSpeedData = new FanSpeedData();

                        RetrieveFanSpeed(i, out fTargetSpeed);

                        fanSpeedData.PwmPercetage = (float)nPwm2CalibrationPro;
                        fanSpeedData.RPM = (float)Math.Round(fTargetSpeed);
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", i, nDutyCyclePercentage, fanSpeedData.PwmPercetage, fanSpeedData.RPM);
                        arrFSDatas[i].Add(fanSpeedData);
                    }
                                        
                    //To calibration are decrease using at press +10
                    nPwm2CalibrationPro -= 10;
                    if (nPwm2CalibrationPro < 0)
                    {
                        break;
                    }
                }

                // The calibration PWM is released before the results are adjusted. On an exception
                // this line is skipped.
                m_fanControlManager.ResetCalibrationPwm();

                
                for (int i = 0; i < nFCIEmum; ++i)
                {
                    AdjustTestResult(i, ref arrFSDatas[i]);
                }

                if (worker.CancellationPending == false)
                {
                    
                    for (int i = 0; i < arrFSDatas.Count(); ++i)
                    {
                        CoolingDeviceTypes coolingDeviceType = CoolingDeviceTypes.Unknown;
                        if(arrFSDatas[i][0].RPM == (float)0)
                        {
                            SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                            m_fanConfigProfileManager.Read(i, ref settings);
                            if (settings.Mode == FanConfigMode.RPMFixedSpeed)
                            {
                                settings.Mode = FanConfigMode.NormalAdjustMode;
                                m_fanConfigProfileManager.Write(i, settings);
                                // The snapshot is updated to the mode just written. The restore in
                                // finally and the auto-fan-stop setup then both see
                                // NormalAdjustMode for this fan.
                                lstSettings[i] = settings;
                            }

                            m_fanCalibrateManager.Delete(i);
                            WriteFanTachometerType(i, arrFSDatas[i], out coolingDeviceType);
                            continue;
                        }
                        
                        m_fanCalibrateManager.Write(i, ref arrFSDatas[i]);
                        WriteFanTachometerType(i, arrFSDatas[i], out coolingDeviceType);
                        if (coolingDeviceType == CoolingDeviceTypes.FlowIndicator)
                        {
                            CreateSmartFanProfile4FlowIndicator(i);
                        }
                    }
                }
            }
            catch (Exception eError)
            {
                DebugConsole.WriteLine(eError, EventLogEntryType.Error);
                throw;
            }
            finally
            {
                // The restore below works from the snapshot, not from a fresh read. Profile edits
                // written during the sweep are only seen through the updated snapshot entries.
                int iCount = 0;
                // lstSettings is still null if anything before it is built throws; the stored
                // profiles are read here then.
                if (lstSettings == null)
                {
                    // Read in fan order, this fallback keeps lstSettings[i] matching fan i, as the
                    // normal path does.
                    lstSettings = new List<SmartFanDataPointConfig>();
                    for (int i = 0; i < nFCIEmum; ++i)
                    {
                        SmartFanDataPointConfig settings = new SmartFanDataPointConfig();
                        m_fanConfigProfileManager.Read(i, ref settings);
                        lstSettings.Add(settings);
                    }
                }
                // lstSettings holds one entry per fan here on both paths, so i is the fan index.
                for (int i = 0; i < lstSettings.Count; ++i)
                {
                    // NormalAdjustMode and StopFanIfZeroTemperature both restore the
                    // NormalAdjustMode settings. RPMFixedSpeed and Unknown restore the settings of
                    // their own mode. Any other mode, FullSpeed for example, is written nothing
                    // here.
                    switch(lstSettings[i].Mode)
                    {
                        case FanConfigMode.NormalAdjustMode:
                        case FanConfigMode.StopFanIfZeroTemperature:
                            // Try to fix it to use fan control customization speed abnormally.
                            // Custom settings do not perform fan calibration and save the customization settings of point of file when exit to smart fan.
                            iCount = lstSettings[i].IndexOfModeSettings(FanConfigMode.NormalAdjustMode);
                            // With no stored NormalAdjustMode settings, nothing is written for
                            // this fan. The continue goes on to the next fan.
                            if (iCount < 0)
                            {
                                continue;
                            }

                            m_fanControlManager.Set(i, lstSettings[i].ModeSettings[iCount]);
                            break;

                        case FanConfigMode.RPMFixedSpeed:
                        case FanConfigMode.Unknown:
                            iCount = lstSettings[i].IndexOfModeSettings(lstSettings[i].Mode);
                            // A missing entry for RPMFixedSpeed or Unknown simply leaves the
                            // controller as it is.
                            if (iCount >= 0)
                            {
                                m_fanControlManager.Set(i, lstSettings[i].ModeSettings[iCount]);
                            }
                            break;

                        default:
                            break;
                    }
                }

                // Auto fan stop is reapplied from every fan's profile after the controller
                // restore. This runs on success, cancel and exception alike.
                SetupAutoFanStopMode(lstSettings);
            }

            // A cancelled sweep leaves the counter below 100 and gets a closing report of 100. A
            // completed sweep has already reported 100.
            if (nDutyCyclePercentage != 100)
            {
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Creates the smart fan profile for flow indicator.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control information.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        /// <remarks>On custom setting fan should be performed too.</remarks>
        private bool CreateSmartFanProfile4FlowIndicator(int fanControlIndex)
        {
            // The return value says only whether every call inside the try completed. The
            // calibration handlers do not check it.
            bool bResult = false;
            SmartFanDataPointSet cDefaultFanDataPointSet = null;
            SmartFanDataPointSet cCustomFanDataPointSet = null;
            SmartFanDataPointSet cYAxisFixedValueFanDataPointSet = null;
            List<SmartFanDataPointSet> lstSmartFanDataPointSets = new List<SmartFanDataPointSet>();
            try
            {
                // The modulator supplies three stock data point sets: the Custom-level profile,
                // the RPM-fixed profile and the stair-step profile.
                SmartFanCoordinateSystemProfileModulator cModulator = new SmartFanCoordinateSystemProfileModulator();
                cModulator.GetProfile(SmartFanLevels.Custom, false, out cDefaultFanDataPointSet);
                cModulator.GetRPMFixedModeProfile(out cCustomFanDataPointSet);
                cModulator.GetStairStepModeProfile(out cYAxisFixedValueFanDataPointSet);

                // The fan's current profile is read only to keep its title, control mode and
                // temperature input for the rebuilt profile.
                SmartFanDataPointConfig eSettings = new SmartFanDataPointConfig();
                m_fanConfigProfileManager.Read(fanControlIndex, ref eSettings);

                // Sets the modulator did not supply are left out. The order is Custom-level,
                // stair-step, RPM-fixed, so the list holds zero to three sets.
                if (cDefaultFanDataPointSet != null)
                    lstSmartFanDataPointSets.Add(cDefaultFanDataPointSet);
                if (cYAxisFixedValueFanDataPointSet != null)
                    lstSmartFanDataPointSets.Add(cYAxisFixedValueFanDataPointSet);
                if (cCustomFanDataPointSet != null)
                    lstSmartFanDataPointSets.Add(cCustomFanDataPointSet);

                // The fan's stored profile is created again from the stock sets, keeping the three
                // values read above.
                m_fanConfigProfileManager.Create(fanControlIndex, false, eSettings.Title, eSettings.ControlMode, eSettings.TemperatureInputSelection, lstSmartFanDataPointSets);
                bResult = true;
            }
            catch
            {
                // Any exception from the modulator or the profile manager is turned into false. No
                // error is logged.
                bResult = false;
            }
            return bResult;
        }

        #region Fan Control Coordinate System Management

        /// <summary>
        /// Initializes the objects.
        /// </summary>
        /// <param name="oFanControler">The o fan controler.</param>
        /// <remarks>Modify the new code to prevent the null reference type exception occur when fan control mananger is called in other member.</remarks>
        private void InitObjects(SmartGuardianFanControlCoordinateSystemModule oFanControler)
        {
            int iFCIEmum = 0;

            // The control manager is created only once. A manager passed in is used only while
            // none is set, and later calls keep the first instance.
            if (m_fanControlManager == null)
            {
                if (oFanControler == null)
                {
                    m_fanControlManager = new SmartGuardianFanControlCoordinateSystemModule();
                }
                else
                {
                    m_fanControlManager = oFanControler;
                }                
            }
            // On unsupported hardware the method returns here, leaving the calibration, profile
            // and title managers unset. The calibration handlers stop on the same check right
            // after this call.
            if (!m_fanControlManager.IsSupported)
                return;
            
            iFCIEmum = m_fanControlManager.HardwareInfo.FanControlCount;
            // With zero fan headers, none of the per-fan managers are created.
            if (iFCIEmum == 0)
                return;
            
            // The calibration data manager is sized to the fan count found on this call.
            InitFanCalibrateDataManager(iFCIEmum);

            if (m_fanConfigProfileManager == null)
            {
                // The profile manager is built once, with the fan count from the first call that
                // gets this far.
                m_fanConfigProfileManager = new SmartFanDataPointConfigProfileManagement(iFCIEmum);
            }
            
            if (m_fanTachometerTitleManager == null)
            {
                // The title manager is bound to the same control manager instance used for the
                // sweep. CheckEnableProtection4HighAmperageFanHeader depends on it.
                m_fanTachometerTitleManager = new FanTachometerTitleManagement(m_fanControlManager);
            }
        }

        /// <summary>
        /// Retrieves the fan speed.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control information.</param>
        /// <param name="pTargetFanSpeed">The p target fan speed.</param>
        private void RetrieveFanSpeed(int fanControlIndex, out float pTargetFanSpeed)
        {
            List<float> lstTemperatures = new List<float>();
            List<float> lstFanSpeeds = new List<float>();

            // 0 is the result for every early return below.
            pTargetFanSpeed = .0f;

            if (m_fanControlManager == null)
                return;

            // Every call reads the whole monitor data set and keeps one entry. With three fans,
            // one sweep step therefore makes three full reads.
            m_fanControlManager.GetHardwareMonitorDatas(ref lstTemperatures, ref lstFanSpeeds);

            if (lstFanSpeeds.Count == 0)
                return;

            // A fan index with no matching speed entry gives 0 rather than an exception.
            if (fanControlIndex >= lstFanSpeeds.Count)
                return;

            pTargetFanSpeed = lstFanSpeeds[fanControlIndex];
        }

        /// <summary>
        /// Retrieves the fan speed.
        /// </summary>
        /// <param name="pTargetFanSpeeds">The p target fan speeds.</param>
        private void RetrieveFanSpeed(ref List<float> pTargetFanSpeeds)
        {
            // Temperatures are read only because the monitor call returns them together with the
            // speeds; they are thrown away.
            List<float> lstTemperatures = new List<float>();

            if (pTargetFanSpeeds == null)
                return;
            // The caller's list is emptied first, so it holds only the fresh readings, or nothing
            // if the control manager is missing.
            if (pTargetFanSpeeds.Count > 0)
                pTargetFanSpeeds.Clear();

            if (m_fanControlManager == null)
                return;

            // The caller's list is passed through by ref, so the monitor call fills it directly.
            m_fanControlManager.GetHardwareMonitorDatas(ref lstTemperatures, ref pTargetFanSpeeds);
        }

        #endregion
        #region Fan Control Configuration Management

        /// <summary>
        /// Creates the custom profiles from sio.
        /// </summary>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        /// <remarks>Main: If the custom profile data does not exist then it should be created.</remarks>
        private bool CreateCustomProfilesFromSIO()
        {
            bool bResult = false;
            List<SmartFanDataPointConfig> lstCurrentSmartFanMultiCurveConfig4BIOS;
            ulong uGroupNumber = 0;
            FanConfigMode eMode = FanConfigMode.NormalAdjustMode;

            // Without a profile manager, for example on unsupported hardware, nothing is created
            // and the result is false.
            if (m_fanConfigProfileManager == null)
                return bResult;

            // If any profile already exists, nothing is written. Controller curves are therefore
            // copied only when no stored profile exists for the current group.
            if (m_fanConfigProfileManager.IsExist())
                // if at least one profile data exists for current group.
            {
                bResult = true;
                return bResult;
            }// If the profile data does not exist then it should be created.


            try
            {
                lstCurrentSmartFanMultiCurveConfig4BIOS = new List<SmartFanDataPointConfig>();
                // One entry comes back per fan header, with null where no config could be
                // generated.
                RetrieveCustomProfilesFromSIO(ref lstCurrentSmartFanMultiCurveConfig4BIOS);

                // An empty list means the controller could not be read. The result is false and
                // nothing is written.
                if (lstCurrentSmartFanMultiCurveConfig4BIOS.Count == 0)
                    return bResult;

                if (m_fanControlManager != null)
                {
                    // The group number picks the stored mode for each fan. It stays 0 if the
                    // control manager is missing.
                    uGroupNumber = m_fanControlManager.HardwareInfo.GroupNumber;
                }

                for (int i = 0; i < lstCurrentSmartFanMultiCurveConfig4BIOS.Count; ++i)
                {
                    if (lstCurrentSmartFanMultiCurveConfig4BIOS[i] == null)
                        continue;

                    eMode = FanConfigMode.NormalAdjustMode;

                    // The stored mode for this group and fan replaces the NormalAdjustMode default
                    // set above.
                    FanConfigModeSelection.GetFanConfigMode(uGroupNumber, i, out eMode);

                    // Only a mode other than NormalAdjustMode overrides the NormalAdjustMode the
                    // config was generated with.
                    if (eMode != FanConfigMode.NormalAdjustMode)
                        // Maybe RPMFixedSpeed.
                    {
                        lstCurrentSmartFanMultiCurveConfig4BIOS[i].Mode = eMode;
                    }

                    // Profiles are written by list position, which matches the fan index; a fan
                    // without a generated config is skipped.
                    m_fanConfigProfileManager.Write(i, lstCurrentSmartFanMultiCurveConfig4BIOS[i]);
                }

                // Success is judged by whether profiles now exist, not by how many writes were
                // made.
                bResult = m_fanConfigProfileManager.IsExist();
            }
            catch
            {
                // Any exception while reading or writing profiles gives false. Profiles written
                // before the failure stay in place.
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Retrieves the custom profiles from sio.
        /// </summary>
        /// <param name="pCurrentSmartFanMultiCurveConfig4BIOS">The p current smartfan multi-curve configure for BIOS.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        private bool RetrieveCustomProfilesFromSIO(ref List<SmartFanDataPointConfig> pCurrentSmartFanMultiCurveConfig4BIOS)
        {
            bool bResult = false;
            SmartFanDataPointSet cDefaultFanDataSet = null, cDefaultStairIndicatorFanDataSet = null;
            bool bAlarmTempureGuardianAssist = false;
            FanSpeedControlModes eSpeedControlMode = FanSpeedControlModes.PWMMode;
            int nTemperatureInputSelection = 0;
            string sSensorTitle = string.Empty;

            int iFCIEmum = 0;
            SmartFanDataPointConfig config = null;

            // Both guards return false before the caller's list is cleared, so on these paths the
            // list keeps whatever it held.
            if (m_fanControlManager == null)
                return bResult;
            if (m_fanControlManager.HardwareInfo.FanControlCount == 0)
                return bResult;
            
            iFCIEmum = m_fanControlManager.HardwareInfo.FanControlCount;

            // The list is cleared first, so after the loop it holds exactly one entry per fan
            // header.
            if (pCurrentSmartFanMultiCurveConfig4BIOS.Count > 0)
                pCurrentSmartFanMultiCurveConfig4BIOS.Clear();

            try
            {
                List<SmartFanDataPointSet> lstCurrentSmartFanDataPointSets = new List<SmartFanDataPointSet>();
                SmartFanCoordinateSystemProfileModulator fanControlProfileMod = new SmartFanCoordinateSystemProfileModulator();
                // The RPM-fixed and stair-step sets are fetched once. The same instances are added
                // to every fan's set list.
                fanControlProfileMod.GetRPMFixedModeProfile(out cDefaultFanDataSet);
                fanControlProfileMod.GetStairStepModeProfile(out cDefaultStairIndicatorFanDataSet);

                for (int i = 0; i < iFCIEmum; ++i)
                {
                    SmartFanDataPointConfig pDataPoint = null;
                    // A fresh set per fan receives that fan's curve as read from the controller.
                    SmartFanDataPointSet cFanDataSet = new SmartFanDataPointSet();

                    // Per-fan values are reset each pass, so a failed read for one fan does not
                    // carry over the previous fan's values.
                    bAlarmTempureGuardianAssist = false;
                    eSpeedControlMode = FanSpeedControlModes.PWMMode;
                    nTemperatureInputSelection = 0;
                    sSensorTitle = string.Empty;

                    m_fanControlManager.GetTemperatureInputSelection(i, out nTemperatureInputSelection);
                    m_fanControlManager.GetSensorTitle(SensorTypes.FanControl, i, out sSensorTitle);
                    // The current controller curve for this fan is read into its new set.
                    m_fanControlManager.Get(i, ref cFanDataSet);

                    // One list is reused for every fan and cleared at the start of each pass.
                    if (lstCurrentSmartFanDataPointSets.Count > 0)
                        lstCurrentSmartFanDataPointSets.Clear();

                    // The order is the fan's own curve, then stair-step, then RPM-fixed. Generate
                    // receives them in that order.
                    lstCurrentSmartFanDataPointSets.Add(cFanDataSet);
                    lstCurrentSmartFanDataPointSets.Add(cDefaultStairIndicatorFanDataSet);
                    lstCurrentSmartFanDataPointSets.Add(cDefaultFanDataSet);

                    // Each config is generated with the alarm assist off, PWM speed control and
                    // NormalAdjustMode. CreateCustomProfilesFromSIO may change the mode
                    // afterwards.
                    SmartFanDataPointConfigProfileManagement.Generate(i, bAlarmTempureGuardianAssist, sSensorTitle, eSpeedControlMode,
                        FanConfigMode.NormalAdjustMode, nTemperatureInputSelection, lstCurrentSmartFanDataPointSets, out pDataPoint);

                    if (pDataPoint != null)
                    {
                        pCurrentSmartFanMultiCurveConfig4BIOS.Add(pDataPoint);
                    }
                    else
                    {
                        // A null placeholder keeps list position equal to fan index, and the
                        // caller skips those entries.
                        pCurrentSmartFanMultiCurveConfig4BIOS.Add(null);
                    }
                }

                // The result is true when at least one fan got a config. For example, two fans
                // with one null entry still give true.
                bResult = pCurrentSmartFanMultiCurveConfig4BIOS.Any(c => c != null);
            }
            catch
            {
                bResult = false;
            }
            // Any exception gives false. The list may then hold entries for only the fans
            // processed before the failure.
            return bResult;
        }

        #endregion

        #region Auto Fan Stop the Commit Phase function(region) of the Plan-Do-Check-Action mechanism

        /// <summary>
        /// Initializes the automatic fan stop management object.
        /// </summary>
        /// <param name="oControlAutoFanStopManager">The automatic fan stop manager.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        private bool InitAutoFanStopManagementObject(ControlAutoFanStop3rdGenerationManagement oControlAutoFanStopManager)
        {
            bool bResult = false;
            try
            {
                // A manager passed in always replaces the current one. With null, an existing
                // manager is kept and one is created only if none exists.
                if (oControlAutoFanStopManager != null)
                {
                    m_autoFanStopManager = oControlAutoFanStopManager;
                }
                else if (m_autoFanStopManager == null)
                {
                    m_autoFanStopManager = new ControlAutoFanStop3rdGenerationManagement();
                }
                bResult = true;
            }
            catch
            {
                // Only a failure while constructing the manager reaches here and gives false.
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Resets the default automatic fan stop mode.
        /// </summary>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        private bool ResetDefaultAutoFanStopMode()
        {
            bool bResult = false;
            // This call also makes sure the manager exists, so the method can be called before
            // anything else has set it up.
            bResult = InitAutoFanStopManagementObject(null);
            if (bResult == false)
                return bResult;

            if (m_autoFanStopManager == null)
                return bResult;

            // Unsupported auto fan stop counts as success, and nothing is created, reset or waited
            // for.
            if (!m_autoFanStopManager.IsSupported)
            {
                bResult = true;
                return bResult;
            }
                

            if (!m_autoFanStopManager.Exist)
            {
                // The auto fan stop data is created when missing, because Reset needs it. A failed
                // create stops the method with false.
                bResult = m_autoFanStopManager.Create(false);
                if (bResult == false)
                    return bResult;
            }

            // On a failed reset the method returns false straight away, without the pause below.
            bResult = m_autoFanStopManager.Reset();
            if (bResult == false)
                return bResult;

            // The two-second pause happens only after a successful reset, before the calibration
            // sweep starts.
            System.Threading.Thread.Sleep(2000);
            return bResult;
        }

        /// <summary>
        /// Setups the automatic fan stop mode.
        /// </summary>
        /// <param name="newSmartFanMultiCurveConfigs">The new smart fan multi-curve configs.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        /// <exception cref="System.Exception">newSmartFanMultiCurveConfigs</exception>
        private bool SetupAutoFanStopMode(List<SmartFanDataPointConfig> newSmartFanMultiCurveConfigs)
        {
            bool bResult = false;
            List<bool> lstSupports4VoltageMode = null;
            int nConfigCount = 0;

            // An empty config list means no fan profiles, so nothing is set up and the result is
            // false.
            if (newSmartFanMultiCurveConfigs.Count == 0)
                return bResult;
            
            nConfigCount = newSmartFanMultiCurveConfigs.Count;

            // This also makes sure the manager exists before Setup is called.
            bResult = (InitAutoFanStopManagementObject(null));
            if (!bResult)
                return bResult;

            lstSupports4VoltageMode = new List<bool>();
            
            // One voltage-mode flag is built per config, using list position as the fan index. The
            // flags list therefore has the same length as the config list.
            for (int i = 0; i < nConfigCount; ++i)
            {
                lstSupports4VoltageMode.Add(CheckSupportVoltageMode4AutoFanStop(i));
            }

            if (lstSupports4VoltageMode.Count == 0)
                return bResult;

            // Setup receives the configs and flags as parallel lists, so entry i of each describes
            // the same fan.
            bResult = m_autoFanStopManager.Setup(newSmartFanMultiCurveConfigs, lstSupports4VoltageMode);
            
            return bResult;
        }

        /// <summary>
        /// Checks the supported by automatic fan stop mode.
        /// </summary>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        private bool CheckSupported4AutoFanStopMode()
        {
            // Called from the constructor. Whatever the result, m_autoFanStopManager is created
            // here when the manager's constructor succeeds.
            bool bResult = false;
            if (!InitAutoFanStopManagementObject(null))
                return bResult;

            if (m_autoFanStopManager == null)
                return bResult;

            // The handler choice in the constructor depends only on this flag.
            bResult = m_autoFanStopManager.IsSupported;

            return bResult;
        }

        /// <summary>
        /// Checks the support voltage mode for automatic fan stop.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control information.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        /// <remarks>When the protection of a high amperage fan header is enabled, the return value is <c>true</c>.
        /// <para>If not, the return value is based on CheckSupported4AutoFanStopWithCalibrationData method.</para></remarks>
        private bool CheckSupportVoltageMode4AutoFanStop(int fanControlIndex)
        {
            bool bResult = false;
            // The minimum duty cycle from the check below is not used here; only the yes/no answer
            // matters.
            int nPercentage = 0;

            // An enabled high-amperage protection on this header gives true directly. Otherwise
            // the answer comes from CheckSupported4AutoFanStopWithCalibrationData for the same
            // index.
            if (CheckEnableProtection4HighAmperageFanHeader(fanControlIndex, out nPercentage))
            {
                bResult = true;
            }
            else
            {
                bResult = CheckSupported4AutoFanStopWithCalibrationData(fanControlIndex);
            }
            return bResult;
        }
        #region High Amperage Fan Header related functions

        #region Initialize Object(s)

        /// <summary>
        /// Initializes the high amperage fan header management object.
        /// </summary>
        /// <param name="oControlHighAmperageFanHeaderManager">The o control high amperage fan header manager.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        private bool InitHighAmperageFanHeaderManagementObject(ControlHighAmperageFanHeader3rdGenerationManagement oControlHighAmperageFanHeaderManager)
        {
            bool bResult = false;
            try
            {
                // A manager passed in always replaces the current one. With null, an existing
                // manager is kept and one is created only if none exists.
                if (oControlHighAmperageFanHeaderManager != null)
                {
                    m_highAmperageFanHeaderManager = oControlHighAmperageFanHeaderManager;
                }
                else if (m_highAmperageFanHeaderManager == null)
                {
                    m_highAmperageFanHeaderManager = new ControlHighAmperageFanHeader3rdGenerationManagement();
                }
                bResult = true;
            }
            catch
            {
                // Only a failure while constructing the manager reaches here and gives false.
                bResult = false;
            }
            return bResult;
        }

        #endregion
        #region Detect High Amperage Fan Header Status

        /// <summary>
        /// Checks the enable protection for high amperage fan header.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control information.</param>
        /// <param name="pMinimumDutyCyclePercetage">The p minimum duty cycle percetage.</param>
        /// <returns><c>true</c> if execute successfully, <c>false</c> otherwise</returns>
        private bool CheckEnableProtection4HighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            bool bResult = false;
            string sTitle = string.Empty;

            // Every path that returns false leaves the minimum duty cycle at 0.
            pMinimumDutyCyclePercetage = 0;

            // A negative index is rejected before any manager is created.
            if (fanControlIndex < 0)
            {
                return bResult;
            }

            if (!InitHighAmperageFanHeaderManagementObject(null))
            {
                return bResult;
            }

            if (m_highAmperageFanHeaderManager == null)
            {
                return bResult;
            }

            if (!m_highAmperageFanHeaderManager.IsSupported)
            {
                return bResult;
            }

            // The title manager is created by InitObjects. Before InitObjects has run, this check
            // returns false.
            if (m_fanTachometerTitleManager == null)
            {
                return bResult;
            }

            if (!m_fanTachometerTitleManager.IsSupported)
            {
                return bResult;
            }

            // The header's title decides whether it counts as high-amperage, so a failed title
            // lookup gives false.
            if (!m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out sTitle))
            {
                return bResult;
            }

            // A null or empty title returns false here.
            if (string.IsNullOrEmpty(sTitle) && string.IsNullOrWhiteSpace(sTitle))
            {
                return bResult;
            }

            // Only a title the high-amperage manager recognizes goes on to the enabled check.
            if (!m_highAmperageFanHeaderManager.IsHighAmperageFanTitle(sTitle))
            {
                return bResult;
            }
            if (!m_highAmperageFanHeaderManager.IsEnable())
            {
                return bResult;
            }
            // True only when every check above passed. The minimum duty cycle is read from the
            // manager only in this case.
            bResult = true;
            pMinimumDutyCyclePercetage = m_highAmperageFanHeaderManager.MinimumDutyCyclePercentage;
            return bResult;
        }

        #endregion

        #endregion

        #endregion
        #endregion
    }
}
