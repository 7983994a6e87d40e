// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor): where the engine module reads
// its sensors from. Every source reads the one simulated board here; the value is only kept.
namespace Norrano.Engine.EnvironmentControl.HardwareMonitor
{
    public enum HardwareMonitorSourceTypes
    {
        // Not initialized yet (ThermalConsole hardware-monitor window, ThermalConsole.UserControls live chart).
        None = 0,

        // The engine's default reading (Norrano.EasyTune.UserControls history panel, ThermalConsole system alert page before it switches to SmartGuardian).
        Default = 1,

        // The remaining sources are kept apart: each caller names the one it wants.
        Allowed = 2,
        IP = 3,
        Native = 4,
        HwRegister = 5,
        SmartGuardian = 6,
        HKLMHTMLFILE = 7,
        EasyTuneEngine = 8,
    }
}
