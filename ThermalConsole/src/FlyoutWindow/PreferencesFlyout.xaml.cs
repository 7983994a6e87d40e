/*
 * Lets the user pick the temperature unit (Celsius or Fahrenheit) and the flow-rate unit (liters
 * or gallons per minute) through two pairs of check boxes that act as either-or choices. The
 * constructor reads the stored selections from a MeasurementSystemManagement instance, ticks the
 * matching box, and shows the flow-unit grid only when FlowIndicatorPreferences reports the flow
 * indicator as enabled. Each click handler writes the chosen unit through the same manager and,
 * only after the write succeeds, sets both boxes of its pair so one is ticked and the other is
 * not. Setting MotherboardProductType swaps the background brush for the gaming board types. The
 * manager is disposed when the dispatcher starts shutting down and again in the finalizer.
 */
using Norrano.Diagnostics;
using Norrano.Globalization.Flow;
using MahApps.Metro.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Norrano.Globalization;
using Norrano.Globalization.Temperature;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;
using Norrano.SkinColor;

namespace ThermalConsole.FlyoutWindow
{
    /// <summary>
    /// Interaction logic for PreferencesFlyout.xaml
    /// </summary>
    public partial class PreferencesFlyout  : Flyout, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads and writes the unit selections; created in the constructor and shared by all four
        /// click handlers.
        /// </summary>
        private MeasurementSystemManagement m_measurementSystemManager;

        public PreferencesFlyout()
        {
            // InitializeComponent must run first so the named check boxes and the grid exist
            // before the constructor sets them.
            InitializeComponent();
            
            var bTemp = false;
            if (null == m_measurementSystemManager)
            {
                m_measurementSystemManager = new MeasurementSystemManagement();
            }

            // Disposes the manager when the application's dispatcher begins shutting down, without
            // waiting for the finalizer.
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;

            // Only the box for the stored unit is set; the other keeps its XAML state. For
            // example, a stored Celsius selection ticks chkTemperatureCelsius and leaves
            // chkTemperatureFahrenheit untouched.
            bTemp = m_measurementSystemManager.IsCelsiusTemperatureUnit();
            // Captured once here; the click handlers do not update it, so it keeps the unit that
            // was stored at construction.
            CelsiusTemperatureEnabled = bTemp;
            if (true == bTemp)
            {
                chkTemperatureCelsius.IsChecked = bTemp;
            }
            else
            {
                chkTemperatureFahrenheit.IsChecked = !bTemp;
            }

            // Same pattern as the temperature pair: the liters box is ticked when liters are
            // stored, otherwise the gallons box.
            bTemp = m_measurementSystemManager.IsFlowRateUnit4LiterPerMinute();
            if (true == bTemp)
            {
                volumetricFlowRateUnitLPMCheckBox.IsChecked = bTemp;
            }
            else
            {
                volumetricFlowRateUnitGPMCheckBox.IsChecked = !bTemp;
            }

            var flowIndicatorPreferences = new FlowIndicatorPreferences();
            bTemp = flowIndicatorPreferences.IsEnable();
            // Hidden rather than Collapsed, so the grid keeps its layout space while the flow
            // indicator is off.
            volumetricFlowRateUnitGrid.Visibility = bTemp ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Runs on garbage collection and disposes the manager if it is still referenced.
        /// </summary>
        ~PreferencesFlyout()
        {
            if ( null != m_measurementSystemManager)
            {
                m_measurementSystemManager.Dispose();
            }
        }

        #region properties

        /// <summary>
        /// get the flag which indicates whether the current measururement system is celsius or not.
        /// </summary>
        public bool CelsiusTemperatureEnabled
        {
            get;
            private set;
        }

        /// <summary>
        /// The default is Unknown_Unknown. The change callback runs only when the value actually
        /// changes, and any non-gaming type leaves Background untouched.
        /// </summary>
        public static readonly DependencyProperty MotherboardProductTypeProperty = DependencyProperty.Register(
            "MotherboardProductType",
            typeof(MotherboardProductTypes),
            typeof(PreferencesFlyout),
            new UIPropertyMetadata(MotherboardProductTypes.Unknown_Unknown, OnMotherboardProductTypeChanged));

        public MotherboardProductTypes MotherboardProductType
        {
            get
            {
                return (MotherboardProductTypes) GetValue(MotherboardProductTypeProperty);
            }
            set
            {
                SetValue(MotherboardProductTypeProperty, value);
            }
        }

        #endregion properties

        #region event

        /// <summary>
        /// The new modifier hides the inherited PropertyChanged member, so listeners attached
        /// through this type receive only events raised by RaisePropertyChanged.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region private methods

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (null != m_measurementSystemManager)
            {
                m_measurementSystemManager.Dispose();
            }
        }

        #endregion

        #region event handler

