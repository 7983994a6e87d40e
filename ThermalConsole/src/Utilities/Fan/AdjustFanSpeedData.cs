/*
 * Repairs a fan speed curve, a list of points each pairing a PWM percentage with an RPM reading,
 * by replacing negative, zero or out-of-range RPM values. Adjust and Rearrange both clamp negative
 * RPM to zero first, then ask FanSpeedDataParser whether the list is in voltage mode and
 * controllable, and hand it to one mode pass. Each pass walks the list in order and fills a gap by
 * copying a kept reading or by a straight-line estimate: CalcSlope picks two nearby points and
 * CalcFanSpeed projects from the adjacent one. All passes change the FanSpeedData objects in
 * place, so later entries see values written for earlier ones.
 */
using Norrano.SIV.Profile.CoolingDevice.Fan;
using System.Linq;

namespace ThermalConsole.Utilities.Fan {
    class AdjustFanSpeedData {
        #region Methods
        #region Public Methods
        /// <summary>
        /// Adjust fan speed datas by checking fan is sensitive to the variation of PWM percentage.
        /// </summary>
        /// <param name="pFanSpeedDatas">Fan speed datas.</param>
        /// <param name="pbDataChanged">Data has  been changed.</param>
        /// <remarks>
        //  There are two mode for adjusting fan speed.
        //  1.Pwm mode.
        //  2.Voltage mode.
        /// </remarks>
        public bool Adjust(ref FanSpeedDataCollection pFanSpeedDatas, out bool pbDataChanged) {
            bool bRet = false;
            // Held apart from bChanged so the finally block can still report the clamp when the
            // mode pass throws.
            bool bChanged4NegativeValue = false;
            bool bChanged = false;

            pbDataChanged = false;

            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            try {
                // Clamping runs first, so the parser checks and every later pass see no negative
                // RPM.
                bRet = this.ModifyFanSpeedDatas4NegativeValue(ref pFanSpeedDatas, out bChanged4NegativeValue);
                if (bRet == false) {
                    return bRet;
                }

                if (FanSpeedDataParser.IsVoltageMode(pFanSpeedDatas.ToList())) {
                    if (FanSpeedDataParser.IsControllable(pFanSpeedDatas, 0.1)) {
                        bRet = this.Adjust4VoltageMode(ref pFanSpeedDatas, out bChanged);
                    }
                    else {
                        // Data the parser does not report as controllable keeps only the clamp and
                        // still counts as success.
                        bRet = true;
                    }
                }
                else {
                    if (FanSpeedDataParser.IsControllable(pFanSpeedDatas, 0.1)) {
                        bRet = this.Adjust4PwmMode(ref pFanSpeedDatas, out bChanged);
                    }
                    else {
                        bRet = true;
                    }
                }

            }
            catch {
                // Any exception becomes false, but values already written into the list stay
                // written.
                bRet = false;
            }
            finally {
                // Reports a change if either stage changed anything, including when the mode pass
                // threw.
                if (bChanged4NegativeValue || bChanged)
                    pbDataChanged = true;
            }

            return bRet;
        }//ef; Adjust
        /// <summary>
        /// Adjust fan speed datas by checking fan is sensitive to the variation of PWM percentage.
        /// </summary>
        /// <param name="pFanSpeedDatas">Fan speed datas.</param>
        /// <param name="pbDataChanged">Data has  been changed.</param>
        public bool Adjust4PwmMode(ref FanSpeedDataCollection pFanSpeedDatas, out bool pbDataChanged) {
            bool bRet = false;
            float fHighestValue = 0.0f;
            int iSize = 0;

            pbDataChanged = false;

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            iSize = pFanSpeedDatas.Count;
            for (int i = 0; i < iSize; i++) {
                if (pFanSpeedDatas[i] == null) {
                    continue;
                }

                // An entry at 100% PWM with RPM 0 ends the pass, and every entry after it is left
                // untouched.
                if ((pFanSpeedDatas[i].PwmPercetage == 100.0f) && (pFanSpeedDatas[i].RPM == 0.0f)) {
                    break;
                }

                if (pFanSpeedDatas[i].RPM > 0.0f) {
                    fHighestValue = pFanSpeedDatas[i].RPM;
                }
                else {
                    pFanSpeedDatas[i].RPM = fHighestValue;
                    // Any non-positive entry marks the change, even when it already held the value
                    // it gets, such as a leading 0.
                    if (!pbDataChanged)
                        pbDataChanged = true;
                }
            }//ef; i

            bRet = true;

            return bRet;
        }//ef; Adjust4PwmMode
        /// <summary>
        /// Estimates each non-positive RPM from a slope of nearby points. An entry whose slope
        /// comes out as 0 is left unchanged and does not mark a change.
        /// </summary>
        public bool Adjust4PwmModeWithCalculation(ref FanSpeedDataCollection pFanSpeedDatas, out bool pbDataChanged) {
            bool bRet = false;
            float fFanSpeed = 0.0f;
            int iSize = 0;
            int iIndex = 0;
            float fSlope = 0.0f;

            pbDataChanged = false;

            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            bRet = true;

            iSize = pFanSpeedDatas.Count;
            for (int i = 0; i < iSize; i++) {
                if (pFanSpeedDatas[i] == null) {
                    continue;
                }

                if ((pFanSpeedDatas[i].PwmPercetage == 100.0f) && (pFanSpeedDatas[i].RPM == 0.0f)) {
                    break;
                }

                if (pFanSpeedDatas[i].RPM <= 0.0f) {
                    // IndexOf supplies the position that CalcSlope and CalcFanSpeed need, instead
                    // of the loop counter.
                    iIndex = pFanSpeedDatas.IndexOf(pFanSpeedDatas[i]);
                    this.CalcSlope(iIndex, pFanSpeedDatas, out fSlope);
                    if (fSlope != 0.0f) {
                        this.CalcFanSpeed(iIndex, pFanSpeedDatas, fSlope, out fFanSpeed);
                        pFanSpeedDatas[i].RPM = fFanSpeed;
                        if (!pbDataChanged)
                            pbDataChanged = true;
                    }
                }
            }//ef; i

            return bRet;
        }
        /// <summary>
        /// Adjust fan speed datas by checking fan is sensitive to the variation of supported voltage level.
        /// </summary>
        /// <param name="pFanSpeedDatas">Fan speed datas.</param>
        /// <param name="pbDataChanged">Data has  been changed.</param>
        public bool Adjust4VoltageMode(ref FanSpeedDataCollection pFanSpeedDatas, out bool pbDataChanged) {
            bool bRet = false;
            int iSize = 0;
            int iIndex = -1;
            int iTempIndex = -1;
            float fSlope = 0.0f;
            float fFanSpeed = 0.0f;
            float fValueFor100Percent = 0.0f;

            pbDataChanged = false;

            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            // The RPM at 100% PWM serves as the ceiling for the check below. Without such an
            // entry, the method returns false and changes nothing.
            iTempIndex = FanSpeedDataParser.IndexOfByPwmPercetage(pFanSpeedDatas.ToList(), 100.0f);
            if (iTempIndex == -1) {
                return bRet;
            }
            fValueFor100Percent = pFanSpeedDatas[iTempIndex].RPM;

            iSize = pFanSpeedDatas.Count;
            for (int i = 0; i < iSize; i++) {
                if (pFanSpeedDatas[i] == null) {
                    continue;
                }

                if ((pFanSpeedDatas[i].PwmPercetage == 100.0f) && (pFanSpeedDatas[i].RPM == 0.0f)) {
                    break;
                }

                if (pFanSpeedDatas[i].RPM > 0.0f) {
                    // A positive RPM above the 100% reading is cleared to 0, except at 60, 70, 80,
                    // 90 and 100 percent, which keep their readings.
                    if ((pFanSpeedDatas[i].RPM > fValueFor100Percent)
                        && (pFanSpeedDatas[i].PwmPercetage != 60.0f)
                        && (pFanSpeedDatas[i].PwmPercetage != 70.0f)
                        && (pFanSpeedDatas[i].PwmPercetage != 80.0f)
                        && (pFanSpeedDatas[i].PwmPercetage != 90.0f)
                        && (pFanSpeedDatas[i].PwmPercetage != 100.0f)) {
                        pFanSpeedDatas[i].RPM = 0.0f;
                        if (!pbDataChanged)
                            pbDataChanged = true;
                    }//fi;
                }

                else {
                    iIndex = -1;
                    iIndex = pFanSpeedDatas.IndexOf(pFanSpeedDatas[i]);

                    if (iIndex >= 0) {
                        // A non-positive entry becomes 0 when CheckZeroValue4NextAndPreviousValue
                        // reports a zero neighbour. Otherwise, when PWM is above 0, it gets an
                        // estimate, which with slope 0 is just the next entry's RPM.
                        if (this.CheckZeroValue4NextAndPreviousValue(iIndex, pFanSpeedDatas)) {
                            pFanSpeedDatas[i].RPM = 0.0f;
                        }
                        else if (pFanSpeedDatas[i].PwmPercetage > 0.0f) {
                            fSlope = 0.0f;
                            this.CalcSlope(iIndex, pFanSpeedDatas, out fSlope);
                            this.CalcFanSpeed(iIndex, pFanSpeedDatas, fSlope, out fFanSpeed);
                            pFanSpeedDatas[i].RPM = fFanSpeed;
                        }

                        // Every non-positive entry marks a change, including one at 0% PWM whose
                        // value was not touched.
                        if (!pbDataChanged)
                            pbDataChanged = true;
                    }

                    continue;
                }
            }//ef; i

            bRet = true;

            return bRet;
        }//ef; Adjust4VoltageMode
        #endregion

