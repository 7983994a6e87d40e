// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): the stored profile of one
// fan header on a second-generation board (SmartFanMultiCurveConfigProfileManagement keeps them).
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SmartFanMultiCurveConfig
    {
        public string Title { get; set; } = string.Empty;

        // The fan follows its curve by software (thermald) rather than by the board's own controller.
        public bool SoftwareOperationMode { get; set; }

        public FanSpeedControlModes ControlMode { get; set; }

        // The temperature input the curve follows (SmartFanMultiCurveConfigConverter.ToProductDeviceType tells its device).
        public int TemperatureInputSelection { get; set; }

        public FanConfigMode Mode { get; set; } = FanConfigMode.SmartMode;

        public SmartFanControlConfig SmartModeConfig { get; set; } = new SmartFanControlConfig();

        public SpecialTemperatureFixedModeConfig FixedModeConfig { get; set; } = new SpecialTemperatureFixedModeConfig();
    }
}
