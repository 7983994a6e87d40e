using System;
using System.Windows;
using System.Windows.Controls;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// Carries the new value when a temperature input changes.
    /// </summary>
    public class TemperatureInputChangedEventArgs : EventArgs
    {
        public int NewTemperatureInput { get; set; }

        public TemperatureInputChangedEventArgs() : base()
        {
            return;
        }
    }
}
