// Stand-in for the maker's window base class (Norrano.UserControls): the older screens' windows, shown as plain windows.
using System.Windows;

namespace Norrano.UserControls
{
    public class CustomChromeWindowNormal : Window
    {
    }
}
