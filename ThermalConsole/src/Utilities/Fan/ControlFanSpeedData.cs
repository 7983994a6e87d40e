/*
 * Adds to a FanSpeedData point a ReasonableValue flag that raises a property-change notice, and
 * orders these points by RPM.
 */
using System;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using System.Windows;

namespace ThermalConsole.Utilities.Fan {
    public class ControlFanSpeedData : FanSpeedData, IComparable<ControlFanSpeedData> {
        #region Constructors
        public ControlFanSpeedData()
            : base() {
            this.PwmPercetage = 0;
            this.RPM = 0;
            this.ReasonableValue = false;
        }
        #endregion

        #region Properties
        private bool m_reasonableValue;
        public bool ReasonableValue {
            get {
                return this.m_reasonableValue;
            }
            set {
                // The notice is raised only when the value actually changes, so setting the same
                // value again stays silent.
                if (this.m_reasonableValue != value){
                    this.m_reasonableValue = value;
                    this.onPropertyChanged(this, "ReasonableValue");
                }
            }
        }
        #endregion

        #region IComparable<ControlFanSpeedData> Members
        /// <summary>
        /// Explicit implementation, used through IComparable, for example by a default sort. It
        /// orders by RPM alone and ignores PWM.
        /// </summary>
        int IComparable<ControlFanSpeedData>.CompareTo(ControlFanSpeedData other) {
            if (other.RPM > this.RPM) {
                return -1;
            }
            else if (other.RPM == this.RPM) {
                return 0;
            }
            else {
                return 1;
            }
        }
        #endregion
    }
}
