// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor.Log): the day's log file of the
// hardware-monitor recording, <data folder>/HardwareMonitorLog/yyyy-MM-dd.log, one reading a line:
// detection time, sensor type, device id, value and title, separated by tabs.
using System;
using System.Globalization;
using System.IO;
using System.Text;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor.Log
{
    public static class LogFile
    {
        internal const string DateFormat = "yyyy-MM-dd";
        internal const string Extension = ".log";
        internal const char Separator = '\t';

        internal static string FolderPath
        {
            get
            {
                string folder = Path.Combine(DataFolder.Path, "HardwareMonitorLog");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        internal static string FilePath(string dateText)
        {
            return Path.Combine(FolderPath, dateText + Extension);
        }

        public static void DateToString(DateTime date, out string pDateText)
        {
            pDateText = date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        public static void DateToFilePath(DateTime date, out string pFilePath)
        {
            string dateText;
            DateToString(date, out dateText);
            pFilePath = FilePath(dateText);
        }

        // Appends one scan, every reading stamped with the scan's time, to the log of that time's day.
        internal static void Append(DateTime detectionTime, HardwareMonitoredDataCollection datas)
        {
            string filePath;
            StringBuilder lines = new StringBuilder();
            foreach (HardwareMonitoredData data in datas)
            {
                lines.Append(string.Join(Separator.ToString(), detectionTime.ToString("o", CultureInfo.InvariantCulture),
                    ((int)data.Type).ToString(CultureInfo.InvariantCulture), data.DeviceUUID.ToString(CultureInfo.InvariantCulture),
                    data.Value.ToString("R", CultureInfo.InvariantCulture), data.Title)).Append('\n');
            }
            DateToFilePath(detectionTime, out filePath);
            File.AppendAllText(filePath, lines.ToString());
        }
    }
}
