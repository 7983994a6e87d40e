/*
 * Chooses a contrasting annotation colour for a series colour: the red, green and light blue
 * shades listed here map to an electric blue, and the blue and orange shades map to a strike red.
 * To returns an OxyColor for OxyPlot annotations and ToColor returns a WPF Color, and each has its
 * own list of recognised inputs.
 */
using System;

using OxyPlot;

using Norrano.OxyPlotControls.Data.Chart;

using WinColor = System.Windows.Media.Color;

namespace Norrano.OxyPlotControls.Data.Chart
{
    public static class PointAnnotationColorConverter
    {
        #region Methods
        /// <summary>
        /// A match needs every channel to be equal, alpha included; any colour not listed, such as
        /// yellow 255,238,0, falls back to the electric blue. Example: the green 0,200,0 becomes
        /// 0,110,255, and the blue 0,110,255 becomes 255,0,0.
        /// </summary>
        public static OxyColor To(this WinColor sourceColor)
        {
            WinColor StrikeRed = WinColor.FromArgb(0xFF, 0xFF, 0x00, 0x00);
            WinColor BlazeOrange = WinColor.FromArgb(0xFF, 0xFF, 0x20, 0x00);

            WinColor MarioGreen = WinColor.FromArgb(0xFF, 0x00, 0xC8, 0x00);
            WinColor MarioBlue = WinColor.FromArgb(0xFF, 0x87, 0xCE, 0xEB);

            WinColor ElectricBlue = WinColor.FromArgb(0xFF, 0x00, 0x6E, 0xFF);
            WinColor FrenchBlue = WinColor.FromArgb(0xFF, 0x00, 0x5E, 0xFF);
            WinColor AinsleyOrange = WinColor.FromArgb(0xFF, 0xFF, 0x64, 0x00);
            WinColor PumpkinOrangeRYBColor = WinColor.FromArgb(0xFF, 0xFF, 0x74, 0x00);

            OxyColor colorResult = OxyColor.FromArgb(ElectricBlue.A,
                                                     ElectricBlue.R,
                                                     ElectricBlue.G,
                                                     ElectricBlue.B);

            if (WinColor.Equals(sourceColor, StrikeRed) ||
                WinColor.Equals(sourceColor, BlazeOrange) ||
                WinColor.Equals(sourceColor, MarioGreen) ||
                WinColor.Equals(sourceColor, MarioBlue))
            {
                colorResult = OxyColor.FromArgb(ElectricBlue.A,
                                                ElectricBlue.R,
                                                ElectricBlue.G,
                                                ElectricBlue.B);
            }
            else if (WinColor.Equals(sourceColor, ElectricBlue) ||
                     WinColor.Equals(sourceColor, FrenchBlue) ||
                     WinColor.Equals(sourceColor, AinsleyOrange) ||
                     WinColor.Equals(sourceColor, PumpkinOrangeRYBColor))
            {
                colorResult = OxyColor.FromArgb(StrikeRed.A,
                                                StrikeRed.R,
                                                StrikeRed.G,
                                                StrikeRed.B);
            }

            return colorResult;
        }

        /// <summary>
        /// Recognises only four inputs: red and green map to the electric blue, while the electric
        /// blue and the 255,100,0 orange map to red. Anything else, including the other shades that
        /// To accepts, returns the electric blue.
        /// </summary>
        public static WinColor ToColor(WinColor sourceColor)
        {
            WinColor StrikeRed = WinColor.FromArgb(0xFF, 0xFF, 0x00, 0x00);
            WinColor MarioGreen = WinColor.FromArgb(0xFF, 0x00, 0xC8, 0x00);
            WinColor ElectricBlue = WinColor.FromArgb(0xFF, 0x00, 0x6E, 0xFF);
            WinColor AinsleyOrange = WinColor.FromArgb(0xFF, 0xFF, 0x64, 0x00);

            WinColor colorResult = ElectricBlue;

            if (WinColor.Equals(sourceColor, StrikeRed) ||
                WinColor.Equals(sourceColor, MarioGreen))
            {
                colorResult = ElectricBlue;
            }
            else if (WinColor.Equals(sourceColor, ElectricBlue) ||
                     WinColor.Equals(sourceColor, AinsleyOrange))
            {
                colorResult = StrikeRed;
            }

            return colorResult;
        }
        #endregion
    }
}
