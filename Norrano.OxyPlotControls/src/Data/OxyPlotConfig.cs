/*
 * Supplies the display settings for hardware-sensor line charts drawn with OxyPlot: per-sensor
 * axis titles, units and padded legend names, accent-dependent color sets, fixed or random series
 * colors, and conversion between WPF brushes and OxyColor values. A caller typically takes a pad
 * width from GetAddPadRightLength4LegendTitle, passes it to GetDisplayString, picks colors with a
 * GetDisplayColor or GetDisplayAccentColor overload, and applies them to a PlotModel with the
 * ConvertColor4PlotPanel overload of the same shape. OxyPlotFind later finds series again by title
 * and Tag, and axes by position and by the unit strings that GetDisplayString hands out.
 * PlotViewPort and LinearAxisViewPortY carry default view maximums per sensor type. No state is
 * kept between calls; every method works only on its arguments.
 */
namespace Norrano.OxyPlotControls.Data
{
    using Norrano.EnvironmentControl.Common.HardwareMonitor;
    using Norrano.Globalization;
    using Norrano.OxyPlotControls.Data;
    using Norrano.SkinColor;
    using OxyPlot;
    using OxyPlot.Axes;
    using System;
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>
    /// <para>OxyPlotPanelConfig</para>
    /// <para>OxyPlotPanel的相關設定。</para>
    /// </summary>
    public class OxyPlotPanelConfig
    {
        #region public methods

        /// <summary>
        /// <para>GetDisplayString</para>
        /// <para>依傳入參數取得OxyPlotPanel的連線名稱、X軸以及Y軸的標題、單位以及格式化字串。</para>
        /// <para>整個用法是：先用GetAddPadRightLength4LegendTitle取得padRight的預設長度，再用此FUNCTION的overload方法來取得相關資訊。</para>
        /// <para>如此，可以在多條連線時，將連線名稱的字串長度一致化。</para>
        /// <para>If the function succeeds, the return value is true. If an error occurs, the return value is false.</para>
        /// </summary>
        /// <param name="sensorType">SensorType type.</param>
        /// <param name="pLegendTitle">Output: OxyPlotPanel的連線名稱。</param>
        /// <param name="pXAxisTitle">Output: OxyPlotPanel的X軸標題。</param>
        /// <param name="pXAxisStringFormat">Output: OxyPlotPanel的X軸格式化字串。</param>
        /// <param name="pYAxisTitle">Output: OxyPlotPanel的Y軸標題。</param>
        /// <param name="pYAxisUnit">Output: OxyPlotPanel的Y軸單位。</param>
        /// <param name="pYAxisStringFormat">Output: OxyPlotPanel的Y軸格式化字串。</param>
        /// <returns></returns>
        public bool GetDisplayString(
            SensorTypes sensorType,
            out string pLegendTitle,
            out string pXAxisTitle,
            out string pXAxisStringFormat,
            out string pYAxisTitle,
            out string pYAxisUnit,
            out string pYAxisStringFormat)
        {
            int nLengthOfLegendTitle = 0;

            // Padding is switched off in the call below, so this width is only passed along and
            // never applied; for Fan it is 3, the length of "Fan".
            nLengthOfLegendTitle = sensorType.ToString().Length;

            // With padding off, the legend title is the bare enum name, and the return value and
            // all outputs are those of the full overload.
            return GetDisplayString(
                sensorType,
                false,
                nLengthOfLegendTitle,
                out pLegendTitle,
                out pXAxisTitle,
                out pXAxisStringFormat,
                out pYAxisTitle,
                out pYAxisUnit,
                out pYAxisStringFormat);
        }

