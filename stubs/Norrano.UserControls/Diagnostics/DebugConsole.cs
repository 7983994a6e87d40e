// Stand-in for the maker's debug log (Norrano.UserControls.Diagnostics): the older screens' name for Norrano.Diagnostics.DebugConsole, which writes each entry.
using System;
using System.Diagnostics;

namespace Norrano.UserControls.Diagnostics
{
    public static class DebugConsole
    {
        public static void WriteLine(string message, EventLogEntryType entryType)
        {
            global::Norrano.Diagnostics.DebugConsole.WriteLine(message, entryType);
        }

        public static void WriteLine(Exception exception, EventLogEntryType entryType)
        {
            global::Norrano.Diagnostics.DebugConsole.WriteLine(exception, entryType);
        }
    }
}
