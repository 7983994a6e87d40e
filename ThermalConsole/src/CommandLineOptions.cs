/*
 * Reports whether the -hardwaremonitor switch is on the process command line, matching it
 * case-insensitively under the invariant culture.
 */
using System;
using System.Globalization;
using System.Security.AccessControl;

namespace ThermalConsole
{
    static class CommandLineOptions
    {
        static string STR_CMDARG_HARDWAREMONITOR = "-hardwaremonitor";

        public static bool IsShowHardwareMonitor()
        {
            bool show = false;
            // GetCommandLineArgs includes the program path as element zero, so that is compared
            // too; the loop stops at the first match.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (String.Compare(arg, STR_CMDARG_HARDWAREMONITOR, true, CultureInfo.InvariantCulture) == 0)
                {
                    show = true;
                    break;
                }
            }

            return show;
        }
    }
}
