/*
 * Converts in both directions between a sensor's index within a set of temperature inputs and a
 * named TemperatureInputPositions value for Intel boards. ToPosition rejects a zero count or an
 * undefined index, then routes by health number. Above 0xFFFF, it asks
 * SmartFanMultiCurveConfigConverter for the device type of the index and, for a motherboard,
 * applies one count-keyed table; smaller numbers go to the inherited RetrievePosition4UInt32.
 * ToTemperatureInputIndex inverts that table for health numbers above 0xFFFF and otherwise returns
 * 0. Unlike the AMD rule, the health number here only picks the range and never chooses between
 * tables.
 */
using System;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common;

namespace ThermalConsole.Utilities.Temperature.Intel
{
    /// <summary>
    /// Intel 壓線母板溫度輸入點位置規則。
    /// </summary>
    internal class IntelTemperatureInputPositionRule : TemperatureInputPositionBase
    {
        /// <summary>
        /// 將溫度輸入點數量及溫度輸入點序號轉換為位置結構
        /// </summary>
        /// <param name="targetHealthNumber">主機板健康狀態碼</param>
        /// <param name="targetTemperatureInputCount">溫度輸入點組數量</param>
        /// <param name="targetTemperatureInputIndex">溫度輸入點序號</param>
        /// <param name="pNewTemperatureInputPosition">新溫度輸入點位置</param>
        public override void ToPosition(ulong targetHealthNumber,
                                        int targetTemperatureInputCount,
                                        int targetTemperatureInputIndex,
                                        out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            int positionCount = 0;

            // System_1 is the answer for a zero count, for an index that is not a defined enum
            // value, and for any case that no branch below changes.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            if (targetTemperatureInputCount == 0)
            {
                return;
            }
            if (Enum.IsDefined(typeof(TemperatureInputPositions), Convert.ToInt32(targetTemperatureInputIndex)) == false)
            {
                return;
            }

            // Health numbers above 0xFFFF use this class's device-type table. Values from 1
            // through 0xFFFF use the inherited rule only when the index is below the number of
            // enum names, and 0 uses it with no such bound. For example, 0x10000 takes the first
            // branch and 0xFFFF the second.
            if (targetHealthNumber > 0xFFFFUL)
            {
                RetrievePosition4UInt64(targetTemperatureInputCount,
                                        targetTemperatureInputIndex,
                                        out pNewTemperatureInputPosition);
            }
            else if (targetHealthNumber > 0)
            {
                positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;
                if (targetTemperatureInputIndex < positionCount)
                {
                    RetrievePosition4UInt32(targetTemperatureInputCount,
                                            targetTemperatureInputIndex,
                                            out pNewTemperatureInputPosition);
                    return;
                }
            }
            else 
            { 
                RetrievePosition4UInt32(targetTemperatureInputCount,
                                        targetTemperatureInputIndex,
                                        out pNewTemperatureInputPosition);      
            }
        }

        /// <summary>
        /// 將溫度輸入點數量及溫度輸入點位置轉碼為溫度輸入點序號
        /// </summary>
        /// <param name="targetHealthNumber">主機板健康狀態碼</param>
        /// <param name="targetTemperatureInputCount">溫度輸入點組數量</param>
        /// <param name="targetTemperatureInputPosition">溫度輸入點位置</param>
        /// <param name="pNewTemperatureInputIndex">新溫度輸入點序號</param>
        public override void ToTemperatureInputIndex(ulong targetHealthNumber,
                                                     int targetTemperatureInputCount,
                                                     TemperatureInputPositions targetTemperatureInputPosition,
                                                     out int pNewTemperatureInputIndex)
        {
            // A health number of 0xFFFF or less leaves 0 as the index, just as a zero count does.
            pNewTemperatureInputIndex = 0;
            if (targetTemperatureInputCount == 0)
            {
                return;
            }

            if (targetHealthNumber > 0xFFFFUL)
            {
                RetrieveTemperatureInputIndex4UInt64(targetTemperatureInputCount,
                                                     targetTemperatureInputPosition,
                                                     out pNewTemperatureInputIndex);
            }
        }
        