        /// <summary>
        /// <para>GetDisplayString</para>
        /// <para>依傳入參數取得OxyPlotPanel的連線名稱、X軸以及Y軸的標題、單位以及格式化字串。</para>
        /// <para>整個用法是：先用GetAddPadRightLength4LegendTitle取得padRight的預設長度，再用此FUNCTION的overload方法來取得相關資訊。</para>
        /// <para>如此，可以在多條連線時，將連線名稱的字串長度一致化。</para>
        /// <para>If the function succeeds, the return value is true. If an error occurs, the return value is false.</para>
        /// </summary>
        /// <param name="sensorType">SensorType type.</param>
        /// <param name="bLegendTitleAddPadRight">bool value. 是否LegendTitle需要做PadRight處理。</param>
        /// <param name="legendTitleTotalWidth">假如bLegendTitleAddPadRight是true，則以此int為padRight的設定。</param>
        /// <param name="pLegendTitle">Output: OxyPlotPanel的連線名稱。</param>
        /// <param name="pXAxisTitle">Output: OxyPlotPanel的X軸標題。</param>
        /// <param name="pXAxisStringFormat">Output: OxyPlotPanel的X軸格式化字串。</param>
        /// <param name="pYAxisTitle">Output: OxyPlotPanel的Y軸標題。</param>
        /// <param name="pYAxisUnit">Output: OxyPlotPanel的Y軸單位。</param>
        /// <param name="pYAxisStringFormat">Output: OxyPlotPanel的Y軸格式化字串。</param>
        /// <returns></returns>
        public bool GetDisplayString(
            SensorTypes sensorType,
            bool bLegendTitleAddPadRight,
            int legendTitleTotalWidth,
            out string pLegendTitle,
            out string pXAxisTitle,
            out string pXAxisStringFormat,
            out string pYAxisTitle,
            out string pYAxisUnit,
            out string pYAxisStringFormat)
        {
            bool bExecutingResult = false;
            // Stays null unless the Temperature or WaterFlow case runs, so the finally block
            // disposes it only when one was created; at most one instance exists per call.
            MeasurementSystemManagement doMeasurementSetting = null;

            // Every output starts empty so each out parameter is assigned even if an exception
            // skips the try body.
            pLegendTitle = string.Empty;
            pXAxisTitle = string.Empty;
            pYAxisUnit = string.Empty;
            pXAxisStringFormat = string.Empty;
            pYAxisTitle = string.Empty;
            pYAxisStringFormat = string.Empty;


            try
            {
                // The X axis always shows time of day in 24-hour form, whatever the sensor type.
                pXAxisTitle = "Time";
                pXAxisStringFormat = "HH:mm:ss";
                // Example: Fan with padding on and width 68 gives "Fan" followed by 65 spaces, so
                // legends of several series line up. A width no larger than the name leaves it
                // unchanged; a negative width makes PadRight throw ArgumentOutOfRangeException,
                // which the catch turns into false while pXAxisTitle and pXAxisStringFormat keep
                // the values already set above.
                pLegendTitle = bLegendTitleAddPadRight ? sensorType.ToString().PadRight(legendTitleTotalWidth) : sensorType.ToString();

                switch (sensorType)
                {
                    case SensorTypes.Fan:
                        pYAxisTitle = sensorType.ToString();
                        pYAxisUnit = "RPM";
                        pYAxisStringFormat = string.Empty;
                        break;
                    case SensorTypes.Temperature:
                        doMeasurementSetting = new MeasurementSystemManagement();
                        pYAxisTitle = sensorType.ToString();
                        // The unit follows the user's current measurement setting, and the
                        // temperature case of OxyPlotFind.IndexOfAxes accepts either symbol, so an
                        // axis built with this unit is found after the setting changes.
                        pYAxisUnit = doMeasurementSetting.IsCelsiusTemperatureUnit() ? "℃" : "℉";
                        pYAxisStringFormat = string.Empty;
                        break;
                    case SensorTypes.Voltage:
                        pYAxisTitle = sensorType.ToString();
                        pYAxisUnit = "V";
                        pYAxisStringFormat = string.Empty;
                        break;
                    case SensorTypes.Clock:
                        // The literal title gives the same text as the enum name of Clock. The
                        // unit "MHz" contains "Hz", which is what IndexOfAxes looks for when it
                        // searches for a clock axis.
                        pYAxisTitle = "Clock";
                        pYAxisUnit = "MHz";
                        pYAxisStringFormat = string.Empty;
                        break;
                    case SensorTypes.WaterFlow:
                        pYAxisTitle = sensorType.ToString();
                        doMeasurementSetting = new MeasurementSystemManagement();
                        // Liters or gallons per minute depending on the measurement setting read
                        // at the time of this call.
                        pYAxisUnit = doMeasurementSetting.IsFlowRateUnit4LiterPerMinute() ? "LPM" : "GPM";
                        pYAxisStringFormat = string.Empty;
                        break;
                    case SensorTypes.Power:
                        pYAxisTitle = sensorType.ToString();
                        pYAxisUnit = "W";
                        pYAxisStringFormat = string.Empty;
                        break;
                    default:
                        // Any other sensor type reuses the legend title, padding included, as its
                        // Y title and gets no unit; IndexOfAxes skips axes without a unit, so it
                        // never finds such an axis by sensor type.
                        pYAxisTitle = pLegendTitle;
                        pYAxisUnit = string.Empty;
                        pYAxisStringFormat = string.Empty;
                        break;
                }

                bExecutingResult = true;
            }
            catch
            {
                // Any exception in the try body, including one from the measurement settings
                // object, gives false; outputs already assigned keep their values.
                bExecutingResult = false;
            }
            finally
            {
                // Runs on success and failure alike, so the settings object is released even when
                // reading a unit throws.
                if (doMeasurementSetting != null)
                {
                    doMeasurementSetting.Dispose();
                }
            }

            return bExecutingResult;
        }

