// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): turns the stored alert settings
// into the rows the alert page and the hardware-monitor window show, and the edited rows back into stored settings.
// Stored temperatures are Celsius; a row may show them in whole degrees Fahrenheit.
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Globalization.Temperature;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public static class SystemAlertConverter
    {
        // The slider scales of the limit rows: temperatures 0-100 ℃, fans 0-5000 RPM, others up to twice the upper bound.
        private const float MaximumTemperature = 100f;
        private const float MaximumFanSpeed = 5000f;

        public static void ToControlDataConfig(ref List<SystemAlertDataConfig> dataConfigs, ref SystemAlertControlDataConfigCollection pRows)
        {
            ToControlDataConfig(ref dataConfigs, ref pRows, true);
        }

        // bCelsius: temperature rows in Celsius, else in Fahrenheit.
        public static void ToControlDataConfig(ref List<SystemAlertDataConfig> dataConfigs, ref SystemAlertControlDataConfigCollection pRows, bool bCelsius)
        {
            pRows.Clear();
            for (int i = 0; i < dataConfigs.Count; i++)
            {
                SystemAlertDataConfig dataConfig = dataConfigs[i];
                bool bRowCelsius = bCelsius || dataConfig.Type != SensorTypes.Temperature;
                SystemAlertControlDataConfig row = new SystemAlertControlDataConfig();
                Fill(row, dataConfig, i);
                row.LimitValue = SystemAlertControlDataConfig.LimitOf(dataConfig, bRowCelsius);
                switch (dataConfig.Type)
                {
                    case SensorTypes.Temperature:
                        row.ValueRange.MaximumValue = MaximumTemperature;
                        break;
                    case SensorTypes.Fan:
                        row.ValueRange.MaximumValue = MaximumFanSpeed;
                        break;
                    default:
                        row.ValueRange.MaximumValue = 2 * SystemAlertControlDataConfig.UpperBound(dataConfig);
                        break;
                }
                if (!bRowCelsius)
                {
                    row.Unit = TemperatureUnitConverter.FahrenheitUnit;
                    row.ValueRange.MinimumValue = (float)TemperatureUnitConverter.CelsiusToFahrenheit(row.ValueRange.MinimumValue);
                    row.ValueRange.MaximumValue = (float)TemperatureUnitConverter.CelsiusToFahrenheit(row.ValueRange.MaximumValue);
                }
                pRows.Add(row);
            }
        }

        // Range rows: the slider's scale reaches a quarter beyond the middle of the stored range on either side.
        public static void ToControlDataConfig(ref List<SystemAlertDataConfig> dataConfigs, ref SystemAlertRangeSelectionControlDataConfigCollection pRows)
        {
            pRows.Clear();
            for (int i = 0; i < dataConfigs.Count; i++)
            {
                SystemAlertDataConfig dataConfig = dataConfigs[i];
                SystemAlertRangeSelectionControlDataConfig row = new SystemAlertRangeSelectionControlDataConfig();
                Fill(row, dataConfig, i);
                row.SelectionRange.MinimumValue = SystemAlertControlDataConfig.LowerBound(dataConfig);
                row.SelectionRange.MaximumValue = SystemAlertControlDataConfig.UpperBound(dataConfig);
                float middle = (row.SelectionRange.MinimumValue + row.SelectionRange.MaximumValue) / 2;
                row.ValueRange.MinimumValue = middle * 0.75f;
                row.ValueRange.MaximumValue = middle * 1.25f;
                pRows.Add(row);
            }
        }

        public static void ToDataConfig(ref SystemAlertControlDataConfigCollection rows, ref List<SystemAlertDataConfig> pDataConfigs)
        {
            foreach (SystemAlertControlDataConfig row in rows)
            {
                SystemAlertDataConfig dataConfig = Store(row, pDataConfigs);
                if (dataConfig == null)
                {
                    continue;
                }
                int storedLimit = SystemAlertControlDataConfig.ToStored(row, row.LimitValue, dataConfig);
                switch (dataConfig.SelectingRangeType)
                {
                    case TuningSelectingRangeTypes.LowerValue:
                        dataConfig.SelectionRange.LowerValue = storedLimit;
                        break;
                    case TuningSelectingRangeTypes.UpperValue:
                        dataConfig.SelectionRange.UpperValue = storedLimit;
                        break;
                }
            }
        }

        public static void ToDataConfig(ref SystemAlertRangeSelectionControlDataConfigCollection rows, ref List<SystemAlertDataConfig> pDataConfigs)
        {
            foreach (SystemAlertRangeSelectionControlDataConfig row in rows)
            {
                SystemAlertDataConfig dataConfig = Store(row, pDataConfigs);
                if (dataConfig != null)
                {
                    dataConfig.SelectionRange.LowerValue = SystemAlertControlDataConfig.ToStored(row, row.SelectionRange.MinimumValue, dataConfig);
                    dataConfig.SelectionRange.UpperValue = SystemAlertControlDataConfig.ToStored(row, row.SelectionRange.MaximumValue, dataConfig);
                }
            }
        }

        private static void Fill(SystemAlertControlDataConfig row, SystemAlertDataConfig dataConfig, int sequenceNumber)
        {
            row.DeviceUUID = dataConfig.DeviceUUID;
            row.SequenceNumber = sequenceNumber;
            row.Type = dataConfig.Type;
            row.Title = dataConfig.Title;
            row.Unit = dataConfig.Unit;
            row.DisplayItem = dataConfig.DisplayItem;
            row.EnableAudio = dataConfig.EnableAudio;
        }

        // The stored setting of the row's device, given the row's switches; null when none is stored.
        private static SystemAlertDataConfig Store(SystemAlertControlDataConfig row, List<SystemAlertDataConfig> dataConfigs)
        {
            int index = SystemAlertDataConfig.IndexOf(row.DeviceUUID, ref dataConfigs);
            if (index < 0)
            {
                return null;
            }
            dataConfigs[index].DisplayItem = row.DisplayItem;
            dataConfigs[index].EnableAudio = row.EnableAudio;
            return dataConfigs[index];
        }
    }
}
