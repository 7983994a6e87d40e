/*
 * Supplies the fixed label text, units and colors used to style OxyPlot line charts of sensor
 * readings, and converts colors between OxyPlot and WPF brushes. GetDisplayString provides axis
 * and legend strings for a sensor type. The colors returned by a GetDisplayColor overload are
 * meant for the ConvertColor4PlotPanel overload with the same set of color parameters, which
 * writes them into a PlotModel in place. Line series colors come from a fixed palette indexed by
 * series number, with a random color beyond it. The class has no fields, so its methods can be
 * called in any order.
 */
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.EnvironmentControl.Common.Preferences;
using Norrano.SkinColor;
using OxyPlot;
using OxyPlot.Axes;
using System;
using OxyPlot.Series;
using System.Windows.Media;

namespace ThermalConsole.UserControls.Utilities
{
    internal class OxyPlotPanelConfig
    {
        /// <summary>
        /// Get the pre defined string for linechart x, y axis, etc.
        /// </summary>
        public void GetDisplayString(SensorTypes sensorType, out string pLegendTitle, out string pXAxisTitle, out string pXAxisStringFormat, out string pYAxisTitle, out string pYAxisUnit, out string pYAxisStringFormat)
        {
            // All six outputs are cleared first so every out parameter is assigned even when the
            // switch matches no case; for sensor types other than the four handled below, only the
            // X axis title and format are filled, and the legend and Y axis strings stay empty.
            pLegendTitle = string.Empty;
            pXAxisTitle = string.Empty;
            pYAxisUnit = string.Empty;

            pXAxisStringFormat = string.Empty;
            pYAxisTitle = string.Empty;
            pYAxisStringFormat = string.Empty;

            // The X axis is the same for every sensor type: times shown as 24-hour hours, minutes
            // and seconds.
            pXAxisTitle = "Time";
            pXAxisStringFormat = "HH:mm:ss";
            switch (sensorType)
            {
                case SensorTypes.Fan:
                    // The legend title is left-aligned and padded to 24 characters, so "Fan"
                    // becomes "Fan" followed by 21 spaces; temperature pads to 16, giving
                    // "Temperature" plus 5 spaces, while voltage and clock are not padded.
                    pLegendTitle = string.Format("{0,-24}", sensorType.ToString());
                    pYAxisTitle = "Fan";
                    pYAxisUnit = "RPM";
                    pYAxisStringFormat = string.Empty;
                    break;
                case SensorTypes.Temperature:

                    // The unit symbol comes from a newly created AppPreferences: ℃ when
                    // IsCelsiusTemperatureUnit returns true, ℉ otherwise.
                    AppPreferences appPref = new AppPreferences();

                    pLegendTitle = string.Format("{0,-16}", sensorType.ToString());
                    pYAxisTitle = "Temperature";
                    pYAxisUnit = appPref.IsCelsiusTemperatureUnit() ? "℃" : "℉";
                    pYAxisStringFormat = string.Empty;

                    break;
                case SensorTypes.Voltage:
                    pLegendTitle = sensorType.ToString();
                    pYAxisTitle = "Voltage";
                    pYAxisUnit = "V";
                    pYAxisStringFormat = string.Empty;

                    break;
                case SensorTypes.Clock:
                    pLegendTitle = sensorType.ToString();
                    pYAxisTitle = "Clock";
                    pYAxisUnit = "MHz";
                    pYAxisStringFormat = string.Empty;
                    break;

            }
        }
        /// <summary>
        /// According the GuiAccentColors, return Border, Title and Gridline Colors what OxyPlot need.
        /// </summary>
        public void GetDisplayColor(GuiAccentColors controlColor, out OxyColor pLegendTitleForeground, out OxyColor pTextForeground, out OxyColor pAxisTitleForeground, out OxyColor pPlotAreaBorderColor, out OxyColor pMajorGridlineColor, out OxyColor pMinorGridlineColor)
        {
            // Text for legend entries and axis labels is the same light gray for every accent;
            // titles, border and gridlines follow the accent, with major and minor gridlines
            // sharing one darker shade of it.
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);

