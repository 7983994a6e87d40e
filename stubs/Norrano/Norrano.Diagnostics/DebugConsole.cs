// Stand-in for the maker's framework (Norrano.Diagnostics): the programs' debug output, written to the debugger and
// the console with the entry type in front.
using System;
using System.Diagnostics;

namespace Norrano.Diagnostics
{
    public static class DebugConsole
    {
        public static void WriteLine(string message)
        {
            WriteLine(message, EventLogEntryType.Information);
        }

        public static void WriteLine(string message, EventLogEntryType entryType)
        {
            string line = string.Format("{0:HH:mm:ss} [{1}] {2}", DateTime.Now, entryType, message);
            Debug.WriteLine(line);
            Console.WriteLine(line);
        }

        public static void WriteLine(Exception exception, EventLogEntryType entryType)
        {
            WriteLine(exception == null ? string.Empty : exception.ToString(), entryType);
        }
    }
}
