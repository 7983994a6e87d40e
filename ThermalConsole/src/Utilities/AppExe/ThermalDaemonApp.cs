namespace ThermalConsole.Utilities.AppExe
{
    /// <summary>
    /// The suite's hidden daemon (thermald.exe, beside ThermalConsole's exe) that runs the software fan
    /// curves and raises the system alerts. A running daemon reads a new alert configuration by itself.
    /// </summary>
    public class ThermalDaemonApp
    {
        private const string STR_EXE_FILE_NAME = "thermald.exe";

        /// <summary>
        /// Starts the daemon unless it already runs.
        /// </summary>
        public bool Start()
        {
            AppProcess oApp = new AppProcess(STR_EXE_FILE_NAME);
            if (oApp.IsProcessExist())
            {
                return true;
            }
            return oApp.Start(false);
        }
    }
}
