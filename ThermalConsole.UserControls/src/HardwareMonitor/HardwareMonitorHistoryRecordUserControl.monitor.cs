/*
 * Builds and maintains the OxyPlot chart for a hardware-monitor history control. The chart has a
 * time axis, one Y axis for each of voltage, fan and temperature, and a legend row of toggle
 * switches or checkboxes that show and hide single series. CreatePlotModel assembles the axes and
 * the model, with CreateLinearAxisY supplying each type's range and unit, and LoadData4PlotPanel
 * fills a model and resets a parallel list holding one visibility flag per series. The
 * ShowSymbol4PlotModel methods rebuild the shared m_newLegendGrid from the series whose Tag
 * matches a sensor type. Toggling a legend item writes the flag back to the list and to the
 * series' IsVisible, then redraws; RecordTimePeriod decides whether the real-time or the recorded
 * model is the one acted on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ToggleSwitch;
using OxyPlot;
using OxyPlot.Axes;
using Norrano.EnvironmentControl.Common.HardwareMonitor;

namespace ThermalConsole.UserControls.HardwareMonitor
{
    public partial class HardwareMonitorHistoryRecordUserControl : UserControl, IDisposable
    {
        /// <summary>
        /// Produces a fresh PlotModel that holds a bottom time axis and three Y axes, one each for
        /// Volt, Fan and Temperature, all coloured from m_refPlotPanelConfig. The time axis passed
        /// in is reused and restyled when it is not null. The ref dictionary always leaves this
        /// method pointing at a new dictionary keyed by sensor type.
        /// </summary>
        private void CreatePlotModel(
            ref OxyPlot.Axes.DateTimeAxis pDateTimeAxis,
            ref SortedDictionary<SensorTypes, LinearAxis> pLinearAxes,
            out OxyPlot.PlotModel pNewPlotModel)
        {            
            // Set first so the out parameter is assigned on every path, even if the colour lookup
            // throws.
            pNewPlotModel = null;
            OxyColor Title, TextForeground, AxisTitleForeground, PlotAreaBorderColor, GridlineColor,
                     UnusedColor, BarColor1, BarColor2;
            // One call fills every colour the axes and model use; BarColor1 and BarColor2 go on to
            // serve as the major and minor gridline colours of the Y axes.
            m_refPlotPanelConfig.GetDisplayColor(
                AccentColor,
                out Title,
                out TextForeground,
                out AxisTitleForeground,
                out PlotAreaBorderColor,
                out GridlineColor,
                out UnusedColor,
                out BarColor1,
                out BarColor2);
            if (pDateTimeAxis == null)
            {
                pDateTimeAxis = new OxyPlot.Axes.DateTimeAxis();
            }
            pDateTimeAxis.Position = AxisPosition.Bottom;
            pDateTimeAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            pDateTimeAxis.MajorGridlineThickness = 1;
            pDateTimeAxis.MajorGridlineColor = GridlineColor;
            // StartPosition 1 with EndPosition 0 reverses the axis, so earlier times sit at the
            // right edge and later times at the left.
            pDateTimeAxis.StartPosition = 1;
            pDateTimeAxis.EndPosition = 0;
            pDateTimeAxis.IntervalType = DateTimeIntervalType.Auto;//Auto/Seconds/Days/Minutes/Manual
            // Labels show only the time of day, so points from different dates with the same clock
            // time get identical labels.
            pDateTimeAxis.StringFormat = "HH:mm:ss";
            pDateTimeAxis.TitleColor = AxisTitleForeground;
            pDateTimeAxis.TextColor = TextForeground;
            pDateTimeAxis.TickStyle = TickStyle.None;
            // Pan and zoom stay enabled on the time axis so the user can scroll through the
            // recorded range.
            pDateTimeAxis.IsPanEnabled = true;
            pDateTimeAxis.IsZoomEnabled = true;
            if (pLinearAxes == null)
            {
                pLinearAxes = new SortedDictionary<SensorTypes, LinearAxis>();
            }
            // Emptying the old dictionary also affects any other holder of that instance before
            // the variable is replaced with a new one below.
            if (pLinearAxes.Count > 0)
            {
                pLinearAxes.Clear();
            }
            // All three Y axes are created and added to the model, but IsAxisVisible shows only
            // the one matching the control's current SensorType; the other two stay hidden, so
            // series can still be bound to them.
            LinearAxis Volatge = CreateLinearAxisY(SensorTypes.Volt, BarColor1, BarColor2, AxisTitleForeground, TextForeground);
            Volatge.IsAxisVisible = ((SensorType == SensorTypes.Volt) ? true : false);
            LinearAxis Fan = CreateLinearAxisY(SensorTypes.Fan, BarColor1, BarColor2, AxisTitleForeground, TextForeground);
            Fan.IsAxisVisible = ((SensorType == SensorTypes.Fan) ? true : false);
            LinearAxis Temperature = CreateLinearAxisY(SensorTypes.Temperature, BarColor1, BarColor2, AxisTitleForeground, TextForeground);
            Temperature.IsAxisVisible = ((SensorType == SensorTypes.Temperature) ? true : false);
            // From here on, the caller's variable refers to this new dictionary rather than to the
            // one passed in or cleared above.
            pLinearAxes = new SortedDictionary<SensorTypes, LinearAxis>();
            // SortedDictionary orders its entries by the enum value, so the loop below adds the
            // axes in enum order, not in the order they are added here.
            pLinearAxes.Add(SensorTypes.Volt, Volatge);
            pLinearAxes.Add(SensorTypes.Fan, Fan);            
            pLinearAxes.Add(SensorTypes.Temperature, Temperature);
            pNewPlotModel = new OxyPlot.PlotModel();
            pNewPlotModel.PlotAreaBorderColor = PlotAreaBorderColor;
            pNewPlotModel.LegendTitleColor = Title;
            pNewPlotModel.LegendTextColor = TextForeground;
            pNewPlotModel.LegendOrientation = LegendOrientation.Horizontal;
            pNewPlotModel.LegendPlacement = LegendPlacement.Outside;
            pNewPlotModel.LegendPosition = LegendPosition.BottomLeft;
            // The time axis is added before the Y axes.
            pNewPlotModel.Axes.Add(pDateTimeAxis);
            foreach (LinearAxis x in pLinearAxes.Values)
            {
                pNewPlotModel.Axes.Add(x);
            }
            // OxyPlot's built-in legend is turned off because the legend is drawn instead as WPF
            // controls in m_newLegendGrid by ShowSymbol4PlotModel.
            pNewPlotModel.IsLegendVisible = false;           
        }
                
        /// <summary>
        /// Rebuilds m_newLegendGrid with one toggle switch and label for each series whose Tag
        /// equals sensorType. Each switch starts from pLineSeriesVisibleList at that series' index
        /// in the model. Every series must be a LineSeries whose Tag is a boxed SensorTypes, or the
        /// casts below throw. The list must have an entry for every index it is read at.
        /// </summary>
        private void ShowSymbol4PlotModel(SensorTypes sensorType, 
                                          ref OxyPlot.PlotModel pPlotModel, 
                                          ref List<bool> pLineSeriesVisibleList)
        {
            double dblCount = 0;
            int nVisible = 0;
            int nRow = 0;
            // Any missing input makes this return early, leaving the current legend contents
            // untouched.
            if (pLineSeriesVisibleList == null || pLineSeriesVisibleList.Count == 0)
            {
                return;
            }
            if (pPlotModel == null)
            {
                return;
            }
            if (pPlotModel.Series.Count == 0)
            {
                return;
            }
            if (m_refPlotPanelConfig == null)
            {
                return;
            }                                                
            SolidColorBrush pLegendForeground;            
            m_refPlotPanelConfig.GetTextForeground(out pLegendForeground);
            nVisible = 0;
            // First pass: counts the series of the requested type, which fixes the grid size
            // before any control is created.
            foreach (OxyPlot.Series.LineSeries pLine1 in pPlotModel.Series)
            {
                SensorTypes nSensorType1 = (SensorTypes)pLine1.Tag;
                if (nSensorType1 == sensorType)
                {
                    nVisible ++;
                }
            }
            // With no matching series, the grid keeps its old children instead of being emptied.
            if (nVisible == 0)
            {
                return;
            }
            dblCount = 0;            
            dblCount = nVisible;
            // Four items per row, rounded up: for example 6 matching series give Ceiling(6 / 4.0)
            // = 2 rows and a height of 40.
            nRow = Convert.ToInt32(Math.Ceiling(dblCount/ 4));
            // The grid is created and placed in the main panel only once (row 4, columns 2 to 4,
            // indented 30). Later calls reuse it, so its placement is not updated again.
            if (m_newLegendGrid == null)
            {
                m_newLegendGrid = new UniformGrid();
                Grid.SetColumn(m_newLegendGrid, 2);
                Grid.SetColumnSpan(m_newLegendGrid, 3);
                Grid.SetRow(m_newLegendGrid, 4);
                m_newLegendGrid.Margin = new Thickness()
                {
                    Bottom = 0,
                    Top = 0,
                    Left = 30,
                    Right = 0
                };
                _grdMainPanel.Children.Add(m_newLegendGrid);
            }   
            if (m_newLegendGrid != null)
            {
                // Removing the old children removes the old switches. Their Checked and Unchecked
                // handlers stay attached to them, but they are no longer displayed.
                if (m_newLegendGrid.Children.Count > 0)
                {
                    m_newLegendGrid.Children.Clear();
                }
                m_newLegendGrid.Rows = nRow;
                m_newLegendGrid.Columns = 4;
                m_newLegendGrid.Height = nRow * 20;
            }        
            // Second pass: builds one entry per matching series, in model order, so the grid fills
            // row by row in the same order as the series.
            foreach (OxyPlot.Series.LineSeries pLine1 in pPlotModel.Series)
            {
                SensorTypes nSensorType1 = (SensorTypes)pLine1.Tag;
                if (nSensorType1 == sensorType)
                {
                    StackPanel pStackPanel1 = new StackPanel();
                    pStackPanel1.Orientation = Orientation.Horizontal;
                    // The switch's Tag keeps the series' index in the whole model, not its
                    // position among matching series. ShowLineSeriesbyLegendSymbol uses that index
                    // for both the visibility lists and the Series collection.
                    int nSerieIndex = pPlotModel.Series.IndexOf(pLine1);
                    ToggleSwitch.HorizontalToggleSwitch p = new ToggleSwitch.HorizontalToggleSwitch();
                    // The switch's checked colour is converted from the series colour, so each
                    // switch matches its line.
                    p.CheckedBackground = m_refPlotPanelConfig.ConvertToOxyColor(pLine1.Color);                    
                    p.Tag = nSerieIndex;
                    p.FontSize = 12;
                    // The starting state is set before the handlers are attached, so building the
                    // legend does not fire Checked or Unchecked or change any visibility.
                    p.IsChecked = pLineSeriesVisibleList[nSerieIndex];
                    // TryFindResource returns null when the style key is not found, which leaves
                    // the switch with its default style.
                    p.Style = (System.Windows.Style)_grdMainPanel.TryFindResource("iOS5ToggleSwitchStyle");
                    p.Checked += CheckBoxLegendSymbol_Checked;
                    p.Unchecked += CheckBoxLegendSymbol_Unchecked;
                    pStackPanel1.Children.Add(p);
                    TextBlock pTextBlock = new TextBlock();
                    pTextBlock.Text = pLine1.Title;
                    // The label keeps the series' sensor-type Tag, not the index.
                    pTextBlock.Tag = pLine1.Tag;
                    pTextBlock.Foreground = pLegendForeground;
                    pTextBlock.Margin = new Thickness()
                    {
                        Left = 2,
                        Right = 0,
                        Top = 0,
                        Bottom = 0
                    };
                    pTextBlock.FontSize = 12;
                    pStackPanel1.Children.Add(pTextBlock);
                    m_newLegendGrid.Children.Add(pStackPanel1);
                }
            }            
        }

        /// <summary>
        /// Turning a switch off hides its series; the handler ignores senders that are not a
        /// HorizontalToggleSwitch.
        /// </summary>
        private void CheckBoxLegendSymbol_Unchecked(object sender, RoutedEventArgs e)
        {
            HorizontalToggleSwitch p = null;
            p = sender as HorizontalToggleSwitch;
            if (p == null)
            {
                return;
            }
            ShowLineSeriesbyLegendSymbol(p,
                                         false);
        }

        /// <summary>
        /// Turning a switch on shows its series; this is the counterpart of the Unchecked handler.
        /// </summary>
        private void CheckBoxLegendSymbol_Checked(object sender, RoutedEventArgs e)
        {
            HorizontalToggleSwitch p1 = null;
            p1 = sender as HorizontalToggleSwitch;
            if (p1 == null)
            {
                return;
            }
            ShowLineSeriesbyLegendSymbol(p1,
                                         true);
        }

        /// <summary>
        /// Applies a switch's new state to the series at the index in its Tag. The active model
        /// (chosen by RecordTimePeriod) and its visibility list are always updated when the index
        /// is in range. The other model and its list are updated only when both visibility lists
        /// have the same length, on the assumption that equal lengths mean the same series order.
        /// </summary>
        private void ShowLineSeriesbyLegendSymbol(HorizontalToggleSwitch sender, bool bShowWave)
        {
            OxyPlot.PlotModel pPlotModel = null;
            SensorTypes nSensorType = SensorTypes.Unknown;
            bool bState = false;
            int nProductinfoIndex = 0;
            OxyPlot.PlotModel pBackPlotModel = null;
            bool bBackVisualChanged = false;
            // With no period selected there is no active model to change.
            if (RecordTimePeriod == HardwareMonitorTimePeriods.None)
            {
                return;
            }
            if (RecordTimePeriod == HardwareMonitorTimePeriods.History &&
                m_recordPlotModel == null)
            {
                return;
            }
            if (RecordTimePeriod == HardwareMonitorTimePeriods.RealTime &&
                m_realtimePlotModel == null)
            {
                return;
            }
            // RealTime acts on the real-time model and treats the recorded one as the back model.
            // Every other period, History included, acts on the recorded model.
            if (RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                pPlotModel = m_realtimePlotModel;
                pBackPlotModel = m_recordPlotModel;
            }
            else
            {
                pPlotModel = m_recordPlotModel;
                pBackPlotModel = m_realtimePlotModel;
            }
            if (pPlotModel.Series.Count == 0)
            {
                return;
            }
            bState = bShowWave;
            // The sensor type is only checked for Unknown here; it is not compared with the
            // series' own Tag.
            nSensorType = this.SensorType;            
            if (nSensorType == SensorTypes.Unknown)
            {
                return;
            }            
            // Convert.ToInt32 turns the boxed index stored by ShowSymbol4PlotModel back into an
            // int; a negative value is rejected.
            nProductinfoIndex = Convert.ToInt32(sender.Tag);
            if (nProductinfoIndex < 0)
            {
                return;
            }          
            bBackVisualChanged = false;
            if (RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                // This branch reads m_realtimeVisibleList.Count, so that list must exist whenever
                // the period is RealTime.
                if (nProductinfoIndex < m_realtimeVisibleList.Count)
                {
                    m_realtimeVisibleList[nProductinfoIndex] = bState;
                }
                // Mirroring needs equal lengths. For example, 5 real-time flags and 5 recorded
                // flags let index 3 be copied to both lists; 5 against 4 copies nothing and leaves
                // the back model untouched.
                if (m_recordVisibleList != null &&
                    m_realtimeVisibleList.Count == m_recordVisibleList.Count &&
                    nProductinfoIndex < m_recordVisibleList.Count)
                {
                    m_recordVisibleList[nProductinfoIndex] = bState;
                    bBackVisualChanged = true;
                }
            }
            else
            {
                if (nProductinfoIndex < m_recordVisibleList.Count)
                {
                    m_recordVisibleList[nProductinfoIndex] = bState;
                }
                if (m_realtimeVisibleList != null &&
                    m_realtimeVisibleList.Count == m_recordVisibleList.Count &&
                    nProductinfoIndex < m_realtimeVisibleList.Count)
                {
                    m_realtimeVisibleList[nProductinfoIndex] = bState;
                    bBackVisualChanged = true;
                }
            }
            // The series is changed even when the index was past the end of the visibility list,
            // as long as the model has that many series.
            if (nProductinfoIndex < pPlotModel.Series.Count)
            {
                pPlotModel.Series[nProductinfoIndex].IsVisible = bState;
                // InvalidatePlot(true) makes OxyPlot update its data and redraw, so the hidden or
                // shown line takes effect at once.
                pPlotModel.InvalidatePlot(true);
            }
            if (pBackPlotModel != null)
            {
                // The back model is redrawn only when its list was also updated, which keeps each
                // list matched to its own model's IsVisible flags.
                if (bBackVisualChanged &&
                    nProductinfoIndex < pBackPlotModel.Series.Count)
                {
                    pBackPlotModel.Series[nProductinfoIndex].IsVisible = bState;
                    pBackPlotModel.InvalidatePlot(true);
                }
            }
        }
        /// <summary>
        /// Builds the same kind of legend as ShowSymbol4PlotModel but with plain checkboxes handled
        /// by CheckBoxLegendSymbol_Click. It places the grid in row 3 instead of row 4 and sets no
        /// margin. Each checkbox's Tag is the sensor type, so a click finds its series by title and
        /// type rather than by a stored index.
        /// </summary>
        private void ShowSymbol4PlotModelBak(SensorTypes sensorType,
                                             ref OxyPlot.PlotModel pPlotModel,
                                             ref List<bool> pLineSeriesVisibleList)
        {
            double dblCount = 0;
            int nVisible = 0;
            int nRow = 0;
            if (pLineSeriesVisibleList == null || pLineSeriesVisibleList.Count == 0)
            {
                return;
            }
            if (pPlotModel == null)
            {
                return;
            }
            if (pPlotModel.Series.Count == 0)
            {
                return;
            }
            if (m_refPlotPanelConfig == null)
            {
                return;
            }
            SolidColorBrush pLegendForeground;
            m_refPlotPanelConfig.GetTextForeground(out pLegendForeground);
            nVisible = 0;
            foreach (OxyPlot.Series.LineSeries pLine1 in pPlotModel.Series)
            {
                SensorTypes nSensorType1 = (SensorTypes)pLine1.Tag;
                if (nSensorType1 == sensorType)
                {
                    nVisible++;
                }
            }
            if (nVisible == 0)
            {
                return;
            }
            dblCount = 0;
            dblCount = nVisible;
            // The same rounding as above: 9 matching series give 3 rows and a height of 60.
            nRow = Convert.ToInt32(Math.Ceiling(dblCount / 4));
            if (m_newLegendGrid == null)
            {
                m_newLegendGrid = new UniformGrid();
                Grid.SetColumn(m_newLegendGrid, 2);
                Grid.SetColumnSpan(m_newLegendGrid, 3);
                // As in the switch version, this placement applies only when the grid is first
                // created; a grid already made by another builder keeps its row.
                Grid.SetRow(m_newLegendGrid, 3);
                _grdMainPanel.Children.Add(m_newLegendGrid);
            }
            if (m_newLegendGrid != null)
            {
                if (m_newLegendGrid.Children.Count > 0)
                {
                    m_newLegendGrid.Children.Clear();
                }
                m_newLegendGrid.Rows = nRow;
                m_newLegendGrid.Columns = 4;
                m_newLegendGrid.Height = nRow * 20;
            }
            foreach (OxyPlot.Series.LineSeries pLine1 in pPlotModel.Series)
            {
                SensorTypes nSensorType1 = (SensorTypes)pLine1.Tag;
                if (nSensorType1 == sensorType)
                {
                    CheckBox p = new CheckBox();
                    p.Content = pLine1.Title;
                    // Storing the sensor type here, not the index, is what
                    // CheckBoxLegendSymbol_Click expects when it unboxes Tag and searches by
                    // title.
                    p.Tag = pLine1.Tag;
                    p.Foreground = pLegendForeground;
                    p.Click += CheckBoxLegendSymbol_Click;
                    int nSerieIndex = pPlotModel.Series.IndexOf(pLine1);
                    // The index into the visibility list is the series' position in the whole
                    // model, so the list must run parallel to pPlotModel.Series.
                    p.IsChecked = pLineSeriesVisibleList[nSerieIndex];
                    m_newLegendGrid.Children.Add(p);
                }
            }
        }

        /// <summary>
        /// This overload takes the starting checkbox state from each series' IsVisible instead of a
        /// visibility list, and adds the grid to the main panel when it is not already there.
        /// </summary>
        private void ShowSymbol4PlotModel(SensorTypes sensorType, ref OxyPlot.PlotModel pPlotModel)
        {
            // The series must be LineSeries with a SensorTypes Tag, as in the other overloads.
            double dblCount = 0;
            int nVisible = 0;
            int nRow = 0;
            if (pPlotModel == null)
            {
                return;
            }
            if (pPlotModel.Series.Count == 0)
            {
                return;
            }
            if (m_refPlotPanelConfig == null)
            {
                return;
            }           
            SolidColorBrush pLegendForeground;
            m_refPlotPanelConfig.GetTextForeground(out pLegendForeground);
            nVisible = 0;
            foreach (OxyPlot.Series.LineSeries pLine1 in pPlotModel.Series)
            {
                SensorTypes nSensorType1 = (SensorTypes)pLine1.Tag;
                if (nSensorType1 == sensorType)
                {
                    nVisible ++;
                }
            }
            if (nVisible == 0)
            {
                return;
            }
            dblCount = 0;            
            dblCount = nVisible;
            nRow = Convert.ToInt32(Math.Ceiling(dblCount/ 4));
            // No placement is set at creation here; row and columns are set after the children are
            // built, on every call.
            if (m_newLegendGrid == null)
            {
                m_newLegendGrid = new UniformGrid();
            }        
            if (m_newLegendGrid != null)
            {
                if (m_newLegendGrid.Children.Count > 0)
                {
                    m_newLegendGrid.Children.Clear();
                }
                m_newLegendGrid.Rows = nRow;
                m_newLegendGrid.Columns = 4;
                m_newLegendGrid.Height = nRow * 20;
            }        
            foreach (OxyPlot.Series.LineSeries pLine1 in pPlotModel.Series)
            {
                SensorTypes nSensorType1 = (SensorTypes)pLine1.Tag;
                if (nSensorType1 == sensorType)
                {
                    CheckBox p = new CheckBox();
                    p.Content = pLine1.Title;
                    p.Tag = pLine1.Tag;                    
                    p.Foreground = pLegendForeground;
                    // The checkbox starts from the series' current IsVisible, so no parallel list
                    // is needed to build the legend.
                    p.IsChecked = pLine1.IsVisible;
                    p.Click += CheckBoxLegendSymbol_Click;
                    m_newLegendGrid.Children.Add(p);
                }
            }
            // These calls reset the grid to row 3, columns 2 to 4 on every call, even if a switch
            // legend placed it in row 4 earlier.
            Grid.SetColumn(m_newLegendGrid, 2);
            Grid.SetColumnSpan(m_newLegendGrid, 3);
            Grid.SetRow(m_newLegendGrid, 3);
            // The Contains check keeps a grid that is already a child from being added to the
            // panel twice, which WPF would reject.
            if (!_grdMainPanel.Children.Contains(m_newLegendGrid))
            {
                _grdMainPanel.Children.Add(m_newLegendGrid);
            }
        }

        /// <summary>
        /// Handles a click on a legend checkbox. It finds the series in the active model by the
        /// checkbox's title and sensor type, records the new state in that model's visibility list,
        /// and shows or hides the series. Unlike ShowLineSeriesbyLegendSymbol it never touches the
        /// other model.
        /// </summary>
        private void CheckBoxLegendSymbol_Click(object sender, RoutedEventArgs e)
        {            
            OxyPlot.PlotModel pPlotModel = null;
            string strSeriesTitle = string.Empty;
            SensorTypes nSensorType = SensorTypes.Unknown;
            bool bState = false;
            CheckBox p1 = null;
            int nProductinfoIndex = 0;            
            p1 = sender as CheckBox;
            if (p1 == null)
            {
                return;
            }
            if (RecordTimePeriod == HardwareMonitorTimePeriods.None)
            {
                return;
            }
            if (RecordTimePeriod == HardwareMonitorTimePeriods.History &&
                m_recordPlotModel == null)
            {
                return;
            }
            if (RecordTimePeriod == HardwareMonitorTimePeriods.RealTime &&
                m_realtimePlotModel == null)
            {
                return;
            }
            // Any period other than RealTime, History included, acts on the recorded model; None
            // has already returned above.
            if (RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                pPlotModel = m_realtimePlotModel;
            }
            else
            {
                pPlotModel = m_recordPlotModel;
            }
            if (pPlotModel.Series.Count == 0)
            {
                return;
            }
            strSeriesTitle = string.Empty;
            nSensorType = SensorTypes.Unknown;
            bState = false;
            // The title is read back from Content, so it only matches a series when Content is
            // still the plain title string set when the legend was built.
            strSeriesTitle = p1.Content as string;
            // Unboxing the Tag needs it to be a SensorTypes value; another type here throws
            // InvalidCastException.
            nSensorType = (SensorTypes)p1.Tag;
            if (nSensorType == SensorTypes.Unknown)
            {
                return;
            }
            // An indeterminate (null) checkbox state is treated as hidden.
            if (p1.IsChecked == null)
            {
                bState = false;
            }
            else
            {
                bState = (bool)p1.IsChecked;
            }           
            OxyPlot.ElementCollection<OxyPlot.Series.Series> pSeries = pPlotModel.Series;
            // The search runs on the active model's series collection with the title and type from
            // the checkbox; a result of -1 is treated as no match and changes nothing.
            nProductinfoIndex = Norrano.OxyPlotControls.Data.OxyPlotFind.IndexOf(
                                ref pSeries,
                                strSeriesTitle, 
                                nSensorType);
            if (nProductinfoIndex == -1)
            {
                return;
            }
            // Unlike the switch handler, this assumes that the active model's visibility list
            // exists.
            if (RecordTimePeriod == HardwareMonitorTimePeriods.RealTime)
            {
                if (nProductinfoIndex < m_realtimeVisibleList.Count)
                {
                    m_realtimeVisibleList[nProductinfoIndex] = bState;
                }
            }
            else
            {
                // The list is written only when in range, but the series below is changed
                // regardless, since the search index comes from the series collection itself.
                if (nProductinfoIndex < m_recordVisibleList.Count)
                {
                    m_recordVisibleList[nProductinfoIndex] = bState;
                }
            }
            pPlotModel.Series[nProductinfoIndex].IsVisible = bState;
            pPlotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Creates a left-side Y axis for one sensor type, with a localised title, a unit, a
        /// default visible range and hard pan and zoom limits. Its Key is the enum name, which
        /// gives each of the three axes a distinct key that a series can name in its YAxisKey.
        /// </summary>
        private LinearAxis CreateLinearAxisY(
            SensorTypes sensorType,
            OxyColor majorGridlineColor,
            OxyColor minorGridlineColor,
            OxyColor axisTitleForeground,
            OxyColor textForeground)
        {
            LinearAxis pLinearAxisY;
            string strText = string.Empty;
            double dblMinLimit = 0;
            double dblMaxLimit = 0;
            pLinearAxisY = new LinearAxis();
            pLinearAxisY.Position = AxisPosition.Left;
            pLinearAxisY.MajorGridlineStyle = OxyPlot.LineStyle.Dash;
            pLinearAxisY.MajorGridlineThickness = 1;
            pLinearAxisY.MajorGridlineColor = majorGridlineColor;
            pLinearAxisY.Key = sensorType.ToString();
            pLinearAxisY.TickStyle = TickStyle.None;
            pLinearAxisY.IsZoomEnabled = true;
            pLinearAxisY.IsPanEnabled = true;
            pLinearAxisY.TitleColor = axisTitleForeground;
            pLinearAxisY.TextColor = textForeground;
            strText = string.Empty;
            // The title text comes from RetrieveDisplayText4MultiLanguage. If that leaves strText
            // unchanged, the axis title is the empty string.
            RetrieveDisplayText4MultiLanguage(sensorType, ref strText);
            pLinearAxisY.Title = strText;
            // Any type other than Fan, Temperature and Volt gets only the shared settings above,
            // with no unit, step or range.
            switch (sensorType)
            {
                case SensorTypes.Fan:
                    pLinearAxisY.Unit = "RPM";
                    // The fan axis shows 0 to 10000 RPM in steps of 1000. The absolute limits
                    // equal that range, so pan and zoom cannot go past it.
                    pLinearAxisY.MajorStep = 1000;
                    pLinearAxisY.Minimum = 0;
                    pLinearAxisY.Maximum = 10000;
                    pLinearAxisY.AbsoluteMinimum = pLinearAxisY.Minimum;
                    pLinearAxisY.AbsoluteMaximum = pLinearAxisY.Maximum;
                    break;
                case SensorTypes.Temperature:
                    // The temperature title is pushed away from the axis by scaling the current
                    // distance by 5 and subtracting 2.
                    pLinearAxisY.AxisTitleDistance = pLinearAxisY.AxisTitleDistance * 5 - 2;
                    pLinearAxisY.Unit = (this.CelsiusDegreeSelected == true) ? "℃" : "℉";
                    pLinearAxisY.MajorStep = 20;
                    // The two ranges are the same temperatures in different units: 0 to 80 °C is
                    // 32 to 176 °F, and the limits of -200 to 200 °C are -328 to 392 °F (F = C ×
                    // 1.8 + 32).
                    if (this.CelsiusDegreeSelected == true)
                    {
                        pLinearAxisY.Minimum = 0;
                        pLinearAxisY.Maximum = 80;
                        dblMinLimit = -200;
                        dblMaxLimit = 200;
                    }
                    else
                    {
                        pLinearAxisY.Minimum = 32;
                        pLinearAxisY.Maximum = 176;
                        dblMinLimit = -328;
                        dblMaxLimit = 392;
                    }                    
                    // The absolute limits are wider than the default range, so temperature is the
                    // one axis the user can pan or zoom beyond its starting view.
                    pLinearAxisY.AbsoluteMinimum = dblMinLimit;
                    pLinearAxisY.AbsoluteMaximum = dblMaxLimit;
                    break;
                case SensorTypes.Volt:
                    // The volt title distance is scaled by 5 and then increased by 1, slightly
                    // more than for temperature.
                    pLinearAxisY.AxisTitleDistance = pLinearAxisY.AxisTitleDistance * 5 + 1;
                    pLinearAxisY.Unit = "V";
                    // Voltage shows 0 to 20 V in steps of 5, with pan and zoom clamped to that
                    // range.
                    pLinearAxisY.MajorStep = 5;
                    pLinearAxisY.Minimum = 0;
                    pLinearAxisY.Maximum = 20;
                    pLinearAxisY.AbsoluteMinimum = pLinearAxisY.Minimum;
                    pLinearAxisY.AbsoluteMaximum = pLinearAxisY.Maximum;
                    break;
            }
            return pLinearAxisY;
        }

        /// <summary>
        /// This overload also resets the visibility list: it empties the list (or creates it), lets
        /// the four-argument overload load the data, then adds one true flag for each series in the
        /// model. As a result, every series starts out visible, and the list's indices line up with
        /// pPlotPanel.Series.
        /// </summary>
        private void LoadData4PlotPanel(
            SensorTypes sensorType,
            ref OxyPlot.PlotModel pPlotPanel,
            ref SortedDictionary<SensorTypes, LinearAxis> pYLinearAxes,
            ref HardwareMonitoredDataCollection pHwMonitoredDatas,
            ref List<bool> pLineSeriesVisibleList)
        {
            // A null list is replaced with a new one, and the caller sees it through the ref
            // parameter.
            if (pLineSeriesVisibleList == null)
            {
                pLineSeriesVisibleList = new List<bool>();
            }
            if (pLineSeriesVisibleList.Count > 0)
            {
                pLineSeriesVisibleList.Clear();
            }
            // The data load must finish before the loop below, since the flags are counted from
            // the series it produces.
            LoadData4PlotPanel(sensorType, ref pPlotPanel, ref pYLinearAxes, ref pHwMonitoredDatas);
            // One flag is added per series regardless of sensor type. This keeps the list indices
            // equal to the series indices that the legend switches store in their Tag.
            foreach (OxyPlot.Series.Series pLineSeries in pPlotPanel.Series)
            {
                OxyPlot.Series.LineSeries pLine = (OxyPlot.Series.LineSeries)pLineSeries;
                pLineSeriesVisibleList.Add(true);
            }
        }
    }
}
