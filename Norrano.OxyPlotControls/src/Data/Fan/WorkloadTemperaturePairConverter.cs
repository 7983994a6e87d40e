using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;

namespace Norrano.OxyPlotControls.Data.Fan
{
	/// <summary>
	/// This static class provides the functionality to convert a
	/// smart fan configuration to a list of (workload, temperature) pairs or reverse it.
	/// </summary>
	public static class WorkloadTemperaturePairConverter
    {
		/// <summary>
		/// This routine converts smart fan control data to (workload, temperature) pairs.
		/// Since it is a developing tool, it does not do validation check hard core enough.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		public static void To(
			SmartGuardianFanConfigCollection sourceDatas, 
			ref List<WorkloadTemperaturePair> destinationDatas)
		{
			// Local instance declarations.
			int nCount = 0;
			SmartGuardianFanConfig tconfig = null;
			double dbTemperature = 0;
			double dbWorkload = 0;
			double dbPWM = 0;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			if (sourceDatas.Count == 0)
			{
				return;
			}

			// Quit if there is only one config in the collection.
			nCount = sourceDatas.Count - 1;
			// A collection holding a single config returns with an empty list. At least two
			// configs are needed, because the first config and the last config are each expanded
			// in a different way.
			if (nCount == 0)
			{
				return;
			}

			// The output always opens with a default pair before the real points. The reverse
			// conversion starts reading at index 1 for this reason, so this leading pair must
			// stay.
			destinationDatas.Add(new WorkloadTemperaturePair());
			for (int i = 0; i < sourceDatas.Count; i++)
			{
				tconfig = null;

				tconfig = sourceDatas[i];
				if (tconfig != null)
				{
					if (i == 0)
					{
						// First config.
						dbTemperature = tconfig.TemperatureLimitValueOfFanOff;
						// StartPWM is scaled against a full duty of 255, so a StartPWM of 128
						// gives about 50.2 percent and rounds to 50. The same rounded value is
						// used for both the fan-off and fan-start points, which draws a flat
						// segment between those two temperatures.
						dbWorkload = SmartFanDutyCycleConverter.ToPercetage(255, tconfig.StartPWM);
						dbPWM = Math.Round(dbWorkload, 0);		// Workload cannot have decimal.

						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbPWM));
						dbTemperature = tconfig.TemperatureLimitValueOfFanStart;
						dbPWM = Math.Round(dbWorkload, 0);		// Workload cannot have decimal.

						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbPWM));
					}
					else if (i == nCount)
					{
						// Last config.
						dbTemperature = tconfig.TemperatureLimitValueOfFanStart;
						dbWorkload = SmartFanDutyCycleConverter.ToPercetage(255, tconfig.StartPWM);
						dbPWM = Math.Round(dbWorkload, 0);		// Workload cannot have decimal.

						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbPWM));

						// Only the last config contributes its full-speed temperature, plotted at
						// 100 percent. The full-speed limits of the middle configs never reach the
						// chart.
						dbTemperature = tconfig.TemperatureLimitValueOfFanFullSpeed;
						dbWorkload = 100;

						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));
					}
					else
					{
						dbTemperature = tconfig.TemperatureLimitValueOfFanStart;
						dbWorkload = SmartFanDutyCycleConverter.ToPercetage(255, tconfig.StartPWM);
						dbPWM = Math.Round(dbWorkload, 0);		// Workload cannot have decimal.

						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbPWM));
					}
				}
			}

			if (destinationDatas.Count > 1)
			{
				// This closing (100, 100) point pins the right end of the curve. The reverse
				// conversion drops the final pairs for this reason.
				destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
			}
		}

		/// <summary>
		/// This routine converts (workload, temperature) pairs to smart fan control data.
		/// Since it is a developing tool, it does not do validation check hard core enough.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		public static void To(
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartGuardianFanConfigCollection destinationDatas)
		{
			// Local instance declarations.
			int nEnd = 0;
			WorkloadTemperaturePair currentData = null;
			WorkloadTemperaturePair nextData = null;
			WorkloadTemperaturePair nextDataP2 = null;
			SmartGuardianFanConfig newConfig = null;
			double dbTemp1 = 0;
			double dbTemp2 = 0;
			double dbPWM1 = 0;
			double dbSlope = 0;
			double dbTempDiff = 0;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			// Quit if there is less than 5 data in the list of either pwm or temperature.
			if (sourceDatas.Count < 5)
			{
				return;
			}

			// Input points are read from index 1 to Count-3. The leading default pair and the
			// trailing points are skipped. With 5 pairs, the loop only visits i = 1, and that
			// single step consumes indices 1, 2 and 3.
			nEnd = sourceDatas.Count - 2;
			if (nEnd == 0)
			{
				return;
			}

			// On the first pass the loop reads three points (i, i+1 and i+2) and then adds an
			// extra i++. The next config therefore starts at the point after the full-speed point.
			// Changing this step count shifts how every later config lines up with the chart
			// points.
			for (int i = 1; i < nEnd; i++)
			{
				newConfig = null;

				currentData = sourceDatas[i];
				// A null point stops the conversion. Configs already added stay in the output, so
				// the result can be shorter than the input.
				if (currentData == null)
				{
					break;
				}
				newConfig = new SmartGuardianFanConfig();

				if (i == 1)
				{
					// First SmartGuardianFanConfig.

					// Atomic error check.
					nextData = sourceDatas[i + 1];
					if (nextData == null)
					{
						break;
					}

					nextDataP2 = sourceDatas[i + 2];
					if (nextDataP2 == null)
					{
						break;
					}

					// 1. Set PWM-
					// Start PWM.
					newConfig.StartPWM = Convert.ToByte(SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(currentData.Workload)));

					// Temperature limit of Fan Off.
					newConfig.TemperatureLimitValueOfFanOff = Convert.ToByte(Math.Round(currentData.Temperature));

					// Temperature limit of Fan Start
					newConfig.TemperatureLimitValueOfFanStart = Convert.ToByte(Math.Round(nextData.Temperature));

					// Temperature limit of Full Speed
					newConfig.TemperatureLimitValueOfFanFullSpeed = Convert.ToByte(Math.Round(nextDataP2.Temperature));

					// 3. Calculate slope.
					// Idle pwm.
					dbSlope = 0;
					// The slope is PWM units per degree, measured between fan start and full
					// speed. For example, PWM 100 at 40 degrees and 200 at 60 degrees give
					// (200-100)/20 = 5.00.
					dbTemp2 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(nextDataP2.Workload));

					// Idle pwm.
					dbPWM1 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(nextData.Workload));

					// Temperature limit of full speed - 
					// Temperature limit of fan start.
					dbTempDiff = nextDataP2.Temperature - nextData.Temperature;
					// Prevent divided by zero.
					if (dbTempDiff > 0)
					{
						dbSlope = (dbTemp2 - dbPWM1) / dbTempDiff;
					}

					// The slope is rounded to two decimals, with midpoint values rounded away from
					// zero before storing. For example, 2.345 becomes 2.35.
					newConfig.Slope = (float)Math.Round(dbSlope, 2, MidpointRounding.AwayFromZero);

					// 4. Not supported. Use duty cycle.
					newConfig.DeltaTemperature = 3;

					// 5. Not supported. Boundary of the target zone.
					newConfig.TargetZoneBoundary = 0;

					// 6. Skip the next data.
					i++;
				}
				else
				{
					// The rest of SmartGuardianFanConfigs.

					// Atomic error check.
					nextData = sourceDatas[i + 1];
					if (nextData == null)
					{
						break;
					}

					// 1. Set PWM.
					// Start PWM.
					newConfig.StartPWM = Convert.ToByte(SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(currentData.Workload)));

					// Temperature limit of Fan Start
					newConfig.TemperatureLimitValueOfFanStart = Convert.ToByte(Math.Round(currentData.Temperature));

					// Temperature limit of Full Speed
					newConfig.TemperatureLimitValueOfFanFullSpeed = Convert.ToByte(Math.Round(nextData.Temperature));

					// 2. Calculate slope.
					// Idle pwm.
					dbSlope = 0;
					dbTemp1 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(nextData.Workload));

					// Idle pwm.
					dbPWM1 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(currentData.Workload));

					// Temperature limit of full speed - 
					// Temperature limit of fan start.
					dbTempDiff = nextData.Temperature - currentData.Temperature;
					// Prevent divided by zero.
					if (dbTempDiff > 0)
					{
						dbSlope = (dbTemp1 - dbPWM1) / dbTempDiff;
					}

					newConfig.Slope = (float)Math.Round(dbSlope, 2, MidpointRounding.AwayFromZero);

					// 3. Not supported. Use duty cycle.
					newConfig.DeltaTemperature = 3;

					// 4. Not supported. Boundary of the target zone.
					newConfig.TargetZoneBoundary = 0;
				}

				destinationDatas.Add(newConfig);
			}
		}


		/// <summary>
		/// This routine converts (workload, temperature) pairs to smart fan control config.
		/// Since it is a developing tool, it does not do validation check hard core enough.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		public static void To(
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartFanControlConfig destinationDatas)
		{
			// Local instance declarations.
			int nEnd = 0;
			int nLastDataIndex = 0;
			WorkloadTemperaturePair currentData = null;
			WorkloadTemperaturePair nextData = null;
			WorkloadTemperaturePair nextDataP2 = null;
			WorkloadTemperaturePair lastData = null;
			double dbTemp1 = 0;
			double dbTemp2 = 0;
			double dbPWM1 = 0;
			double dbSlope = 0;
			double dbTempDiff = 0;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.ExtraVectorConfigs.Count > 0)
			{
				destinationDatas.ExtraVectorConfigs.Clear();
			}

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			// Quit if there is less than 5 data in the list of either pwm or temperature.
			if (sourceDatas.Count < 5)
			{
				return;
			}

			nEnd = sourceDatas.Count - 2;
			if (nEnd == 0)
			{
				return;
			}

			// The main FanConfig takes its full-speed temperature from the second-to-last pair,
			// not from the point at i+2. Its slope, however, is still computed from points i+1 and
			// i+2.
			nLastDataIndex = sourceDatas.Count - 2;
			for (int i = 1; i < nEnd; i++)
			{
				currentData = sourceDatas[i];
				if (currentData == null)
				{
					break;
				}

				if (i == 1)
				{
					// First SmartGuardianFanConfig.

					// Atomic error check.
					nextData = sourceDatas[i + 1];
					if (nextData == null)
					{
						break;
					}

					nextDataP2 = sourceDatas[i + 2];
					if (nextDataP2 == null)
					{
						break;
					}

					lastData = sourceDatas[nLastDataIndex];
					if (lastData == null)
					{
						break;
					}

					// 1. Set PWM-
					// Start PWM.
					destinationDatas.FanConfig.StartPWM = 
						Convert.ToByte(SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(currentData.Workload)));

					// Temperature limit of Fan Off.
					destinationDatas.FanConfig.TemperatureLimitValueOfFanOff = 
						Convert.ToByte(Math.Round(currentData.Temperature));

					// Temperature limit of Fan Start
					destinationDatas.FanConfig.TemperatureLimitValueOfFanStart = 
						Convert.ToByte(Math.Round(nextData.Temperature));

					// Temperature limit of Full Speed
					destinationDatas.FanConfig.TemperatureLimitValueOfFanFullSpeed = 
						Convert.ToByte(Math.Round(lastData.Temperature));

					// 3. Calculate slope.
					// Idle pwm.
					dbSlope = 0;
					dbTemp2 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(nextDataP2.Workload));

					// Idle pwm.
					dbPWM1 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(nextData.Workload));

					// Temperature limit of full speed - 
					// Temperature limit of fan start.
					dbTempDiff = nextDataP2.Temperature - nextData.Temperature;
					// Prevent divided by zero.
					if (dbTempDiff > 0)
					{
						dbSlope = (dbTemp2 - dbPWM1) / dbTempDiff;
					}

					destinationDatas.FanConfig.Slope = (float)Math.Round(dbSlope, 2, MidpointRounding.AwayFromZero);

					// 4. Not supported. Use duty cycle.
					destinationDatas.FanConfig.DeltaTemperature = 3;

					// 5. Not supported. Boundary of the target zone.
					destinationDatas.FanConfig.TargetZoneBoundary = 0;

					// 6. Skip the next data.
					i++;
				}
				else
				{
					// The rest of SmartGuardianFanConfigs.

					// Atomic error check.
					nextData = sourceDatas[i + 1];
					if (nextData == null)
					{
						break;
					}

					// 1. Calculate PWM
					// Idle pwm.
					dbSlope = 0;
					dbTemp1 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(nextData.Workload));

					// Idle pwm.
					dbPWM1 = SmartFanDutyCycleConverter.ToPwm(255, Convert.ToSingle(currentData.Workload));

					// Temperature limit of full speed - 
					// Temperature limit of fan start.
					dbTempDiff = nextData.Temperature - currentData.Temperature;
					// Prevent divided by zero.
					if (dbTempDiff > 0)
					{
						dbSlope = (dbTemp1 - dbPWM1) / dbTempDiff;
					}

					// Each extra config begins at the current point's temperature. Its slope runs
					// toward the next point.
					FanExtraVectorConfig newConfig = new FanExtraVectorConfig
					{
						StartLimit = Convert.ToInt32(Math.Round(currentData.Temperature)),
						Slope = (float)Math.Round(dbSlope, 2, MidpointRounding.AwayFromZero),
						TemperatureInputSelection = -1,
						RangeSelection = 0,
						FullLimit = (i == (nEnd - 1)) ? 100 : 0,
					};

					destinationDatas.ExtraVectorConfigs.Add(newConfig);
				}
			}
		}

		/// <summary>
		/// This Call is for fixed mode.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="bProcessorFanControl"></param>
		/// <param name="destinationDatas"></param>
		public static void ToRpmFixedMode(
			SmartFanControlConfig sourceDatas,
			bool bProcessorFanControl,
			ref List<WorkloadTemperaturePair> destinationDatas)
		{
			// Local declarations.
			double dbTemp = 0;
			double dbPWM = 0;
			Dictionary<int, int> tStartPWMsDictionary = null;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			// The fixed-mode chart opens with a zero-workload point at the fan-off temperature. It
			// is followed by a point at the same temperature carrying the start duty, which makes
			// a vertical step.
			destinationDatas.Add(new WorkloadTemperaturePair(
				sourceDatas.FanConfig.TemperatureLimitValueOfFanOff,
				0));

			// Fan config 1
			dbTemp = sourceDatas.FanConfig.TemperatureLimitValueOfFanOff;
			// Here the duty percentage is floored, not rounded, and capped at 100, so a StartPWM
			// of 128 plots as 50.
			dbPWM = Math.Floor(SmartFanDutyCycleConverter.ToPercetage(255, sourceDatas.FanConfig.StartPWM));
			if (dbPWM > 100)
			{
				dbPWM = 100;
			}

			destinationDatas.Add(new WorkloadTemperaturePair(dbTemp, dbPWM));

			// Add other fan configs.
			tStartPWMsDictionary = new Dictionary<int, int>();
			// Each dictionary entry maps a temperature key to a start PWM, and the entries are
			// plotted in the dictionary's enumeration order. When the dictionary is empty, the
			// method returns after only the two opening points, without any full-speed points.
			SmartFanControlConfigConverter.GetStartPWMs(
				sourceDatas,
				ref tStartPWMsDictionary);
			if (tStartPWMsDictionary.Count == 0)
			{
				return;
			}

			foreach (KeyValuePair<int, int> item in tStartPWMsDictionary)
			{
				dbTemp = item.Key;
				dbPWM = Math.Floor(SmartFanDutyCycleConverter.ToPercetage(255, item.Value));
				if (dbPWM > 100)
				{
					dbPWM = 100;
				}

				destinationDatas.Add(new WorkloadTemperaturePair(dbTemp, dbPWM));
			}

			// Delete last data pair.
			destinationDatas.RemoveAt(destinationDatas.Count - 1);

			// Last config.
			destinationDatas.Add(new WorkloadTemperaturePair(
				sourceDatas.FanConfig.TemperatureLimitValueOfFanFullSpeed,
				destinationDatas[destinationDatas.Count - 1].Workload));

			// At this point the list always holds more than one pair, so both guarded additions
			// always run.
			if (destinationDatas.Count > 1)
			{
				destinationDatas.Add(new WorkloadTemperaturePair(
				sourceDatas.FanConfig.TemperatureLimitValueOfFanFullSpeed,
				100));
			}

			if (destinationDatas.Count > 1)
			{
				destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
			}
		}

		/// <summary>
		/// This Call is for fixed mode.
		/// </summary>
		/// <param name="destinationDatas"></param>
		public static void ToFullSpeed(ref List<WorkloadTemperaturePair> destinationDatas)
		{
			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			// These are fixed points for the full-speed preset: a vertical rise from 0 to 100
			// percent at 0 degrees, then a flat line across the whole temperature range.
			destinationDatas.Add(new WorkloadTemperaturePair(
				0, 
				0));

			destinationDatas.Add(new WorkloadTemperaturePair(
				0, 
				100));
			destinationDatas.Add(new WorkloadTemperaturePair(
				20, 
				100));
			destinationDatas.Add(new WorkloadTemperaturePair(
				30, 
				100));
			destinationDatas.Add(new WorkloadTemperaturePair(
				40, 
				100));
			destinationDatas.Add(new WorkloadTemperaturePair(
				50, 
				100));
			destinationDatas.Add(new WorkloadTemperaturePair(
				65, 
				100));
			destinationDatas.Add(new WorkloadTemperaturePair(
				100, 
				100));
		}

		/// <summary>
		/// This Call is for generic mode.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		public static void ToGeneric(
			SmartFanControlConfig sourceDatas,
			ref List<WorkloadTemperaturePair> destinationDatas)
		{
			// Local declarations.
			double dbTemp = 0;
			double dbPWM = 0;
			Dictionary<int, int> tStartPWMsDictionary = null;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			destinationDatas.Add(new WorkloadTemperaturePair(
				sourceDatas.FanConfig.TemperatureLimitValueOfFanOff,
				0));

			// Fan config 1
			dbTemp = sourceDatas.FanConfig.TemperatureLimitValueOfFanOff;
			dbPWM = Math.Floor(SmartFanDutyCycleConverter.ToPercetage(255, sourceDatas.FanConfig.StartPWM));
			if (dbPWM > 100)
			{
				dbPWM = 100;
			}

			destinationDatas.Add(new WorkloadTemperaturePair(dbTemp, dbPWM));

			// Add other fan configs.
			tStartPWMsDictionary = new Dictionary<int, int>();
			SmartFanControlConfigConverter.GetStartPWMs(
				sourceDatas,
				ref tStartPWMsDictionary);
			if (tStartPWMsDictionary.Count == 0)
			{
				return;
			}

			foreach (KeyValuePair<int, int> item in tStartPWMsDictionary)
			{
				dbTemp = item.Key;
				dbPWM = Math.Floor(SmartFanDutyCycleConverter.ToPercetage(255, item.Value));
				if (dbPWM > 100)
				{
					dbPWM = 100;
				}

				destinationDatas.Add(new WorkloadTemperaturePair(dbTemp, dbPWM));
			}

			// Unlike fixed mode, generic mode keeps the last dictionary point and does not remove
			// it.
			if (destinationDatas.Count > 1)
			{
				destinationDatas.Add(new WorkloadTemperaturePair(
				sourceDatas.FanConfig.TemperatureLimitValueOfFanFullSpeed,
				100));
			}

			if (destinationDatas.Count > 1)
			{
				destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
			}
		}
		#region Legacy code
		/// <summary>
		/// This overload provides the functionality to convert Smart Guardian config
		/// to geometric points.
		/// </summary>
		/// <param name="sourceData"></param>
		/// <param name="destinationDatas"></param>
		public static void To(
			SmartGuardianFanConfig sourceData,
			ref List<WorkloadTemperaturePair> destinationDatas)
		{
			// Local instance declarations.
			double			dbTmpValue1			= 0;
			double			dbTmpValue2			= 0;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			// Null check of input parameter.
			if (sourceData == null)
			{
				// i.e. No workload/temperature pair is on the drawing space.
				return;
			}

			// This leading default pair, followed by a start-duty point at 0 degrees, matches the
			// layout the reverse conversion expects.
			destinationDatas.Add(new WorkloadTemperaturePair());

			dbTmpValue1	= 0;
			dbTmpValue2	= Math.Round(
				SmartFanDutyCycleConverter.ToPercetage(
				255, 
				sourceData.StartPWM),
				0);

			destinationDatas.Add(new WorkloadTemperaturePair(dbTmpValue1, dbTmpValue2));

			// The points at 40 and 50 degrees are fixed temperatures, not values taken from the
			// config. If the fan-start temperature is below 50, the points are not in ascending
			// temperature order.
			dbTmpValue1	= 40;
			destinationDatas.Add(new WorkloadTemperaturePair(dbTmpValue1, dbTmpValue2));

			dbTmpValue1	= 50;
			destinationDatas.Add(new WorkloadTemperaturePair(dbTmpValue1, dbTmpValue2));

			dbTmpValue1	= sourceData.TemperatureLimitValueOfFanStart;
			destinationDatas.Add(new WorkloadTemperaturePair(dbTmpValue1, dbTmpValue2));

			// Create Full Coordinate.
			dbTmpValue1	= sourceData.TemperatureLimitValueOfFanStart;
			destinationDatas.Add(new WorkloadTemperaturePair(dbTmpValue1, 100));

			// Add fixed point (100, 100).
			destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
		}
        #endregion Legacy code

        /// <summary>
        /// Convert SmartChart data to SmartGuardian fan configuration.
        /// </summary>
        /// <param name="sourceDatas"></param>
        /// <param name="destinationDatas"></param>
        public static void To(
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartFanDataPointSet destinationDatas)
		{
			// Local instance declarations.
			int				nCount	= 0;

			// Null check of destination.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear existing datapoints.
			if (destinationDatas.DataPoints.Count > 0)
			{
				destinationDatas.DataPoints.Clear();
			}

			// A null source list throws here, because no null check comes before this line. The
			// point count selects the mode: 5 pairs mean fixed mode and 10 mean smart mode. Any
			// other count leaves the destination cleared.
			nCount = sourceDatas.Count;

			if (nCount == 5)
			{
				// Fixed mode.
				ToRpmFixedMode(sourceDatas, ref destinationDatas);
			}
			else if (nCount == 10)
			{
				// Smart mode.
				ToSmartMode(sourceDatas, ref destinationDatas);
			}
        }

		/// <summary>
		/// Convert SmartChart data to SmartGuardian export data.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		public static void To(
			FanConfigMode sourceFanConfigMode,
			SmartFanDataPointSet sourceDatas,
			bool bProcessorFanControl,
			ref List<WorkloadTemperaturePair> destinationDatas)
		{
			// Local instance declarations.
			int nCount = 0;
			double dbTemperature = 0;
			double dbWorkload = 0;
			float fPWM = 255;
			float fRpm = 0;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.Count > 0)
			{
				destinationDatas.Clear();
			}

			nCount = sourceDatas.DataPoints.Count;
			if (nCount == 0)
			{
				return;
			}

			switch (sourceFanConfigMode)
			{
				case FanConfigMode.RPMFixed:
					{
						// Fixed mode expects exactly three data points. With any other count the
						// output stays empty.
						if (nCount == 3)
						{
							// Phase  1.
							dbTemperature = sourceDatas.DataPoints[0].X;
							// Data point Y values hold PWM on the 0..255 scale. They are turned
							// back into floored percentages, so a point at 128 becomes 50.
							dbWorkload = Math.Floor(
								SmartFanDutyCycleConverter.ToPercetage(fPWM,
								(float)sourceDatas.DataPoints[0].Y));
							destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));

							// Phase  2.
							dbTemperature = sourceDatas.DataPoints[1].X;
							dbWorkload = Math.Floor(
								SmartFanDutyCycleConverter.ToPercetage(fPWM,
								(float)sourceDatas.DataPoints[1].Y));
							destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));

							// Phase  3.
							dbTemperature = sourceDatas.DataPoints[2].X;
							// Phase 3 adds two pairs at the same temperature, first at the
							// previous duty and then at the new one, which draws a vertical step.
							destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));

							dbWorkload = Math.Floor(
								SmartFanDutyCycleConverter.ToPercetage(fPWM,
								(float)sourceDatas.DataPoints[2].Y));
							destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));

							// Full Speed.
							destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
						}
					}
					break;

				case FanConfigMode.StairStepping:
					{
						dbTemperature = 0;
						dbWorkload = 0;

						// Idle
						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));

						for (int i = 0; i < nCount; i++)
						{
							dbTemperature = sourceDatas.DataPoints[i].X;
							fRpm = (float)sourceDatas.DataPoints[i].Y;
							dbWorkload = Math.Floor(
								SmartFanDutyCycleConverter.ToPercetage(fPWM, fRpm));

							destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));
						}

						// Full Speed.
						destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
					}
					break;

				case FanConfigMode.RPMCustomized:
					{
						// Customised mode starts its idle point at the first data point's
						// temperature. Stair-step mode starts at 0 degrees.
						dbTemperature = sourceDatas.DataPoints[0].X;
						dbWorkload = 0;

						// Idle
						destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));

						for (int i = 0; i < nCount; i++)
						{
							dbTemperature = sourceDatas.DataPoints[i].X;
							fRpm = (float)sourceDatas.DataPoints[i].Y;
							dbWorkload = Math.Floor(
								SmartFanDutyCycleConverter.ToPercetage(fPWM, fRpm));

							destinationDatas.Add(new WorkloadTemperaturePair(dbTemperature, dbWorkload));
						}

						// Full Speed.
						destinationDatas.Add(new WorkloadTemperaturePair(100, 100));
					}
					break;
			}
		}

		/// <summary>
		/// Convert export data to to SmartChart data.
		/// </summary>
		/// <param name="sourceFanConfigMode"></param>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		public static void To(
			FanConfigMode sourceFanConfigMode, 
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartFanDataPointSet destinationDatas)
		{
			// Local instance declarations.
			int nCount = 0;

			// Null check of destination.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear existing datapoints.
			if (destinationDatas.DataPoints.Count > 0)
			{
				destinationDatas.DataPoints.Clear();
			}

			// A null source list throws here, before the mode-specific helpers get a chance to
			// perform their own null checks.
			nCount = sourceDatas.Count;

			switch (sourceFanConfigMode)
			{
				case FanConfigMode.RPMCustomized:
					if (nCount == 10)
					{
						ToSmartMode(sourceDatas, ref destinationDatas);
					}
					break;

				case FanConfigMode.RPMFixed:
					if (nCount == 5)
					{
						ToRpmFixedMode(sourceDatas, ref destinationDatas);
					}
					break;

				case FanConfigMode.StairStepping:
					{
						ToStairStepMode(sourceDatas, ref destinationDatas);
					}
					break;
			}
		}

		#region Privte static routines
		/// <summary>
		/// This sub call converts source to smart mode data.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		private static void ToSmartMode(
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartFanDataPointSet destinationDatas)
		{
			// Local instance declarations.
			int nCount = 0;
			WorkloadTemperaturePair currentData = null;
			double dbPWM = 0;
			double dbTemperature = 0;
			bool bFailed = false;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.DataPoints.Count > 0)
			{
				destinationDatas.DataPoints.Clear();
			}

			// The mode is set to Generic before validation. Any early return therefore leaves the
			// set marked Generic with no points, and a real mode is assigned only after a
			// successful conversion.
			destinationDatas.Mode = FanConfigMode.Generic;

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			if (sourceDatas.Count != 10)
			{
				return;
			}

			// USER ERROR.
			if (sourceDatas[0].Workload != 0)
			{
				return;
			}

			destinationDatas.Mode = FanConfigMode.Generic;
			nCount = sourceDatas.Count - 1;

			// Ignore first point because it is idle point.
			for (int i = 1; i < nCount; i++)
			{
				// Initialization.
				dbPWM = 0;
				dbTemperature = 0;
				currentData = sourceDatas[i];

				// NULL ERROR
				if (currentData == null)
				{
					bFailed = true;
					break;
				}

				dbTemperature = currentData.Temperature;
				// A workload of 0 or below is stored as PWM 0 and is not converted.
				if (currentData.Workload > 0)
				{
					dbPWM = SmartFanDutyCycleConverter.ToPwm(
						255,
						Convert.ToSingle(currentData.Workload));
				}

				destinationDatas.DataPoints.Add(
					new SmartFanDataPoint(
						dbTemperature,
						dbPWM));
			}

			// A null point in the middle discards every point already added, so the result is all
			// or nothing.
			if (bFailed)
			{
				destinationDatas.DataPoints.Clear();
				destinationDatas.Mode = FanConfigMode.Generic;
				return;
			}

			if (destinationDatas.DataPoints.Count > 0)
			{
				// ALL Good.
				destinationDatas.Mode = FanConfigMode.RPMCustomized;
			}
		}

		/// <summary>
		/// This Call is for fixed mode.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		private static void ToRpmFixedMode(
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartFanDataPointSet destinationDatas)
		{
			// Local instance declarations.
			int nCount = 0;
			WorkloadTemperaturePair currentData = null;
			double dbPWM = 0;
			double dbTemperature = 0;
			bool bFailed = false;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.DataPoints.Count > 0)
			{
				destinationDatas.DataPoints.Clear();
			}

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			if (sourceDatas.Count < 5)
			{
				return;
			}

			destinationDatas.Mode = FanConfigMode.Generic;
			nCount = sourceDatas.Count - 1;

			// Fixed mode keeps the idle point at index 0 and drops only the final pair, so 5 pairs
			// produce 4 data points.
			for (int i = 0; i < nCount; i++)
			{
				// Initialization.
				dbPWM = 0;
				dbTemperature = 0;
				currentData = sourceDatas[i];

				// NULL ERROR
				if (currentData == null)
				{
					// In this method a null point ends the loop without setting the failure flag.
					// The points gathered so far are kept, and the mode still becomes RPMFixed.
					break;
				}

				if (i == 0)
				{
					// Not on the XY line because it is Idle point.
					if (currentData.Temperature != 0)
					{
						bFailed = true;
						break;
					}
					else
					{
						dbTemperature = currentData.Temperature;
						if (currentData.Workload > 0)
						{
							dbPWM = SmartFanDutyCycleConverter.ToPwm(
								255,
								Convert.ToSingle(currentData.Workload));
						}
					}
				}
				else
				{
					if (currentData.Temperature <= 0)
					{
						bFailed = true;
						break;
					}
					else
					{
						dbTemperature = currentData.Temperature;
						if (currentData.Workload > 0)
						{
							// Ignore if PWM of workload is 0.
							dbPWM = SmartFanDutyCycleConverter.ToPwm(
								255,
								Convert.ToSingle(currentData.Workload));
						}
					}
				}

				destinationDatas.DataPoints.Add(
					new SmartFanDataPoint(
						dbTemperature,
						dbPWM));
			}

			if (bFailed)
			{
				destinationDatas.DataPoints.Clear();
				destinationDatas.Mode = FanConfigMode.Generic;
				return;
			}

			if (destinationDatas.DataPoints.Count > 0)
			{
				// ALL Good.
				destinationDatas.Mode = FanConfigMode.RPMFixed;
			}
		}

		/// <summary>
		/// This sub call converts source to Stair Step mode data.
		/// </summary>
		/// <param name="sourceDatas"></param>
		/// <param name="destinationDatas"></param>
		private static void ToStairStepMode(
			List<WorkloadTemperaturePair> sourceDatas,
			ref SmartFanDataPointSet destinationDatas)
		{
			// Local instance declarations.
			int nCount = 0;
			WorkloadTemperaturePair currentData = null;
			double dbPWM = 0;
			double dbTemperature = 0;
			bool bFailed = false;

			// Null check of output parameter.
			if (destinationDatas == null)
			{
				return;
			}

			// Clear output.
			if (destinationDatas.DataPoints.Count > 0)
			{
				destinationDatas.DataPoints.Clear();
			}

			destinationDatas.Mode = FanConfigMode.Generic;

			// Null check of input parameter.
			if (sourceDatas == null)
			{
				return;
			}

			if (sourceDatas.Count != 10)
			{
				return;
			}

			// USER ERROR.
			if (sourceDatas[0].Workload != 0)
			{
				return;
			}

			destinationDatas.Mode = FanConfigMode.Generic;
			nCount = sourceDatas.Count - 1;

			// Ignore first point because it is idle point.
			for (int i = 1; i < nCount; i++)
			{
				// Initialization.
				dbPWM = 0;
				dbTemperature = 0;
				currentData = sourceDatas[i];

				// NULL ERROR
				if (currentData == null)
				{
					bFailed = true;
					break;
				}

				dbTemperature = currentData.Temperature;
				if (currentData.Workload > 0)
				{
					dbPWM = SmartFanDutyCycleConverter.ToPwm(
						255,
						Convert.ToSingle(currentData.Workload));
				}

				destinationDatas.DataPoints.Add(
					new SmartFanDataPoint(
						dbTemperature,
						dbPWM));
			}

			if (bFailed)
			{
				destinationDatas.DataPoints.Clear();
				destinationDatas.Mode = FanConfigMode.Generic;
				return;
			}

			if (destinationDatas.DataPoints.Count > 0)
			{
				// ALL Good.
				destinationDatas.Mode = FanConfigMode.StairStepping;
			}
		}
		#endregion Privte static routines
	}
}
