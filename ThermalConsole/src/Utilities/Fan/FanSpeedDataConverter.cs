/*
 * Translates fan measurements between FanSpeedData and ControlFanSpeedData collections, and
 * derives the lowest PWM duty at which a fan still behaves reasonably, called the minimum
 * workload. Conversions empty the destination first and copy PWM and RPM entry by entry. When a
 * fan is present, each copied entry is marked by comparing its PWM with the minimum workload. The
 * minimum workload comes from reading the RPM at 100 percent PWM to choose an RPM step tolerance,
 * then walking backward from the entry that Min returns until the RPM jumps by more than that
 * tolerance. The AdjustData overloads round an RPM down to whole hundreds and clamp it into a
 * range.
 */
using System;
using System.Linq;
using Norrano.SIV.Profile.CoolingDevice.Fan;

namespace ThermalConsole.Utilities.Fan
{
    /// <summary>
    /// Fan speed data from source to destination
    /// </summary>
    internal class FanSpeedDataConverter
    {
        #region properties

        /// <summary>
        /// Duty percentage returned as the minimum workload whenever none can be derived: an empty
        /// collection, no entry found for 100 percent PWM, no entry with RPM above zero, or an
        /// exception during the backward walk.
        /// </summary>
        private const int VAL_DUTYPOWER_DEFAULT_START2 = 30;

        #endregion

        #region

        /// <summary>
        /// To control fan speed data, without hardware information
        /// </summary>
        public void ToControlFanSpeedData(FanSpeedDataCollection sourceDatas, ref ControlFanSpeedDataCollection destinationDatas)
        {
            // Delegates to the four-argument overload and discards its fan-present flag and
            // minimum workload, so the caller gets only the copied entries and their
            // ReasonableValue marks.
            Boolean bCoolingFanExist = false;
            Int32 iMinimumWorkload = 0;
            this.ToControlFanSpeedData(sourceDatas, ref destinationDatas, out bCoolingFanExist, out iMinimumWorkload);
        }

        /// <summary>
        /// To control fan speed data, without hardware information
        /// </summary>
        public void ToControlFanSpeedData(FanSpeedDataCollection sourceDatas, ref ControlFanSpeedDataCollection destinationDatas, out Boolean pbCoolingFanExist, out Int32 pMinimumWorkload)
        {
            Int32 iMinimumDutyPowerPercentageValue = 0;
            Boolean bAllZero = false;
            pbCoolingFanExist = false;
            pMinimumWorkload = 0;
            // A null destination is left as is and nothing is computed. Otherwise the destination
            // is emptied first, so a null or empty source produces an empty destination with the
            // outputs left at false and zero.
            if (destinationDatas == null)
            {
                return;
            }
            if (destinationDatas.Count > 0)
            {
                destinationDatas.Clear();
            }
            if (sourceDatas == null || sourceDatas.Count == 0)
            {
                return;
            }
            // When no entry reports an RPM above zero, the fan is treated as absent: the minimum
            // is not computed, the fan-present flag is false, and every copied entry keeps
            // ReasonableValue at its default.
            bAllZero = CheckAllZero4FanSpeed(ref sourceDatas);
            if (!bAllZero)
            {
                iMinimumDutyPowerPercentageValue = RetrieveMin4DutyPowerPercetage(sourceDatas);
            }
            try
            {
                pbCoolingFanExist = !bAllZero;
                pMinimumWorkload = iMinimumDutyPowerPercentageValue;
                foreach (FanSpeedData item in sourceDatas)
                {
                    ControlFanSpeedData controlFanSpeedData = new ControlFanSpeedData()
                    { PwmPercetage = item.PwmPercetage, RPM = item.RPM };
                    if (!bAllZero)
                    {
                        // With a minimum of 40, entries at 30 percent are marked false and entries
                        // at 40 and 50 percent are marked true.
                        controlFanSpeedData.ReasonableValue = item.PwmPercetage >= iMinimumDutyPowerPercentageValue;
                    }
                    destinationDatas.Add(controlFanSpeedData);
                }
            }
            catch
            {
                // Only the outputs are reset here; any entries already added stay in the
                // destination.
                pbCoolingFanExist = false;
                pMinimumWorkload = 0;
            }
        }

