// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): one sensor reading.
namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    public class HardwareMonitoredData
    {
        public SensorTypes Type { get; set; }

        public string Title { get; set; }

        public double Value { get; set; }

        // The sensor's id on its board: its type number in the high byte, its index in the low byte.
        public ushort DeviceUUID { get; set; }

        public string Unit { get; set; }

        public System.DateTime DetectionTime { get; set; }

        public bool DisplayItem { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
