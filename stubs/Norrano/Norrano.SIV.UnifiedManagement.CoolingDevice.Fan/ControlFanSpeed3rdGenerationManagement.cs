// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): software fan control on a
// third-generation (WLCPXX) board, from the data-point profiles (SmartFanDataPointConfigProfileManagement) whose
// SoftwareOperationMode is set: the points of the profile's mode, joined by lines, or by steps in a stair-step mode.
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.SIV.Profile;
using Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary;
using Norrano.Simulation;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public class ControlFanSpeed3rdGenerationManagement : ControlFanSpeedManagementBase
    {
        public ControlFanSpeed3rdGenerationManagement() : base(FanControlGenerations.WLCPXX, new SmartFanDataPointConfigProfileManagement(0))
        {
        }

        private SmartFanDataPointConfigProfileManagement Profiles
        {
            get { return (SmartFanDataPointConfigProfileManagement)StoredProfiles; }
        }

        // PWM (0-255) of the points (X temperature, Y PWM) at a temperature.
        public static double PwmAt(SmartFanDataPointSet points, double temperature)
        {
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            foreach (SmartFanDataPoint point in points.DataPoints)
            {
                xs.Add(point.X);
                ys.Add(point.Y);
            }
            if (xs.Count == 0)
            {
                return 0;
            }
            if (points.Mode != FanConfigMode.StairStepMode)
            {
                return SimulatedBoard.Interpolate(xs, ys, temperature);
            }
            int step = 0;
            while (step + 1 < xs.Count && xs[step + 1] <= temperature)
            {
                step++;
            }
            return ys[step];
        }

        protected override void ReadSoftwareFans(List<SoftwareFan> softwareFans)
        {
            Profiles.FanControlCount = SmartFanDataPointConfigProfileManagement.GetCount(ProfileSaveTypes.Default);
            for (int i = 0; i < Profiles.FanControlCount; i++)
            {
                SmartFanDataPointConfig config = null;
                Profiles.Read(i, ref config);
                int setting = config == null ? -1 : config.IndexOfModeSettings(config.Mode);
                if (setting < 0 || !config.SoftwareOperationMode)
                {
                    continue;
                }
                SmartFanDataPointSet points = config.ModeSettings[setting];
                softwareFans.Add(new SoftwareFan
                {
                    FanControlIndex = i,
                    Title = config.Title,
                    TemperatureInput = config.TemperatureInputSelection,
                    DutyAt = temperature => ToPercent(PwmAt(points, temperature)),
                });
            }
        }
    }
}
