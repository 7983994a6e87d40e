// Stand-in for the hardware: the one simulated motherboard that every engine, fan and sensor stand-in of this process
// talks to. Its group number comes from THERMALCONSOLE_BOARD_GROUP (hex; default 0x4008090A). What several programs
// must share (the duty or curve set on each fan header and the temperature input chosen for it, the external temperature
// inputs that sensord writes, the embedded fan control switch (on again after a restart), the graphics driver state)
// lives in Board.json in the data folder, so the board of every program sees it. Readings move a little over time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.EnvironmentControl.Common.Mainboard.GroupNumber;

namespace Norrano.Simulation
{
    internal sealed class SimulatedBoard
    {
        public const string GroupVariable = "THERMALCONSOLE_BOARD_GROUP";
        public const ulong DefaultGroupNumber = 0x4008090A;

        // Temperature input index of external slot 0 (the graphics card input that sensord feeds); slot n is index 16 + n.
        public const int ExternalInputBase = 16;

        private const string StateFileName = "Board.json";

        // The memory's clock in MHz.
        public const double MemoryClock = 1600;

        // The last header carries a coolant flow meter: its reading follows the pump's duty, not its own.
        public static readonly string[] FanTitles = { "CPU", "CPU OPT", "SYS_FAN1", "SYS_FAN2", "PUMP", "W_FLOW" };
        private static readonly double[] FanMaximumRpm = { 2200, 2200, 1600, 1600, 3000, 0 };
        private const int PumpHeader = 4;
        public const int FlowMeterHeader = 5;

        // The places of temperature inputs on the board, in the order of the temperature-input position rule's nine-input
        // table (System_1, PCH, Processor, PCIEX16_1, VRM, EC_1, PCIEX16_2, EC_2, System_2, VSOC): the title of an input
        // at each, and its reading.
        private static readonly string[] PositionTitles = { "System 1", "PCH", "CPU", "PCIEX16", "VRM MOS", "EC_TEMP1", "PCIEX8", "EC_TEMP2", "System 2", "VSOC MOS" };
        private static readonly double[] PositionTemperatures = { 34, 48, 45, 40, 52, 38, 39, 37, 36, 47 };

        private static readonly string[] VoltageTitles = { "CPU Vcore", "DRAM", "+3.3V", "+5V", "+12V" };
        private static readonly double[] VoltageBase = { 1.2, 1.35, 3.3, 5.0, 12.0 };

        private static readonly SimulatedBoard s_instance = new SimulatedBoard();

        private readonly Random m_random = new Random();
        private readonly DateTime m_start = DateTime.Now;
        private readonly string[] m_temperatureTitles;
        private readonly double[] m_temperatureBase;
        private BoardState m_state;
        private DateTime m_stateTime;

        private SimulatedBoard()
        {
            ulong group;
            string text = Environment.GetEnvironmentVariable(GroupVariable);
            if (string.IsNullOrWhiteSpace(text)
                || !ulong.TryParse(text.Trim().Replace("0x", string.Empty).Replace("0X", string.Empty), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out group))
            {
                group = DefaultGroupNumber;
            }
            GroupNumber = group;
            int[] positions = TemperaturePositionsOf(group);
            m_temperatureTitles = positions.Select(position => PositionTitles[position]).ToArray();
            m_temperatureBase = positions.Select(position => PositionTemperatures[position]).ToArray();
        }

        public static SimulatedBoard Instance
        {
            get { return s_instance; }
        }

        public ulong GroupNumber { get; private set; }

        // The board's temperature inputs, each titled after its place.
        public static string[] TemperatureTitles
        {
            get { return s_instance.m_temperatureTitles; }
        }

        // The input the CPU fan headers and the pump follow until another is chosen: the CPU's (the first input on a board
        // too small to have one). The other headers follow the first, System 1.
        public static int CpuTemperatureInput
        {
            get { return Math.Max(0, Array.IndexOf(TemperatureTitles, "CPU")); }
        }

        // The places of the inputs a group number names (bits 8-15 of its low 32 bits, at most ten; five when it names
        // none), as the Intel rule places them: one after another, except that the last of four is the VRM's and the
        // last of six or eight System 2's. (The AMD rule's group tables place some otherwise.)
        private static int[] TemperaturePositionsOf(ulong groupNumber)
        {
            MotherboardGroupIdentificationBasicDescription description;
            MotherboardGroupBasicParser.ToDescription(groupNumber, out description);
            int count = (description == null || description.TemperatureInputCount == 0) ? 5 : Math.Min(description.TemperatureInputCount, PositionTitles.Length);
            int[] positions = Enumerable.Range(0, count).ToArray();
            if (count == 4 || count == 6 || count == 8)
            {
                positions[count - 1] = (count == 4) ? 4 : 8;
            }
            return positions;
        }

