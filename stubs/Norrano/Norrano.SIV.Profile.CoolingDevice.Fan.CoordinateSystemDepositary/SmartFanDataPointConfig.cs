// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary): the stored
// profile of one fan header on a third-generation board: a data-point curve for each mode, and the mode in use.
using System;
using System.Collections.Generic;

using Norrano.EnvironmentControl.Common.CoolingDevice.Fan;
using Norrano.EnvironmentControl.Common.CoolingDevice.Fan.CoordinateSystem;
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.CoordinateSystemDepositary
{
    public class SmartFanDataPointConfig : ICloneable
    {
        public string Title { get; set; } = string.Empty;

        // The fan follows its curve by software (thermald) rather than by the board's own controller.
        public bool SoftwareOperationMode { get; set; }

        public FanSpeedControlModes ControlMode { get; set; }

        public int TemperatureInputSelection { get; set; }

        public FanConfigMode Mode { get; set; } = FanConfigMode.Smart;

        public List<SmartFanDataPointSet> ModeSettings { get; set; } = new List<SmartFanDataPointSet>();

        // Index in ModeSettings of the curve of that mode; -1 when there is none.
        public int IndexOfModeSettings(FanConfigMode mode)
        {
            return ModeSettings.FindIndex(setting => setting.Mode == mode);
        }

        // Lifts every point of every curve below the duty (PWM 0-255) to it; true when any point moved.
        internal bool LiftTo(double minimumPwm)
        {
            bool bLifted = false;
            foreach (SmartFanDataPointSet set in ModeSettings)
            {
                foreach (SmartFanDataPoint point in set.DataPoints)
                {
                    if (point.Y < minimumPwm)
                    {
                        point.Y = minimumPwm;
                        bLifted = true;
                    }
                }
            }
            return bLifted;
        }

        public object Clone()
        {
            return StoredFile.Copy(this);
        }
    }
}
