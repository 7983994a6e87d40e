/*
 * Converts in both directions between a sensor's index within a set of temperature inputs and a
 * named TemperatureInputPositions value for AMD boards. ToPosition first checks the count and
 * index, then uses the health number to pick a path. Values above 0xFFFF go through
 * RetrievePosition4UInt64, which asks SmartFanMultiCurveConfigConverter whether the index belongs
 * to a motherboard or a graphics card. For a motherboard, it picks one of three count-keyed tables
 * by matching the health number against two fixed lists. Smaller values go to the inherited
 * RetrievePosition4UInt32. ToTemperatureInputIndex reverses only the default motherboard table,
 * and only for health numbers above 0xFFFF.
 */
using System;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common;

namespace ThermalConsole.Utilities.Temperature.Amd
{
    /// <summary>
    /// AMD 壓線母板溫度輸入點位置規則。
    /// </summary>
    internal class AmdTemperatureInputPositionRule : TemperatureInputPositionBase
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

            // System_1 is what the caller gets whenever a guard below returns early: a count of 0,
            // or an index that is not a defined TemperatureInputPositions value.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            if (targetTemperatureInputCount == 0)
            {
                return;
            }
            // The raw index is tested as an enum value before any table runs. An index is
            // therefore rejected even when a table would remap it to another position, so each
            // remapped index must also be a defined enum value to reach its table.
            if (Enum.IsDefined(typeof(TemperatureInputPositions), Convert.ToInt32(targetTemperatureInputIndex)) == false)
            {
                return;
            }

            // Health numbers fall into three ranges. Values above 0xFFFF use the device-type and
            // group tables in this class. Values from 1 through 0xFFFF use the inherited rule
            // under an extra bound check. A value of 0 uses the inherited rule with no extra
            // check. For example, 0x4008090A takes the first branch and 0x1234 the second.
            if (targetHealthNumber > 0xFFFFUL)
            {
                RetrievePosition4UInt64(targetHealthNumber,
                                        targetTemperatureInputCount,
                                        targetTemperatureInputIndex,
                                        out pNewTemperatureInputPosition);
            }
            else if (targetHealthNumber > 0)
            {
                // The bound is the number of enum names, not the largest enum value. If the index
                // is not below it, no branch runs and the method ends with System_1 still set.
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
                // A health number of 0 skips the name-count bound that the middle branch applies.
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
            // The result stays 0 for a count of 0 and for any health number of 0xFFFF or less,
            // because this method handles only the upper range.
            pNewTemperatureInputIndex = 0;
            if (targetTemperatureInputCount == 0)
            {
                return;
            }

            if (targetHealthNumber > 0xFFFFUL)
            {
                // The health number is not passed on, so the reverse lookup follows the default
                // motherboard table even for boards whose forward lookup used a group table. For
                // example, with count 9 a 4XXXXXXX-list board turns index 1 into EC_1, but EC_1
                // comes back here as its own enum value.
                RetrieveTemperatureInputIndex4UInt64(targetTemperatureInputCount,
                                                     targetTemperatureInputPosition,
                                                     out pNewTemperatureInputIndex);
            }
        }

