/*
 * Handler signature for events passing a sender with FanCalibrateCancelEventArgs.
 */
#region

#endregion

namespace ThermalConsole.MetroDialog
{
    public delegate void FanCalibrateCancelEventHandler(
        object sender,
        FanCalibrateCancelEventArgs args);

}
