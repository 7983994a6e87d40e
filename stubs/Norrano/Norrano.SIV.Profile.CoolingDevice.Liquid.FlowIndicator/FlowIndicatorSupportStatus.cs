// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator): tells which fan-header
// readings come from a coolant flow indicator, by the header's title and what fan calibration stored for that header.
using System;
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer;

namespace Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator
{
    public class FlowIndicatorSupportStatus : IDisposable
    {
        private List<string> m_fanControlTitles = new List<string>();
        private FanTachometerTypeManagement m_typeManager;

        // The titles of the fan headers, in header order.
        public void Initialize(List<string> fanControlTitles)
        {
            m_fanControlTitles = new List<string>(fanControlTitles);
            if (m_typeManager == null)
            {
                m_typeManager = new FanTachometerTypeManagement();
            }
        }

        public bool IsFlowIndicator(string title)
        {
            CoolingDeviceTypes type;
            int index = m_fanControlTitles.IndexOf(title);
            return index >= 0 && m_typeManager != null && m_typeManager.Read(index, out type) && type == CoolingDeviceTypes.FlowIndicator;
        }

        public void Dispose()
        {
            if (m_typeManager != null)
            {
                m_typeManager.Dispose();
                m_typeManager = null;
            }
        }
    }
}
