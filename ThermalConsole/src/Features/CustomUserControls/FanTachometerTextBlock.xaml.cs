/*
 * Exposes a device type and a speed value as dependency properties so they can be set or bound
 * from XAML, plus a bubbling routed event. Clicking the switch button flips the device type and
 * then raises that event, so listeners further up the element tree read the type already changed.
 */
using System.Windows;
using System.Windows.Controls;
using Norrano.EnvironmentControl.Common.CoolingDevice;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// Shows the live speed a fan header reads, and what the header drives. Its button switches
    /// that between a plain fan, whose speed is only read, and a smart blower, and then raises
    /// SwitchDeviceTypeButtonClick.
    /// </summary>
    public partial class FanTachometerTextBlock : UserControl
    {
        /// <summary>
        /// Starts as Unknown until set or bound, so the first click from that state goes to Fan.
        /// </summary>
        public static readonly DependencyProperty DeviceTypeProperty = DependencyProperty.Register(
                                                                                    "DeviceType",
                                                                                    typeof(CoolingDeviceTypes),
                                                                                    typeof(FanTachometerTextBlock),
                                                                                    new PropertyMetadata(CoolingDeviceTypes.Unknown));

        /// <summary>
        /// Reads 0 until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
                                                                                    "Value",
                                                                                    typeof(double),
                                                                                    typeof(FanTachometerTextBlock),
                                                                                    new PropertyMetadata(0D));

        /// <summary>
        /// Bubble routing lets an ancestor element handle the click without subscribing on this
        /// control directly.
        /// </summary>
        public static readonly RoutedEvent SwitchDeviceTypeButtonClickEvent = EventManager.RegisterRoutedEvent(
                                                                                    "SwitchDeviceTypeButtonClick",
                                                                                    RoutingStrategy.Bubble,
                                                                                    typeof(RoutedEventHandler),
                                                                                    typeof(FanTachometerTextBlock));

        public FanTachometerTextBlock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wraps the routed event so ordinary += and -= subscriptions go through AddHandler and
        /// RemoveHandler.
        /// </summary>
        public event RoutedEventHandler SwitchDeviceTypeButtonClick
        {
            add { AddHandler(SwitchDeviceTypeButtonClickEvent, value); }
            remove { RemoveHandler(SwitchDeviceTypeButtonClickEvent, value); }
        }

        public CoolingDeviceTypes DeviceType
        {
            get { return (CoolingDeviceTypes)GetValue(DeviceTypeProperty); }
            set { SetValue(DeviceTypeProperty, value); }
        }

        /// <summary>
        /// The speed in RPM.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void btnSwitchDeviceType_Click(object sender, RoutedEventArgs e)
        {
            // Only Fan maps to SmartBlower; SmartBlower, Unknown and any other value map to Fan.
            this.DeviceType = (this.DeviceType == CoolingDeviceTypes.Fan) ? CoolingDeviceTypes.SmartBlower : CoolingDeviceTypes.Fan;

            // Raised after the new type is stored, so a handler reading DeviceType sees the
            // switched value.
            RaiseEvent(new RoutedEventArgs(SwitchDeviceTypeButtonClickEvent, this));
        }
    }
}
