/*
 * Holds one fan speed and temperature pair and raises PropertyChanged with the property name
 * whenever either value actually changes, so listeners hear only of real changes.
 */
using System.ComponentModel;


namespace ThermalConsole.Utilities.Fan
{
    public class FanSpeedTemperatureData : INotifyPropertyChanged
    {
        #region member variables

        private int m_fanSpeed;
        private int m_temperature;

        #endregion

        #region properties

        public int FanSpeed
        {
            get
            {
                return m_fanSpeed;
            }
            set
            {
                // Assigning the current value again does nothing and raises no event.
                if (m_fanSpeed != value)
                {
                    m_fanSpeed = value;

                    // This string must match the property name exactly, or listeners that filter
                    // by name will miss the change.
                    onPropertyChanged(this, "FanSpeed");
                }
            }
        }

        public int Temperature
        {
            get
            {
                return m_temperature;
            }
            set
            {
                if (m_temperature != value)
                {
                    m_temperature = value;

                    onPropertyChanged(this, "Temperature");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void onPropertyChanged(object sender, string propertyName)
        {
            // The event is null while no handler is subscribed, and invoking it then would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
