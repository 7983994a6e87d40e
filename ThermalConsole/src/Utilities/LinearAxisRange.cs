/*
 * Stores a double minimum and maximum for a linear axis, raising PropertyChanged with the
 * property's name whenever a setter stores a different value.
 */
using System.ComponentModel;

namespace ThermalConsole.Utilities
{
	public class LinearAxisRange : INotifyPropertyChanged
	{
		#region Fields

		private double m_minimum;
		private double m_maximum;
		#endregion
		#region Properties

		public double Maximum {
			get { return this.m_maximum; }

			set {
				// NaN never equals itself, so assigning NaN when Maximum is already NaN still
				// passes this test and raises the event again.
				if(m_maximum != value) {
					this.m_maximum = value;
					onPropertyChanged(this, "Maximum");
				}
			}
		}

		public double Minimum
		{
			get { return this.m_minimum; }

			set
			{
				if(m_minimum != value) {
					this.m_minimum = value;
					onPropertyChanged(this, "Minimum");
				}
			}
		}
		#endregion

		#region Other Events

		public event PropertyChangedEventHandler PropertyChanged;

		private void onPropertyChanged(object sender, string propertyName) {
			// Subscribers receive this instance as sender and the changed property's name.
			if (this.PropertyChanged != null) {
				this.PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
