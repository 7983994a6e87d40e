// Stand-in for the maker's hardware-monitor recording service and its wrapper: no Windows service; an in-process timer
// reads the simulated board through HardwareMonitorControlModule every interval and appends the readings to the day's
// log (Log.LogFile) until the duration ends. The recording's start, interval and duration are kept in the data folder
// (HardwareMonitorRecord.json), so a recording goes on when its control is loaded again or the program restarts.
using System;
using System.Threading;

using Norrano.Engine.EnvironmentControl.HardwareMonitor.Log;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor
{
    public class HardwareMonitorRecordServiceWrapper
    {
        private const string FileName = "HardwareMonitorRecord.json";

        // The one running recording of this process, shared by every wrapper.
        private static readonly object s_lock = new object();
        private static Timer s_recordTimer;
        private static DateTime s_endTime;
        private static HardwareMonitorControlModule s_hardwareMonitor;

        public bool IsServiceRunning()
        {
            lock (s_lock)
            {
                return s_recordTimer != null;
            }
        }

        // Starts recording as the stored config says; false when it holds no recording with time left.
        public bool StartService()
        {
            DateTime startTime;
            int interval, duration;
            TimeSpan remaining;
            ReadConfig(out startTime, out interval, out duration, out remaining);
            if (remaining == TimeSpan.Zero || interval <= 0)
            {
                return false;
            }
            lock (s_lock)
            {
                if (s_recordTimer == null)
                {
                    if (s_hardwareMonitor == null)
                    {
                        s_hardwareMonitor = new HardwareMonitorControlModule();
                        s_hardwareMonitor.Initialize(HardwareMonitorSourceTypes.HwRegister);
                    }
                    s_endTime = DateTime.Now + remaining;
                    s_recordTimer = new Timer(RecordTimer_Elapsed, null, TimeSpan.Zero, TimeSpan.FromSeconds(interval));
                }
            }
            return true;
        }

        public void StopService()
        {
            lock (s_lock)
            {
                if (s_recordTimer != null)
                {
                    s_recordTimer.Dispose();
                    s_recordTimer = null;
                }
            }
        }

        // recordInterval in seconds, recordDuration in hours.
        public void WriteConfig(DateTime startTime, int recordInterval, int recordDuration)
        {
            StoredFile.Save(FileName, new RecordConfig { StartTime = startTime, Interval = recordInterval, Duration = recordDuration });
        }

        // pRemaining is the time left of the stored recording, zero when there is none or it has ended.
        public void ReadConfig(out DateTime pStartTime, out int pRecordInterval, out int pRecordDuration, out TimeSpan pRemaining)
        {
            RecordConfig config = StoredFile.Load<RecordConfig>(FileName);
            pStartTime = config.StartTime;
            pRecordInterval = config.Interval;
            pRecordDuration = config.Duration;
            pRemaining = config.StartTime + TimeSpan.FromHours(config.Duration) - DateTime.Now;
            if (config.Duration == 0 || pRemaining < TimeSpan.Zero)
            {
                pRemaining = TimeSpan.Zero;
            }
        }

        public void ClearConfig()
        {
            StoredFile.Delete(FileName);
        }

        private static void RecordTimer_Elapsed(object state)
        {
            lock (s_lock)
            {
                if (s_recordTimer == null)
                {
                    return;
                }
                DateTime now = DateTime.Now;
                if (now >= s_endTime)
                {
                    s_recordTimer.Dispose();
                    s_recordTimer = null;
                    return;
                }
                HardwareMonitoredDataCollection datas = new HardwareMonitoredDataCollection();
                s_hardwareMonitor.GetCurrentMonitoredData(ref datas, false, false);
                LogFile.Append(now, datas);
            }
        }

        private class RecordConfig
        {
            public DateTime StartTime { get; set; }

            public int Interval { get; set; }

            public int Duration { get; set; }
        }
    }
}
