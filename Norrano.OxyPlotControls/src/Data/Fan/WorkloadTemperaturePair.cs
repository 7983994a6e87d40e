/*
 * Holds one workload-to-temperature pair as doubles with change notification, along with a Clone
 * that copies both values and an Equals that compares both.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Norrano.OxyPlotControls.Data.Fan
{
    public class WorkloadTemperaturePair : INotifyPropertyChanged, System.IEquatable<WorkloadTemperaturePair>
    {
        #region Member variables
        private double m_workload;
        private double m_temperature;
        #endregion

        #region Constructor(s)
        public WorkloadTemperaturePair() : this(0.0, 0.0)
        {
        }

        /// <summary>
        /// Arguments come temperature first, then workload, the reverse of the property order: new
        /// WorkloadTemperaturePair(40, 70) gives Temperature 40 and Workload 70.
        /// </summary>
        public WorkloadTemperaturePair(double newTemperature, double newWorkload)
        {
            Temperature = newTemperature;
            Workload = newWorkload;
        }
        #endregion

        #region properties
        public double Workload
        {
            get { return m_workload; }
            set
            {
                // Uses exact double comparison, so re-assigning the current value raises no event;
                // CallerMemberName supplies "Workload" as the event's name.
                if (m_workload != value)
                {
                    m_workload = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public double Temperature
        {
            get { return m_temperature; }
            set
            {
                if (m_temperature != value)
                {
                    m_temperature = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region Members
        public object Clone()
        {
            // The clone gets both values but none of the source's PropertyChanged handlers.
            WorkloadTemperaturePair newClone = new WorkloadTemperaturePair()
            {
                Temperature = this.Temperature,
                Workload = this.Workload
            };

            return newClone;
        }
        #endregion

        #region Interface Implementation
        public bool Equals(WorkloadTemperaturePair other)
        {
            bool IsEqual = false;

            // Workload is compared before temperature, and both must match exactly.
            if (this.Workload != other.Workload) return IsEqual;
            if (this.Temperature != other.Temperature) return IsEqual;

            IsEqual = true;
            return IsEqual;
        }
        #endregion

        #region Event handler
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
