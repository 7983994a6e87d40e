// Stand-in for the ToggleSwitch library's HorizontalToggleSwitch: an on/off switch whose track takes CheckedBackground while on.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace ToggleSwitch
{
    /// <summary>
    /// A plain ToggleButton with only CheckedBackground added; the library's switch has more
    /// settings than this.
    /// </summary>
    public class HorizontalToggleSwitch : ToggleButton
    {
        public static readonly DependencyProperty CheckedBackgroundProperty = DependencyProperty.Register("CheckedBackground", typeof(Brush), typeof(HorizontalToggleSwitch));

        static HorizontalToggleSwitch()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HorizontalToggleSwitch), new FrameworkPropertyMetadata(typeof(HorizontalToggleSwitch)));
        }

        public Brush CheckedBackground
        {
            get { return (Brush)GetValue(CheckedBackgroundProperty); }
            set { SetValue(CheckedBackgroundProperty, value); }
        }
    }
}
