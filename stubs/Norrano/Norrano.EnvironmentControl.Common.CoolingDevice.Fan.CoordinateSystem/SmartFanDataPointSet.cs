// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem): the points
// of a fan curve and the mode they belong to.
using System.Collections.Generic;

namespace Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem
{
    public class SmartFanDataPointSet
    {
        public List<SmartFanDataPoint> DataPoints { get; set; } = new List<SmartFanDataPoint>();

        public FanConfigMode Mode { get; set; }

        // The curve's hysteresis in degrees (its delta-temperature interval).
        public int DeltaTemperature { get; set; }

        // The speed in RPM that a fixed-speed set was chosen for.
        public int FanSpeed { get; set; }
    }
}
