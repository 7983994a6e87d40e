// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator): tells from a header's
// calibration sweep whether it carries a coolant flow meter rather than a fan. A flow meter's reading follows the pump,
// not the duty of its own header: it stays up at the lowest duty (a quarter or more of the reading at full duty) and
// stays low (a pulse rate under 1000).
using System.Collections.Generic;
using System.Linq;

using Norrano.SIV.Profile.CoolingDevice.Fan;

namespace Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator
{
    public class FlowIndicatorAnalysis
    {
        private const float VAL_MAXIMUM_FLOW_READING = 1000;

        public bool IsExist(List<FanSpeedData> fanSpeedDatas)
        {
            if (fanSpeedDatas == null || fanSpeedDatas.Count < 2)
            {
                return false;
            }
            FanSpeedData fullDuty = fanSpeedDatas.OrderBy(data => data.PwmPercetage).Last();
            FanSpeedData lowestDuty = fanSpeedDatas.OrderBy(data => data.PwmPercetage).First();
            return fullDuty.RPM > 0 && fanSpeedDatas.Max(data => data.RPM) < VAL_MAXIMUM_FLOW_READING && lowestDuty.RPM >= fullDuty.RPM / 4;
        }
    }
}
