// Stand-in for the maker's older framework (Norrano.EnvironmentControl.Preferences): the older API's preferences. The
// temperature unit is the one stored choice that MeasurementSystemManagement keeps; "apply the fan configuration after
// a reboot" is stored in the data folder (AppPreferences.txt: "FanConfigAlwaysRunAfterReboot=True").
using System;

using Norrano.Globalization.Temperature;
using Norrano.Simulation;

namespace Norrano.EnvironmentControl.Preferences
{
    public class AppPreferences : Norrano.EnvironmentControl.Common.Preferences.AppPreferences
    {
        private const string FileName = "AppPreferences.txt";
        private const string FanConfigSetting = "FanConfigAlwaysRunAfterReboot";

        public void EnableCelsiusTemperatureUnit(bool bEnable)
        {
            m_measurementSystem.WriteTemperatureUnitSelection(bEnable ? TemperatureUnits.Celsius : TemperatureUnits.Fahrenheit);
        }

        public bool IsFanConfigAlwaysRunAfterReboot()
        {
            return string.Equals(StoredFile.ReadSetting(FileName, FanConfigSetting, "False"), "True", StringComparison.OrdinalIgnoreCase);
        }

        public void EnableFanConfigAlwaysRunAfterReboot(bool bEnable)
        {
            StoredFile.WriteSetting(FileName, FanConfigSetting, bEnable.ToString());
        }
    }
}
