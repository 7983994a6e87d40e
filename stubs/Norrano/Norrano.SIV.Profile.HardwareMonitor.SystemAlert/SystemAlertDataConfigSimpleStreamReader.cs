// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.SystemAlert): SystemAlertDataConfigSimpleStream's
// reading of the scan interval with every stored alert setting in one list (frequency, voltage, fan, temperature,
// power, sound), as the hardware-monitor window reads them.
using System.Collections.Generic;
using System.Linq;

namespace Norrano.SIV.Profile.HardwareMonitor.SystemAlert
{
    public static class SystemAlertDataConfigSimpleStreamReader
    {
        public static void Read(this SystemAlertDataConfigSimpleStream stream, ref int pScanTimeSeconds, ref List<SystemAlertDataConfig> pAllConfigs)
        {
            int errorCode = 0;
            List<SystemAlertDataConfig> frequencies = null, voltages = null, fans = null, temperatures = null, powers = null, sounds = null;

            stream.Read(ref pScanTimeSeconds);
            stream.Read(ref errorCode, ref frequencies, ref voltages, ref fans, ref temperatures, ref powers, ref sounds);
            pAllConfigs = frequencies.Concat(voltages).Concat(fans).Concat(temperatures).Concat(powers).Concat(sounds).ToList();
        }
    }
}
