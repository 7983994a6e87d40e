// Stand-in for the maker's framework (Norrano.EnvironmentControl.Common.Preferences): the user's temperature unit, the
// same stored choice as MeasurementSystemManagement's; TemperatureUnitChanged is raised when any program changes it.
using System;

using Norrano.Globalization;

namespace Norrano.EnvironmentControl.Common.Preferences
{
    public class AppPreferences : IDisposable
    {
        protected readonly MeasurementSystemManagement m_measurementSystem = new MeasurementSystemManagement();

        public event EventHandler TemperatureUnitChanged
        {
            add { m_measurementSystem.TemperatureUnitChanged += value; }
            remove { m_measurementSystem.TemperatureUnitChanged -= value; }
        }

        public bool IsCelsiusTemperatureUnit()
        {
            return m_measurementSystem.IsCelsiusTemperatureUnit();
        }

        public void Dispose()
        {
            m_measurementSystem.Dispose();
        }
    }
}