        // The fan-control generation of a group number: the hex digit above its low 32 bits, which hold the board's own
        // identification (platform, temperature inputs ...). 1 is the first (GNxxxx), 2 the second (A4Axx), 0 or 3 the
        // third (WLCPXX) generation, so the group numbers the code names are third-generation boards; any other has none.
        public static int GenerationOf(ulong groupNumber)
        {
            int digit = (int)((groupNumber >> 32) & 0xF);
            return digit == 0 ? 3 : (digit <= 3 ? digit : 0);
        }

        public int Generation
        {
            get { return GenerationOf(GroupNumber); }
        }

        public int FanCount
        {
            get { return FanTitles.Length; }
        }

        public bool EmbeddedControl
        {
            get { return IsEmbeddedControlOn(State); }
            set
            {
                Change(s =>
                {
                    s.EmbeddedControl = value;
                    s.EmbeddedControlTime = DateTime.Now;
                });
            }
        }

        public bool GraphicsDriverAvailable
        {
            get { return State.GraphicsDriverAvailable; }
        }

        // Celsius of a board input (0 .. count - 1) or an external input (16 + slot; 0 until a value is written).
        public double ReadTemperature(int input)
        {
            if (input >= ExternalInputBase)
            {
                double value;
                return State.ExternalTemperatures.TryGetValue(input - ExternalInputBase, out value) ? value : 0;
            }
            if (input < 0 || input >= TemperatureTitles.Length)
            {
                return 0;
            }
            return Wave(m_temperatureBase[input], 4, 90, input) + Jitter(0.3);
        }

        public void WriteExternalTemperature(int slot, double celsius)
        {
            Change(s => s.ExternalTemperatures[slot] = celsius);
        }

        // A fixed duty in percent (also what calibration sets); it replaces a curve set before.
        public void SetDuty(int fan, double percent)
        {
            Change(s => s.Fans[fan] = new FanState { Duty = Clamp(percent) });
        }

        // What the header runs now (a duty, or a curve on an input), to be given back by WriteFanState.
        public FanState ReadFanState(int fan)
        {
            return StoredFile.Copy(State.Fans[fan]);
        }

        public void WriteFanState(int fan, FanState fanState)
        {
            Change(s => s.Fans[fan] = fanState);
        }

        // A curve run by the board itself: duty in percent at each temperature (ascending) of the given input.
        public void SetCurve(int fan, int input, IList<double> temperatures, IList<double> duties)
        {
            Change(s => s.Fans[fan] = new FanState
            {
                Input = input,
                CurveTemperatures = new List<double>(temperatures),
                CurveDuties = new List<double>(duties),
            });
        }

        // The temperature input a header's curves follow from now on; a curve it runs now follows it at once.
        public void SelectTemperatureInput(int fan, int input)
        {
            Change(s =>
            {
                s.TemperatureInputSelections[fan] = input;
                if (s.Fans[fan].Input >= 0)
                {
                    s.Fans[fan].Input = input;
                }
            });
        }

        // False when no input has been selected for the header.
        public bool TryReadTemperatureInput(int fan, out int input)
        {
            return State.TemperatureInputSelections.TryGetValue(fan, out input);
        }

        // The duty the fan runs at now: the fixed one, or its curve at the input's temperature (full speed while the
        // embedded fan control is switched off).
        public double ReadDuty(int fan)
        {
            BoardState state = State;
            FanState fanState = state.Fans[fan];
            if (fanState.Input < 0 || fanState.CurveTemperatures.Count == 0)
            {
                return fanState.Duty;
            }
            if (!IsEmbeddedControlOn(state))
            {
                return 100;
            }
            return Interpolate(fanState.CurveTemperatures, fanState.CurveDuties, ReadTemperature(fanState.Input));
        }

        public double ReadFanRpm(int fan)
        {
            if (fan == FlowMeterHeader)
            {
                return Math.Round((150 + 4 * ReadDuty(PumpHeader)) * (1 + Jitter(0.02)));
            }
            double duty = ReadDuty(fan);
            return duty <= 0 ? 0 : Math.Round(FanMaximumRpm[fan] * duty / 100 * (1 + Jitter(0.01)));
        }

        // Linear between the points, flat before the first and after the last.
        public static double Interpolate(IList<double> xs, IList<double> ys, double x)
        {
            if (x <= xs[0])
            {
                return ys[0];
            }
            for (int i = 1; i < xs.Count; i++)
            {
                if (x <= xs[i])
                {
                    return ys[i - 1] + (ys[i] - ys[i - 1]) * (x - xs[i - 1]) / Math.Max(xs[i] - xs[i - 1], 1e-9);
                }
            }
            return ys[ys.Count - 1];
        }

