/*
 * Reads the titles of the saved smart-fan multi-curve configurations, one per fan control, through
 * a profile manager sized by the count of Default-type profiles. Callers check IsSupported, call
 * Read, and then Dispose the reader to release the profile manager.
 */
namespace HwmConsole.Utilities.Fan
{
    using System;
    using System.Collections.Generic;

    class FanControlTitleReader : IDisposable
    {
        /// <summary>
        /// Every read goes through this profile manager, and Dispose releases it.
        /// </summary>
        Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary.SmartFanMultiCurveConfigProfileManagement m_smartFanMultiCurveConfigProfileManager;

        public FanControlTitleReader()
        {
            int count = 0;

            // The number of Default-type profiles sizes the manager created below.
            count = Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary.SmartFanMultiCurveConfigProfileManagement.GetCount(Norrano.SIV.Profile.ProfileSaveTypes.Default);
            m_smartFanMultiCurveConfigProfileManager = new Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary.SmartFanMultiCurveConfigProfileManagement(count);
        }

        public bool IsSupported
        {
            get
            {
                bool bIsSupported = false;

                // IsSupported is false without a manager; otherwise it is whatever IsExist
                // reports. Both Read methods return empty results when it is false.
                if (m_smartFanMultiCurveConfigProfileManager == null)
                {
                    return bIsSupported;
                }
                
                bIsSupported = m_smartFanMultiCurveConfigProfileManager.IsExist();

                return bIsSupported;
            }
        }

        public void Read(int fanControlIndex, out string pCurrentFanControlTitle)
        {
            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartFanMultiCurveConfig fanControl = null;

            pCurrentFanControlTitle = string.Empty;

            if (!IsSupported)
            {
                return;
            }

            if (m_smartFanMultiCurveConfigProfileManager == null)
            {
                return;
            }

            // An index at or beyond FanControlCount yields an empty title.
            if (fanControlIndex >= m_smartFanMultiCurveConfigProfileManager.FanControlCount)
            {
                return;
            }

            try
            {
                fanControl = new Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartFanMultiCurveConfig();

                m_smartFanMultiCurveConfigProfileManager.Read(fanControlIndex, ref fanControl);

                // A blank title is reported as empty, and any exception while reading also yields
                // an empty title.
                if (!string.IsNullOrEmpty(fanControl.Title) && !string.IsNullOrWhiteSpace(fanControl.Title))
                {
                    pCurrentFanControlTitle = fanControl.Title;
                }
            }
            catch
            {
                pCurrentFanControlTitle = string.Empty;
            }
        }

        public void Read(ref List<string> pDestinationFanControlTitleArray)
        {
            int fanControlCount = 0;

            if (pDestinationFanControlTitleArray == null)
            {
                return;
            }

            // The list is cleared first, so an unsupported reader leaves it empty.
            if (pDestinationFanControlTitleArray.Count > 0)
            {
                pDestinationFanControlTitleArray.Clear();
            }

            if (!IsSupported)
            {
                return;
            }

            if (m_smartFanMultiCurveConfigProfileManager == null)
            {
                return;
            }

            fanControlCount = m_smartFanMultiCurveConfigProfileManager.FanControlCount;

            if (fanControlCount == 0)
            {
                return;
            }

            // Adds one entry per fan control in index order and keeps blank titles. Unlike the
            // single-index Read, this method lets exceptions reach the caller.
            for (int i = 0; i < fanControlCount; i++)
            {
                Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartFanMultiCurveConfig fanControl = new Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartFanMultiCurveConfig();
                string title = string.Empty;

                m_smartFanMultiCurveConfigProfileManager.Read(i, ref fanControl);

                title = fanControl.Title;
                pDestinationFanControlTitleArray.Add(title);
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false, nothing is released.
            if (disposing)
            {
                if (m_smartFanMultiCurveConfigProfileManager != null)
                {
                    m_smartFanMultiCurveConfigProfileManager.Dispose();
                }
            }
        }
    }
}
