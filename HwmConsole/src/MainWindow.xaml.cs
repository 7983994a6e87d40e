/*
 * Hosts the hardware monitor control in a themed window and keeps its look and monitoring in step
 * with outside events. The constructor reads the saved accent color, app theme and motherboard
 * product type through a GuiSkinInfo, subscribes to its change events and applies the three
 * values. Loaded starts the monitor and Unloaded stops it. A suspend stops it, and a resume
 * restarts it after a fixed delay. Skin change events are posted to the UI dispatcher before the
 * color or theme is changed. Dispatcher shutdown disposes the skin manager and the monitor
 * control.
 */
namespace HwmConsole {
    using System;
    using System.Globalization;
    using System.Timers;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Norrano.SkinColor;
    using Norrano.SIV.Profile.Preferences;
    using Norrano.SystemManagement;
    using HwmConsole.Themes;
    using MahApps.Metro;
    using Microsoft.Win32;
    
    
    public partial class MainWindow : IDisposable {
        
        /// <summary>
        /// Delay in milliseconds (16000 ms, so 16 s) that the timer waits after a resume before it
        /// starts the monitor again.
        /// </summary>
        private const int VAL_POWER_RESUME_WAIT_TIME = 16000;
        
        /// <summary>
        /// Backing store for AccentColor. Its default is Blue, and ChangeWindowColor compares
        /// against it to skip redundant accent changes.
        /// </summary>
        public static readonly DependencyProperty AccentColorProperty = DependencyProperty.Register("AccentColor", typeof(GuiAccentColors), typeof(MainWindow), new UIPropertyMetadata(GuiAccentColors.Blue));
        
        /// <summary>
        /// Backing store for MotherboardProductType, with Standard as the default until the
        /// constructor assigns the value that was read.
        /// </summary>
        public static readonly DependencyProperty MotherboardProductTypeProperty = DependencyProperty.Register("MotherboardProductType", typeof(MotherboardProductTypes), typeof(MainWindow), new UIPropertyMetadata(MotherboardProductTypes.Standard));
        
        /// <summary>
        /// Created lazily in InitAccentColorChangedEventHandler, and its events trigger later color
        /// and theme changes. DestroySkinResource disposes it.
        /// </summary>
        private GuiSkinInfo m_themeMgr;
        
        public MainWindow() {
            GuiAccentColors accentColor = GuiAccentColors.Blue;
            AppThemeTypes appTheme = AppThemeTypes.BaseDark;
            MotherboardProductTypes productType;
            
            // Must run first so that ucHardwareMonitor and the other named elements are connected
            // before any later step touches them.
            InitializeComponent();
            WorkingDirectory.ChangeToExeDirectory();
            
            HasLoaded = false;
            AccentColor = GuiAccentColors.Blue;
            AppTheme = AppThemeTypes.BaseDark;
            // Starts hidden from the taskbar. MainWindow_Loaded turns this on once, after loading.
            ShowInTaskbar = false;
            
            // Fills the three locals from the saved settings. On any failure they keep Blue,
            // BaseDark and Standard.
            InitAccentColorChangedEventHandler(out accentColor, out appTheme, out productType);
            InitEventObjects();
            
            // AccentColor was just set to Blue, so a saved Blue returns early in
            // ChangeWindowColor. Likewise, because AppTheme is BaseDark, a saved BaseDark returns
            // early in ChangeAppTheme.
            ChangeWindowColor(accentColor);
            ChangeAppTheme(appTheme);
            MotherboardProductType = productType;
            ChangeAppGlowBrush(productType);
        }
        
        /// <summary>
        /// Ensures that the taskbar step in MainWindow_Loaded runs only on the first Loaded event.
        /// </summary>
        public bool HasLoaded {
            get;
            protected set;
        }
        
        public GuiAccentColors AccentColor {
            get {
                return (GuiAccentColors)GetValue(AccentColorProperty);
            }
            set {
                SetValue(AccentColorProperty, value);
            }
        }
        
