// Stand-in for the maker's older framework (Norrano.EnvironmentControl.CoolingDevice.Fan): the older API's fan control of
// a first-generation board: the engine's FanControlModule on the simulated board, with the fan profiles and calibration
// tables in the stores the newer pages use (SmartFanConfigProfileManagement, FanCalibrateDataManagement).
using Norrano.Engine.EnvironmentControl.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan.Depositary;
using Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary;

namespace Norrano.EnvironmentControl.CoolingDevice.Fan
{
    public class FanControl : FanControlModule
    {
        public bool IsProfileExist()
        {
            using (SmartFanConfigProfileManagement profiles = new SmartFanConfigProfileManagement(FanControlCount))
            {
                return profiles.IsExist();
            }
        }

        public void CreateNewProfiles()
        {
            for (int i = 0; i < FanControlCount; i++)
            {
                CreateNewProfile(i);
            }
        }

        // The header's default profile: the Standard preset curve, and half speed as its fixed setting.
        public void CreateNewProfile(int fanControlIndex)
        {
            SmartFanControlConfig fixedModeConfig;
            new SmartFanMultiCurveConfigProfileModulator().GetRPMFixedModeProfile(out fixedModeConfig);
            SmartFanConfig config = new SmartFanConfig { Mode = FanConfigMode.Automatic, FixedModeConfig = fixedModeConfig.FanConfig };
            string title;
            GetFanControlTitle(fanControlIndex, out title);
            config.Title = title;
            SmartGuardianFanConfigCollection curve = config.SmartModeConfig;
            new FanControlProfileModulatorEx().GetProfile(SmartFanLevels.Standard, ref curve);
            WriteFanConfigInProfile(fanControlIndex, ref config);
        }

        // Leaves the config as it is when the header has no stored profile.
        public void ReadFanConfigFromProfile(int fanControlIndex, ref SmartFanConfig pFanConfig)
        {
            using (SmartFanConfigProfileManagement profiles = new SmartFanConfigProfileManagement(FanControlCount))
            {
                profiles.Read(fanControlIndex, ref pFanConfig);
            }
        }

        public void WriteFanConfigInProfile(int fanControlIndex, ref SmartFanConfig pFanConfig)
        {
            using (SmartFanConfigProfileManagement profiles = new SmartFanConfigProfileManagement(FanControlCount))
            {
                profiles.Write(fanControlIndex, ref pFanConfig);
            }
        }

        public bool IsCalibrateFileExist(int fanControlIndex)
        {
            return new FanCalibrateDataManagement(FanControlCount).IsExist(fanControlIndex);
        }

        public void ReadCalibrateData(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            new FanCalibrateDataManagement(FanControlCount).Read(fanControlIndex, ref pFanSpeedDatas);
        }

        public void WriteCalibrateData(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            new FanCalibrateDataManagement(FanControlCount).Write(fanControlIndex, ref pFanSpeedDatas);
        }

        public void DeleteCalibrateData(int fanControlIndex)
        {
            new FanCalibrateDataManagement(FanControlCount).Delete(fanControlIndex);
        }
    }
}
