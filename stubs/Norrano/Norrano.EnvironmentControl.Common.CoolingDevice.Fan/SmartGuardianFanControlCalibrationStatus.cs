// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): tells every program that a
// fan calibration is driving the fans, stored in the data folder (FanCalibrationStatus.txt: "Enable=True").
using System.Globalization;

using Norrano.Simulation;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SmartGuardianFanControlCalibrationStatus
    {
        private const string FileName = "FanCalibrationStatus.txt";

        private static readonly SmartGuardianFanControlCalibrationStatus s_instance = new SmartGuardianFanControlCalibrationStatus();

        public static SmartGuardianFanControlCalibrationStatus Instance
        {
            get { return s_instance; }
        }

        public void Enable(bool bEnable)
        {
            StoredFile.WriteSetting(FileName, "Enable", bEnable.ToString(CultureInfo.InvariantCulture));
        }
    }
}
