// Stand-in support for the maker's metro dialogs (Norrano.MetroControls): the metro dialog they show, a title and a message over a busy bar, an OK button, or OK and Cancel.
using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace Norrano.MetroControls
{
    internal class MetroTextDialog : BaseMetroDialog
    {
        private readonly TextBlock m_messageTextBlock = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 10, 0, 10) };

        /// <summary>A busy dialog shows an endless progress bar and is closed by its owner; any other has an OK button (and a
        /// Cancel button for a question) that closes it and gives its Result.</summary>
        public MetroTextDialog(MetroWindow window, string title, string message, bool busy, bool question = false)
            : base(window, null)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(m_messageTextBlock);
            if (busy)
            {
                panel.Children.Add(new MetroProgressBar { IsIndeterminate = true, Height = 6, Margin = new Thickness(0, 0, 0, 10) });
            }
            else
            {
                StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 0, 0, 10) };
                buttons.Children.Add(CreateButton(window, "OK", MessageBoxResult.OK));
                if (question)
                {
                    buttons.Children.Add(CreateButton(window, "Cancel", MessageBoxResult.Cancel));
                }
                panel.Children.Add(buttons);
            }
            Content = panel;
            SetText(title, message);
        }

        public event EventHandler Closed;

        public MessageBoxResult Result { get; private set; }

        private Button CreateButton(MetroWindow window, string text, MessageBoxResult result)
        {
            Button button = new Button { Content = text, MinWidth = 80, Height = 35, Margin = new Thickness(5, 0, 0, 0) };
            button.Click += (sender, e) =>
            {
                Result = result;
                window.HideMetroDialogAsync(this);
                if (Closed != null)
                {
                    Closed(this, EventArgs.Empty);
                }
            };
            return button;
        }

        public void SetText(string title, string message)
        {
            Title = title;
            m_messageTextBlock.Text = message;
        }

        /// <summary>The MetroWindow that holds the element, or null.</summary>
        public static MetroWindow WindowOf(DependencyObject element)
        {
            return Window.GetWindow(element) as MetroWindow;
        }
    }
}
