/*
 * Maps a sensor type to plot label strings, and a UserControlColor theme to OxyPlot and WPF
 * colors, so that trend panels can be styled consistently. Callers usually get a set of colors
 * from a GetDisplayColor overload and pass them to the ConvertColor4PlotPanel overload that takes
 * the same number of colors, which restyles an existing PlotModel in place. The class has no
 * fields, so its methods share no state and can be called in any order. Most methods return their
 * results through out parameters. The ConvertToOxyColor pair converts between WPF brushes and
 * OxyColor values.
 */
using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.EnvironmentControl.Preferences;
using Norrano.EnvironmentControl.HardwareMonitor;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using System;
using System.Windows.Media;

namespace Norrano.EasyTune.UserControls.Utilities
{
    /// <summary>
    /// Configuraion of Oxyplot panel
    /// </summary>
    class OxyPlotPanelConfig
    {
        /// <summary>
        /// Every out string is first set to empty, which satisfies definite assignment. A sensor
        /// type not handled by the switch therefore returns empty legend, Y title, unit and Y
        /// format, but still gets the time X axis.
        /// </summary>
        public void GetDisplayString(SensorTypes sensorType, out string pLegendTitle, out string pXAxisTitle, out string pXAxisStringFormat, out string pYAxisTitle, out string pYAxisUnit, out string pYAxisStringFormat)
        {
            pLegendTitle = string.Empty;
            pXAxisTitle = string.Empty;
            pYAxisUnit = string.Empty;
            pXAxisStringFormat = string.Empty;
            pYAxisTitle = string.Empty;
            pYAxisStringFormat = string.Empty;

            // These X axis values are the same for every sensor type, including the default case,
            // because the X axis is always time formatted as hours, minutes and seconds.
            pXAxisTitle = "Time";
            pXAxisStringFormat = "HH:mm:ss";

            switch (sensorType)
            {
                case SensorTypes.FAN:
                    // The alignment component -24 left-aligns the name and pads it with spaces to
                    // 24 characters, so "FAN" becomes "FAN" followed by 21 spaces. Voltage and
                    // Clock get no padding.
                    pLegendTitle = string.Format("{0,-24}", sensorType.ToString());
                    pYAxisTitle = "Fan";
                    pYAxisUnit = "RPM";
                    pYAxisStringFormat = string.Empty;
                    break;
                case SensorTypes.Temperature:
                    // A new preferences object is created on every call, so the unit symbol
                    // reflects the preference at the time of the call. A panel built earlier keeps
                    // its old unit until this method is called again.
                    AppPreferences appPreferences = new AppPreferences();
                    // "Temperature" is 11 characters, so the -16 alignment appends 5 spaces.
                    pLegendTitle = string.Format("{0,-16}", sensorType.ToString());
                    pYAxisTitle = "Temperature";
                    pYAxisUnit = appPreferences.IsCelsiusTemperatureUnit() ? "℃" : "℉";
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
                default:
                    break;
            }
        }

        /// <summary>
        /// The text foreground is a fixed gray for every theme. The legend title, the axis titles
        /// and the plot border share one accent color, and the major and minor gridlines share a
        /// darker shade of it. Any theme value other than Green, Orange or Red falls to the blue
        /// default. For example, Orange gives the accent (255,100,0) and gridlines (128,79,33).
        /// </summary>
        public void GetDisplayColor(UserControlColor controlColor, out OxyColor pLegendTitleForeground, out OxyColor pTextForeground, out OxyColor pAxisTitleForeground, out OxyColor pPlotAreaBorderColor, out OxyColor pMajorGridlineColor, out OxyColor pMinorGridlineColor)
        {
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);

