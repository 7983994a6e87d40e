using System.Windows;

namespace thermald
{
	/// <summary>
	/// Asks whether the stored fan settings may overwrite the board's; OverwriteStatus holds the answer once it closes.
	/// </summary>
	public partial class OverwriteWarningWindow : Window
	{
		public OverwriteWarningWindow()
		{
			InitializeComponent();
		}

		public bool OverwriteStatus
		{
			get;
			private set;
		}

		private void btnOverwrite_Click(object sender, RoutedEventArgs e)
		{
			OverwriteStatus = true;
			Close();
		}

		private void btnKeep_Click(object sender, RoutedEventArgs e)
		{
			OverwriteStatus = false;
			Close();
		}
	}
}