            switch (controlColor)
            {
                //GuiAccentColors.Green
                case GuiAccentColors.Green:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 225, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    break;
                //GuiAccentColors.Orange
                case GuiAccentColors.Orange:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 100, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    break;
                //GuiAccentColors.Red
                case GuiAccentColors.Red:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 0, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    break;
                //GuiAccentColors.Cyan
                case GuiAccentColors.Cyan:
                // Cyan and any accent value not listed above share this blue set, so every path
                // assigns all out parameters.
                default:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 165, 255);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 165, 255);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 0, 165, 255);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 3, 110, 183);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 3, 110, 183);
                    break;
            }
        }

        /// <summary>
        /// According the GuiAccentColors, return Border, Title and Gridline Colors what OxyPlot need.
        /// </summary>
        public void GetDisplayColor(GuiAccentColors controlColor, out OxyColor pLegendTitleForeground, out OxyColor pTextForeground, out OxyColor pAxisTitleForeground, out OxyColor pPlotAreaBorderColor, out OxyColor pxMajorGridlineColor, out OxyColor pxMinorGridlineColor, out OxyColor pyMajorGridlineColor, out OxyColor pyMinorGridlineColor)
        {
            // In this overload the border and gridlines are neutral gray whatever the accent, and
            // the Y gridlines use alpha 90 of 255, so they draw partly transparent; only legend
            // and axis titles vary with the accent.
            pTextForeground = OxyColor.FromArgb(255, 125, 125, 125);
            pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 125, 125);
            pxMajorGridlineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pxMinorGridlineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pyMajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);
            pyMinorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);

            switch (controlColor)
            {
                //GuiAccentColors.Green
                case GuiAccentColors.Green:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 200, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 200, 0);
                    break;
                //GuiAccentColors.Orange
                case GuiAccentColors.Orange:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    break;
                //GuiAccentColors.Red
                case GuiAccentColors.Red:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    break;
                //GuiAccentColors.Cyan
                case GuiAccentColors.Cyan:
                // Cyan and any unlisted accent fall through to this blue, which differs from the
                // blue of the first overload.
                default:
                    //Legend title and Axis Title's color
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 110, 255);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 110, 255);
                    break;
            }
        }


        /// <summary>
        /// The same light gray as the first GetDisplayColor overload's text color, as an OxyColor;
        /// the overload below gives it as a WPF brush.
        /// </summary>
        public void GetTextForeground(out OxyColor pTextForeground)
        {
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);
        }

        public void GetTextForeground(out System.Windows.Media.SolidColorBrush pTextForeground)
        {
            pTextForeground = new System.Windows.Media.SolidColorBrush();
            pTextForeground.Color = System.Windows.Media.Color.FromArgb(255, 180, 180, 180);
        }

        public void GetLineSeriesColor(out OxyColor pNewColor)
        {
            // Random.Next excludes its upper bound, so each channel falls in 0–255 and ToByte
            // cannot overflow; alpha stays fully opaque, and a new Random is created on each call.
            Random r = new Random();

            byte a = 255;
            byte R = System.Convert.ToByte(r.Next(0, 256));
            byte G = System.Convert.ToByte(r.Next(0, 256));
            byte B = System.Convert.ToByte(r.Next(0, 256));

            pNewColor = OxyColor.FromArgb(a, R, G, B);
        }

        public void GetLineSeriesColor(int colorIndex, out OxyColor pNewColor)
        {
            // boolNormal records whether the palette supplied the color; the default branch clears
            // it so the random color written by the other overload is not overwritten below.
            bool boolNormal = true;
            byte a = 255;
            byte R = 255, G = 150, B = 0;
            // This assignment satisfies definite assignment for the out parameter, since the
            // compiler cannot tell that the conditional assignment below always runs on palette
            // paths.
            pNewColor = OxyColor.FromArgb(a, R, G, B);

            switch (colorIndex)
            {
                // Indices 0 to 17 map to fixed opaque colors; for example colorIndex 4 gives (0,
                // 100, 255).
                case 0:
                          R = 255; G = 150; B = 0;
                break;
                case 1:
                          R = 95; G = 25; B = 255;
                break;
                case 2:
                          R = 255; G = 225; B = 0;
                break;
                 case 3:
                          R = 255; G = 0; B = 90;
                break;
                 case 4:
                          R = 0; G = 100; B = 255;
                break;
                 case 5:
                          R = 0; G = 255; B = 0;
                break;
                 case 6:
                          R = 255; G = 0; B = 160;
                break;
                 case 7:
                          R = 0; G = 200; B = 255;
                break;
                 case 8:
                          R = 255; G = 255; B = 110;
                break;
                 case 9:
                        R = 100; G = 100; B = 255;
                break;
                 case 10:
                          R = 255; G = 240; B = 170;
                break;
                 case 11:
                          R = 102; G = 0; B = 255;
                break;
                 case 12:
                          R = 0; G = 255; B = 180;
                break;
                 case 13:
                          R = 255; G = 80; B = 255;
                break;
                 case 14:
                          R = 120; G = 255; B = 255;
                break;
                 case 15:
                          R = 0; G = 160; B = 0;
                break;
                 case 16:
                          R = 146; G = 255; B = 139;
                break;
                 case 17:
                          R = 255; G = 160; B = 190;
                break;

                // Indices 18 and above, and any negative index, reach this branch and get a random
                // color instead of a palette entry.
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 29:
                case 30:
                case 31:
                default:
                boolNormal = false;
                GetLineSeriesColor(out pNewColor);
                break;
            }

            if (boolNormal)
            {
                pNewColor = OxyColor.FromArgb(a, R, G, B);
            }

        }
        /// <summary>
        /// According the GuiAccentColors, return new ContentForeground that UI need.
        /// </summary>
        public void Convert4ContentForeground(GuiAccentColors controlColor, out System.Windows.Media.SolidColorBrush pNewContentForeground)
        {
            // These colors equal the legend and axis title colors of the first GetDisplayColor
            // overload for the same accent, so WPF content text matches the chart titles.
            switch (controlColor)
            {
                //GuiAccentColors.Green
                case GuiAccentColors.Green:
                    pNewContentForeground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 125, 225, 0));
                    break;
                //GuiAccentColors.Orange
                case GuiAccentColors.Orange:
                    pNewContentForeground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 100, 0));
                    break;
                //GuiAccentColors.Red
                case GuiAccentColors.Red:
                    pNewContentForeground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    break;
                //GuiAccentColors.Cyan
                case GuiAccentColors.Cyan:
                default:
                    pNewContentForeground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 165, 255));
                    break;
            }
        }

        /// <summary>
        /// Convert the Border, Title and Gridline Colors of pPlotPanel what OxyPlot can use.
        /// </summary>
        public void ConvertColor4PlotPanel(ref PlotModel pPlotPanel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor majorGridlineColor, OxyColor minorGridlineColor)
        {
            // The PlotModel is changed in place: every axis, whatever its position, gets the same
            // gridline, title and text colors, and legend entries use the text color.
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            foreach (OxyPlot.Axes.Axis axis in pPlotPanel.Axes)
            {
                axis.MajorGridlineColor = majorGridlineColor;
                axis.MinorGridlineColor = minorGridlineColor;
                axis.TitleColor = axisTitleForeground;
                axis.TextColor = textForeground;
            }
        }

        /// <summary>
        /// Convert the Border, Title and Gridline Colors of pPlotPanel what OxyPlot can use.
        /// </summary>
        public void ConvertColor4PlotPanel(ref PlotModel pPlotPanel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor, OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor)
        {
            // X and Y colors are told apart by axis position: only Bottom axes get the X gridline
            // colors and only Left axes the Y ones, while axes at Top or Right keep their current
            // colors.
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            foreach (OxyPlot.Axes.Axis axis in pPlotPanel.Axes)
            {
                if (axis.Position == AxisPosition.Bottom)
                {
                    axis.MajorGridlineColor = xMajorGridlineColor;
                    axis.MinorGridlineColor = xMinorGridlineColor;
                    axis.TitleColor = axisTitleForeground;
                    axis.TextColor = textForeground;
                }
                else if(axis.Position == AxisPosition.Left)
                {
                    axis.MajorGridlineColor = yMajorGridlineColor;
                    axis.MinorGridlineColor = yMinorGridlineColor;
                    axis.TitleColor = axisTitleForeground;
                    axis.TextColor = textForeground;
                }
            }
        }

        /// <summary>
        /// Convert Brush to OxyPlot.OxyColor 
        /// </summary>
        /// <param name="targetBrush"></param>
        /// <returns></returns>
        public OxyColor ConvertToOxyColor(System.Windows.Media.Brush targetBrush)
        {
            // A brush that is not a SolidColorBrush, including null (the as-cast then yields
            // null), returns OxyColors.Undefined instead of a color.
            OxyColor oxyColor = OxyColors.Undefined;

            System.Windows.Media.SolidColorBrush sourceColor = targetBrush as System.Windows.Media.SolidColorBrush;
            if (sourceColor == null)
            {
                return oxyColor;
            }

            System.Windows.Media.Color mediaColor = sourceColor.Color;

            // Channels are copied one to one, so a brush of ARGB (255, 0, 165, 255) becomes an
            // OxyColor with the same four values, alpha included.
            oxyColor = OxyColor.FromArgb(
                 System.Convert.ToByte(mediaColor.A),
                 System.Convert.ToByte(sourceColor.Color.R),
                 System.Convert.ToByte(sourceColor.Color.G),
                 System.Convert.ToByte(sourceColor.Color.B));

            return oxyColor;
        }

        /// <summary>
        /// Convert OxyPlot.OxyColor to Brush
        /// </summary>
        /// <param name="targetBrush"></param>
        /// <returns></returns>
        public System.Windows.Media.Brush ConvertToOxyColor(OxyColor targetBrush)
        {
            
            // This overload shares its name with the one above but goes the other way, building a
            // new SolidColorBrush from the OxyColor's alpha, red, green and blue.
            System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(
                 System.Convert.ToByte(targetBrush.A),
                 System.Convert.ToByte(targetBrush.R),
                 System.Convert.ToByte(targetBrush.G),
                 System.Convert.ToByte(targetBrush.B)));

            return brush;
        }
    }
}
