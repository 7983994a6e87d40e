// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor.Log): the watcher of the log
// folder; the history panel only releases it, and holds none.
using System;

namespace Norrano.EnvironmentControl.HardwareMonitor.Log
{
    public class MonitorLogRecordFileChange : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