        /// <summary>
        /// <para>GetAddPadRightLength4LegendTitle</para>
        /// <para>取得當LegendTitle需要做PadRight處理時的相關長度設定。</para>
        /// <para>If the function succeeds, the return value is true. If an error occurs, the return value is false.</para>
        /// </summary>
        /// <param name="sensorType">SensorType type.</param>
        /// <param name="pPadRightTotalWidth">Output: PadRight的長度設定。</param>
        /// <returns></returns>
        public bool GetAddPadRightLength4LegendTitle(
            SensorTypes sensorType,
            out int pPadRightTotalWidth)
        {
            // Written first because an out parameter must be assigned on every path.
            pPadRightTotalWidth = 0;

            switch (sensorType)
            {
                case SensorTypes.Voltage:
                    pPadRightTotalWidth = 65;
                    break;
                case SensorTypes.Temperature:
                    pPadRightTotalWidth = 58;
                    break;
                case SensorTypes.Fan:
                    pPadRightTotalWidth = 68;
                    break;
                case SensorTypes.WaterFlow:
                    pPadRightTotalWidth = 67;
                    break;
                // Clock, Power, Unknown and any other value share the widest width, 68.
                default:
                    pPadRightTotalWidth = 68;
                    break;
            }

            // Every branch sets a positive width, so this always returns true.
            return (pPadRightTotalWidth > 0);
        }

        /// <summary>
        /// <para>GetDisplayColor</para>
        /// <para>依傳入的控制項體色，取得OxyPlotPanel的LegendTitle以及Axis Title的顏色設定。</para>
        /// <para>整個用法是：先用GetTextForeground取得text的色盤。</para>
        /// </summary>
        /// <param name="controlColor">GuiAccentColors.</param>
        /// <param name="pLegendTitleForeground">Output: OxyPlotPanel的LegendTitle的顏色設定。</param>
        /// <param name="pTextForeground">Output: OxyPlotPanel的Text的顏色設定。</param>
        /// <param name="pAxisTitleForeground">Output: OxyPlotPanel的Axis Title的顏色設定。</param>
        /// <param name="pPlotAreaBorderColor">Output: OxyPlotPanel的Plot Area Border的顏色設定。</param>
        /// <param name="pMajorGridlineColor">Output: OxyPlotPanel的Major Gridline的顏色設定。</param>
        /// <param name="pMinorGridlineColor">Output: OxyPlotPanel的Minor Gridline的顏色設定。</param>
        public void GetDisplayColor(
            GuiAccentColors controlColor,
            out OxyColor pLegendTitleForeground,
            out OxyColor pTextForeground,
            out OxyColor pAxisTitleForeground,
            out OxyColor pPlotAreaBorderColor,
            out OxyColor pMajorGridlineColor,
            out OxyColor pMinorGridlineColor)
        {
            // The same neutral text color that GetTextForeground returns, so chart text matches
            // other text that uses it.
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);

