/*
 * Plain data pairing a fan control index with a target speed, with no PWM percentage.
 */
namespace ThermalConsole
{
    internal class TargetFanSpeed
    {
        public int ControlIndex { get; set; }
        public float Speed { get; set; }
    }
}
