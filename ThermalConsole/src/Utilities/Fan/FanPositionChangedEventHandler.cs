/*
 * Position-change handler signature, taking FanPositionEventArgs like the button-click handler.
 */
#region

#endregion

namespace ThermalConsole.Utilities.Fan
{
    public delegate void FanPositionChangedEventHandler(
        object sender,
        FanPositionEventArgs e);

}
