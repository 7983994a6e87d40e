namespace ThermalConsole
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.IO;
    using System.Windows.Threading;
    using Norrano.UserControls;
    using Norrano.UserControls.Diagnostics;
    using Norrano.EnvironmentControl.Preferences;
    using Norrano.SystemManagement;

    /// <summary>
    /// Interaction logic for PreferencesWindow.xaml
    /// </summary>
    public partial class PreferencesWindow : Window
    {
        private const string STR_REG_VALUENAME_ATU = "SIV";
        private const string STR_RUNONCETASK_FILENAME = "RunOnceTc.exe";

        private AppPreferences m_preferencesMgr;

        public bool FanConfigEnabled
        {
            get;
            private set;
        }

        public bool CelsiusTemperatureEnabled
        {
            get;
            private set;
        }

        public PreferencesWindow()
        {
            InitializeComponent();

            this.PART_TitleBar.MouseLeftButtonDown += new MouseButtonEventHandler(this.OnTitleBarMouseDown);

            // listener for data provider shutdown
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            this.Closed += PreferencesWindow_Closed;

            bool retval = false;

            // load setting from registry
            if (this.m_preferencesMgr == null)
            {
                this.m_preferencesMgr = new AppPreferences();
            }

            retval = this.m_preferencesMgr.IsFanConfigAlwaysRunAfterReboot();

            this.chkFanOption.IsChecked = retval;
            this.FanConfigEnabled = retval;

            retval = this.m_preferencesMgr.IsCelsiusTemperatureUnit();

            this.CelsiusTemperatureEnabled = retval;

            // Only the matching box is checked here; the other keeps its unchecked default from
            // the XAML.
            if (retval)
            {
                this.chkTemperatureCelsius.IsChecked = retval;
            }
            else
            {
                this.chkTemperatureFahrenheit.IsChecked = !retval;
            }
        }


        private void PreferencesWindow_Closed(object sender, EventArgs e)
        {
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
            this.Dispatcher_ShutdownStarted(sender, e);
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (this.m_preferencesMgr != null)
            {
                this.m_preferencesMgr.Dispose();
            }
        }

        private void OnTitleBarMouseDown(object sender, MouseButtonEventArgs e)
        {
            // With ResizeMode.NoResize this guard never returns, so a double-click also starts a
            // drag.
            if (this.ResizeMode != ResizeMode.NoResize && e.ClickCount == 2)
            {
                return;
            }

            // The window has no system title bar (WindowStyle None), so dragging must be started
            // by hand from the custom title bar.
            this.DragMove();
        }

        private void ToggleMaximize()
        {
            this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        private void btnCloseDialog_Click(object sender, RoutedEventArgs e)
        {
            AppRunOnce registryOpr = new AppRunOnce();
            string destinationFilePath = String.Empty;
            string destinationFolderPath = String.Empty;
            string sourceFilePath = String.Empty;
            string sourceFolderPath = String.Empty;
            bool retval = false;

            var retvalEnabled = this.chkFanOption.IsChecked;

            // The run-once entry is written only when the fan option is checked on close;
            // unchecking it writes nothing here.
            if (retvalEnabled != null &&
                (bool)retvalEnabled)
            {
                string pathFolder = Directory.GetCurrentDirectory();

                string pathAssembly = Assembly.GetExecutingAssembly().Location;

                string filePath = Path.GetDirectoryName(pathAssembly);

                // This changes the working directory for the whole process, not just this dialog.
                Directory.SetCurrentDirectory(filePath);

                // The helper is expected beside this assembly, so the path is built from the
                // assembly's folder rather than the current directory.
                destinationFilePath = Path.Combine(filePath, STR_RUNONCETASK_FILENAME);

                retval = registryOpr.Write(STR_REG_VALUENAME_ATU, destinationFilePath);
            }

            this.Close();
        }

        private void chkFanOption_Click(object sender, RoutedEventArgs e)
        {
            bool isEnabled = false;

            // retrieve the checked property
            var checkbox = sender as CheckBox;

            if (checkbox == null)
            {
                return;
            }

            var isCheckEnabled = checkbox.IsChecked;

            // check for non-null and true
            if (isCheckEnabled != null &&
                (bool)isCheckEnabled)
            {
                isEnabled = true;
            }

            // The choice is saved as soon as the box is clicked, not when the dialog closes.
            try
            {
                this.m_preferencesMgr.EnableFanConfigAlwaysRunAfterReboot(isEnabled);
                // Runs only after a successful save, so FanConfigEnabled never reports a value
                // that failed to persist.
                this.FanConfigEnabled = isEnabled;
            }
            catch (Exception ex)
            {
                // The failure is logged and the checkbox is returned to the last stored value.
                DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                checkbox.IsChecked = this.FanConfigEnabled;
            }
        }

        private void chkTemperatureCelsius_Click(object sender, RoutedEventArgs e)
        {
            bool isEnabled = false;

            // retrieve the checked property
            var checkbox = sender as CheckBox;

            if (checkbox == null)
            {
                return;
            }

            var isCheckEnabled = checkbox.IsChecked;

            // check for non-null and true
            isEnabled = (isCheckEnabled == null || !(bool)isCheckEnabled) ?
                false : true;

            try
            {
                this.m_preferencesMgr.EnableCelsiusTemperatureUnit(isEnabled); // update preferences

                // Setting both boxes here keeps exactly one of them checked after every click.
                this.chkTemperatureCelsius.IsChecked = isEnabled;
                this.chkTemperatureFahrenheit.IsChecked = !isEnabled;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void chkTemperatureFahrenheit_Click(object sender, RoutedEventArgs e)
        {
            bool isEnabled = false;

            // retrieve the checked property
            var checkbox = sender as CheckBox;

            if (checkbox == null)
            {
                return;
            }

            var isCheckEnabled = checkbox.IsChecked;

            // check for non-null and true
            isEnabled = (isCheckEnabled != null && (bool)isCheckEnabled) ? false : true;

            try
            {
                this.m_preferencesMgr.EnableCelsiusTemperatureUnit(isEnabled); // update preferences

                // Both boxes are set from the one stored value to keep them mutually exclusive; if
                // the save throws, neither box is corrected.
                this.chkTemperatureCelsius.IsChecked = isEnabled;
                this.chkTemperatureFahrenheit.IsChecked = !isEnabled;
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void chkTemperatureCelsius_Checked(object sender, RoutedEventArgs e)
        {
            if (this.m_preferencesMgr == null)
            {
                return;
            }

            this.m_preferencesMgr.EnableCelsiusTemperatureUnit(true);
        }

        private void chkTemperatureFahrenheit_Checked(object sender, RoutedEventArgs e)
        {
            if (this.m_preferencesMgr == null)
            {
                return;
            }

            this.m_preferencesMgr.EnableCelsiusTemperatureUnit(false);
        }
    }
}
