/*
 * Backs a WPF control for one fan header's advanced settings. Dependency properties hold the shown
 * header, the temperature input its fan follows, the fixed-RPM speed and the temperature unit.
 * Apply and Cancel are enabled when the PWM mode switch or the selected tab's chart differs from
 * what is stored. Auto fan stop support is judged per header from a high amperage fan header's
 * enabled protection or from the header's calibration readings. A graphics card mediator supplies
 * readings for the temperature chart when the chosen input is a graphics card, and the card's use
 * flags are written through it. The auto fan stop checks call InitAutoFanStopManagementObject
 * before reading m_autoFanStopManager, and they stop with false when that call fails.
 */
namespace ThermalConsole.Features
{
    using Norrano.Diagnostics;
    using Norrano.EnvironmentControl.Common;
    using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
    using Norrano.EnvironmentControl.Common.HardwareMonitor;
    using Norrano.Globalization.Temperature;
    using Norrano.HardwareMonitor.Hardware;
    using Norrano.HardwareMonitor.Mediator.Hardware;
    using Norrano.HardwareMonitor.Mediator.Hardware.GraphicsCard;
    using Norrano.SIV.Profile.CoolingDevice.Fan;
    using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
    using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan.HighAmperage;
    using Norrano.SkinColor;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Threading;
    using ThermalConsole.Utilities;

    /// <summary>
    /// Interaction logic for SmartFanAdvanced3rdGenerationUserControl.xaml
    /// </summary>
    public partial class SmartFanAdvanced3rdGenerationUserControl : System.Windows.Controls.UserControl
    {
        #region Dependency properties

        /// <summary>
        /// Defaults to CommercialDesktop until something sets it.
        /// </summary>
        public static readonly DependencyProperty MotherboardProductTypeProperty =
                                                DependencyProperty.Register("MotherboardProductType",
                                                                            typeof(MotherboardProductTypes),
                                                                            typeof(SmartFanAdvanced3rdGenerationUserControl),
                                                                            new UIPropertyMetadata(MotherboardProductTypes.CommercialDesktop));

        /// <summary>
        /// Defaults to header 0. RefreshUnsavedChangeFlag passes it to CheckChange4ModeSwitch, and
        /// the auto fan stop timer reads it when it ticks.
        /// </summary>
        public static readonly DependencyProperty FanControlIndexProperty =
                                                DependencyProperty.Register("FanControlIndex",
                                                                            typeof(int),
                                                                            typeof(SmartFanAdvanced3rdGenerationUserControl),
                                                                            new UIPropertyMetadata(0));

        /// <summary>
        /// CheckConfigurationChange compares this value with fixedModeStairStepChart.OriginalValue
        /// by exact double equality.
        /// </summary>
        public static readonly DependencyProperty RpmFixedModeFanSpeedProperty =
                                                DependencyProperty.Register("RpmFixedModeFanSpeed",
                                                                            typeof(double),
                                                                            typeof(SmartFanAdvanced3rdGenerationUserControl),
                                                                            new UIPropertyMetadata(0.0));

        /// <summary>
        /// Registered without metadata, so the value is null until it is set.
        /// </summary>
        public static readonly DependencyProperty LinearAxisRangeX4RpmFixedModeProperty =
                                                DependencyProperty.Register("LinearAxisRangeX4RpmFixedMode",
                                                                            typeof(LinearAxisRange),
                                                                            typeof(SmartFanAdvanced3rdGenerationUserControl),
                                                                            null);

        /// <summary>
        /// The change callback runs only when the stored value actually changes. Setting the same
        /// index again does not call HandleOnTemperatureInputSelection.
        /// </summary>
        public static readonly DependencyProperty TemperatureInputSelectionProperty =
                                                DependencyProperty.Register("TemperatureInputSelection",
                                                                            typeof(int),
                                                                            typeof(SmartFanAdvanced3rdGenerationUserControl),
                                                                            new UIPropertyMetadata(0, OnTemperatureInputSelectionChanged));

        /// <summary>
        /// Defaults to Celsius.
        /// </summary>
        public static readonly DependencyProperty TemperatureUnitProperty =
                                                DependencyProperty.Register("TemperatureUnit",
                                                                            typeof(TemperatureUnits),
                                                                            typeof(SmartFanAdvanced3rdGenerationUserControl),
                                                                            new PropertyMetadata(TemperatureUnits.Celsius));

