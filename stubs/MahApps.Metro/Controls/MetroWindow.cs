// Stand-in for MahApps.Metro's MetroWindow: a window that draws its own accent title bar (with window commands), a glow border, flyouts and an overlay layer for metro dialogs.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;
using MahApps.Metro.Controls.Dialogs;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        /// <summary>
        /// The glow brushes are only stored in this stub; MahApps draws the glow with separate
        /// windows around its window, and this stub opens none.
        /// </summary>
        public static readonly DependencyProperty GlowBrushProperty = DependencyProperty.Register("GlowBrush", typeof(Brush), typeof(MetroWindow));

        public static readonly DependencyProperty NonActiveGlowBrushProperty = DependencyProperty.Register("NonActiveGlowBrush", typeof(Brush), typeof(MetroWindow));

        public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.Register("TitleBarHeight", typeof(int), typeof(MetroWindow),
                                                                                                       new PropertyMetadata(30, OnTitleBarHeightChanged));

        public static readonly DependencyProperty LeftWindowCommandsProperty = DependencyProperty.Register("LeftWindowCommands", typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty RightWindowCommandsProperty = DependencyProperty.Register("RightWindowCommands", typeof(WindowCommands), typeof(MetroWindow));

        public static readonly DependencyProperty FlyoutsProperty = DependencyProperty.Register("Flyouts", typeof(FlyoutsControl), typeof(MetroWindow));

        private Grid m_dialogOverlay;

        private Grid m_dialogContainer;

        static MetroWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));
        }

        public MetroWindow()
        {
            MetroDialogOptions = new MetroDialogSettings();
            // The title bar of the template is the caption: the system frame is not drawn.
            WindowChrome.SetWindowChrome(this, new WindowChrome { CaptionHeight = TitleBarHeight, GlassFrameThickness = new Thickness(0), UseAeroCaptionButtons = false });
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, (sender, e) => SystemCommands.MinimizeWindow(this)));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, (sender, e) =>
            {
                WindowState = (WindowState == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
            }));
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (sender, e) => SystemCommands.CloseWindow(this)));
        }

        public Brush GlowBrush
        {
            get { return (Brush)GetValue(GlowBrushProperty); }
            set { SetValue(GlowBrushProperty, value); }
        }

        public Brush NonActiveGlowBrush
        {
            get { return (Brush)GetValue(NonActiveGlowBrushProperty); }
            set { SetValue(NonActiveGlowBrushProperty, value); }
        }

        public int TitleBarHeight
        {
            get { return (int)GetValue(TitleBarHeightProperty); }
            set { SetValue(TitleBarHeightProperty, value); }
        }

        public WindowCommands LeftWindowCommands
        {
            get { return (WindowCommands)GetValue(LeftWindowCommandsProperty); }
            set { SetValue(LeftWindowCommandsProperty, value); }
        }

        public WindowCommands RightWindowCommands
        {
            get { return (WindowCommands)GetValue(RightWindowCommandsProperty); }
            set { SetValue(RightWindowCommandsProperty, value); }
        }

        public FlyoutsControl Flyouts
        {
            get { return (FlyoutsControl)GetValue(FlyoutsProperty); }
            set { SetValue(FlyoutsProperty, value); }
        }

        /// <summary>The settings a metro dialog of this window takes when it is given none.</summary>
        public MetroDialogSettings MetroDialogOptions { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            m_dialogOverlay = GetTemplateChild("PART_OverlayBox") as Grid;
            m_dialogContainer = GetTemplateChild("PART_MetroActiveDialogContainer") as Grid;
        }

        /// <summary>Puts the dialog on the overlay layer, over a dimmed window.</summary>
        internal void AddDialog(BaseMetroDialog dialog)
        {
            ApplyTemplate();
            m_dialogContainer.Children.Add(dialog);
            // The overlay shows at once here, where MahApps fades it in.
            m_dialogOverlay.Visibility = Visibility.Visible;
        }

        internal void RemoveDialog(BaseMetroDialog dialog)
        {
            m_dialogContainer.Children.Remove(dialog);
            if (m_dialogContainer.Children.Count == 0)
            {
                m_dialogOverlay.Visibility = Visibility.Collapsed;
            }
        }

        private static void OnTitleBarHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WindowChrome chrome = WindowChrome.GetWindowChrome((Window)d);
            if (chrome != null)
            {
                chrome.CaptionHeight = (int)e.NewValue;
            }
        }
    }
}
