// Stand-in for the maker's older framework (Norrano.EnvironmentControl.HardwareMonitor.Log): the days that have a
// hardware-monitor log, as the engine's LogRecordDirectory lists them.
namespace Norrano.EnvironmentControl.HardwareMonitor.Log
{
    public class LogRecordDirectory : Norrano.Engine.EnvironmentControl.HardwareMonitor.Log.LogRecordDirectory
    {
    }
}
