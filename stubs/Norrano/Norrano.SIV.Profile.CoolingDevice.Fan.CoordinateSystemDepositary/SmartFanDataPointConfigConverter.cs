// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary): changes to a
// stored third-generation fan profile.
namespace Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary
{
    public static class SmartFanDataPointConfigConverter
    {
        // Every curve of the profile follows the one temperature input.
        public static void ChangeTemperatureInputSelectedIndex(int newTemperatureInputSelectedIndex, ref SmartFanDataPointConfig pConfig)
        {
            pConfig.TemperatureInputSelection = newTemperatureInputSelectedIndex;
        }
    }
}