            // Each accent sets one bright color shared by the legend title, the axis titles and
            // the plot border, and one darker color shared by both gridline outputs.
            switch (controlColor)
            {
                case GuiAccentColors.BlueGreen:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 225, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    break;
                case GuiAccentColors.Gold:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 100, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    break;
                case GuiAccentColors.Crimson:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 0, 0);
                    pMajorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pMinorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    break;
                case GuiAccentColors.DodgerBlue:
                // DodgerBlue and any value not listed above fall through to the same colors.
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
        /// <para>GetDisplayColor</para>
        /// <para>依傳入的控制項體色，取得OxyPlotPanel的LegendTitle以及Axis Title的顏色設定。</para>
        /// <para>整個用法是：先用GetTextForeground取得text的色盤。</para>
        /// </summary>
        /// <param name="controlColor">GuiAccentColors.</param>
        /// <param name="pLegendTitleForeground">Output: OxyPlotPanel的LegendTitle的顏色設定。</param>
        /// <param name="pTextForeground">Output: OxyPlotPanel的Text的顏色設定。</param>
        /// <param name="pAxisTitleForeground">Output: OxyPlotPanel的Axis Title的顏色設定。</param>
        /// <param name="pPlotAreaBorderColor">Output: OxyPlotPanel的Plot Area Border的顏色設定。</param>
        /// <param name="pxMajorGridlineColor">Output: OxyPlotPanel的X Axis Major Gridline的顏色設定。</param>
        /// <param name="pxMinorGridlineColor">Output: OxyPlotPanel的X Axis Minor Gridline的顏色設定。</param>
        /// <param name="pyMajorGridlineColor">Output: OxyPlotPanel的Y Axis Major Gridline的顏色設定。</param>
        /// <param name="pyMinorGridlineColor">Output: OxyPlotPanel的Y Axis Minor Gridline的顏色設定。</param>
        public void GetDisplayColor(
            GuiAccentColors controlColor,
            out OxyColor pLegendTitleForeground,
            out OxyColor pTextForeground,
            out OxyColor pAxisTitleForeground,
            out OxyColor pPlotAreaBorderColor,
            out OxyColor pxMajorGridlineColor,
            out OxyColor pxMinorGridlineColor,
            out OxyColor pyMajorGridlineColor,
            out OxyColor pyMinorGridlineColor)
        {
            // In this overload only the two title colors follow the accent. Text, border and X
            // gridlines are a fixed opaque gray, darker than GetTextForeground's 180, and the Y
            // gridlines use the same gray at alpha 90 of 255, about 35% opacity, so horizontal
            // lines look fainter than vertical ones.
            pTextForeground = OxyColor.FromArgb(255, 125, 125, 125);
            pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 125, 125);
            pxMajorGridlineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pxMinorGridlineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pyMajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);
            pyMinorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);

            // The accent title colors here match the six-output overload except for BlueGreen and
            // DodgerBlue, which use different values.
            switch (controlColor)
            {
                case GuiAccentColors.BlueGreen:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 200, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 200, 0);
                    break;
                case GuiAccentColors.Gold:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    break;
                case GuiAccentColors.Crimson:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    break;
                case GuiAccentColors.DodgerBlue:
                // DodgerBlue and any unlisted value share these colors.
                default:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 0, 110, 255);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 0, 110, 255);
                    break;
            }
        }

        /// <summary>
        /// <para>GetDisplayAccentColor</para>
        /// <para>依傳入的控制項體色，取得OxyPlotPanel的LegendTitle、Text、Axis Title、Plot Area Border、Major以及Minor Gridline的顏色設定。</para>
        /// </summary>
        /// <param name="controlColor">GuiAccentColors.</param>
        /// <param name="pLegendTitleForeground">Output: OxyPlotPanel的LegendTitle的顏色設定。</param>
        /// <param name="pTextForeground">Output: OxyPlotPanel的Text的顏色設定。</param>
        /// <param name="pAxisTitleForeground">Output: OxyPlotPanel的Axis Title的顏色設定。</param>
        /// <param name="pPlotAreaBorderColor">Output: OxyPlotPanel的Plot Area Border的顏色設定。</param>
        /// <param name="pxMajorGridlineColor">Output: OxyPlotPanel的X Axis Major Gridline的顏色設定。</param>
        /// <param name="pxMinorGridlineColor">Output: OxyPlotPanel的X Axis Minor Gridline的顏色設定。</param>
        /// <param name="pyMajorGridlineColor">Output: OxyPlotPanel的Y Axis Major Gridline的顏色設定。</param>
        /// <param name="pyMinorGridlineColor">Output: OxyPlotPanel的Y Axis Minor Gridline的顏色設定。</param>
        public void GetDisplayAccentColor(
            GuiAccentColors controlColor,
            out OxyColor pLegendTitleForeground,
            out OxyColor pTextForeground,
            out OxyColor pAxisTitleForeground,
            out OxyColor pPlotAreaBorderColor,
            out OxyColor pxMajorGridlineColor,
            out OxyColor pxMinorGridlineColor,
            out OxyColor pyMajorGridlineColor,
            out OxyColor pyMinorGridlineColor)
        {
            // Uses the same accent colors as the six-output GetDisplayColor for titles and border,
            // but gives the X and Y gridlines separate outputs: X gridlines opaque, Y gridlines
            // the same hue at alpha 90 of 255. Text stays the gray used by the eight-output
            // GetDisplayColor, not GetTextForeground's lighter value.
            pTextForeground = OxyColor.FromArgb(255, 125, 125, 125);

            switch (controlColor)
            {
                case GuiAccentColors.BlueGreen:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 125, 225, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 125, 225, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 0, 105, 52);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 0, 105, 52);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 0, 105, 52);
                    break;
                case GuiAccentColors.Gold:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 100, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 100, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 128, 79, 33);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 128, 79, 33);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 128, 79, 33);
                    break;
                case GuiAccentColors.Crimson:
                    pLegendTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pAxisTitleForeground = OxyColor.FromArgb(255, 255, 0, 0);
                    pPlotAreaBorderColor = OxyColor.FromArgb(255, 255, 0, 0);
                    pxMajorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pxMinorGridlineColor = OxyColor.FromArgb(255, 170, 0, 0);
                    pyMajorGridlineColor = OxyColor.FromArgb(90, 170, 0, 0);
                    pyMinorGridlineColor = OxyColor.FromArgb(90, 170, 0, 0);
                    break;
                case GuiAccentColors.DodgerBlue:
                // DodgerBlue and any unlisted value share these colors.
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
        /// <para>GetTextForeground</para>
        /// <para>依傳入參數取得顏色設定(該顏色設定是PlotPanel的文件套用色)。</para>
        /// </summary>
        /// <param name="pTextForeground">Output: OxyPlotPanel的Font Color。</param>
        public void GetTextForeground(out OxyColor pTextForeground)
        {
            // The same ARGB value as the brush overload below, so OxyPlot text and WPF text can
            // use one color.
            pTextForeground = OxyColor.FromArgb(255, 180, 180, 180);
        }

        /// <summary>
        /// <para>GetTextForeground</para>
        /// <para>依傳入參數取得顏色設定(該顏色設定是PlotPanel的文件套用色)。</para>
        /// </summary>
        /// <param name="pTextForeground">Output: OxyPlotPanel的Font Color。</param>
        public void GetTextForeground(out SolidColorBrush pTextForeground)
        {
            // A new brush is created on every call, so a caller may change or freeze it without
            // affecting any other caller.
            pTextForeground = new SolidColorBrush();
            pTextForeground.Color = Color.FromArgb(255, 180, 180, 180);
        }

        /// <summary>
        /// <para>GetLineSeriesColor</para>
        /// <para>產生一個OxyColor物件。</para>
        /// </summary>
        /// <param name="pNewColor">Output: 隨機產生的顏色(OxyColor)。</param>
        public void GetLineSeriesColor(out OxyColor pNewColor)
        {
            // Next(0, 256) excludes its upper bound, so each channel lies in 0 to 255 and
            // Convert.ToByte cannot overflow.
            Random doRandom = new Random();
            // Series colors are always fully opaque; only red, green and blue vary.
            byte bAplda = 255;
            byte bRed = Convert.ToByte(doRandom.Next(0, 256));
            byte bGreen = Convert.ToByte(doRandom.Next(0, 256));
            byte bBlue = Convert.ToByte(doRandom.Next(0, 256));

            pNewColor = OxyColor.FromArgb(bAplda, bRed, bGreen, bBlue);
        }

        /// <summary>
        /// <para>GetLineSeriesColor</para>
        /// <para>產生一個OxyColor物件(指定顏色)。假如違反範圍時，會執行GetLineSeriesColor(out OxyColor pNewColor)。</para>
        /// </summary>
        /// <param name="colorIndex">Input: 欲取得的顏色色碼位置(Index of Color)。</param>
        /// <param name="pNewColor">Output: 隨機產生的顏色(OxyColor)。</param>
        public void GetLineSeriesColor(int colorIndex, out OxyColor pNewColor)
        {
            bool bReuslt = true;
            byte bAplda = 255;
            byte bRed = 255;
            byte bGreen = 150;
            byte bBlue = 0;

            // This early assignment keeps the out parameter definitely assigned for the compiler,
            // because the default branch sets it through another call and the final assignment
            // below is conditional.
            pNewColor = OxyColor.FromArgb(bAplda, bRed, bGreen, bBlue);

            // Indexes 0 to 17 select a fixed palette so that the same index always gives the same
            // color; any other value, negative ones included, gives a random color. Example: 4
            // gives ARGB (255, 0, 100, 255), while 18 goes to the default branch.
            switch (colorIndex)
            {
                case 0:
                    // Dodger Orange.
                    bRed = 255;
                    bGreen = 150;
                    bBlue = 0;
                    break;
                case 1:
                    // Dodger Purple.
                    bRed = 95;
                    bGreen = 25;
                    bBlue = 255;
                    break;
                case 2:
                    // Dodger Yellow.
                    bRed = 255;
                    bGreen = 225;
                    bBlue = 0;
                    break;
                case 3:
                    // Dodger Crimson.
                    bRed = 255;
                    bGreen = 0;
                    bBlue = 90;
                    break;
                case 4:
                    // Dodger Blue.
                    bRed = 0;
                    bGreen = 100;
                    bBlue = 255;
                    break;
                case 5:
                    // Dodger Green.
                    bRed = 0;
                    bGreen = 255;
                    bBlue = 0;
                    break;
                case 6:
                    // Dodger Rose.
                    bRed = 255;
                    bGreen = 0;
                    bBlue = 160;
                    break;
                case 7:
                    // Dodger Cyan.
                    bRed = 0;
                    bGreen = 200;
                    bBlue = 255;
                    break;
                case 8:
                    // Dodger Banana.
                    bRed = 255;
                    bGreen = 255;
                    bBlue = 110;
                    break;
                case 9:
                    // Dodger Indigo.
                    bRed = 100;
                    bGreen = 100;
                    bBlue = 255;
                    break;
                case 10:
                    bRed = 255;
                    bGreen = 240;
                    bBlue = 170;
                    break;
                case 11:
                    bRed = 102;
                    bGreen = 0;
                    bBlue = 255;
                    break;
                case 12:
                    bRed = 0;
                    bGreen = 255;
                    bBlue = 180;
                    break;
                case 13:
                    bRed = 255;
                    bGreen = 80;
                    bBlue = 255;
                    break;
                case 14:
                    bRed = 120;
                    bGreen = 255;
                    bBlue = 255;
                    break;
                case 15:
                    bRed = 0;
                    bGreen = 160;
                    bBlue = 0;
                    break;
                case 16:
                    bRed = 146;
                    bGreen = 255;
                    bBlue = 139;
                    break;
                case 17:
                    bRed = 255;
                    bGreen = 160;
                    bBlue = 190;
                    break;

                default:
                    // Clearing the flag stops the assignment after the switch from replacing the
                    // random color with the preset channels.
                    bReuslt = false;
                    GetLineSeriesColor(out pNewColor);
                    break;
            }

            // Only a listed index reaches this assignment, which builds the color from the
            // channels that its case set.
            if (bReuslt == true)
            {
                pNewColor = OxyColor.FromArgb(bAplda, bRed, bGreen, bBlue);
            }
        }

        /// <summary>
        /// <para>Convert4ContentForeground</para>
        /// <para>依傳入的控制項體色(GuiAccentColors)，取得控制項想要套用的文字顏色。</para>
        /// </summary>
        /// <param name="controlColor">GuiAccentColors.</param>
        /// <param name="pNewContentForeground">Output: </param>
        public void Convert4ContentForeground(
            GuiAccentColors controlColor,
            out SolidColorBrush pNewContentForeground)
        {
            // The colors are the same as the legend title colors of the six-output
            // GetDisplayColor, so a control tinted with this brush matches the chart titles for
            // the same accent.
            switch (controlColor)
            {
                case GuiAccentColors.BlueGreen:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 125, 225, 0));
                    break;
                case GuiAccentColors.Gold:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 255, 100, 0));
                    break;
                case GuiAccentColors.Crimson:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    break;
                case GuiAccentColors.DodgerBlue:
                // DodgerBlue and any unlisted value share this brush.
                default:
                    pNewContentForeground = new SolidColorBrush(Color.FromArgb(255, 0, 165, 255));
                    break;
            }
        }

        /// <summary>
        /// <para>ConvertColor4PlotPanel</para>
        /// <para>套用參數到OxyPlotPanel。</para>
        /// </summary>
        /// <param name="pPlotPanel">OxyPlotPanel.</param>
        /// <param name="legendTitleForeground">OxyColor of LegendTitle.</param>
        /// <param name="textForeground">OxyColor of Text.</param>
        /// <param name="axisTitleForeground">OxyColor of Axis Title.</param>
        /// <param name="plotAreaBorderColor">OxyColor of Plot Area Border.</param>
        /// <param name="majorGridlineColor">OxyColor of Major Gridline.</param>
        /// <param name="minorGridlineColor">OxyColor of Minor Gridline.</param>
        public void ConvertColor4PlotPanel(
            ref PlotModel pPlotPanel,
            OxyColor legendTitleForeground,
            OxyColor textForeground,
            OxyColor axisTitleForeground,
            OxyColor plotAreaBorderColor,
            OxyColor majorGridlineColor,
            OxyColor minorGridlineColor)
        {
            // The legend title takes the accent color while the legend entries use the plain text
            // color.
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            // Every axis gets the same major gridline, title and text colors, whatever its
            // position; changing the axes after this call requires calling the method again.
            foreach (Axis axis in pPlotPanel.Axes)
            {
                axis.MajorGridlineColor = majorGridlineColor;
                axis.TitleColor = axisTitleForeground;
                axis.TextColor = textForeground;
            }
        }

        /// <summary>
        /// <para>ConvertColor4PlotPanel</para>
        /// <para>套用參數到OxyPlotPanel。</para>
        /// </summary>
        /// <param name="pPlotPanel">OxyPlotPanel.</param>
        /// <param name="legendTitleForeground">OxyColor of LegendTitle.</param>
        /// <param name="textForeground">OxyColor of Text.</param>
        /// <param name="axisTitleForeground">OxyColor of Axis Title.</param>
        /// <param name="plotAreaBorderColor">OxyColor of Plot Area Border.</param>
        /// <param name="xMajorGridlineColor">OxyColor of X Axis Major Gridline.</param>
        /// <param name="xMinorGridlineColor">OxyColor of X Axis Minor Gridline.</param>
        /// <param name="yMajorGridlineColor">OxyColor of Y Axis Major Gridline.</param>
        /// <param name="yMinorGridlineColor">OxyColor of Y Axis Minor Gridline.</param>
        public void ConvertColor4PlotPanel(
            ref PlotModel pPlotPanel,
            OxyColor legendTitleForeground,
            OxyColor textForeground,
            OxyColor axisTitleForeground,
            OxyColor plotAreaBorderColor,
            OxyColor xMajorGridlineColor,
            OxyColor xMinorGridlineColor,
            OxyColor yMajorGridlineColor,
            OxyColor yMinorGridlineColor)
        {
            pPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pPlotPanel.LegendTitleColor = legendTitleForeground;
            pPlotPanel.LegendTextColor = textForeground;

            // Only Bottom axes take the X gridline color and only Left axes take the Y gridline
            // color; axes at Top or Right keep their current colors.
            foreach (Axis axis in pPlotPanel.Axes)
            {
                if (axis.Position == AxisPosition.Bottom)
                {
                    axis.MajorGridlineColor = xMajorGridlineColor;
                    axis.TitleColor = axisTitleForeground;
                    axis.TextColor = textForeground;
                }
                else if (axis.Position == AxisPosition.Left)
                {
                    axis.MajorGridlineColor = yMajorGridlineColor;
                    axis.TitleColor = axisTitleForeground;
                    axis.TextColor = textForeground;
                }
            }
        }

        /// <summary>
        /// <para>ConvertToOxyColor.</para>
        /// <para>將Brush型態轉換成OxyColor型態。</para>
        /// </summary>
        /// <param name="targetBrush">Brush.</param>
        /// <returns>OxyColor</returns>
        public OxyColor ConvertToOxyColor(Brush targetBrush)
        {
            // Returned unchanged for a null brush and for any brush that is not a SolidColorBrush,
            // such as a gradient brush, so callers can test the result against
            // OxyColors.Undefined.
            OxyColor doOxyColor = OxyColors.Undefined;

            if (targetBrush == null)
            {
                return doOxyColor;
            }

            SolidColorBrush doSolidColorBrush = targetBrush as SolidColorBrush;
            if (doSolidColorBrush == null)
            {
                return doOxyColor;
            }

            // Each channel is already a byte, so Convert.ToByte copies it as is, alpha included.
            // Example: a brush of ARGB (128, 10, 20, 30) gives an OxyColor with the same four
            // values.
            doOxyColor = OxyColor.FromArgb(
                Convert.ToByte(doSolidColorBrush.Color.A),
                Convert.ToByte(doSolidColorBrush.Color.R),
                Convert.ToByte(doSolidColorBrush.Color.G),
                Convert.ToByte(doSolidColorBrush.Color.B));

            return doOxyColor;
        }

        /// <summary>
        /// <para>ConvertToOxyColor.</para>
        /// <para>將OxyColor型態轉換成Brush型態。</para>
        /// </summary>
        /// <param name="targetBrush">OxyColor.</param>
        /// <returns>Brush</returns>
        public Brush ConvertToOxyColor(OxyColor targetBrush)
        {
            // Builds a new SolidColorBrush from all four channels of the OxyColor, alpha included,
            // so a color read by the Brush overload comes back with the same values.
            SolidColorBrush doSolidColorBrush = new SolidColorBrush(Color.FromArgb(
                Convert.ToByte(targetBrush.A),
                Convert.ToByte(targetBrush.R),
                Convert.ToByte(targetBrush.G),
                Convert.ToByte(targetBrush.B)));

            return doSolidColorBrush;
        }
        #endregion public methods
    }


    /// <summary>
    /// Holds only an axis format string; nothing in this class reads or checks its value.
    /// </summary>
    public class GenericAxisConfig
    {
        public string StringFormat
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Holds default maximum X view extents, kept separately for history and real-time charts, and
    /// a list of Y view maximums keyed by sensor type.
    /// </summary>
    public class PlotViewPort
    {
        public PlotViewPort()
        {
            HistoryMaximumViewPortX = 1;
            RealTimeMaximumViewPortX = 1;

            // Only Voltage (12), Temperature (100) and Fan (10000) get entries, so searching
            // ViewPortY for Clock, WaterFlow or Power finds nothing. The list is public and
            // settable, and nothing prevents two entries for one sensor type.
            ViewPortY = new List<LinearAxisViewPortY>();
            ViewPortY.Add(new LinearAxisViewPortY { Type = SensorTypes.Voltage, MaximumViewPort = 12 });
            ViewPortY.Add(new LinearAxisViewPortY { Type = SensorTypes.Temperature, MaximumViewPort = 100 });
            ViewPortY.Add(new LinearAxisViewPortY { Type = SensorTypes.Fan, MaximumViewPort = 10000 });
        }

        public int HistoryMaximumViewPortX
        {
            get;
            set;
        }
        public int RealTimeMaximumViewPortX
        {
            get;
            set;
        }
        public List<LinearAxisViewPortY> ViewPortY
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Pairs a sensor type with its Y axis view maximum; a new instance holds Unknown and 0 until
    /// both are set.
    /// </summary>
    public class LinearAxisViewPortY
    {
        public LinearAxisViewPortY()
        {
            Type = SensorTypes.Unknown;
            MaximumViewPort = 0;
        }
        public SensorTypes Type
        {
            get;
            set;
        }
        public int MaximumViewPort
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Static lookups that return the position of a series or axis inside a PlotModel collection,
    /// or -1 when nothing matches. The position comes from counting every element skipped before
    /// the match, so it can be used directly as an index into the same collection.
    /// </summary>
    public static class OxyPlotFind
    {
        #region public methods

        /// <summary>
        /// <para>IndexOf</para>
        /// <para>搜尋OxyPlotPanel並回傳指定索引值。</para>
        /// </summary>
        /// <param name="pSeries">OxyPlot.ElementCollection Object reference.</param>
        /// <param name="seriesTitle">Series Title.</param>
        /// <param name="sensorType">Type of sensors on the motherboard.</param>
        /// <returns>
        /// If the function succeeds, the return value is a integer of the Index in the OxyPlot.ElementCollection Object reference, else -1.
        /// </returns>
        public static int IndexOf(ref ElementCollection<OxyPlot.Series.Series> pSeries, string seriesTitle, SensorTypes sensorType)
        {
            int nResult = -1;
            int nItemCount = 0;

            // pSeries must not be null, because Count is read without a check.
            if (pSeries.Count == 0)
            {
                return nResult;
            }

            // IsNullOrWhiteSpace already covers null and empty, so any blank title gives -1 at
            // once.
            if (string.IsNullOrEmpty(seriesTitle) || string.IsNullOrWhiteSpace(seriesTitle))
            {
                return nResult;
            }

            foreach (OxyPlot.Series.Series series in pSeries)
            {
                // Titles compare case-insensitively with invariant culture rules, so "CPU" matches
                // "cpu" on any system locale.
                if (string.Compare(series.Title, seriesTitle, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    ++nItemCount;
                    continue;
                }
                // Only series whose title matched reach this cast, and their Tag must hold a boxed
                // SensorTypes, or unboxing throws and the exception leaves this method. Example:
                // series ("CPU", Temperature) then ("CPU", Fan), searched with "cpu" and Fan: the
                // first fails here and the count becomes 1, the second matches, and 1 is returned.
                if ((SensorTypes)series.Tag != sensorType)
                {
                    ++nItemCount;
                    continue;
                }

                nResult = nItemCount;
                break;
            }

            return nResult;
        }

        /// <summary>
        /// <para>IndexOfAxes</para>
        /// <para>取得Axes物件的索引值。</para>
        /// </summary>
        /// <param name="sensorType"></param>
        /// <param name="bDateTime"></param>
        /// <param name="pSourcePlotModel"></param>
        /// <returns>如果執行成功，則回傳int型態的索引值，否則回傳-1。</returns>
        public static int IndexOfAxes(
            SensorTypes sensorType,
            bool bDateTime,
            ref PlotModel pSourcePlotModel)
        {
            int nResult = -1;
            int nItemCount = 0;
            bool bFindResult = false;

            if (pSourcePlotModel == null)
            {
                return nResult;
            }

            if (pSourcePlotModel.Axes.Count == 0)
            {
                return nResult;
            }

            // Unknown is accepted only when searching for the date-time axis, where the sensor
            // type is not used.
            if (sensorType == SensorTypes.Unknown && bDateTime == false)
            {
                return nResult;
            }

            if (bDateTime == false)
            {
                // The foreach casts each axis, so every axis in the model must be a LinearAxis or
                // derive from it, such as DateTimeAxis, or the loop throws InvalidCastException.
                foreach (LinearAxis axis in pSourcePlotModel.Axes)
                {
                    // The Bottom axis is treated as the time axis, so it is never returned as a
                    // sensor value axis.
                    if (axis.Position == AxisPosition.Bottom)
                    {
                        ++nItemCount;
                        continue;
                    }
                    // An axis without a unit cannot be matched, and skipping it also keeps the
                    // Clock search from calling IndexOf on a null Unit.
                    if (string.IsNullOrEmpty(axis.Unit))
                    {
                        ++nItemCount;
                        continue;
                    }

                    // Find the Axis Item by SensorType
                    switch (sensorType)
                    {
                        case SensorTypes.Fan:
                            // Matches the "RPM" unit that GetDisplayString gives fans, ignoring
                            // case.
                            bFindResult = (string.Compare(axis.Unit, "RPM", true) == 0);
                            break;
                        case SensorTypes.Clock:
                            // Any unit containing "hz" in any case matches, e.g. "MHz" or "GHz".
                            bFindResult = (axis.Unit.IndexOf("HZ", StringComparison.InvariantCultureIgnoreCase) != -1) ? true : false;
                            break;
                        case SensorTypes.Temperature:
                            // Either temperature symbol matches, so the axis is found whichever
                            // unit setting was active when it was built.
                            bFindResult = (string.Compare(axis.Unit, "℃", true) == 0);
                            if (bFindResult == false)
                            {
                                bFindResult = (string.Compare(axis.Unit, "℉", true) == 0);
                            }
                            break;
                        case SensorTypes.Voltage:
                            bFindResult = (string.Compare(axis.Unit, "V", true) == 0);
                            break;
                        default:
                            // WaterFlow, Power and other types never match, so for them the result
                            // is always -1.
                            bFindResult = false;
                            break;
                    }

                    if (bFindResult == false)
                    {
                        ++nItemCount;
                        continue;
                    }

                    nResult = nItemCount;
                    break;
                }
            }
            else
            {
                // Returns the first Bottom axis; the sensor type is not used on this path.
                foreach (LinearAxis axis in pSourcePlotModel.Axes)
                {
                    if (axis.Position != AxisPosition.Bottom)
                    {
                        ++nItemCount;
                        continue;
                    }

                    nResult = nItemCount;
                    break;
                }
            }

            return nResult;
        }

        /// <summary>
        /// <para>IndexOfAxes</para>
        /// <para>取得Axes物件的索引值。</para>
        /// </summary>
        /// <param name="pSourcePlotModel"></param>
        /// <returns></returns>
        public static int IndexOfAxes(bool bDateTime, ref PlotModel pSourcePlotModel)
        {
            int nResult = -1;
            int nItemCount = 0;

            if (pSourcePlotModel == null)
            {
                return nResult;
            }

            if (pSourcePlotModel.Axes.Count == 0)
            {
                return nResult;
            }

            // false returns the first Left axis and true the first Bottom axis, with the same
            // LinearAxis cast rule as the overload above. Example: Axes ordered [Bottom, Left]
            // gives 1 for false and 0 for true.
            if (bDateTime == false)
            {
                foreach (LinearAxis axis in pSourcePlotModel.Axes)
                {
                    if (axis.Position != AxisPosition.Left)
                    {
                        ++nItemCount;
                        continue;
                    }

                    nResult = nItemCount;
                    break;
                }
            }
            else
            {
                foreach (LinearAxis axis in pSourcePlotModel.Axes)
                {
                    if (axis.Position != AxisPosition.Bottom)
                    {
                        ++nItemCount;
                        continue;
                    }

                    nResult = nItemCount;
                    break;
                }
            }

            return nResult;
        }
        #endregion public methods
    }
}
