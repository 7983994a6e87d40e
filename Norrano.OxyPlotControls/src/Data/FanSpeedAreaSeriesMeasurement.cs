/*
 * Holds three numbers for a fan-speed area series, a workload with a minimum and maximum, all
 * starting at zero.
 */
namespace Norrano.OxyPlotControls.Data
{
    using Norrano.EnvironmentControl.Common.HardwareMonitor;


    public class FanSpeedAreaSeriesMeasurement
    {
        #region constructor
        /// <summary>
        /// All three values start at 0 until a caller sets them; the class does not enforce Minimum
        /// not above Maximum.
        /// </summary>
        public FanSpeedAreaSeriesMeasurement()
        {
            Workload = 0;
            Minimum = 0;
            Maximum = 0;
        }
        #endregion constructor

        public double Workload
        {
            get;
            set;
        }
        public double Minimum
        {
            get;
            set;
        }
        public double Maximum
        {
            get;
            set;
        }
    }
}
