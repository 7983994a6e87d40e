using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ThermalConsole.Utilities.Temperature;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// Carries the new value when a temperature input changes.
    /// </summary>
    public class TemperatureInputChangedEventArgs : EventArgs
    {
        public int NewTemperatureInput { get; set; }

        public TemperatureInputChangedEventArgs() : base()
        {
            return;
        }
    }

    /// <summary>
    /// A temperature-input marker on the board picture: checking it picks its input; the markers
    /// of one picture exclude each other.
    /// </summary>
    public class TemperatureInputControl : RadioButton
    {
        private Dock m_dockPosition = Dock.Right;

        /// <summary>
        /// Shown beside the marker.
        /// </summary>
        public string TemperatureTitle
        {
            get { return this.Content as string; }
            set
            {
                this.Content = value;
                this.ToolTip = value;
            }
        }

        public int TemperatureInputIndex { get; set; }

        public TemperatureInputPositions TemperatureInputPosition { get; set; }

        /// <summary>
        /// True when the sensor's reading reaches the fan controller through the EC.
        /// </summary>
        public bool ECControlStatus { get; set; }

        /// <summary>
        /// The side of the marker its title stands on.
        /// </summary>
        public Dock DockPosition
        {
            get { return m_dockPosition; }
            set
            {
                m_dockPosition = value;
                this.FlowDirection = (value == Dock.Left) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                ToolTipService.SetPlacement(this, (value == Dock.Left) ? PlacementMode.Left : PlacementMode.Right);
            }
        }
    }
}