        /// <summary>
        /// 將溫度輸入點位數量及溫度輸入點序號解析轉換為溫度輸入點位置
        /// </summary>
        /// <param name="targetTemperatureInputCount">溫度輸入點位數量</param>
        /// <param name="targetTemperatureInputIndex">溫度輸入點序號</param>
        /// <param name="pNewTemperatureInputPosition">溫度輸入點位置</param>
        private void RetrievePosition4UInt64(int targetTemperatureInputCount,
                                             int targetTemperatureInputIndex,
                                             out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            ProductDeviceTypes deviceType = ProductDeviceTypes.Unknown;

            // Any device type other than Motherboard or GraphicsCard keeps System_1.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;

            // Only the index decides the device type; the count matters just for the motherboard
            // table.
            deviceType = SmartFanMultiCurveConfigConverter.ToProductDeviceType(targetTemperatureInputIndex);
            switch (deviceType)
            {
                case ProductDeviceTypes.Motherboard:
                    RetrievePosition4UInt64OnMotherboard(targetTemperatureInputCount,
                                                         targetTemperatureInputIndex,
                                                         out pNewTemperatureInputPosition);
                    break;

                case ProductDeviceTypes.GraphicsCard:
                    pNewTemperatureInputPosition = TemperatureInputPositions.GraphicsCard;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 將溫度輸入點位數量及溫度輸入點序號解析轉換為溫度輸入點位置
        /// </summary>
        /// <param name="targetTemperatureInputCount">溫度輸入點位數量</param>
        /// <param name="targetTemperatureInputIndex">溫度輸入點序號</param>
        /// <param name="pNewTemperatureInputPosition">溫度輸入點位置</param>
        private void RetrievePosition4UInt64OnMotherboard(int targetTemperatureInputCount,
                                                          int targetTemperatureInputIndex,
                                                          out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            int positionCount = 0;

            // Counts 9, 8, 6 and 4 have fixed rules. Any other count casts the index when it is
            // below the number of enum names, and leaves System_1 otherwise.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;

            switch (targetTemperatureInputCount)
            {
                // With nine inputs, each index keeps its own value as the enum value; the
                // IsDefined test in ToPosition is the only bound on this cast.
                case 9:
                    pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                    break;

                // With eight inputs, indexes 0 through 6 cast directly, and 7 or higher becomes
                // System_2. For example, index 7 gives System_2, and the reverse table returns 7
                // for it.
                case 8:
                    if (targetTemperatureInputIndex < 7)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                        break;
                    }
                    pNewTemperatureInputPosition = TemperatureInputPositions.System_2;
                    break;

                // With six inputs, indexes 0 through 4 cast directly, and 5 or higher becomes
                // System_2, which the reverse table maps back to 5.
                case 6:
                    if (targetTemperatureInputIndex < 5)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                        break;
                    }
                    pNewTemperatureInputPosition = TemperatureInputPositions.System_2;
                    break;

                // With four inputs, indexes 0 through 2 cast directly, and 3 or higher becomes
                // VRM, which the reverse table maps back to 3.
                case 4:
                    if (targetTemperatureInputIndex < 3)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                        break;
                    }
                    pNewTemperatureInputPosition = TemperatureInputPositions.VRM;
                    break;

                default:
                    if (targetTemperatureInputIndex < positionCount)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                    }
                    break;
            }
        }

        /// <summary>
        /// 將溫度輸入點位數量及溫度輸入點位置轉碼溫度輸入點序號
        /// </summary>
        /// <param name="targetTemperatureInputCount">溫度輸入點位數量</param>
        /// <param name="targetTemperatureInputPosition">溫度輸入點位置</param>
        /// <param name="pNewTemperatureInputIndex">溫度輸入點序號</param>
        private void RetrieveTemperatureInputIndex4UInt64(int targetTemperatureInputCount,
                                                          TemperatureInputPositions targetTemperatureInputPosition,
                                                          out int pNewTemperatureInputIndex)
        {
            // Each count undoes the special case of RetrievePosition4UInt64OnMotherboard. A
            // position without a special case returns its own enum value, so an index that was
            // cast directly comes back as the same number.
            pNewTemperatureInputIndex = 0;
            int positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;

            switch (targetTemperatureInputCount)
            {
                // For six inputs, only System_1, PCH, Processor, PCIEX16_1, VRM and System_2 are
                // accepted; any other position gives 0.
                case 6:
                    switch (targetTemperatureInputPosition)
                    {
                        case TemperatureInputPositions.System_1:
                            pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                            break;

                        case TemperatureInputPositions.System_2:
                            pNewTemperatureInputIndex = 5;
                            break;

                        case TemperatureInputPositions.PCH:
                        case TemperatureInputPositions.Processor:
                        case TemperatureInputPositions.PCIEX16_1:
                        case TemperatureInputPositions.VRM:
                            pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                            break;

                        default:
                            break;
                    }
                    break;

                // For four inputs, only VRM, Processor, PCH and System_1 are accepted; any other
                // position gives 0.
                case 4:
                    switch (targetTemperatureInputPosition)
                    {
                        case TemperatureInputPositions.VRM:
                            pNewTemperatureInputIndex = 3;
                            break;

                        case TemperatureInputPositions.Processor:
                        case TemperatureInputPositions.PCH:
                        case TemperatureInputPositions.System_1:
                            pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                            break;

                        default:
                            break;
                    }
                    break;

                case 9:
                    pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                    break;

                // With 8 sensors, System_2 gives index 7, the slot that ToPosition turns into
                // System_2.
                case 8:
                    if (targetTemperatureInputPosition == TemperatureInputPositions.System_2)
                    {
                        pNewTemperatureInputIndex = 7;
                        break;
                    }
                    pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                    break;

                // Any count without its own case, such as 5 or 7, returns the position's own
                // value, matching the forward fallback that casts the index.
                default:
                    pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                    break;
            }
        }

    }
}
