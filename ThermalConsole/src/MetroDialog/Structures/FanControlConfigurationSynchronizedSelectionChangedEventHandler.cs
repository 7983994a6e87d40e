/*
 * Handler signature for events passing a sender with
 * FanControlConfigurationSynchronizedSelectionChangedEventArgs arguments.
 */
#region

#endregion

namespace ThermalConsole.MetroDialog.Structures
{
    public delegate void FanControlConfigurationSynchronizedSelectionChangedEventHandler(
        object sender,
        FanControlConfigurationSynchronizedSelectionChangedEventArgs e);
}
