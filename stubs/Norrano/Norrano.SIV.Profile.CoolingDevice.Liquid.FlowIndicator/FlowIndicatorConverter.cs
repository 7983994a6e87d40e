// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator): the flow rate a coolant
// flow indicator's RPM stands for, by the flow factor stored in the flow indicator preferences.
using Norrano.Globalization.Flow;
using Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences;

namespace Norrano.SIV.Profile.CoolingDevice.Liquid.FlowIndicator
{
    public class FlowIndicatorConverter
    {
        public double RPMToLPM(double rpm)
        {
            return FlowUnitConverter.RPMToLPM(rpm, ReadFlowFactor());
        }

        public double RPMToGPM(double rpm)
        {
            return FlowUnitConverter.RPMToGPM(rpm, ReadFlowFactor());
        }

        private static double ReadFlowFactor()
        {
            double flowFactor;
            new FlowIndicatorPreferences().ReadFlowFactor(out flowFactor);
            return flowFactor;
        }
    }
}
