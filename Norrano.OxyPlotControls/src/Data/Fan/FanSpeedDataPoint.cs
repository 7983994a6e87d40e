/*
 * Holds one point of a fan curve: a PWM percentage and the RPM it produces, stored as floats that
 * notify bound views when they change. Points sort by RPM alone through the explicit IComparable,
 * while Equals needs both values to match. So two points with the same RPM but different PWM sort
 * as equal without being Equals. Clone returns a separate instance with the same values.
 */
using System;
using System.ComponentModel;
using OxyPlot;

namespace Norrano.OxyPlotControls.Data.Fan
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/system.icloneable(v=vs.110).aspx
    /// </summary>
    public class FanSpeedDataPoint : INotifyPropertyChanged, IComparable<FanSpeedDataPoint>, IEquatable<FanSpeedDataPoint>
    {
        #region Member variables
        private float m_pwmPercetage;
        private float m_rpm;
        #endregion

        #region Constructor(s)
        /// <summary>
        /// The fields already start at 0, so these assignments raise no PropertyChanged.
        /// </summary>
        public FanSpeedDataPoint()
        {
            PwmPercetage = 0;
            RPM = 0;
        }
        #endregion

        #region Properties
        public float PwmPercetage
        {
            get
            {
                return m_pwmPercetage;
            }
            set
            {
                // Uses exact float comparison, so only a different value is stored and announced.
                if (m_pwmPercetage != value)
                {
                    m_pwmPercetage = value;
                    onPropertyChanged(this, "PwmPercetage");
                }
            }
        }
        public float RPM
        {
            get
            {
                return m_rpm;
            }
            set
            {
                if (m_rpm != value)
                {
                    m_rpm = value;
                    onPropertyChanged(this, "RPM");
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// http://blogs.msdn.com/b/kjaw/archive/2008/02/08/the-correct-implementation-of-icloneable.aspx
        /// </summary>
        public object Clone()
        {
            FanSpeedDataPoint newData = new FanSpeedDataPoint()
            {
                PwmPercetage = this.PwmPercetage,
                RPM = this.RPM
            };

            return newData;
        }
        #endregion

        #region Event handler
        public event PropertyChangedEventHandler PropertyChanged;

        protected void onPropertyChanged(object sender, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Interface implementation(s)
        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/system.icomparable.compareto(v=vs.110).aspx
        /// </summary>
        int IComparable<FanSpeedDataPoint>.CompareTo(FanSpeedDataPoint other)
        {
            // Can be reached only through an IComparable<FanSpeedDataPoint> reference, which is
            // what List.Sort uses through the default comparer. Example: this at 1200 RPM against
            // other at 1500 returns -1, so lower RPM sorts first.
            if (other.RPM > this.RPM)
            {
                return -1;
            }
            else if (other.RPM == this.RPM)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/ms131190(v=vs.110).aspx
        /// https://msdn.microsoft.com/en-us/library/336aedhh(v=vs.110).aspx
        /// https://blogs.msdn.microsoft.com/kevinmcc/2005/08/04/c-20-equality-comparers/
        /// </summary>
        public bool Equals(FanSpeedDataPoint other)
        {
            // Compares PWM first, then RPM, using exact float equality.
            bool IsEqual = false;

            if (this.PwmPercetage != other.PwmPercetage) return IsEqual;
            if (this.RPM != other.RPM) return IsEqual;

            IsEqual = true;
            return IsEqual;
        }
        #endregion
    }
}