        #endregion

        #region Dependency property wrappers

        public MotherboardProductTypes MotherboardProductType
        {
            get { return (MotherboardProductTypes)GetValue(MotherboardProductTypeProperty); }
            set { SetValue(MotherboardProductTypeProperty, value); }
        }

        /// <summary>
        /// The fan header shown.
        /// </summary>
        public int FanControlIndex
        {
            get { return (int)GetValue(FanControlIndexProperty); }
            set { SetValue(FanControlIndexProperty, value); }
        }

        /// <summary>
        /// The speed (RPM) chosen on the fixed-RPM chart.
        /// </summary>
        public double RpmFixedModeFanSpeed
        {
            get { return (double)GetValue(RpmFixedModeFanSpeedProperty); }
            set { SetValue(RpmFixedModeFanSpeedProperty, value); }
        }

        /// <summary>
        /// The speeds the fixed-RPM chart spans: those the header's calibration measured.
        /// </summary>
        public LinearAxisRange LinearAxisRangeX4RpmFixedMode
        {
            get { return (LinearAxisRange)GetValue(LinearAxisRangeX4RpmFixedModeProperty); }
            set { SetValue(LinearAxisRangeX4RpmFixedModeProperty, value); }
        }

        /// <summary>
        /// The temperature input the shown header's fan follows; a new value is stored at once.
        /// </summary>
        public int TemperatureInputSelection
        {
            get { return (int)GetValue(TemperatureInputSelectionProperty); }
            // WPF bindings and styles call SetValue directly and bypass this setter, so the
            // reaction to a new value belongs in OnTemperatureInputSelectionChanged, not here.
            set { SetValue(TemperatureInputSelectionProperty, value); }
        }

        public TemperatureUnits TemperatureUnit
        {
            get { return (TemperatureUnits)GetValue(TemperatureUnitProperty); }
            set { SetValue(TemperatureUnitProperty, value); }
        }

        #endregion

        #region Unsaved changes

        /// <summary>
        /// Apply and Cancel are enabled while the chart of the selected mode, or the PWM mode switch,
        /// differs from what is stored.
        /// </summary>
        private void RefreshUnsavedChangeFlag()
        {
            bool hasChanged = false;

            hasChanged = this.CheckConfigurationChange();

            // Both buttons take the same flag, so they are always enabled or disabled together.
            this._btnApplySetting.IsEnabled = hasChanged;
            this._btnCancelSetting.IsEnabled = hasChanged;
        }

        /// <summary>
        /// Disables both buttons without comparing anything, unlike RefreshUnsavedChangeFlag.
        /// </summary>
        private void ResetUnsavedChangeFlag()
        {
            this._btnApplySetting.IsEnabled = false;
            this._btnCancelSetting.IsEnabled = false;
        }

        private bool CheckConfigurationChange()
        {
            // A changed PWM mode switch counts as a change whichever tab is selected, so it is
            // checked before any chart.
            if (this.CheckChange4ModeSwitch(this.FanControlIndex))
            {
                return true;
            }

            // Only the first selected tab in this order is compared. For example, with the
            // stair-step tab selected, an edited fixed-RPM speed does not enable Apply. With no
            // tab selected the result is false.
            if (this.tabSmartFan.IsSelected)
            {
                // On the smart fan tab, a changed delta temperature interval also counts as a
                // change even when the curve is unchanged.
                return this.ucSmartFanPlotModel.IsChanged() || this.CheckConfigurationChange4DeltaTemperatureInterval();
            }

            if (this.tabRpmFixedMode.IsSelected)
            {
                // Exact comparison: a stored 1200.0 and a chosen 1200.0 mean no change, while
                // 1200.5 against 1200.0 is a change.
                return this.RpmFixedModeFanSpeed != this.fixedModeStairStepChart.OriginalValue;
            }

            if (this.tabStairStepMode.IsSelected)
            {
                return this.ucSmartFanStairStepPlotModel.IsChanged();
            }

            return false;
        }

        #endregion

        #region Using ControlAutoFanStopManagement Methods

