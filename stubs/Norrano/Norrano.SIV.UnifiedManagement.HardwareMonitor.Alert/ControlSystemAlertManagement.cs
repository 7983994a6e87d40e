// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.HardwareMonitor.Alert): the system alert, checking
// readings against the stored alert configuration (SystemAlertDataConfigSimpleStream). Raises Changed when any process
// stores a new configuration.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator;
using Norrano.SIV.Profile.HardwareMonitor.Alert.Service;
using Norrano.SIV.Profile.HardwareMonitor.SystemAlert;
using Norrano.Simulation;

namespace Norrano.SIV.UnifiedManagement.HardwareMonitor.Alert
{
    public class ControlSystemAlertManagement : IDisposable
    {
        private readonly SystemAlertDataConfigSimpleStream m_stream = new SystemAlertDataConfigSimpleStream();
        private readonly FlowIndicatorSupportStatus m_flowIndicators = new FlowIndicatorSupportStatus();
        private readonly List<SystemAlertDataConfig> m_configs = new List<SystemAlertDataConfig>();
        private FileSystemWatcher m_watcher;

        public event EventHandler Changed;

        // fanControlTitles: the fan-header titles when flow indicators are in use; fans that carry one get no fan alert.
        // False when no usable configuration is stored.
        public bool Initialize(List<string> fanControlTitles)
        {
            m_flowIndicators.Initialize(fanControlTitles);
            if (!Load())
            {
                return false;
            }
            if (m_watcher == null)
            {
                m_watcher = StoredFile.Watch(SystemAlertDataConfigSimpleStream.FileName, StoredConfiguration_Changed);
            }
            return true;
        }

        // Stores the default configuration for the readings (bOverwrite: also over a stored one).
        public void CreateProfiles(ulong groupNumber, HardwareMonitoredDataCollection currentDatas, bool bOverwrite)
        {
            if (m_stream.IsExist() && !bOverwrite)
            {
                return;
            }
            int errorCode = 0;
            List<SystemAlertDataConfig> frequency = null, voltage = null, fan = null, temperature = null, power = null, sound = null;
            m_stream.CreateNew(groupNumber, currentDatas, ref errorCode, ref frequency, ref voltage, ref fan, ref temperature, ref power, ref sound);
        }

        public bool IsEnableSystemAlert()
        {
            lock (m_configs)
            {
                return m_configs.Exists(config => config.DisplayItem);
            }
        }

        // One warning for each reading outside the limit of its alert.
        public void GetWarning(HardwareMonitoredDataCollection currentDatas, ref NotifyObjectCollection pWarnings)
        {
            pWarnings.Clear();
            lock (m_configs)
            {
                foreach (HardwareMonitoredData data in currentDatas)
                {
                    SystemAlertDataConfig config = m_configs.Find(c => c.DisplayItem && c.Type == data.Type && c.DeviceUUID == data.DeviceUUID);
                    if (config == null || !config.IsExceeded(data.Value) || (data.Type == SensorTypes.Fan && m_flowIndicators.IsFlowIndicator(data.Title)))
                    {
                        continue;
                    }
                    pWarnings.Add(new NotifyObject(string.Format(CultureInfo.InvariantCulture, "{0} {1}", data.Value, data.Unit), data.Title));
                }
            }
        }

        public void Dispose()
        {
            if (m_watcher != null)
            {
                m_watcher.Dispose();
                m_watcher = null;
            }
            m_flowIndicators.Dispose();
        }

        // Takes the stored configuration; false when it lacks voltage, fan or temperature alerts (as the alert page checks).
        private bool Load()
        {
            int errorCode = 0;
            List<SystemAlertDataConfig> frequency = null, voltage = null, fan = null, temperature = null, power = null, sound = null;
            m_stream.Read(ref errorCode, ref frequency, ref voltage, ref fan, ref temperature, ref power, ref sound);
            lock (m_configs)
            {
                m_configs.Clear();
                foreach (List<SystemAlertDataConfig> configs in new[] { frequency, voltage, fan, temperature, power, sound })
                {
                    m_configs.AddRange(configs);
                }
            }
            return errorCode == 0 && voltage.Count > 0 && fan.Count > 0 && temperature.Count > 0;
        }

        private void StoredConfiguration_Changed()
        {
            Load();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
