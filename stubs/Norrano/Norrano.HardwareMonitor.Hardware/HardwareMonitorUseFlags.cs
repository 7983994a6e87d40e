// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware): whether a fan curve uses the graphics card's
// temperature, so that sensord must feed it; the user interface and sensord hand the flag to each other.
using System;

namespace Norrano.HardwareMonitor.Hardware
{
    public enum HardwareMonitorUseFlags
    {
        // Not used: NotInUse, None (ThermalConsole writes it for a CPU input).
        NotInUse = 0,
        None = 0,

        InUse = 1,
        Use = 1,

        // The user interface has changed the curve and asks sensord to take it up; sensord answers InUseResetted.
        InUseNeedReset = 2,
        InUseResetted = 3,
    }

    public class HardwareMonitorUseFlagChangedEventArgs : EventArgs
    {
        public HardwareMonitorUseFlagChangedEventArgs(HardwareMonitorUseFlags useFlags)
        {
            UseFlags = useFlags;
        }

        public HardwareMonitorUseFlags UseFlags { get; private set; }
    }
}