        /// <summary>
        /// Returns false when initialisation fails or the manager is null. A board without auto fan
        /// stop support counts as success, and nothing is reset. Otherwise a missing configuration
        /// is created first, and the result of ResetAsync is returned.
        /// </summary>
        private bool ResetDefaultAutoFanStopMode()
        {
            bool result = false;

            result = InitAutoFanStopManagementObject(null);
            if (!result) return result;

            if (m_autoFanStopManager == null) return result;

            if (!m_autoFanStopManager.IsSupported)
            {
                result = true;
                return result;
            }

            if (!m_autoFanStopManager.Exist)
            {
                // If creating the configuration fails, the method returns false and ResetAsync is
                // not called.
                result = m_autoFanStopManager.Create(false);
                if (!result) return result;
            }

            result = m_autoFanStopManager.ResetAsync();

            return result;
        }

        /// <summary>
        /// Check Auto Fan Stop manager is supported.
        /// </summary>
        private bool CheckSupported4AutoFanStopMode()
        {
            // False when initialisation fails or the manager is null; otherwise the manager's
            // IsSupported value.
            bool result = false;

            if (!InitAutoFanStopManagementObject(null)) return result;

            if (m_autoFanStopManager == null) return result;

            result = m_autoFanStopManager.IsSupported;

            return result;
        }

