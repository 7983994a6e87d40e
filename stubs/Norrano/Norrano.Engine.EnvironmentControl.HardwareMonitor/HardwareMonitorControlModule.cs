// Stand-in for the maker's framework (Norrano.Engine.EnvironmentControl.HardwareMonitor): the engine's sensor reader,
// reading the simulated board (Norrano.Simulation.SimulatedBoard) whatever source it is initialized with.
using System;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.Simulation;

namespace Norrano.Engine.EnvironmentControl.HardwareMonitor
{
    public class HardwareMonitorControlModule : IDisposable
    {
        public HardwareMonitorControlModule()
        {
            SourceType = HardwareMonitorSourceTypes.None;
        }

        public HardwareMonitorSourceTypes SourceType { get; private set; }

        public void Initialize(HardwareMonitorSourceTypes sourceType)
        {
            SourceType = sourceType;
        }

        // bReinitialize: set the source again even when it is the current one (nothing more to do on the simulated board).
        public void Initialize(HardwareMonitorSourceTypes sourceType, bool bReinitialize)
        {
            Initialize(sourceType);
        }

        // Fills the collection with the current readings: voltages, temperatures, fans and sound, and the clocks when
        // bFrequencyDatas is set; readings of zero (a stopped fan) are left out when bIgnoreZero is set.
        public void GetCurrentMonitoredData(ref HardwareMonitoredDataCollection pMonitoredDatas, bool bFrequencyDatas = false, bool bIgnoreZero = false)
        {
            if (pMonitoredDatas == null)
            {
                pMonitoredDatas = new HardwareMonitoredDataCollection();
            }
            pMonitoredDatas.Clear();
            foreach (HardwareMonitoredData data in SimulatedBoard.Instance.ReadAll(bFrequencyDatas))
            {
                if (!bIgnoreZero || data.Value != 0)
                {
                    pMonitoredDatas.Add(data);
                }
            }
        }

        // The current readings of one sensor type.
        public void GetCurrentMonitoredData(SensorTypes sensorType, ref HardwareMonitoredDataCollection pMonitoredDatas)
        {
            GetCurrentMonitoredData(ref pMonitoredDatas, sensorType == SensorTypes.Clock);
            pMonitoredDatas.RemoveAll(data => data.Type != sensorType);
        }

        // True when a temperature reading can't be a real one (an open or shorted probe).
        public bool IsValueOutOfRange4Temperature(ushort deviceUUID, double value)
        {
            return TemperatureRangeInspection.IsOutOfRange(value);
        }

        public void Dispose()
        {
        }
    }
}
