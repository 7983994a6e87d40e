/*
 * Calibrates fan speed curves on a background thread. It steps each fan's duty cycle from 100%
 * down to 0% in 10% steps, waits for the fan to settle, and records the rounded tachometer RPM at
 * each step. The DoWork handler first builds the control, profile and calibration-data managers
 * through InitObjects. After the sweep it cleans up the samples with a base class helper. It then
 * writes each fan's curve, or, when a fan reads 0 RPM at full duty, deletes its curve and switches
 * an Automatic profile to Silent, and finally reapplies each fan's saved profile settings. When
 * the client request setting is on, a fan whose profile is titled "CPU OPT" is left out of the
 * sweep.
 */
using System;
using System.Linq;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using System.ComponentModel;
using System.Threading;
using Norrano.Diagnostics;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.Preferences;
using System.Diagnostics;
using System.ServiceProcess;

namespace ThermalConsole.MetroDialog.BackgroundWork
{
    /// <summary>
    /// The constructor marks this worker with FanControlGenerations.First through the base
    /// SmartFanControlGeneration property.
    /// </summary>
    class FanCalibrate1stGenerationBackgroundWorker : FanCalibrateBackgroundWorkerBase
    {
        /// <summary>
        /// Set by InitObjects on the first run and reused by later runs of the same worker; both
        /// sweep handlers rely on it being non-null after InitObjects.
        /// </summary>
        private FanControlModule m_fanControlManager;
        private SmartFanConfigProfileManagement m_fanProfileManager;

        public FanCalibrate1stGenerationBackgroundWorker()
        {
            m_fanControlManager = null;
            m_fanProfileManager = null;
            // RunWorkerAsync runs PerformLongRunningOperationEx2 on a worker thread, so every
            // manager call there happens off the UI thread.
            this.DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx2);
            this.SmartFanControlGeneration = Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations.First;
        }

        /// <summary>
        /// Creates only the managers that are still missing; a null argument means a new
        /// FanControlModule is built. The profile and calibration managers are sized by the fan
        /// count at the time they are first created, so a later change in that count does not
        /// resize them.
        /// </summary>
        private void InitObjects(FanControlModule oFanControler)
        {
            int fanControlCount = 0;
            if (null == m_fanControlManager)
            {
                if (null == oFanControler)
                {
                    m_fanControlManager = new FanControlModule();
                }
                else
                {
                    m_fanControlManager = oFanControler;
                }
            }

            fanControlCount = m_fanControlManager.FanControlCount;
            if (null == m_fanProfileManager)
            {
                m_fanProfileManager = new SmartFanConfigProfileManagement(fanControlCount);
            }

            if (null == m_fanCalibrateManager)
            {
                m_fanCalibrateManager = new FanCalibrateDataManagement(fanControlCount);
            }
        }

