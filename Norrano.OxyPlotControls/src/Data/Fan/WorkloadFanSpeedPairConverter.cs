/*
 * Turns a list of workload and fan speed pairs into chart points, with Workload as X and FanSpeed
 * as Y, in the same order.
 */
using System.Collections.Generic;

using OxyPlot;

namespace Norrano.OxyPlotControls.Data.Fan
{
    public static class WorkloadFanSpeedPairConverter
    {
        #region Methods
        public static void To(List<WorkloadFanSpeedPair> sourceData, ref List<DataPoint> destinationData)
        {
            double workloadValue = 0;
            double fanSpeedValue = 0;

            // A null destination is left alone. Otherwise it is emptied first, so an empty source
            // leaves it empty rather than keeping old points.
            if (destinationData == null) return;
            if (destinationData.Count > 0)
            {
                destinationData.Clear();
            }

            if (sourceData.Count == 0) return;

            foreach (var eachValue in sourceData)
            {
                workloadValue = eachValue.Workload;
                fanSpeedValue = eachValue.FanSpeed;

                destinationData.Add(new DataPoint(workloadValue, fanSpeedValue));
            }
        }
        #endregion
    }
}
