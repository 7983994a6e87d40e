namespace Norrano.EasyTune.UserControls
{
    using System;

    /// <summary>
    /// Whether the history record panel is recording.
    /// </summary>
    public enum HistoryRecordStates
    {
        // Not recording: Stop (the panel's own notification), Idle (the host window).
        Stop = 0,
        Idle = 0,

        // Recording: Start (the panel's own notification), Recording (the host window).
        Start = 1,
        Recording = 1,
    }

    /// <summary>
    /// The new record state, with the time the recording began and the time of the change.
    /// </summary>
    public class HistoryRecordStateChangedEventArgs : EventArgs
    {
        public HistoryRecordStates NewState { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
