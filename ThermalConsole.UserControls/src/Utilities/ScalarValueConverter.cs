/*
 * Scales bound numbers for WPF bindings: Convert multiplies the value by the numeric
 * ConverterParameter and ConvertBack divides by it, both parsing text with the binding culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.EnvironmentControl.Common.Preferences;
using System.Windows.Interop;
using System.Windows;
using Norrano.SkinColor;

namespace ThermalConsole.UserControls.Utilities
{
    /// <summary>
    /// Binding coefficient to TextBox and escape the prefix/suffix of string.
    /// USAGE: Text="{Binding XX, Converter=xx.ScalarValueConverter, ConverterParameter=xxx}"
    /// XAML :	xmlns:xx="clr-namespace:xx"
    /// </summary>
    public class ScalarValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value passes through a string, so any convertible type is accepted; text that
            // does not parse throws FormatException.
            double scalar = double.Parse(System.Convert.ToString(value, culture), culture);

            //Multiply.
            if (parameter != null)
            {
                // With parameter "4", a value of 2.5 shows as 10.
                scalar *= double.Parse(parameter.ToString(), culture);
            }

            return scalar;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double scalar = double.Parse(System.Convert.ToString(value, culture), culture);

            //Divide.
            if (parameter != null)
            {
                // Dividing undoes Convert, so 10 with "4" returns 2.5; a parameter of "0" yields
                // infinity rather than an exception.
                scalar /= double.Parse(parameter.ToString(), culture);
            }

            return scalar;
        }
    }

    
}
