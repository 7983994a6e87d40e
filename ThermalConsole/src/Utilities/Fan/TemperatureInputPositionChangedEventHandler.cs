/*
 * Handler signature for events passing a sender with TemperatureInputPositionEventArgs.
 */
#region

#endregion

namespace ThermalConsole.Utilities.Fan
{
    public delegate void TemperatureInputPositionChangedEventHandler(
        object sender,
        TemperatureInputPositionEventArgs e);
}
