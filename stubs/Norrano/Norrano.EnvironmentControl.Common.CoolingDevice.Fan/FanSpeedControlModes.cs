// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): how a fan header drives
// its fan, as stored in the fan profiles.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum FanSpeedControlModes
    {
        // Not known yet: Unknown, None.
        Unknown = 0,
        None = 0,

        // PWM: PWMMode.
        PWM = 1,
        PWMMode = 1,

        // DC voltage: VoltageMode.
        Voltage = 2,
        VoltageMode = 2,

        // Each of the following is kept apart: the code does not show it to be one of the modes above.
        Auto = 3,
        SmartFanIV = 4,
        Dynamic = 5,
        Quite = 6,
        Software = 7,
    }
}
