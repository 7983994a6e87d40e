/*
 * Copies fan speed points, each a PWM percentage with its RPM, from a profile collection into a
 * plot data list in source order.
 */
using Norrano.OxyPlotControls.Data.Fan;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using System.Collections.Generic;

namespace ThermalConsole.Features
{
    class SmartFanPlotModelDataConverter
    {
        /// <summary>
        /// Clears the destination before copying, so a null or empty source leaves it empty; a null
        /// destination makes the call do nothing.
        /// </summary>
        public static void To(FanSpeedDataCollection sourceDatas, ref List<FanSpeedDataPoint> destinationDatas)
        {
            if (destinationDatas == null)
                return;

            if (destinationDatas.Count > 0)
                destinationDatas.Clear();

            if (sourceDatas == null)
                return;

            if (sourceDatas.Count == 0)
                return;

            foreach (FanSpeedData sourceData in sourceDatas)
            {
                FanSpeedDataPoint destinationData = new FanSpeedDataPoint()
                {
                     PwmPercetage = sourceData.PwmPercetage,
                     RPM = sourceData.RPM
                };

                destinationDatas.Add(destinationData);
            }
        }
    }
}
