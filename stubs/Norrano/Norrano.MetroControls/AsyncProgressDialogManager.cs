// Stand-in for the maker's busy dialog (Norrano.MetroControls): a metro dialog with a busy bar over the window that holds the element, until Close.
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Norrano.MetroControls
{
    public class AsyncProgressDialogManager
    {
        private readonly FrameworkElement m_owner;

        private MetroTextDialog m_dialog;

        private MetroWindow m_window;

        public AsyncProgressDialogManager(FrameworkElement owner)
        {
            m_owner = owner;
        }

        /// <summary>Shows the busy dialog, or changes its text when it is already shown. Nothing shows outside a MetroWindow.</summary>
        public void Show(string caption, string message)
        {
            m_owner.Dispatcher.Invoke(() =>
            {
                if (m_dialog != null)
                {
                    m_dialog.SetText(caption, message);
                    return;
                }
                m_window = MetroTextDialog.WindowOf(m_owner);
                if (m_window != null)
                {
                    m_dialog = new MetroTextDialog(m_window, caption, message, true);
                    m_window.ShowMetroDialogAsync(m_dialog);
                }
            });
        }

        public void Close()
        {
            m_owner.Dispatcher.Invoke(() =>
            {
                if (m_dialog != null)
                {
                    m_window.HideMetroDialogAsync(m_dialog);
                    m_dialog = null;
                }
            });
        }
    }
}