        /// <summary>
        /// 將溫度輸入點位數量及溫度輸入點序號解析轉換為溫度輸入點位置
        /// </summary>
        /// <param name="targetHealthNumber">主機板健康狀態碼</param>
        /// <param name="targetTemperatureInputCount">溫度輸入點位數量</param>
        /// <param name="targetTemperatureInputIndex">溫度輸入點序號</param>
        /// <param name="pNewTemperatureInputPosition">溫度輸入點位置</param>
        private void RetrievePosition4UInt64(ulong targetHealthNumber,
                                             int targetTemperatureInputCount,
                                             int targetTemperatureInputIndex,
                                             out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            ProductDeviceTypes deviceType = ProductDeviceTypes.Unknown;

            // System_1 stays the result when the converter reports any device type other than
            // Motherboard or GraphicsCard.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;

            // The device type comes from the index alone; the count and health number play no part
            // in it.
            deviceType = SmartFanMultiCurveConfigConverter.ToProductDeviceType(targetTemperatureInputIndex);
            switch (deviceType)
            {
                case ProductDeviceTypes.Motherboard:
                    // Only an exact match to a listed health number selects a group table; any
                    // other value above 0xFFFF falls to the default table. The first list, whose
                    // values begin with 4, 8 or 9 in hex, selects the 4XXXXXXX table. The second
                    // list, beginning with 6 or 7, selects the 6XXXXXXX table. A new value belongs
                    // in one list only, since C# rejects a duplicate case label.
                    switch (targetHealthNumber)
                    {
                        case 0x40030407UL:
                        case 0x40050607UL:
                        case 0x4008090AUL:
                        case 0x4008090BUL:
                        case 0x4108090BUL:
                        case 0x4208090BUL:
                        case 0x4308090BUL:
                        case 0x80030407UL:
                        case 0x80060607UL:
                        case 0x8008090AUL:
                        case 0x800A090AUL:
                        case 0x8108090AUL:
                        case 0x90030506UL:
                        case 0x90030606UL:
                        case 0x90040606UL:
                        case 0x90060606UL:
                        case 0x90080909UL:
                        case 0x90090909UL:
                        case 0x900A0909UL:
                        case 0x91040606UL:
                        case 0x910A0909UL:
                        case 0x92040606UL:
                        case 0x9A0A0908UL:
                            RetrievePosition4UInt64OnMotherboard4MGID_4XXXXXXX(targetTemperatureInputCount,
                                                                               targetTemperatureInputIndex,
                                                                               out pNewTemperatureInputPosition);
                            break;
                        case 0x60030507UL:
                        case 0x60050607UL:
                        case 0x6008090BUL:
                        case 0x61020507UL:
                        case 0x61030507UL:
                        case 0x61050607UL:
                        case 0x6108090BUL:
                        case 0x70020507UL:
                        case 0x70030507UL:
                        case 0x70050607UL:
                        case 0x71020507UL:
                        case 0x71030507UL:
                        case 0x71050607UL:
                            RetrievePosition4UInt64OnMotherboard4MGID_6XXXXXXX(targetTemperatureInputCount,
                                                                               targetTemperatureInputIndex,
                                                                               out pNewTemperatureInputPosition);
                            break;
                        default:
                            RetrievePosition4UInt64OnMotherboard(targetTemperatureInputCount,
                                                                 targetTemperatureInputIndex,
                                                                 out pNewTemperatureInputPosition);
                            break;
                    }
                    break;

                case ProductDeviceTypes.GraphicsCard:
                    // A graphics-card index ignores both the count and the health number.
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

            // This is the default motherboard table. Counts 9, 6 and 5 have fixed rules. Any other
            // count casts the index straight to a position when it is below the number of enum
            // names, and leaves System_1 otherwise.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;

            switch (targetTemperatureInputCount)
            {
                // With nine inputs, every index keeps its own value as the enum value. There is no
                // bound check here; the IsDefined test in ToPosition is what keeps this cast
                // valid.
                case 9:
                    pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                    break;

                // With six inputs, indexes 0 through 4 cast directly, and index 5 or anything
                // higher becomes VSOC. ToTemperatureInputIndex maps VSOC back to 5 for this count,
                // so index 5 round-trips.
                case 6:
                    if (targetTemperatureInputIndex < 5)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                        break;
                    }
                    pNewTemperatureInputPosition = TemperatureInputPositions.VSOC;
                    break;

                // With five inputs, indexes 0 through 2 cast directly, 3 becomes VRM and 4 becomes
                // VSOC. An index of 5 or more matches none of these tests and leaves System_1. The
                // reverse table returns 3 for VRM and 4 for VSOC.
                case 5:
                    if (targetTemperatureInputIndex < 3)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                        break;
                    }

                    if (targetTemperatureInputIndex == 3)
                    {
                        pNewTemperatureInputPosition = TemperatureInputPositions.VRM;
                    }
                    else if (targetTemperatureInputIndex == 4)
                    {
                        pNewTemperatureInputPosition = TemperatureInputPositions.VSOC;
                    }
                    break;

                default:
                    // positionCount bounds only this fallback; the fixed counts above rely on the
                    // check in ToPosition.
                    if (targetTemperatureInputIndex < positionCount)
                    {
                        pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                    }
                    break;
            }
        }

        /// <summary>
        /// This table serves health numbers in the first list of RetrievePosition4UInt64. Each
        /// fixed count remaps a few indexes and casts the rest. Unlike the default table, it has a
        /// case for four inputs, and no case here names VSOC.
        /// </summary>
        private void RetrievePosition4UInt64OnMotherboard4MGID_4XXXXXXX(int targetTemperatureInputCount,
                                                                        int targetTemperatureInputIndex,
                                                                        out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            int positionCount = 0;

            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;

            switch (targetTemperatureInputCount)
            {
                // With nine inputs, index 1 becomes EC_1 and index 5 becomes PCH. Every other
                // index, including 0, keeps its own value.
                case 9:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.EC_1;
                            break;

                        case 5:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
                    break;

                // With six inputs, index 1 becomes System_2 and index 5 becomes PCH; all other
                // indexes cast directly. The default table would give VSOC for index 5 at this
                // count.
                case 6:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.System_2;
                            break;

                        case 5:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
                    break;

                // With 5 sensors, index 1 becomes Processor, 2 becomes PCIEX16_1, 3 becomes VRM
                // and 4 becomes PCH.
                case 5:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.Processor;
                            break;

                        case 2:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCIEX16_1;
                            break;

                        case 3:
                            pNewTemperatureInputPosition = TemperatureInputPositions.VRM;
                            break;

                        case 4:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        // Index 0 and any index above 4 keep their own value. In the default
                        // table, an index above 4 at this count yields System_1 instead.
                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
                  break;

                // With four inputs, 1 becomes Processor, 2 becomes VRM and 3 becomes PCH; index 0
                // and anything above 3 cast directly. For example, index 3 gives PCH here, while
                // the default table's fallback would cast 3 unchanged.
                case 4:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.Processor;
                            break;

                        case 2:
                            pNewTemperatureInputPosition = TemperatureInputPositions.VRM;
                            break;

                        case 3:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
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
        /// This table serves the second health-number list. Its counts 9, 6 and 4 give the same
        /// results as the 4XXXXXXX table, so the two tables differ only at five inputs.
        /// </summary>
        private void RetrievePosition4UInt64OnMotherboard4MGID_6XXXXXXX(int targetTemperatureInputCount,
                                                                        int targetTemperatureInputIndex,
                                                                        out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            int positionCount = 0;

            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;

            switch (targetTemperatureInputCount)
            {
                case 9:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.EC_1;
                            break;

                        case 5:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
                    break;

                case 6:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.System_2;
                            break;

                        case 5:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
                    break;

                // Unlike the 4XXXXXXX table, here index 1 becomes VSOC and index 2 stays Processor.
                case 5:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.VSOC;
                            break;

                        // Indexes 3 and 4 give VRM and PCH, the same as the 4XXXXXXX table, so at
                        // this count the two tables differ only for indexes 1 and 2.
                        case 3:
                            pNewTemperatureInputPosition = TemperatureInputPositions.VRM;
                            break;

                        case 4:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
                    break;

                case 4:
                    switch (targetTemperatureInputIndex)
                    {
                        case 1:
                            pNewTemperatureInputPosition = TemperatureInputPositions.Processor;
                            break;

                        case 2:
                            pNewTemperatureInputPosition = TemperatureInputPositions.VRM;
                            break;

                        case 3:
                            pNewTemperatureInputPosition = TemperatureInputPositions.PCH;
                            break;

                        default:
                            pNewTemperatureInputPosition = (TemperatureInputPositions)targetTemperatureInputIndex;
                            break;
                    }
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
            // This inverts the default motherboard table only. Count 9 and any count other than 6
            // or 5 return the position's own enum value unchanged. An index that was cast directly
            // on the way in therefore comes back as the same number.
            pNewTemperatureInputIndex = 0;
            int positionCount = Enum.GetNames(typeof(TemperatureInputPositions)).Length;

            switch (targetTemperatureInputCount)
            {
                case 9:
                    pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                    break;

                // With six inputs, VSOC maps to 5, undoing the forward rule that turns index 5
                // into VSOC. System_1, PCH, Processor, PCIEX16_1 and VRM return their own values.
                // Any other position, such as EC_1, returns 0.
                case 6:
                    switch (targetTemperatureInputPosition)
                    {
                        case TemperatureInputPositions.System_1:
                            pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                            break;

                        case TemperatureInputPositions.VSOC:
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

                // With five inputs, VRM gives 3 and VSOC gives 4, the inverse of the forward rule
                // for that count. Processor, PCH and System_1 return their own values, and every
                // other position returns 0, the same value used for a zero count.
                case 5:
                    switch (targetTemperatureInputPosition)
                    {
                        case TemperatureInputPositions.VRM:
                            pNewTemperatureInputIndex = 3;
                            break;

                        case TemperatureInputPositions.VSOC:
                            pNewTemperatureInputIndex = 4;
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

                default:
                    pNewTemperatureInputIndex = Convert.ToInt32(targetTemperatureInputPosition);
                    break;
            }
        }

    }
}
