// Stand-in for the maker's framework (Norrano.Maths): Celsius/Fahrenheit conversion, done by TemperatureUnitConverter.
using Norrano.Globalization.Temperature;

namespace Norrano.Maths
{
    public static class UnitConverter
    {
        public static double CelsiusToFahrenheit(double celsius)
        {
            return TemperatureUnitConverter.CelsiusToFahrenheit(celsius);
        }

        public static double FahrenheitToCelsius(double fahrenheit)
        {
            return TemperatureUnitConverter.FahrenheitToCelsius(fahrenheit);
        }
    }
}
