// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): one alert row as the alert page
// and the hardware-monitor window show it: the stored setting in display units, with the live reading.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Globalization.Temperature;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertControlDataConfig : INotifyPropertyChanged
    {
        private string m_title = string.Empty;
        private string m_unit = string.Empty;
        private SensorTypes m_type;
        private bool m_displayItem;
        private bool m_enableAudio;
        private bool m_readOnly;
        private float m_limitValue;
        private double m_hardwareMonitorValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public ushort DeviceUUID { get; set; }

        // The row's place among all stored alert rows.
        public int SequenceNumber { get; set; }

        public SensorTypes Type
        {
            get { return m_type; }
            set { Set(ref m_type, value); }
        }

        public string Title
        {
            get { return m_title; }
            set { Set(ref m_title, value); }
        }

        public string Unit
        {
            get { return m_unit; }
            set { Set(ref m_unit, value); }
        }

        public bool DisplayItem
        {
            get { return m_displayItem; }
            set { Set(ref m_displayItem, value); }
        }

        public bool EnableAudio
        {
            get { return m_enableAudio; }
            set { Set(ref m_enableAudio, value); }
        }

        // The row can't be edited (a fan header that carries a coolant flow indicator).
        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { Set(ref m_readOnly, value); }
        }

        // The alert's one bound (SelectingRangeType), in the row's unit.
        public float LimitValue
        {
            get { return m_limitValue; }
            set { Set(ref m_limitValue, value); }
        }

        public double HardwareMonitorValue
        {
            get { return m_hardwareMonitorValue; }
            set { Set(ref m_hardwareMonitorValue, value); }
        }

        // The scale the bound is chosen on, in the row's unit.
        public SystemAlertControlDataRange ValueRange { get; set; } = new SystemAlertControlDataRange();

        // The row shows the stored setting unchanged: the same switches, and bounds that would be stored as they are.
        public static bool CompareDataConfig(SystemAlertDataConfig dataConfig, SystemAlertControlDataConfig controlDataConfig)
        {
            if (dataConfig.DisplayItem != controlDataConfig.DisplayItem || dataConfig.EnableAudio != controlDataConfig.EnableAudio)
            {
                return false;
            }
            SystemAlertRangeSelectionControlDataConfig rangeSelection = controlDataConfig as SystemAlertRangeSelectionControlDataConfig;
            if (rangeSelection != null)
            {
                return ToStored(rangeSelection, rangeSelection.SelectionRange.MinimumValue, dataConfig) == dataConfig.SelectionRange.LowerValue
                    && ToStored(rangeSelection, rangeSelection.SelectionRange.MaximumValue, dataConfig) == dataConfig.SelectionRange.UpperValue;
            }
            switch (dataConfig.SelectingRangeType)
            {
                case TuningSelectingRangeTypes.LowerValue:
                    return ToStored(controlDataConfig, controlDataConfig.LimitValue, dataConfig) == dataConfig.SelectionRange.LowerValue;
                case TuningSelectingRangeTypes.UpperValue:
                    return ToStored(controlDataConfig, controlDataConfig.LimitValue, dataConfig) == dataConfig.SelectionRange.UpperValue;
                default:
                    return true;
            }
        }

        // A bound of the row as stored: in Celsius, times the precision, rounded.
        internal static int ToStored(SystemAlertControlDataConfig row, float value, SystemAlertDataConfig dataConfig)
        {
            double stored = TemperatureUnitConverter.IsCelsiusUnit(row.Unit) || dataConfig.Type != SensorTypes.Temperature
                            ? value : TemperatureUnitConverter.FahrenheitToCelsius(value);
            return (int)Math.Round(stored * Precision(dataConfig));
        }

        internal static int IndexOf<T>(ushort deviceUUID, IList<T> rows) where T : SystemAlertControlDataConfig
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].DeviceUUID == deviceUUID)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static float LowerBound(SystemAlertDataConfig dataConfig)
        {
            return (float)dataConfig.SelectionRange.LowerValue / Precision(dataConfig);
        }

        internal static float UpperBound(SystemAlertDataConfig dataConfig)
        {
            return (float)dataConfig.SelectionRange.UpperValue / Precision(dataConfig);
        }

        internal static int Precision(SystemAlertDataConfig dataConfig)
        {
            return dataConfig.SelectionRange.Precision == 0 ? 1 : dataConfig.SelectionRange.Precision;
        }

        // The stored bound that is the alert's limit, in Celsius or in whole degrees Fahrenheit; a range alert has none.
        internal static float LimitOf(SystemAlertDataConfig dataConfig, bool bCelsius)
        {
            float limit;
            switch (dataConfig.SelectingRangeType)
            {
                case TuningSelectingRangeTypes.LowerValue:
                    limit = LowerBound(dataConfig);
                    break;
                case TuningSelectingRangeTypes.UpperValue:
                    limit = UpperBound(dataConfig);
                    break;
                default:
                    return 0;
            }
            return bCelsius ? limit : (float)Math.Round(TemperatureUnitConverter.CelsiusToFahrenheit(limit));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
