using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Norrano.Controls;
using System.Net.Mail;
using Norrano.Diagnostics;
using Norrano.Log4NetExtension;
using Norrano.Security;
using ThermalConsole.AppWindow;
using System.Windows.Media.Animation;
using MahApps.Metro.Behaviors;
using MahApps.Metro.Controls;

namespace ThermalConsole.FlyoutWindow
{
    /// <summary>
    /// Interaction logic for SmtpConfigFlyout.xaml
    /// </summary>
    public partial class SmtpConfigFlyout : MahApps.Metro.Controls.Flyout, INotifyPropertyChanged
    {
        /// <summary>
        /// Failures during XAML loading are logged instead of thrown. The flyout can then exist
        /// with some named controls left null.
        /// </summary>
        public SmtpConfigFlyout()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }

        #region event

        /// <summary>
        /// Hides any PropertyChanged inherited from the base flyout. Bindings that listen on the
        /// base interface will not see events raised here.
        /// </summary>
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
