/*
 * Handler signature for events passing a sender with TemperatureInputChangedEventArgs.
 */
namespace ThermalConsole.Features.CustomUserControls
{
    public delegate void TemperatureInputChangedEventHandler(
    object sender,
    TemperatureInputChangedEventArgs e);
}
