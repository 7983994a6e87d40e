// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan): duty cycle between a PWM
// value and a percentage of the full scale (255 for the boards here).
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan
{
    public static class SmartFanDutyCycleConverter
    {
        public static float ToPercetage(float fullScale, float pwm)
        {
            return pwm * 100f / fullScale;
        }

        public static float ToPwm(float fullScale, float percentage)
        {
            return percentage * fullScale / 100f;
        }
    }
}