        // Every reading, each with a device id of its type number (high byte) and its index (low byte); clock readings
        // only when asked for.
        public List<HardwareMonitoredData> ReadAll(bool withClocks)
        {
            List<HardwareMonitoredData> readings = new List<HardwareMonitoredData>();
            for (int i = 0; i < VoltageTitles.Length; i++)
            {
                Add(readings, SensorTypes.Voltage, i, VoltageTitles[i], Math.Round(VoltageBase[i] * (1 + Jitter(0.005)), 3), "V");
            }
            for (int i = 0; i < TemperatureTitles.Length; i++)
            {
                Add(readings, SensorTypes.Temperature, i, TemperatureTitles[i], Math.Round(ReadTemperature(i), 1), "℃");
            }
            double rpmSum = 0;
            for (int i = 0; i < FanTitles.Length; i++)
            {
                double rpm = ReadFanRpm(i);
                rpmSum += rpm;
                Add(readings, SensorTypes.Fan, i, FanTitles[i], rpm, "RPM");
            }
            Add(readings, SensorTypes.Sound, 0, "Noise Level", Math.Round(20 + 10 * Math.Log10(1 + rpmSum / 300) + Jitter(0.5), 1), "dBA");
            if (withClocks)
            {
                Add(readings, SensorTypes.Clock, 0, "CPU Clock", ReadCpuClock(), "MHz");
                Add(readings, SensorTypes.Clock, 1, "Memory Clock", MemoryClock, "MHz");
            }
            return readings;
        }

        // The processor's clock in MHz, moving with its load.
        public double ReadCpuClock()
        {
            return Math.Round(Wave(3600, 600, 20, 0));
        }

        private static void Add(List<HardwareMonitoredData> readings, SensorTypes type, int index, string title, double value, string unit)
        {
            readings.Add(new HardwareMonitoredData
            {
                Type = type,
                Title = title,
                DeviceUUID = (ushort)(((int)type << 8) | index),
                Value = value,
                Unit = unit,
                DetectionTime = DateTime.Now,
                DisplayItem = true,
            });
        }

        // The shared state, read again whenever another process has written it.
        private BoardState State
        {
            get
            {
                lock (this)
                {
                    DateTime time = StoredFile.LastWriteTime(StateFileName);
                    if (m_state == null || time != m_stateTime)
                    {
                        m_state = StoredFile.Load<BoardState>(StateFileName);
                        m_stateTime = time;
                    }
                    return m_state;
                }
            }
        }

        private void Change(Action<BoardState> change)
        {
            StoredFile.Change<BoardState>(StateFileName, change);
            lock (this)
            {
                m_state = null;
            }
        }

        // The switch as last written since this boot: the board starts with its fan control on at power-on.
        private static bool IsEmbeddedControlOn(BoardState state)
        {
            return state.EmbeddedControl || state.EmbeddedControlTime < DateTime.Now - TimeSpan.FromMilliseconds(Environment.TickCount64);
        }

        private double Wave(double center, double amplitude, double periodSeconds, int phase)
        {
            return center + amplitude * Math.Sin(2 * Math.PI * (DateTime.Now - m_start).TotalSeconds / periodSeconds + phase);
        }

        private double Jitter(double size)
        {
            lock (m_random)
            {
                return (m_random.NextDouble() * 2 - 1) * size;
            }
        }

        private static double Clamp(double percent)
        {
            return Math.Max(0, Math.Min(100, percent));
        }

        // Board.json: one entry per fan header (a fixed duty, or a curve on an input), the external inputs, two switches.
        public class BoardState
        {
            public List<FanState> Fans { get; set; } = CreateFans();

            public Dictionary<int, double> ExternalTemperatures { get; set; } = new Dictionary<int, double>();

            // The temperature input chosen for a header, where one was.
            public Dictionary<int, int> TemperatureInputSelections { get; set; } = new Dictionary<int, int>();

            public bool EmbeddedControl { get; set; } = true;

            public DateTime EmbeddedControlTime { get; set; }

            public bool GraphicsDriverAvailable { get; set; } = true;

            private static List<FanState> CreateFans()
            {
                List<FanState> fans = new List<FanState>();
                foreach (string title in FanTitles)
                {
                    fans.Add(new FanState());
                }
                return fans;
            }
        }

        public class FanState
        {
            public double Duty { get; set; } = 50;

            public int Input { get; set; } = -1;

            public List<double> CurveTemperatures { get; set; } = new List<double>();

            public List<double> CurveDuties { get; set; } = new List<double>();
        }
    }
}
