// Stand-in for OxyPlot.Wpf's LineSeries: a line through the DataPoint items of a Plot declared in XAML.
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    /// <summary>
    /// Items that aren't DataPoint are skipped silently; OxyPlot's LineSeries can also read
    /// DataFieldX and DataFieldY properties.
    /// </summary>
    public class LineSeries : Series
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(LineSeries), new PropertyMetadata(Colors.SteelBlue));

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public override OxyPlot.Series.Series CreateModel()
        {
            OxyPlot.Series.LineSeries series = new OxyPlot.Series.LineSeries { Color = ToOxyColor(Color) };
            if (ItemsSource != null)
            {
                series.Points.AddRange(ItemsSource.OfType<DataPoint>());
            }
            return series;
        }
    }
}
