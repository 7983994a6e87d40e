// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary): the stored fan
// profiles of a second-generation board, in the shared fan-profile store (FanProfiles/MultiCurve.json).
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary
{
    public class SmartFanMultiCurveConfigProfileManagement : FanProfileStore<SmartFanMultiCurveConfig>
    {
        private const string FileName = "FanProfiles/MultiCurve.json";

        public SmartFanMultiCurveConfigProfileManagement(int fanControlCount) : base(FileName, fanControlCount)
        {
        }

        public static int GetCount(ProfileSaveTypes saveType = ProfileSaveTypes.Default)
        {
            return Count(FileName);
        }

        public static void DeleteAll()
        {
            Delete(FileName);
        }

        // Stores a new curve-mode profile for the header.
        public void Create(int fanControlIndex, bool bSoftwareOperationMode, string title, FanSpeedControlModes controlMode,
                           int temperatureInputSelection, SmartFanControlConfig smartModeConfig, SmartFanControlConfig fixedModeConfig)
        {
            SmartFanMultiCurveConfig config;
            Generate(fanControlIndex, bSoftwareOperationMode, title, controlMode, FanConfigMode.SmartMode, temperatureInputSelection,
                     smartModeConfig, fixedModeConfig, out config);
            Write(fanControlIndex, config);
        }

        // Builds a profile without storing it.
        public static void Generate(int fanControlIndex, bool bSoftwareOperationMode, string title, FanSpeedControlModes controlMode,
                                    FanConfigMode mode, int temperatureInputSelection, SmartFanControlConfig smartModeConfig,
                                    SmartFanControlConfig fixedModeConfig, out SmartFanMultiCurveConfig pConfig)
        {
            pConfig = new SmartFanMultiCurveConfig
            {
                Title = title,
                SoftwareOperationMode = bSoftwareOperationMode,
                ControlMode = controlMode,
                Mode = mode,
                TemperatureInputSelection = temperatureInputSelection,
                SmartModeConfig = smartModeConfig ?? new SmartFanControlConfig(),
                FixedModeConfig = new SpecialTemperatureFixedModeConfig(fixedModeConfig),
            };
        }
    }
}
