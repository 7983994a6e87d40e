/*
 * Event data holding one writable Cancel flag, set false on construction, which handlers can set
 * and the raiser can read afterwards.
 */
using System;

namespace ThermalConsole.MetroDialog
{
    public class FanCalibrateCancelEventArgs : EventArgs
    {
        #region - Constructors -
        public FanCalibrateCancelEventArgs()
        {
            this.Cancel = false;
        }
        #endregion

        #region - Properties -
        public bool Cancel
        {
            get;
            set;
        }
        #endregion
    }
}
