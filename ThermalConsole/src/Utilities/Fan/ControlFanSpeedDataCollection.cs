/*
 * Observable list of ControlFanSpeedData, so bound views get notified when entries are added,
 * removed or replaced.
 */
using Norrano.SIV.Profile.CoolingDevice.Fan;
using System.Collections.ObjectModel;

namespace ThermalConsole.Utilities.Fan {
    public class ControlFanSpeedDataCollection : ObservableCollection<ControlFanSpeedData>
    {
        #region Constructors
        public ControlFanSpeedDataCollection()
            : base() {
        }//ef; ControlFanSpeedDataCollection
        #endregion
    }
}
