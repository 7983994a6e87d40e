/*
 * Holds one workload-to-fan-speed pair plus a flag that marks whether the pair is reasonable. Each
 * setter stores and announces a value only when it differs. CallerMemberName fills in the property
 * name for the event, so the name cannot drift from the property. Clone copies all three values
 * into a new instance, and Equals compares all three.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Norrano.OxyPlotControls.Data.Fan
{
    /// <summary>
    /// https://stackoverflow.com/questions/3572291/how-to-notifypropertychanged-in-ccli-is-the-syntax-difference 
    /// https://www.codeproject.com/Articles/99506/C-PropertyChanged-event-help-class
    /// https://msdn.microsoft.com/en-us/library/system.runtime.compilerservices.callermembernameattribute(v=vs.110).aspx
    /// https://msdn.microsoft.com/en-us/library/w86s7x04.aspx
    /// https://msdn.microsoft.com/en-us/library/ms131190(v=vs.110).aspx#Examples
    /// </summary>
    public class WorkloadFanSpeedPair : INotifyPropertyChanged, IEquatable<WorkloadFanSpeedPair>
    {
        #region Member variables
        private double m_workload;
        private double m_fanSpeed;
        private bool m_reasonableValue;

        #endregion

        #region Constructors
        /// <summary>
        /// Both shorter constructors chain to the three-argument one with the flag set to false, so
        /// the default pair is workload 0, fan speed 0.
        /// </summary>
        public WorkloadFanSpeedPair() : this(0.0, 0.0, false)
        {
        }
        public WorkloadFanSpeedPair(double newWorkload, double newFanSpeed) : this(newWorkload, newFanSpeed, false)
        {
        }

        /// <summary>
        /// Assigning through the properties here raises no event, because no handler can be
        /// attached before construction ends.
        /// </summary>
        public WorkloadFanSpeedPair(double newWorkload, double newFanSpeed, bool bReasonableValue)
        {
            Workload = newWorkload;
            FanSpeed = newFanSpeed;
            IsReasonableValue = bReasonableValue;
        }
        #endregion

        #region properties
        public double Workload
        {
            get { return m_workload; }
            set
            {
                if (m_workload != value)
                {
                    m_workload = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double FanSpeed
        {
            get { return m_fanSpeed; }
            set
            {
                if (m_fanSpeed != value)
                {
                    m_fanSpeed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsReasonableValue
        {
            get { return m_reasonableValue; }
            set
            {
                // Follows the same change-only rule as the other setters, written as an early
                // return.
                if (m_reasonableValue == value) return;
                m_reasonableValue = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Members
        public object Clone()
        {
            WorkloadFanSpeedPair newClone = new WorkloadFanSpeedPair()
            {
                Workload = this.Workload,
                FanSpeed = this.FanSpeed,
                IsReasonableValue = this.IsReasonableValue
            };

            return newClone;
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// Pairs with equal workload and fan speed still count as different when only
        /// IsReasonableValue differs.
        /// </summary>
        public bool Equals(WorkloadFanSpeedPair other)
        {
            bool IsEqual = false;

            if (this.Workload != other.Workload) return IsEqual;
            if (this.FanSpeed != other.FanSpeed) return IsEqual;
            if (this.IsReasonableValue != other.IsReasonableValue) return IsEqual;

            IsEqual = true;
            return IsEqual;
        }
        #endregion

        #region Event handler
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// propertyName defaults to the calling member's name; when called from the Workload setter
        /// it is "Workload".
        /// </summary>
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
