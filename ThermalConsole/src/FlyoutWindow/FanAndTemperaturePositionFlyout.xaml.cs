using System.Windows;
using MahApps.Metro.Controls;
using Norrano.EnvironmentControl.Common;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using ThermalConsole.Features.CustomUserControls;
using ThermalConsole.Utilities.Fan;
using ThermalConsole.Utilities.Temperature;

namespace ThermalConsole.FlyoutWindow
{
    /// <summary>
    /// Lets the user pick where a fan is mounted and, on the board picture, the temperature input
    /// it follows; raises FanPositionChanged and TemperatureInputPositionChanged for what changed.
    /// </summary>
    public partial class FanAndTemperaturePositionFlyout : Flyout
    {
        private FanAndTemperatureInputPositionEventArgs m_position;

        /// <summary>
        /// The temperature input picked on the board picture.
        /// </summary>
        private TemperatureInputPositionEventArgs m_newTemperatureInputPosition;

        /// <summary>
        /// Turns the board's temperature-input indexes into positions on its picture and back.
        /// </summary>
        private readonly TemperatureInputPositionManagement m_temperatureInputPositionManager = new TemperatureInputPositionManagement();

        public FanAndTemperaturePositionFlyout()
        {
            InitializeComponent();
            fanPositionListBox.ItemsSource = FanPositionFlyout.MountingPositions;
        }

        public event FanPositionChangedEventHandler FanPositionChanged;

        public event TemperatureInputPositionChangedEventHandler TemperatureInputPositionChanged;

        /// <summary>
        /// Shows this fan, its position and its temperature input.
        /// </summary>
        public void Initialize(FanAndTemperatureInputPositionEventArgs position)
        {
            TemperatureInputPositions temperatureInputPosition;

            m_position = position;
            m_newTemperatureInputPosition = position.TemperatureInputPosition;
            fanNameTextBlock.Text = position.FanPosition.Name;
            fanPositionListBox.SelectedItem = position.FanPosition.Position;
            temperatureInputNameTextBlock.Text = position.TemperatureInputPosition.Name;
            // The form factor of the board is not known to the program; its picture is the ATX one.
            temperaturePositionUserControl.ChangePosition(MotherboardFormFactors.ATX, position.HealthNumber);
            m_temperatureInputPositionManager.ToPosition(position.HealthNumber, temperaturePositionUserControl.TemperatureInputCount,
                                                         position.TemperatureInputPosition.Position, out temperatureInputPosition);
            // The rule places the board's inputs; a graphics card's input has the graphics card's marker.
            if (SmartFanMultiCurveConfigConverter.ToProductDeviceType(position.TemperatureInputPosition.Position) == ProductDeviceTypes.GraphicsCard)
            {
                temperatureInputPosition = TemperatureInputPositions.GraphicsCard;
            }
            temperaturePositionUserControl.SelectTemperatureInput(temperatureInputPosition);
        }

        private void temperaturePositionUserControl_TemperatureInputChanged(object sender, TemperatureInputChangedEventArgs e)
        {
            TemperatureInputControl marker = (TemperatureInputControl)sender;

            m_newTemperatureInputPosition = new TemperatureInputPositionEventArgs();
            m_newTemperatureInputPosition.ControlIndex = m_position.TemperatureInputPosition.ControlIndex;
            m_newTemperatureInputPosition.Name = marker.TemperatureTitle;
            m_newTemperatureInputPosition.Position = e.NewTemperatureInput;
            m_newTemperatureInputPosition.Unit = m_position.TemperatureInputPosition.Unit;
            temperatureInputNameTextBlock.Text = marker.TemperatureTitle;
        }

        private void applyButton_Click(object sender, RoutedEventArgs e)
        {
            FanPositionEventArgs newFanPosition = null;

            if (m_position == null)
            {
                return;
            }

            IsOpen = false;
            newFanPosition = FanPositionFlyout.ChangeFanPosition(m_position.FanPosition, fanPositionListBox.SelectedItem);
            if (newFanPosition != null && FanPositionChanged != null)
            {
                FanPositionChanged(this, newFanPosition);
            }

            if (m_newTemperatureInputPosition.Position != m_position.TemperatureInputPosition.Position && TemperatureInputPositionChanged != null)
            {
                TemperatureInputPositionChanged(this, m_newTemperatureInputPosition);
            }
        }
    }
}
