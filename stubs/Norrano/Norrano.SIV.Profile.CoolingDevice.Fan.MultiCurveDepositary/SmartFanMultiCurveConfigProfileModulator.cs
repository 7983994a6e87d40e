// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary): the preset fan curves
// of a second-generation board as curve vectors: the same curves as the third generation's data points
// (SmartFanCoordinateSystemProfileModulator), one vector from each point to the next.
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.MultiCurveDepositary
{
    public class SmartFanMultiCurveConfigProfileModulator
    {
        public void GetProfile(SmartFanLevels level, bool bProcessorFanControl, out SmartFanControlConfig pConfig)
        {
            SmartFanDataPointSet points;
            new SmartFanCoordinateSystemProfileModulator().GetProfile(level, bProcessorFanControl, out points);
            pConfig = ToConfig(points);
        }

        public void GetRPMFixedModeProfile(out SmartFanControlConfig pConfig)
        {
            SmartFanDataPointSet points;
            new SmartFanCoordinateSystemProfileModulator().GetRPMFixedModeProfile(out points);
            pConfig = ToConfig(points);
        }

        // The first vector starts at the second point (the first one only opens the curve at 0 degrees); each further
        // point starts a vector with the slope to the next one; the last point is full speed.
        private static SmartFanControlConfig ToConfig(SmartFanDataPointSet points)
        {
            SmartFanControlConfig config = new SmartFanControlConfig();
            int last = points.DataPoints.Count - 1;
            config.FanConfig.StartPWM = (byte)points.DataPoints[1].Y;
            config.FanConfig.TemperatureLimitValueOfFanStart = (byte)points.DataPoints[1].X;
            config.FanConfig.TemperatureLimitValueOfFanFullSpeed = (byte)points.DataPoints[last].X;
            config.FanConfig.DeltaTemperature = (byte)points.DeltaTemperature;
            config.FanConfig.Slope = Slope(points, 1);
            for (int i = 2; i < last; i++)
            {
                config.ExtraVectorConfigs.Add(new FanExtraVectorConfig
                {
                    StartLimit = (int)points.DataPoints[i].X,
                    Slope = Slope(points, i),
                    FullLimit = (int)points.DataPoints[last].X,
                });
            }
            return config;
        }

        // PWM per degree from point i to the next; 0 where they share a temperature.
        private static float Slope(SmartFanDataPointSet points, int i)
        {
            double run = points.DataPoints[i + 1].X - points.DataPoints[i].X;
            return run <= 0 ? 0 : (float)System.Math.Round((points.DataPoints[i + 1].Y - points.DataPoints[i].Y) / run, 2);
        }
    }
}
