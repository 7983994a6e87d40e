// Stand-in for MahApps.Metro's ToggleSwitch: an on/off switch, shown as a plain check box.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class ToggleSwitch : CheckBox
    {
    }
}
