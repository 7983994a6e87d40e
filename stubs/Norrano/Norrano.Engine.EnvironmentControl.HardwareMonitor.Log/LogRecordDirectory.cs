// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor.Log): the days that have a
// hardware-monitor log (LogFile) in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor.Log
{
    public class LogRecordDirectory
    {
        // Fills the list with day (yyyy-MM-dd) -> log file path.
        public void GetFiles(ref SortedList<string, string> pLogFiles)
        {
            pLogFiles.Clear();
            foreach (string filePath in Directory.GetFiles(LogFile.FolderPath, "*" + LogFile.Extension))
            {
                string dateText = ToDateString(Path.GetFileName(filePath));
                if (dateText.Length > 0)
                {
                    pLogFiles[dateText] = filePath;
                }
            }
        }

        public string ToDateString(DateTime date)
        {
            string dateText;
            LogFile.DateToString(date, out dateText);
            return dateText;
        }

        // The day of a log file's name; empty for a name that is not a day's log.
        public string ToDateString(string fileName)
        {
            DateTime date;
            if (Path.GetExtension(fileName) != LogFile.Extension
                || !DateTime.TryParseExact(Path.GetFileNameWithoutExtension(fileName), LogFile.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return string.Empty;
            }
            return ToDateString(date);
        }
    }
}
