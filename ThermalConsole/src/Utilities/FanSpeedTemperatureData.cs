/*
 * Stores one integer fan speed and temperature reading, raising PropertyChanged with the
 * property's name whenever a setter stores a different value, so bound listeners can refresh.
 */
using System.ComponentModel;

namespace ThermalConsole.Utilities
{
	public class FanSpeedTemperatureData : INotifyPropertyChanged
	{
		#region Fields

		private int m_fanSpeed;
		private int m_temperature;

		#endregion
		#region Properties

		public int FanSpeed
		{
			get { return this.m_fanSpeed; }
			set {
				// Writing an unchanged value raises no event, so repeated identical readings do
				// not notify listeners.
				if(m_fanSpeed != value) {
					this.m_fanSpeed = value;
					onPropertyChanged(this, "FanSpeed");
				}
			}
		}

		public int Temperature
		{
			get { return this.m_temperature; }
			set
			{
				if(m_temperature != value) {
					this.m_temperature = value;
					onPropertyChanged(this, "Temperature");
				}
			}
		}

		#endregion
		#region Other Events

		public event PropertyChangedEventHandler PropertyChanged;

		private void onPropertyChanged(object sender, string propertyName) {
			// With no subscribers the event is null, and invoking it would throw.
			if (this.PropertyChanged != null) {
				this.PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