        /// <summary>
        /// Sweep variant with several differences: it sends a 0% step as 1, reshapes fan 0's curve
        /// when that fan is in Auto mode, and rearranges each curve for PWM mode before saving. It
        /// reapplies profiles only when no exception occurred.
        /// </summary>
        private void PerformLongRunningOperation(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int fanControlCount = 0;
            int iPwm = 0;
            int iStep = 100;
            float fRPM = 0;
            bool bError = false;
            int iWaitTime = VAL_WAIT_TIME;

            worker = sender as BackgroundWorker;
            if (null == worker) return;
            InitObjects(null);
            if (!m_fanControlManager.IsSupported) return;
            if (m_fanControlManager.FanControlCount <= 0) return;

            fanControlCount = m_fanControlManager.FanControlCount;
            // Per fan, whether it read 0 RPM at full duty; this flag is passed to every later
            // GetFanSpeed call for that fan.
            bool[] bRPMZeros = new bool[fanControlCount];
            FanSpeedDataCollection[] oFanSpeedDatas = new FanSpeedDataCollection[fanControlCount];
            for (int i = 0; i < oFanSpeedDatas.Count(); i++)
            {
                oFanSpeedDatas[i] = new FanSpeedDataCollection();
                bRPMZeros[i] = false;
            }

            try
            {
                #region Basic DutyCycle Control

                iStep = 100;
                // iStep is the duty sent to the fans and falls 100, 90 ... 0, while iPwm, the
                // progress value, rises 0, 10 ... 100. So index 0 of each collection is the
                // full-duty sample.
                for (iPwm = 0; iPwm <= 100; iPwm += 10)
                {
                    // Cancellation is checked only between steps, so a step that has begun still
                    // finishes its wait and its readings.
                    if (worker.CancellationPending) break;
                    for (int i = 0; i < fanControlCount; i++)
                    {
                        // Fans 1 and 2 are driven only when IsRequireSoftwareMonitor reports true
                        // for them; every other index is always driven. The speeds of all fans are
                        // still read below.
                        if (m_fanControlManager.IsRequireSoftwareMonitor(i) || ((i != 1) && (i != 2)))
                        {
                            // A 0% step is sent to the fan as 1 rather than 0.
                            if (iStep == 0)
                            {
                                m_fanControlManager.SetCalibrationPwm(i, 1);
                            }
                            else
                            {
                                m_fanControlManager.SetCalibrationPwm(i, ((byte)iStep));
                            }
                        }
                    }

                    worker.ReportProgress(iPwm);
                    // Gives the fans VAL_WAIT_TIME (5000 ms) to settle at the new duty before
                    // their speed is read.
                    Thread.Sleep(iWaitTime);
                    for (int i = 0; i < fanControlCount; i++)
                    {
                        FanSpeedData oFanSpeedData = new FanSpeedData();
                        m_fanControlManager.GetFanSpeed(i, bRPMZeros[i], out fRPM);
                        // On the full-duty step the first reading sets the fan's zero flag, and
                        // the fan is read again with that flag, so the stored sample already uses
                        // it.
                        if (iStep == 100) 
                        {
                            bRPMZeros[i] = (fRPM == 0) ;
                            m_fanControlManager.GetFanSpeed(i, bRPMZeros[i], out fRPM);
                        }
                        oFanSpeedData.PwmPercetage = iStep;
                        // Example: a reading of 1234.6 rounds to 1235 and is kept. A reading of
                        // 480.4 rounds to 480 and is then stored as 0 by the 500 RPM threshold
                        // below.
                        oFanSpeedData.RPM = (float)Math.Round(fRPM);

                        if (oFanSpeedData.RPM < 500f)    //RPM 500 is fixed
                        {
                            oFanSpeedData.RPM = 0;
                        }

                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", i, iPwm, oFanSpeedData.PwmPercetage, oFanSpeedData.RPM);
                        oFanSpeedDatas[i].Add(oFanSpeedData);
                    }

                    // After the pass with iPwm = 100, iStep becomes -10 and the loop breaks before
                    // iPwm is incremented. A completed sweep therefore leaves iPwm at 100 with 11
                    // samples per fan.
                    iStep -= 10;
                    if (iStep < 0) break;
                }

                #endregion

                #region Adjust

                // Only fan 0 is reshaped, and only when its control mode reads Auto. bExtreme is
                // set when its last sample (0% duty) reads 0 RPM, and in that case the curve is
                // left as it is.
                bool bExtreme = false;
                float pre_RPM = 0;
                int lowIndex = 0;
                FanSpeedControlModes currentMode = FanSpeedControlModes.Auto;
                m_fanControlManager.GetFanSpeedControlMode( 0 , out currentMode);
                if ((currentMode == FanSpeedControlModes.Auto) && (oFanSpeedDatas!=null) && (oFanSpeedDatas.Count() > 0))
                {
                    if (oFanSpeedDatas[0].Count > 0)
                    {
                        lowIndex = oFanSpeedDatas[0].Count - 1;
                        if ((oFanSpeedDatas[0][lowIndex].PwmPercetage == 0) && (oFanSpeedDatas[0][lowIndex].RPM == 0))
                        {
                            bExtreme = true;
                        }
                    }
                    if (!bExtreme)
                    {
                        // Walking from 100% downward, each 0 RPM sample takes the last non-zero
                        // RPM above it; for example, 30%: 700 followed by 20%: 0 becomes 20%: 700.
                        // A 0 RPM reading at 100% ends the walk at once.
                        for (int i = 0; i < oFanSpeedDatas[0].Count; i++)
                        {
                            FanSpeedData oFanSpeedData = oFanSpeedDatas[0][i];
                            if (null == oFanSpeedData)
                            {
                                continue;
                            }
                            if ((oFanSpeedData.PwmPercetage == 100) && (oFanSpeedData.RPM == 0))
                            {
                                break;
                            }

                            if (oFanSpeedData.RPM > 0)
                            {
                                pre_RPM = oFanSpeedData.RPM;
                            }
                            else
                            {
                                oFanSpeedData.RPM = pre_RPM;
                            }
                        }
                    }
                }
                #endregion

                #region Save Result
                // Skipped after a cancel, because CancellationPending stays set. Otherwise every
                // fan holds all 11 samples, so index 0 is its 100% reading.
                if (!worker.CancellationPending)
                {
                    for (int i = 0; i < oFanSpeedDatas.Count(); i++)
                    {
                        // A fan that reads 0 RPM at full duty gets no curve: its stored
                        // calibration is deleted, and an Automatic profile is switched to Silent.
                        if (oFanSpeedDatas[i][0].RPM == 0)
                        {
                            SmartFanConfig newSmartFanConfig = new SmartFanConfig();
                            m_fanProfileManager.Read(i, ref newSmartFanConfig);
                            if (newSmartFanConfig.Mode == FanConfigMode.Automatic)
                            {
                                newSmartFanConfig.Mode = FanConfigMode.Silent;
                                m_fanProfileManager.Write(i, ref newSmartFanConfig);
                            }

                            m_fanCalibrateManager.Delete(i);
                        }
                        else
                        {
                            RearrangeTestResult(i, ref oFanSpeedDatas[i]);
                            m_fanCalibrateManager.Write(i, ref oFanSpeedDatas[i]);
                        }
                    }
                }
                #endregion
            }
            catch (Exception error)
            {
                DebugConsole.WriteLine(error, EventLogEntryType.Error);
                bError = true;
                // The exception is rethrown after logging, so BackgroundWorker passes it to
                // RunWorkerCompleted as Error; bError keeps the finally block from reapplying
                // profiles.
                throw;
            }
            finally
            {
                // Reapplies each fan's saved profile. Silent profiles load their smart-mode table
                // with extended temperature enabled; any other mode has its fixed-mode StartPWM
                // converted to a percentage and set as a fixed speed.
                if (!bError)
                {
                    for (int i = 0; i < fanControlCount; i++)
                    {
                        SmartFanConfig newSmartFanConfig = new SmartFanConfig();
                        m_fanProfileManager.Read(i, ref newSmartFanConfig);
                        if (newSmartFanConfig.Mode == FanConfigMode.Silent)
                        {
                            SmartGuardianFanConfigCollection newFanCollection = newSmartFanConfig.SmartModeConfig;
                            m_fanControlManager.UsingExtendedTemperature = true;
                            m_fanControlManager.SetProtectValue(i, true, ref newFanCollection);
                        }
                        else
                        { 
                            int iPercentage = 0;
                            m_fanControlManager.ConvertPwm2Percetage((int)newSmartFanConfig.FixedModeConfig.StartPWM, out iPercentage);
                            m_fanControlManager.SetFanSpeedFixedMode(i, (byte)iPercentage);
                        }
                    }
                }
                // Cleared on every exit, including the error path.
                m_fanControlManager.UsingExtendedTemperature = false;
            }

            // A cancelled sweep leaves iPwm below 100, so 100 is reported here; a completed sweep
            // has already reported it inside the loop.
            if (iPwm != 100)
            {
                worker.ReportProgress(100);
            }
        }

