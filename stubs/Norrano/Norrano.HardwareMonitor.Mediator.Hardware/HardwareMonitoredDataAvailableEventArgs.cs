// Stand-in for the maker's framework (Norrano.HardwareMonitor.Mediator.Hardware): new readings a mediator has for the
// user interface.
using System;

using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace Norrano.HardwareMonitor.Mediator.Hardware
{
    public class HardwareMonitoredDataAvailableEventArgs : EventArgs
    {
        public HardwareMonitoredDataAvailableEventArgs(HardwareMonitoredDataCollection newData)
        {
            NewData = newData;
        }

        public HardwareMonitoredDataCollection NewData { get; private set; }
    }
}