        /// <summary>
        /// To fan speed data
        /// </summary>
        public void ToFanSpeedData(ControlFanSpeedDataCollection sourceDatas, ref FanSpeedDataCollection destinationDatas)
        {
            // Copies only PWM and RPM back, so ReasonableValue is not carried over. A null
            // destination is ignored and existing entries are cleared first. An exception while
            // copying is swallowed and leaves a partly filled destination.
            if (destinationDatas == null)
            {
                return;
            }
            if (destinationDatas.Count > 0)
            {
                destinationDatas.Clear();
            }
            if (sourceDatas == null || sourceDatas.Count == 0)
            {
                return;
            }
            try
            {
                foreach (ControlFanSpeedData item in sourceDatas)
                {
                    FanSpeedData destination = new FanSpeedData()
                    { PwmPercetage = item.PwmPercetage, RPM = item.RPM };
                    destinationDatas.Add(destination);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the same fan-present check and minimum-workload derivation as the four-argument
        /// ToControlFanSpeedData, without building a list. The collection is dereferenced before
        /// any null check, so it must not be null.
        /// </summary>
        public void GetMinimumWorkload(FanSpeedDataCollection sourceDatas, out Boolean pbCoolingFanExist, out Int32 pMinimumWorkload)
        {
            Int32 iMinimumDutyPowerPercentageValue = 0;
            Boolean bAllZero = false;
            pbCoolingFanExist = false;
            pMinimumWorkload = 0;
            if (sourceDatas.Count == 0)
            {
                return;
            }
            bAllZero = CheckAllZero4FanSpeed(ref sourceDatas);
            if (!bAllZero)
            {
                iMinimumDutyPowerPercentageValue = RetrieveMin4DutyPowerPercetage(sourceDatas);
            }
            pbCoolingFanExist = !bAllZero;
            pMinimumWorkload = iMinimumDutyPowerPercentageValue;
        }

        /// <summary>
        /// Takes the range from FanSpeedDataParser.GetRange and passes it to the other overload for
        /// rounding and clamping. An empty collection leaves the target unchanged.
        /// </summary>
        public void AdjustData(FanSpeedDataCollection sourceDatas, ref ControlFanSpeedData targetFanSpeedData)
        {
            Int32 minimumRpmValue = 0;
            Int32 maximumRpmValue = 0;

            if (sourceDatas.Count == 0)
            {
                return;
            }
            FanSpeedDataParser.GetRange(sourceDatas, out minimumRpmValue, out maximumRpmValue);
            this.AdjustData(minimumRpmValue, maximumRpmValue, ref targetFanSpeedData);
        }

        /// <summary>
        /// If the minimum is not below the maximum, the target is left untouched. Otherwise a
        /// positive RPM is floored to a multiple of 100, and anything else becomes 0, before both
        /// bounds are applied. For example, with a range of 800 to 2000, 1234 becomes 1200, 3456
        /// becomes 3400 and then 2000, and 0 stays 0 and is then raised to 800.
        /// </summary>
        public void AdjustData(int minimumFanSpeed, int maximumFanSpeed, ref ControlFanSpeedData targetFanSpeedData)
        {
            float adjustRpmValue = 0;
            if (minimumFanSpeed == maximumFanSpeed)
            {
                return;
            }
            if (minimumFanSpeed > maximumFanSpeed)
            {
                return;
            }
            if (targetFanSpeedData.RPM > 0)
            {
                adjustRpmValue = (float)Math.Floor(targetFanSpeedData.RPM / (float)100);
                adjustRpmValue = adjustRpmValue * (float)100;
            }
            adjustRpmValue = adjustRpmValue < Convert.ToSingle(minimumFanSpeed) ? Convert.ToSingle(minimumFanSpeed) : adjustRpmValue;
            adjustRpmValue = adjustRpmValue > Convert.ToSingle(maximumFanSpeed) ? Convert.ToSingle(maximumFanSpeed) : adjustRpmValue;
            targetFanSpeedData.RPM = adjustRpmValue;
        }

        /// <summary>
        /// Check all zero for fan speed
        /// </summary>
        private Boolean CheckAllZero4FanSpeed(ref FanSpeedDataCollection fanSpeedDatas)
        {
            // A null or empty collection counts as not all zero. Otherwise, entries with an RPM
            // above zero are kept, and Min, using FanSpeedData's own ordering, returns null for
            // that reference type only when none are kept, which marks the data as all zero.
            Boolean bAllZero = false;
            if (fanSpeedDatas == null || fanSpeedDatas.Count == 0)
            {
                return bAllZero;
            }
            var ifanSpeedTemp = fanSpeedDatas.Where(f => f.RPM > 0).Min();
            bAllZero = ifanSpeedTemp == null;

            return bAllZero;
        }

        /// <summary>
        /// Retrieve the PWM percetage value
        /// </summary>
        private int RetrieveMin4DutyPowerPercetage(FanSpeedDataCollection fanSpeedDatas)
        {
            // The RPM found at 100 percent PWM selects the tolerance. Above 1000 RPM, neighbouring
            // entries may differ by up to 100 RPM. At 1000 RPM or below, the limit is 30 RPM. If
            // IndexOfByPwmPercetage reports no such entry, the default duty is returned.
            int iRetin = VAL_DUTYPOWER_DEFAULT_START2;
            int index = 0;
            if (fanSpeedDatas.Count == 0)
            {
                return iRetin;
            }
            index = FanSpeedDataParser.IndexOfByPwmPercetage(fanSpeedDatas.ToList(), 100f);
            if (index < 0)
            {
                return iRetin;
            }
            if (fanSpeedDatas[index].RPM > 1000)
            {
                iRetin = RetrieveMin4DutyPowerPercetageBySpeedOver1000(fanSpeedDatas);
            }
            else
            {
                iRetin = RetrieveMin4DutyPowerPercetageBySpeedBelow1000(fanSpeedDatas);
            }
            return iRetin;
        }

        /// <summary>
        /// The walk starts at the index of the entry that Min returns among those with an RPM above
        /// zero. If no entry has an RPM above zero, or anything throws, the default duty is
        /// returned.
        /// </summary>
        private int RetrieveMin4DutyPowerPercetageBySpeedOver1000(FanSpeedDataCollection fanSpeedDatas)
        {
            int iRetin = VAL_DUTYPOWER_DEFAULT_START2;
            Int32 previousIndex = 0;
            Int32 currentIndex = 0;
            FanSpeedData minFanSpeedData = null;
            if (fanSpeedDatas.Count == 0)
            {
                return iRetin;
            }
            try
            {
                minFanSpeedData = fanSpeedDatas.Where(f => f.RPM > 0).Min();
                if (minFanSpeedData == null)
                {
                    return iRetin;
                }
                currentIndex = fanSpeedDatas.IndexOf(minFanSpeedData);
                // Moves toward index 0 while each earlier entry's RPM exceeds the current one by
                // no more than the tolerance; a negative difference also keeps the walk going.
                // Running out at index 0, or starting there, leaves previousIndex at 0.
                for (;
                    currentIndex > 0;
                    currentIndex--)
                {
                    previousIndex = currentIndex - 1;
                    if (currentIndex < 0)
                    {
                        break;
                    }
                    // Worked example with the start at index 3 and RPMs of 1600, 1600, 1380 and
                    // 1300 at indices 0 to 3. From 3, the difference is 80, so the walk continues.
                    // From 2, the difference is 220, so it stops and the PWM at index 2 is
                    // returned.
                    if ((fanSpeedDatas[previousIndex].RPM - fanSpeedDatas[currentIndex].RPM) <= 100f)
                    {
                        continue;
                    }
                    else
                    {
                        previousIndex = currentIndex;
                        break;
                    }
                }
                // Convert.ToInt32 rounds a fractional PWM to the nearest integer, with ties going
                // to the even value, rather than truncating it.
                iRetin = Convert.ToInt32(fanSpeedDatas[previousIndex].PwmPercetage);
            }
            catch
            {
                iRetin = VAL_DUTYPOWER_DEFAULT_START2;
            }
            return iRetin;
        }
        private int RetrieveMin4DutyPowerPercetageBySpeedBelow1000(FanSpeedDataCollection fanSpeedDatas)
        {
            int iRetin = VAL_DUTYPOWER_DEFAULT_START2;
            Int32 previousIndex = 0;
            Int32 currentIndex = 0;
            // Largest RPM step between neighbouring entries that still counts as continuous for
            // fans whose full-speed RPM is 1000 or less.
            float maxBetween = 30;
            FanSpeedData minFanSpeedData = null;
            if (fanSpeedDatas.Count == 0)
            {
                return iRetin;
            }
            try
            {
                minFanSpeedData = fanSpeedDatas.Where(f => f.RPM > 0).Min();
                if (minFanSpeedData == null)
                {
                    return iRetin;
                }
                currentIndex = fanSpeedDatas.IndexOf(minFanSpeedData);
                for (;
                    currentIndex > 0;
                    currentIndex--)
                {
                    previousIndex = currentIndex - 1;
                    if (currentIndex < 0)
                    {
                        break;
                    }
                    // Worked example with the start at index 2 and RPMs of 500, 420 and 400 at
                    // indices 0 to 2. From 2, the difference is 20, so the walk continues. From 1,
                    // the difference is 80, which exceeds 30, so the PWM at index 1 is returned.
                    if ((fanSpeedDatas[previousIndex].RPM - fanSpeedDatas[currentIndex].RPM) <= maxBetween)
                    {
                        continue;
                    }
                    else
                    {
                        previousIndex = currentIndex;
                        break;
                    }
                }
                iRetin = Convert.ToInt32(fanSpeedDatas[previousIndex].PwmPercetage);
            }
            catch
            {
                iRetin = VAL_DUTYPOWER_DEFAULT_START2;
            }
            return iRetin;
        }

        #endregion

    }
}
