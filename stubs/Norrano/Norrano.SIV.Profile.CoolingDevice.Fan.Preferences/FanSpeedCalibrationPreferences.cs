// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.Preferences): how long a fan calibration
// lets the fans settle at each duty, stored in the data folder (FanSpeedCalibration.txt: "StartStepsPercentage=30",
// "StartWaitingTime=5000", "EndWaitingTime=3000"; times in milliseconds).
using System.Globalization;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.Preferences
{
    public class FanSpeedCalibrationPreferences
    {
        private const string FileName = "FanSpeedCalibration.txt";

        // The sweep's progress (percent) up to which the steps wait the start time; the later steps wait the end time.
        public void ReadWaitingTime(out int pStartStepsPercentage, out int pStartWaitingTime, out int pEndWaitingTime)
        {
            pStartStepsPercentage = Read("StartStepsPercentage", 30);
            pStartWaitingTime = Read("StartWaitingTime", 5000);
            pEndWaitingTime = Read("EndWaitingTime", 3000);
        }

        private static int Read(string name, int defaultValue)
        {
            int value;
            return int.TryParse(StoredFile.ReadSetting(FileName, name, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                ? value : defaultValue;
        }
    }
}
