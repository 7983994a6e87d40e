/*
 * Plain data pairing a fan control index with a PWM percentage and a speed value.
 */
namespace ThermalConsole
{
    class TargetFanPwm
    {
        public int ControlIndex { get; set; }
        public int PwmPercetage { get; set; }
        public float Speed { get; set; }
    }
}
