// Stand-in for the maker's framework (Norrano.Globalization.Temperature): Celsius and Fahrenheit values and unit signs.
namespace Norrano.Globalization.Temperature
{
    public static class TemperatureUnitConverter
    {
        public const string CelsiusUnit = "℃";
        public const string FahrenheitUnit = "℉";

        public static double CelsiusToFahrenheit(double celsius)
        {
            return celsius * 9 / 5 + 32;
        }

        public static double FahrenheitToCelsius(double fahrenheit)
        {
            return (fahrenheit - 32) * 5 / 9;
        }

        public static bool IsCelsiusUnit(string unit)
        {
            return unit == CelsiusUnit;
        }
    }
}
