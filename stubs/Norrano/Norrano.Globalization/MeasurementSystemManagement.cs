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

        private FileSystemWatcher m_watcher;

        // The choice last seen by this instance.
        private TemperatureUnits m_temperatureUnit;
        private FlowUnits m_flowUnit;

        private readonly SynchronizationContext m_context = SynchronizationContext.Current;

        public event EventHandler TemperatureUnitChanged;

        public event EventHandler VolumetricFlowRateUnitChanged;

        public MeasurementSystemManagement()
        {
            ReadTemperatureUnitSelection(out m_temperatureUnit);
            ReadFlowUnitSelection(out m_flowUnit);
            m_watcher = StoredFile.Watch(FileName, StoredSelection_Changed);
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
            if (m_watcher != null)
            {
                m_watcher.Dispose();
                m_watcher = null;
            }
        }

        private void StoredSelection_Changed()
        {
            TemperatureUnits temperatureUnit;
            FlowUnits flowUnit;
            ReadTemperatureUnitSelection(out temperatureUnit);
            ReadFlowUnitSelection(out flowUnit);

            bool temperatureChanged = temperatureUnit != m_temperatureUnit;
            bool flowChanged = flowUnit != m_flowUnit;
            m_temperatureUnit = temperatureUnit;
            m_flowUnit = flowUnit;

            SendOrPostCallback raise = state =>
            {
                if (temperatureChanged && TemperatureUnitChanged != null)
                {
                    TemperatureUnitChanged(this, EventArgs.Empty);
                }
                if (flowChanged && VolumetricFlowRateUnitChanged != null)
                {
                    VolumetricFlowRateUnitChanged(this, EventArgs.Empty);
                }
            };
            if (m_context != null)
            {
                m_context.Post(raise, null);
            }
            else
            {
                raise(null);
            }
        }
    }
}
