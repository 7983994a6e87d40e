/*
 * Runs fan calibration in a dialog through a BackgroundWorker chosen by SmartFanControlGeneration,
 * which has to be set before the dialog loads. Loaded switches the shared calibration status on
 * and starts the worker; the Cancel button or unloading requests cancellation and switches the
 * status off. Worker progress becomes the DataContext, and when the worker ends Completed is
 * raised with IsCancel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ThermalConsole.MetroDialog
{
    public partial class FanCalibrateGenericDialog : BaseMetroDialog
    {
        /// <summary>
        /// Brush for the progress bar, chosen in the constructor from the parent window's dialog
        /// colour scheme.
        /// </summary>
        public static readonly DependencyProperty ProgressBarForegroundProperty = DependencyProperty.Register("ProgressBarForeground", typeof(Brush), typeof(FanCalibrateGenericDialog), new PropertyMetadata(null));
        /// <summary>
        /// Holds the generation-specific worker from StartWork until OnOperationCompleted clears
        /// it; disposed on dispatcher shutdown if still set.
        /// </summary>
        private BackgroundWorker m_backgroundWorker = null;

        /// <summary>
        /// Raised once the worker has finished, and also after a cancel; Cancel is true when
        /// the user pressed the button or the worker failed, not when the dialog was unloaded.
        /// </summary>
        public FanCalibrateCancelEventHandler Completed;

        #region .Create Method.
        public FanCalibrateGenericDialog(MetroWindow parentWindow)
            : this(parentWindow, null)
        {
        }

        public FanCalibrateGenericDialog(MetroWindow parentWindow, MetroDialogSettings settings)
            : base(parentWindow, settings)
        {
            InitializeComponent();

            // The Theme scheme takes the app's accent brush; a failed lookup is swallowed and
            // leaves the foreground at its default of null. Any other scheme gets white.
            if (parentWindow.MetroDialogOptions.ColorScheme == MetroDialogColorScheme.Theme)
            {
                try
                {
                    this.ProgressBarForeground = ThemeManager.GetResourceFromAppStyle(parentWindow, "AccentColorBrush") as Brush;
                }
                catch (Exception exp)
                {
                    exp.GetType();
                }
            }
            else
            {
                this.ProgressBarForeground = Brushes.White;
            }

            // Loaded starts the work, so SmartFanControlGeneration must be assigned between
            // construction and display.
            IsCancel = false;

            InitEventHandler();
        }

        public bool IsCancel
        {
            get;
            protected set;
        }

        public Brush ProgressBarForeground
        {
            get
            {
                return (Brush)GetValue(ProgressBarForegroundProperty);
            }
            set
            {
                SetValue(ProgressBarForegroundProperty, value);
            }
        }
        #endregion

        #region .Event Handler Uility Method.
        private void InitEventHandler()
        {
            this.Loaded += new RoutedEventHandler(FanCalibrateGenericDialog_Loaded);
            this.Unloaded += new RoutedEventHandler(FanCalibrateGenericDialog_Unloaded);
        }

        /// <summary>
        /// Disposes the worker if it still exists when the application's dispatcher begins shutting
        /// down.
        /// </summary>
        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            if (m_backgroundWorker != null)
            {
                m_backgroundWorker.Dispose();
            }
        }
        #endregion.

        #region .Loaded and Unloaded Event handler.
        private void FanCalibrateGenericDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single subscription if Loaded fires more than once.
            this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
            this.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);
            StartWork(sender, e);
        }

        private void FanCalibrateGenericDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unhooks first, then cancels; cancelling only flags the worker, which still ends on
            // its own and raises Completed.
            this.Dispatcher.ShutdownStarted -= new EventHandler(Dispatcher_ShutdownStarted);
            CancelWork(sender, e);
        }
        #endregion.

        #region .Cancel Button Event Handler.
        private void btnCancelButton_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
            CancelWork(sender, e);
        }

        private void OnOperationCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            m_backgroundWorker = null;
            _btnCancelButton.IsEnabled = false;
            if (e.Error != null)
            {
                IsCancel = true;
            }
            ForceCloseDialog();
        }

        private void ForceCloseDialog()
        {
            if (Completed == null) { return; }

            Completed(this, new FanCalibrateCancelEventArgs() { Cancel = IsCancel });
        }
        #endregion

        #region .BackgroundWorker Event and Method.
        private void ReportOperationProgress(object sender, ProgressChangedEventArgs e)
        {
            this.DataContext = e.ProgressPercentage;
        }

        private void StartWork(object sender, RoutedEventArgs e)
        {
            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartGuardianFanControlCalibrationStatus.Instance.Enable(true);

            // Only Gen_1, Gen_2 and Gen_3 have workers. Any other value leaves the worker null,
            // and NotSupportedException is thrown out of the Loaded handler after the calibration
            // status was already enabled.
            switch (SmartFanControlGeneration)
            {
                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations.Gen_3:
                    m_backgroundWorker = new ThermalConsole.MetroDialog.BackgroundWork.FanCalibrate3rdGenerationBackgroundWorker();
                    break;

                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations.Gen_2:
                    m_backgroundWorker = new ThermalConsole.MetroDialog.BackgroundWork.FanCalibrate2ndGenerationBackgroundWorker();
                    break;

                case Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations.Gen_1:
                    m_backgroundWorker = new ThermalConsole.MetroDialog.BackgroundWork.FanCalibrate1stGenerationBackgroundWorker();
                    break;
            }

            if (m_backgroundWorker == null) throw new NotSupportedException();

            // The calibration work itself comes from the chosen worker subclass; only its settings
            // and result handlers are attached here.
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.WorkerReportsProgress = true;

            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ReportOperationProgress);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnOperationCompleted);

            _btnCancelButton.IsEnabled = true;
            m_backgroundWorker.RunWorkerAsync();
        }

        private void CancelWork(object sender, RoutedEventArgs e)
        {
            if (m_backgroundWorker != null)
            {
                m_backgroundWorker.CancelAsync();
            }

            // Switched off even when no worker exists, undoing the Enable(true) at the start of
            // StartWork.
            Norrano.EnvironmentControl.Common.CoolingDevice.Fan.SmartGuardianFanControlCalibrationStatus.Instance.Enable(false);
        }
        #endregion.

        public Norrano.EnvironmentControl.Common.CoolingDevice.Fan.FanControlGenerations SmartFanControlGeneration { get; set; }
    }
}
