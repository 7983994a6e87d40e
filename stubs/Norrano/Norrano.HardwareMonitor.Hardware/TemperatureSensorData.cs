// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware): one reading of a device's temperature sensor.
using System;
using System.Collections.Generic;

namespace Norrano.HardwareMonitor.Hardware
{
    public class TemperatureSensorDataAvailableEventArgs : EventArgs
    {
        public TemperatureSensorDataAvailableEventArgs(List<TemperatureSensorData> data)
        {
            Data = data;
        }

        public List<TemperatureSensorData> Data { get; private set; }
    }

    public class TemperatureSensorData
    {
        public string Title { get; set; } = string.Empty;

        // Celsius.
        public double Value { get; set; }
    }
}
