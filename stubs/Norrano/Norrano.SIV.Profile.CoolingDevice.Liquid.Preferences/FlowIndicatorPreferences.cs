// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences): the coolant flow indicator
// preferences, stored in the data folder (FlowIndicatorPreferences.txt, "Name=value" lines).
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
    }
}
