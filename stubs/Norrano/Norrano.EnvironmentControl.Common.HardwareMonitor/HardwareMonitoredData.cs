// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): one sensor reading.
namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    public class HardwareMonitoredData
    {
        public SensorTypes Type { get; set; }

        public string Title { get; set; }

        public double Value { get; set; }
    }
}
