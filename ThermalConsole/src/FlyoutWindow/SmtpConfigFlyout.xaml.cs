/*
 * Edits SMTP mail settings (enable flag, server, port, user name, sender and reply-to addresses,
 * and password) in a flyout backed by a per-user registry key. Every time the flyout opens,
 * LoadMailSettings reads the key into the controls. Apply writes all fields back and then closes,
 * while Cancel only closes, so unsaved edits are replaced on the next open. The password is
 * encrypted before it is stored and decrypted when loaded. Registry and crypto errors are logged;
 * after a failed Apply the flyout stays open.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Controls;
using System.Net.Mail;
using Microsoft.Win32;
using Norrano.Diagnostics;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls;
using Norrano.WinRegistry;

namespace ThermalConsole.FlyoutWindow
{
    /// <summary>
    /// Interaction logic for SmtpConfigFlyout.xaml
    /// </summary>
    public partial class SmtpConfigFlyout : MahApps.Metro.Controls.Flyout, INotifyPropertyChanged
    {
        // The mail settings are kept for the user under the program's registry key; Windows protects the password
        // for the user (DPAPI).
        private static readonly string REG_SUBKEY_MAIL = RegistryNorranoKeyPath.Get("ThermalConsole", true, "Mail");

        public SmtpConfigFlyout()
        {
            // A failure here is logged and construction continues, so the open handler is still
            // attached.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }

            // Opening shows what was kept, so what Cancel left behind is gone.
            IsOpenChanged += (sender, e) =>
            {
                if (IsOpen)
                {
                    LoadMailSettings();
                }
            };
        }

        private void LoadMailSettings()
        {
            try
            {
                // CreateSubKey opens the key or creates it empty, so a first run reads the
                // defaults: Enable 0, empty strings and an empty password.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_SUBKEY_MAIL))
                {
                    // Enable is stored as a DWORD, and any nonzero value turns the switch on. A
                    // value stored with another type makes its cast throw, and the controls after
                    // it are then left as they were.
                    smtpConfigToggleSwitch.IsChecked = (int)key.GetValue("Enable", 0) != 0;
                    smtpServerValueTextBlock.Text = (string)key.GetValue("Server", string.Empty);
                    smtpPortValueTextBlock.Text = (string)key.GetValue("Port", string.Empty);
                    userNameValueTextBlock.Text = (string)key.GetValue("UserName", string.Empty);
                    fromAddressValueTextBlock.Text = (string)key.GetValue("From", string.Empty);
                    replyToAddressValueTextBlock.Text = (string)key.GetValue("ReplyTo", string.Empty);
                    byte[] password = (byte[])key.GetValue("Password", new byte[0]);
                    // An empty byte array means no password is stored. Any other value is
                    // decrypted for the current user and decoded as UTF-8, which reverses the
                    // write in the Apply handler.
                    passwordValuePasswordBox.Password = password.Length == 0 ? string.Empty
                        : Encoding.UTF8.GetString(ProtectedData.Unprotect(password, null, DataProtectionScope.CurrentUser));
                }
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        private void smtpConfigApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REG_SUBKEY_MAIL))
                {
                    // Comparing with true turns a null (indeterminate) switch state into 0.
                    key.SetValue("Enable", smtpConfigToggleSwitch.IsChecked == true ? 1 : 0, RegistryValueKind.DWord);
                    key.SetValue("Server", smtpServerValueTextBlock.Text);
                    // The port is stored as text exactly as typed; it is not parsed or checked
                    // here.
                    key.SetValue("Port", smtpPortValueTextBlock.Text);
                    key.SetValue("UserName", userNameValueTextBlock.Text);
                    key.SetValue("From", fromAddressValueTextBlock.Text);
                    key.SetValue("ReplyTo", replyToAddressValueTextBlock.Text);
                    key.SetValue("Password", ProtectedData.Protect(Encoding.UTF8.GetBytes(passwordValuePasswordBox.Password), null, DataProtectionScope.CurrentUser),
                                 RegistryValueKind.Binary);
                }
                // The flyout closes only after every write succeeds; if any SetValue throws, it
                // stays open with the user's input.
                IsOpen = false;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        private void smtpConfigCancelButton_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }

        #region event

        public new event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