        /// <summary>
        /// A click toggles the Celsius box. Ticked selects Celsius and unticked selects Fahrenheit,
        /// and the Fahrenheit box is then set to the opposite.
        /// </summary>
        private void chkTemperatureCelsius_Click(object sender, RoutedEventArgs e)
        {
            bool bTemp = false;
            var checkBox = sender as CheckBox;
            if (null == checkBox)
            {
                return;
            }

            // IsChecked is a nullable bool; comparing it with true maps null to false, so an
            // indeterminate box selects Fahrenheit.
            bTemp = (bool)(checkBox.IsChecked == true);
            // If the write throws, the pair is not re-synced, so the clicked box keeps its toggled
            // state and the exception is only logged.
            try
            {
                var temperatureUnit = bTemp ? TemperatureUnits.Celsius : TemperatureUnits.Fahrenheit;     
                m_measurementSystemManager.WriteTemperatureUnitSelection(temperatureUnit);
                chkTemperatureCelsius.IsChecked = bTemp;
                chkTemperatureFahrenheit.IsChecked = !bTemp;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        private void chkTemperatureFahrenheit_Click(object sender, RoutedEventArgs e)
        {
            bool bTemp = false;
            var checkBox = sender as CheckBox;
            if (null == checkBox)
            {
                return;
            }

            // The test is reversed here, because bTemp still means Celsius. Fahrenheit ticked
            // gives false, which selects Fahrenheit; Fahrenheit unticked gives true, which selects
            // Celsius.
            bTemp = (bool)(checkBox.IsChecked != true);
            try
            {
                var temperatureUnit = bTemp ? TemperatureUnits.Celsius : TemperatureUnits.Fahrenheit;
                m_measurementSystemManager.WriteTemperatureUnitSelection(temperatureUnit);

                chkTemperatureCelsius.IsChecked = bTemp;
                chkTemperatureFahrenheit.IsChecked = !bTemp;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }  
        }


        /// <summary>
        /// Ticked selects liters per minute and unticked selects gallons per minute; the gallons
        /// box then shows the inverse.
        /// </summary>
        private void volumetricFlowRateUnitLPMCheckBox_Click(object sender, RoutedEventArgs e)
        {
            bool bTemp = false;
            var checkBox = sender as CheckBox;
            if (null == checkBox)
            {
                return;
            }

            bTemp = (bool)(checkBox.IsChecked == true);
            try
            {
                var flowUnit = bTemp ? FlowUnits.LiterPerMinute : FlowUnits.GallonPerMinute;
                m_measurementSystemManager.WriteFlowUnitSelection(flowUnit);

                volumetricFlowRateUnitLPMCheckBox.IsChecked = bTemp;
                volumetricFlowRateUnitGPMCheckBox.IsChecked = !bTemp;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
            
        }

        private void volumetricFlowRateUnitGPMCheckBox_Click(object sender, RoutedEventArgs e)
        {
            bool bTemp = false;
            var checkBox = sender as CheckBox;
            if (null == checkBox)
            {
                return;
            }

            bTemp = (bool) (checkBox.IsChecked == true);
            try
            {
                // Here ticked means gallons, so the liters box gets the inverse of bTemp.
                var flowUnit = bTemp ?  FlowUnits.GallonPerMinute: FlowUnits.LiterPerMinute;
                m_measurementSystemManager.WriteFlowUnitSelection(flowUnit);
                        
                volumetricFlowRateUnitLPMCheckBox.IsChecked = !bTemp;
                volumetricFlowRateUnitGPMCheckBox.IsChecked = bTemp;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
        #endregion

        private void HandleOnMotherboardProductTypeChanged(MotherboardProductTypes newMotherboardProductType)
        {
            // Only the three gaming board types get a theme brush; every other type leaves
            // Background as it is.
            switch (newMotherboardProductType)
            {
                case MotherboardProductTypes.Motherboard_Gaming:
                case MotherboardProductTypes.Motherboard_Elite_Gaming:
                case MotherboardProductTypes.Motherboard_Professional_Gaming:
                    {
                        Background = Themes.AppColorThemeFinder.FindWindowBackgroundBrush(this, newMotherboardProductType, false);
                        break;
                    }
                default:
                    break;
            }

        }
        /// <summary>
        /// This static callback is registered in the property metadata and forwards the new value
        /// to the instance. Any exception from the cast or the brush lookup is discarded without
        /// being logged.
        /// </summary>
        private static void OnMotherboardProductTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PreferencesFlyout model = null;
            MotherboardProductTypes value = MotherboardProductTypes.Unknown_Unknown;

            model = obj as PreferencesFlyout;
            if (null == model)
            {
                return;
            }

            try
            {
                value = (MotherboardProductTypes)args.NewValue;
                model.HandleOnMotherboardProductTypeChanged(value);
            }
            catch
            {
            }

        }
    }


}
