/*
 * Turns a bound number, optionally multiplied by a numeric converter parameter, into a uniform
 * CornerRadius for WPF bindings.
 */
namespace Norrano.OxyPlotControls.Data
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;


    public class CornerRadiusValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing the text form accepts numbers or numeric strings; null throws. Example:
            // value 20 with parameter "0.5" gives CornerRadius(10) on all four corners.
            double originalValue = double.Parse(value.ToString(), culture);
            if (parameter != null)
            {
                originalValue *= double.Parse(parameter.ToString(), culture);
            }

            return new CornerRadius(originalValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter supports one-way bindings only; converting back always throws.
            throw new NotImplementedException();
        }
    }
}