        /// <summary>
        /// Check support auto fan stop mode and enable the fan auto stop config.
        /// </summary>
        private bool CheckSupported4AutoFanStopModeWithAutoFanStopConfig(int fanControlIndex)
        {
            // The result is true only when initialisation succeeds, the manager exists and
            // IsSupported is true.
            bool result = false;
            bool bCheckSupport = false;

            if (!InitAutoFanStopManagementObject(null)) return result;
            if (m_autoFanStopManager == null) return result;

            bCheckSupport = true;

            if (m_autoFanStopManager.IsSupported)
            {
                if (bCheckSupport)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Setup auto fan stop mode asynchronouslly.
        /// </summary>
        private void SetupAutoFanStopModeAsync()
        {
            // Each call creates its own timer. The first tick comes after 500 ms and stops the
            // timer, so every call leads to one delayed setup.
            System.Windows.Threading.DispatcherTimer timer4SetupAutoFanStopMode = new System.Windows.Threading.DispatcherTimer();
            timer4SetupAutoFanStopMode.Tick += new EventHandler(SetupAutoFanStopModeTimer_Tick);
            timer4SetupAutoFanStopMode.Interval = TimeSpan.FromMilliseconds(500.0);
            timer4SetupAutoFanStopMode.Start();
        }

        /// <summary>
        /// Handle setup auto fan stop mode asynchronously timer tick.
        /// </summary>
        private void SetupAutoFanStopModeTimer_Tick(object sender, EventArgs e)
        {
            System.Windows.Threading.DispatcherTimer timer = null;

            timer = sender as System.Windows.Threading.DispatcherTimer;

            if (timer == null) return;

            // Stopping the timer before the setup makes this a one-shot delay rather than a repeat
            // every 500 ms.
            timer.Stop();

            // FanControlIndex is read when the timer ticks, not when it was started. If the shown
            // header changes within the 500 ms, the newly shown header is set up.
            this.SetupAutoFanStopMode(this.FanControlIndex);
        }

        /// <summary>
        /// Setup auto fan stop mode.
        /// </summary>
        private bool SetupAutoFanStopMode(int fanControlIndex)
        {
            // Reads the header's stored curve and passes it to the two-argument overload. Any
            // exception while reading gives false, and no setup is attempted.
            bool result = false;
            SmartFanDataPointConfig fanConfig = null;

            try
            {
                fanConfig = new SmartFanDataPointConfig();
                // Read fills the freshly created config through the ref parameter.
                m_fanConfigProfileManager.Read(fanControlIndex, ref fanConfig);
                result = true;
            }
            catch
            {
                result = false;
            }

            if (!result) return result;

            result = this.SetupAutoFanStopMode(fanControlIndex, fanConfig);

            return result;
        }

        /// <summary>
        /// Setup auto fan stop mode asynchronouslly.
        /// </summary>
        private bool SetupAutoFanStopMode(List<SmartFanDataPointConfig> newSmartFanMultiCurveConfigs)
        {
            // An empty list returns false before initialisation. Each config's position in the
            // list is used as its fan control index: for three configs, the voltage-mode flags are
            // computed for headers 0, 1 and 2 and passed to SetupAsync alongside the list.
            bool result = false;
            List<bool> bIsCancelVoltageInSupportVoltageMode = null;
            int configCount = 0;

            if (newSmartFanMultiCurveConfigs.Count == 0) return result;
            configCount = newSmartFanMultiCurveConfigs.Count;

            result = InitAutoFanStopManagementObject(null);
            if (!result) return result;

            bIsCancelVoltageInSupportVoltageMode = new List<bool>();

            for (int idx = 0; idx < configCount; idx++)
            {
                // Each flag is true when that header's fan can be stopped, either by an enabled
                // high amperage protection or by calibration showing zero RPM at the lowest duty.
                bIsCancelVoltageInSupportVoltageMode.Add(this.CheckSupportVoltageMode4AutoFanStop(idx));
            }

            if (bIsCancelVoltageInSupportVoltageMode.Count == 0) return result;

            result = m_autoFanStopManager.SetupAsync(newSmartFanMultiCurveConfigs,
                                                        bIsCancelVoltageInSupportVoltageMode);

            return result;
        }

        /// <summary>
        /// Setup auto fan stop mode.
        /// </summary>
        private bool SetupAutoFanStopMode(int fanControlIndex,
                                            SmartFanDataPointConfig newSmartFanMultiCurveConfig)
        {
            // Returns false when the board lacks auto fan stop support, unlike
            // ResetDefaultAutoFanStopMode, which treats that case as success.
            bool result = false;
            bool bCancelVoltageConfigInSupportVoltageMode = false;

            result = InitAutoFanStopManagementObject(null);
            if (!result) return result;

            if (m_autoFanStopManager == null) return result;
            if (!m_autoFanStopManager.IsSupported) return result;

            // Computed for this one header and passed with its curve to SetupAsync, whose result
            // is returned.
            bCancelVoltageConfigInSupportVoltageMode = this.CheckSupportVoltageMode4AutoFanStop(fanControlIndex);

            result = m_autoFanStopManager.SetupAsync(newSmartFanMultiCurveConfig,
                                                        bCancelVoltageConfigInSupportVoltageMode);

            return result;
        }

        /// <summary>
        /// Retrieve support auto fan stop mode status.
        /// </summary>
        private bool RetrieveSupportAutoFanStopStatus(ref List<bool> pCurrentSupportAutoFanStopStatus)
        {
            // Clears the caller's list first, so every false return after the null check leaves it
            // empty. It then adds one flag per fan header of the board. For example, with four
            // headers where header 2 has enabled high amperage protection and headers 0 and 3 have
            // calibration data, the list becomes true, false, true, true.
            bool result = false;
            bool bSupported = false;
            int iMinimumDutyCyclePercentage = 0;
            int iGuardianModuleFanControlCount = 0;

            if (pCurrentSupportAutoFanStopStatus == null) return result;
            if (pCurrentSupportAutoFanStopStatus.Count > 0)
            {
                pCurrentSupportAutoFanStopStatus.Clear();
            }

            result = InitAutoFanStopManagementObject(null);
            if (!result) return result;

            if (m_autoFanStopManager == null) return result;

            if (!m_autoFanStopManager.IsSupported) return result;

            // The loop runs over every header the board's fan controller reports. A count of zero
            // returns false with an empty list.
            iGuardianModuleFanControlCount = m_fanControlManager.HardwareInfo.FanControlCount;

            if (iGuardianModuleFanControlCount == 0) return result;

            for (int idx = 0; idx < iGuardianModuleFanControlCount; idx++)
            {
                if (this.CheckEnableProtection4HighAmperageFanHeader(idx, out iMinimumDutyCyclePercentage))
                {
                    bSupported = true;
                }
                else
                {
                    // Here only the presence of calibration data counts.
                    // CheckSupportVoltageMode4AutoFanStop also requires the readings to show the
                    // fan stopping.
                    bSupported = this.CheckFanCalibrationDataExist(idx);
                }

                pCurrentSupportAutoFanStopStatus.Add(bSupported);
            }

            result = pCurrentSupportAutoFanStopStatus.Count > 0;

            return result;
        }

        /// <summary>
        /// Check fan header of system board support hit the brake in support voltage mode or not.
        /// </summary>
        private bool CheckSupportVoltageMode4AutoFanStop(int fanControlIndex)
        {
            // An enabled high amperage protection decides the answer first. Otherwise the
            // calibration readings must show the fan stopping at the lowest duty.
            bool result = false;
            int iActualDutyCyclePercentage = 0;

            if (this.CheckEnableProtection4HighAmperageFanHeader(fanControlIndex, out iActualDutyCyclePercentage))
            {
                result = true;
            }
            else
            {
                result = this.CheckSupported4AutoFanStopWithCalibrationData(fanControlIndex);
            }

            return result;
        }

        /// <summary>
        /// Check system board fan header support brake (Auto-fan-stop function) in support voltage mode.
        /// </summary>
        private bool CheckSupported4AutoFanStopModeWithHighAmperageFanHeader(int fanControlIndex)
        {
            // Returns the inverse of the protection check. It is true for any header that is not a
            // high amperage header with protection enabled, including a negative index or a failed
            // title lookup.
            bool result = false;
            int iActualDutyCyclePercentage = 0;

            result = !this.CheckEnableProtection4HighAmperageFanHeader(fanControlIndex, out iActualDutyCyclePercentage);

            return result;
        }

        /// <summary>
        /// Check fan header of system board enable protection mechanism of High Amperage FanHeader or not.
        /// </summary>
        /// <param name="pMinimumDutyCyclePercetage">If fan header of system board protection mechanism of High Amperage FanHeader is enable,
        /// then output High Amperage FanHeader minimum duty cycle percetage.</param>
        private bool CheckEnableProtection4HighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            // Each failed gate returns false with the out value left at 0. A true result needs a
            // non-negative index, a supported high amperage manager, a supported title manager, a
            // non-empty title, a title the manager recognises as high amperage and enabled
            // protection. Only then is the minimum duty cycle copied out.
            bool result = false;
            string newTitle = string.Empty;
            ControlHighAmperageFanHeader2ndGenerationManagement controlQ2PSharingPowerMANGERManagement = null;

            pMinimumDutyCyclePercetage = 0;
            if (fanControlIndex < 0) return result;

            controlQ2PSharingPowerMANGERManagement = ControlHighAmperageFanHeader2ndGenerationManagement.Instance;
            if (controlQ2PSharingPowerMANGERManagement == null) return result;

            if (!controlQ2PSharingPowerMANGERManagement.IsSupported) return result;
            if (m_fanTachometerTitleManager == null) return result;
            if (!m_fanTachometerTitleManager.IsSupported) return result;
            if (!m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out newTitle)) return result;
            // A null or empty title gives false.
            if (string.IsNullOrEmpty(newTitle) && string.IsNullOrWhiteSpace(newTitle)) return result;

            if (!controlQ2PSharingPowerMANGERManagement.IsHighAmperageFanTitle(newTitle)) return result;

            if (!controlQ2PSharingPowerMANGERManagement.IsEnable()) return result;

            result = true;
            pMinimumDutyCyclePercetage = controlQ2PSharingPowerMANGERManagement.MinimumDutyCyclePercentage;

            return result;
        }

