// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem): one point
// of a fan curve, temperature X and PWM Y (0-255).
namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem
{
    public class SmartFanDataPoint
    {
        public SmartFanDataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
