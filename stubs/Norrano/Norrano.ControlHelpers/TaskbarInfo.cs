// Stand-in for the maker's framework (Norrano.ControlHelpers): where the Windows taskbar stands, told from the primary
// screen and its work area (the strip of the screen outside the work area is the taskbar; no strip: hidden).
using System.Windows;

namespace Norrano.ControlHelpers
{
    public enum TaskbarPosition
    {
        Unknown = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
    }

    public class TaskbarInfo
    {
        public TaskbarInfo()
        {
            Rect workArea = SystemParameters.WorkArea;
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;

            AlwaysOnTop = true;
            if (workArea.Top > 0)
            {
                Position = TaskbarPosition.Top;
                Bounds = new Rect(0, 0, width, workArea.Top);
            }
            else if (workArea.Left > 0)
            {
                Position = TaskbarPosition.Left;
                Bounds = new Rect(0, 0, workArea.Left, height);
            }
            else if (workArea.Right < width)
            {
                Position = TaskbarPosition.Right;
                Bounds = new Rect(workArea.Right, 0, width - workArea.Right, height);
            }
            else
            {
                Position = TaskbarPosition.Bottom;
                Bounds = new Rect(0, workArea.Bottom, width, height - workArea.Bottom);
                // The work area fills the screen: the taskbar hides itself.
                AutoHide = workArea.Bottom >= height;
            }
        }

        public TaskbarPosition Position { get; private set; }

        public Rect Bounds { get; private set; }

        public bool AutoHide { get; private set; }

        public bool AlwaysOnTop { get; private set; }
    }
}
