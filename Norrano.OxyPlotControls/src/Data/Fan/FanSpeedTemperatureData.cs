/*
 * Holds an integer fan speed and temperature that notify bound views when either changes. Clone
 * makes a new instance with the same values. Equals treats two instances as equal when both fields
 * match, regardless of identity.
 */
using System.ComponentModel;

namespace Norrano.OxyPlotControls.Data.Fan
{
    public class FanSpeedTemperatureData : INotifyPropertyChanged, System.IEquatable<FanSpeedTemperatureData>
    {
        #region Member variables
        private int m_fanSpeed;
        private int m_temperature;
        #endregion

        #region Properties
        public int FanSpeed
        {
            get
            {
                return m_fanSpeed;
            }
            set
            {
                // Only a changed value is stored and announced, under the literal name "FanSpeed",
                // which has to be kept in step if the property is renamed.
                if (m_fanSpeed != value)
                {
                    m_fanSpeed = value;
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

        #region Methods
        public object Clone()
        {
            // The object initializer sets the copy's properties before anyone can subscribe, so
            // the clone starts with no handlers and raises nothing.
            FanSpeedTemperatureData newData = new FanSpeedTemperatureData()
            {
                FanSpeed = this.FanSpeed,
                Temperature = this.Temperature
            };

            return newData;
        }

        public bool Equals(FanSpeedTemperatureData other)
        {
            bool IsEqual = false;

            if (this.FanSpeed != other.FanSpeed) return IsEqual;
            if (this.Temperature != other.Temperature) return IsEqual;

            IsEqual = true;
            return IsEqual;
        }
        #endregion

        #region Event handler
        public event PropertyChangedEventHandler PropertyChanged;

        private void onPropertyChanged(object sender, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
