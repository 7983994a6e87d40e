// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): the stored alert setting of one
// sensor (SystemAlertDataConfigSimpleStream keeps them).
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertDataConfig
    {
        // The reading it watches: its device id and type.
        public ushort DeviceUUID { get; set; }

        public SensorTypes Type { get; set; }

        public string Title { get; set; } = string.Empty;

        public string Unit { get; set; } = string.Empty;

        // The alert is on.
        public bool DisplayItem { get; set; }

        public bool EnableAudio { get; set; }

        public SystemAlertSelectionRange SelectionRange { get; set; } = new SystemAlertSelectionRange();

        public TuningSelectingRangeTypes SelectingRangeType { get; set; }

        // True when the value is outside the alert's limit.
        public bool IsExceeded(double value)
        {
            double precision = SystemAlertControlDataConfig.Precision(this);
            bool below = value < SelectionRange.LowerValue / precision;
            bool above = value > SelectionRange.UpperValue / precision;
            switch (SelectingRangeType)
            {
                case TuningSelectingRangeTypes.LowerValue:
                    return below;
                case TuningSelectingRangeTypes.UpperValue:
                    return above;
                default:
                    return below || above;
            }
        }

        // Index of the setting of that device id; -1 when there is none.
        public static int IndexOf(ushort deviceUUID, ref List<SystemAlertDataConfig> configs)
        {
            return configs.FindIndex(config => config.DeviceUUID == deviceUUID);
        }
    }
}
