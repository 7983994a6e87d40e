// Stand-in for the maker's framework (Norrano.Globalization.Flow): flow rates in litres and US gallons per minute, and
// from a flow indicator's RPM.
using System;

namespace Norrano.Globalization.Flow
{
    public static class FlowUnitConverter
    {
        private const double LitersPerGallon = 3.785411784;

        public static bool IsUnit(FlowUnits unit, string text)
        {
            return string.Equals(text, unit == FlowUnits.GPM ? "GPM" : "LPM", StringComparison.OrdinalIgnoreCase);
        }

        // flowFactor: litres per minute for each RPM of the flow indicator.
        public static double RPMToLPM(double rpm, double flowFactor)
        {
            return rpm * flowFactor;
        }

        public static double RPMToGPM(double rpm, double flowFactor)
        {
            return LPMToGPM(RPMToLPM(rpm, flowFactor));
        }

        public static double LPMToGPM(double lpm)
        {
            return lpm / LitersPerGallon;
        }

        public static double GPMToLPM(double gpm)
        {
            return gpm * LitersPerGallon;
        }
    }
}
