/*
 * Switches one fan header to a fixed speed from a modal dialog. Initialize must be called before
 * the dialog loads, because the Loaded handler starts a background worker that reads the fields it
 * sets. The worker stores the set in the header's saved profile, applies it to the fan and then
 * waits. Completed is raised after the worker ends, whether it did the work, returned early or
 * logged an exception.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Norrano.Diagnostics;
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using ThermalConsole.Utilities.Common.Fan;

namespace ThermalConsole.MetroDialog
{
    /// <summary>
    /// Puts one fan header into fixed-RPM mode with the given fixed-mode set. When it loads, a
    /// worker stores the set as the header's fixed-mode set (the profile's mode becomes fixed RPM),
    /// sets it on the fan and gives the fan time to settle; Completed follows, and the owner hides
    /// the dialog.
    /// </summary>
    public partial class FanSetupFixedModeConfigGenericDialog : BaseMetroDialog
    {
        /// <summary>
        /// Only Direct leads to any work; any other type makes the worker return at once.
        /// </summary>
        private FanSetupFixedModeConfigTypes m_procedureType = FanSetupFixedModeConfigTypes.Direct;
        private int m_fanControlIndex = 0;
        /// <summary>
        /// Stays null until Initialize runs; the worker skips all work while it is null.
        /// </summary>
        private SmartFanDataPointSet m_fixedModeConfig = null;

        public event EventHandler Completed;

        public FanSetupFixedModeConfigGenericDialog(MetroWindow parentWindow)
            : this(parentWindow, null)
        {
        }

        public FanSetupFixedModeConfigGenericDialog(MetroWindow parentWindow, MetroDialogSettings settings)
            : base(parentWindow, settings)
        {
            InitializeComponent();

            // The work starts on Loaded, so the message set in Initialize is already on screen
            // while it runs.
            this.Loaded += new RoutedEventHandler(FanSetupFixedModeConfigGenericDialog_Loaded);
        }

        /// <summary>
        /// newFixedModeConfig must not be null, because the message below reads its FanSpeed.
        /// </summary>
        public void Initialize(FanSetupFixedModeConfigTypes procedureType, int fanControlIndex, string fanControlTitle, SmartFanDataPointSet newFixedModeConfig)
        {
            m_procedureType = procedureType;
            m_fanControlIndex = fanControlIndex;
            m_fixedModeConfig = newFixedModeConfig;

            _txtDescription.Text = string.Format("{0} is set to a fixed speed of {1} RPM. Please wait.", fanControlTitle, newFixedModeConfig.FanSpeed);
        }

        private void FanSetupFixedModeConfigGenericDialog_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += new DoWorkEventHandler(PerformLongRunningOperation);
            // No exception reaches this handler, because PerformLongRunningOperation catches its
            // own, so Completed fires on every path.
            worker.RunWorkerCompleted += (s, args) =>
            {
                if (Completed != null)
                {
                    Completed(this, EventArgs.Empty);
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Only the direct procedure (the controller sets the fan itself) is carried out.
        /// </summary>
        private void PerformLongRunningOperation(object sender, DoWorkEventArgs e)
        {
            SmartGuardianFanControlCoordinateSystemModule fanControlManager = null;
            SmartFanDataPointConfig fanConfig = null;
            int iModeSettingsIndex = 0;

            if (m_procedureType != FanSetupFixedModeConfigTypes.Direct || m_fixedModeConfig == null)
            {
                return;
            }

            try
            {
                fanControlManager = new SmartGuardianFanControlCoordinateSystemModule();

                // The profile store is sized by the header count the hardware reports, and the
                // using block disposes it after the write.
                using (SmartFanDataPointConfigProfileManagement fanConfigProfileManager = new SmartFanDataPointConfigProfileManagement(fanControlManager.HardwareInfo.FanControlCount))
                {
                    fanConfig = new SmartFanDataPointConfig();
                    fanConfigProfileManager.Read(m_fanControlIndex, ref fanConfig);

                    // Any existing fixed-RPM set is removed first, so the profile keeps just one,
                    // the new set.
                    iModeSettingsIndex = fanConfig.IndexOfModeSettings(FanConfigMode.FixedRpm);
                    if (iModeSettingsIndex >= 0)
                    {
                        fanConfig.ModeSettings.RemoveAt(iModeSettingsIndex);
                    }
                    fanConfig.ModeSettings.Add(m_fixedModeConfig);
                    fanConfig.Mode = FanConfigMode.FixedRpm;

                    // The profile is written before the fan is set, so if Set throws, the stored
                    // mode is already fixed RPM.
                    fanConfigProfileManager.Write(m_fanControlIndex, fanConfig);
                }

                fanControlManager.Set(m_fanControlIndex, m_fixedModeConfig);

                // The sleep runs on the worker thread, so the dialog stays responsive while the
                // fan settles.
                Thread.Sleep(FanSpeedTableManager.VAL_MAX_WAIT_TIME);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the owner still gets Completed.
                DebugConsole.WriteLine(ex, EventLogEntryType.Error);
            }
        }
    }
}
