// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): the bounds of an alert row as
// shown: the slider's scale (ValueRange) or a voltage alert's chosen range (SelectionRange).
using System.ComponentModel;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public class SystemAlertControlDataRange : INotifyPropertyChanged
    {
        private float m_minimumValue;
        private float m_maximumValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public float MinimumValue
        {
            get { return m_minimumValue; }
            set { m_minimumValue = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MinimumValue")); }
        }

        public float MaximumValue
        {
            get { return m_maximumValue; }
            set { m_maximumValue = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MaximumValue")); }
        }
    }
}
