// Stand-in for Hardcodet's TaskbarIcon: keeps the tray icon's image (no tray icon is drawn) and opens custom balloons as a WPF Popup at the bottom right of the work area.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public ImageSource IconSource { get; set; }

        /// <summary>The popup of the last balloon shown; it keeps its child after closing, so it can be opened again.</summary>
        public Popup CustomBalloon { get; private set; }

        /// <summary>Shows the balloon until CloseBalloon (thermald's balloon closes itself; no caller passes a timeout).</summary>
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
        }

        public void CloseBalloon()
        {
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
