/*
 * Picks a vendor-specific rule for converting between indexes and positions once, then forwards
 * both conversions to it. The parameterless constructor asks ProcessorInterpretor for the CPU
 * vendor, while the other constructor takes the vendor from the caller. Intel gets
 * IntelTemperatureInputPositionRule, and every other vendor gets AmdTemperatureInputPositionRule.
 * Each public method sets a default result, then passes its arguments through unchanged.
 */
using Norrano.Processor;
using ThermalConsole.Utilities.Temperature.Amd;
using ThermalConsole.Utilities.Temperature.Intel;

namespace ThermalConsole.Utilities.Temperature
{
    /// <summary>
    /// 壓線母板溫度輸入點位置管理者
    /// </summary>
    internal class TemperatureInputPositionManagement
    {
        /// <summary>
        /// Both constructors set this field and nothing shown assigns it again, so the vendor
        /// choice stays fixed for the object's lifetime.
        /// </summary>
        private TemperatureInputPositionBase m_temperatureInputPositionParser;

        /// <summary>
        /// 壓線母板溫度輸入點位置管理者
        /// </summary>
        public TemperatureInputPositionManagement()
        {
            ProcessorVendors cpuVendor = ProcessorVendors.Intel;
            uint cpuFamily = 0;

            // Intel is only the starting value of cpuVendor; this out call overwrites it. Any
            // vendor other than Intel, not only AMD, falls through to the AMD rule.
            ProcessorInterpretor.GetProcessorManufacturerByPreparation(out cpuVendor,
                                                                       out cpuFamily);
            if (cpuVendor == ProcessorVendors.Intel)
            {
                m_temperatureInputPositionParser = new IntelTemperatureInputPositionRule();
                return;
            }

            m_temperatureInputPositionParser = new AmdTemperatureInputPositionRule();
        }

        /// <summary>
        /// 壓線母板溫度輸入點位置管理者
        /// </summary>
        /// <param name="cpuVendor">CPU 製造商識別碼</param>
        public TemperatureInputPositionManagement(ProcessorVendors cpuVendor)
        {
            // Makes the same choice as the parameterless constructor without querying the
            // processor, which lets a caller pick the rule directly.
            if (cpuVendor == ProcessorVendors.Intel)
            {
                m_temperatureInputPositionParser = new IntelTemperatureInputPositionRule();
                return;
            }

            m_temperatureInputPositionParser = new AmdTemperatureInputPositionRule();
        }

        /// <summary>
        /// 將溫度輸入點數量及溫度輸入點序號轉換為位置結構
        /// </summary>
        /// <param name="targetHealthNumber">主機板健康狀態碼</param>
        /// <param name="targetTemperatureInputCount">溫度輸入點組數量</param>
        /// <param name="targetTemperatureInputIndex">溫度輸入點序號</param>
        /// <param name="pNewTemperatureInputPosition">新溫度輸入點位置</param>
        public void ToPosition(ulong targetHealthNumber,
                               int targetTemperatureInputCount,
                               int targetTemperatureInputIndex,
                               out TemperatureInputPositions pNewTemperatureInputPosition)
        {
            // System_1 is returned when no rule is set; otherwise the rule's own out value
            // replaces it.
            pNewTemperatureInputPosition = TemperatureInputPositions.System_1;
            if (m_temperatureInputPositionParser == null)
            {
                return;
            }

            m_temperatureInputPositionParser.ToPosition(targetHealthNumber,
                                                        targetTemperatureInputCount,
                                                        targetTemperatureInputIndex,
                                                        out pNewTemperatureInputPosition);
        }

        /// <summary>
        /// 將溫度輸入點數量及溫度輸入點位置轉碼為溫度輸入點序號
        /// </summary>
        /// <param name="targetHealthNumber">主機板健康狀態碼</param>
        /// <param name="targetTemperatureInputCount">溫度輸入點組數量</param>
        /// <param name="targetTemperatureInputPosition">溫度輸入點位置</param>
        /// <param name="pNewTemperatureInputIndex">新溫度輸入點序號</param>
        public void ToTemperatureInputIndex(ulong targetHealthNumber,
                                            int targetTemperatureInputCount,
                                            TemperatureInputPositions targetTemperatureInputPosition,
                                            out int pNewTemperatureInputIndex)
        {
            // A zero count returns 0 here before delegating; both rules give the same result for
            // that input.
            pNewTemperatureInputIndex = 0;
            if (targetTemperatureInputCount == 0)
            {
                return;
            }

            m_temperatureInputPositionParser.ToTemperatureInputIndex(targetHealthNumber,
                                                                     targetTemperatureInputCount,
                                                                     targetTemperatureInputPosition,
                                                                     out pNewTemperatureInputIndex);
        }

    }
}
