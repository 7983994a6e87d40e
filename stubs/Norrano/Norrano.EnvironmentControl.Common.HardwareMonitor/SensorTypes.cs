// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.HardwareMonitor): the kinds of sensor reading.
namespace Norrano.EnvironmentControl.Common.HardwareMonitor
{
    // The charts title their axes and legends with ToString(), which gives one name of a group of aliases: on .NET 10
    // Unknown, Voltage, Fan, Clock and Flow.
    public enum SensorTypes
    {
        // No sensor type: Unknown, None (Norrano.OxyPlotControls selectable chart), Default (ThermalConsole.UserControls: the key of the time axis), Undefined (Norrano.EasyTune.UserControls).
        Unknown = 0,
        None = 0,
        Default = 0,
        Undefined = 0,

        Temperature = 1,

        // Volt (ThermalConsole.UserControls history chart) and Voltage.
        Voltage = 2,
        Volt = 2,

        // Fan tachometer readings in RPM: Fan, FAN (Norrano.EasyTune.UserControls chart settings), FanSpeed (ThermalConsole.UserControls), FanTachometers (ThermalConsole.UserControls).
        Fan = 3,
        FAN = 3,
        FanSpeed = 3,
        FanTachometers = 3,

        // Clock in MHz: Clock, Frequency (Norrano.OxyPlotControls selectable chart).
        Clock = 4,
        Frequency = 4,

        // Coolant flow in LPM/GPM: Flow, WaterFlow (Norrano.OxyPlotControls OxyPlotConfig), FlowRate (ThermalConsole), and CPU, which the
        // Norrano.OxyPlotControls selectable chart handles as the flow sensor (LPM/GPM unit, flow factor, 0-20 axis).
        Flow = 5,
        WaterFlow = 5,
        FlowRate = 5,
        CPU = 5,

        Power = 6,
        Load = 7,
        Current = 8,
        Sound = 9,
        Other = 10,
        Device = 11,
        Performance = 12,

        // The fan controller (ThermalConsole calibration asks its title); kept apart from Fan as the code does not show they are one.
        FanControl = 13,

        // A reading Norrano.EasyTune.UserControls's charts skip.
        Reserved = 14,
    }
}
