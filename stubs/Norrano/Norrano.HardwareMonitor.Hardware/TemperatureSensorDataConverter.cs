// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware): a device's reading as the value of one of the
// fan controller's external temperature input slots.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;

namespace Norrano.HardwareMonitor.Hardware
{
    public static class TemperatureSensorDataConverter
    {
        public static void To(TemperatureSensorData data, int slotIndex, ref SmartFanTemperatureInputData pInputData)
        {
            pInputData.Index = slotIndex;
            pInputData.Value = data.Value;
        }
    }
}
