/*
 * Hosts a hardware-monitor history recording panel in a WPF control, keeps its colour and language
 * in step with the app, and exposes start, stop and state queries for recording. The constructor
 * builds the theme manager first, then the panel, then the language manager, and adds the panel to
 * the main grid. RecordState is set by Start and Stop and also by the panel's own state-change
 * event. Theme and language change events are moved onto the dispatcher before the panel is
 * touched. Dispose runs when the control unloads or the dispatcher begins shutting down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

using Norrano.UserControls.Diagnostics;
using Norrano.EasyTune.UserControls;
using Norrano.EasyTune.UserControls.HardwareMonitor;
using Norrano.MultiLanguage;
using Norrano.Themes;
using Norrano.EnvironmentControl.HardwareMonitor;
using Norrano.EnvironmentControl.HardwareMonitor.Log;

namespace ThermalConsole
{
    /// <summary>
    /// Interaction logic for HistoryRecordWindow.xaml
    /// </summary>
    public partial class HistoryRecordWindow : UserControl, IDisposable
    {
        /// <summary>
        /// Passes a null monitor object to the panel, so the hardware source can be supplied later
        /// through ResetHardwareMonitorControlObject.
        /// </summary>
        public HistoryRecordWindow()
            : this(null)
        {

        }

        public HistoryRecordWindow(HardwareMonitorControl oHardwareMonitorManager)
        {
            // InitializeComponent must run first because InitObjects adds the panel to
            // _grdMainPanel, which the XAML creates.
            InitializeComponent();
            InitObjects(oHardwareMonitorManager);
            InitEventHandlers();
        }

        /// <summary>
        /// Also updated from the panel's RecordStateChanged event, so state changes the panel makes
        /// itself are reflected here.
        /// </summary>
        public HistoryRecordStates RecordState { get; protected set; }

        /// <summary>
        /// Does nothing if panel creation failed or recording is already running; the panel's
        /// IsRunning decides, not RecordState.
        /// </summary>
        public void Start()
        {
            if (null == m_hwmHistoryRecordPanel)
            {
                return;
            }

            if (IsRecording())
            {
                return;
            }

            m_hwmHistoryRecordPanel.Start();

            RecordState = HistoryRecordStates.Recording;
        }

        /// <summary>
        /// Mirrors Start: returns without effect when there is no panel or nothing is recording.
        /// </summary>
        public void Stop()
        {
            if (null == m_hwmHistoryRecordPanel)
            {
                return;
            }

            if (!IsRecording())
            {
                return;
            }

            m_hwmHistoryRecordPanel.Stop();

            RecordState = HistoryRecordStates.Idle;
        }

        /// <summary>
        /// Returns false when the panel could not be created, so callers treat a missing panel as
        /// idle.
        /// </summary>
        public bool IsRecording()
        {
            bool bResult = false;

            if (null == m_hwmHistoryRecordPanel)
            {
                return bResult;
            }

            bResult = m_hwmHistoryRecordPanel.IsRunning();

            return bResult;

        }

        /// <summary>
        /// Swapping the monitor source is refused while recording, so a running record keeps the
        /// source it started with.
        /// </summary>
        public void ResetHardwareMonitorControlObject(HardwareMonitorControl oHardwareMonitorManager)
        {
            if (IsRecording())
            {
                return;
            }

            if (null == m_hwmHistoryRecordPanel)
            {
                return;
            }

            m_hwmHistoryRecordPanel.ResetHardwareMonitorControlObject(oHardwareMonitorManager);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes the shutdown hook so the dispatcher no longer holds a reference to
                // this control.
                this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);

                if (null != m_hwmHistoryRecordPanel)
                {
                    m_hwmHistoryRecordPanel.Dispose();
                }

                if (null != m_themeMgr)
                {
                    m_themeMgr.Dispose();
                }

                if (null != m_cultureMgr)
                {
                    m_cultureMgr.Dispose();
                }
            }
        }

        #endregion

        #region Private

        private void InitObjects(HardwareMonitorControl oHardwareMonitorManager)
        {
            ThemeColor tc = ThemeColor.Standard;

            try
            {
                // Theme colour is read before the panel exists so ChangeSkin can apply it as soon
                // as the panel is created.
                InitSkinResource(out tc);

                if (null == m_hwmHistoryRecordPanel)
                {
                    // The state-change subscription is made right after construction so no panel
                    // state change is missed.
                    m_hwmHistoryRecordPanel = new HwMonitorHistoryRecordPanel(oHardwareMonitorManager);

                    m_hwmHistoryRecordPanel.RecordStateChanged += new HwMonitorHistoryRecordPanel.RecordStateChangedEventHandler(HistoryRecordPanel_RecordStateChanged);

                    ChangeSkin(tc);
                }

                string strLanaguageIsoValue;
                InitLanguageResource(out strLanaguageIsoValue);
                // If the panel constructor threw, control has already jumped to the catch, so the
                // panel is never null here.
                m_hwmHistoryRecordPanel.LanguageIsoValue = strLanaguageIsoValue;

                // Adds the panel only when the grid is empty, so it cannot be added twice.
                if (0 == _grdMainPanel.Children.Count)
                {
                    _grdMainPanel.Children.Add(m_hwmHistoryRecordPanel);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the control is still built, and a missing panel
                // makes the public methods no-ops.
                DebugConsole.WriteLine(e, EventLogEntryType.Error);
            }
        }

        private void InitEventHandlers()
        {
            this.Loaded += new RoutedEventHandler(HistoryRecordWindow_Loaded);

            this.Unloaded += new RoutedEventHandler(HistoryRecordWindow_Unloaded);

            // Lets Dispose run when the application shuts down even if Unloaded is never raised.
            this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
        }

        void HistoryRecordWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void HistoryRecordWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            Dispose();
        }

        private void HistoryRecordPanel_RecordStateChanged(object sender, HistoryRecordStateChangedEventArgs e)
        {
            RecordState = e.NewState;
        }

        #endregion

        #region Skin Handler

        /// <summary>
        /// Creates and subscribes the theme manager only once, then reads the current colour; on
        /// any failure pThemeColor stays Standard.
        /// </summary>
        private void InitSkinResource(out ThemeColor pThemeColor)
        {
            pThemeColor = ThemeColor.Standard;

            try
            {
                if (null == m_themeMgr)
                {
                    m_themeMgr = new ThemeColorManager();
                    m_themeMgr.ThemeColorChanged += new ThemeColorManager.ThemeColorChangedEventHandler(HandleThemeColorChanged);
                }

                m_themeMgr.GetColor(ref pThemeColor);
            }
            catch (Exception e)
            {
                DebugConsole.WriteLine(e, EventLogEntryType.Error);
            }
        }

        private void HandleThemeColorChanged(object sender, EventArgs e)
        {
            ThemeColor newThemeColor = ThemeColor.Standard;

            try
            {
                m_themeMgr.GetColor(ref newThemeColor);

                // Invoke is synchronous, so this handler returns only after the panel colour has
                // been changed on the dispatcher thread.
                Dispatcher.Invoke(new OnChangeToolChainSkin(ChangeSkin), newThemeColor);
            }
            catch (Exception exc)
            {
                DebugConsole.WriteLine(exc, EventLogEntryType.Error);
            }
        }

        private delegate void OnChangeToolChainSkin(ThemeColor newThemeColor);

        /// <summary>
        /// Maps the app theme to a panel colour, e.g. Black gives Silver, White gives Pink, and
        /// Standard or an unknown value gives Amber.
        /// </summary>
        private void ChangeSkin(ThemeColor newThemeColor)
        {
            if (null == m_hwmHistoryRecordPanel)
            {
                return;
            }

            UserControlColor enumUserControlColor = UserControlColor.Amber; // AUTO

            switch (newThemeColor)
            {
                case ThemeColor.Standard:
                    {
                        enumUserControlColor = UserControlColor.Amber; // AUTO
                    }
                    break;

                case ThemeColor.Black:
                    {
                        enumUserControlColor = UserControlColor.Silver; // BLACK
                    }
                    break;

                case ThemeColor.White:
                    {
                        enumUserControlColor = UserControlColor.Pink; // WHITE
                    }
                    break;

                case ThemeColor.Orange:
                    {
                        enumUserControlColor = UserControlColor.Orange;
                    }
                    break;

                default:
                    {
                        enumUserControlColor = UserControlColor.Amber; // AUTO
                    }
                    break;
            }

            m_hwmHistoryRecordPanel.ControlColor = enumUserControlColor;
        }

        #endregion

        #region MultiLanguage

        /// <summary>
        /// Because the manager returns the language through an out parameter, the "ENG" default
        /// survives only if GetLanguage throws, and then the exception reaches InitObjects' catch.
        /// </summary>
        private void InitLanguageResource(out string pLanguageIsoValue)
        {
            pLanguageIsoValue = "ENG";

            if (null == m_cultureMgr)
            {
                m_cultureMgr = new MultiLanguagePath();
                m_cultureMgr.MultiLanguageChanged += new MultiLanguageChangedEventHandler(HandleMultiLanguageChanged);
            }

            m_cultureMgr.GetLanguage(out pLanguageIsoValue);
        }

        private void HandleMultiLanguageChanged(object sender, MultiLanguageChangedEventArgs e)
        {
            // BeginInvoke queues the update on the application dispatcher without waiting, and any
            // failure there is logged rather than thrown back to the event source.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    m_hwmHistoryRecordPanel.LanguageIsoValue = e.LanguageCode;
                }
                catch (Exception ex)
                {
                    DebugConsole.WriteLine(ex, EventLogEntryType.Error);
                }
            }));
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Created once in InitObjects; null means construction failed, and every public method
        /// checks for that.
        /// </summary>
        private HwMonitorHistoryRecordPanel m_hwmHistoryRecordPanel = null;

        private ThemeColorManager m_themeMgr = null;

        private MultiLanguagePath m_cultureMgr = null;

        #endregion
    }
}
