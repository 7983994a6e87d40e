// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor.Log): finds the decoder of a
// day's hardware-monitor log (LogFile).
using System.IO;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor.Log
{
    public class FindLogRecordDecoder
    {
        // pDecoder is null when the day (yyyy-MM-dd) has no log.
        public bool Find(string dateText, out LogRecordDecoder pDecoder)
        {
            pDecoder = File.Exists(LogFile.FilePath(dateText)) ? new LogRecordDecoder() : null;
            return pDecoder != null;
        }
    }
}