        /// <summary>
        /// Check whether the fan header of system board is a High Amperage FanHeader.
        /// </summary>
        /// <param name="pMinimumDutyCyclePercetage">If fan header of system board is a High Amperage FanHeader,
        /// then output High Amperage FanHeader minimum duty cycle percetage.</param>
        private bool CheckHighAmperageFanHeader(int fanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            // Uses the same gates as CheckEnableProtection4HighAmperageFanHeader but skips
            // IsEnable. It reports a high amperage header, with its minimum duty cycle, whether or
            // not protection is switched on.
            bool result = false;
            string newTitle = string.Empty;
            ControlHighAmperageFanHeader2ndGenerationManagement controlQ2PSharingPowerMANGERManagement = null;

            pMinimumDutyCyclePercetage = 0;
            if (fanControlIndex < 0) return result;

            controlQ2PSharingPowerMANGERManagement = ControlHighAmperageFanHeader2ndGenerationManagement.Instance;
            if (controlQ2PSharingPowerMANGERManagement == null) return result;

            if (!controlQ2PSharingPowerMANGERManagement.IsSupported) return result;
            if (m_fanTachometerTitleManager == null) return result;
            if (!m_fanTachometerTitleManager.IsSupported) return result;
            if (!m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out newTitle)) return result;
            if (string.IsNullOrEmpty(newTitle) && string.IsNullOrWhiteSpace(newTitle)) return result;

