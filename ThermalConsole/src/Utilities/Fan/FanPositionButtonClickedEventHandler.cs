/*
 * Button-click handler signature, taking the same FanPositionEventArgs as
 * FanPositionChangedEventHandler.
 */
#region

#endregion

namespace ThermalConsole.Utilities.Fan
{
    public delegate void FanPositionButtonClickedEventHandler(
        object sender,
        FanPositionEventArgs e);
}