        //Only APIC model need to consider BIOS <OPT>Fan Control always FULL speed, CPU OPT must be always FULL speed
        private void PerformLongRunningOperationEx2(object sender, DoWorkEventArgs e)
        {
            // Handler wired to DoWork. It runs the same sweep with these differences: fans are
            // visited from the highest index down, and 0% is sent as 0. A fan matched by
            // RetrieveCPUOPTFanAlwaysFullSpeed4ClientRequest gets no calibration PWM. Calibration
            // PWM is reset after the sweep, and every curve goes through AdjustTestResult.
            BackgroundWorker worker = null;
            int fanControlCount = 0;
            int iPercentage = 0;
            int iStep = 100;
            float fRPM = 0;
            bool bError = false;
            bool[] bRPMZeros;
            FanSpeedDataCollection[] oFanSpeedDatas;
            int iWaitTime = VAL_WAIT_TIME;
            bool bCPUOPTFan4APICEnable = false;
            int currentProfileIndex = -1;

            worker = sender as BackgroundWorker;
            if (null == worker) return;
            InitObjects(null);
            if (!m_fanControlManager.IsSupported) return;
            if (m_fanControlManager.FanControlCount <= 0) return;

            fanControlCount = m_fanControlManager.FanControlCount;
            bRPMZeros = new bool[fanControlCount];
            oFanSpeedDatas = new FanSpeedDataCollection[fanControlCount];
            for (int i = 0; i < oFanSpeedDatas.Count(); i++)
            {
                oFanSpeedDatas[i] = new FanSpeedDataCollection();
                bRPMZeros[i] = false;
            }

            try
            {
                #region Basic DutyCycle Control
                // Yields whether the setting is on and the index of the profile titled "CPU OPT",
                // or -1 when the setting is off or no profile has that title.
                RetrieveCPUOPTFanAlwaysFullSpeed4ClientRequest(out bCPUOPTFan4APICEnable, out currentProfileIndex);

                iStep = 100;
                for (iPercentage = 0; iPercentage <= 100; iPercentage += 10)
                {
                    if (worker.CancellationPending) break;
                    for (int i = fanControlCount-1; i>=0; i--)
                    {
                        if (m_fanControlManager.IsRequireSoftwareMonitor(i) || ((i != 1) && (i != 2)))
                        {
                            // A fan is skipped only when the setting is on and its index equals
                            // the found profile index; an index of -1 leaves every fan driven.
                            if ( (!bCPUOPTFan4APICEnable) || (currentProfileIndex<0) || (currentProfileIndex!=i) )
                            { 
                                m_fanControlManager.SetCalibrationPwm(i, ((byte)iStep));
                            }
                        }
                    }

                    worker.ReportProgress(iPercentage);
                    Thread.Sleep(iWaitTime);
                    // Readings also go from the highest index down, but samples are stored per fan
                    // index, so each collection still runs from 100% to 0%.
                    for (int i = fanControlCount - 1; i >= 0; i--)
                    {
                        FanSpeedData oFanSpeedData = new FanSpeedData();
                        m_fanControlManager.GetFanSpeed(i, bRPMZeros[i], out fRPM);
                        if (iStep == 100) 
                        {
                            bRPMZeros[i] = (fRPM == 0) ;
                            m_fanControlManager.GetFanSpeed(i, bRPMZeros[i], out fRPM);
                        }
                        oFanSpeedData.PwmPercetage = iStep;
                        oFanSpeedData.RPM = (float)Math.Round(fRPM);

                        if (oFanSpeedData.RPM < 500f)    //RPM 500 is fixed
                        {
                            oFanSpeedData.RPM = 0;
                        }

                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", i, iPercentage, oFanSpeedData.PwmPercetage, oFanSpeedData.RPM);
                        oFanSpeedDatas[i].Add(oFanSpeedData);
                    }

                    iStep -= 10;
                    if (iStep < 0) break;
                }
                // Calibration PWM is released once the sweep ends or is cancelled, before the
                // curves are adjusted.
                m_fanControlManager.ResetCalibrationPwm();
                // Runs for every fan even after a cancel; empty collections come back unchanged.
                for (int i = 0; i < fanControlCount; i++)
                {
                    AdjustTestResult(i, ref oFanSpeedDatas[i]);
                }
                #endregion

                #region Save Result
                if (!worker.CancellationPending)
                {
                    for (int i = 0; i < oFanSpeedDatas.Count(); i++)
                    {
                        // A fan with no full-duty RPM has its stored curve deleted and an
                        // Automatic profile moved to Silent. All other curves are written as
                        // adjusted, without rearranging.
                        if (oFanSpeedDatas[i][0].RPM == 0)
                        {
                            SmartFanConfig newSmartFanConfig = new SmartFanConfig();
                            m_fanProfileManager.Read(i, ref newSmartFanConfig);
                            if (newSmartFanConfig.Mode == FanConfigMode.Automatic)
                            {
                                newSmartFanConfig.Mode = FanConfigMode.Silent;
                                m_fanProfileManager.Write(i, ref newSmartFanConfig);
                            }

                            m_fanCalibrateManager.Delete(i);
                        }
                        else
                        {
                            m_fanCalibrateManager.Write(i, ref oFanSpeedDatas[i]);
                        }
                    }
                }
                #endregion
            }
            catch (Exception error)
            {
                DebugConsole.WriteLine(error, EventLogEntryType.Error);
                bError = true;
                throw;
            }
            finally
            {
                // After an error, ResetCalibrationPwm may not have run yet, so it runs here.
                if (bError)
                {
                    m_fanControlManager.ResetCalibrationPwm();
                }
                {
                    // This block has no error check: profiles are reapplied on both normal and
                    // error exits, starting from the highest fan index.
                    for (int i = fanControlCount -1; i>=0; i--)
                    {
                        SmartFanConfig newSmartFanConfig = new SmartFanConfig();
                        m_fanProfileManager.Read(i, ref newSmartFanConfig);
                        if (newSmartFanConfig.Mode == FanConfigMode.Silent)
                        {
                            SmartGuardianFanConfigCollection newFanCollection = newSmartFanConfig.SmartModeConfig;
                            m_fanControlManager.UsingExtendedTemperature = true;
                            m_fanControlManager.SetProtectValue(i, true, ref newFanCollection);
                        }
                        else
                        {
                            int iFixedPercentage = 0;
                            m_fanControlManager.ConvertPwm2Percetage((int)newSmartFanConfig.FixedModeConfig.StartPWM, out iFixedPercentage);
                            m_fanControlManager.SetFanSpeedFixedMode(i, ((byte)iFixedPercentage));
                        }
                    }
                }
                m_fanControlManager.UsingExtendedTemperature = false;
            }

            // Progress 100 is sent here only when the sweep stopped before reaching it.
            if (iPercentage != 100)
            {
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Reports whether the client request enables the CPU OPT full-speed setting and, if it
        /// does, the first fan index whose profile title equals "CPU OPT", ignoring case under the
        /// invariant culture. Both outputs stay false and -1 when a manager is null or no fans
        /// exist. When the setting is on but no title matches, the flag is true while the index
        /// stays -1.
        /// </summary>
        private void RetrieveCPUOPTFanAlwaysFullSpeed4ClientRequest(out bool pCurrentEnable, out int pCurrentProfileIndex)
        {
            int fanControlCount = 0;
            AppClientRequest oAppClientRequest = null;
            pCurrentEnable = false;
            pCurrentProfileIndex = -1;
            if (null == m_fanProfileManager)
            {
                return;
            }
            if (null == m_fanControlManager)
            {
                return;
            }
            if (m_fanControlManager.FanControlCount <= 0)
            {
                return;
            }

            oAppClientRequest = new AppClientRequest();
            pCurrentEnable = oAppClientRequest.IsEnable4CPUOPTFanAlwaysFullSpeed();
            if (!pCurrentEnable)
            {
                return;
            }

            fanControlCount = m_fanControlManager.FanControlCount;
            for (int i = 0; i < fanControlCount; i++)
            {
                SmartFanConfig oSmartFanConfig = new SmartFanConfig();
                m_fanProfileManager.Read(i, ref oSmartFanConfig);
                if (string.Compare(oSmartFanConfig.Title, "CPU OPT", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    pCurrentProfileIndex = i;
                    return;
                }
            }
        }
    }
}
