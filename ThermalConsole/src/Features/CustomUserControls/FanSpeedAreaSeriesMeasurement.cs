/*
 * Holds one workload value with the lower and upper bound of the shaded band drawn at it.
 */
namespace ThermalConsole.Features.CustomUserControls
{
    public class FanSpeedAreaSeriesMeasurement
    {
        #region PropertySets

        public double Workload { get; set; }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        #endregion PropertySets
    }
}
