#region

#endregion

namespace Norrano.Shell
{
    //
    // Summary:
    //     Specifies SingleInstace mode.
    //
    public enum SingleInstanceModes
    {
        /// <summary>
        /// Default member with value zero, so an unset field of this type reads as not initialized.
        /// </summary>
        NotInited,
        //
        // Summary:
        //     This instance of ThermalConsole is the only one for every user currently logged
        //     in to this Machine.
        //
        ForEveryUser
    }
}