            result = controlQ2PSharingPowerMANGERManagement.IsHighAmperageFanTitle(newTitle);
            if (!result) return result;

            pMinimumDutyCyclePercetage = controlQ2PSharingPowerMANGERManagement.MinimumDutyCyclePercentage;

            return result;
        }

        /// <summary>
        /// Check is there any High Amperage FanHeader which is enable.
        /// </summary>
        private bool CheckAnyHighAmperageFanHeaderEnable(out int pFanControlIndex, out int pMinimumDutyCyclePercetage)
        {
            // Scans headers from 0 upward and stops at the first one with enabled protection. For
            // example, with six headers where 3 and 5 are enabled, it outputs index 3. When none
            // match, the outputs stay at -1 and 0 and the result is false.
            bool result = false;
            int fanControlCount = 0;
            int minimumDutyCyclePercetage = 0;

            pFanControlIndex = -1;
            pMinimumDutyCyclePercetage = 0;

            if (m_fanControlManager == null) return result;
            if (m_fanControlManager.HardwareInfo.FanControlCount == 0) return result;

            fanControlCount = m_fanControlManager.HardwareInfo.FanControlCount;
            for (int i = 0; i < fanControlCount; i++)
            {
                if (this.CheckEnableProtection4HighAmperageFanHeader(i, out minimumDutyCyclePercetage))
                {
                    pFanControlIndex = i;
                    pMinimumDutyCyclePercetage = minimumDutyCyclePercetage;

                    result = true;
                    break;
                }
            }

            return result;
        }

        #endregion

        #region Auto fan stop support of a header

        /// <summary>
        /// The board supports auto fan stop and the header's fan can stop.
        /// </summary>
        private bool CheckSupported4AutoFanStop(int fanControlIndex)
        {
            // Both the board-level support and this header's ability to stop are required.
            return this.CheckSupported4AutoFanStopMode() && this.CheckSupportVoltageMode4AutoFanStop(fanControlIndex);
        }

        /// <summary>
        /// The calibration shows the fan spinning at full duty and standing still at the lowest one.
        /// </summary>
        private bool CheckSupported4AutoFanStopWithCalibrationData(int fanControlIndex)
        {
            FanSpeedDataCollection fanSpeedDatas = null;

            // For example, calibration readings whose RPM runs 2400 down to 0 give true, while
            // 2400 down to 300 give false, as does a first reading of 0.
            if (!this.CheckFanCalibrationDataExist(fanControlIndex)) return false;

            fanSpeedDatas = new FanSpeedDataCollection();
            m_fanCalibrateDataManager.Read(fanControlIndex, ref fanSpeedDatas);
            // An empty collection gives false, so the indexing below never meets an empty list.
            if (fanSpeedDatas.Count == 0) return false;

            return (fanSpeedDatas[0].RPM > 0) && (fanSpeedDatas[fanSpeedDatas.Count - 1].RPM == 0);
        }

        private bool CheckFanCalibrationDataExist(int fanControlIndex)
        {
            // A null calibration manager is treated as no data.
            return (m_fanCalibrateDataManager != null) && m_fanCalibrateDataManager.IsExist(fanControlIndex);
        }

        /// <summary>
        /// The charts show the auto fan stop switch on a board that supports it, and let it be
        /// switched for a header whose fan can stop.
        /// </summary>
        private void EnableAutoFanStopStatus(int fanControlIndex)
        {
            // Visibility depends only on board support, while enabling also needs this header. On
            // a supported board whose header cannot stop, the switch is shown but disabled. On an
            // unsupported board it is collapsed and disabled.
            bool bSupported = this.CheckSupported4AutoFanStopMode();
            bool bEnable = bSupported && this.CheckSupportVoltageMode4AutoFanStop(fanControlIndex);
            Visibility visibility = bSupported ? Visibility.Visible : Visibility.Collapsed;

            this.ucSmartFanPlotModel.AutoFanStopStatusVisibility = visibility;
            this.ucSmartFanPlotModel.IsEnabledAutoFanStopStatus = bEnable;
            this.ucSmartFanStairStepPlotModel.AutoFanStopStatusVisibility = visibility;
            this.ucSmartFanStairStepPlotModel.IsEnabledAutoFanStopStatus = bEnable;
        }

