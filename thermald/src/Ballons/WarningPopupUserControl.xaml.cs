using Norrano.SIV.Profile.HardwareMonitor.Alert.Service;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace thermald.Ballons
{
	/// <summary>
	/// The system-alert balloon: the warnings of the last scan in a list. It closes its popup by itself once CloseTimeout
	/// has passed since it was shown or since RestartCloseTimer was last called.
	/// </summary>
	public partial class WarningPopupUserControl : UserControl
	{
		private readonly DispatcherTimer m_closeTimer = new DispatcherTimer();

		public WarningPopupUserControl()
		{
			NotifyContent = new ObservableCollection<NotifyObject>();
			CloseTimeout = TimeSpan.FromSeconds(4.0);
			ScanInterval = TimeSpan.FromSeconds(3.0);
			InitializeComponent();
			m_closeTimer.Tick += CloseTimer_Tick;
			Loaded += (sender, e) => RestartCloseTimer();
		}

		public ObservableCollection<NotifyObject> NotifyContent
		{
			get;
			private set;
		}

		public TimeSpan CloseTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// The interval of the scans that refresh the warnings.
		/// </summary>
		public TimeSpan ScanInterval
		{
			get;
			set;
		}

		public void RestartCloseTimer()
		{
			m_closeTimer.Stop();
			m_closeTimer.Interval = CloseTimeout;
			m_closeTimer.Start();
		}

		private void CloseTimer_Tick(object sender, EventArgs e)
		{
			m_closeTimer.Stop();
			Popup popup = Parent as Popup;
			if (popup != null)
			{
				popup.IsOpen = false;
			}
		}
	}
}