        /// <summary>
        /// Plain property rather than a dependency property. ChangeAppTheme and the theme event
        /// handler use it to detect an unchanged theme.
        /// </summary>
        public AppThemeTypes AppTheme {
            get;
            set;
        }
        
        public MotherboardProductTypes MotherboardProductType {
            get {
                return (MotherboardProductTypes)GetValue(MotherboardProductTypeProperty);
            }
            set {
                SetValue(MotherboardProductTypeProperty, value);
            }
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // Releases the skin manager first, so no further color or theme events reach this
                // window, and then disposes the monitor control.
                DestroySkinResource();
                ucHardwareMonitor.Dispose();
            }
        }
        
        private void InitEventObjects() {
            Loaded += MainWindow_Loaded;
            Unloaded += MainWindow_Unloaded;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }
        
        /// <summary>
        /// Only the first Loaded event sets the taskbar flag, but every Loaded event calls Start.
        /// Setting ShowInTaskbar is posted at Normal priority, so it happens after the current load
        /// work finishes.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e) {
            if (!HasLoaded) {
                HasLoaded = true;
                if (!ShowInTaskbar) {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                        ShowInTaskbar = true;
                    }));
                }
            }
            ucHardwareMonitor.Start();
        }
        
        private void MainWindow_Unloaded(object sender, RoutedEventArgs e) {
            ucHardwareMonitor.Stop();
        }
        
        /// <summary>
        /// Suspend stops monitoring at once. Resume defers the restart through
        /// HandleResume4PowerMode. StatusChange is only logged.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e) {
            Console.WriteLine("SystemEvents_PowerModeChanged: enter");
            switch (e.Mode) {
                case PowerModes.Suspend:
                    Console.WriteLine("\tPowerModes.Suspend");
                    ucHardwareMonitor.Stop();
                    break;
                case PowerModes.Resume:
                    Console.WriteLine("\tPowerModes.Resume");
                    HandleResume4PowerMode();
                    break;
                case PowerModes.StatusChange:
                    Console.WriteLine("\tPowerModes.StatusChange");
                    break;
            }
            Console.WriteLine("SystemEvents_PowerModeChanged: exit");
        }
        
        /// <summary>
        /// Copies the color before posting, so the lambda does not hold the event args. The posted
        /// work then calls ChangeWindowColor synchronously on the window's dispatcher, and any
        /// exception is logged as an error.
        /// </summary>
        private void MainWindow_GuiSkinColorChanged(object sender, GuiAccentColorChangedEventArgs e) {
            GuiAccentColors themeColor = e.AccentColor;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                try {
                    Dispatcher.Invoke(new AppAccentColorChangedEventHandler(ChangeWindowColor), themeColor);
                } catch (Exception ex) {
                    Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                }
            }));
        }
        
        /// <summary>
        /// The theme is compared again inside the posted work, so a change that was already applied
        /// while the post was queued is skipped.
        /// </summary>
        private void MainWindow_GuiAppThemeChanged(object sender, GuiAppThemeChangedEventArgs e) {
            AppThemeTypes newAppTheme = e.AppTheme;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                try {
                    if (AppTheme == newAppTheme) {
                        return;
                    }
                    Dispatcher.Invoke(new AppThemeChangedEventHandler(ChangeAppTheme), newAppTheme);
                } catch (Exception ex) {
                    Norrano.Diagnostics.DebugConsole.WriteLine(ex, System.Diagnostics.EventLogEntryType.Error);
                }
            }));
        }
        
        /// <summary>
        /// Disposes the skin manager and the monitor control when the UI dispatcher begins shutting
        /// down.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e) {
            Dispose(true);
        }
        
        /// <summary>
        /// Creates a new timer for each resume. A System.Timers.Timer repeats by default, so
        /// PowerModeResumeTimer_Elapsed stops it on its first tick.
        /// </summary>
        private void HandleResume4PowerMode() {
            Timer resumeTimer = new Timer(VAL_POWER_RESUME_WAIT_TIME);
            resumeTimer.Elapsed += PowerModeResumeTimer_Elapsed;
            resumeTimer.Start();
        }
        
        /// <summary>
        /// Elapsed runs on a thread-pool thread, so Start is posted back to the UI dispatcher
        /// rather than called here.
        /// </summary>
        private void PowerModeResumeTimer_Elapsed(object sender, ElapsedEventArgs e) {
            Timer resumeTimer = sender as Timer;
            if (resumeTimer == null) {
                return;
            }
            resumeTimer.Stop();
            try {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                    ucHardwareMonitor.Start();
                }));
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
            }
        }
        
        /// <summary>
        /// The out values are preset, so they are defined even if GuiSkinInfo throws. The outer
        /// catch resets all three, which discards any value already read when a later getter fails.
        /// The event subscriptions are added only when the manager is first created.
        /// </summary>
        private void InitAccentColorChangedEventHandler(out GuiAccentColors pAccentColor, out AppThemeTypes pAppTheme, out MotherboardProductTypes pMotherboardProductType) {
            uint logoSelection = 0u;
            MotherboardProductTypes selectedProductType;
            
            pAccentColor = GuiAccentColors.Blue;
            pAppTheme = AppThemeTypes.BaseDark;
            pMotherboardProductType = MotherboardProductTypes.Standard;
            
            try {
                if (m_themeMgr == null) {
                    m_themeMgr = new GuiSkinInfo();
                    m_themeMgr.GuiAccentColorChanged += MainWindow_GuiSkinColorChanged;
                    m_themeMgr.GuiAppThemeChanged += MainWindow_GuiAppThemeChanged;
                }
                m_themeMgr.GetColor(out pAccentColor);
                m_themeMgr.GetAppTheme(out pAppTheme);
                m_themeMgr.GetMotherboardType(out pMotherboardProductType);
                
                // A logo selection of 0 means none. A read failure is logged and forced to 0,
                // which leaves the product type from GetMotherboardType in place.
                try {
                    new AppClientRequest().ReadAppBarLogoSelection(out logoSelection);
                } catch (Exception ex) {
                    Console.WriteLine(ex);
                    logoSelection = 0u;
                }
                // A nonzero selection replaces the product type only when it casts to one of the
                // five listed members. Any other number keeps the earlier value.
                if (logoSelection > 0u) {
                    selectedProductType = (MotherboardProductTypes)logoSelection;
                    switch (selectedProductType) {
                        case MotherboardProductTypes.Standard:
                        case MotherboardProductTypes.Gaming:
                        case MotherboardProductTypes.Enthusiast:
                        case MotherboardProductTypes.Creator:
                        case MotherboardProductTypes.Workstation:
                            pMotherboardProductType = selectedProductType;
                            break;
                    }
                }
            } catch {
                pAccentColor = GuiAccentColors.Blue;
                pAppTheme = AppThemeTypes.BaseDark;
                pMotherboardProductType = MotherboardProductTypes.Standard;
            }
        }
        
        private void DestroySkinResource() {
            if (m_themeMgr != null) {
                m_themeMgr.Dispose();
            }
        }
        
        /// <summary>
        /// Maps the enum to a MahApps accent name, and any unlisted value falls back to Blue. The
        /// lookup in ThemeManager.Accents ignores case, so "blue" and "Blue" both match. If no
        /// accent matches, foundAccent stays null and the exception thrown when its Name is read is
        /// caught and logged.
        /// </summary>
        private void ChangeWindowColor(GuiAccentColors newAccentColor) {
            string accentName;
            switch (newAccentColor) {
                case GuiAccentColors.Green:
                    accentName = "Green";
                    break;
                case GuiAccentColors.Orange:
                    accentName = "Orange";
                    break;
                case GuiAccentColors.Red:
                    accentName = "Red";
                    break;
                case GuiAccentColors.Blue:
                default:
                    accentName = "Blue";
                    break;
            }
            
            try {
                Accent foundAccent = null;
                foreach (Accent accent in ThemeManager.Accents) {
                    if (string.Compare(accent.Name, accentName, true, CultureInfo.InvariantCulture) == 0) {
                        foundAccent = accent;
                        break;
                    }
                }
                
                string currentName = AccentColor.ToString();
                string foundName = foundAccent.Name;
                if (string.Compare(currentName, foundName, true, CultureInfo.InvariantCulture) == 0) {
                    return;
                }
                
                // Keeps the current app theme (Item1) and swaps only the accent. AccentColor is
                // recorded after that, followed by the EasyTune resources of the same name.
                Tuple<MahApps.Metro.AppTheme, Accent> appStyle = ThemeManager.DetectAppStyle(Application.Current);
                Accent newAccent = ThemeManager.GetAccent(accentName);
                ThemeManager.ChangeAppStyle(Application.Current, newAccent, appStyle.Item1);
                AccentColor = newAccentColor;
                Norrano.Resources.EasyTune.ResourcesManager.ApplyResource(Application.Current, accentName);
            } catch (Exception ex) {
                Console.WriteLine(ex);
            }
        }
        
        /// <summary>
        /// Builds a pack URI from the enum name; for example, Green gives Images/Green/app.ico in
        /// this assembly. Values that are not listed use the Blue icon.
        /// </summary>
        private void ChangeWindowIcon(GuiAccentColors newAccentColor) {
            Uri iconUri;
            switch (newAccentColor) {
                case GuiAccentColors.Blue:
                case GuiAccentColors.Orange:
                case GuiAccentColors.Green:
                case GuiAccentColors.Red:
                    iconUri = new Uri(string.Format("pack://application:,,,/HwmConsole;component/Images/{0}/app.ico", newAccentColor.ToString()), UriKind.RelativeOrAbsolute);
                    break;
                default:
                    iconUri = new Uri("pack://application:,,,/HwmConsole;component/Images/Blue/app.ico", UriKind.RelativeOrAbsolute);
                    break;
            }
            Icon = BitmapFrame.Create(iconUri);
        }
        
        /// <summary>
        /// The theme name is the enum's ToString text, so enum member names must match the MahApps
        /// theme names, such as BaseDark. AppTheme is updated before ThemeManager is called, so if
        /// the style change throws, the field still holds the new value.
        /// </summary>
        private void ChangeAppTheme(AppThemeTypes newAppTheme) {
            if (AppTheme == newAppTheme) {
                return;
            }
            try {
                string themeName = newAppTheme.ToString();
                if (string.IsNullOrEmpty(themeName)) {
                    return;
                }
                AppTheme = newAppTheme;
                Tuple<MahApps.Metro.AppTheme, Accent> appStyle = ThemeManager.DetectAppStyle(Application.Current);
                MahApps.Metro.AppTheme theme = ThemeManager.GetAppTheme(themeName);
                // Keeps the current accent (Item2) and swaps only the app theme.
                ThemeManager.ChangeAppStyle(Application.Current, appStyle.Item2, theme);
            } catch (Exception ex) {
                Console.WriteLine(ex);
            }
        }
        
        /// <summary>
        /// Only Standard boards receive a glow brush, and the same brush is used for the active and
        /// inactive states. Other types leave the existing brushes in place.
        /// </summary>
        private void ChangeAppGlowBrush(MotherboardProductTypes newMotherboardProductType) {
            Brush glowBrush = null;
            if (newMotherboardProductType == MotherboardProductTypes.Standard) {
                glowBrush = AppColorThemeFinder.FindWindowGlowBrush(this, newMotherboardProductType, true);
                GlowBrush = glowBrush;
                NonActiveGlowBrush = glowBrush;
            }
        }
    }
}
