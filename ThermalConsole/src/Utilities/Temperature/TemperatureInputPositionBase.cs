namespace ThermalConsole.Utilities.Temperature
{
    /// <summary>
    /// 溫度輸入點位置規則基底: a vendor's mapping between a board's temperature-input indexes and
    /// their positions on the board.
    /// </summary>
    internal abstract class TemperatureInputPositionBase
    {
        public abstract void ToPosition(ulong targetHealthNumber,
                                        int targetTemperatureInputCount,
                                        int targetTemperatureInputIndex,
                                        out TemperatureInputPositions pNewTemperatureInputPosition);

        public abstract void ToTemperatureInputIndex(ulong targetHealthNumber,
                                                     int targetTemperatureInputCount,
                                                     TemperatureInputPositions targetTemperatureInputPosition,
                                                     out int pNewTemperatureInputIndex);

        /// <summary>
        /// Boards named by a health number up to 0xFFFF number their inputs in position order; an
        /// index beyond the board's inputs leaves System_1.
        /// </summary>
        protected void RetrievePosition4UInt32(int targetTemperatureInputCount,
                                               int targetTemperatureInputIndex,
                                               out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            if (targetTemperatureInputIndex < targetTemperatureInputCount)
            {
                pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
            }
        }
    }
}
