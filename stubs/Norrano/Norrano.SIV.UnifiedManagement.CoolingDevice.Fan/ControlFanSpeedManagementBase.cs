// Stand-in for the maker's framework (Norrano.SIV.UnifiedManagement.CoolingDevice.Fan): software fan control. Initialize
// picks, from the stored fan profiles of the board's generation, the fans that follow their curve by software; Setup
// works out each one's duty from its curve at its input's current temperature and sets it on the simulated board.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Simulation;

namespace Norrano.SIV.UnifiedManagement.CoolingDevice.Fan
{
    public abstract class ControlFanSpeedManagementBase : IDisposable
    {
        private readonly List<SoftwareFan> m_softwareFans = new List<SoftwareFan>();

        // The duty last set on each software fan, so Setup writes only what changed.
        private readonly Dictionary<int, int> m_setDuties = new Dictionary<int, int>();

        private string m_log = string.Empty;

        // Set when the stored profiles change, so the next Setup reads them again.
        private volatile bool m_profilesChanged;

        // profiles: the stored fan profiles the software fans come from (null when the generation has none); a change
        // to them is taken up by the next Setup.
        protected ControlFanSpeedManagementBase(FanControlGenerations generation, FanProfileStore profiles)
        {
            SmartFanControlGeneration = generation;
            StoredProfiles = profiles;
            if (profiles != null)
            {
                profiles.ProfilesChanged += (sender, e) => m_profilesChanged = true;
            }
        }

        public FanControlGenerations SmartFanControlGeneration { get; private set; }

        // The board's fan controller is of this manager's generation.
        public bool IsSupported
        {
            get { return SimulatedBoard.Instance.Generation == (int)SmartFanControlGeneration; }
        }

        public void Initialize(HardwareMonitoredDataCollection currentDatas)
        {
            m_softwareFans.Clear();
            m_setDuties.Clear();
            if (IsSupported)
            {
                ReadSoftwareFans(m_softwareFans);
            }
        }

        public void Setup(HardwareMonitoredDataCollection currentDatas)
        {
            if (m_profilesChanged)
            {
                m_profilesChanged = false;
                Initialize(currentDatas);
            }
            StringBuilder log = new StringBuilder();
            foreach (SoftwareFan fan in m_softwareFans)
            {
                double temperature = ReadTemperature(currentDatas, fan.TemperatureInput);
                int duty = (int)Math.Round(Math.Max(0, Math.Min(100, fan.DutyAt(temperature))));
                int setDuty;
                if (!m_setDuties.TryGetValue(fan.FanControlIndex, out setDuty) || setDuty != duty)
                {
                    SimulatedBoard.Instance.SetDuty(fan.FanControlIndex, duty);
                    m_setDuties[fan.FanControlIndex] = duty;
                }
                log.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1:0.0} ℃ -> {2} %; ", fan.Title, temperature, duty);
            }
            m_log = log.ToString();
        }

        // Forgets the duties set, so the next Setup sets every software fan again.
        public void Reset()
        {
            m_setDuties.Clear();
        }

        public bool IsAnySoftwareOperationMode()
        {
            return m_softwareFans.Count > 0;
        }

        // What the last Setup did.
        public void GetLog(ref string pLog)
        {
            pLog = m_log;
        }

        // The titles of the board's fan headers, in header order.
        public void GetTitle(ref List<string> pTitles)
        {
            pTitles.Clear();
            pTitles.AddRange(SimulatedBoard.FanTitles);
        }

        public void Dispose()
        {
            ReleaseSoftwareFans();
            StoredProfiles?.Dispose();
        }

        protected FanProfileStore StoredProfiles { get; private set; }

        // No fan is run by software any more.
        protected void ReleaseSoftwareFans()
        {
            m_softwareFans.Clear();
        }

        protected abstract void ReadSoftwareFans(List<SoftwareFan> softwareFans);

        // PWM (0-255) to duty in percent.
        protected static double ToPercent(double pwm)
        {
            return SmartFanDutyCycleConverter.ToPercetage(255f, (float)pwm);
        }

        // A board input is read from the scan; an external input (the graphics card) from the board.
        private static double ReadTemperature(HardwareMonitoredDataCollection datas, int input)
        {
            foreach (HardwareMonitoredData data in datas)
            {
                if (data.Type == SensorTypes.Temperature && (data.DeviceUUID & 0xFF) == input && input < SimulatedBoard.ExternalInputBase)
                {
                    return data.Value;
                }
            }
            return SimulatedBoard.Instance.ReadTemperature(input);
        }

        protected class SoftwareFan
        {
            public int FanControlIndex { get; set; }

            public string Title { get; set; }

            public int TemperatureInput { get; set; }

            // Duty in percent at a temperature.
            public Func<double, double> DutyAt { get; set; }
        }
    }
}
