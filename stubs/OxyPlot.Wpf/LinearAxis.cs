// Stand-in for OxyPlot.Wpf's LinearAxis: a linear axis of a Plot declared in XAML.
using System.Windows;

namespace OxyPlot.Wpf
{
    /// <summary>
    /// Only Position, Minimum and Maximum reach the model; OxyPlot's axis has many more settings,
    /// such as a title and steps, that this one lacks.
    /// </summary>
    public class LinearAxis : FrameworkElement
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Axes.AxisPosition), typeof(LinearAxis), new PropertyMetadata(Axes.AxisPosition.Left));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(LinearAxis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(LinearAxis), new PropertyMetadata(double.NaN));

        public Axes.AxisPosition Position
        {
            get { return (Axes.AxisPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public Axes.LinearAxis CreateModel()
        {
            return new Axes.LinearAxis { Position = Position, Minimum = Minimum, Maximum = Maximum };
        }
    }
}
