// Stand-in for OxyPlot.Wpf's Series: the items a series of a Plot declared in XAML shows.
using System.Collections;
using System.Windows;

namespace OxyPlot.Wpf
{
    public abstract class Series : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(Series));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public abstract OxyPlot.Series.Series CreateModel();

        protected static OxyColor ToOxyColor(System.Windows.Media.Color color)
        {
            return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
