// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary): the stored
// fan profiles of a third-generation board, in the shared fan-profile store (FanProfiles/DataPoint.json).
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary
{
    public class SmartFanDataPointConfigProfileManagement : FanProfileStore<SmartFanDataPointConfig>
    {
        private const string FileName = "FanProfiles/DataPoint.json";

        public SmartFanDataPointConfigProfileManagement(int fanControlCount) : base(FileName, fanControlCount)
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

        // Stores a new profile for the header; the mode in use is that of the first curve.
        public void Create(int fanControlIndex, bool bSoftwareOperationMode, string title, FanSpeedControlModes controlMode,
                           int temperatureInputSelection, List<SmartFanDataPointSet> modeSettings)
        {
            SmartFanDataPointConfig config;
            FanConfigMode mode = modeSettings != null && modeSettings.Count > 0 ? modeSettings[0].Mode : FanConfigMode.Smart;
            Generate(fanControlIndex, bSoftwareOperationMode, title, controlMode, mode, temperatureInputSelection, modeSettings, out config);
            Write(fanControlIndex, config);
        }

        // Builds a profile without storing it.
        public static void Generate(int fanControlIndex, bool bSoftwareOperationMode, string title, FanSpeedControlModes controlMode,
                                    FanConfigMode mode, int temperatureInputSelection, List<SmartFanDataPointSet> modeSettings,
                                    out SmartFanDataPointConfig pConfig)
        {
            pConfig = new SmartFanDataPointConfig
            {
                Title = title,
                SoftwareOperationMode = bSoftwareOperationMode,
                ControlMode = controlMode,
                Mode = mode,
                TemperatureInputSelection = temperatureInputSelection,
                ModeSettings = modeSettings ?? new List<SmartFanDataPointSet>(),
            };
        }
    }
}
