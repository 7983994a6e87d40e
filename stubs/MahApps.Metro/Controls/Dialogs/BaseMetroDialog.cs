// Stand-in for MahApps.Metro's BaseMetroDialog: a titled band across the middle of a MetroWindow, coloured by the dialog settings.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// Only a title and colours are kept here; the MahApps dialog also has dialog settings, top and
    /// bottom content, and awaitable load and close steps.
    /// </summary>
    public abstract class BaseMetroDialog : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(BaseMetroDialog));

        static BaseMetroDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseMetroDialog), new FrameworkPropertyMetadata(typeof(BaseMetroDialog)));
        }

        /// <summary>Settings left null take the owning window's MetroDialogOptions.</summary>
        protected BaseMetroDialog(MetroWindow owningWindow, MetroDialogSettings settings)
        {
            settings = settings ?? owningWindow.MetroDialogOptions;
            if (settings.ColorScheme == MetroDialogColorScheme.Accented)
            {
                SetResourceReference(BackgroundProperty, "AccentColorBrush");
                Foreground = Brushes.White;
            }
            else
            {
                SetResourceReference(BackgroundProperty, "WhiteBrush");
                SetResourceReference(ForegroundProperty, "BlackBrush");
            }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
    }
}
