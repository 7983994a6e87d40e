// Stand-in for the maker's engine (Norrano.Engine.EnvironmentControl.CoolingDevice.Fan): the fan controller of a
// third-generation (WLCPXX) board, on the simulated board: each header runs a curve of data points (temperature, PWM),
// joined by lines, or by steps in a stair-step mode, read as thermald's software control reads it.
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Simulation;
using Norrano.SIV.UnifiedManagement.CoolingDevice.Fan;

namespace Norrano.Engine.EnvironmentControl.CoolingDevice.Fan
{
    public class SmartGuardianFanControlCoordinateSystemModule : FanControllerBase
    {
        public SmartGuardianFanControlCoordinateSystemModule() : base(3)
        {
            HardwareInfo = new HardwareInformation(this);
        }

        public HardwareInformation HardwareInfo { get; private set; }

        public void Set(int fanControlIndex, SmartFanDataPointSet points)
        {
            if (points == null || points.DataPoints.Count == 0)
            {
                return;
            }
            List<double> breakpoints = new List<double>();
            foreach (SmartFanDataPoint point in points.DataPoints)
            {
                breakpoints.Add(point.X);
                breakpoints.Add(point.X - 0.5);
            }
            SetCurve(fanControlIndex, breakpoints, temperature => ControlFanSpeed3rdGenerationManagement.PwmAt(points, temperature));
        }

        // What the header runs now, as a flat curve at its present duty; the set keeps its mode.
        public void Get(int fanControlIndex, ref SmartFanDataPointSet pPoints)
        {
            pPoints = pPoints ?? new SmartFanDataPointSet();
            double pwm = SmartFanDutyCycleConverter.ToPwm(255f, InRange(fanControlIndex) ? (float)SimulatedBoard.Instance.ReadDuty(fanControlIndex) : 0f);
            pPoints.DataPoints = new List<SmartFanDataPoint> { new SmartFanDataPoint(0, pwm), new SmartFanDataPoint(100, pwm) };
        }

        // The title of a fan header (Fan, FanControl) or a board temperature input (Temperature); empty for others.
        public void GetSensorTitle(SensorTypes sensorType, int index, out string pTitle)
        {
            pTitle = string.Empty;
            switch (sensorType)
            {
                case SensorTypes.Fan:
                case SensorTypes.FanControl:
                    GetFanControlTitle(index, out pTitle);
                    break;
                case SensorTypes.Temperature:
                    if (index >= 0 && index < SimulatedBoard.TemperatureTitles.Length)
                    {
                        pTitle = SimulatedBoard.TemperatureTitles[index];
                    }
                    break;
            }
        }

        // The board's make-up as the controller reports it.
        public class HardwareInformation
        {
            private readonly SmartGuardianFanControlCoordinateSystemModule m_module;

            internal HardwareInformation(SmartGuardianFanControlCoordinateSystemModule module)
            {
                m_module = module;
            }

            public int FanControlCount
            {
                get { return m_module.FanControlCount; }
            }

            public ulong GroupNumber
            {
                get { return m_module.GroupNumber; }
            }

            public int TemperatureInputCount
            {
                get { return m_module.IsSupported ? SimulatedBoard.TemperatureTitles.Length : 0; }
            }
        }
    }
}
