// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor.Log): reads a day's
// hardware-monitor log (LogFile) back into readings, as they were recorded.
using System;
using System.Globalization;
using System.IO;

using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor.Log
{
    public class LogRecordDecoder
    {
        // Fills the collection with the readings of the day (yyyy-MM-dd), oldest first; a line cut short is left out.
        public void GetHardwareMonitorDatas(string dateText, ref HardwareMonitoredDataCollection pMonitoredDatas)
        {
            pMonitoredDatas.Clear();
            string filePath = LogFile.FilePath(dateText);
            if (!File.Exists(filePath))
            {
                return;
            }
            using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split(LogFile.Separator);
                    if (fields.Length != 5)
                    {
                        continue;
                    }
                    pMonitoredDatas.Add(new HardwareMonitoredData
                    {
                        DetectionTime = DateTime.Parse(fields[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                        Type = (SensorTypes)int.Parse(fields[1], CultureInfo.InvariantCulture),
                        DeviceUUID = ushort.Parse(fields[2], CultureInfo.InvariantCulture),
                        Value = double.Parse(fields[3], CultureInfo.InvariantCulture),
                        Title = fields[4],
                    });
                }
            }
        }
    }
}
