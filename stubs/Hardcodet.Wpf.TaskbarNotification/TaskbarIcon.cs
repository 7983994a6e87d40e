// Stand-in for Hardcodet's TaskbarIcon: keeps the tray icon's image (no tray icon is drawn) and opens custom balloons as a WPF Popup at the bottom right of the work area.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(ImageSource), typeof(TaskbarIcon));

        private DispatcherTimer m_balloonCloseTimer;

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        /// <summary>The popup of the last balloon shown; it keeps its child after closing, so it can be opened again.</summary>
        public Popup CustomBalloon { get; private set; }

        /// <summary>Shows the balloon; with a timeout (milliseconds) it closes by itself.</summary>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            CloseBalloon();
            if (CustomBalloon == null)
            {
                CustomBalloon = new Popup { Placement = PlacementMode.AbsolutePoint, AllowsTransparency = true, StaysOpen = true };
            }
            CustomBalloon.PopupAnimation = animation;
            CustomBalloon.Child = balloon;

            balloon.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Rect workArea = SystemParameters.WorkArea;
            CustomBalloon.HorizontalOffset = workArea.Right - balloon.DesiredSize.Width;
            CustomBalloon.VerticalOffset = workArea.Bottom - balloon.DesiredSize.Height;
            CustomBalloon.IsOpen = true;

            if (timeout.HasValue)
            {
                m_balloonCloseTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout.Value) };
                m_balloonCloseTimer.Tick += (sender, e) => CloseBalloon();
                m_balloonCloseTimer.Start();
            }
        }

        public void CloseBalloon()
        {
            if (m_balloonCloseTimer != null)
            {
                m_balloonCloseTimer.Stop();
                m_balloonCloseTimer = null;
            }
            if (CustomBalloon != null)
            {
                CustomBalloon.IsOpen = false;
            }
        }

        public void Dispose()
        {
            CloseBalloon();
            if (CustomBalloon != null)
            {
                CustomBalloon.Child = null;
                CustomBalloon = null;
            }
        }
    }
}
