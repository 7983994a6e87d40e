#region
#endregion


namespace ThermalConsole.MetroDialog
{
    /// <summary>
    /// Values are implicit, 0 to 2 in order, so inserting a member shifts the ones after it.
    /// </summary>
    public enum FanSetupFixedModeConfigTypes
    {
        /// <summary>
        /// Enectrical specification 13.2 test criteria item 7 &amp; 9:
        /// All FCs are running.
        /// Turn off all motherboard fans.
        /// </summary>
        DisableAllFanStop,

        /// <summary>
        /// EC/Driver directly configures the hardware.
        /// </summary>
        Direct,

        /// <summary>
        /// Value 2, the last member.
        /// </summary>
        TopToBottomTest
    }
}
