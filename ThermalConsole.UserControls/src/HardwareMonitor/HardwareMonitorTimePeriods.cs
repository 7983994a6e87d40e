namespace ThermalConsole.UserControls.HardwareMonitor
{
    /// <summary>
    /// Define how long to fetch data since now of the UI is to revice.
    /// </summary>
    public enum HardwareMonitorTimePeriods
    {
        /// <summary>
        /// First member, so an unset field reads as Unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Another name of Unknown: no chart has been shown yet.
        /// </summary>
        None = Unknown,
        History,
        RealTime
    }
}
