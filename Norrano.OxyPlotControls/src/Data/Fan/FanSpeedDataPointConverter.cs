/*
 * Turns a list of fan speed points into chart points, with the PWM percentage as X and RPM as Y,
 * in source order, widening each float to double.
 */
using System.Collections.Generic;

using OxyPlot;

namespace Norrano.OxyPlotControls.Data.Fan
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/bb311038(v=vs.110).aspx
    /// </summary>
    public static class FanSpeedDataPointConverter
    {
        #region Methods
        public static void To(List<FanSpeedDataPoint> sourceDatas, ref List<DataPoint> destinationDatas)
        {
            double pwmPercentage = 0;
            double rpmData = 0;

            // The destination is cleared before the source is checked, so a null or empty source
            // leaves an empty list; a null destination returns without touching anything.
            if (destinationDatas == null) return;
            if (destinationDatas.Count > 0)
            {
                destinationDatas.Clear();
            }

            if (sourceDatas == null) return;

            if (sourceDatas.Count == 0) return;

            foreach (var eachValue in sourceDatas)
            {
                pwmPercentage = eachValue.PwmPercetage;
                rpmData = eachValue.RPM;

                destinationDatas.Add(new DataPoint(pwmPercentage, rpmData));
            }
        }
        #endregion
    }
}