        #endregion

        #region Using FanControlTitleManagement Methods

        private void RetrieveFanControlTitle(int fanControlIndex,
                                                out string pFanControlTitle)
        {
            // The out title stays empty when the title manager is null or unsupported. Otherwise
            // it is whatever GetFanControlTitle sets, regardless of that call's return value.
            pFanControlTitle = string.Empty;

            if (m_fanTachometerTitleManager == null) return;
            if (!m_fanTachometerTitleManager.IsSupported) return;

            m_fanTachometerTitleManager.GetFanControlTitle(fanControlIndex, out pFanControlTitle);
        }

        #endregion

        /// <summary>
        /// Ignores objects of other types. Exceptions from the handler are written to the debug
        /// console instead of propagating out of the SetValue that triggered them.
        /// </summary>
        private static void OnTemperatureInputSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanAdvanced3rdGenerationUserControl smartFanAdvanced3rdGenerationUserControl = null;
            int newTemperatureInputSelection = 0;

            smartFanAdvanced3rdGenerationUserControl = obj as SmartFanAdvanced3rdGenerationUserControl;
            if (smartFanAdvanced3rdGenerationUserControl == null) return;

            try
            {
                newTemperatureInputSelection = (int)args.NewValue;
                smartFanAdvanced3rdGenerationUserControl.HandleOnTemperatureInputSelection(newTemperatureInputSelection);
            }
            catch (System.Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        #region Using RegGraphicsCardMediator Methods

        #region Initial Methods

        /// <summary>
        /// Repeated calls return early, so the DataAvailable handler is attached only once. Both
        /// paths return true.
        /// </summary>
        private bool InitRegGraphicsCardMediator()
        {
            if (m_graphicsCardMediator != null) return true;

            m_graphicsCardMediator = Norrano.HardwareMonitor.Mediator.Hardware.GraphicsCard.RegGraphicsCardMediator.Instance;

            m_graphicsCardMediator.DataAvailable += new EventHandler<HardwareMonitoredDataAvailableEventArgs>(this.RegGraphicsCardMediator_DataAvailable);

            return true;
        }

        #endregion

        /// <summary>
        /// Change the use flags.
        /// </summary>
        /// <param name="currentTemperatureInputIndex"></param>
        /// <param name="newUseFlag"></param>
        private bool ChangeUseFlag(int currentTemperatureInputIndex, HardwareMonitorUseFlags newUseFlag)
        {
            bool result = false;
            ProductDeviceTypes productDeviceType = (ProductDeviceTypes)0;

            // A CPU input writes None whatever flag was requested. A graphics card input writes
            // the requested flag. Any other input type writes nothing and returns false.
            productDeviceType = SmartFanMultiCurveConfigConverter.ToProductDeviceType(currentTemperatureInputIndex);

            switch (productDeviceType)
            {
                case ProductDeviceTypes.CPU:
                    result = ChangeUseFlag(HardwareMonitorUseFlags.None);
                    break;

                case ProductDeviceTypes.VGA:
                    result = ChangeUseFlag(newUseFlag);
                    break;

                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Change the use flags.
        /// </summary>
        /// <param name="newFlag"></param>
        private bool ChangeUseFlag(HardwareMonitorUseFlags newFlag)
        {
            // Combines the requested flag with the one currently stored through
            // HardwareMonitorUseFlagRule. When the combination equals the stored flag, nothing is
            // written and the result is true; otherwise the result is that of WriteUseFlag. A null
            // mediator gives false.
            bool result = false;
            HardwareMonitorUseFlags currentFlag = (HardwareMonitorUseFlags)0;
            HardwareMonitorUseFlags newUseFlag = (HardwareMonitorUseFlags)0;

            if (m_graphicsCardMediator == null) return result;

            m_graphicsCardMediator.ReadUseFlag(out currentFlag);
            HardwareMonitorUseFlagRule.ToByUserInterface(newFlag, currentFlag, out newUseFlag);
            if (newUseFlag == currentFlag)
            {
                result = true;
                return result;
            }

            result = m_graphicsCardMediator.WriteUseFlag(newUseFlag);

            return result;
        }

        /// <summary>
        /// The header's fan follows the new temperature input on the board's controller. A graphics
        /// card input needs a card that sensord has found; without one nothing is saved.
        /// </summary>
        private bool SaveTemperatureInputSelection(int fanControlIndex, int newTemperatureInputSelectedIndex)
        {
            // The graphics card check comes before any write, so a rejected selection never
            // reaches the fan control manager.
            if ((SmartFanMultiCurveConfigConverter.ToProductDeviceType(newTemperatureInputSelectedIndex) == ProductDeviceTypes.VGA) && !this.CheckVGAExist())
            {
                return false;
            }

            // The result of this call is not examined, so true only means the graphics card check
            // passed.
            m_fanControlManager.SetTemperatureInputSelection(fanControlIndex, newTemperatureInputSelectedIndex);

            return true;
        }

        /// <summary>
        /// Check the VGA is exist or not.
        /// </summary>
        private bool CheckVGAExist()
        {
            // A null mediator, for example before InitRegGraphicsCardMediator has run, is treated
            // as no card.
            if (m_graphicsCardMediator == null) return false;

            return m_graphicsCardMediator.IsExist();
        }


        /// <summary>
        /// Retrieve VGA HardwareMonitor.
        /// </summary>
        private void RetrieveVgaHardwareMonitor(ref List<HardwareMonitoredData> pCurrentVgaHardwareMonitoredDatas)
        {
            // The list is emptied first, so afterwards it holds only fresh readings, or nothing
            // when there is no mediator or card.
            if (pCurrentVgaHardwareMonitoredDatas == null) return;

            if (pCurrentVgaHardwareMonitoredDatas.Count > 0)
            {
                pCurrentVgaHardwareMonitoredDatas.Clear();
            }

            if (m_graphicsCardMediator == null) return;

            if (!m_graphicsCardMediator.IsExist()) return;

            m_graphicsCardMediator.Read(ref pCurrentVgaHardwareMonitoredDatas);
        }

        private void RegGraphicsCardMediator_DataAvailable(object sender, HardwareMonitoredDataAvailableEventArgs e)
        {
            // The handler may run off the UI thread, so the work is queued on the application
            // dispatcher and the chart is drawn there. TemperatureInputSelection is checked when
            // the queued action runs, not when the event was raised.
            HardwareMonitoredDataCollection hwmDatas = null;

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                            new Action(() =>
                                            {
                                                // An empty batch of readings leaves the chart as it
                                                // is.
                                                if (e.NewData.Count == 0) return;

                                                if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(this.TemperatureInputSelection) == ProductDeviceTypes.VGA)
                                                {
                                                    hwmDatas = new HardwareMonitoredDataCollection();
                                                    foreach (HardwareMonitoredData hwmData in e.NewData)
                                                    {
                                                        // The chart receives each reading's Clone result
                                                        // rather than the instance carried in the event
                                                        // arguments.
                                                        hwmDatas.Add((HardwareMonitoredData)(hwmData.Clone()));
                                                    }

                                                    this.DrawTemperaturePointChart(this.TemperatureInputSelection, hwmDatas);
                                                }
                                                else
                                                {
                                                    // When the chosen input is not a graphics card, only
                                                    // a console line is written and the chart is not
                                                    // touched.
                                                    System.Console.WriteLine("RegGraphicsCardMediator_DataAvailable is enter");
                                                }
                                            }));
        }

        #endregion

        /// <summary>
        /// Read Smart Fan config from profile.
        /// </summary>
        /// <param name="fanControlIndex"></param>
        /// <param name="pCurrentSmartFanConfig"></param>
        private void ReadSmartFanConfigFromProfile(int fanControlIndex, ref SmartFanDataPointConfig pCurrentSmartFanConfig)
        {
            // A failed read is logged as an error. The header's calibration data is then deleted,
            // a new profile is generated and the profile is read again. The second read is not
            // guarded, so its exception reaches the caller.
            try
            {
                m_fanConfigProfileManager.Read(fanControlIndex, ref pCurrentSmartFanConfig);
            }
            catch (System.Exception ex)
            {
                DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                // Calibration data is deleted before the new profile is generated, and the second
                // read comes last.
                m_fanCalibrateDataManager.Delete(fanControlIndex);
                GenerateNewProfile(fanControlIndex);
                m_fanConfigProfileManager.Read(fanControlIndex, ref pCurrentSmartFanConfig);
            }
        }
    }
}
