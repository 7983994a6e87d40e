/*
 * Base BackgroundWorker for fan calibration, with cancellation and progress reporting enabled, a
 * 5-second settle time, and helpers that derived workers share. The helpers wrap
 * AdjustFanSpeedData for curve cleanup. They also read, write and delete per-fan curves through a
 * calibration-data manager that a derived class or InitFanCalibrateDataManager creates. Other
 * helpers classify a tachometer as fan or liquid from its samples and test a stored curve for auto
 * fan stop. Each calibration-data helper does nothing, or returns false, while that manager is
 * null.
 */
using System;
using System.Linq;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.Diagnostics;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;
using ThermalConsole.Utilities.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;
using Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator;

namespace ThermalConsole.MetroDialog.BackgroundWork
{
    class FanCalibrateBackgroundWorkerBase : System.ComponentModel.BackgroundWorker
    {
        /// <summary>
        /// Milliseconds that derived workers sleep after setting a duty and before reading fan
        /// speed.
        /// </summary>
        protected const int VAL_WAIT_TIME = 5000;

        protected FanCalibrateDataManagement m_fanCalibrateManager;
        protected FanTachometerTitleManagement m_fanTachometerTitleManager;

        public FanCalibrateBackgroundWorkerBase()
        {
            this.WorkerSupportsCancellation = true;
            this.WorkerReportsProgress = true;
            // Holds the enum default until a derived constructor sets its generation; the
            // protected setter limits changes to subclasses.
            this.SmartFanControlGeneration = default(Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations);
        }

        public Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations SmartFanControlGeneration
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns false for a null or empty collection without touching it. Otherwise
        /// AdjustFanSpeedData.Adjust works on the collection through ref and its result is
        /// returned; the zero-RPM flag it outputs is discarded.
        /// </summary>
        protected bool AdjustTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            bool bRet = false;
            bool bRPMZero = false;

            if (null == pFanSpeedDatas) return bRet;
            if (pFanSpeedDatas.Count == 0) return bRet;

            AdjustFanSpeedData oAdjustFanSpeedData = new AdjustFanSpeedData();
            bRet = oAdjustFanSpeedData.Adjust(ref pFanSpeedDatas, out bRPMZero);
            return bRet;
        }

        /// <summary>
        /// Same guards as AdjustTestResult, but delegates to Rearrange4PwmMode, which can replace
        /// or reorder the collection through ref.
        /// </summary>
        protected bool RearrangeTestResult(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            bool bRet = false;

            if (null == pFanSpeedDatas) return bRet;
            if (pFanSpeedDatas.Count == 0) return bRet;

            AdjustFanSpeedData oAdjustFanSpeedData = new AdjustFanSpeedData();
            bRet = oAdjustFanSpeedData.Rearrange4PwmMode(ref pFanSpeedDatas);
            return bRet;
        }

        /// <summary>
        /// Records the tachometer as Fan when there are no samples or the flow indicator preference
        /// is off; otherwise FlowIndicatorAnalysis chooses Liquid or Fan from the samples.
        /// pCurrentCoolingDeviceType stays Fan unless that analysis path completes. Any exception,
        /// including one from Count() on a null collection, returns false, and the type manager is
        /// disposed on every path.
        /// </summary>
        protected bool WriteFanTachometerType(int fanTachometerIndex, FanSpeedDataCollection newFanSpeedDatas, out CoolingDeviceTypes pCurrentCoolingDeviceType)
        {
            bool bRet = false;
            FanTachometerTypeManagement oFanTachometerTypeManager = null;
            CoolingDeviceTypes currentCoolingDeviceType=CoolingDeviceTypes.Fan;
            pCurrentCoolingDeviceType = CoolingDeviceTypes.Fan;
            try
            {
                oFanTachometerTypeManager = new FanTachometerTypeManagement();

                if (newFanSpeedDatas.Count() == 0)
                {
                    bRet = oFanTachometerTypeManager.Write(fanTachometerIndex, currentCoolingDeviceType);
                    return bRet;
                }
                
                FlowIndicatorPreferences oFlowIndicatorPreferences = new FlowIndicatorPreferences();
                if (!oFlowIndicatorPreferences.IsEnable())
                {
                    bRet = oFanTachometerTypeManager.Write(fanTachometerIndex, currentCoolingDeviceType);
                    return bRet;
                }

                bool bExist = new FlowIndicatorAnalysis().IsExist(newFanSpeedDatas.ToList());
                currentCoolingDeviceType = (bExist) ? CoolingDeviceTypes.Liquid : CoolingDeviceTypes.Fan;
                bRet = oFanTachometerTypeManager.Write(fanTachometerIndex, currentCoolingDeviceType);
                pCurrentCoolingDeviceType = currentCoolingDeviceType;
            }
            catch
            {
                bRet = false;
            }
            finally
            {
                if (oFanTachometerTypeManager != null)
                {
                    oFanTachometerTypeManager.Dispose();
                }
            }

            return bRet;
        }

        /// <summary>
        /// Creates the manager once, and only for a positive fan count; a later call with a
        /// different count leaves the first manager in place.
        /// </summary>
        protected void InitFanCalibrateDataManager(int fanControlCount)
        {
            if ((null == m_fanCalibrateManager) && fanControlCount > 0)
            {
                m_fanCalibrateManager = new Norrano.SIV.Profile.CoolingDevice.Fan.Depositary.FanCalibrateDataManagement(fanControlCount);
            }
        }

        /// <summary>
        /// Silently skipped while no manager exists; the same holds for the update and retrieve
        /// wrappers below.
        /// </summary>
        protected void DeleteFanCalibrateData(int fanControlIndex)
        {
            if (null == m_fanCalibrateManager)
            {
                return;
            }

            m_fanCalibrateManager.Delete(fanControlIndex);
        }
        
        protected void UpdateFanCalibrateData(int fanControlIndex, FanSpeedDataCollection fanSpeedDatas)
        {
            if (null == m_fanCalibrateManager)
            {
                return;
            }

            m_fanCalibrateManager.Write(fanControlIndex, ref fanSpeedDatas);
        }

        protected void RetrieveFanCalibrateData(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            if (null == m_fanCalibrateManager)
            {
                return;
            }

            m_fanCalibrateManager.Read(fanControlIndex, ref pFanSpeedDatas);
        }

        /// <summary>
        /// True only when the stored curve's first sample spins and its last sample reads 0 RPM.
        /// For example, a first sample of 2100 RPM and a last of 0 gives true, while an empty
        /// curve, or one whose first sample is 0, gives false.
        /// </summary>
        protected bool CheckSupported4AutoFanStopWithCalibrationData(int fanControlIndex)
        {
            bool bRet = false;
            FanSpeedDataCollection oFanSpeedDatas = null;
            int highIndex = 0;
            if (null == m_fanCalibrateManager)
            {
                return bRet;
            }

            oFanSpeedDatas = new FanSpeedDataCollection();
            m_fanCalibrateManager.Read(fanControlIndex, ref oFanSpeedDatas);
            if (oFanSpeedDatas.Count == 0) return bRet;
            highIndex = oFanSpeedDatas.Count - 1;
            if ((oFanSpeedDatas[0].RPM > 0) && (oFanSpeedDatas[highIndex].RPM == 0))
            {
                bRet = true;
            }
            else
            {
                bRet = false;
            }

            return bRet;
        }
    }
}
