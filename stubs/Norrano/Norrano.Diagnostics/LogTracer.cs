// Stand-in for the maker's framework (Norrano.Diagnostics): the trace logger, appending its lines to Trace.log in the
// data folder.
using System;
using System.IO;

using Norrano.Simulation;

namespace Norrano.Diagnostics
{
    public enum LogEventTypes
    {
        Information = 0,
        Warning = 1,
        Error = 2,
    }

    public class LogTracer
    {
        private static readonly LogTracer s_logger = new LogTracer();

        private LogTracer()
        {
        }

        public static LogTracer GetLogger()
        {
            return s_logger;
        }

        public void WriteLine(string message, LogEventTypes eventType)
        {
            lock (this)
            {
                try
                {
                    File.AppendAllText(DataFolder.File("Trace.log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, eventType, message, Environment.NewLine));
                }
                catch (IOException)
                {
                    // Another process is appending; the line is dropped rather than holding up the caller.
                }
            }
        }
    }
}
