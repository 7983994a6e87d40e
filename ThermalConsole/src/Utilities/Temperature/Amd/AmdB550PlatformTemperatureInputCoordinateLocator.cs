namespace ThermalConsole.Utilities.Temperature.Amd
{
    /// <summary>
    /// AMD B550 溫度輸入點位置規則。
    /// </summary>
    internal class AmdB550PlatformTemperatureInputCoordinateLocator
    {
        /// <summary>
        /// AMD B550 溫度輸入點位置規則。
        /// </summary>
        public AmdB550PlatformTemperatureInputCoordinateLocator()
        {
        
        }
    }
}