        #region Private Methods
        /// <summary>
        /// Takes the two entries after the current one, or the two before it when the current one
        /// is within the last two. It never reads the current entry itself. Fewer than two usable
        /// entries give slope 0. Equal PWM in the pair gives infinity or NaN from float division
        /// rather than an exception.
        /// </summary>
        private void CalcSlope(int currentDataIndex, FanSpeedDataCollection fanSpeedDatas, out float pNewSlope) {
            int i = 0;
            int j = 2;

            pNewSlope = 0.0f;

            if (fanSpeedDatas.Count == 0) {
                return;
            }

            if (currentDataIndex >= fanSpeedDatas.Count) {
                return;
            }

            i = currentDataIndex + 1;
            j = currentDataIndex + 2;
            if (j >= fanSpeedDatas.Count) {
                i = currentDataIndex - 2;
                j = currentDataIndex - 1;
                if (i < 0) {
                    return;
                }//fi;

                // Example: current index 4, entries 2 and 3 at PWM 30/40 with RPM 900/1100 give
                // (1100-900)/(40-30) = 20 RPM per percent.
                pNewSlope = (fanSpeedDatas[j].RPM - fanSpeedDatas[i].RPM) / (fanSpeedDatas[j].PwmPercetage - fanSpeedDatas[i].PwmPercetage);
                return;
            }//fi;

            pNewSlope = (fanSpeedDatas[j].RPM - fanSpeedDatas[i].RPM) / (fanSpeedDatas[j].PwmPercetage - fanSpeedDatas[i].PwmPercetage);
        }//ef;
        /// <summary>
        /// Calculate fan speed for specified current data index.
        /// </summary>
        /// <param name="currentDataIndex">Current data index.</param>
        /// <param name="fanSpeedDatas">Fan speed datas.</param>
        /// <param name="slope">Slope.</param>
        /// <param name="pNewFanSpeed">new fan speed value.</param>
        private void CalcFanSpeed(int currentDataIndex, FanSpeedDataCollection fanSpeedDatas, float slope, out float pNewFanSpeed) {
            int iLastIndex = 0;
            int iNextIndex = 2;

            pNewFanSpeed = 0;

            if (fanSpeedDatas.Count == 0) {
                return;
            }

            if (currentDataIndex >= fanSpeedDatas.Count) {
                return;
            }

            iLastIndex = currentDataIndex;
            iNextIndex = currentDataIndex + 1;
            // The last entry has no successor, so it projects forward from the previous entry
            // across the PWM gap.
            if (iNextIndex >= fanSpeedDatas.Count) {
                iLastIndex = currentDataIndex - 1;
                iNextIndex = currentDataIndex;

                if (iLastIndex < 0) {
                    return;
                }

                if (slope > 0) {
                    pNewFanSpeed = fanSpeedDatas[iLastIndex].RPM + (slope * (fanSpeedDatas[iNextIndex].PwmPercetage - fanSpeedDatas[iLastIndex].PwmPercetage));
                }
                else {
                    pNewFanSpeed = fanSpeedDatas[iLastIndex].RPM;
                }

                return;
            }

            if (slope > 0) {
                // Example: current PWM 20, next PWM 30 at 900 RPM, slope 20 gives 900 - 20*10 =
                // 700.
                pNewFanSpeed = fanSpeedDatas[iNextIndex].RPM - (slope * (fanSpeedDatas[iNextIndex].PwmPercetage - fanSpeedDatas[iLastIndex].PwmPercetage));
            }
            else {
                pNewFanSpeed = fanSpeedDatas[iNextIndex].RPM;
            }
        }//ef;
        /// <summary>
        /// Tells whether a neighbouring entry has RPM 0. The first entry checks only the next, the
        /// last checks only the previous. Lists of 0 or 1 entries, an out-of-range index or a
        /// negative index give false.
        /// </summary>
        private bool CheckZeroValue4NextAndPreviousValue(int currentDataIndex, FanSpeedDataCollection fanSpeedDatas) {
            bool bRet = false;
            bool bNextValueIsZero = false;
            bool bLastValueIsZero = false;
            int iListMaxIndex = 0;
            int iLastIndex = 0;
            int iNextIndex = 0;

            if (fanSpeedDatas.Count == 0) {
                return bRet;
            }

            if (fanSpeedDatas.Count == 1) {
                return bRet;
            }

            if (currentDataIndex >= fanSpeedDatas.Count) {
                return bRet;
            }

            iListMaxIndex = fanSpeedDatas.Count - 1;
            if (currentDataIndex == 0) {
                iNextIndex = 1;
                bRet = fanSpeedDatas[iNextIndex].RPM == 0.0f;
            }

            else if (currentDataIndex == iListMaxIndex) {
                iLastIndex = currentDataIndex - 1;
                bRet = fanSpeedDatas[iLastIndex].RPM == 0.0f;
            }

            else if (currentDataIndex > 0 && currentDataIndex < iListMaxIndex) {
                iLastIndex = currentDataIndex - 1;
                iNextIndex = currentDataIndex + 1;

                bLastValueIsZero = (fanSpeedDatas[iLastIndex].RPM == 0.0f);
                bNextValueIsZero = (fanSpeedDatas[iNextIndex].RPM == 0.0f);

                // Both branches together reduce to 'next RPM is 0'. The previous value never
                // changes the result for an entry in the middle.
                if (bLastValueIsZero && bNextValueIsZero != false) {
                    bRet = true;
                }
                else if (!bLastValueIsZero) {
                    if (bNextValueIsZero) {
                        bRet = true;
                    }
                }
            }

            return bRet;
        }//ef;
        /// <summary>
        /// Sets every negative RPM to 0 and reports whether any was found. It returns false only
        /// for a null or empty list.
        /// </summary>
        private bool ModifyFanSpeedDatas4NegativeValue(ref FanSpeedDataCollection pFanSpeedDatas, out bool pbDataChanged) {
            bool bRet = false;
            
            pbDataChanged = false;

            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            bRet = true;

            for (int iIndex = 0; iIndex < pFanSpeedDatas.Count; iIndex++) {
                if (pFanSpeedDatas[iIndex].RPM < 0.0f) {
                    pFanSpeedDatas[iIndex].RPM = 0.0f;
                    if (!pbDataChanged)
                        pbDataChanged = true;
                }
            }

            return bRet;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Rearrange fan speed datas to check if it's incremental.
        /// </summary>
        /// <param name="pFanSpeedDatas">Fan speed datas.</param>
        public bool Rearrange(ref FanSpeedDataCollection pFanSpeedDatas) {
            bool bRet = false;
            bool bChanged4NegativeValue = false;

            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            bRet = this.ModifyFanSpeedDatas4NegativeValue(ref pFanSpeedDatas, out bChanged4NegativeValue);
            if (bRet == false) {
                return bRet;
            }

            if (FanSpeedDataParser.IsVoltageMode(pFanSpeedDatas.ToList())) {
                if (FanSpeedDataParser.IsControllable(pFanSpeedDatas, 0.1)) {
                    bRet = this.Rearrange4PwmMode(ref pFanSpeedDatas);
                }
                else {
                    bRet = true;
                }
            }
            else {
                if (FanSpeedDataParser.IsControllable(pFanSpeedDatas, 0.1)) {
                    bRet = this.Rearrange4VoltageMode(ref pFanSpeedDatas);
                }
                else {
                    bRet = true;
                }
            }

            return bRet;
        }//ef; Rearrange
        /// <summary>
        /// Rearrange fan speed datas to check if it's incremental.
        /// </summary>
        /// <param name="pFanSpeedDatas">Fan speed datas.</param>
        public bool Rearrange4PwmMode(ref FanSpeedDataCollection pFanSpeedDatas) {
            bool bRet = false;
            float fHighestValue = 0.0f;
            float fLastValue = 0.0f;
            bool bIsFirstValue = false;

            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            if (pFanSpeedDatas[0].RPM == 0.0f) {
                return bRet;
            }

            bRet = true;

            foreach (FanSpeedData item in pFanSpeedDatas) {
                if (bIsFirstValue == false) {
                    fHighestValue = item.RPM;
                    fLastValue = item.RPM;
                    bIsFirstValue = true;
                }
                else {
                    // Example: 1000/800/1200/0/600 becomes 1000/800/800/800/600, because 1200 and
                    // 0 both take the last kept 800.
                    if ((item.RPM <= fHighestValue) && (item.RPM > 0.0f)) {
                        fLastValue = item.RPM;
                    }
                    else {
                        item.RPM = fLastValue;
                    }//fi;
                }//fi;
            }//fe; item

            return bRet;
        }//ef; Rearrange4PwmMode
        /// <summary>
        /// Rearrange fan speed datas to check if it's incremental.
        /// </summary>
        /// <param name="pFanSpeedDatas">Fan speed datas.</param>
        public bool Rearrange4VoltageMode(ref FanSpeedDataCollection pFanSpeedDatas) {
            bool bRet = false;
            float fLastHighestValue = 0.0f;
            bool bIsFirstValue = false;

            int iIndex = -1;
            float fSlope = 0.0f;
            float fFanSpeed = 0.0f;
            
            if (pFanSpeedDatas == null) {
                return bRet;
            }

            if (pFanSpeedDatas.Count == 0) {
                return bRet;
            }

            if (pFanSpeedDatas[0].RPM == 0.0f) {
                return bRet;
            }

            bRet = true;

            foreach (FanSpeedData item in pFanSpeedDatas) {
                if (bIsFirstValue == false) {
                    fLastHighestValue = item.RPM;
                    bIsFirstValue = true;
                    continue;
                }

                else {
                    iIndex = -1;
                    iIndex = pFanSpeedDatas.IndexOf(item);

                    if (iIndex >= 0) {
                        if ((item.RPM <= fLastHighestValue) && (item.RPM > 0.0f)) {
                            continue;
                        }
                        else if ((item.RPM <= fLastHighestValue) && this.CheckZeroValue4NextAndPreviousValue(iIndex, pFanSpeedDatas)) {
                            continue;
                        }

                        else {
                            // Entries above the cap, and non-positive ones with no zero neighbour,
                            // are recomputed from the values as they stand now, including
                            // estimates already written for earlier entries.
                            fSlope = 0.0f;
                            this.CalcSlope(iIndex, pFanSpeedDatas, out fSlope);
                            this.CalcFanSpeed(iIndex, pFanSpeedDatas, fSlope, out fFanSpeed);
                            item.RPM = fFanSpeed;
                        }
                    }
                }
            }//ef; item

            return bRet;
        }//ef; Rearrange4VoltageMode
        #endregion
        #endregion
    }
}
