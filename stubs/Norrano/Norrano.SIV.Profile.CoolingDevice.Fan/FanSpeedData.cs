// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan): one point of a fan's calibration table,
// the speed (RPM) the fan ran at a duty cycle (percent). Points compare by their speed, so Min() gives the slowest.
using System;
using System.ComponentModel;

namespace Norrano.SIV.Profile.CoolingDevice.Fan
{
    public class FanSpeedData : INotifyPropertyChanged, IComparable<FanSpeedData>, IComparable
    {
        private float m_pwmPercetage;
        private float m_rpm;

        public event PropertyChangedEventHandler PropertyChanged;

        public float PwmPercetage
        {
            get { return m_pwmPercetage; }
            set
            {
                if (m_pwmPercetage != value)
                {
                    m_pwmPercetage = value;
                    onPropertyChanged(this, "PwmPercetage");
                }
            }
        }

        public float RPM
        {
            get { return m_rpm; }
            set
            {
                if (m_rpm != value)
                {
                    m_rpm = value;
                    onPropertyChanged(this, "RPM");
                }
            }
        }

        public int CompareTo(FanSpeedData other)
        {
            return other == null ? 1 : RPM.CompareTo(other.RPM);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as FanSpeedData);
        }

        protected void onPropertyChanged(object sender, string propertyName)
        {
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }
    }
}
