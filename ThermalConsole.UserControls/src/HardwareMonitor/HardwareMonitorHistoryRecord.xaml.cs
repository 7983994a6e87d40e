/*
 * A WPF user control that records hardware-monitor sensor readings for a chosen length of time and
 * plots them with OxyPlot, either as a live chart or as a saved history chart for one date. Three
 * timers work together while recording runs. A dispatcher timer takes a sample every
 * RecordInterval seconds. A System.Timers.Timer ends the recording when the duration is over. A
 * second dispatcher timer shows the time elapsed since RecordStartTime. A recording starts through
 * StartRecordProcedure, either from scratch or by continuing from the configuration kept by the
 * record service manager, and reaches StartRecord, which starts the timers and takes one sample at
 * once. StopRecordProcedure stops the service, clears that configuration and stops the timers.
 * Each sample also keeps the date-to-log-file map, m_logFiles, in step with the RecordDays combo
 * list.
 */
using Norrano.Diagnostics;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.Engine.EnvironmentControl.HardwareMonitor.Log;
using Microsoft.Win32;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Norrano.SkinColor;
using System.Timers;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;
using System.IO;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    /// <summary>
    /// HardwareMonitorHistoryRecordUserControl.xaml 的互動邏輯
    /// </summary>

    #region Partial Class - HardwareMonitorHistoryRecordUserControl

    public partial class HardwareMonitorHistoryRecordUserControl : UserControl, IDisposable
    {
        #region Interface

        #region Timer

        /// <summary>
        /// Makes the sampling timer run every newScanTime seconds and stores that value in
        /// RecordInterval. If the timer already runs at that interval, nothing happens. If it is
        /// stopped at that interval, it is only started. If the interval differs, the timer is
        /// stopped, given the new interval and started. For example, with a timer running every 10
        /// s and newScanTime 5, the timer is stopped, set to 5 s and started again.
        /// </summary>
        private void StartRecordingTimer(int newScanTime)
        {
            TimeSpan scanInterval = TimeSpan.Zero;

            // With no timer instance the method does nothing, and RecordInterval is left
            // unchanged.
            if (null == m_hardwareMonitorDispatcherTimer)
            {
                return;
            }
            if (newScanTime != this.RecordInterval)
            {
                this.RecordInterval = newScanTime;
            }

            scanInterval = TimeSpan.FromSeconds(newScanTime);

            // CompareTo returns 0 only for equal intervals. A timer that is already running at the
            // requested interval is left alone, so its current period is not restarted.
            if (m_hardwareMonitorDispatcherTimer.Interval.CompareTo(scanInterval) == 0)
            {
                if (m_hardwareMonitorDispatcherTimer.IsEnabled)
                {
                    return;
                }
            }
            else
            {
                // The timer is stopped before its Interval is replaced. Control then falls through
                // to Start, so the timer always ends up running.
                if (m_hardwareMonitorDispatcherTimer.IsEnabled)
                {
                    m_hardwareMonitorDispatcherTimer.Stop();
                }
                m_hardwareMonitorDispatcherTimer.Interval = scanInterval;
            }

            m_hardwareMonitorDispatcherTimer.Start();
        }

        /// <summary>
        /// Changes the sampling period without changing whether the timer runs. A running timer is
        /// stopped, given the new interval and restarted. A stopped timer only receives the new
        /// interval and stays stopped. Unlike StartRecordingTimer, it does not touch
        /// RecordInterval. OnRecordIntervalChanged uses it for that reason. Example: a stopped
        /// timer at 5 s with newScanTime 10 becomes a stopped timer at 10 s.
        /// </summary>
        private void ChangeInterval4RecordingTimer(int newScanTime)
        {
            int interval = 0;
            TimeSpan scanInterval = TimeSpan.Zero;
            bool bRestart = false;

            if (null == m_hardwareMonitorDispatcherTimer)
            {
                return;
            }

            interval = newScanTime;

            scanInterval = TimeSpan.FromSeconds(interval);

            // Same interval: nothing to change, and the running state stays as it is.
            if (m_hardwareMonitorDispatcherTimer.Interval.CompareTo(scanInterval) == 0)
            {
                return;
            }

            if (m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                m_hardwareMonitorDispatcherTimer.Stop();
                bRestart = true;
            }
            m_hardwareMonitorDispatcherTimer.Interval = scanInterval;

            if (bRestart)
            {
                m_hardwareMonitorDispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Stops the sampling timer. It is a no-op when there is no timer or when the timer is
        /// already stopped.
        /// </summary>
        private void StopRecordingTimer()
        {
            if (null == m_hardwareMonitorDispatcherTimer)
            {
                return;
            }

            if (false == m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }
            m_hardwareMonitorDispatcherTimer.Stop();
        }

        /// <summary>
        /// Returns false when there is no timer. LogFileMonitor_FileChanged uses this to ignore
        /// file changes while no recording is running.
        /// </summary>
        private bool CheckRecordingTimerRunning()
        {
            bool isRunning = false;

            if (null == m_hardwareMonitorDispatcherTimer)
            {
                return isRunning;
            }

            isRunning = m_hardwareMonitorDispatcherTimer.IsEnabled;
            return isRunning;
        }

        /// <summary>
        /// Starts the countdown that ends a recording. When no timer exists, a zero duration
        /// creates no timer, so the recording runs until it is stopped by hand. Otherwise the timer
        /// is built with the duration in milliseconds; for example, 2 hours gives 7,200,000 ms.
        /// When a timer already exists, Stop followed by Start restarts its countdown from its full
        /// current interval, and tsRecordDuration is ignored.
        /// </summary>
        private void StartRecordDurationTimer(TimeSpan tsRecordDuration)
        {
            double durationInMsec = 0.0;

            if (null == m_recordDurationTimer)
            {
                if (TimeSpan.Zero == tsRecordDuration)
                {
                    return;
                }
                durationInMsec = tsRecordDuration.TotalMilliseconds;
                m_recordDurationTimer = new System.Timers.Timer(durationInMsec);
                m_recordDurationTimer.Elapsed += new ElapsedEventHandler(RecordDurationTimer_Elapsed);
                m_recordDurationTimer.Start();
            }
            else
            {
                m_recordDurationTimer.Stop();
                m_recordDurationTimer.Start();
            }
        }

        /// <summary>
        /// Disposes the countdown timer and sets the field to null. A later
        /// StartRecordDurationTimer call then builds a new timer with the new duration instead of
        /// restarting the old one.
        /// </summary>
        private void StopRecordDurationTimer()
        {
            if (null == m_recordDurationTimer)
            {
                return;
            }

            m_recordDurationTimer.Stop();
            m_recordDurationTimer.Dispose();
            m_recordDurationTimer = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread when the recording duration has passed. It removes its own
        /// timer first, so the default auto-reset cannot fire it a second time. It then stops the
        /// recording and posts the control disabling to the UI dispatcher, because controls cannot
        /// be touched from this thread. Any exception is only logged.
        /// </summary>
        private void RecordDurationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            System.Timers.Timer timer = null;

            timer = sender as System.Timers.Timer;
            if (null == timer)
            {
                return;
            }

            try
            {
                StopRecordDurationTimer();

                //Stop Record
                StopRecordProcedure();

                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    EnableControlObjects(false);
                }));
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// RecordStartTime is set only when the counter is not already running. A second call
        /// during a recording therefore keeps the original start time that the elapsed-time text is
        /// measured from.
        /// </summary>
        private void StartRecordCountTimer(DateTime recordStartTime)
        {
            if (null == m_recordCountDispatcherTimer)
            {
                return;
            }

            if (m_recordCountDispatcherTimer.IsEnabled)
            {
                return;
            }

            this.RecordStartTime = recordStartTime;
            m_recordCountDispatcherTimer.Start();
        }

        /// <summary>
        /// Stops the elapsed-time counter. It does nothing if the counter is missing or already
        /// stopped.
        /// </summary>
        private void StopRecordCountTimer()
        {
            if (null == m_recordCountDispatcherTimer)
            {
                return;
            }

            if (false == m_recordCountDispatcherTimer.IsEnabled)
            {
                return;
            }
            m_recordCountDispatcherTimer.Stop();
        }

        /// <summary>
        /// Returns false when the counter timer does not exist.
        /// </summary>
        private bool CheckRecordCountTimerRunning()
        {
            bool isRunning = false;

            if (null == m_recordCountDispatcherTimer)
            {
                return isRunning;
            }

            isRunning = m_recordCountDispatcherTimer.IsEnabled;
            return isRunning;
        }
        #endregion 

        #region Record Days Control
        /// <summary>
        /// Adds a date and its log file path to m_logFiles and puts a new combo item for that date
        /// at the top of RecordDays. Empty arguments, a missing list, or a date already in the map
        /// leave everything unchanged. Example: RecordDays [D2, D1] plus D3 becomes [D3, D2, D1],
        /// and D3 is selected.
        /// </summary>
        private void AddRecordLogFile(string targetDate, string targetFilePath)
        {
            if (0 == targetDate.Length || 0 == targetFilePath.Length)
            {
                return;
            }

            if (null == this.RecordDays)
            {
                return;
            }

            if (this.m_logFiles.ContainsKey(targetDate))
            {
                return;
            }

            try
            {
                m_logFiles.Add(targetDate, targetFilePath);

                List<ComboBoxItem> logFileNames = null;
                ComboBoxItem comboxItem = new ComboBoxItem();
                comboxItem.Content = targetDate;
                // The list is copied, cleared and refilled with the new item first. This puts the
                // new date at index 0 without disturbing the order of the existing items.
                logFileNames = this.RecordDays.ToList();
                this.RecordDays.Clear();
                this.RecordDays.Add(comboxItem);
                foreach (var item in logFileNames)
                {
                    this.RecordDays.Add(item);
                }

                // Selecting index 0 shows the date that was just added.
                _cmbRecordDate.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Works out the index at which targetDate would sit if the item texts were sorted in
        /// descending order. An empty list gives 0, and an empty date gives -1. All item texts plus
        /// targetDate are sorted with the default string comparer, and the method returns the index
        /// of the first case-insensitive match. Example: items "c" and "a" with target "b" sort to
        /// c, b, a, which gives 1.
        /// </summary>
        private int FindInsertPosition4RecordDays(string targetDate)
        {
            int insertPos = 0;
            int ordinalNumber = 0;

            if (0 == this.RecordDays.Count)
            {
                return insertPos;
            }

            if (0 == targetDate.Length)
            {
                insertPos = -1;
                return insertPos;
            }

            List<string> comboxItems = new List<string>();
            string itemString = null;

            foreach (ComboBoxItem item in this.RecordDays)
            {
                itemString = item.Content as string;
                comboxItems.Add(itemString);
            }
            comboxItems.Add(targetDate);

            ordinalNumber = 0;
            var seq = comboxItems.OrderByDescending(t => t);
            insertPos = -1;
            foreach (var t in seq)
            {
                if (0 != string.Compare(targetDate, t, true))
                {
                    ordinalNumber++;
                    continue;
                }

                insertPos = ordinalNumber;
                break;
            }

            return insertPos;
        }

        /// <summary>
        /// Removes one recorded date. For any date other than today's, the date leaves m_logFiles
        /// and the combo list, and the selection moves to a nearby item. For today's date the entry
        /// stays in both, and the method goes on only if that date is in the map. In both cases the
        /// log file is then deleted if it exists. Today's date is found with the same ToDateString
        /// formatting used for the keys, and it must match exactly, including case.
        /// </summary>
        private void RemoveRecordLogFile(string targetDate, string targetFilePath)
        {
            string nowDate = string.Empty;
            string itemString = string.Empty;
            int itemPos = 0;

            if (0 == targetDate.Length || 0 == targetFilePath.Length)
            {
                return;
            }

            if (null == this.RecordDays || 0 == this.RecordDays.Count)
            {
                return;
            }

            try
            {
                nowDate = m_logDirectoryMgr.ToDateString(DateTime.Now);
                if (0 == string.Compare(nowDate, targetDate))
                {
                    if (false == this.m_logFiles.ContainsKey(targetDate))
                    {
                        return;
                    }
                }
                else
                {
                    this.m_logFiles.Remove(targetDate);
                    for (itemPos = 0; itemPos < this.RecordDays.Count; itemPos++)
                    {
                        itemString = this.RecordDays[itemPos].Content as string;
                        if (0 == string.Compare(itemString, targetDate))
                        {
                            this.RecordDays.RemoveAt(itemPos);
                            break;
                        }
                    }

                    // The selection stays at the removed position, or moves to the last item if
                    // that position is now past the end. Example: removing D1 from [D3, D2, D1]
                    // leaves pos 2 and a count of 2, so D2 at index 1 is selected. If the date was
                    // not found, the loop ends with itemPos equal to Count, and the last item is
                    // selected.
                    if (0 < this.RecordDays.Count)
                    {
                        if (itemPos >= this.RecordDays.Count)
                        {
                            itemPos = this.RecordDays.Count - 1;
                        }
                        _cmbRecordDate.SelectedIndex = itemPos;
                    }
                }

                // For today's date this deletes the file while its combo entry and map entry
                // remain.
                if (File.Exists(targetFilePath))
                {
                    File.Delete(targetFilePath);
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }
        #endregion

        #region Private routines

        #region Record Procedure
        /// <summary>
        /// RecordState is set before the subscriber check, so code that polls RecordState sees the
        /// new state even when nobody listens to the event. EndTime is the time the notification is
        /// raised. StartRecord and StopRecordProcedure post their calls to this method through the
        /// UI dispatcher.
        /// </summary>
        private void NotifyStateRecordChanged(HistoryRecordStates newRecordState)
        {
            this.RecordState = newRecordState;

            if (null == this.RecordStateChanged)
            {
                return;
            }

            HistoryRecordStateChangedEventArgs eventArgs = new HistoryRecordStateChangedEventArgs();
            eventArgs.NewState = newRecordState;
            eventArgs.BeginTime = this.RecordStartTime;
            eventArgs.EndTime = DateTime.Now;
            this.RecordStateChanged(this, eventArgs);
        }

        /// <summary>
        /// A path counts as new when it is not among the values of m_logFiles. Values are compared,
        /// not date keys.
        /// </summary>
        private bool CheckNewLogFile(string fileName)
        {
            bool isnew = false;
            int position = -1;

            position = this.m_logFiles.IndexOfValue(fileName);
            isnew = (position == -1);
            return isnew;
        }

        /// <summary>
        /// Chooses between starting a fresh recording and continuing a saved one. The continue path
        /// enables the controls when it succeeds. Both inner methods rethrow their exceptions, so
        /// any failure is printed here and the method returns false.
        /// </summary>
        private bool StartRecordProcedure(bool bNewRecord)
        {
            bool ret = false;

            try
            {
                if (bNewRecord)
                {
                    ret = StartRecordProcedure4NewRecord();
                }
                else
                {
                    ret = StartRecordProcedure4Continue();
                    if (ret)
                    {
                        EnableControlObjects(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Starts a fresh recording. The record service is stopped before the configuration is
        /// rewritten with the current time, RecordInterval and RecordDuration, and started again
        /// afterwards. RecordDuration is treated as hours; for example, 3 gives a 3-hour countdown.
        /// A duration of 0 gives TimeSpan.Zero, so no countdown timer is made. The method returns
        /// false only when there is no service manager.
        /// </summary>
        private bool StartRecordProcedure4NewRecord()
        {
            bool ret = false;
            DateTime recordStartTime = DateTime.Now;
            TimeSpan tsRecordDuration = TimeSpan.Zero;
            int recordInterval = 0;
            int recordDuration = 0;


            if (null == m_hwmRecordServiceMgr)
            {
                return ret;
            }

            try
            {
                if (m_hwmRecordServiceMgr.IsServiceRunning())
                {
                    m_hwmRecordServiceMgr.StopService();
                }

                recordStartTime = DateTime.Now;
                recordInterval = this.RecordInterval;
                recordDuration = this.RecordDuration;
                m_hwmRecordServiceMgr.WriteConfig(recordStartTime, recordInterval, recordDuration);
                if (false == m_hwmRecordServiceMgr.IsServiceRunning())
                {
                    m_hwmRecordServiceMgr.StartService();
                }

                ShowSymbol4PlotModel(this.SensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);
                tsRecordDuration = TimeSpan.FromHours(recordDuration);
                // This overload stamps the counter with a new DateTime.Now, not with the
                // recordStartTime that was written to the configuration.
                StartRecord(this.RecordInterval, tsRecordDuration);
                ret = true;
            }
            catch
            {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Continues a recording from the configuration that the service manager reads back. A zero
        /// duration TimeSpan means there is nothing to continue, and the method returns false. If
        /// the service is not running and cannot be started, the method also returns false.
        /// Otherwise the saved interval, duration and start time are restored to the properties.
        /// </summary>
        private bool StartRecordProcedure4Continue()
        {
            bool ret = false;
            DateTime recordStartTime = DateTime.Now;
            TimeSpan tsRecordDuration = TimeSpan.Zero;
            int recordInterval = 0;
            int recordDuration = 0;

            if (null == m_hwmRecordServiceMgr)
            {
                return ret;
            }

            try
            {
                m_hwmRecordServiceMgr.ReadConfig(out recordStartTime, out recordInterval, out recordDuration, out tsRecordDuration);
                if (TimeSpan.Zero == tsRecordDuration)
                {
                    return ret;
                }

                if (false == m_hwmRecordServiceMgr.IsServiceRunning())
                {
                    ret = m_hwmRecordServiceMgr.StartService();
                }
                else
                {
                    ret = true;
                }

                if (false == ret)
                {
                    return ret;
                }
                this.RecordInterval = recordInterval;
                this.RecordDuration = recordDuration;
                this.RecordStartTime = recordStartTime;

                ShowSymbol4PlotModel(this.SensorType, ref m_realtimePlotModel, ref m_realtimeVisibleList);
                // The saved start time is passed on, so the elapsed-time counter continues from
                // when the recording first began rather than from now.
                StartRecord(recordStartTime, recordInterval, tsRecordDuration);
            }
            catch
            {
                throw;
            }
            return ret;
        }
        
        /// <summary>
        /// Uses the current time as the recording start.
        /// </summary>
        private void StartRecord(int recordInterval, TimeSpan recordDuration)
        {
            StartRecord(System.DateTime.Now, recordInterval, recordDuration);
        }

        /// <summary>
        /// Switches the chart to live mode and starts all three timers. The live series are always
        /// cleared. If another period was shown, the history series are also cleared and the plot
        /// control is pointed back at the live model. The time boundary uses the RecordDuration
        /// property, not the recordDuration argument.
        /// </summary>
        private void StartRecord(DateTime recordStartTime, int recordInterval, TimeSpan recordDuration)
        {
            //Switch Recording history
            ClearPoints4LineSeries(ref m_realtimePlotModel);

            if (this.RecordTimePeriod != HardwareMonitorTimePeriods.RealTime)
            {
                ClearPoints4LineSeries(ref m_recordPlotModel);
                RecordTimePeriod = HardwareMonitorTimePeriods.RealTime;
                this._oxyPlotControl.Model = m_realtimePlotModel;
            }

            SwitchSensorType4PlotModel(this.SensorType);
            SetupTimeBoundary4PlotModle(ref m_realtimePlotModel, 
                HardwareMonitorTimePeriods.RealTime, System.DateTime.Now, this.RecordDuration);
            //Start Record
            StartRecordingTimer(recordInterval);

            // One sample is taken at once, so the chart does not stay empty for a whole interval.
            // The tick handler does not use its sender or args, so null is accepted.
            HardwareMonitorDispatcherTimer_Tick(null, null);

            //Start Count Down
            StartRecordDurationTimer(recordDuration);

            //Start Record Timer
            StartRecordCountTimer(recordStartTime);

            // This runs on the UI thread, so the half-second sleep holds that thread before the
            // newest date is selected and the Recording state is raised.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                Thread.Sleep(500);
                _cmbRecordDate.SelectedIndex = 0;
                NotifyStateRecordChanged(HistoryRecordStates.Recording);
            }));
        }

        /// <summary>
        /// Ends a recording. It stops the service, clears the saved configuration that
        /// StartRecordProcedure4Continue reads, and stops the three timers. The NoRecord
        /// notification is posted to the UI dispatcher, because RecordDurationTimer_Elapsed calls
        /// this method from a thread-pool thread.
        /// </summary>
        private void StopRecordProcedure()
        {
            if (m_hwmRecordServiceMgr.IsServiceRunning())
            {
                m_hwmRecordServiceMgr.StopService();
            }
            m_hwmRecordServiceMgr.ClearConfig();
            StopRecordingTimer();
            StopRecordDurationTimer();
            StopRecordCountTimer();

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                NotifyStateRecordChanged(HistoryRecordStates.NoRecord);
            }));
        }
        #endregion


        #region Event Handler
        /// <summary>
        /// On the first load, the font sizes are set and a saved recording is resumed, both inside
        /// a posted UI action. On later loads the resume happens directly. Both paths try the
        /// continue path, not a fresh start.
        /// </summary>
        private void HardwareMonitorHistoryRecordUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!HasLoaded)
            {
                HasLoaded = true;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    _txtRecordDateTitle.FontSize = 12d;
                    _cmbRecordDate.FontSize = 12d;
                    _txtRecordIntervalTitle.FontSize = 12d;
                    _cmbRecordInterval.FontSize = 12d;
                    _txtRecordDurationTitle.FontSize = 12d;
                    _cmbRecordDuration.FontSize = 12d;
                    _btnRecordSwitch.FontSize = 12d;
                    _txtTimeConsuming.FontSize = 18d;

                    StartRecordProcedure(false);
                }));
            }
            else
            {
                StartRecordProcedure(false);
            }
        }

        /// <summary>
        /// Stops only the local timers and resets the toggle button. The service and its
        /// configuration are left in place, so the next Loaded event can continue the same
        /// recording.
        /// </summary>
        private void HardwareMonitorHistoryRecordUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            StopRecordingTimer();
            StopRecordDurationTimer();
            StopRecordCountTimer();

            ResetRecordToggleButton();
        }

        /// <summary>
        /// Disposes the control when the dispatcher begins shutting down.
        /// </summary>
        void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Takes one sample under m_historyRecordLock, plots it at the time it was taken and keeps
        /// the log-file list current. For voltage and temperature, a reading that contains any zero
        /// is taken again up to three more times, stopping at the first reading without zeros. That
        /// makes at most four reads, and the last one is used even if it still has zeros. The
        /// sample time is taken before any retries.
        /// </summary>
        private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            DateTime now;
            HardwareMonitoredDataCollection hmDataCol;
            bool hasAnyZero;
            string logFilePath;

            try
            {
                lock (m_historyRecordLock)
                {
                    now = DateTime.Now;
                    hmDataCol = new HardwareMonitoredDataCollection();
                    hasAnyZero = false;
                    logFilePath = string.Empty;

                    m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hmDataCol, false, false);
                    if ((SensorTypes.Voltage == SensorType)
                        || (SensorTypes.Temperature == SensorType))
                    {
                        AnalyzeHardwareMonitorData.IsAnyZero(SensorType, ref hmDataCol, out hasAnyZero);
                        if (hasAnyZero)
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                m_hardwareMonitorMgr.GetCurrentMonitoredData(ref hmDataCol, false, false);
                                AnalyzeHardwareMonitorData.IsAnyZero(SensorType, ref hmDataCol, out hasAnyZero);
                                if (false == hasAnyZero)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    UpdateSource4PlotPanel(this.SensorType, now, HardwareMonitorTimePeriods.RealTime, ref m_realtimePlotModel, ref hmDataCol);
                    _oxyPlotControl.InvalidatePlot(true);

                    //Record Sensor Data
                    LogFile.DateToFilePath(now, out logFilePath);
                    if (string.IsNullOrEmpty(logFilePath))
                    {
                        return;
                    }
                    if (CheckNewLogFile(logFilePath))
                    {
                        string logFileDate = string.Empty;
                        string logFileName = string.Empty;

                        logFileName = Path.GetFileName(logFilePath);
                        if (string.IsNullOrEmpty(logFileName))
                        {
                            return;
                        }

                        logFileDate = m_logDirectoryMgr.ToDateString(logFileName);
                        if (string.IsNullOrEmpty(logFileDate))
                        {
                            return;
                        }

                        AddRecordLogFile(logFileDate, logFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Shows the time since RecordStartTime as hh:mm:ss. The hh specifier holds only the hours
        /// part, so days are dropped; for example, 25 h 3 min 4 s is shown as 01:03:04.
        /// </summary>
        private void RecordCountDispatcherTimer_Elapsed(object sender, EventArgs e)
        {
            DispatcherTimer dispatcherTimer = null;
            TimeSpan recordTimes = TimeSpan.Zero;
            string txtTimeConsuming = string.Empty;

            dispatcherTimer = sender as DispatcherTimer;
            if (null == dispatcherTimer)
            {
                return;
            }

            recordTimes = DateTime.Now - this.RecordStartTime;
            txtTimeConsuming = string.Empty;
            txtTimeConsuming = string.Format(@"{0:hh\:mm\:ss}", recordTimes);

            _txtTimeConsuming.Text = txtTimeConsuming;
        }

        /// <summary>
        /// A click on a checked ToggleButton unchecks it. When voltage is already the active type,
        /// the button is checked again so the active type always stays checked, and nothing else
        /// changes.
        /// </summary>
        private void ButtonTypeVoltage_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton voltageButton = null;

            voltageButton = sender as ToggleButton;
            if (null == voltageButton)
            {
                return;
            }

            if (this.SensorType == SensorTypes.Voltage)
            {
                voltageButton.IsChecked = true;
                return;
            }

            this.SensorType = SensorTypes.Voltage;
        }

        /// <summary>
        /// Same rule as the voltage button, applied to temperature.
        /// </summary>
        private void ButtonTypeTemperature_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton temperatureButton = null;

            temperatureButton = sender as ToggleButton;
            if (null == temperatureButton)
            {
                return;
            }

            if (this.SensorType == SensorTypes.Temperature)
            {
                temperatureButton.IsChecked = true;
                return;
            }

            this.SensorType = SensorTypes.Temperature;
        }

        /// <summary>
        /// Same rule as the voltage button, applied to fan speed.
        /// </summary>
        private void ButtonTypeFanSpeed_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton fanSpeedButton = null;

            fanSpeedButton = sender as ToggleButton;
            if (null == fanSpeedButton)
            {
                return;
            }

            if (this.SensorType == SensorTypes.FanSpeed)
            {
                fanSpeedButton.IsChecked = true;
                return;
            }

            this.SensorType = SensorTypes.FanSpeed;
        }

        /// <summary>
        /// Checked starts a recording and enables the controls. Unchecked, including a null
        /// IsChecked, stops it and disables them.
        /// </summary>
        private void ButtonRecordSwitch_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton toggleButton = null;

            toggleButton = sender as ToggleButton;
            if (null == toggleButton)
            {
                return;
            }

            if (true == toggleButton.IsChecked)
            {
                Start();
                EnableControlObjects(true);
            }
            else
            {
                Stop();
                EnableControlObjects(false);
                // The posted action checks RecordState up to six times with 500 ms pauses, so it
                // waits at most about 3 s. It switches to the history chart only if the state has
                // reached NoRecord by then.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (HistoryRecordStates.NoRecord == this.RecordState)
                        {
                            break;
                        }
                        Thread.Sleep(500);
                    }

                    if (HistoryRecordStates.NoRecord == this.RecordState)
                    {
                        ShowHistoryPlotPanel();
                    }
                }));
            }
        }

        /// <summary>
        /// Deletes the date that is selected in the combo box. It returns early when there are no
        /// files or dates, when nothing is selected, when the item text is blank, or when the date
        /// has no path or a blank path. The points of whichever chart is shown are cleared before
        /// the date and its file are removed.
        /// </summary>
        private void ButtonRemoveRecordDate_Click(object sender, RoutedEventArgs e)
        {
            ComboBoxItem comboxItem = null;
            string itemString = string.Empty;
            string itemfilePath = string.Empty;

            if ((null == m_logFiles) || (0 == m_logFiles.Count))
            {
                return;
            }

            if ((null == this.RecordDays) || (0 == this.RecordDays.Count))
            {
                return;
            }

            if (-1 == _cmbRecordDate.SelectedIndex)
            {
                return;
            }
            comboxItem = _cmbRecordDate.SelectedItem as ComboBoxItem;
            if (null == comboxItem)
            {
                return;
            }
            itemString = comboxItem.Content as string;
            if (string.IsNullOrEmpty(itemString) || string.IsNullOrWhiteSpace(itemString))
            {
                return;
            }
            if (false == m_logFiles.TryGetValue(itemString, out itemfilePath))
            {
                return;
            }
            if (string.IsNullOrEmpty(itemfilePath) || string.IsNullOrWhiteSpace(itemfilePath))
            {
                return;
            }

            switch (RecordTimePeriod)
            {
                case HardwareMonitorTimePeriods.History:
                    if (null != m_recordPlotModel)
                    {
                        ClearPoints4LineSeries(ref m_recordPlotModel);
                    }
                    break;

                case HardwareMonitorTimePeriods.RealTime:
                    if (null != m_realtimePlotModel)
                    {
                        ClearPoints4LineSeries(ref m_realtimePlotModel);
                    }
                    break;

                case HardwareMonitorTimePeriods.Unknown:
                default:
                    break;
            }

            RemoveRecordLogFile(itemString, itemfilePath);
        }

        // The zoom buttons act on the chart shown: the history, or else (any other period) the real-time chart.
        private void XZoomInButton_Click(object sender, RoutedEventArgs e)
        {
            // Halves the current horizontal view span, but never below 1. Integer division is
            // used; for example, 3 gives 1 and 60 gives 30.
            int viewPortX = 0;

            RetrieveMaximumViewPort4XAxes(RecordTimePeriod, out viewPortX);
            xZoom(RecordTimePeriod, Math.Max(1, viewPortX / 2));
        }

        private void XZoomOutButton_Click(object sender, RoutedEventArgs e)
        {
            int viewPortX = 0;

            // The longest recording is VAL_DEFAULT_RECORD_DURATION_MAX hours.
            RetrieveMaximumViewPort4XAxes(RecordTimePeriod, out viewPortX);
            // Doubles the span, capped at the longest recording expressed in minutes (hours × 60).
            // For example, 40 becomes 80 unless 80 is above that cap.
            xZoom(RecordTimePeriod, Math.Min(viewPortX * 2, VAL_DEFAULT_RECORD_DURATION_MAX * 60));
        }

        private void YZoomInButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes factor 2 to yZoom. The zoom-out button passes 0.5, the reciprocal.
            yZoom(2);
        }

        private void YZoomOutButton_Click(object sender, RoutedEventArgs e)
        {
            yZoom(0.5);
        }

        private void ResetZoomButton_Click(object sender, RoutedEventArgs e)
        {
            // After all axes are reset, the time window is applied again. The history chart gets
            // its recording boundary, and any other period gets xZoom with 1 on the live chart.
            _oxyPlotControl.Model.ResetAllAxes();
            if (RecordTimePeriod == HardwareMonitorTimePeriods.History)
            {
                SetupTimeBoundary4PlotModle(ref m_recordPlotModel);
            }
            else
            {
                xZoom(HardwareMonitorTimePeriods.RealTime, 1);
            }
        }

        /// <summary>
        /// A non-blank date text loads that date's history chart. Setting SelectedIndex in code
        /// raises SelectionChanged in the same way as a user's choice.
        /// </summary>
        private void RecordDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboxRecordDate = null;
            ComboBoxItem comboxItem = null;
            string itemString = string.Empty;

            comboxRecordDate = sender as ComboBox;
            if (null == comboxRecordDate)
            {
                return;
            }

            comboxItem = comboxRecordDate.SelectedItem as ComboBoxItem;
            if (null == comboxItem)
            {
                return;
            }

            itemString = comboxItem.Content as string;
            if (string.IsNullOrEmpty(itemString) || string.IsNullOrWhiteSpace(itemString))
            {
                return;
            }

            Console.WriteLine("{0} is selected.", itemString);
            ShowHistoryPlotPanel(itemString);
        }

        /// <summary>
        /// Reads the interval in seconds from the item text. Text that does not parse, or content
        /// that is not a string, falls back to 5. Example: "10" gives 10, and "abc" gives 5.
        /// </summary>
        private void RecordInterval_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboxInterval = null;
            ComboBoxItem comboxItem = null;
            string itemString = string.Empty;
            int interval = 0;

            comboxInterval = sender as ComboBox;
            if (null == comboxInterval)
            {
                return;
            }

            comboxItem = comboxInterval.SelectedItem as ComboBoxItem;
            if (null == comboxItem)
            {
                return;
            }

            try
            {
                itemString = comboxItem.Content as string;
                if (int.TryParse(itemString, out interval))
                {
                    this.RecordInterval = interval;
                }
                else
                {
                    this.RecordInterval = 5;
                }
            }
            catch
            {
                this.RecordInterval = 5;
            }
        }

        /// <summary>
        /// Reads the duration in hours. Content "3" gives 3 from both conversions. Non-numeric text
        /// makes Convert.ToInt32 throw, and the catch sets the duration to 1.
        /// </summary>
        private void RecordDuration_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboxInterval = null;
            ComboBoxItem comboxItem = null;
            string itemString = string.Empty;
            int duration = 0;

            comboxInterval = sender as ComboBox;
            if (null == comboxInterval)
            {
                return;
            }

            comboxItem = comboxInterval.SelectedItem as ComboBoxItem;
            if (null == comboxItem)
            {
                return;
            }

            try
            {
                duration = Convert.ToInt32(comboxItem.Content);
                this.RecordDuration = duration;

                itemString = comboxItem.Content as string;
                if (int.TryParse(itemString, out duration))
                {
                    this.RecordDuration = duration;
                }
                else
                {
                    this.RecordDuration = 1;
                }
            }
            catch
            {
                this.RecordDuration = 1;
            }
        }
        #endregion
        #region Directory and Files

        /// <summary>
        /// Reacts only to Changed events, and only while the sampling timer runs. The list update
        /// is posted to the UI dispatcher because watcher events arrive on another thread. The date
        /// is read from the relative file name, and AddRecordLogFile ignores dates that are already
        /// listed.
        /// </summary>
        private void LogFileMonitor_FileChanged(object sender, System.IO.FileSystemEventArgs e)
        {
            string punNote = string.Empty;

            punNote = string.Format("File: {0} {1}", e.FullPath, e.ChangeType);
            Console.WriteLine(punNote);

            if (e.ChangeType != System.IO.WatcherChangeTypes.Changed)
            {
                return;
            }

            if (false == CheckRecordingTimerRunning())
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                string logFileDate = string.Empty;

                logFileDate = m_logDirectoryMgr.ToDateString(e.Name);
                AddRecordLogFile(logFileDate, e.FullPath);
            }));
        }
        #endregion

        #endregion

        #endregion


        #region Static routines

        /// <summary>
        /// Applies the new accent colour. A value that cannot be cast to GuiAccentColors is caught
        /// and logged.
        /// </summary>
        private static void OnAccentColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorHistoryRecordUserControl ucHardwareMonitorPlot = null;
            GuiAccentColors accentColor = GuiAccentColors.Blue;

            ucHardwareMonitorPlot = obj as HardwareMonitorHistoryRecordUserControl;
            if (null == ucHardwareMonitorPlot)
            {
                return;
            }

            try
            {
                accentColor = GuiAccentColors.Blue;
                accentColor = (GuiAccentColors)args.NewValue;
                ucHardwareMonitorPlot.ChangeColor4ControlObjects(accentColor);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Applies the new theme. A value that cannot be cast to AppThemeTypes is caught and
        /// logged.
        /// </summary>
        private static void OnAppThemeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorHistoryRecordUserControl ucHardwareMonitorPlot = null;
            AppThemeTypes appThemeTypes = AppThemeTypes.Light;

            ucHardwareMonitorPlot = obj as HardwareMonitorHistoryRecordUserControl;
            if (null == ucHardwareMonitorPlot)
            {
                return;
            }

            try
            {
                appThemeTypes = AppThemeTypes.Light;
                appThemeTypes = (AppThemeTypes)args.NewValue;
                ucHardwareMonitorPlot.ChangeAppTheme4ControlObjects(appThemeTypes);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Passes a new interval to the sampling timer without changing whether it runs. A zero
        /// interval or a missing timer is ignored.
        /// </summary>
        private static void OnRecordIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorHistoryRecordUserControl ucHardwareMonitorPlot = null;
            int interval = 0;

            ucHardwareMonitorPlot = obj as HardwareMonitorHistoryRecordUserControl;
            if (null == ucHardwareMonitorPlot)
            {
                return;
            }

            if (null == ucHardwareMonitorPlot.m_hardwareMonitorDispatcherTimer)
            {
                return;
            }

            interval = Convert.ToInt32(args.NewValue);
            if (0 == interval)
            {
                return;
            }
            ucHardwareMonitorPlot.ChangeInterval4RecordingTimer(interval);
        }

        /// <summary>
        /// A duration change does nothing here. The value is read when a recording starts.
        /// </summary>
        private static void OnRecordDurationChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Rebuilds the plot for the new sensor type.
        /// </summary>
        private static void OnSensorTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorHistoryRecordUserControl ucHardwareMonitorPlot = null;
            SensorTypes sensorType = default(SensorTypes);

            ucHardwareMonitorPlot = obj as HardwareMonitorHistoryRecordUserControl;
            if (null == ucHardwareMonitorPlot)
            {
                return;
            }

            sensorType = default(SensorTypes);
            sensorType = (SensorTypes)args.NewValue;
            ucHardwareMonitorPlot.SwitchSensorType4PlotModel(sensorType);
        }

        /// <summary>
        /// Blank language names are ignored. The language resources are reloaded through the UI
        /// dispatcher.
        /// </summary>
        private static void OnAppLanguageChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorHistoryRecordUserControl hmp = null;
            string appLanguage = string.Empty;

            hmp = obj as HardwareMonitorHistoryRecordUserControl;
            if (null == hmp)
            {
                return;
            }

            appLanguage = args.NewValue as string;
            if (string.IsNullOrEmpty(appLanguage) || string.IsNullOrWhiteSpace(appLanguage))
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                hmp.LoadLanguageResource();
            }));
        }

        /// <summary>
        /// Passes the Celsius setting to the plot model so it can change the temperature unit.
        /// </summary>
        private static void OnCelsiusDegreeEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorHistoryRecordUserControl ucHardwareMonitorPlot = null;
            bool bEnabledCelsiusDegree = false;

            ucHardwareMonitorPlot = obj as HardwareMonitorHistoryRecordUserControl;
            if (null == ucHardwareMonitorPlot)
            {
                return;
            }

            bEnabledCelsiusDegree = (bool)args.NewValue;
            ucHardwareMonitorPlot.ChangeTemperatureUnit4PlotModel(bEnabledCelsiusDegree);
        }
        #endregion
    }
    #endregion
}
