// Stand-in for MahApps.Metro's FlyoutsControl: holds a MetroWindow's flyouts, laid over its content.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class FlyoutsControl : ItemsControl
    {
        static FlyoutsControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FlyoutsControl), new FrameworkPropertyMetadata(typeof(FlyoutsControl)));
        }
    }
}
