namespace ThermalConsole.Utilities.Common.Fan
{
    /// <summary>
    /// Timing shared by the code that sets a fan to a duty and then reads its speed.
    /// </summary>
    internal static class FanSpeedTableManager
    {
        /// <summary>
        /// Milliseconds a fan is given to settle at a new duty before its speed is read.
        /// </summary>
        public const int VAL_MAX_WAIT_TIME = 2000;
    }
}
