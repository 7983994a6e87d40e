// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor.Log): writes each scan to the
// day's hardware-monitor log, the same files that the engine's log classes read (LogFile).
using System;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using LogFile = Norrano.Engine.EnvironmentControl.HardwareMonitor.Log.LogFile;

namespace Norrano.EnvironmentControl.HardwareMonitor.Log
{
    public class LogRecord
    {
        // The file last written; empty before the first scan.
        public string FileName { get; private set; } = string.Empty;

        public void Log(ref HardwareMonitoredDataCollection pMonitoredDatas)
        {
            DateTime detectionTime = DateTime.Now;
            string filePath;
            LogFile.Append(detectionTime, pMonitoredDatas);
            LogFile.DateToFilePath(detectionTime, out filePath);
            FileName = filePath;
        }
    }
}
