// Stand-in for the maker's framework (Norrano.HardwareMonitor.Hardware): which use flag is stored when a party asks for
// a new one.
namespace Norrano.HardwareMonitor.Hardware
{
    public static class HardwareMonitorUseFlagRule
    {
        // The user interface: a curve it has just set on the graphics card's input asks sensord to take it up
        // (InUse becomes InUseNeedReset); any other flag stands.
        public static void ToByUserInterface(HardwareMonitorUseFlags newFlag, HardwareMonitorUseFlags sourceFlag, out HardwareMonitorUseFlags pActualFlag)
        {
            pActualFlag = newFlag == HardwareMonitorUseFlags.InUse ? HardwareMonitorUseFlags.InUseNeedReset : newFlag;
        }

        // sensord: it acknowledges a reset the user interface asked for (InUse becomes InUseResetted), and cannot drop a
        // flag the user interface has just set (NotInUse leaves InUseNeedReset); otherwise the new flag stands.
        public static void ToByBackgroundThread(HardwareMonitorUseFlags newFlag, HardwareMonitorUseFlags sourceFlag, out HardwareMonitorUseFlags pActualFlag)
        {
            pActualFlag = newFlag;
            if (sourceFlag == HardwareMonitorUseFlags.InUseNeedReset)
            {
                pActualFlag = newFlag == HardwareMonitorUseFlags.NotInUse ? HardwareMonitorUseFlags.InUseNeedReset : HardwareMonitorUseFlags.InUseResetted;
            }
        }
    }
}
