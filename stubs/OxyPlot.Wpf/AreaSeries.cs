// Stand-in for OxyPlot.Wpf's AreaSeries: the area between two lines of a Plot declared in XAML, read from its items'
// properties named by DataFieldX/Y (first line) and DataFieldX2/Y2 (second line).
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    /// <summary>
    /// Unlike OxyPlot, every item must have the properties that all four DataField names give,
    /// since a null or unknown name throws here instead of falling back.
    /// </summary>
    public class AreaSeries : Series
    {
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Color), typeof(AreaSeries), new PropertyMetadata(Colors.LightSteelBlue));

        public Color Fill
        {
            get { return (Color)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public string DataFieldX { get; set; }

        public string DataFieldY { get; set; }

        public string DataFieldX2 { get; set; }

        public string DataFieldY2 { get; set; }

        public override OxyPlot.Series.Series CreateModel()
        {
            OxyPlot.Series.AreaSeries series = new OxyPlot.Series.AreaSeries { Fill = ToOxyColor(Fill) };
            if (ItemsSource != null)
            {
                foreach (object item in ItemsSource)
                {
                    series.Points.Add(new DataPoint(Read(item, DataFieldX), Read(item, DataFieldY)));
                    series.Points2.Add(new DataPoint(Read(item, DataFieldX2), Read(item, DataFieldY2)));
                }
            }
            return series;
        }

        private static double Read(object item, string propertyName)
        {
            return System.Convert.ToDouble(item.GetType().GetProperty(propertyName).GetValue(item));
        }
    }
}
