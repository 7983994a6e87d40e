/*
 * Scales a bound number by an optional numeric converter parameter and divides it back out in the
 * reverse direction, so two-way bindings can round-trip values.
 */
namespace Norrano.OxyPlotControls.Data
{
    using System;
    using System.Globalization;
    using System.Windows.Data;


    public class ScalarValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: value 10 with parameter "1.5" gives 15; without a parameter the number
            // passes through unchanged.
            double originalValue = double.Parse(System.Convert.ToString(value, culture), culture);
            if (parameter != null)
            {
                originalValue *= double.Parse(parameter.ToString(), culture);
            }

            return originalValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reverses Convert: 15 with parameter "1.5" returns 10. A parameter of "0" gives
            // infinity or NaN, since double division does not throw.
            double originalValue = double.Parse(System.Convert.ToString(value, culture), culture);
            if (parameter != null)
            {
                originalValue /= double.Parse(parameter.ToString(), culture);
            }

            return originalValue;
        }
    }
}
