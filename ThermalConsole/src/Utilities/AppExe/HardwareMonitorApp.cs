namespace ThermalConsole.Utilities.AppExe
{
    /// <summary>
    /// The suite's hardware-monitor program (HwmConsole.exe, beside ThermalConsole's exe).
    /// </summary>
    public class HardwareMonitorApp
    {
        private const string STR_EXE_FILE_NAME = "HwmConsole.exe";

        /// <summary>
        /// Starts the program, or brings its window to the front when it already runs.
        /// </summary>
        public bool Start()
        {
            AppProcess oApp = new AppProcess(STR_EXE_FILE_NAME);
            if (oApp.IsProcessExist())
            {
                oApp.ForceWindowToTop();
                return true;
            }
            return oApp.Start(true);
        }
    }
}
