/*
 * Bundles a fan position and a temperature input position into one event argument, together with a
 * HealthNumber.
 */
using System;

namespace ThermalConsole.Utilities.Fan {
    public class FanAndTemperatureInputPositionEventArgs : EventArgs {
        #region Constructors
        public FanAndTemperatureInputPositionEventArgs()
            : base() {

            this.HealthNumber = 0;
            // Both nested arguments start as fresh empty instances, so readers get an object
            // rather than null unless a caller replaces it.
            this.FanPosition = new FanPositionEventArgs();
            this.TemperatureInputPosition = new TemperatureInputPositionEventArgs();

        }//ef; FanAndTemperatureInputPositionEventArgs()
        #endregion

        #region Properties
        public ulong HealthNumber { get; set; }
        public FanPositionEventArgs FanPosition { get; set; }
        public TemperatureInputPositionEventArgs TemperatureInputPosition { get; set; }
        #endregion
    }//ec; FanAndTemperatureInputPositionEventArgs
}
