// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): the stored system-alert
// configuration that ThermalConsole's alert page writes and thermald reads: SystemAlert.json in the data folder, with
// the scan interval in seconds and one list of alert settings per kind of sensor.
using System;
using System.Collections.Generic;
using System.Linq;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertDataConfigSimpleStream : IDisposable
    {
        public const string FileName = "SystemAlert.json";

        private const int DefaultScanTime = 3;

        public bool IsExist()
        {
            return StoredFile.Exists(FileName);
        }

        // Stores a configuration for the readings, with every alert off: voltages within 10 % of the reading, temperatures
        // up to 90 ℃, fans down to 300 RPM.
        public void CreateNew(ulong groupNumber, HardwareMonitoredDataCollection currentDatas, ref int pErrorCode,
                              ref List<SystemAlertDataConfig> pFrequencyConfigs, ref List<SystemAlertDataConfig> pVoltageConfigs,
                              ref List<SystemAlertDataConfig> pFanConfigs, ref List<SystemAlertDataConfig> pTemperatureConfigs,
                              ref List<SystemAlertDataConfig> pPowerConfigs, ref List<SystemAlertDataConfig> pSoundConfigs)
        {
            StoredAlerts alerts = new StoredAlerts { ScanTime = DefaultScanTime, GroupNumber = groupNumber };
            foreach (HardwareMonitoredData data in currentDatas)
            {
                SystemAlertDataConfig config = new SystemAlertDataConfig { DeviceUUID = data.DeviceUUID, Type = data.Type, Title = data.Title, Unit = data.Unit };
                switch (data.Type)
                {
                    case SensorTypes.Voltage:
                        config.SelectionRange = new SystemAlertSelectionRange { LowerValue = (int)Math.Round(data.Value * 900), UpperValue = (int)Math.Round(data.Value * 1100), Precision = 1000 };
                        alerts.Voltage.Add(config);
                        break;
                    case SensorTypes.Temperature:
                        config.SelectionRange = new SystemAlertSelectionRange { LowerValue = 0, UpperValue = 90 };
                        config.SelectingRangeType = TuningSelectingRangeTypes.UpperValue;
                        alerts.Temperature.Add(config);
                        break;
                    case SensorTypes.Fan:
                        config.SelectionRange = new SystemAlertSelectionRange { LowerValue = 300, UpperValue = 10000 };
                        config.SelectingRangeType = TuningSelectingRangeTypes.LowerValue;
                        alerts.Fan.Add(config);
                        break;
                }
            }
            StoredFile.Save(FileName, alerts);
            Read(ref pErrorCode, ref pFrequencyConfigs, ref pVoltageConfigs, ref pFanConfigs, ref pTemperatureConfigs, ref pPowerConfigs, ref pSoundConfigs);
        }

        public void Read(ref int pScanTimeSeconds)
        {
            pScanTimeSeconds = StoredFile.Load<StoredAlerts>(FileName).ScanTime;
        }

        // The scan interval and every stored alert setting in one list, as the hardware-monitor window reads them.
        public void Read(ref int pScanTimeSeconds, ref List<SystemAlertDataConfig> pAllConfigs)
        {
            StoredAlerts alerts = StoredFile.Load<StoredAlerts>(FileName);
            pScanTimeSeconds = alerts.ScanTime;
            pAllConfigs = alerts.Frequency.Concat(alerts.Voltage).Concat(alerts.Fan).Concat(alerts.Temperature)
                                .Concat(alerts.Power).Concat(alerts.Sound).ToList();
        }

        // pErrorCode: 0, or 1 when nothing is stored.
        public void Read(ref int pErrorCode,
                         ref List<SystemAlertDataConfig> pFrequencyConfigs, ref List<SystemAlertDataConfig> pVoltageConfigs,
                         ref List<SystemAlertDataConfig> pFanConfigs, ref List<SystemAlertDataConfig> pTemperatureConfigs,
                         ref List<SystemAlertDataConfig> pPowerConfigs, ref List<SystemAlertDataConfig> pSoundConfigs)
        {
            StoredAlerts alerts = StoredFile.Load<StoredAlerts>(FileName);
            pErrorCode = IsExist() ? 0 : 1;
            pFrequencyConfigs = alerts.Frequency;
            pVoltageConfigs = alerts.Voltage;
            pFanConfigs = alerts.Fan;
            pTemperatureConfigs = alerts.Temperature;
            pPowerConfigs = alerts.Power;
            pSoundConfigs = alerts.Sound;
        }

        public void Write(int scanTimeSeconds,
                          List<SystemAlertDataConfig> frequencyConfigs, List<SystemAlertDataConfig> voltageConfigs,
                          List<SystemAlertDataConfig> temperatureConfigs, List<SystemAlertDataConfig> fanConfigs,
                          List<SystemAlertDataConfig> powerConfigs, List<SystemAlertDataConfig> soundConfigs)
        {
            StoredFile.Change<StoredAlerts>(FileName, alerts =>
            {
                alerts.ScanTime = scanTimeSeconds;
                alerts.Frequency = frequencyConfigs;
                alerts.Voltage = voltageConfigs;
                alerts.Temperature = temperatureConfigs;
                alerts.Fan = fanConfigs;
                alerts.Power = powerConfigs;
                alerts.Sound = soundConfigs;
            });
        }

        public void Dispose()
        {
        }

        public class StoredAlerts
        {
            public int ScanTime { get; set; }

            public ulong GroupNumber { get; set; }

            public List<SystemAlertDataConfig> Frequency { get; set; } = new List<SystemAlertDataConfig>();

            public List<SystemAlertDataConfig> Voltage { get; set; } = new List<SystemAlertDataConfig>();

            public List<SystemAlertDataConfig> Fan { get; set; } = new List<SystemAlertDataConfig>();

            public List<SystemAlertDataConfig> Temperature { get; set; } = new List<SystemAlertDataConfig>();

            public List<SystemAlertDataConfig> Power { get; set; } = new List<SystemAlertDataConfig>();

            public List<SystemAlertDataConfig> Sound { get; set; } = new List<SystemAlertDataConfig>();
        }
    }
}