            switch (controlColor)
            {
                case UserControlColor.Green:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 225, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    break;
                case UserControlColor.Orange:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 100, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    break;
                case UserControlColor.Red:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 0, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    break;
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
        /// Uses the same accents and gridline shades as the six-color overload, but returns
        /// separate X and Y gridline colors. The X gridlines are fully opaque, while the Y
        /// gridlines use alpha 90 of 255, about 35 percent opacity, on the same RGB. These outputs
        /// match the nine-parameter ConvertColor4PlotPanel, which applies the x colors to the
        /// bottom axis and the y colors to the left axis.
        /// </summary>
        public void GetDisplayColor(UserControlColor controlColor, out OxyColor pLegendTitleForeground, out OxyColor pTextForeground, out OxyColor pAxisTitleForeground, out OxyColor pPlotAreaBorderColor, out OxyColor pxMajorGridlineColor, out OxyColor pxMinorGridlineColor, out OxyColor pyMajorGridlineColor, out OxyColor pyMinorGridlineColor)
        {
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);

            switch (controlColor)
            {
                case UserControlColor.Green:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 225, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    // Only alpha differs from the X gridline color, so the Y grid draws fainter
                    // over the same hue.
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 0, 105, 52);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 0, 105, 52);
                    break;
                case UserControlColor.Orange:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 100, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 128, 79, 33);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 128, 79, 33);
                    break;
                case UserControlColor.Red:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 0, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 170, 0, 0);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 170, 0, 0);
                    break;
                default:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 165, 255);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 165, 255);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 0, 165, 255);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 3, 110, 183);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 3, 110, 183);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 3, 110, 183);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 3, 110, 183);
                    break;

            }
        }

        /// <summary>
        /// Returns the same gray (180,180,180) that both GetDisplayColor overloads give as text
        /// foreground, so separately styled text matches the plot text.
        /// </summary>
        public void GetTextForeground(out OxyColor pTextForeground)
        {
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);
        }

        /// <summary>
        /// Creates a new brush on each call, so the caller can change or freeze it without
        /// affecting brushes returned by other calls.
        /// </summary>
        public void GetTextForeground(out SolidColorBrush pTextForeground)
        {
            pTextForeground = new SolidColorBrush();
            pTextForeground.Color = Color.FromArgb(255, 180, 180, 180);
        }

        /// <summary>
        /// Picks a fully opaque color with random red, green and blue. The upper bound of Next is
        /// exclusive, so each component lies in 0..255 and the byte conversion cannot overflow. A
        /// new Random is created on each call.
        /// </summary>
        public void GetLineSeriesColor(out OxyColor pNewColor)
        {
            Random randomColor = new Random();
            byte a = 255;

            byte r = System.Convert.ToByte(randomColor.Next(0, 256));
            byte g = System.Convert.ToByte(randomColor.Next(0, 256));
            byte b = System.Convert.ToByte(randomColor.Next(0, 256));

            pNewColor = OxyColor.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Maps an index to a fixed palette of 18 opaque colors, indices 0 through 17. Any other
        /// index, including negative ones, gets a random color from the parameterless overload. For
        /// example, index 4 gives (0,100,255) and index 18 gives a random color.
        /// </summary>
        public void GetLineSeriesColor(int colorIndex, out OxyColor pNewColor)
        {
            bool isColor = true;
            byte a = 255;
            byte r = 255;
            byte g = 150;
            byte b = 0;
            // This early assignment equals the case 0 color and satisfies definite assignment for
            // the out parameter before the switch. Every path below overwrites it.
            pNewColor = OxyColor.FromArgb(a, r, g, b);
            switch (colorIndex)
            {
                case 0:
                    r = 255;
                    g = 150;
                    b = 0;
                    break;
                case 1:
                    r = 95;
                    g = 25;
                    b = 255;
                    break;
                case 2:
                    r = 255;
                    g = 225;
                    b = 0;
                    break;
                case 3:
                    r = 255;
                    g = 0;
                    b = 90;
                    break;
                case 4:
                    r = 0;
                    g = 100;
                    b = 255;
                    break;
                case 5:
                    r = 0;
                    g = 255;
                    b = 0;
                    break;

                case 6:
                    r = 255;
                    g = 0;
                    b = 160;
                    break;

                case 7:
                    r = 0;
                    g = 200;
                    b = 255;
                    break;

                case 8:
                    r = 255;
                    g = 255;
                    b = 110;
                    break;

                case 9:
                    r = 100;
                    g = 100;
                    b = 255;
                    break;

                case 10:
                    r = 255;
                    g = 240;
                    b = 170;
                    break;

                case 11:
                    r = 102;
                    g = 0;
                    b = 255;
                    break;

                case 12:
                    r = 0;
                    g = 255;
                    b = 180;
                    break;

                case 13:
                    r = 255;
                    g = 80;
                    b = 255;
                    break;

                case 14:
                    r = 120;
                    g = 255;
                    b = 255;
                    break;

                case 15:
                    r = 0;
                    g = 160;
                    b = 0;
                    break;

                case 16:
                    r = 146;
                    g = 255;
                    b = 139;
                    break;

                case 17:
                    r = 255;
                    g = 160;
                    b = 190;
                    break;

                // isColor is cleared so the check after the switch does not replace the random
                // color with the leftover r, g, b values.
                default:
                    isColor = false;
                    this.GetLineSeriesColor(out pNewColor);
                    break;
            }
            // The palette color is built only once, here, from whichever r, g, b the matching case
            // set.
            if (isColor)
            {
                pNewColor = OxyColor.FromArgb(a, r, g, b);
            }
        }

        /// <summary>
        /// Returns a new WPF brush in the theme's accent color. This is the same RGB the
        /// GetDisplayColor overloads use for legend and axis titles, so WPF content beside a plot
        /// matches it. Unknown theme values fall to the blue default, as they do there.
        /// </summary>
        public void Convert4ContentForeground(UserControlColor controlColor, out SolidColorBrush pNewContentForeground)
        {
            switch (controlColor)
            {
                case UserControlColor.Green:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 125, 225, 0));
                    break;
                case UserControlColor.Orange:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 255, 100, 0));
                    break;
                case UserControlColor.Red:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    break;
                default:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 0, 165, 255));
                    break;

            }
        }

        /// <summary>
        /// Sets colors directly on the given model's properties and on every axis in its Axes
        /// collection. All axes receive the same gridline, title and text colors whatever their
        /// position. Legend text uses the text foreground, not the legend title color. Series
        /// colors are not touched. If Axes is empty, only the border and legend colors change.
        /// </summary>
        public void ConvertColor4PlotPanel(ref PlotModel pPlotPanel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor majorGridlineColor, OxyColor minorGridlineColor)
        {

            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;

            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;
            foreach (Axis axis in pPlotPanel.Axes)
            {
                axis.MajorGridlineColor = majorGridlineColor;
                axis.MinorGridlineColor = minorGridlineColor;
                axis.TitleColor = axisTitleForeground;
                axis.TextColor = textForeground;
            }
        }

        /// <summary>
        /// Only axes positioned at Bottom or Left are restyled. Bottom takes the x gridline colors
        /// and Left takes the y colors. Top and Right axes keep their existing colors entirely,
        /// including their title and text colors. Border and legend handling is the same as in the
        /// six-color overload.
        /// </summary>
        public void ConvertColor4PlotPanel(ref PlotModel pPlotPanel, OxyColor legendTitleForeground, OxyColor textForeground, OxyColor axisTitleForeground, OxyColor plotAreaBorderColor, OxyColor xMajorGridlineColor, OxyColor xMinorGridlineColor, OxyColor yMajorGridlineColor, OxyColor yMinorGridlineColor)
        {

            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;

            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;
            foreach (Axis axis in pPlotPanel.Axes)
            {
                if (axis.Position == AxisPosition.Bottom)
                {
                    axis.MajorGridlineColor = xMajorGridlineColor;
                    axis.MinorGridlineColor = xMinorGridlineColor;
                    axis.TitleColor = axisTitleForeground;
                    axis.TextColor = textForeground;
                }
                else if (axis.Position == AxisPosition.Left)
                {
                    axis.MajorGridlineColor = yMajorGridlineColor;
                    axis.MinorGridlineColor = yMinorGridlineColor;
                    axis.TitleColor = axisTitleForeground;
                    axis.TextColor = textForeground;
                }
            }
        }

        /// <summary>
        /// Converts a WPF brush to an OxyColor. A null brush, or any brush that is not a
        /// SolidColorBrush such as a gradient brush, yields OxyColors.Undefined rather than
        /// throwing, so callers can test for that value.
        /// </summary>
        public OxyColor ConvertToOxyColor(Brush targetBrush)
        {
            OxyPlot.OxyColor result = OxyColors.Undefined;

            if (null == targetBrush)
            {
                return result;
            }

            SolidColorBrush scBrush = targetBrush as SolidColorBrush;

            if (null == scBrush)
            {
                return result;
            }

            Color sourceColor = scBrush.Color;
            // The WPF color components are already bytes, so each conversion keeps its value. For
            // example, a brush colored (255,125,225,0) becomes an OxyColor with the same ARGB.
            result = OxyColor.FromArgb(System.Convert.ToByte(sourceColor.A), System.Convert.ToByte(scBrush.Color.R), System.Convert.ToByte(scBrush.Color.G), System.Convert.ToByte(scBrush.Color.B));

            return result;
        }

        /// <summary>
        /// Despite sharing its name with the overload above, this method converts in the opposite
        /// direction: it builds a new SolidColorBrush from the OxyColor's ARGB components.
        /// Converting a solid brush with the other overload and then back with this one gives a
        /// brush with the same ARGB values.
        /// </summary>
        public Brush ConvertToOxyColor(OxyColor targetBrush)
        {
            SolidColorBrush brush = new SolidColorBrush(
                                                            Color.FromArgb(
                                                                            System.Convert.ToByte(targetBrush.A),
                                                                            System.Convert.ToByte(targetBrush.R),
                                                                            System.Convert.ToByte(targetBrush.G),
                                                                            System.Convert.ToByte(targetBrush.B)
                                                                          )
                                                      );
            return brush;
        }
    }
}
