// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): a further vector of a fan
// curve, starting at StartLimit degrees and rising by Slope PWM per degree.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class FanExtraVectorConfig
    {
        public int StartLimit { get; set; }

        public float Slope { get; set; }

        public int TemperatureInputSelection { get; set; }

        public int RangeSelection { get; set; }

        public int FullLimit { get; set; }
    }
}
