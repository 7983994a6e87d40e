// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): the readings of one scan.
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    public class HardwareMonitoredDataCollection : List<HardwareMonitoredData>
    {
    }
}
