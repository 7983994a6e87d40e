using System.Windows;
using MahApps.Metro.Controls;
using ThermalConsole.Utilities.Fan;

namespace ThermalConsole.FlyoutWindow
{
    /// <summary>
    /// Lets the user pick where a fan is mounted; stores it and raises FanPositionChanged.
    /// </summary>
    public partial class FanPositionFlyout : Flyout
    {
        /// <summary>
        /// The places a fan can be mounted; the processor's fan has its own place and picks none.
        /// </summary>
        internal static readonly FanPositions[] MountingPositions = { FanPositions.Front, FanPositions.Rear, FanPositions.LeftSide, FanPositions.RightSide, FanPositions.Top, FanPositions.Bottom };

        private FanPositionEventArgs m_fanPosition;

        public FanPositionFlyout()
        {
            InitializeComponent();
            fanPositionListBox.ItemsSource = MountingPositions;
        }

        public event FanPositionChangedEventHandler FanPositionChanged;

        /// <summary>
        /// Shows this fan and its position.
        /// </summary>
        public void Initialize(FanPositionEventArgs fanPosition)
        {
            m_fanPosition = fanPosition;
            fanNameTextBlock.Text = fanPosition.Name;
            fanPositionListBox.SelectedItem = fanPosition.Position;
        }

        /// <summary>
        /// Stores the fan's new position; the answer, null when the user kept the old one.
        /// </summary>
        internal static FanPositionEventArgs ChangeFanPosition(FanPositionEventArgs fanPosition, object selectedPosition)
        {
            FanPositionEventArgs newFanPosition = null;

            if (selectedPosition == null || (FanPositions)selectedPosition == fanPosition.Position)
            {
                return null;
            }

            newFanPosition = new FanPositionEventArgs();
            newFanPosition.ControlIndex = fanPosition.ControlIndex;
            newFanPosition.Name = fanPosition.Name;
            newFanPosition.Position = (FanPositions)selectedPosition;
            new FanPositionManagement().Write(newFanPosition.ControlIndex, newFanPosition.Position);
            return newFanPosition;
        }

        private void applyButton_Click(object sender, RoutedEventArgs e)
        {
            FanPositionEventArgs newFanPosition = null;

            if (m_fanPosition == null)
            {
                return;
            }

            IsOpen = false;
            newFanPosition = ChangeFanPosition(m_fanPosition, fanPositionListBox.SelectedItem);
            if (newFanPosition != null && FanPositionChanged != null)
            {
                FanPositionChanged(this, newFanPosition);
            }
        }
    }
}
