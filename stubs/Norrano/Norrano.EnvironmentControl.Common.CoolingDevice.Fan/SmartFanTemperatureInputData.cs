// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): a temperature written into
// one of the fan controller's external input slots.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SmartFanTemperatureInputData
    {
        public int Index { get; set; }

        public double Value { get; set; }
    }
}
