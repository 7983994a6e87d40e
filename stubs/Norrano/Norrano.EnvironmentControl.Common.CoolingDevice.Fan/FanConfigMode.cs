// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the control mode of a fan header.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public enum FanConfigMode
    {
        Unknown = 0,

        // Temperature curve: Smart; SmartMode (2nd generation); SmartFanIII (ThermalConsole advanced .2); SystemDefault
        // (ThermalConsole advanced .3, whose profile writer must accept the curve mode); NormalAdjustMode (3rd-generation
        // calibration returns a fixed fan to it, as the 2nd generation returns RpmFixedMode to SmartMode);
        // RPMCustomized (Norrano.OxyPlotControls: the mode a converted curve gets); LevelControl (3rd-generation Smart Fan Auto page: it sets
        // this set on the board for every header but VRM and tachometer ones, as the 2nd-generation page sets the curve).
        Smart = 1,
        SmartMode = 1,
        SmartFanIII = 1,
        SystemDefault = 1,
        NormalAdjustMode = 1,
        RPMCustomized = 1,
        LevelControl = 1,
        // Manual: ThermalConsole advanced .4 syncs the curve chart with it after saving the curve, where its main file passes Smart.
        Manual = 1,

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

        // Manual: the older dialogs drive Manuel/Manually fans with their fixed setting; the older calibration window
        // treats Monitoring as the GNXXXX dialog treats Manually.
        Manually = 4,
        Manuel = 4,
        Monitoring = 4,

        // Automatic. 1st-generation calibration treats it as a fixed mode, the older GNXXXX dialog as the curve; the older
        // preset page writes its preset curves as Standard, which calibration restores as Automatic.
        Auto = 5,
        Automatic = 5,
        Standard = 5,

        // Tachometer-only header (2nd and 3rd generation).
        Tachometer = 6,
        TachometerControl = 6,

        // Each of the following is kept apart: the code does not show it to be one of the values above.
        Generic = 7,
        Silent = 8,
        Level5 = 9,
        PWM = 11,
        VrmControl = 12,
        FullSpeed = 13,
        StopFanAtIdle = 14,
        StopFanIfZeroTemperature = 15,
        CoolantFlowIndicator = 16,
        NoReacting = 17,
        TemperatureSpeedCurve = 18,
        TemperatureTarget = 19,
        QuietMode = 20,
    }
}
