/*
 * Event data naming a temperature input control by index and name, with a numeric position and the
 * temperature unit it reports in.
 */
using System;
using Norrano.Globalization;

namespace ThermalConsole.Utilities.Fan {
    public class TemperatureInputPositionEventArgs : EventArgs {
        #region Properties
        public int ControlIndex {
            get;
            set;
        }
        public string Name {
            get;
            set;
        }
        public int Position {
            get;
            set;
        }
        public Norrano.Globalization.Temperature.TemperatureUnits Unit {
            get;
            set;
        }
        #endregion
    }
}
