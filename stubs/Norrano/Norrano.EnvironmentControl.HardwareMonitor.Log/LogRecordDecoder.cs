// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor.Log): reads a day's
// hardware-monitor log back, as the engine's LogRecordDecoder does, and names a day as the log files do.
using System;

using LogFile = Norrano.Engine.EnvironmentControl.HardwareMonitor.Log.LogFile;

namespace Norrano.EnvironmentControl.HardwareMonitor.Log
{
    public class LogRecordDecoder : Norrano.Engine.EnvironmentControl.HardwareMonitor.Log.LogRecordDecoder
    {
        public string ToDateString(DateTime date)
        {
            string dateText;
            LogFile.DateToString(date, out dateText);
            return dateText;
        }
    }
}
