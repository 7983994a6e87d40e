/*
 * Declares app features as bit flags that combine by bitwise OR, and flyout features as a plain
 * enum.
 */
namespace ThermalConsole
{
    using System;

    [Flags]
    public enum AppFeatures
    {
        /// <summary>
        /// Zero, so no feature bit is set.
        /// </summary>
        Unknown = 0,
        SystemInformation = 1,
        SmartFanAuto = 1 << 1,
        SmartFanAdvanced = 1 << 2,
        SystemAlert = 1 << 3,
        HardwareMonitorRecorder= 1 << 4
    }

    public enum AppFlyoutFeatures 
    {
        Preferences = 0,
        FanPosition= 1,
        FanAndTemperaturePosition = 2
    }
}
