using System;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    /// <summary>
    /// Whether the history record control is recording; an unset field reads as NoRecord.
    /// </summary>
    public enum HistoryRecordStates
    {
        NoRecord,
        Recording
    }

    /// <summary>
    /// The new state, with the recording's start time and the time of the change.
    /// </summary>
    public class HistoryRecordStateChangedEventArgs : EventArgs
    {
        public HistoryRecordStates NewState { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public delegate void RecordStateChangedEventHandler(object sender, HistoryRecordStateChangedEventArgs e);
}
