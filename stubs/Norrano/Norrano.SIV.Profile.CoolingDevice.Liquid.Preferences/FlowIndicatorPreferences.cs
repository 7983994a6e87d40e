// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences): the coolant flow indicator
// preferences, stored in the data folder (FlowIndicatorPreferences.txt, "Name=value" lines: FlowFactor, Enable,
// AutoDetection).
using System;
using System.Globalization;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences
{
    public class FlowIndicatorPreferences
    {
        private const string FileName = "FlowIndicatorPreferences.txt";

        // Litres per minute for each RPM of the indicator; 0 when none is stored.
        public void ReadFlowFactor(out double flowFactor)
        {
            double.TryParse(StoredFile.ReadSetting(FileName, "FlowFactor", "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out flowFactor);
        }

        // Flow indicators are in use (thermald decides it at its start from the board and the auto detection).
        public bool IsEnable()
        {
            return string.Equals(StoredFile.ReadSetting(FileName, "Enable", "False"), "True", StringComparison.OrdinalIgnoreCase);
        }

        public void Enable(bool bEnable)
        {
            StoredFile.WriteSetting(FileName, "Enable", bEnable.ToString());
        }

        // The user lets the programs detect flow indicators on the fan headers (on until turned off).
        public bool IsEnableAutoDetection()
        {
            return string.Equals(StoredFile.ReadSetting(FileName, "AutoDetection", "True"), "True", StringComparison.OrdinalIgnoreCase);
        }
    }
}
