// Stand-in for the maker's message box window (Norrano.UserControls): a title, a message and an OK button.
using System.Windows;
using System.Windows.Controls;

namespace Norrano.UserControls
{
    /// <summary>
    /// Fixed-size centred window: wrapped message over an OK button closing it, as Enter or Esc do.
    /// </summary>
    public class MessageBoxWindow : CustomChromeWindowNormal
    {
        public MessageBoxWindow(string title, string message)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Button okButton = new Button { Content = "OK", MinWidth = 80, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right };
            okButton.Click += (sender, e) => Close();
            StackPanel panel = new StackPanel { Margin = new Thickness(15), MaxWidth = 480 };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 15) });
            panel.Children.Add(okButton);
            Content = panel;
        }
    }
}
