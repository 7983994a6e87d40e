// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer): what each fan header
// carries, as found by fan calibration, stored in the data folder (FanTachometerTypes.txt: "<header index>=Liquid").
// Raises Changed when any process writes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Norrano.EnvironmentControl.Common.CoolingDevice;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.FanTachometer
{
    public class FanTachometerTypeManagement : IDisposable
    {
        private const string FileName = "FanTachometerTypes.txt";

        private FileSystemWatcher m_watcher;

        public event EventHandler Changed;

        public FanTachometerTypeManagement()
        {
            m_watcher = StoredFile.Watch(FileName, () => Changed?.Invoke(this, EventArgs.Empty));
        }

        // A header with nothing stored carries a fan.
        public bool Read(int fanTachometerIndex, out CoolingDeviceTypes pCoolingDeviceType)
        {
            string text = StoredFile.ReadSetting(FileName, fanTachometerIndex.ToString(CultureInfo.InvariantCulture), null);
            if (text == null || !Enum.TryParse(text, out pCoolingDeviceType))
            {
                pCoolingDeviceType = CoolingDeviceTypes.Fan;
            }
            return true;
        }

        public bool Write(int fanTachometerIndex, CoolingDeviceTypes coolingDeviceType)
        {
            StoredFile.WriteSetting(FileName, fanTachometerIndex.ToString(CultureInfo.InvariantCulture), coolingDeviceType.ToString());
            return true;
        }

        public bool IsAnyFlowIndicatorExist()
        {
            List<CoolingDeviceTypes> types = new List<CoolingDeviceTypes>();
            return IsAnyFlowIndicatorExist(ref types);
        }

        // Also gives the type of every header with something stored, in header order.
        public bool IsAnyFlowIndicatorExist(ref List<CoolingDeviceTypes> pTypes)
        {
            pTypes.Clear();
            for (int index = 0; StoredFile.ReadSetting(FileName, index.ToString(CultureInfo.InvariantCulture), null) != null; index++)
            {
                CoolingDeviceTypes type;
                Read(index, out type);
                pTypes.Add(type);
            }
            return pTypes.Contains(CoolingDeviceTypes.FlowIndicator);
        }

        public void Dispose()
        {
            if (m_watcher != null)
            {
                m_watcher.Dispose();
                m_watcher = null;
            }
        }
    }
}
