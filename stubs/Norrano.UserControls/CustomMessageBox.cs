// Stand-in for the maker's message box (Norrano.UserControls): shows the message in a MessageBoxWindow until the user closes it.
namespace Norrano.UserControls
{
    public static class CustomMessageBox
    {
        public static void Show(string title, string message)
        {
            new MessageBoxWindow(title, message).ShowDialog();
        }
    }
}
