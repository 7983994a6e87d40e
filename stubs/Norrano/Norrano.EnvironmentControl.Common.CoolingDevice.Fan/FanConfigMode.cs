// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the control mode of a fan header.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum FanConfigMode
    {
        Unknown = 0,

        // Temperature curve: Smart; SmartMode (2nd generation); SmartFanIII (005 advanced .2); SystemDefault
        // (005 advanced .3, whose profile writer must accept the curve mode); NormalAdjustMode (3rd-generation
        // calibration returns a fixed fan to it, as the 2nd generation returns RpmFixedMode to SmartMode);
        // RPMCustomized (001: the mode a converted curve gets).
        Smart = 1,
        SmartMode = 1,
        SmartFanIII = 1,
        SystemDefault = 1,
        NormalAdjustMode = 1,
        RPMCustomized = 1,

        // Fixed speed.
        FixedRpm = 2,
        FixedRPM = 2,
        FixedMode = 2,
        RpmFixed = 2,
        RpmFixedMode = 2,
        RPMFixed = 2,
        RPMFixedSpeed = 2,

        // Stair-step curve.
        StairStepUnified = 3,
        StairStepPrecision = 3,
        StairStepMode = 3,
        StairStepping = 3,
        StepByStep = 3,

        // Manual. The older dialogs drive Manuel/Manually fans with the fixed setting, while 005 advanced .4
        // passes Manual where its main file passes Smart; kept as one value of its own.
        Manual = 4,
        Manually = 4,
        Manuel = 4,

        // Automatic. 1st-generation calibration treats it as a fixed mode, the older GNXXXX dialog as the curve.
        Auto = 5,
        Automatic = 5,

        // Tachometer-only header (2nd and 3rd generation).
        Tachometer = 6,
        TachometerControl = 6,

        // Each of the following is kept apart: the code does not show it to be one of the values above.
        Generic = 7,
        Silent = 8,
        Level5 = 9,
        LevelControl = 10,
        PWM = 11,
        VrmControl = 12,
        FullSpeed = 13,
        StopFanAtIdle = 14,
        StopFanIfZeroTemperature = 15,
        CoolantFlowIndicator = 16,
        NoReacting = 17,
        TemperatureSpeedCurve = 18,
        TemperatureTarget = 19,
    }
}
