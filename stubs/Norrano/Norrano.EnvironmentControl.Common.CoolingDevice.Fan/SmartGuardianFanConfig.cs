// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): one vector of a fan curve
// on the 0-255 PWM scale: the fan is off below FanOff, runs at StartPWM from FanStart and rises by Slope PWM per degree
// up to full speed.
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public class SmartGuardianFanConfig
    {
        public byte StartPWM { get; set; }

        public byte TemperatureLimitValueOfFanOff { get; set; }

        public byte TemperatureLimitValueOfFanStart { get; set; }

        public byte TemperatureLimitValueOfFanFullSpeed { get; set; }

        public float Slope { get; set; }

        public byte DeltaTemperature { get; set; }

        public byte TargetZoneBoundary { get; set; }
    }
}
