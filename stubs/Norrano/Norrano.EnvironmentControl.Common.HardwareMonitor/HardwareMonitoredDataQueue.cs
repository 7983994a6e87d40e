// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): smooths a jumpy reading (the
// noise level) over the last few scans.
using System.Collections.Generic;
using System.Linq;

namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    public class HardwareMonitoredDataQueue
    {
        private const int Length = 5;

        private readonly Dictionary<string, Queue<double>> m_values = new Dictionary<string, Queue<double>>();

        // Queues the reading and hands back a copy whose value is the mean of the last readings of the same sensor.
        public void Enqueue(HardwareMonitoredData newData, out HardwareMonitoredData pComputedData)
        {
            Queue<double> values;
            string key = newData.Type + "/" + newData.Title;
            if (!m_values.TryGetValue(key, out values))
            {
                values = new Queue<double>();
                m_values[key] = values;
            }
            values.Enqueue(newData.Value);
            if (values.Count > Length)
            {
                values.Dequeue();
            }

            pComputedData = (HardwareMonitoredData)newData.Clone();
            pComputedData.Value = System.Math.Round(values.Average(), 1);
        }
    }
}
