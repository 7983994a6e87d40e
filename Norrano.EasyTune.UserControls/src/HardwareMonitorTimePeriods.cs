namespace Norrano.EasyTune.UserControls
{
    /// <summary>
    /// What the history record panel shows: the live recording or a recorded day.
    /// </summary>
    public enum HardwareMonitorTimePeriods
    {
        Unknown = 0,
        History = 1,
        RealTime = 2,
    }
}
