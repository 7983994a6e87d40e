// Stand-in support for the maker's fan control modules: what the three generations' controllers share on the simulated
// board (Norrano.Simulation.SimulatedBoard): its headers, their readings, and the duty a calibration sweep sets.
using System;
using System.Collections.Generic;
using System.Linq;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.CoolingDevice.Fan
{
    public abstract class FanControllerBase : IDisposable
    {
        // What each header ran (a duty, or a curve or stair steps) before a calibration sweep drove it.
        private readonly Dictionary<int, SimulatedBoard.FanState> m_statesBeforeCalibration = new Dictionary<int, SimulatedBoard.FanState>();

        private readonly int m_generation;

        internal FanControllerBase(int generation)
        {
            m_generation = generation;
        }

        // The board's fan controller is of this module's generation.
        public bool IsSupported
        {
            get { return SimulatedBoard.Instance.Generation == m_generation; }
        }

        public int FanControlCount
        {
            get { return IsSupported ? SimulatedBoard.Instance.FanCount : 0; }
        }

        public ulong GroupNumber
        {
            get { return SimulatedBoard.Instance.GroupNumber; }
        }

        public void GetFanControlTitle(int fanControlIndex, out string pTitle)
        {
            pTitle = InRange(fanControlIndex) ? SimulatedBoard.FanTitles[fanControlIndex] : string.Empty;
        }

        // The temperature input a header's curve follows: the one selected for it, else the board's: the CPU for the CPU
        // headers and the pump, System 1 (the first) for the others.
        public void GetTemperatureInputSelection(int fanControlIndex, out int pTemperatureInputSelection)
        {
            string title;
            if (InRange(fanControlIndex) && SimulatedBoard.Instance.TryReadTemperatureInput(fanControlIndex, out pTemperatureInputSelection))
            {
                return;
            }
            GetFanControlTitle(fanControlIndex, out title);
            pTemperatureInputSelection = (title.StartsWith("CPU", StringComparison.Ordinal) || title == "PUMP") ? SimulatedBoard.CpuTemperatureInput : 0;
        }

        public void SetTemperatureInputSelection(int fanControlIndex, int temperatureInputSelection)
        {
            if (InRange(fanControlIndex))
            {
                SimulatedBoard.Instance.SelectTemperatureInput(fanControlIndex, temperatureInputSelection);
            }
        }

        // Every header of the board drives its fan by PWM.
        public void GetFanSpeedControlMode(int fanControlIndex, out FanSpeedControlModes pFanSpeedControlMode)
        {
            pFanSpeedControlMode = FanSpeedControlModes.PWM;
        }

        // bRequireSoftwareMonitor: read through the software monitor; the board reads every header itself.
        public void GetFanSpeed(int fanControlIndex, bool bRequireSoftwareMonitor, out float pFanSpeed)
        {
            pFanSpeed = InRange(fanControlIndex) ? (float)SimulatedBoard.Instance.ReadFanRpm(fanControlIndex) : 0f;
        }

        // The temperature of each board input and the speed of each header, in their order.
        public void GetHardwareMonitorDatas(ref List<float> pTemperatures, ref List<float> pFanSpeeds)
        {
            pTemperatures = pTemperatures ?? new List<float>();
            pFanSpeeds = pFanSpeeds ?? new List<float>();
            pTemperatures.Clear();
            pFanSpeeds.Clear();
            for (int i = 0; i < SimulatedBoard.TemperatureTitles.Length; i++)
            {
                pTemperatures.Add((float)SimulatedBoard.Instance.ReadTemperature(i));
            }
            for (int i = 0; i < SimulatedBoard.Instance.FanCount; i++)
            {
                pFanSpeeds.Add((float)SimulatedBoard.Instance.ReadFanRpm(i));
            }
        }

        // A calibration sweep drives the header at a fixed duty (percent).
        public void SetCalibrationPwm(int fanControlIndex, int pwmPercentage)
        {
            if (!InRange(fanControlIndex))
            {
                return;
            }
            if (!m_statesBeforeCalibration.ContainsKey(fanControlIndex))
            {
                m_statesBeforeCalibration[fanControlIndex] = SimulatedBoard.Instance.ReadFanState(fanControlIndex);
            }
            SimulatedBoard.Instance.SetDuty(fanControlIndex, pwmPercentage);
        }

        // Every header the sweep drove goes back to what it ran before.
        public void ResetCalibrationPwm()
        {
            foreach (KeyValuePair<int, SimulatedBoard.FanState> state in m_statesBeforeCalibration)
            {
                SimulatedBoard.Instance.WriteFanState(state.Key, state.Value);
            }
            m_statesBeforeCalibration.Clear();
        }

        public void Dispose()
        {
        }

        protected void ForgetCalibration()
        {
            m_statesBeforeCalibration.Clear();
        }

        internal static bool InRange(int fanControlIndex)
        {
            return fanControlIndex >= 0 && fanControlIndex < SimulatedBoard.Instance.FanCount;
        }

        // Runs the header on a curve given as PWM (0-255) by temperature: the curve is read at each breakpoint (where it
        // changes its slope or steps) and the board joins those points by lines.
        internal void SetCurve(int fanControlIndex, IEnumerable<double> breakpoints, Func<double, double> pwmAt)
        {
            if (!InRange(fanControlIndex))
            {
                return;
            }
            List<double> temperatures = breakpoints.Concat(new double[] { 0, 120 }).Where(t => t >= 0).Distinct().OrderBy(t => t).ToList();
            List<double> duties = temperatures.Select(t => SmartFanDutyCycleConverter.ToPercetage(255f, (float)pwmAt(t)) * 1.0).ToList();
            int input;
            GetTemperatureInputSelection(fanControlIndex, out input);
            SimulatedBoard.Instance.SetCurve(fanControlIndex, input, temperatures, duties);
        }
    }
}
