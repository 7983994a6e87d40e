/*
 * Event data naming a fan control by index and name, with its position.
 */
using System;

namespace ThermalConsole.Utilities.Fan {
    public class FanPositionEventArgs : EventArgs {
        #region Properties
        public int ControlIndex {
            get;
            set;
        }
        public string Name {
            get;
            set;
        }
        public FanPositions Position {
            get;
            set;
        }
        #endregion
    }//ec; FanPositionEventArgs
}
