using System.Windows;

namespace ThermalConsole.Utilities.Temperature
{
    /// <summary>
    /// 溫度輸入點座標定位基底: the margin of each temperature-input position on the board picture
    /// of one platform.
    /// </summary>
    internal abstract class TemperatureInputCoordinateLocatorBase
    {
        /// <summary>
        /// The board group number, 0 when the platform is not this locator's.
        /// </summary>
        public ulong GroupNumber { get; protected set; }

        public bool IsSupported { get; protected set; }

        public abstract Thickness ToMargin(TemperatureInputPositions newPosition);
    }
}
