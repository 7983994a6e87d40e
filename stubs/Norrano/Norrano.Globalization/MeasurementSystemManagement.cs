// Stand-in for the maker's framework (Norrano.Globalization): the user's temperature and flow unit choice, stored in
// the data folder (MeasurementSystem.txt, "Name=value" lines). Each instance watches that file and raises its events
// when the stored choice changes, whichever window or program wrote it, on the thread that made the instance (a
// window's, where HwmConsole's charts read their visibility in the handlers).
using System;
using System.IO;
using System.Threading;

using Norrano.Globalization.Flow;
using Norrano.Globalization.Temperature;
using Norrano.Simulation;

namespace Norrano.Globalization
{
    public class MeasurementSystemManagement : IDisposable
    {
        private const string FileName = "MeasurementSystem.txt";

        private FileSystemWatcher m_temperatureUnitWatcher;
        private FileSystemWatcher m_flowUnitWatcher;

        private readonly SynchronizationContext m_context = SynchronizationContext.Current;

        public event EventHandler TemperatureUnitChanged;

        public event EventHandler VolumetricFlowRateUnitChanged;

        public MeasurementSystemManagement()
        {
            m_temperatureUnitWatcher = StoredFile.WatchValue(FileName, () => IsCelsiusTemperatureUnit().ToString(),
                                                             () => Raise(() => TemperatureUnitChanged?.Invoke(this, EventArgs.Empty)));
            m_flowUnitWatcher = StoredFile.WatchValue(FileName, () => IsFlowRateUnit4LiterPerMinute().ToString(),
                                                      () => Raise(() => VolumetricFlowRateUnitChanged?.Invoke(this, EventArgs.Empty)));
        }

        public bool IsCelsiusTemperatureUnit()
        {
            TemperatureUnits temperatureUnit;
            ReadTemperatureUnitSelection(out temperatureUnit);
            return temperatureUnit == TemperatureUnits.Celsius;
        }

        public bool IsFlowRateUnit4LiterPerMinute()
        {
            FlowUnits flowUnit;
            ReadFlowUnitSelection(out flowUnit);
            return flowUnit == FlowUnits.LPM;
        }

        // Celsius and litres per minute until a choice is stored.
        public void ReadTemperatureUnitSelection(out TemperatureUnits temperatureUnit)
        {
            bool isFahrenheit = StoredFile.ReadSetting(FileName, "Temperature", "Celsius") == "Fahrenheit";
            temperatureUnit = isFahrenheit ? TemperatureUnits.Fahrenheit : TemperatureUnits.Celsius;
        }

        public void ReadFlowUnitSelection(out FlowUnits flowUnit)
        {
            flowUnit = (StoredFile.ReadSetting(FileName, "Flow", "LPM") == "GPM") ? FlowUnits.GPM : FlowUnits.LPM;
        }

        public void WriteTemperatureUnitSelection(TemperatureUnits temperatureUnit)
        {
            StoredFile.WriteSetting(FileName, "Temperature", (temperatureUnit == TemperatureUnits.Fahrenheit) ? "Fahrenheit" : "Celsius");
        }

        public void WriteFlowUnitSelection(FlowUnits flowUnit)
        {
            StoredFile.WriteSetting(FileName, "Flow", (flowUnit == FlowUnits.GPM) ? "GPM" : "LPM");
        }

        public void Dispose()
        {
            m_temperatureUnitWatcher?.Dispose();
            m_flowUnitWatcher?.Dispose();
            m_temperatureUnitWatcher = null;
            m_flowUnitWatcher = null;
        }

        private void Raise(Action raise)
        {
            if (m_context != null)
            {
                m_context.Post(state => raise(), null);
            }
            else
            {
                raise();
            }
        }
    }
}
