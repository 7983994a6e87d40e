// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware): look-ups in a device's sensor readings.
using System.Collections.Generic;

namespace Norrano.HardwareMonitor.Hardware
{
    public static class FindSensorData
    {
        // Index of the hottest reading; -1 when there is none.
        public static int IndexOfMax(List<TemperatureSensorData> datas)
        {
            int index = -1;
            for (int i = 0; i < datas.Count; i++)
            {
                if (index < 0 || datas[i].Value > datas[index].Value)
                {
                    index = i;
                }
            }
            return index;
        }
    }
}
