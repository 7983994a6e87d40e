// Stand-in for the maker's message box (Norrano.MetroControls): a metro message over the application's active MetroWindow, else a standard message box.
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Norrano.MetroControls
{
    public static class MetroMessageBox
    {
        public static void Show(string message, string caption)
        {
            MetroWindow window = Application.Current.Windows.OfType<MetroWindow>().FirstOrDefault(candidate => candidate.IsActive)
                                 ?? Application.Current.MainWindow as MetroWindow;
            if (window == null)
            {
                MessageBox.Show(message, caption);
                return;
            }
            window.ShowMetroDialogAsync(new MetroTextDialog(window, caption, message, false));
        }
    }
}
