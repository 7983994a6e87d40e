/*
 * Calibrates second-generation fan controllers on a BackgroundWorker thread. Every fan's PWM is
 * stepped from 100% down to 0% in 10% steps, the worker waits after each step, and then it samples
 * each tachometer. Each fan's speed curve is stored, or deleted when the fan reads zero at full
 * duty. The constructor picks one DoWork handler: the auto-fan-stop variant when the platform
 * reports support, the plain sweep otherwise. Each handler calls InitObjects first, which lazily
 * builds the shared fan control module and profile store, and then seeds profile files from the
 * controller's current state when none exist. Whether the sweep finishes, is cancelled or throws,
 * each fan's stored or snapshotted profile is then applied to the controller again, and the
 * auto-fan-stop variants reset that feature before the sweep and set it up again afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Threading;
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.Preferences;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;

namespace ThermalConsole.MetroDialog.BackgroundWork
{
    /// <summary>
    /// Uses inherited members for the calibration data manager (m_fanCalibrateManager, sized by
    /// InitFanCalibrateDataManager), the per-fan result pass (AdjustTestResult), tachometer typing
    /// (WriteFanTachometerType), the tachometer title store (m_fanTachometerTitleManager) and the
    /// VAL_WAIT_TIME default. The work handlers touch the calibration manager only after
    /// InitObjects has run and the fan count has been checked.
    /// </summary>
    internal class FanCalibrate2ndGenerationBackgroundWorker
        : FanCalibrateBackgroundWorkerBase
    {
        /// <summary>
        /// Fan control module that every handler drives: it sets and resets calibration PWM,
        /// reports tachometer readings and applies profile configs. InitObjects creates it on first
        /// use and later calls keep the same instance.
        /// </summary>
        private SmartGuardianFanControlModule m_fanControlManager = null;
        /// <summary>
        /// Per-fan multi-curve profile store, created by InitObjects with the fan count at that
        /// time. It stays null when the module is unsupported or reports zero fans, which is why
        /// CreateCustomProfilesFromSIO checks it for null.
        /// </summary>
        private SmartFanMultiCurveConfigProfileManagement m_fanConfigProfileManager = null;
        /// <summary>
        /// Auto-fan-stop manager, created lazily by InitAutoFanStopManagementObject. The
        /// constructor already creates it through CheckSupported4AutoFanStopMode, so it exists
        /// before any DoWork handler runs.
        /// </summary>
        private ControlAutoFanStop2ndGenerationManagement m_autoFanStopManager = null;
        /// <summary>
        /// High-amperage fan header manager, created on the first per-fan check in
        /// CheckEnableProtection4HighAmperageFanHeader, which runs while auto fan stop is being set
        /// up after a sweep.
        /// </summary>
        private ControlHighAmperageFanHeader2ndGenerationManagement m_highAmperageFanHeaderManager = null;

        /// <summary>
        /// The handler is chosen once, at construction, so a platform's auto-fan-stop support is
        /// sampled a single time for the life of the worker.
        /// </summary>
        public FanCalibrate2ndGenerationBackgroundWorker()
            : base()
        {
            // Support is checked through the auto-fan-stop manager, and checking creates that
            // manager as a side effect. Supported platforms get the handler that snapshots
            // profiles, skips Level5 fans and restores auto fan stop; others get the plain sweep.
            if (CheckSupported4AutoFanStopMode())
            {
                this.DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx4);
            } // if
            else
            {
                this.DoWork += new DoWorkEventHandler(PerformLongRunningOperationEx2);
            } // else

            // Marks this worker for the base class as the second-generation implementation.
            this.SmartFanControlGeneration = FanControlGenerations.SecondGeneration;
        } // FanCalibrate2ndGenerationBackgroundWorker()

        /// <summary>
        /// Plain calibration sweep with no auto-fan-stop handling. After the sweep it writes or
        /// deletes calibration data per fan, and in the finally block it applies each fan's stored
        /// profile mode again, read fresh from the profile store.
        /// </summary>
        private void PerformLongRunningOperationEx2(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int fanCount = 0;
            int progressPercentage = 0;
            int currentPwmPercentage = 100;
            float currentRPM = 0.0f;
            bool exception = false;

            // ReadWaitingTime fills these three values. In the loop the first is compared with the
            // progress percentage as a threshold, the second is a sleep time in milliseconds for
            // steps at or below that threshold, and the third is the sleep time for later steps.
            int iFixedLowerBoundTemperature = default(int);
            int iFixedUpperBoundTemperature = default(int);
            int iDefaultWaitingTime = default(int);
            // The VAL_WAIT_TIME start value is always overwritten before the first Thread.Sleep,
            // because the wait is chosen on every step.
            int iTempWaitingTime = VAL_WAIT_TIME;

            // Without a BackgroundWorker sender there is nothing to report progress to or check
            // for cancellation, so the handler returns without touching any fan.
            worker = sender as BackgroundWorker;
            if (worker == null)
            {
                return;
            } // if

            // Must run before any other step: it creates the control module and, when fans exist,
            // the calibration and profile managers that the rest of this method dereferences.
            InitObjects(null);

            if (!m_fanControlManager.IsSupported)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx2] not supported 2nd smart fan control.");
                return;
            } // if

            fanCount = m_fanControlManager.FanControlCount;
            // No fans means no calibration. The method returns before the try block, so no PWM is
            // changed and nothing is restored or reported.
            if (m_fanControlManager.FanControlCount <= 0)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx2] no fan controller.");
                return;
            } // if

            fanCount = (int)m_fanControlManager.FanControlCount;
            bool[] fanCalibrateResultFlags = new bool[fanCount];
            // One sample collection per fan, indexed by fan control index, so sample j of fan i
            // was taken at PWM 100 - 10*j.
            FanSpeedDataCollection[] fanSpeedDatas = new FanSpeedDataCollection[fanCount];
            for (int fanControlIndex = 0; fanControlIndex < fanSpeedDatas.Count(); ++fanControlIndex)
            {
                fanSpeedDatas[fanControlIndex] = new FanSpeedDataCollection();
                fanCalibrateResultFlags[fanControlIndex] = false;
            } // for

            try
            {
                Debug.WriteLine("CreateCustomProfilesFromSIO()");
                // Seeds profile files from the controller when none exist yet. This must come
                // before the post-sweep code, which reads and may rewrite those profiles. Its
                // result is ignored.
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences preferences = new FanSpeedCalibrationPreferences();
                preferences.ReadWaitingTime(out iFixedLowerBoundTemperature, out iFixedUpperBoundTemperature, out iDefaultWaitingTime);

                // Eleven steps pair progress with PWM so that the two always sum to 100: progress
                // 0 uses PWM 100, progress 10 uses PWM 90, and progress 100 uses PWM 0. After the
                // 0% step the PWM drops to -10 and the inner break leaves the loop before the
                // increment, so a full sweep ends with progressPercentage at 100.
                for (currentPwmPercentage = 100, progressPercentage = 0; progressPercentage <= 100; progressPercentage += 10)
                {
                    Debug.WriteLine("---------[Loop]---------");
                    // Cancellation is seen only at the top of a step, so a cancel during the sleep
                    // still lets that step finish sampling.
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        // The 0% step sends 1 to the controller, while the sample below still
                        // records the PWM as 0.
                        if (currentPwmPercentage == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(fanControlIndex, 1);
                        } // if
                        else
                        {
                            // The PWM here is always a multiple of 10 from 100 down to 10, so the
                            // byte cast never truncates.
                            m_fanControlManager.SetCalibrationPwm(fanControlIndex, (byte)currentPwmPercentage);
                        } // else
                    } // for

                    // Progress is reported after the new PWM is set and before the settle wait, so
                    // the UI shows the step that is in progress.
                    worker.ReportProgress(progressPercentage);

                    // The progressPercentage >= 0 test is always true here. For example, with a
                    // threshold of 20, the steps at progress 0, 10 and 20 (PWM 100, 90, 80) sleep
                    // for the second preference value, and every later step sleeps for the third.
                    if (progressPercentage >= 0 && progressPercentage <= iFixedLowerBoundTemperature)
                    {
                        iTempWaitingTime = iFixedUpperBoundTemperature;
                    } // if
                    else
                    {
                        iTempWaitingTime = iDefaultWaitingTime;
                    } // else

                    // Blocks the worker thread, not the UI thread, while the fans settle at the
                    // new duty before their tachometers are read.
                    Thread.Sleep(iTempWaitingTime);

                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        FanSpeedData tempFanSpeedData = new FanSpeedData();

                        // A missing reading comes back as 0 RPM, which for the first step sends
                        // the fan down the delete branch after the sweep.
                        RetrieveFanSpeed(fanControlIndex, out currentRPM);

                        tempFanSpeedData.PwmPercetage = currentPwmPercentage;
                        // The float is widened to double for Math.Round, which uses banker's
                        // rounding: 1234.6 becomes 1235 and 1234.5 becomes 1234.
                        tempFanSpeedData.RPM = (float)Math.Round(currentRPM);
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", fanControlIndex, progressPercentage, tempFanSpeedData.PwmPercetage, tempFanSpeedData.RPM);

                        // Samples are appended in step order, so entry 0 of each collection is the
                        // 100% PWM reading.
                        fanSpeedDatas[fanControlIndex].Add(tempFanSpeedData);
                    } // for

                    // The step down happens after sampling. Going below zero ends the loop,
                    // because 0% is the last level the sweep drives.
                    currentPwmPercentage -= 10;
                    if (currentPwmPercentage < 0)
                    {
                        break;
                    } // if
                } // for

                // Releases the calibration PWM override on every path out of the loop: a full
                // sweep, a cancellation or an early break. The exception path repeats this in
                // finally.
                m_fanControlManager.ResetCalibrationPwm();

                {
                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        // Each fan's collection is passed by ref to the inherited result pass.
                        // This runs even after a cancellation, although the results are then
                        // discarded below.
                        AdjustTestResult(fanControlIndex, ref fanSpeedDatas[fanControlIndex]);
                    } // for
                }

                // On cancellation nothing is written or deleted. The collected samples are
                // dropped, and existing calibration data and profiles stay as they were.
                if (!worker.CancellationPending)
                {
                    for (int fanControlIndex = 0; fanControlIndex < fanSpeedDatas.Count(); ++fanControlIndex)
                    {
                        CoolingDeviceTypes coolingDeviceType = CoolingDeviceTypes.Unknown;

                        // Entry 0 is the 100% PWM sample. A zero there means no tachometer reading
                        // even at full duty, so the fan gets no calibration curve.
                        if (fanSpeedDatas[fanControlIndex][0].RPM == 0)
                        {
                            SmartFanMultiCurveConfig config = new SmartFanMultiCurveConfig();
                            m_fanConfigProfileManager.Read(fanControlIndex, ref config);

                            // A stored RPM-fixed mode is rewritten as smart mode, in step with the
                            // deletion of the fan's calibration data just below.
                            if (config.Mode == FanConfigMode.RpmFixedMode)
                            {
                                config.Mode = FanConfigMode.SmartMode;
                                m_fanConfigProfileManager.Write(fanControlIndex, config);
                            } // if

                            m_fanCalibrateManager.Delete(fanControlIndex);
                            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx2] delete fan{0} calibration data", fanControlIndex + 1);
                            // The tachometer type is still written from the samples for a fan with
                            // no reading. Its output is not used on this branch.
                            WriteFanTachometerType(fanControlIndex, fanSpeedDatas[fanControlIndex], out coolingDeviceType);
                        } // if
                        else
                        {
                            // The samples, after the per-fan result pass, become this fan's stored
                            // calibration curve.
                            m_fanCalibrateManager.Write(fanControlIndex, ref fanSpeedDatas[fanControlIndex]);
                            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx2] write fan{0} calibration data", fanControlIndex + 1);
                            WriteFanTachometerType(fanControlIndex, fanSpeedDatas[fanControlIndex], out coolingDeviceType);
                            // A tachometer typed as a flow indicator gets its profile rebuilt from
                            // the built-in templates, keeping its title and input settings.
                            if (coolingDeviceType == CoolingDeviceTypes.Flow_Indicator)
                            {
                                CreateSmartFanProfile4FlowIndicator(fanControlIndex);
                            } // if
                        } // else
                    } // for
                } // if
            } // try
            catch (Exception ex)
            {
                // The exception is logged, the flag is set so finally also resets the calibration
                // PWM, and it is rethrown. BackgroundWorker then hands it to RunWorkerCompleted as
                // the Error, and the final progress report below is skipped.
                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                exception = true;
                throw;
            } // catch
            finally
            {
                // The fans' control is set again whether or not the work threw. After an
                // exception, the calibration levels are released first and the error is rethrown.
                if (exception)
                {
                    m_fanControlManager.ResetCalibrationPwm();
                } // if

                {
                    // The profiles are read fresh from the store, so any smart-mode rewrite made
                    // for a zero-RPM fan above takes effect here.
                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        SmartFanMultiCurveConfig currentFanConfig = new SmartFanMultiCurveConfig();
                        m_fanConfigProfileManager.Read(fanControlIndex, ref currentFanConfig);

                        // Only smart mode and RPM-fixed mode are applied. A fan stored in any
                        // other mode gets no Set call, so it keeps whatever control the reset left
                        // it with.
                        switch (currentFanConfig.Mode)
                        {
                            case FanConfigMode.SmartMode:
                                SmartFanControlConfig smartModeConfig = currentFanConfig.SmartModeConfig;
                                m_fanControlManager.Set(fanControlIndex, true, smartModeConfig);
                                break;
                            case FanConfigMode.RpmFixedMode:
                                SpecialTemperatureFixedModeConfig fixedModeConfig = currentFanConfig.FixedModeConfig;
                                m_fanControlManager.Set(fanControlIndex, fixedModeConfig);
                                break;
                        } // switch
                    } // for
                } // if
            } // finally

            // After a full sweep progressPercentage is already 100 and was reported in the loop.
            // This extra report fires only when cancellation broke the loop early, for example at
            // 30.
            if (progressPercentage != 100)
            {
                worker.ReportProgress(100);
            } // if
        } // PerformLongRunningOperation(object sender, DoWorkEventArgs e)

        /// <summary>
        /// The same sweep as the plain handler, with auto fan stop reset to its default before the
        /// sweep. In finally it applies each fan's profile as read from the store after the sweep
        /// (smart mode, otherwise the fixed config) and passes those profiles to auto-fan-stop
        /// setup.
        /// </summary>
        private void PerformLongRunningOperationEx3(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int fanCount = 0;
            int progressPercentage = 0;
            int currentPwmPercentage = 100;
            float currentRPM = 0.0f;
            int iFixedLowerBoundTemperature = default(int);
            int iFixedUpperBoundTemperature = default(int);
            int iDefaultWaitingTime = default(int);
            int iTempWaitingTime = VAL_WAIT_TIME;

            worker = sender as BackgroundWorker;
            if (worker == null)
            {
                Debug.WriteLine("PerformLongRunningOperation() return due to sender type incorrect!");
                return;
            } // if

            // Must run before any other step so that the control module and profile managers
            // exist.
            InitObjects(null);

            if (!m_fanControlManager.IsSupported)
            {
                Debug.WriteLine("PerformLongRunningOperation() return due to ThermalConsole is not supported 2nd generation ACPI fan control!");
                return;
            } // if

            fanCount = m_fanControlManager.FanControlCount;
            // No fans means the method returns before the try block, so auto fan stop is neither
            // reset nor set up.
            if (m_fanControlManager.FanControlCount <= 0)
            {
                Debug.WriteLine("PerformLongRunningOperation() return due to ACPI SW device is absent!");
                return;
            } // if

            fanCount = (int)m_fanControlManager.FanControlCount;
            bool[] fanCalibrateResultFlags = new bool[fanCount];
            FanSpeedDataCollection[] fanSpeedDatas = new FanSpeedDataCollection[fanCount];
            for (int fanControlIndex = 0; fanControlIndex < fanSpeedDatas.Count(); ++fanControlIndex)
            {
                fanSpeedDatas[fanControlIndex] = new FanSpeedDataCollection();
                fanCalibrateResultFlags[fanControlIndex] = false;
            } // for

            try
            {
                // Profiles are seeded before auto fan stop is touched, so the setup in finally
                // always has a profile to read for each fan.
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences preferences = new FanSpeedCalibrationPreferences();
                preferences.ReadWaitingTime(out iFixedLowerBoundTemperature, out iFixedUpperBoundTemperature, out iDefaultWaitingTime);

                // Makes sure the auto-fan-stop manager exists; the reset below calls this again.
                InitAutoFanStopManagementObject(null);
                // Puts auto fan stop back to its default before the PWM sweep. On success the
                // reset waits 2000 ms, and its result is ignored here.
                ResetDefaultAutoFanStopMode();

                // The same eleven-step pairing as the plain sweep: progress plus PWM is always
                // 100, and a full sweep ends at progress 100.
                for (currentPwmPercentage = 100, progressPercentage = 0; progressPercentage <= 100; progressPercentage += 10)
                {
                    Debug.WriteLine("---------[Loop]---------");
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        if (currentPwmPercentage == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(fanControlIndex, 1);
                        } // if
                        else
                        {
                            m_fanControlManager.SetCalibrationPwm(fanControlIndex, (byte)currentPwmPercentage);
                        } // else
                    } // for

                    worker.ReportProgress(progressPercentage);

                    // The same threshold rule as the plain sweep: steps whose progress is at or
                    // below the first preference value sleep for the second value, and later steps
                    // for the third.
                    if (progressPercentage >= 0 && progressPercentage <= iFixedLowerBoundTemperature)
                    {
                        iTempWaitingTime = iFixedUpperBoundTemperature;
                    } // if
                    else
                    {
                        iTempWaitingTime = iDefaultWaitingTime;
                    } // else

                    // Blocks the worker thread so the fans settle before the tachometers are
                    // sampled.
                    Thread.Sleep(iTempWaitingTime);

                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        FanSpeedData tempFanSpeedData = new FanSpeedData();

                        RetrieveFanSpeed(fanControlIndex, out currentRPM);

                        tempFanSpeedData.PwmPercetage = currentPwmPercentage;
                        tempFanSpeedData.RPM = (float)Math.Round(currentRPM);
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", fanControlIndex, progressPercentage, tempFanSpeedData.PwmPercetage, tempFanSpeedData.RPM);

                        fanSpeedDatas[fanControlIndex].Add(tempFanSpeedData);
                    } // for

                    currentPwmPercentage -= 10;
                    if (currentPwmPercentage < 0)
                    {
                        break;
                    } // if
                } // for

                // Drops the calibration PWM override after the loop. Unlike the plain sweep, an
                // exception reaching finally does not call this again.
                m_fanControlManager.ResetCalibrationPwm();

                {
                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        AdjustTestResult(fanControlIndex, ref fanSpeedDatas[fanControlIndex]);
                    } // for
                }

                if (!worker.CancellationPending)
                {
                    for (int fanControlIndex = 0; fanControlIndex < fanSpeedDatas.Count(); ++fanControlIndex)
                    {
                        CoolingDeviceTypes coolingDeviceType = CoolingDeviceTypes.Unknown;

                        // A zero at the 100% PWM sample deletes the fan's calibration data and
                        // moves an RPM-fixed profile to smart mode.
                        if (fanSpeedDatas[fanControlIndex][0].RPM == 0)
                        {
                            SmartFanMultiCurveConfig config = new SmartFanMultiCurveConfig();
                            m_fanConfigProfileManager.Read(fanControlIndex, ref config);

                            if (config.Mode == FanConfigMode.RpmFixedMode)
                            {
                                config.Mode = FanConfigMode.SmartMode;
                                m_fanConfigProfileManager.Write(fanControlIndex, config);
                            } // if

                            m_fanCalibrateManager.Delete(fanControlIndex);
                            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx3] delete fan{0} calibration data", fanControlIndex + 1);
                            WriteFanTachometerType(fanControlIndex, fanSpeedDatas[fanControlIndex], out coolingDeviceType);
                        } // if
                        else
                        {
                            m_fanCalibrateManager.Write(fanControlIndex, ref fanSpeedDatas[fanControlIndex]);
                            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx3] write fan{0} calibration data", fanControlIndex + 1);
                            WriteFanTachometerType(fanControlIndex, fanSpeedDatas[fanControlIndex], out coolingDeviceType);
                            if (coolingDeviceType == CoolingDeviceTypes.Flow_Indicator)
                            {
                                CreateSmartFanProfile4FlowIndicator(fanControlIndex);
                            } // if
                        } // else
                    } // for
                } // if
            } // try
            catch (Exception ex)
            {
                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                // The exception goes to both the diagnostic console and the debug output, then is
                // rethrown for RunWorkerCompleted.
                Debug.WriteLine(ex);
                throw;
            } // catch
            finally
            {
                // Profiles are read after the sweep, so they include any mode rewrite made for
                // zero-RPM fans, and the same list then drives auto-fan-stop setup.
                List<SmartFanMultiCurveConfig> currentSmartFanMultiCurveConfig4BIOS = null;

                // get last smart fan config for each fan controllers
                currentSmartFanMultiCurveConfig4BIOS = new List<SmartFanMultiCurveConfig>();
                for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                {
                    SmartFanMultiCurveConfig smartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                    m_fanConfigProfileManager.Read(fanControlIndex, ref smartFanMultiCurveConfig);
                    Debug.WriteLine("Read[{0}]: {1}", fanControlIndex, (int)smartFanMultiCurveConfig.Mode);
                    if (smartFanMultiCurveConfig.Mode == FanConfigMode.SmartMode)
                    {
                        SmartFanControlConfig smartModeConfig = smartFanMultiCurveConfig.SmartModeConfig;
                        m_fanControlManager.Set(fanControlIndex, true, smartModeConfig);
                    } // if
                    else
                    {
                        SpecialTemperatureFixedModeConfig fixedModeConfig = smartFanMultiCurveConfig.FixedModeConfig;
                        m_fanControlManager.Set(fanControlIndex, fixedModeConfig);
                    } // else

                    currentSmartFanMultiCurveConfig4BIOS.Add(smartFanMultiCurveConfig);
                } // for

                // Auto fan stop is set up from the profiles just applied, with one entry per fan,
                // so the list is never empty here.
                SetupAutoFanStopMode(currentSmartFanMultiCurveConfig4BIOS);
            } // finally

            if (progressPercentage != 100)
            {
                worker.ReportProgress(100);
            } // if
        } // PerformLongRunningOperationEx3(object sender, DoWorkEventArgs e)

        /// <summary>
        /// The handler used when auto fan stop is supported. It snapshots every fan's profile
        /// before the sweep, leaves Level5 fans out of the PWM override, and gives the first step a
        /// longer wait. Afterwards it applies the snapshot and sets up auto fan stop from it, so
        /// the restore reflects the modes as they were before calibration.
        /// </summary>
        private void PerformLongRunningOperationEx4(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = null;
            int fanCount = 0;
            int progressPercentage = 0;
            int currentPwmPercentage = 100;
            float currentRPM = 0.0f;
            int iFixedLowerBoundTemperature = default(int);
            int iFixedUpperBoundTemperature = default(int);
            int iDefaultWaitingTime = default(int);
            int iTempWaitingTime = VAL_WAIT_TIME;
            // Stays null until the snapshot is taken. The finally block uses that to tell whether
            // it must read the profiles itself.
            List<SmartFanMultiCurveConfig> prevSmartFanMultiCurveConfigs = null;

            worker = sender as BackgroundWorker;
            if (worker == null)
            {
                Debug.WriteLine("PerformLongRunningOperation() return due to sender type incorrect!");
                return;
            } // if

            InitObjects(null);

            if (!m_fanControlManager.IsSupported)
            {
                Debug.WriteLine("PerformLongRunningOperation() return due to ThermalConsole is not supported 2nd generation ACPI fan control!");
                return;
            } // if

            fanCount = m_fanControlManager.FanControlCount;
            if (m_fanControlManager.FanControlCount <= 0)
            {
                Debug.WriteLine("PerformLongRunningOperation() return due to ACPI SW device is absent!");
                return;
            } // if

            fanCount = (int)m_fanControlManager.FanControlCount;
            bool[] fanCalibrateResultFlags = new bool[fanCount];
            FanSpeedDataCollection[] fanSpeedDatas = new FanSpeedDataCollection[fanCount];
            for (int fanControlIndex = 0; fanControlIndex < fanSpeedDatas.Count(); ++fanControlIndex)
            {
                fanSpeedDatas[fanControlIndex] = new FanSpeedDataCollection();
                fanCalibrateResultFlags[fanControlIndex] = false;
            } // for

            try
            {
                CreateCustomProfilesFromSIO();

                FanSpeedCalibrationPreferences preferences = new FanSpeedCalibrationPreferences();
                preferences.ReadWaitingTime(out iFixedLowerBoundTemperature, out iFixedUpperBoundTemperature, out iDefaultWaitingTime);

                // Ensures the auto-fan-stop manager exists before resetting it; the reset also
                // ensures this.
                InitAutoFanStopManagementObject(null);
                // Auto fan stop is returned to its default before the sweep. A successful reset
                // adds a 2000 ms pause before the snapshot and sweep.
                ResetDefaultAutoFanStopMode();

                // The snapshot is taken after the profile seeding, so fans that had no profile
                // file are included, with one entry per fan in index order.
                prevSmartFanMultiCurveConfigs = new List<SmartFanMultiCurveConfig>();
                for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                {
                    SmartFanMultiCurveConfig smartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                    m_fanConfigProfileManager.Read(fanControlIndex, ref smartFanMultiCurveConfig);
                    prevSmartFanMultiCurveConfigs.Add(smartFanMultiCurveConfig);
                } // for

                // The same eleven-step pairing: progress 0 with PWM 100 through progress 100 with
                // PWM 0. A full sweep ends with progress at 100.
                for (currentPwmPercentage = 100, progressPercentage = 0; progressPercentage <= 100; progressPercentage += 10)
                {
                    Debug.WriteLine("---------[Loop]---------");
                    if (worker.CancellationPending)
                    {
                        break;
                    }

                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        // A fan whose snapshot mode is Level5 never receives calibration PWM, but
                        // it is still sampled and its curve is stored like any other.
                        if (prevSmartFanMultiCurveConfigs[fanControlIndex].Mode == FanConfigMode.Level5)
                        {
                            continue;
                        } // if

                        if (currentPwmPercentage == 0)
                        {
                            m_fanControlManager.SetCalibrationPwm(fanControlIndex, 1);
                        } // if
                        else
                        {
                            m_fanControlManager.SetCalibrationPwm(fanControlIndex, (byte)currentPwmPercentage);
                        } // else
                    } // for

                    worker.ReportProgress(progressPercentage);

                    // The first step waits the second preference value plus 3000 ms. For example,
                    // with a value of 5000 it sleeps 8000 ms. Later steps follow the threshold
                    // rule of the other handlers.
                    if (progressPercentage == 0)
                    {
                        iTempWaitingTime = iFixedUpperBoundTemperature + 3000;
                    } // if
                    else if (progressPercentage >= 0 && progressPercentage <= iFixedLowerBoundTemperature)
                    {
                        iTempWaitingTime = iFixedUpperBoundTemperature;
                    } // if
                    else
                    {
                        iTempWaitingTime = iDefaultWaitingTime;
                    } // else

                    // Blocks the worker thread while the fans settle at the new duty.
                    Thread.Sleep(iTempWaitingTime);

                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        FanSpeedData tempFanSpeedData = new FanSpeedData();

                        RetrieveFanSpeed(fanControlIndex, out currentRPM);

                        tempFanSpeedData.PwmPercetage = currentPwmPercentage;
                        tempFanSpeedData.RPM = (float)Math.Round(currentRPM);
                        Console.WriteLine("[Fan#{0} {1}] {2} = {3}", fanControlIndex, progressPercentage, tempFanSpeedData.PwmPercetage, tempFanSpeedData.RPM);

                        fanSpeedDatas[fanControlIndex].Add(tempFanSpeedData);
                    } // for

                    currentPwmPercentage -= 10;
                    if (currentPwmPercentage < 0)
                    {
                        break;
                    } // if
                } // for

                // Ends the calibration PWM override once the loop exits. Fans skipped as Level5
                // were never overridden.
                m_fanControlManager.ResetCalibrationPwm();

                {
                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        AdjustTestResult(fanControlIndex, ref fanSpeedDatas[fanControlIndex]);
                    } // for
                }

                if (!worker.CancellationPending)
                {
                    for (int fanControlIndex = 0; fanControlIndex < fanSpeedDatas.Count(); ++fanControlIndex)
                    {
                        CoolingDeviceTypes coolingDeviceType = CoolingDeviceTypes.Unknown;

                        // A zero 100% PWM sample deletes the calibration data. The profile rewrite
                        // made here is not in the snapshot used by finally.
                        if (fanSpeedDatas[fanControlIndex][0].RPM == 0)
                        {
                            SmartFanMultiCurveConfig config = new SmartFanMultiCurveConfig();
                            m_fanConfigProfileManager.Read(fanControlIndex, ref config);

                            if (config.Mode == FanConfigMode.RpmFixedMode)
                            {
                                config.Mode = FanConfigMode.SmartMode;
                                m_fanConfigProfileManager.Write(fanControlIndex, config);
                            } // if

                            m_fanCalibrateManager.Delete(fanControlIndex);
                            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx4] delete fan{0} calibration data", fanControlIndex + 1);
                            WriteFanTachometerType(fanControlIndex, fanSpeedDatas[fanControlIndex], out coolingDeviceType);
                        } // if
                        else
                        {
                            m_fanCalibrateManager.Write(fanControlIndex, ref fanSpeedDatas[fanControlIndex]);
                            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.PerformLongRunningOperationEx4] write fan{0} calibration data", fanControlIndex + 1);
                            WriteFanTachometerType(fanControlIndex, fanSpeedDatas[fanControlIndex], out coolingDeviceType);
                            if (coolingDeviceType == CoolingDeviceTypes.Flow_Indicator)
                            {
                                CreateSmartFanProfile4FlowIndicator(fanControlIndex);
                            } // if
                        } // else
                    } // for
                } // if
            } // try
            catch (Exception ex)
            {
                // Logged twice and rethrown. The finally block still applies the profiles and sets
                // up auto fan stop before the exception leaves.
                Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                Debug.WriteLine(ex);
                throw;
            } // catch
            finally
            {
                // When prevSmartFanMultiCurveConfigs was not filled in the try block, the stored
                // profiles are read here. Smart and Silent modes are restored through the smart-mode config and
                // fixed-speed mode through the fixed config. Any other saved mode, such as Level5,
                // is left as it is.
                if (prevSmartFanMultiCurveConfigs == null)
                {
                    prevSmartFanMultiCurveConfigs = new List<SmartFanMultiCurveConfig>();
                    for (int fanControlIndex = 0; fanControlIndex < fanCount; ++fanControlIndex)
                    {
                        SmartFanMultiCurveConfig smartFanMultiCurveConfig = new SmartFanMultiCurveConfig();
                        m_fanConfigProfileManager.Read(fanControlIndex, ref smartFanMultiCurveConfig);
                        prevSmartFanMultiCurveConfigs.Add(smartFanMultiCurveConfig);
                    } // for
                } // if

                // Iterates over the snapshot's own count, which equals fanCount whichever way the
                // list was filled.
                for (int fanControlIndex = 0; fanControlIndex < prevSmartFanMultiCurveConfigs.Count; ++fanControlIndex)
                {
                    if (prevSmartFanMultiCurveConfigs[fanControlIndex].Mode == FanConfigMode.SmartMode ||
                        prevSmartFanMultiCurveConfigs[fanControlIndex].Mode == FanConfigMode.Silent)
                    {
                        m_fanControlManager.Set(fanControlIndex, true, prevSmartFanMultiCurveConfigs[fanControlIndex].SmartModeConfig);
                    } // if
                    else if(prevSmartFanMultiCurveConfigs[fanControlIndex].Mode == FanConfigMode.RpmFixedMode)
                    {
                        m_fanControlManager.Set(fanControlIndex, prevSmartFanMultiCurveConfigs[fanControlIndex].FixedModeConfig);
                    }
                } // for

                // Auto fan stop is rebuilt from the same snapshot that was just applied, so each
                // fan's stop setting follows its mode from before calibration.
                SetupAutoFanStopMode(prevSmartFanMultiCurveConfigs);
            } // finally

            // Fires only when cancellation broke the loop before progress reached 100. A full
            // sweep already reported 100 inside the loop.
            if (progressPercentage != 100)
            {
                worker.ReportProgress(100);
            } // if
        } // PerformLongRunningOperationEx4(object sender, DoWorkEventArgs e)

        /// <summary>
        /// Rebuilds one fan's profile from the modulator's Level3 smart profile and its RPM-fixed
        /// profile. The fan's stored software operation mode, title, control mode and temperature
        /// input are kept. Any exception gives false, and the caller ignores the result.
        /// </summary>
        private bool CreateSmartFanProfile4FlowIndicator(int fanControlIndex)
        {
            bool bRet = false;
            SmartFanControlConfig silentModeConfig = null;
            SmartFanControlConfig fixedModeConfig = null;

            try
            {
                SmartFanMultiCurveConfigProfileModulator adapter = new SmartFanMultiCurveConfigProfileModulator();
                // The Level3 template is what the Create call below receives in the silent-mode
                // position.
                adapter.GetProfile(SmartFanLevels.Level3, false, out silentModeConfig);
                adapter.GetRPMFixedModeProfile(out fixedModeConfig);

                SmartFanMultiCurveConfig prevConfig = new SmartFanMultiCurveConfig();
                // The existing profile is read only to carry its identifying settings into the new
                // one.
                m_fanConfigProfileManager.Read(fanControlIndex, ref prevConfig);

                m_fanConfigProfileManager.Create(fanControlIndex, prevConfig.SoftwareOperationMode, prevConfig.Title, prevConfig.ControlMode, prevConfig.TemperatureInputSelection, silentModeConfig, fixedModeConfig);
                bRet = true;
            } // try
            catch
            {
                bRet = false;
            } // catch

            return bRet;
        } // CreateSmartFanProfile4FlowIndicator(int fanControlIndex)

        /// <summary>
        /// Lazily creates the shared managers. The argument is used only when no control module
        /// exists yet, and the first module found is kept for all later calls. It stops early,
        /// leaving the calibration, profile and title managers unset, when the module is
        /// unsupported or reports zero fans.
        /// </summary>
        private void InitObjects(SmartGuardianFanControlModule oFanControler)
        {
#region fan controller

            int fanControlCount = 0;

            // An existing module is never replaced, so a module passed on a later call is ignored.
            if (m_fanControlManager == null)
            {
                if (oFanControler == null)
                {
                    m_fanControlManager = new SmartGuardianFanControlModule();
                } // if
                else
                {
                    m_fanControlManager = oFanControler;
                } // else
            } // if

            if (!m_fanControlManager.IsSupported)
            {
                return;
            } // if

            fanControlCount = m_fanControlManager.FanControlCount;
            if (fanControlCount == 0)
            {
                return;
            } // if

#endregion

            // Sizes the inherited calibration data store for this many fans before any Write or
            // Delete.
            InitFanCalibrateDataManager(fanControlCount);

            if (m_fanConfigProfileManager == null)
            {
                // Created only once, with the fan count seen on the first successful call. Later
                // calls do not resize it.
                m_fanConfigProfileManager = new SmartFanMultiCurveConfigProfileManagement(fanControlCount);
            } // if

            if (m_fanTachometerTitleManager == null)
            {
                // The title manager reads tachometer titles through the same control module. The
                // high-amperage check relies on it.
                m_fanTachometerTitleManager = new ThermalConsole.Utilities.Fan.FanTachometerTitleManagement(m_fanControlManager);
            } // if
        } // InitObjects(SmartGuardianFanControlModule oFanControler)

        /// <summary>
        /// Reads all hardware monitor data and returns the tachometer value at the fan's index. It
        /// returns 0 when the module is null, when no tachometers are reported, or when the index
        /// is past the end; for example, index 3 with three readings gives 0.
        /// </summary>
        private void RetrieveFanSpeed(int fanControlIndex, out float pTargetFanSpeed)
        {
            List<float> TempFanTemperatures = null;
            List<float> OriginalFanTachometers = null;

            pTargetFanSpeed = 0.0f;
            if (m_fanControlManager == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.RetrieveFanSpeed] fail, m_fanControlManager is null");
                return;
            } // if

            TempFanTemperatures = new List<float>();
            OriginalFanTachometers = new List<float>();

            // One call fills both temperatures and tachometers, and only the tachometer list is
            // used.
            m_fanControlManager.GetHardwareMonitorDatas(ref TempFanTemperatures, ref OriginalFanTachometers);
            if (OriginalFanTachometers.Count == 0)
            {
                return;
            } // if

            if (fanControlIndex >= OriginalFanTachometers.Count)
            {
                return;
            } // if

            pTargetFanSpeed = OriginalFanTachometers[fanControlIndex];

            // The out value is a float copied from the list, so clearing the lists does not affect
            // it.
            TempFanTemperatures.Clear();
            TempFanTemperatures = null;

            OriginalFanTachometers.Clear();
            OriginalFanTachometers = null;
        } // RetrieveFanSpeed(int fanControlIndex, out float pTargetFanSpeed)

        /// <summary>
        /// This member is an overload of RetrieveFanSpeed(),
        /// and it retrieves all fan control index target RPM.
        /// </summary>
        /// <param name="pTargetFanSpeeds">all fan control index target RPM</param>
        private void RetrieveFanSpeed(ref List<float> pTargetFanSpeeds)
        {
            List<float> TempFanTemperatures = null;

            TempFanTemperatures = new List<float>();

            if (pTargetFanSpeeds == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.RetrieveFanSpeed] fail, pTargetFanSpeeds is null");
                return;
            } // if

            // The caller's list is emptied before the module check, so a null module leaves it
            // empty rather than stale.
            if (pTargetFanSpeeds.Count > 0)
            {
                pTargetFanSpeeds.Clear();
            } // if

            if (m_fanControlManager == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.RetrieveFanSpeed] fail, m_fanControlManager is null");
                return;
            } // if

            // The list is passed by ref, so the caller's variable ends up holding whatever list
            // the module leaves there.
            m_fanControlManager.GetHardwareMonitorDatas(ref TempFanTemperatures, ref pTargetFanSpeeds);
        } // RetrieveFanSpeed(ref List<float> pTargetFanSpeeds)

        /// <summary>
        /// Writes profile files from the controller's current state, but only when none exist yet.
        /// When they exist it returns true without changes. Each generated profile takes the mode
        /// reported by FanConfigModeSelection for its group and index, and the result is whether
        /// the files exist afterwards. Any exception gives false, and callers ignore the value.
        /// </summary>
        private bool CreateCustomProfilesFromSIO()
        {
            bool bRet = false;
            List<SmartFanMultiCurveConfig> currentSmartFanMultiCurveConfigs4LibSio = null;
            ulong fanControlGrpNo = 0;
            FanConfigMode currentConfigMode = FanConfigMode.SmartMode;

            // The store is null when InitObjects stopped early, and then there is nowhere to
            // write.
            if (m_fanConfigProfileManager == null)
            {
                return bRet;
            } // if

            // Existing profiles are never overwritten here, so user changes survive repeated
            // calibrations.
            if (m_fanConfigProfileManager.IsExist())
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CreateCustomProfilesFromSIO] customer config files have generated!!");
                bRet = true;
                return bRet;
            } // if

            try
            {
                currentSmartFanMultiCurveConfigs4LibSio = new List<SmartFanMultiCurveConfig>();
                RetrieveCustomProfilesFromSIO(ref currentSmartFanMultiCurveConfigs4LibSio);

                // An empty list means the controller returned nothing, so nothing is written and
                // false is returned.
                if (currentSmartFanMultiCurveConfigs4LibSio.Count == 0)
                {
                    return bRet;
                } // if

                if (m_fanControlManager != null)
                {
                    // With no control module the group number stays 0 for the mode lookup below.
                    fanControlGrpNo = m_fanControlManager.GroupNumber;
                } //if

                for (int fanControlIndex = 0; fanControlIndex < currentSmartFanMultiCurveConfigs4LibSio.Count; ++fanControlIndex)
                {
                    if (currentSmartFanMultiCurveConfigs4LibSio[fanControlIndex] == null)
                    {
                        continue;
                    } // if

                    // Reset for each fan so that a previous fan's mode does not carry over into
                    // this lookup.
                    currentConfigMode = FanConfigMode.SmartMode;
                    Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanConfigModeSelection.GetFanConfigMode(fanControlGrpNo, fanControlIndex, out currentConfigMode);
                    Debug.WriteLine("    [CreateCustomFanConfigProfileFromBIOS] mode[{0}] = {1}", fanControlIndex, (int)currentConfigMode);
                    // The generated profile already holds smart mode, so it is changed only when
                    // the lookup reports another mode.
                    if (currentConfigMode != FanConfigMode.SmartMode)
                    {
                        currentSmartFanMultiCurveConfigs4LibSio[fanControlIndex].Mode = currentConfigMode;
                    } // if

                    // The loop index is also the fan index, because RetrieveCustomProfilesFromSIO
                    // keeps null entries in place.
                    m_fanConfigProfileManager.Write(fanControlIndex, currentSmartFanMultiCurveConfigs4LibSio[fanControlIndex]);
                } // for

                bRet = m_fanConfigProfileManager.IsExist();
            } // try
            catch
            {
                bRet = false;
            } // catch

            return bRet;
        } // CreateCustomProfilesFromSIO()

        /// <summary>
        /// One entry is added per fan. A null result is kept as a null entry, so the list index
        /// always equals the fan index.
        /// </summary>
        private bool RetrieveCustomProfilesFromSIO(ref List<SmartFanMultiCurveConfig> pCurrentSmartFanMultiCurveConfig4BIOS)
        {
            bool bRet = false;
            SmartFanControlConfig RPMfixedMode = null;
            bool bIsSoftwareOperationMode = false;
            FanSpeedControlModes fanSpeedControlMode = FanSpeedControlModes.Unknown;
            int iTemperatureInputSource = 0;
            string strFanTachometerTitle = string.Empty;
            FanConfigMode configMode = FanConfigMode.SmartMode;

            if (m_fanControlManager == null)
            {
                return bRet;
            } // if

            if (m_fanControlManager.FanControlCount == 0)
            {
                return bRet;
            } // if

            // Stale entries are removed so the result starts at fan 0.
            if (pCurrentSmartFanMultiCurveConfig4BIOS.Count > 0)
            {
                pCurrentSmartFanMultiCurveConfig4BIOS.Clear();
            } // if

            try
            {
                SmartFanMultiCurveConfigProfileModulator adapter = new SmartFanMultiCurveConfigProfileModulator();
                // One RPM-fixed template is fetched once and shared by every fan's generated
                // profile.
                adapter.GetRPMFixedModeProfile(out RPMfixedMode);

                for (int fanControlIndex = 0; fanControlIndex < m_fanControlManager.FanControlCount; ++fanControlIndex)
                {
                    SmartFanMultiCurveConfig temp = null;
                    SmartFanControlConfig currentConfig = new SmartFanControlConfig();

                    bIsSoftwareOperationMode = false;
                    fanSpeedControlMode = FanSpeedControlModes.Unknown;
                    iTemperatureInputSource = 0;
                    strFanTachometerTitle = string.Empty;

                    bIsSoftwareOperationMode = m_fanControlManager.IsSoftwareOperationMode(fanControlIndex);
                    m_fanControlManager.GetFanSpeedControlMode(fanControlIndex, out fanSpeedControlMode);
                    m_fanControlManager.GetTemperatureInputSelection(fanControlIndex, out iTemperatureInputSource);
                    m_fanControlManager.GetFanControlTitle(fanControlIndex, out strFanTachometerTitle);
                    // Reads the fan's current smart-fan config from the controller into a fresh
                    // object for each fan.
                    m_fanControlManager.Get(fanControlIndex, ref currentConfig);

                    // Every profile is generated in smart mode. CreateCustomProfilesFromSIO
                    // applies the real mode afterwards.
                    configMode = FanConfigMode.SmartMode;
                    Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary.SmartFanMultiCurveConfigProfileManagement.Generate(fanControlIndex,
                                                            bIsSoftwareOperationMode,
                                                            strFanTachometerTitle,
                                                            fanSpeedControlMode,
                                                            configMode,
                                                            iTemperatureInputSource,
                                                            currentConfig,
                                                            RPMfixedMode,
                                                            out temp);

                    pCurrentSmartFanMultiCurveConfig4BIOS.Add(temp);
                } // for

                // True when at least one fan produced a profile. On an exception the list may hold
                // only the fans done so far.
                bRet = pCurrentSmartFanMultiCurveConfig4BIOS.Any(c => c != null);
            } // try
            catch
            {
                bRet = false;
            } // catch

            return bRet;
        } // RetrieveCustomProfilesFromSIO()

        /// <summary>
        /// A passed manager always replaces the current one. A null argument keeps an existing
        /// manager or creates one. False comes only from an exception while constructing it.
        /// </summary>
        private bool InitAutoFanStopManagementObject(ControlAutoFanStop2ndGenerationManagement oControlAutoFanStopManager)
        {
            bool bRet = false;

            try
            {
                if (oControlAutoFanStopManager != null)
                {
                    m_autoFanStopManager = oControlAutoFanStopManager;
                }
                else if (m_autoFanStopManager == null)
                {
                    m_autoFanStopManager = new ControlAutoFanStop2ndGenerationManagement();
                } // else

                bRet = true;
            } // try
            catch
            {
                bRet = false;
            } // catch

            return bRet;
        } // InitAutoFanStopManagementObject(ControlAutoFanStop2ndGenerationManagement oControlAutoFanStopManager)

        /// <summary>
        /// Brings auto fan stop back to default. An unsupported platform counts as success with
        /// nothing changed. A missing configuration is created first with Create(false), and Reset
        /// follows. Every failure returns false, and no exception is caught here.
        /// </summary>
        private bool ResetDefaultAutoFanStopMode()
        {
            bool bRet = false;

            bRet = this.InitAutoFanStopManagementObject(null);
            if (!bRet)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.ResetDefaultAutoFanStopMode] to InitAutoFanStopManagementObject() fail!!");
                return bRet;
            } // if

            if (m_autoFanStopManager == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.ResetDefaultAutoFanStopMode] m_autoFanStopManager is null!!");
                return bRet;
            } // if

            if (!m_autoFanStopManager.IsSupported)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.ResetDefaultAutoFanStopMode] did not support auto fan stop!!");
                bRet = true;
                return bRet;
            } // if

            // Reset needs an existing configuration, so a missing one is created before the reset.
            if (!m_autoFanStopManager.Exist)
            {
                bRet = m_autoFanStopManager.Create(false);
                if (!bRet)
                {
                    Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.ResetDefaultAutoFanStopMode] to create configuration file fail!!");
                    return bRet;
                } // if
            } // if

            bRet = m_autoFanStopManager.Reset();
            if (bRet)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.ResetDefaultAutoFanStopMode] reset default auto fan stop configuration ok.");
            } // if
            else
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.ResetDefaultAutoFanStopMode] to reset default auto fan stop configuration fail!!");
                return bRet;
            } // else

            // The 2000 ms pause runs only after a successful reset, so the calibration sweep
            // starts that much later.
            System.Threading.Thread.Sleep(2000);

            return bRet;
        } // ResetDefaultAutoFanStopMode()

        /// <summary>
        /// Sets up auto fan stop from per-fan profiles. For each fan it decides whether auto stop
        /// may be enabled, from high-amperage header protection or else from the inherited
        /// calibration-data check, then passes both lists to the manager. An empty profile list
        /// returns false with nothing changed.
        /// </summary>
        private bool SetupAutoFanStopMode(List<SmartFanMultiCurveConfig> newSmartFanMultiCurveConfigs)
        {
            bool bRet = false;

            List<bool> canEnableAutoFanStop = null;
            int fanControlCount = 0;

            if (newSmartFanMultiCurveConfigs.Count == 0)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.SetupAutoFanStopMode] the new smart fan multi-curve configuration file collection is empty!!");
                return bRet;
            } // if

            // The fan count here comes from the profile list, not the control module, so both
            // lists passed to Setup have the same length.
            fanControlCount = newSmartFanMultiCurveConfigs.Count;

            bRet = this.InitAutoFanStopManagementObject(null);
            if (!bRet)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.SetupAutoFanStopMode] to InitAutoFanStopManagementObject() fail!!");
                return bRet;
            } // if

            canEnableAutoFanStop = new List<bool>();
            for (int fanControlIndex = 0; fanControlIndex < fanControlCount; ++fanControlIndex)
            {
                // Each check can read the tachometer title and the calibration data, so this runs
                // after the new calibration data has been written.
                canEnableAutoFanStop.Add(this.CheckSupportVoltageMode4AutoFanStop(fanControlIndex));
            } // for

            if (canEnableAutoFanStop.Count == 0)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.SetupAutoFanStopMode] creates canEnableAutoFanStop operation object fail!!");
                return bRet;
            } // if

            // The return value is only logged. The calling handlers ignore it.
            bRet = m_autoFanStopManager.Setup(newSmartFanMultiCurveConfigs, canEnableAutoFanStop);

            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.SetupAutoFanStopMode] to setup the new auto fan stop configuration {0}.", bRet ? "success" : "fail");
            return bRet;
        } // SetupAutoFanStopMode(List<SmartFanMultiCurveConfig> newSmartFanMultiCurveConfigs)

        /// <summary>
        /// Called from the constructor to pick the DoWork handler. It creates the auto-fan-stop
        /// manager as a side effect and returns its IsSupported value, or false if creation fails.
        /// </summary>
        private bool CheckSupported4AutoFanStopMode()
        {
            bool bRet = false;

            if (!this.InitAutoFanStopManagementObject(null))
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckSupported4AutoFanStopMode] to InitAutoFanStopManagementObject() fail!!");
                return bRet;
            } // if

            if (m_autoFanStopManager == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckSupported4AutoFanStopMode] auto fan stop management object is null!!");
                return bRet;
            } // if

            bRet = m_autoFanStopManager.IsSupported;
            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckSupported4AutoFanStopMode] Did this platform support auto stop mode? {0}", bRet);
            return bRet;
        } // CheckSupported4AutoFanStopMode()

        /// <summary>
        /// Enabled high-amperage protection on the fan's header is enough on its own. Otherwise the
        /// answer comes from the inherited check against that fan's calibration data. The minimum
        /// duty cycle is only logged.
        /// </summary>
        private bool CheckSupportVoltageMode4AutoFanStop(int fanControlIndex)
        {
            bool bRet = false;

            int iMinimumDutyCyclePercetage = 0;
            if (this.CheckEnableProtection4HighAmperageFanHeader(fanControlIndex, out iMinimumDutyCyclePercetage))
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckSupportVoltageMode4AutoFanStop] the {0}th high amperage fan header's minimum duty cycle percentage: {1}%", fanControlIndex, iMinimumDutyCyclePercetage);
                bRet = true;
            } // if
            else
            {
                bRet = this.CheckSupported4AutoFanStopWithCalibrationData(fanControlIndex);
            } // else

            Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckSupportVoltageMode4AutoFanStop({0})] {1}", fanControlIndex, bRet ? "success" : "fail");
            return bRet;
        } // CheckSupportVoltageMode4AutoFanStop(int fanControlIndex)

        /// <summary>
        /// A passed manager replaces the current one. A null argument keeps an existing one or
        /// creates it. False comes only from an exception during construction.
        /// </summary>
        private bool InitHighAmperageFanHeaderManagementObject(ControlHighAmperageFanHeader2ndGenerationManagement oControlHighAmperageFanHeaderManager)
        {
            bool bRet = false;

            try
            {
                if (oControlHighAmperageFanHeaderManager != null)
                {
                    m_highAmperageFanHeaderManager = oControlHighAmperageFanHeaderManager;
                }
                else if (m_highAmperageFanHeaderManager == null)
                {
                    m_highAmperageFanHeaderManager = new ControlHighAmperageFanHeader2ndGenerationManagement();
                } // else

                bRet = true;
            } // try
            catch
            {
                bRet = false;
            } // catch

            return bRet;
        } // InitHighAmperageFanHeaderManagementObject(ControlHighAmperageFanHeader2ndGenerationManagement oControlHighAmperageFanHeaderManager)

        /// <summary>
        /// Returns true, and sets the minimum duty cycle, only when every check passes: a
        /// non-negative index, a supported high-amperage manager, a supported title manager, a
        /// title read for the fan that the manager recognises as high-amperage, and protection
        /// enabled. Every earlier exit leaves the duty at 0.
        /// </summary>
        private bool CheckEnableProtection4HighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            bool bRet = false;
            string strFanTitle = string.Empty;

            pMinimumDutyCyclePercetage = 0;

            if (fanControlIndex < 0)
            {
                return bRet;
            } // if

            if (!this.InitHighAmperageFanHeaderManagementObject(null))
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] to InitHighAmperageFanHeaderManagementObject() fail!!");
                return bRet;
            } // if

            if (m_highAmperageFanHeaderManager == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] the high amperage fan header management object is null!!");
                return bRet;
            } // if

            if (!m_highAmperageFanHeaderManager.IsSupported)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] did not support high amperage fan header!!");
                return bRet;
            } // if

            // The title manager is set only by InitObjects, and only when the fan count was
            // nonzero.
            if (m_fanTachometerTitleManager == null)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] the fan tachometer title management object is null!!");
                return bRet;
            } // if

            if (!m_fanTachometerTitleManager.IsSupported)
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] in generic products, fan tachometer can not rename!!");
                return bRet;
            } // if

            if (!m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out strFanTitle))
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] to GetFanControlTitle({0}) fail!!", fanControlIndex);
                return bRet;
            } // if

            // The combined test is true exactly for a null or empty title, so a whitespace-only
            // title goes on to the high-amperage name check.
            if (string.IsNullOrEmpty(strFanTitle) && string.IsNullOrWhiteSpace(strFanTitle))
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] the {0}th fan tachometer title is incorrect!!", fanControlIndex);
                return bRet;
            } // if

            if (!m_highAmperageFanHeaderManager.IsHighAmperageFanTitle(strFanTitle))
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] {0} is not high amperage fan!", strFanTitle);
                return bRet;
            } // if

            if (!m_highAmperageFanHeaderManager.IsEnable())
            {
                Debug.WriteLine("[FanCalibrate2ndGenerationBackgroundWorker.CheckEnableProtection4HighAmperageFanHeader] the high amperage fan header protection maybe incorrect!!");
                return bRet;
            } // if

            bRet = true;
            // The minimum duty cycle comes from the manager as a whole, not per fan, and is set
            // only on the success path.
            pMinimumDutyCyclePercetage = m_highAmperageFanHeaderManager.MinimumDutyCyclePercentage;
            return bRet;
        } // CheckEnableProtection4HighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)

    } // class FanCalibrate2ndGenerationBackgroundWorker
} // ThermalConsole.MetroDialog.BackgroundWork
