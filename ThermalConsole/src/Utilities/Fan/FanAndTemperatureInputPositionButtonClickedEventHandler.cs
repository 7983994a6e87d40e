/*
 * Handler signature for events passing a sender with FanAndTemperatureInputPositionEventArgs.
 */
#region

#endregion

namespace ThermalConsole.Utilities.Fan
{
    public delegate void FanAndTemperatureInputPositionButtonClickedEventHandler(
        object sender,
        FanAndTemperatureInputPositionEventArgs e);
}
