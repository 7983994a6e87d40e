namespace ThermalConsole.Utilities
{
    using System;
    using System.Linq;

    using Norrano.SIV.Profile.CoolingDevice.Fan;
    /// <summary>
    /// AdjustFanSpeedData.
    /// </summary>
    class AdjustFanSpeedData
    {
        /// <summary>
        /// Adjusts the 4 pwm mode.
        /// </summary>
        /// <param name="pFanSpeedDatas">The p fan speed datas.</param>
        public void Adjust4PwmMode(ref FanSpeedDataCollection pFanSpeedDatas)
        {
            // Fills gaps by carrying the last positive RPM forward, in table order.
            float lastRPM = 0.0f;
            int fanDataCount = 0;

            if (pFanSpeedDatas.Count == 0)
            {
                return;
            }

            fanDataCount = pFanSpeedDatas.Count;

            for (int i = 0; i < fanDataCount; i++)
            {
                FanSpeedData fanData = pFanSpeedDatas[i];

                if (fanData == null)
                {
                    continue;
                }

                /// Don't do any handling if pwm is 100% and RPM is 0. 
                /// This means the 100% pwm speed is stopped for fan tunning.
                if (fanData.PwmPercetage == 100.0f && fanData.RPM == 0.0f)
                {
                    // Returning here stops the whole pass, so no entry after this point is filled
                    // either.
                    return;
                }

                if (fanData.RPM > 0.0f)
                {
                    lastRPM = fanData.RPM;
                }
                else
                {
                    // Zero or negative readings take the last positive RPM. Entries before the
                    // first positive reading stay 0, because lastRPM starts at 0.
                    fanData.RPM = lastRPM;
                }
            }
        }

        /// <summary>
        /// Adjusts the 4 pwm mode with calculation.
        /// </summary>
        /// <param name="pFanSpeedDatas">The p fan speed datas.</param>
        public void Adjust4PwmModeWithCalculation(ref FanSpeedDataCollection pFanSpeedDatas)
        {
            // Fills gaps by linear interpolation from nearby points. Entries with RPM above zero
            // are left untouched.
            float lastRPM = 0.0f;
            int fanDataCount = 0;
            int index = 0;
            float slope = 0.0f;
            if (pFanSpeedDatas.Count == 0)
            {
                return;
            }

            fanDataCount = pFanSpeedDatas.Count;

            for (int i = 0; i < fanDataCount; i++)
            {
                FanSpeedData fanData = pFanSpeedDatas[i];

                if (fanData == null)
                {
                    continue;
                }

                /// Don't do any handling if pwm is 100% and RPM is 0. 
                /// This means the 100% pwm speed is stopped for fan tunning.
                if (fanData.PwmPercetage == 100.0f && fanData.RPM == 0.0f)
                {
                    return;
                }

                if (fanData.RPM > 0.0f)
                {
                    continue;
                }

                // The position in the collection is needed, because the slope and speed helpers
                // read the neighbouring entries by index.
                index = pFanSpeedDatas.IndexOf(fanData);
                CalcSlope(index, pFanSpeedDatas, out slope);

                // A zero slope means no usable neighbours, so the entry keeps its current RPM.
                if (slope == 0)
                {
                    continue;
                }

                CalcFanSpeed(index, pFanSpeedDatas, slope, out lastRPM);

                fanData.RPM = lastRPM;
            }
        }

        /// <summary>
        /// Adjusts the 4 voltage mode.
        /// </summary>
        /// <param name="pFanSpeedDatas">The p fan speed datas.</param>
        public void Adjust4VoltageMode(ref FanSpeedDataCollection pFanSpeedDatas)
        {
            // Like the PWM version, but an entry whose neighbour has zero RPM is not interpolated.
            int fanDataCount = 0;
            int index = -1;
            float slope = 0.0f;
            float newFanSpeed = 0.0f;

            if (pFanSpeedDatas.Count == 0)
            {
                return;
            }

            fanDataCount = pFanSpeedDatas.Count;

            for (int i = 0; i < fanDataCount; i++)
            {
                FanSpeedData fanData = pFanSpeedDatas[i];

                if (fanData == null)
                {
                    continue;
                }

                /// Don't do any handling if pwm is 100% and RPM is 0. 
                /// This means the 100% pwm speed is stopped for fan tunning.
                if (fanData.PwmPercetage == 100.0f && fanData.RPM == 0.0f)
                {
                    return;
                }

                if (fanData.RPM > 0.0f)
                {
                    continue;
                }

                index = -1;
                index = pFanSpeedDatas.IndexOf(fanData);

                // IndexOf returns -1 when the entry is not found; such entries are skipped.
                if (index < 0)
                {
                    continue;
                }

                /// 100% RPM is 0 or Previous RPM is 0 or next RPJM is 0,
                /// there's a need to skip calculation in order to keep RPM = 0. 
                if (CheckZeroValue4NextAndPreviousValue(index, pFanSpeedDatas))
                {
                    continue;
                }

                // Reset so a slope from an earlier entry is never reused if CalcSlope returns
                // early.
                slope = 0.0f;
                CalcSlope(index, pFanSpeedDatas, out slope);
                CalcFanSpeed(index, pFanSpeedDatas, slope, out newFanSpeed);

                fanData.RPM = newFanSpeed;
            }
        }


        /// <summary>
        /// Rearranges the 4 pwm mode.
        /// </summary>
        /// <param name="pFanSpeedDatas">The p fan speed datas.</param>
        public void Rearrange4PwmMode(ref FanSpeedDataCollection pFanSpeedDatas)
        {
            float todoRPM = 0.0f;
            float lastRPM = 0.0f;
            bool isEnteredLoop = false;

            if (pFanSpeedDatas.Count == 0)
            {
                return;
            }

            /// Don't handle if 0% RPM is 0. 
            /// This means the 100% pwm speed is stopped for fan tunning.
            if (pFanSpeedDatas[0].RPM == 0.0f)
            {
                return;
            }

            foreach (FanSpeedData fanData in pFanSpeedDatas)
            {
                if (isEnteredLoop == false)
                {
                    // The first point's RPM is the ceiling for every later point. Later values are
                    // kept only if they are above zero and not above it. For example, 2000, 1800,
                    // 2100, 0 becomes 2000, 1800, 1800, 1800.
                    todoRPM = fanData.RPM;
                    lastRPM = fanData.RPM;

                    isEnteredLoop = true;
                }
                else
                {
                    if (fanData.RPM <= todoRPM && fanData.RPM > 0)
                    {
                        lastRPM = fanData.RPM;
                    }
                    else
                    {
                        // A value above the ceiling, or zero, is replaced by the last value that
                        // was kept.
                        fanData.RPM = lastRPM;
                    }
                }
            }
        }

        /// <summary>
        /// Rearranges the 4 voltage mode.
        /// </summary>
        /// <param name="pFanSpeedDatas">The p fan speed datas.</param>
        public void Rearrange4VoltageMode(ref FanSpeedDataCollection pFanSpeedDatas)
        {
            float todoRPM = 0.0f;
            bool isEnteredLoop = false;
            int index = -1;
            float slope = 0.0f;
            float newFanSpeed = 0.0f;

            if (pFanSpeedDatas.Count == 0)
            {
                return;
            }

            /// Don't handle if 0% RPM is 0. 
            /// This means the 100% pwm speed is stopped for fan tunning.
            if (pFanSpeedDatas[0].RPM == 0.0f)
            {
                return;
            }

            foreach (FanSpeedData fanData in pFanSpeedDatas)
            {
                if (isEnteredLoop == false)
                {
                    todoRPM = fanData.RPM;
                    isEnteredLoop = true;
                }
                else
                {
                    index = -1;
                    index = pFanSpeedDatas.IndexOf(fanData);

                    if (index < 0)
                    {
                        continue;
                    }

                    // Values above the first point's RPM always fall through to recalculation.
                    // Values at or below it are recalculated only when they are zero and the
                    // neighbour check allows it.
                    if (fanData.RPM <= todoRPM)
                    {
                        /// After it goes to step 4 (arranged as descending), there's a choice need to compare with more previous datas.
                        /// The only value with 0 can be accepted since the value is calculated by cross action.
                        /// Other values should be calculated. Continue to next if can't calculate (0 RPM happens in next or previous value).
                        if (fanData.RPM > 0.0f || CheckZeroValue4NextAndPreviousValue(index, pFanSpeedDatas) == true)
                        {
                            continue;
                        }
                    }

                    // Reset so an earlier entry's slope is never reused.
                    slope = 0.0f;
                    CalcSlope(index, pFanSpeedDatas, out slope);
                    CalcFanSpeed(index, pFanSpeedDatas, slope, out newFanSpeed);
                    fanData.RPM = newFanSpeed;
                }
            }
        }


        #region Private methods

        /// <summary>
        /// Calculates the Slope.
        /// </summary>
        /// <param name="currentDataIndex">Index of the current data.</param>
        /// <param name="fanSpeedDatas">The fan speed datas.</param>
        /// <param name="pNewSlope">The p new slope.</param>
        private void CalcSlope(int currentDataIndex, FanSpeedDataCollection fanSpeedDatas, out float pNewSlope)
        {
            int indexA = 0;
            int indexB = 2;
            pNewSlope = 0.0f;

            if (fanSpeedDatas.Count == 0)
            {
                return;
            }

            if (currentDataIndex >= fanSpeedDatas.Count)
            {
                return;
            }

            indexA = currentDataIndex + 1;
            indexB = currentDataIndex + 2;

            if (indexB >= fanSpeedDatas.Count)
            {
                indexA = currentDataIndex - 2;
                indexB = currentDataIndex - 1;

                if (indexA < 0)
                {
                    return;
                }

                // Near the end of the table there are no two points ahead, so the slope comes from
                // the two points just before the current one instead. With fewer than three points
                // in reach, the slope stays 0.
                pNewSlope = (fanSpeedDatas[indexB].RPM - fanSpeedDatas[indexA].RPM) / (fanSpeedDatas[indexB].PwmPercetage - fanSpeedDatas[indexA].PwmPercetage);
            }
            else
            {
                // The slope is RPM change per percent between the next two points. For example,
                // (1400 - 1200) / (70 - 60) = 20 RPM per percent.
                pNewSlope = (fanSpeedDatas[indexB].RPM - fanSpeedDatas[indexA].RPM) / (fanSpeedDatas[indexB].PwmPercetage - fanSpeedDatas[indexA].PwmPercetage);
            }
        }

        /// <summary>
        /// Calculates the Fan Speed.
        /// </summary>
        /// <param name="currentDataIndex"> Index of the current data.</param>
        /// <param name="fanSpeedDatas"> The fan speed datas.</param>
        /// <param name="slope"> The slope.</param> 
        /// <param name="pNewFanSpeed"> The p new fan speed.</param>
        private void CalcFanSpeed(int currentDataIndex, FanSpeedDataCollection fanSpeedDatas, float slope, out float pNewFanSpeed)
        {
            int indexA = 0;
            int indexB = 2;
            pNewFanSpeed = 0.0f;

            if (fanSpeedDatas.Count == 0)
            {
                return;
            }

            if (currentDataIndex >= fanSpeedDatas.Count)
            {
                return;
            }

            indexA = currentDataIndex;
            indexB = currentDataIndex + 1;

            if (indexB >= fanSpeedDatas.Count)
            {
                indexA = currentDataIndex - 1;
                indexB = currentDataIndex;

                if (indexA < 0)
                {
                    return;
                }

                if (slope > 0)
                {
                    // For the last point, this projects forward from the previous one. Previous at
                    // 90% and 1800 RPM, current at 100%, slope 20: 1800 + 20 * 10 = 2000 RPM.
                    pNewFanSpeed = fanSpeedDatas[indexA].RPM + slope * (fanSpeedDatas[indexB].PwmPercetage - fanSpeedDatas[indexA].PwmPercetage);
                }
                else
                {
                    // When the slope is zero or negative, the neighbour's RPM is copied, so the
                    // result never goes past the neighbour.
                    pNewFanSpeed = fanSpeedDatas[indexA].RPM;
                }

                return;
            }

            if (slope > 0)
            {
                // This projects back from the next point. With slope 20, next point at 60% and
                // 1200 RPM, and the current point at 50%: 1200 - 20 * (60 - 50) = 1000 RPM.
                pNewFanSpeed = fanSpeedDatas[indexB].RPM - slope * (fanSpeedDatas[indexB].PwmPercetage - fanSpeedDatas[indexA].PwmPercetage);
            }
            else
            {
                // When the slope is zero or negative, the next point's RPM is copied as it is.
                pNewFanSpeed = fanSpeedDatas[indexB].RPM;
            }
        }

        /// <summary>
        /// Checks the zero RPM value4 next value and next value.
        /// </summary>
        /// <param name="currentDataIndex"> Index of the current data.</param>
        /// <param name="fanSpeedDatas"> The fan speed datas.</param>
        /// <returns> Bool.</returns>
        private bool CheckZeroValue4NextAndPreviousValue(int currentDataIndex, FanSpeedDataCollection fanSpeedDatas)
        {
            bool isZeroValue = false;
            bool isPreviousEqualZero = false;
            bool isNextEqualZero = false;
            int count = 0;
            int lastIndex = 0;
            int indexA = 0;
            int indexB = 0;

            if (fanSpeedDatas.Count == 0)
            {
                return isZeroValue;
            }

            // A single point has no neighbours, so nothing blocks the calculation.
            if (fanSpeedDatas.Count == 1)
            {
                return isZeroValue;
            }

            if (currentDataIndex >= fanSpeedDatas.Count)
            {
                return isZeroValue;
            }

            count = fanSpeedDatas.Count;
            lastIndex = count - 1;

            // The first and last points have only one neighbour, so only that neighbour is
            // checked.
            if (currentDataIndex == 0)
            {
                indexB = 1;
                isZeroValue = fanSpeedDatas[indexB].RPM == 0;
            }
            else if (currentDataIndex == lastIndex)
            {
                indexA = currentDataIndex - 1;
                isZeroValue = fanSpeedDatas[indexA].RPM == 0;
            }
            else if (currentDataIndex > 0 && currentDataIndex < lastIndex)
            {
                indexA = currentDataIndex - 1;
                indexB = currentDataIndex + 1;
                isPreviousEqualZero = fanSpeedDatas[indexA].RPM == 0;
                isNextEqualZero = fanSpeedDatas[indexB].RPM == 0;

                // The result is true when the next RPM is zero, whatever the previous one is. When
                // only the previous RPM is zero, the result stays false.
                if (isPreviousEqualZero == true && isNextEqualZero == true)
                {
                    isZeroValue = true;
                }
                else if (isPreviousEqualZero == false)
                {
                    if (isNextEqualZero == true)
                    {
                        isZeroValue = true;
                    }
                }
            }

            return isZeroValue;
        }

        #endregion
    }
}
