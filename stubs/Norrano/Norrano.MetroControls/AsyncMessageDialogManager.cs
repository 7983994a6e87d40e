// Stand-in for the maker's message dialog (Norrano.MetroControls): a metro message over the window that holds the element, telling when the user has closed it.
using System;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Norrano.MetroControls
{
    public class MessageBoxResultEventArgs : EventArgs
    {
        // The button the user closed the message with.
        public MessageBoxResult Result { get; set; }
    }

    public class AsyncMessageDialogManager
    {
        private readonly FrameworkElement m_owner;

        public AsyncMessageDialogManager(FrameworkElement owner)
        {
            m_owner = owner;
        }

        public event EventHandler<MessageBoxResultEventArgs> DialogClosed;

        /// <summary>Shows the message with OK and Cancel; DialogClosed follows either. Nothing shows outside a MetroWindow.</summary>
        public void Show(string title, string message)
        {
            MetroWindow window = MetroTextDialog.WindowOf(m_owner);
            if (window == null)
            {
                return;
            }
            MetroTextDialog dialog = new MetroTextDialog(window, title, message, false, true);
            dialog.Closed += (sender, e) =>
            {
                if (DialogClosed != null)
                {
                    DialogClosed(this, new MessageBoxResultEventArgs { Result = dialog.Result });
                }
            };
            window.ShowMetroDialogAsync(dialog);
        }
    }
}
