/*
 * Shows a fan header's live speed and noise level, shows and refreshes its calibration table and
 * test chart, and reads and writes the header's fan settings profile. Each timer tick takes a
 * snapshot from the hardware monitor manager and finds the header's speed in it by the header's
 * title. The tick also finds the noise reading by a fixed title and passes it through a queue that
 * is kept between ticks, and it draws the selected temperature input onto the charts. Calibration
 * starts from a prompt that is shown only when the header has no stored data and its fan is
 * turning. Choosing OK opens the calibrate dialog through the dispatcher, and the dialog's
 * Unloaded and Completed events redraw the table and reset the selection. A fixed-mode fan speed
 * comes first from the profile's fixed-mode entry, then from the calibration data at that entry's
 * PWM, then from a live reading; profile writes replace the fixed-mode entry or update the entry
 * of the current mode.
 */
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.Engine.EnvironmentControl.HardwareMonitor;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.MetroControls;
using Norrano.OxyPlotControls.Data.Fan;
using Norrano.OxyPlotControls.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ThermalConsole.Languages;
using ThermalConsole.MetroDialog;
using ThermalConsole.Utilities.Fan;

namespace ThermalConsole.Features
{
    /// <summary>
    /// Interaction logic for SmartFanAdvanced3rdGenerationUserControl.xaml
    /// </summary>
    public partial class SmartFanAdvanced3rdGenerationUserControl : UserControl
    {
         /// <summary>
         /// Takes one snapshot of monitored data and shows the header's speed and noise level from
         /// it, without touching the charts or the timer interval.
         /// </summary>
         private void TestProc()
         {
            HardwareMonitoredDataCollection hardwareMonitoredDatas = new HardwareMonitoredDataCollection();
            m_hardwareMonitorManager.GetCurrentMonitoredData(ref hardwareMonitoredDatas, false, false);
            // An empty snapshot leaves the tachometer and noise text showing their previous
            // values.
            if (hardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            ShowCurrentFanSpeed(hardwareMonitoredDatas);
        }

        #region Live readings

        /// <summary>
        /// The readings start at once when the page shows: the first half a second later, then
        /// every second.
        /// </summary>
        private void StartHardwareMonitorTimer()
        {
            // A running timer is left alone, so a second call does not put its interval back to
            // the quick value.
            if (m_hardwareMonitorDispatcherTimer == null || m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                return;
            }

            // The quick interval covers only the first tick, because the tick handler switches the
            // interval to VAL_SCANTIME.
            m_hardwareMonitorDispatcherTimer.Interval = TimeSpan.FromMilliseconds(VAL_QUICK_SCANTIME);
            m_hardwareMonitorDispatcherTimer.Start();
        }

        /// <summary>
        /// Stopping twice, or with no timer, does nothing.
        /// </summary>
        private void StopHardwareMonitorTimer()
        {
            if (m_hardwareMonitorDispatcherTimer != null && m_hardwareMonitorDispatcherTimer.IsEnabled)
            {
                m_hardwareMonitorDispatcherTimer.Stop();
            }
        }

        /// <summary>
        /// The profiles-changed handler uses this to decide whether a change is only flagged.
        /// </summary>
        private bool CheckRunning4HardwareMonitorTimer()
        {
            return (m_hardwareMonitorDispatcherTimer != null) && m_hardwareMonitorDispatcherTimer.IsEnabled;
        }

        /// <summary>
        /// Shows the header's speed and the noise level, and puts a board input's temperature onto
        /// the charts (the graphics card's comes with the mediator's readings).
        /// </summary>
        private void HardwareMonitorDispatcherTimer_Tick(object sender, EventArgs e)
        {
            HardwareMonitoredDataCollection hardwareMonitoredDatas = new HardwareMonitoredDataCollection();

            // The interval is switched at the start of every tick, before the reading, so the
            // timer moves to the regular interval even when the first tick finds no data.
            m_hardwareMonitorDispatcherTimer.Interval = TimeSpan.FromMilliseconds(VAL_SCANTIME);

            m_hardwareMonitorManager.GetCurrentMonitoredData(ref hardwareMonitoredDatas, false, false);
            // An empty snapshot skips both the header display and the chart, and previous values
            // stay on screen.
            if (hardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            this.ShowCurrentFanSpeed(hardwareMonitoredDatas);

            // The selected input is turned into a device type, and every type other than VGA is
            // drawn from this same snapshot.
            if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(this.TemperatureInputSelection) != ProductDeviceTypes.VGA)
            {
                this.DrawTemperaturePointChart(this.TemperatureInputSelection, hardwareMonitoredDatas);
            }
        }

        /// <summary>
        /// Both helpers return zero or absent when nothing matches, so a header whose title is not
        /// in the snapshot shows a speed of 0.
        /// </summary>
        private void ShowCurrentFanSpeed(HardwareMonitoredDataCollection hardwareMonitoredDatas)
        {
            float fanSpeed = 0.0f;
            bool bDecibelValueExist = false;
            float decibelValue = 0.0f;

            this.RetrieveFanSpeed(this.FanControlIndex, hardwareMonitoredDatas, out fanSpeed);
            this.ucFanTachometerTextBlock.Value = fanSpeed;

            // With no noise reading the text is cleared, not left at its last value; with one, a
            // value of 42.37 is shown as "Noise Level: 42.4 dBA" because of the F1 format.
            this.RetrieveDecibel(hardwareMonitoredDatas, out bDecibelValueExist, out decibelValue);
            this._txtNoiseLevel.Text = bDecibelValueExist ? string.Format("Noise Level: {0:F1} dBA", decibelValue) : string.Empty;
        }

        #endregion

        /// <summary>
        /// After a calibration: the table, and the charts that depend on it, of the shown header.
        /// </summary>
        private void RefreshFanCalibrateListView()
        {
            // The table and test chart are redrawn from the stored calibration data before
            // ReloadSetting(true), so the reload runs after the new data is on screen.
            this.DisplayCalibrationListView(this.FanControlIndex);

            this.ReloadSetting(true);
        }

        /// <summary>
        /// The fan picture shows where the header's fan is mounted: on the processor for a processor
        /// header, else as stored for the header.
        /// </summary>
        private void ChangeImage4FanPosition(int fanControlIndex)
        {
            FanPositions fanPosition = FanPositions.Unknown;

            // The processor check comes first, so the stored position is never read for a
            // processor header.
            if (m_fanTachometerTitleManager.IsProcessorFanControlTitle(fanControlIndex))
            {
                fanPosition = FanPositions.Processor;
            }
            else
            {
                new FanPositionManagement().Read(fanControlIndex, out fanPosition);
            }

            this.FanPosition = fanPosition;
        }

        /// <summary>
        /// A processor header's title starts with "CPU".
        /// </summary>
        private bool CheckProcessorString(string fanControlTitle)
        {
            // The match is ordinal, case-sensitive and only at position 0: "CPU1" matches, but
            // "cpu1" and "SYS CPU" do not; a null or empty title gives false.
            return !string.IsNullOrEmpty(fanControlTitle) && (fanControlTitle.IndexOf("CPU", StringComparison.Ordinal) == 0);
        }

        /// <summary>
        /// Takes the speed by position from the fan control manager's get list rather than by title
        /// from a hardware monitor snapshot, and gives 0 when the manager is missing or the list is
        /// too short.
        /// </summary>
        private void RetrieveFanSpeedOrg(int fanControlIndex, out float pTargetFanSpeed)
        {
            List<float> setMonitoredData = new List<float>();
            List<float> getMonitoredData = new List<float>();
            pTargetFanSpeed = 0.0f;

            if (m_fanControlManager == null)
            {
                return;
            }

            // Both lists are filled by the call, but only the get list is read here.
            m_fanControlManager.GetHardwareMonitorDatas(ref setMonitoredData, ref getMonitoredData);

            if (getMonitoredData.Count == 0)
            {
                return;
            }

            // An index equal to or past the end of the list leaves the result at 0.
            if (fanControlIndex >= getMonitoredData.Count)
            {
                return;
            }

            pTargetFanSpeed = getMonitoredData[fanControlIndex];
        }

        /// <summary>
        /// Takes its own snapshot for callers outside the timer, and gives 0 when the manager is
        /// missing or the snapshot is empty.
        /// </summary>
        private void RetrieveFanSpeed(int fanControlIndex, out float pTargetFanSpeed)
        {
            HardwareMonitoredDataCollection hardwareMonitoredDatas = null;
            pTargetFanSpeed = 0.0f;

            if (m_hardwareMonitorManager == null)
            {
                return;
            }

            hardwareMonitoredDatas = new HardwareMonitoredDataCollection();
            m_hardwareMonitorManager.GetCurrentMonitoredData(ref hardwareMonitoredDatas, false, false);

            if (hardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            this.RetrieveFanSpeed(fanControlIndex, hardwareMonitoredDatas, out pTargetFanSpeed);
        }

        /// <summary>
        /// The speed is found by the header's title under the Fan sensor type, not by the header's
        /// position, so its place in the snapshot does not matter.
        /// </summary>
        private void RetrieveFanSpeed(int fanControlIndex, HardwareMonitoredDataCollection hardwareMonitoredDatas, out float pTargetFanSpeed)
        {
            int findIndex = 0;
            string fanTachometerTitle = string.Empty;
            pTargetFanSpeed = 0.0f;

            if (hardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out fanTachometerTitle);
            findIndex = FindData.IndexOf(SensorTypes.Fan, fanTachometerTitle, ref hardwareMonitoredDatas);

            // A title that is not found among the Fan readings leaves the result at 0.
            if (findIndex < 0)
            {
                return;
            }

            pTargetFanSpeed = (float)hardwareMonitoredDatas[findIndex].Value;
        }

        /// <summary>
        /// Reports whether a noise reading exists and its value; the existence flag is set as soon
        /// as the reading is found, whatever the queue later returns.
        /// </summary>
        private void RetrieveDecibel(HardwareMonitoredDataCollection hardwareMonitoredDatas, out bool pbDecibelValueExist, out float pCurrentDecibelValue)
        {
            int decibelIndex = 0;
            string decibelTitle = string.Empty;
            HardwareMonitoredData computedHardwareMonitoredData = null;

            pbDecibelValueExist = false;
            pCurrentDecibelValue = 0.0f;

            if (hardwareMonitoredDatas.Count == 0)
            {
                return;
            }

            // The noise reading is looked up by this fixed title under the Sound sensor type, so a
            // reading reported under any other title counts as absent.
            decibelTitle = "Noise Level";
            decibelIndex = FindData.IndexOf(SensorTypes.Sound, decibelTitle, ref hardwareMonitoredDatas);

            if (decibelIndex < 0)
            {
                return;
            }

            pbDecibelValueExist = true;
            pCurrentDecibelValue = (float)hardwareMonitoredDatas[decibelIndex].Value;

            // The queue is created on the first reading that is found and is kept in the field, so
            // readings build up in it from one tick to the next.
            if (m_soundHardwareMonitoredDataQueueManager == null)
            {
                m_soundHardwareMonitoredDataQueueManager = new HardwareMonitoredDataQueue();
            }

            if ((m_soundHardwareMonitoredDataQueueManager != null) &&
                (decibelIndex < hardwareMonitoredDatas.Count))
            {
                // When Enqueue gives back a computed reading, its value replaces the raw one; when
                // it gives back null, the raw value is kept.
                m_soundHardwareMonitoredDataQueueManager.Enqueue(hardwareMonitoredDatas[decibelIndex], out computedHardwareMonitoredData);

                if (computedHardwareMonitoredData != null)
                {
                    pCurrentDecibelValue = (float)computedHardwareMonitoredData.Value;
                }
            }
        }



        /// <summary>
        /// Shows the table and chart for header 0.
        /// </summary>
        private void DisplayCalibrationListView()
        {
            this.DisplayCalibrationListView(0);
        }

        /// <summary>
        /// Fills the table and the test chart from the header's stored calibration data, or from an
        /// all-zero table when there is none; the converter also gives the calibrated flag and
        /// minimum workload that the chart is drawn with.
        /// </summary>
        private void DisplayCalibrationListView(int fanControlIndex)
        {
            FanSpeedDataCollection fanSpeedDataCollection = null;
            ControlFanSpeedDataCollection controlFanSpeeds = null;
            FanSpeedDataConverter converter = null;
            bool bHasBeenCalibrated = false;
            int minimumWorkload = 0;
            List<FanSpeedDataPoint> plotData = null;
            List<DataPoint> dataPoints = null;

            try
            {
                fanSpeedDataCollection = new FanSpeedDataCollection();
                controlFanSpeeds = new ControlFanSpeedDataCollection();
                converter = new FanSpeedDataConverter();

                //// Generate Fan Speed List View - Begin
                if (m_fanCalibrateDataManager.IsExist(fanControlIndex) == false)
                {
                    // With no stored data the table gets eleven rows, from 100 down to 0 percent
                    // in steps of 10, each with 0 RPM.
                    this.GenerateFanSpeed4Zero(ref fanSpeedDataCollection);

                    this._lvwFanStressTable.Visibility = System.Windows.Visibility.Visible;
                    converter.ToControlFanSpeedData(fanSpeedDataCollection, ref controlFanSpeeds, out bHasBeenCalibrated, out minimumWorkload);
                    this._lvwFanStressTable.ItemsSource = controlFanSpeeds;
                    this._RpmFixedModeRemind.Visibility = System.Windows.Visibility.Collapsed;
                }

                else
                {
                    m_fanCalibrateDataManager.Read(fanControlIndex, ref fanSpeedDataCollection);

                    // Stored but empty data is treated like missing data and gets the same zero
                    // table.
                    if (fanSpeedDataCollection.Count == 0)
                    {
                        this.GenerateFanSpeed4Zero(ref fanSpeedDataCollection);
                        this._RpmFixedModeRemind.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    else
                    {
                        // The reminder is collapsed on every normal path, so it is visible only
                        // after the exception handler below runs.
                        this._RpmFixedModeRemind.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    converter.ToControlFanSpeedData(fanSpeedDataCollection, ref controlFanSpeeds, out bHasBeenCalibrated, out minimumWorkload);
                    this._lvwFanStressTable.ItemsSource = controlFanSpeeds;
                    this._lvwFanStressTable.Visibility = System.Windows.Visibility.Visible;
                }
                //// Generate Fan Speed List View - End

                //// Paint the Test Result Chart - Begin
                dataPoints = new List<DataPoint>();
                plotData = new List<FanSpeedDataPoint>();

                // The data takes two steps: calibration collection to FanSpeedDataPoint list, then
                // to OxyPlot DataPoint list, and the chart is drawn from the second.
                SmartFanPlotModelDataConverter.To(fanSpeedDataCollection, ref plotData);
                Norrano.OxyPlotControls.Data.Fan.FanSpeedDataPointConverter.To(plotData, ref dataPoints);

                this.fanTestResultChart.Draw(dataPoints, bHasBeenCalibrated, minimumWorkload);
                //// Paint the Test Result Chart - End
            }

            catch (Exception exception)
            {
                // Any failure while reading, converting or drawing ends here; the table is made
                // visible with whatever ItemsSource it had, and the reminder is shown.
                DebugConsole.WriteLine(exception, EventLogEntryType.Error);
                this._lvwFanStressTable.Visibility = System.Windows.Visibility.Visible;
                this._RpmFixedModeRemind.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void CollapseCalibrationListView()
        {
            // Hidden, unlike Collapsed, keeps the table's space in the layout.
            this._lvwFanStressTable.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Clears the collection, then adds eleven entries: the loop runs 100, 90, …, 10, 0 and
        /// stops when the value would reach -10.
        /// </summary>
        private void GenerateFanSpeed4Zero(ref FanSpeedDataCollection pFanSpeedDatas)
        {
            if (pFanSpeedDatas.Count > 0)
            {
                pFanSpeedDatas.Clear();
            }

            for (int percetage = 100; percetage >= 0; percetage -= 10)
            {
                FanSpeedData fanSpeedData = new FanSpeedData
                {
                    PwmPercetage = percetage,
                    RPM = 0.0f
                };

                pFanSpeedDatas.Add(fanSpeedData);
            }
        }

        /// <summary>
        /// The calibration prompt is offered only when the header has no stored calibration data
        /// and its fan is turning; if the calibrate data manager is missing, the check passes and
        /// the live reading decides.
        /// </summary>
        private void RunCalibrateWindow4CheckfanExist()
        {
            float targetFanSpeed = 0.0f;

            if ((m_fanCalibrateDataManager != null) &&
                (m_fanCalibrateDataManager.IsExist(this.FanControlIndex) == true))
            {
                return;
            }

            // The first tab is selected before the prompt, so the calibration table is in view.
            this.tabControl.SelectedIndex = 0;
            this.RetrieveFanSpeed(this.FanControlIndex, out targetFanSpeed);

            // A reading of 0, from a stopped fan, an empty snapshot or a title that is not found,
            // means no prompt.
            if (targetFanSpeed > 0.0f)
            {
                this.RunCalibrateWindow();    
            }
        }

        private void RunCalibrateWindow()
        {
            string messageText = string.Empty;
            string questionText = string.Empty;

            SmartFanText.GetSmartFanAdvancedCalibrateNowString(this, out messageText, out questionText);

            AsyncMessageDialogManager asyncMessageDialog = new AsyncMessageDialogManager(this);
            // The handler is attached before Show, so the dialog's result cannot be missed.
            asyncMessageDialog.DialogClosed += this.OnDialogClosed;
            asyncMessageDialog.Show(messageText, questionText);
        }

        private void OnDialogClosed(object sender, MessageBoxResultEventArgs e)
        {
            // Only OK starts calibration.
            if (e.Result != MessageBoxResult.OK)
            {
                return;
            }

            // The dialog event may arrive off the UI thread, so the calibration dialog is opened
            // through the dispatcher.
            this.Dispatcher.Invoke(() =>
            {
                this.ShowFanCalibrateDialog();
            });
        }

        /// <summary>
        /// Tries three sources in order and stops at the first positive value: the profile's
        /// fixed-mode FanSpeed, then the calibration speed at the fixed mode's start PWM, then the
        /// live reading.
        /// </summary>
        private void RetriveCurrentFanSpeed(int fanControlIndex, bool bCheckSliderRange, out double pFanSpeed)
        {
            pFanSpeed = 0.0d;
            SmartFanDataPointConfig currentSmartFanMultiCurveConfig;
            int currentfanConfigModeIndex = 0;

            if (m_fanConfigProfileManager != null)
            {
                //// Retrieve From Config File
                currentSmartFanMultiCurveConfig = new SmartFanDataPointConfig();
                m_fanConfigProfileManager.Read(fanControlIndex, ref currentSmartFanMultiCurveConfig);

                //// Find Index of FixedMode
                currentfanConfigModeIndex = currentSmartFanMultiCurveConfig.IndexOfModeSettings(FanConfigMode.FixedMode);

                // A profile with no fixed-mode entry returns 0 here and never reaches the live
                // reading below.
                if (currentfanConfigModeIndex == -1)
                {
                    return;
                }

                //// Retrieve Fan Speed From Fixed Mode
                this.RetriveFanSpeedFromFixedModeConfig(currentSmartFanMultiCurveConfig, bCheckSliderRange, out pFanSpeed);

                // A positive speed from the profile wins, and calibration data is not read.
                if (pFanSpeed > 0.0d)
                {
                    return;
                }

                //// Retrieve Fan Speed
                this.RetriveFanSpeedFromCalibrationTestResult(fanControlIndex, Convert.ToInt32(currentSmartFanMultiCurveConfig.ModeSettings[currentfanConfigModeIndex].DataPoints[0].Y), out pFanSpeed);

                // The calibration lookup uses the Y of the fixed mode's first data point, rounded
                // by Convert.ToInt32, as the PWM, so DataPoints must hold at least one point.
                if (pFanSpeed > 0.0d)
                {
                    return;
                }
            }

            // Reached when the profile manager is missing or both profile-based sources gave 0.
            this.RetriveCurrentFanSpeedFromSIO(fanControlIndex, bCheckSliderRange, out pFanSpeed);
        }

        /// <summary>
        /// Turns the live reading into a speed rounded to hundreds, clamped to the fixed-mode
        /// chart's range when asked, or 0 when the fan reads nothing.
        /// </summary>
        private void RetriveCurrentFanSpeedFromSIO(int fanControlIndex, bool bCheckSliderRange, out double pFanSpeed)
        {
            double targetFanSpeed = 0.0d;
            float currentFanRpm = 0;
            pFanSpeed = 0.0d;

            //// Retrieve Fan Speed
            this.RetrieveFanSpeed(fanControlIndex, out currentFanRpm);

            if (currentFanRpm > 0)
            {
                // Convert.ToInt32 rounds to the nearest whole number, with ties to even: 1260
                // gives 12.6, then 13 and 1300; 1250 gives 12.5, then 12 and 1200; 1350 gives
                // 13.5, then 14 and 1400.
                currentFanRpm = Convert.ToInt32(currentFanRpm / 100) * 100;
            }

            // This second check catches readings that rounded down to 0, so 40 RPM, which gives
            // 0.4, then 0, reports 0.
            if (currentFanRpm > 0)
            {
                targetFanSpeed = currentFanRpm;

                // Only with bCheckSliderRange set is the value clamped: below the chart's Minimum
                // it is raised to Minimum, above its Maximum it is lowered to Maximum.
                if (bCheckSliderRange == true)
                {
                    //// Check Value Range
                    if (targetFanSpeed < this.fixedModeStairStepChart.Minimum)
                    {
                        targetFanSpeed = this.fixedModeStairStepChart.Minimum;
                    }

                    if (targetFanSpeed > this.fixedModeStairStepChart.Maximum)
                    {
                        targetFanSpeed = this.fixedModeStairStepChart.Maximum;
                    }
                }
            }

            else
            {
                targetFanSpeed = 0.0;
            }

            pFanSpeed = targetFanSpeed;
        }

        /// <summary>
        /// Gives false and 0 unless the header has stored, non-empty calibration data, and in that
        /// case takes both values from the converter's GetMinimumWorkload.
        /// </summary>
        private void RetrieveCalibrationTestStatus(int fanControlIndex, out bool pbHasBeenCalibrated, out int pMinimumWorkload)
        {
            FanSpeedDataCollection fanSpeedDataCollection = null;
            pbHasBeenCalibrated = false;
            pMinimumWorkload = 0;

            if (m_fanCalibrateDataManager == null)
            {
                return;
            }

            if (m_fanCalibrateDataManager.IsExist(fanControlIndex) == false)
            {
                return;
            }

            fanSpeedDataCollection = new FanSpeedDataCollection();            
            m_fanCalibrateDataManager.Read(fanControlIndex, ref fanSpeedDataCollection);

            if (fanSpeedDataCollection.Count == 0)
            {
                return;
            }

            FanSpeedDataConverter converter = new FanSpeedDataConverter();
            converter.GetMinimumWorkload(fanSpeedDataCollection, out pbHasBeenCalibrated, out pMinimumWorkload);
        }

        /// <summary>
        /// Gives the speed that the calibration data lists for the given PWM, found by
        /// FanSpeedDataParser, or 0 when the manager is missing or there is no data.
        /// </summary>
        private void RetriveFanSpeedFromCalibrationTestResult(int fanControlIndex, int fanControlStartPWM, out double pFanSpeed)
        {
            FanSpeedDataCollection fanSpeedDataCollection = null;
            float fSpeed = 0.0f;
            pFanSpeed = 0.0d;

            if (m_fanCalibrateDataManager == null)
            {
                return;
            }

            if (m_fanCalibrateDataManager.IsExist(fanControlIndex) == false)
            {
                return;
            }

            fanSpeedDataCollection = new FanSpeedDataCollection();
            m_fanCalibrateDataManager.Read(fanControlIndex, ref fanSpeedDataCollection);

            if (fanSpeedDataCollection.Count == 0)
            {
                return;
            }

            FanSpeedDataParser.FindFanSpeed(fanSpeedDataCollection.ToList(), fanControlStartPWM, out fSpeed);
            pFanSpeed = fSpeed;
        }

        /// <summary>
        /// Builds a default profile for each header from 0 up to the count minus 1; a count of 0
        /// builds none.
        /// </summary>
        private void GenerateNewProfile()
        {
            int fanControlCount = 0;

            //// Retrieve Fan Control Count
            fanControlCount = this.RetrieveFanControlCount();

            for (int fanControlIndex = 0; fanControlIndex < fanControlCount; fanControlIndex++)
            {
                this.GenerateNewProfile(fanControlIndex);
            }
        }

        /// <summary>
        /// Writes a default profile for one header and applies its base curve; a header with no
        /// usable title is skipped, and nothing is written or set.
        /// </summary>
        private void GenerateNewProfile(int fanControlIndex)
        {
            bool isFanDeviceIndependent = false;
            string fanControlName = string.Empty;
            int fanControlType = -1;
            SmartFanDataPointSet cpuFanCoordinateSystem = null;
            SmartFanDataPointSet stairStepModeCoordinateSystem = null;
            SmartFanDataPointSet rpmModeCoordinateSystem = null;
            FanSpeedControlModes fanSpeedControlMode = FanSpeedControlModes.Software;
            SmartFanCoordinateSystemProfileModulator coordinateSystemModulator = null;
            List<SmartFanDataPointSet> fanCoordinateSystems = null;

            if (m_fanControlManager == null)
            {
                return;
            }

            if (m_fanConfigProfileManager == null)
            {
                return;
            }

            this.RetrieveFanControlTitle(fanControlIndex, out fanControlName);

            if (string.IsNullOrEmpty(fanControlName) == true || string.IsNullOrWhiteSpace(fanControlName) == true)
            {
                return;
            }

            // Unlike CheckProcessorString, this IndexOf call uses the current culture's
            // comparison.
            bool bCPUFan = fanControlName.IndexOf("CPU") == 0;

            coordinateSystemModulator = new SmartFanCoordinateSystemProfileModulator();

            if (bCPUFan == true)
            {
                // The base curve is always Level3; only the processor flag changes between the two
                // branches.
                coordinateSystemModulator.GetProfile(SmartFanLevels.Level3, true, out cpuFanCoordinateSystem);
            }

            else
            {
                coordinateSystemModulator.GetProfile(SmartFanLevels.Level3, false, out cpuFanCoordinateSystem);
            }

            // The stair-step set is derived from the base curve, so it has to be built after
            // GetProfile.
            coordinateSystemModulator.GetStairStepModeProfile(cpuFanCoordinateSystem, out stairStepModeCoordinateSystem);
            coordinateSystemModulator.GetRPMFixedModeProfile(out rpmModeCoordinateSystem);

            // The header's current temperature input selection is read from the fan control
            // manager and stored in the new profile.
            m_fanControlManager.GetTemperatureInputSelection(fanControlIndex, out fanControlType);

            // The list is in a fixed order: base curve, stair-step set, then RPM fixed-mode set;
            // Create also gets the device-dependent flag as false and Software as the control
            // mode.
            fanCoordinateSystems = new List<SmartFanDataPointSet>();
            fanCoordinateSystems.Add(cpuFanCoordinateSystem);
            fanCoordinateSystems.Add(stairStepModeCoordinateSystem);
            fanCoordinateSystems.Add(rpmModeCoordinateSystem);
            m_fanConfigProfileManager.Create(fanControlIndex, isFanDeviceIndependent, fanControlName, fanSpeedControlMode, fanControlType, fanCoordinateSystems);

            // Only after the profile is written is the base curve applied to the header.
            m_fanControlManager.Set(fanControlIndex, cpuFanCoordinateSystem);
        }

		/// <summary>
		/// Runs the check on the application's dispatcher without waiting for it; a change is
		/// flagged only while the live-reading timer is stopped, and changes that arrive while it
		/// runs are not flagged.
		/// </summary>
		private void SmartFanConfigProfile_ProfilesChanged(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    if (!this.CheckRunning4HardwareMonitorTimer())
                    {
                        this.ProfilesHaveChanged = true;
                    }
                }));
        }

        /// <summary>
        /// Writes the smart fan config profile.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control.</param>
        /// <param name="newSmartFanMultiCurveConfig">New smart fan multi curve configuration.</param>
        /// <param name="fanSpeedValue">The fan speed value.</param>
        /// <returns>
        /// The write result.
        /// </returns>
        private bool WriteSmartFanConfigProfile(int fanControlIndex, SmartFanDataPointConfig newSmartFanMultiCurveConfig, float fanSpeedValue)
        {
            // Sets FanSpeed on the settings entry of the config's current mode and writes the
            // config; the passed instance itself is changed.
            bool bIsSucceeded = false;
            int currentfanConfigModeIndex = 0;

            if (m_fanConfigProfileManager == null)
            {
                return bIsSucceeded;
            }

            try
            {
                switch (newSmartFanMultiCurveConfig.Mode)
                {
                    case FanConfigMode.SystemDefault:
                    case FanConfigMode.FixedMode:
                    case FanConfigMode.StairStepMode:
                        // Only SystemDefault, FixedMode and StairStepMode are written; every other
                        // mode returns false, and nothing is stored.
                        currentfanConfigModeIndex = newSmartFanMultiCurveConfig.IndexOfModeSettings(newSmartFanMultiCurveConfig.Mode);

                        // A mode with no matching settings entry also returns false without
                        // writing.
                        if (currentfanConfigModeIndex >= 0)
                        {
                            // Convert.ToInt32 rounds to nearest with ties to even, so 1499.6
                            // becomes 1500 and 1500.5 also becomes 1500.
                            newSmartFanMultiCurveConfig.ModeSettings[currentfanConfigModeIndex].FanSpeed = Convert.ToInt32(fanSpeedValue);
                            bIsSucceeded = true;
                        }

                        break;

                    case FanConfigMode.TemperatureSpeedCurve:
                    case FanConfigMode.TemperatureTarget:
                        bIsSucceeded = false;
                        break;

                    default:
                        bIsSucceeded = false;
                        break;
                }

                //// Write it to Data Store
                if (bIsSucceeded == true)
                {
                    // The store is written only after the entry was updated, and an exception from
                    // the update or the write turns into false.
                    m_fanConfigProfileManager.Write(fanControlIndex, newSmartFanMultiCurveConfig);
                    bIsSucceeded = true;
                }
            }

            catch
            {
                bIsSucceeded = false;
            }

            return bIsSucceeded;
        }

        /// <summary>
        /// Changes the rpm fixed mode in profile.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control.</param>
        /// <param name="upperPwmPercetage">The upper PWM percetage.</param>
        /// <param name="fanSpeedValue">The fan speed value.</param>
        /// <returns>
        /// The write result.
        /// </returns>
        private bool ChangeRpmFixedModeInProfile(int fanControlIndex, float upperPwmPercetage, float fanSpeedValue)
        {
            // Reads the stored config, switches it to FixedMode and replaces its fixed-mode entry
            // with a set built from the upper duty cycle turned into a PWM on a 255 scale, then
            // writes it.
            bool bIsSucceeded = false;
            SmartFanDataPointConfig newSmartFanMultiCurveConfig = null;
            SmartFanDataPointSet newSmartFanControlConfig = null;
            float upperDuryCycle = 0.0f;
            float upperPwmValue = 0.0f;
            int currentfanConfigModeIndex = 0;            

            if (m_fanConfigProfileManager == null)
            {
                return bIsSucceeded;
            }

            try
            {
                //// Retrieve From Config File
                newSmartFanMultiCurveConfig = new SmartFanDataPointConfig();
                m_fanConfigProfileManager.Read(fanControlIndex, ref newSmartFanMultiCurveConfig);
                newSmartFanMultiCurveConfig.Mode = FanConfigMode.FixedMode;

                upperDuryCycle = upperPwmPercetage;
                upperPwmValue = SmartFanDutyCycleConverter.ToPwm(255f, upperDuryCycle);
                // Convert.ToInt32 rounds the PWM to the nearest whole number, and 70 is passed to
                // the profile builder as given.
                new SmartFanCoordinateSystemProfileModulator().GetRPMFixedModeProfile(Convert.ToInt32(upperPwmValue), 70, out newSmartFanControlConfig);

                currentfanConfigModeIndex = newSmartFanMultiCurveConfig.IndexOfModeSettings(FanConfigMode.FixedMode);

                if (currentfanConfigModeIndex >= 0)
                {
                    // The old entry is removed and the new one added, so the fixed-mode entry ends
                    // up last in ModeSettings.
                    newSmartFanMultiCurveConfig.ModeSettings.RemoveAt(currentfanConfigModeIndex);
                }

                //// Set Value of Settings
                newSmartFanControlConfig.FanSpeed = Convert.ToInt32(fanSpeedValue);
                newSmartFanMultiCurveConfig.ModeSettings.Add(newSmartFanControlConfig);

                m_fanConfigProfileManager.Write(fanControlIndex, newSmartFanMultiCurveConfig);
                bIsSucceeded = true;
            }

            catch
            {
                bIsSucceeded = false;
            }

            return bIsSucceeded;
        }

        /// <summary>
        /// Changes the rpm fixed mode in profile.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control.</param>
        /// <param name="newSmartFanControlConfig">New smart fan control configuration.</param>
        /// <returns>
        /// The write result.
        /// </returns>
        private bool ChangeRpmFixedModeInProfile(int fanControlIndex, SmartFanDataPointSet newSmartFanControlConfig)
        {
            // Same read, switch, replace and write steps as the overload above, but the new
            // fixed-mode set is supplied by the caller as built.
            bool bIsSucceeded = false;
            SmartFanDataPointConfig newSmartFanMultiCurveConfig = null;
            int currentfanConfigModeIndex = 0;

            if (m_fanConfigProfileManager == null)
            {
                return bIsSucceeded;
            }

            try
            {
                //// Retrieve From Config File
                newSmartFanMultiCurveConfig = new SmartFanDataPointConfig();
                m_fanConfigProfileManager.Read(fanControlIndex, ref newSmartFanMultiCurveConfig);
                newSmartFanMultiCurveConfig.Mode = FanConfigMode.FixedMode;

                currentfanConfigModeIndex = newSmartFanMultiCurveConfig.IndexOfModeSettings(FanConfigMode.FixedMode);

                if (currentfanConfigModeIndex >= 0)
                {
                    newSmartFanMultiCurveConfig.ModeSettings.RemoveAt(currentfanConfigModeIndex);
                }

                newSmartFanMultiCurveConfig.ModeSettings.Add(newSmartFanControlConfig);
                
                m_fanConfigProfileManager.Write(fanControlIndex, newSmartFanMultiCurveConfig);
                bIsSucceeded = true;
            }

            catch
            {
                bIsSucceeded = false;
            }

            return bIsSucceeded;
        }

        /// <summary>
        /// Changes to rpm fixed mode in profile.
        /// </summary>
        /// <param name="fanControlIndex">Index of the fan control.</param>
        /// <param name="pNewSmartFanMultiCurveConfig">New smart fan multi curve configuration.</param>
        /// <returns>
        /// The write result.
        /// </returns>
        private bool ChangeToRpmFixedModeInProfile(int fanControlIndex, out SmartFanDataPointConfig pNewSmartFanMultiCurveConfig)
        {
            // Returns the stored config with its mode set to FixedMode and writes it back only
            // when the mode was different; no write is still success.
            bool bIsSucceeded = false;
            pNewSmartFanMultiCurveConfig = null;

            if (m_fanConfigProfileManager == null)
            {
                return bIsSucceeded;
            }

            try
            {
                //// Retrieve From Config File
                pNewSmartFanMultiCurveConfig = new SmartFanDataPointConfig();
                // If Read throws, the out value keeps the new, unread instance and false is
                // returned.
                m_fanConfigProfileManager.Read(fanControlIndex, ref pNewSmartFanMultiCurveConfig);
                
                //// Value has been updated.
                if (pNewSmartFanMultiCurveConfig.Mode != FanConfigMode.FixedMode)
                {
                    pNewSmartFanMultiCurveConfig.Mode = FanConfigMode.FixedMode;
                    m_fanConfigProfileManager.Write(fanControlIndex, pNewSmartFanMultiCurveConfig);
                }

                bIsSucceeded = true;
            }

            catch
            {
                bIsSucceeded = false;
            }

            return bIsSucceeded;
        }

        /// <summary>
        /// Retrieves the fan speed from fixed mode configuration.
        /// </summary>
        /// <param name="sourceSmartFanMultiCurveConfig">The source smart fan multi curve configuration.</param>
        /// <param name="bCheckSliderRange">if set to <c>true</c> [b check slider range].</param>
        /// <param name="pFanSpeed">The target fan speed.</param>
        private void RetriveFanSpeedFromFixedModeConfig(SmartFanDataPointConfig sourceSmartFanMultiCurveConfig, bool bCheckSliderRange, out double pFanSpeed)
        {
            // Reads the fixed-mode FanSpeed from the given config, rounds it to hundreds and
            // clamps it as RetriveCurrentFanSpeedFromSIO does with a live reading, and gives 0
            // when there is no fixed-mode entry.
            double targetFanSpeed = 0.0d;
            float currentFanRpm = 0;
            int currentfanConfigModeIndex = 0;
            
            pFanSpeed = 0.0d;

            //// Retrieve Fan Speed
            currentfanConfigModeIndex = sourceSmartFanMultiCurveConfig.IndexOfModeSettings(FanConfigMode.FixedMode);

            if (currentfanConfigModeIndex == -1)
            {
                return;
            }

            currentFanRpm = sourceSmartFanMultiCurveConfig.ModeSettings[currentfanConfigModeIndex].FanSpeed;

            if (currentFanRpm > 0)
            {
                // The division is done in float, so 1250 gives 12.5, which rounds to even 12, then
                // 1200; a stored speed under 50 rounds to 0.
                currentFanRpm = Convert.ToInt32(currentFanRpm / 100) * 100;
            }

            if (currentFanRpm > 0)
            {
                targetFanSpeed = currentFanRpm;

                if (bCheckSliderRange == true)
                {
                    //// Check Value Range
                    if (targetFanSpeed < this.fixedModeStairStepChart.Minimum)
                    {
                        targetFanSpeed = this.fixedModeStairStepChart.Minimum;
                    }

                    if (targetFanSpeed > this.fixedModeStairStepChart.Maximum)
                    {
                        targetFanSpeed = this.fixedModeStairStepChart.Maximum;
                    }
                }
            }

            else
            {
                targetFanSpeed = 0.0;
            }

            pFanSpeed = targetFanSpeed;
        }

        /// <summary>
        /// Gives SystemDefault when the profile manager is missing; otherwise it gives whatever
        /// mode the stored config has.
        /// </summary>
        private void RetrieveFanConfigMode(int fanControlIndex, out FanConfigMode pCurrentFanConfigMode)
        {
            SmartFanDataPointConfig currentSmartFanMultiCurveConfig = null;
            pCurrentFanConfigMode = FanConfigMode.SystemDefault;

            if (m_fanConfigProfileManager == null)
            {
                return;
            }
            
            //// Retrieve From Config File
            currentSmartFanMultiCurveConfig = new SmartFanDataPointConfig();
            m_fanConfigProfileManager.Read(fanControlIndex, ref currentSmartFanMultiCurveConfig);
            pCurrentFanConfigMode = currentSmartFanMultiCurveConfig.Mode;
        }

        /// <summary>
        /// Gives null when there is no profile manager or no stored profile for the header.
        /// </summary>
        private void ReadSmartFanConfigProfile(int fanControlIndex, out SmartFanDataPointConfig pCurrentSmartFanConfig)
        {            
            SmartFanDataPointConfig currentSmartFanMultiCurveConfig = null;
            pCurrentSmartFanConfig = null;

            if (m_fanConfigProfileManager == null)
            {
                return;
            }

            if (m_fanConfigProfileManager.IsExist(fanControlIndex) == false)
            {
                return;
            }

            //// Retrieve From Config File
            currentSmartFanMultiCurveConfig = new SmartFanDataPointConfig();
            m_fanConfigProfileManager.Read(fanControlIndex, ref currentSmartFanMultiCurveConfig);
            // The caller gets the Clone of the read instance, not the instance that was read.
            pCurrentSmartFanConfig = (SmartFanDataPointConfig)currentSmartFanMultiCurveConfig.Clone();
        }

        /// <summary>
        /// Opens the calibrate dialog on the MetroWindow that holds this control; if the control is
        /// not in a MetroWindow, nothing opens.
        /// </summary>
        private async void ShowFanCalibrateDialog()
        {
            MetroWindow parentWindow = null;

            parentWindow = Window.GetWindow(this) as MetroWindow;

            if (parentWindow == null)
            {
                return;
            }

            // The colour scheme is set on the window's dialog options, so it stays set for later
            // dialogs on that window.
            parentWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
            var addDialog = new FanCalibrateGenericDialog(parentWindow);
            addDialog.SmartFanControlGeneration = FanControlGenerations.ThirdGeneration;
            // Both handlers are attached before the dialog is shown: Completed hides it, and
            // Unloaded refreshes the table after it is removed.
            addDialog.Unloaded += this.FanCalibrateDialog_Unloaded;
            addDialog.Completed += this.FanCalibrateDialog_Completed;

            // The await ends once the dialog is shown, not when the user finishes with it.
            await parentWindow.ShowMetroDialogAsync(addDialog);
        }

        private void FanCalibrateDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Redraws the table and reloads settings after the dialog has left the window, so new
            // calibration data is shown.
            this.RefreshFanCalibrateListView();
        }

        /// <summary>
        /// Hides the dialog that raised the event, then resets the synchronized selection and the
        /// auto-stop status of the header currently shown.
        /// </summary>
        private void FanCalibrateDialog_Completed(object sender, FanCalibrateCancelEventArgs args)
        {
            FanCalibrateGenericDialog calibrateDialog = null;
            MetroWindow parentWindow = null;

            //// Hide Dialog
            calibrateDialog = sender as FanCalibrateGenericDialog;

            if (calibrateDialog == null)
            {
                return;
            }

            parentWindow = Window.GetWindow(this) as MetroWindow;

            if (parentWindow == null)
            {
                return;
            }

            // The hide is not awaited, so the two calls below run before the dialog has finished
            // closing.
            parentWindow.HideMetroDialogAsync(calibrateDialog);
            this.ResetIndex4FanControlConfigurationSynchronizedSelection(this.FanControlIndex);
            this.EnableAutoFanStopStatus(this.FanControlIndex);
        }
    }
}
