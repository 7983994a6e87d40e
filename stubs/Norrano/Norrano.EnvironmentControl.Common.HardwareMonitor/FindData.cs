// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): look-ups in a scan's readings.
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    public static class FindData
    {
        public static bool IsAnyExist(SensorTypes sensorType, List<HardwareMonitoredData> datas)
        {
            return datas != null && datas.Exists(data => data.Type == sensorType);
        }

        // Index of the reading of that type and device id; -1 when there is none.
        public static int IndexOf(SensorTypes sensorType, int deviceUUID, ref HardwareMonitoredDataCollection datas)
        {
            return datas.FindIndex(data => data.Type == sensorType && data.DeviceUUID == deviceUUID);
        }

        // Index of the reading of that type and title; -1 when there is none.
        public static int IndexOf(SensorTypes sensorType, string title, ref HardwareMonitoredDataCollection datas)
        {
            return datas.FindIndex(data => data.Type == sensorType && data.Title == title);
        }
    }
}
