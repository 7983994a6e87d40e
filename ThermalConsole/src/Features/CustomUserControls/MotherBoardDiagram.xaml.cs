/*
 * Draws a board picture with a fan marker, a spin animation and a line of text about the fan's
 * temperature input. The five dependency properties share one change callback, so any change
 * redraws the whole diagram through RefreshDiagram. RefreshDiagram places the marker, starts or
 * stops its rotation and rewrites the text from the current property values.
 */
using System.Windows;
using System.Windows.Controls;

namespace ThermalConsole.Features.CustomUserControls
{
    public enum MotherboardFormFactors
    {
        ATX,
        MicroATX,
        MiniITX
    }
}

namespace ThermalConsole.Features.CustomUserControls
{
    using System;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using ThermalConsole.Utilities.Fan;

    /// <summary>
    /// A picture of the board with the fan header's fan where it is mounted (FanPosition), spinning
    /// while FanRotatingStatus is on, and the temperature input the fan follows.
    /// </summary>
    public partial class MotherBoardDiagram : UserControl
    {
        /// <summary>
        /// The default of Unknown falls to the default branch in RefreshDiagram, so the fan stays
        /// hidden until a known position is set.
        /// </summary>
        public static readonly DependencyProperty FanPositionProperty =
            DependencyProperty.Register("FanPosition", typeof(FanPositions), typeof(MotherBoardDiagram), new PropertyMetadata(FanPositions.Unknown, OnDiagramChanged));

        public static readonly DependencyProperty FanRotatingStatusProperty =
            DependencyProperty.Register("FanRotatingStatus", typeof(bool), typeof(MotherBoardDiagram), new PropertyMetadata(false, OnDiagramChanged));

        public static readonly DependencyProperty TemperatureInputSelectedIndexProperty =
            DependencyProperty.Register("TemperatureInputSelectedIndex", typeof(int), typeof(MotherBoardDiagram), new PropertyMetadata(0, OnDiagramChanged));

        public static readonly DependencyProperty TemperatureInputCountProperty =
            DependencyProperty.Register("TemperatureInputCount", typeof(int), typeof(MotherBoardDiagram), new PropertyMetadata(0, OnDiagramChanged));

        public static readonly DependencyProperty GroupNumberProperty =
            DependencyProperty.Register("GroupNumber", typeof(ulong), typeof(MotherBoardDiagram), new PropertyMetadata(0UL, OnDiagramChanged));

        /// <summary>
        /// Turns 0 to 360 degrees in one second and repeats, so the fan spins once per second. One
        /// instance is reused by every refresh.
        /// </summary>
        private readonly DoubleAnimation m_rotation = new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever };

        public MotherBoardDiagram()
        {
            InitializeComponent();

            // This runs after InitializeComponent because the named elements it sets exist only
            // then. With the defaults, the fan is hidden and still, and index 0 is not below a
            // count of 0, so the text names the graphics card.
            this.RefreshDiagram();
        }

        public FanPositions FanPosition
        {
            get { return (FanPositions)GetValue(FanPositionProperty); }
            set { SetValue(FanPositionProperty, value); }
        }

        public bool FanRotatingStatus
        {
            get { return (bool)GetValue(FanRotatingStatusProperty); }
            set { SetValue(FanRotatingStatusProperty, value); }
        }

        /// <summary>
        /// Zero-based, and shown plus one. With a count of 4, index 2 reads "temperature input 3 of
        /// 4", while index 4 or more reads as the graphics card.
        /// </summary>
        public int TemperatureInputSelectedIndex
        {
            get { return (int)GetValue(TemperatureInputSelectedIndexProperty); }
            set { SetValue(TemperatureInputSelectedIndexProperty, value); }
        }

        public int TemperatureInputCount
        {
            get { return (int)GetValue(TemperatureInputCountProperty); }
            set { SetValue(TemperatureInputCountProperty, value); }
        }

        public ulong GroupNumber
        {
            get { return (ulong)GetValue(GroupNumberProperty); }
            set { SetValue(GroupNumberProperty, value); }
        }

        /// <summary>
        /// Each registered property points here, so changing any one of them redraws the whole
        /// diagram. The cast skips any object that is not a diagram.
        /// </summary>
        private static void OnDiagramChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            MotherBoardDiagram diagram = obj as MotherBoardDiagram;
            if (diagram != null)
            {
                diagram.RefreshDiagram();
            }
        }

        /// <summary>
        /// An unknown position hides the fan.
        /// </summary>
        private void RefreshDiagram()
        {
            Point position;

            switch (this.FanPosition)
            {
                // These points are marker centres on the canvas, not corners.
                case FanPositions.Processor: position = new Point(100, 80); break;
                case FanPositions.Front: position = new Point(10, 160); break;
                case FanPositions.Rear: position = new Point(190, 40); break;
                case FanPositions.LeftSide: position = new Point(40, 120); break;
                case FanPositions.RightSide: position = new Point(160, 120); break;
                case FanPositions.Top: position = new Point(100, 10); break;
                case FanPositions.Bottom: position = new Point(100, 230); break;
                // NaN marks "no position" and is checked below to hide the marker.
                default: position = new Point(double.NaN, double.NaN); break;
            }

            _fanMarker.Visibility = double.IsNaN(position.X) ? Visibility.Hidden : Visibility.Visible;
            if (!double.IsNaN(position.X))
            {
                // Subtracting half the marker's size centres it on the point. For example,
                // Processor (100, 80) with a 20 by 20 marker gives left 90 and top 70.
                Canvas.SetLeft(_fanMarker, position.X - (_fanMarker.Width / 2));
                Canvas.SetTop(_fanMarker, position.Y - (_fanMarker.Height / 2));
            }

            // A null animation removes the running one and stops the spin. Passing m_rotation
            // again on any refresh while spinning starts the turn over from 0 degrees.
            _fanRotateTransform.BeginAnimation(RotateTransform.AngleProperty, this.FanRotatingStatus ? m_rotation : null);

            // Inputs past the board's own are the graphics card's.
            _txtTemperatureInput.Text = (this.TemperatureInputSelectedIndex < this.TemperatureInputCount)
                ? string.Format("Board 0x{0:X8}: temperature input {1} of {2}", this.GroupNumber, this.TemperatureInputSelectedIndex + 1, this.TemperatureInputCount)
                : string.Format("Board 0x{0:X8}: graphics card temperature", this.GroupNumber);
        }
    }
}
