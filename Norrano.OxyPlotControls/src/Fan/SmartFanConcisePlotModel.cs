/*
 * Builds and runs an editable fan-curve chart on one OxyPlot model: a temperature X axis, a
 * workload Y axis, a colour-band axis along the top, the live curve, a hidden copy of the saved
 * curve, a crosshair pair and a marker for the current temperature. The host loads a curve with
 * Setup (Celsius in, at least six points), reads it back in Celsius with Get, and commits or
 * reverts with Setup(bool), which copies points between the live and saved series. A drag runs
 * MouseDown to pick a point, MouseMove to snap it and clamp it against its neighbours, gaps, slope
 * and an optional Y floor, and MouseUp to show the saved curve if the two differ and raise
 * Changed. Every helper finds its chart items only through the Index… properties recorded when the
 * model is built, so the item order matters. Dependency-property callbacks convert points between
 * units, recolour items and move the temperature marker.
 */
using Norrano.Globalization.Temperature;
using Norrano.Maths;
using Norrano.OxyPlotControls.Data.Chart;
using Norrano.OxyPlotControls.Data.Fan;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norrano.OxyPlotControls.Fan
{
    /// <summary>
    /// SmartFanConcisePlotModel.xaml 的互動邏輯
    /// </summary>
    public partial class SmartFanConcisePlotModel : UserControl
    {
        #region Constructors

        /// <summary>
        /// Builds the whole chart before the control is shown. Each Index… property starts at -1,
        /// meaning the item does not exist yet; CreatePlotModel then overwrites them with real
        /// positions. Every helper checks for a negative index and returns early, so anything that
        /// runs before the model exists does nothing.
        /// </summary>
        public SmartFanConcisePlotModel()
        {
            // Must run first: it creates oxyPlotView, both popups, the slider and the text blocks
            // that later lines and the event handlers reach by name.
            InitializeComponent();

            #region Initialize(HasLoaded = false)
            // Cleared here so the Loaded handler does its one-time setup of the slider text once,
            // even if WPF raises Loaded again when the control is re-parented.
            this.HasLoaded = false;
            #endregion

            #region Initialize(IndexOfPointToMove = -1)
            {
                this.IndexOfPointToMove = -1;
            }
            #endregion

            #region Initialize(IndexOfLinearAxisX = -1)
            {
                this.IndexOfLinearAxisX = -1;
            }
            #endregion

            #region Initialize(IndexOfLinearAxisY = -1)
            {
                this.IndexOfLinearAxisY = -1;
            }
            #endregion

            #region Initialize(IndexOfLineAnnotationX = -1)
            {
                this.IndexOfLineAnnotationX = -1;
            }
            #endregion

            #region Initialize(IndexOfLineAnnotationY = -1)
            {
                this.IndexOfLineAnnotationY = -1;
            }
            #endregion

            #region Initialize(IndexOfTemperaturePointAnnotation = -1)
            {
                this.IndexOfTemperaturePointAnnotation = -1;
            }
            #endregion

            #region Initialize(IndexOfRangeColorAxis = -1)
            {
                this.IndexOfRangeColorAxis = -1;
            }
            #endregion

            #region Initialize(IndexOfLineSeries = -1)
            {
                this.IndexOfFanControlLineSeries = -1;
            }
            #endregion

            #region Initialize(IndexOfOriginalLineSeries = -1)
            {
                this.IndexOfOriginalFanControlLineSeries = -1;
            }
            #endregion

            #region TemperatureValue4LowerLimit
            {
                // Celsius limits, because TemperatureUnit still holds its registered default
                // CelsiusUnit during construction. HandleTemperatureUnit replaces both limits
                // whenever the unit later changes.
                this.TemperatureValue4LowerLimit = 0.0d;
            }
            #endregion

            #region TemperatureValue4UpperLimit
            {
                // Upper limit that AdjustCoordinatesTable pins the last point to, and that
                // MouseMove uses to decide when to skip the crosshair.
                this.TemperatureValue4UpperLimit = 100.0d;
            }
            #endregion

            #region PlotModel
            {
                // CreatePlotModel reads TemperatureUnit, which is still CelsiusUnit here, so the
                // built-in curve, axes and bands are created in Celsius. A unit set later from
                // XAML goes through OnTemperatureUnitChanged and converts them. Assigning
                // PlotModel feeds the PlotView through its ElementName binding in the markup.
                this.PlotModel = this.CreatePlotModel(string.Empty, string.Empty, 40.0d);

                if (this.PlotModel == null)
                {
                    return;
                }
            }
            #endregion

            #region oxyPlotView.Controller
            

            // A controller of its own for the view, so the mouse gestures the chart reacts to are
            // set in this one place.
            PlotController pController = new PlotController();

            // Shows the tracker while the cursor merely hovers, snapped to data points rather than
            // to positions between them. Dragging is done by the series mouse handlers, not by
            // this controller.
            pController.BindMouseEnter(PlotCommands.HoverPointsOnlyTrack);

            this.oxyPlotView.Controller = pController;
            #endregion

            #region Windows.Loaded += SmartFanConcisePlotModel_Loaded
            // The handler only fills the hysteresis text once; the rest of the setup has already
            // happened above.
            this.Loaded += this.SmartFanConcisePlotModel_Loaded;
            #endregion
        }

        #endregion

        #region Events

        /// <summary>
        /// 空間發生改變時發生。
        /// </summary>
        public event EventHandler Changed;

        #endregion


        #region Methods

        #region Public

        /// <summary>
        /// 進行控制項的初始化設定。
        /// </summary>
        /// <param name="newCoordinates">使用者所指定的新的座標系。</param>
        /// <param name="newDeltaTemperatureInterval">使用者所指定的新的緩衝溫度。</param>
        public void Setup(List<WorkloadTemperaturePair> newCoordinates, double newDeltaTemperatureInterval = 3.0d)
        {
            // Loads a curve without the Y floor: the flag is false and the floor value is 0, so
            // RestrictMinimumValueOnYaxis4CoordinatesTable does nothing during later drags.
            this.Setup(newCoordinates, newDeltaTemperatureInterval, false, 0.0d);
        }

        /// <summary>
        /// 進行控制項的初始化設定。
        /// </summary>
        /// <param name="newCoordinates">使用者所指定的新的座標系。</param>
        /// <param name="newDeltaTemperatureInterval">使用者所指定的新的緩衝溫度。</param>
        /// <param name="bRestrictAxisYMinimumValueFlag">使用者所指定的限制Y軸最小的數值。</param>
        /// <param name="newRestrictAxisYMinimumValue">使用者所指定要限制Y軸最小的數值。</param>
        public void Setup(List<WorkloadTemperaturePair> newCoordinates, double newDeltaTemperatureInterval, bool bRestrictAxisYMinimumValueFlag, double newRestrictAxisYMinimumValue)
        {
            #region Variables
            // Loads a new curve as both the live and the saved curve, sets the auto-stop flag from
            // it, takes the hysteresis value and the optional Y floor, and re-places the
            // temperature marker. Temperatures come in as Celsius and are shown in the current
            // unit. Every failed check returns before anything is changed.
            LineSeries pLineSeries = null;
            double dbTemperatureValue = 0.0d;
            #endregion

            #region Check parameters
            {
                if (newCoordinates == null)
                {
                    return;
                }

                // Fewer than six points are refused, and the shown curve stays as it was. The drag
                // rules work on a fixed shape (two start points, inner points, a second-last and a
                // last point), and AdjustCoordinatesTable ignores curves of five points or fewer.
                if (newCoordinates.Count < 6)
                {
                    return;
                }

                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                // The index must point at an existing series. It is -1 only if the model was never
                // built.
                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries >= this.PlotModel.Series.Count)
                {
                    return;
                }

                // The cast also guards against a model whose item at that index is some other kind
                // of series.
                pLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }

                if (pLineSeries.Points.Count > 0)
                {
                    // Cleared only after every check has passed, so a refused call leaves the
                    // shown curve untouched.
                    pLineSeries.Points.Clear();
                }
            }
            #endregion

            #region Implement
            {
                #region Make sure coordinates is sorted
                // List.Sort works in place, so the caller's own list comes back ordered by
                // temperature. Points are then appended from low to high temperature, which the
                // neighbour-based clamps and the colour bands depend on. List.Sort is not stable,
                // so two points with the same temperature keep no guaranteed order.
                newCoordinates.Sort((WorkloadTemperaturePair s1, WorkloadTemperaturePair s2) =>
                {
                    return s1.Temperature.CompareTo(s2.Temperature);
                });
                #endregion

                #region Do all x-points
                foreach (WorkloadTemperaturePair workload_temperature_pair in newCoordinates)
                {
                    #region Fahrenheit
                    if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                    {
                        // When the chart shows Fahrenheit, each X goes through
                        // TemperatureUnitConverter.CelsiusToFahrenheit so that it lands on the
                        // 23–212 axis built for that unit. Y, the workload, is added as given.
                        dbTemperatureValue = TemperatureUnitConverter.CelsiusToFahrenheit(workload_temperature_pair.Temperature);
                    }
                    #endregion

                    #region Celsius
                    else
                    {
                        dbTemperatureValue = workload_temperature_pair.Temperature;
                    }
                    #endregion

                    // In this circumstance, we always assume that the incoming temperature value is in degree Celsius.
                    pLineSeries.Points.Add(new DataPoint(dbTemperatureValue, workload_temperature_pair.Workload));
                }
                #endregion

                #region Update LineSeries2 as OriginalFanControlLineSeries
                // bForceClear empties the saved series first, so the saved curve becomes an exact
                // copy of what was just loaded. IsChanged and the dashed comparison line both
                // measure against this copy.
                this.RefreshOriginalDataPoints(pLineSeries.Points, true);
                #endregion

                #region Update ranges on xoxyPlotView.Axes
                // The colour bands follow the new points, one band for each segment after the
                // first.
                this.RefreshColor4RangeColorAxis(pLineSeries.Points);
                #endregion

                #region Hide original ControlAutoFanStopLineSeries
                // The saved curve only appears once a drag leaves the live curve different from
                // it. Right after a load the two match, so it is hidden.
                this.ShowOriginalFanControlLineSeries(false);
                #endregion

                #region Make up public properties
                // The auto-stop flag is not passed in; it is read off the first point, true when
                // that point lies right of 0 ℃ (or 32 ℉). Example: a Celsius curve starting at
                // (30, 0) gives true, and one starting at (0, 0) gives false.
                this.AutoFanStopOriginalStatus = this.CheckPoints4AutoFanStop(this.TemperatureUnit, pLineSeries.Points);

                // Setting this bound property runs OnAutoFanStopStatusChanged if the value
                // differs. When the value turns false, HandleOnAutoFanStopStatus moves points 0
                // and 1 to X = the lower limit, on the live series only.
                this.AutoFanStopStatus = this.AutoFanStopOriginalStatus;

                // false redraws without refreshing axis data, so the view picks up the new points
                // and bands.
                this.oxyPlotView.InvalidatePlot(false);

                // Baseline that CheckChanged4DeltaTemperatureInterval compares against, so a fresh
                // load reports no change in hysteresis.
                this.OriginalDeltaTemperatureInterval = newDeltaTemperatureInterval;

                // The slider is bound two-way to this property, so its position follows, and its
                // ValueChanged handler refreshes the text and raises Changed.
                this.DeltaTemperatureInterval = newDeltaTemperatureInterval;

                // Stored for later drags only; the loaded points are not raised to the floor here.
                this.RestrictAxisYMinimumValueFlag = bRestrictAxisYMinimumValueFlag;

                this.RestrictAxisYMinimumValue = newRestrictAxisYMinimumValue;

                if (this.TemperatureValue > 0.0d)
                {
                    // Adding 2 and then removing it changes the dependency property twice, so
                    // OnTemperatureValueChanged runs even though the final value is the one
                    // already held. The last run places the marker on the freshly loaded saved
                    // curve. Example: 45 becomes 47 and then 45, and the second callback puts the
                    // marker at 45. Nothing is redone when the value is 0 or below.
                    this.TemperatureValue += 2.0d;
                    this.TemperatureValue -= 2.0d;
                }

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// 使用指定的原廠設定或現行設定，以刷新FanControlLineSeries。
        /// </summary>
        public void Setup(bool bSynchronizeWithOriginalDataPoints)
        {
            #region Variables
            // Moves a curve between the live and the saved series. true reverts: the saved points,
            // auto-stop flag and hysteresis value overwrite the live ones. false commits: the live
            // ones overwrite the saved ones, so IsChanged reports false until the next edit. Both
            // series must exist at their recorded indexes, or nothing happens.
            LineSeries pLineSeries1 = null;
            LineSeries pLineSeries2 = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries >= this.PlotModel.Series.Count)
                {
                    return;
                }

                if (this.IndexOfOriginalFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfOriginalFanControlLineSeries >= this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries1 = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries1 == null)
                {
                    return;
                }

                pLineSeries2 = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

                if (pLineSeries2 == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Synchronize
                if (bSynchronizeWithOriginalDataPoints)
                {
                    #region Copy coordinates from pLineSeries2 as pLineSeries1
                    // Revert: the live series receives the saved points. The saved series is the
                    // source, so its content stays as it was.
                    CoordinateGeometry.Copy(pLineSeries2.Points, ref pLineSeries1);
                    #endregion

                    #region Take AutoFanStop status
                    // Restoring the flag can run HandleOnAutoFanStopStatus. If the restored value
                    // is false, points 0 and 1 of the just-copied curve are set to X = the lower limit.
                    this.AutoFanStopStatus = this.AutoFanStopOriginalStatus;
                    #endregion

                    #region Take DeltaTemperatureInterval
                    // Through the two-way binding the slider moves back too, and its ValueChanged
                    // handler raises Changed.
                    this.DeltaTemperatureInterval = this.OriginalDeltaTemperatureInterval;
                    #endregion
                }
                #endregion

                #region UnSynchronize
                else
                {
                    #region Copy coordinates from pLineSeries1 as pLineSeries2
                    // Commit: the saved series becomes a copy of what the user has drawn, which
                    // IsChanged and the dashed curve then compare against.
                    CoordinateGeometry.Copy(pLineSeries1.Points, ref pLineSeries2);
                    #endregion

                    #region Take AutoFanStop status
                    // The current checkbox state becomes the new baseline alongside the points.
                    this.AutoFanStopOriginalStatus = this.AutoFanStopStatus;
                    #endregion

                    #region Take DeltaTemperatureInterval
                    // Commit also takes the hysteresis value, so
                    // CheckChanged4DeltaTemperatureInterval reports false afterwards.
                    this.OriginalDeltaTemperatureInterval = this.DeltaTemperatureInterval;
                    #endregion
                }
                #endregion

                #region Update ranges on xoxyPlotView.Axes
                // Recomputed from the live curve, which after a revert holds the saved points.
                this.RefreshColor4RangeColorAxis(pLineSeries1.Points);
                #endregion

                #region Hide FanControlAutoFanStopLineSeries
                // After either branch the two series match, so the comparison line has nothing to
                // show.
                this.ShowOriginalFanControlLineSeries(false);
                #endregion

                #region Make up public properties
                this.oxyPlotView.InvalidatePlot(false);

                // Same double change as in the loading Setup, forcing the marker onto the saved
                // curve as it now stands. Here it also runs when the temperature is exactly 0.
                if (this.TemperatureValue >= 0)
                {
                    this.TemperatureValue += 2.0d;
                    this.TemperatureValue -= 2.0d;
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// 取得所有的點。
        /// </summary>
        /// <param name="pCurrentCoordinates">存放所有點的集合。</param>
        public void Get(ref List<WorkloadTemperaturePair> pCurrentCoordinates)
        {
            #region Variables
            // Returns the live curve in Celsius whatever the display unit, as the counterpart of
            // Setup. The caller's list is cleared before the chart is checked, so any early return
            // after that leaves it empty. A null list returns with nothing done.
            LineSeries pLineSeries = null;
            double dbTemperatureValue = 0.0d;
            #endregion

            #region Check parameters
            {
                if (pCurrentCoordinates == null)
                {
                    return;
                }

                if (pCurrentCoordinates.Count > 0)
                {
                    pCurrentCoordinates.Clear();
                }

                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }

                if (pLineSeries.Points.Count == 0)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                foreach (DataPoint current_point in pLineSeries.Points)
                {
                    #region Fahrenheit
                    if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                    {
                        // In Fahrenheit display each X goes through
                        // TemperatureUnitConverter.FahrenheitToCelsius, so the caller always gets
                        // the unit Setup takes in. Y passes through unchanged.
                        dbTemperatureValue = TemperatureUnitConverter.FahrenheitToCelsius(current_point.X);
                    }
                    #endregion

                    #region Celsius
                    else
                    {
                        dbTemperatureValue = current_point.X;
                    }
                    #endregion

                    // Points are added in series order, with the temperature first and the
                    // workload second, as WorkloadTemperaturePair is built elsewhere in this
                    // class.
                    pCurrentCoordinates.Add(new WorkloadTemperaturePair(dbTemperatureValue, current_point.Y));
                }
            }
            #endregion
        }

        /// <summary>
        /// 刷新溫度相依屬性
        /// </summary>
        /// <param name="updateData">為true時刷新註釋資料</param>
        public void InvalidateTemperatureProperty(bool updateData = true)
        {
            // Lets the host re-run marker placement with the current TemperatureValue without
            // changing it; the property callback itself only runs on a real change. Passing false
            // does nothing.
            if (updateData == true)
                this.HandleTemperatureValue(TemperatureValue);
        }

        /// <summary>
        /// 取得目前變更的狀態。
        /// </summary>
        /// <returns>True代表已經變更設定；False代表沒有變更設定。</returns>
        public bool IsChanged()
        {
            // Reports whether anything was edited since the last load or commit: the curve first,
            // then the hysteresis value. The auto-stop flag is compared only through what it does
            // to the points.
            bool bIsChanged = false;

            #region Check PlotModel
            {
                // A curve change is enough to answer true, so the hysteresis value is not read in
                // that case.
                bIsChanged = this.CheckChanged4PlotModel();

                if (bIsChanged)
                {
                    return bIsChanged;
                }
            }
            #endregion

            #region Check DeltaTemperatureInterval
            {
                bIsChanged = this.CheckChanged4DeltaTemperatureInterval();

                if (bIsChanged)
                {
                    return bIsChanged;
                }
            }
            #endregion

            // Reached only when neither check found a difference, so this is always false.
            return bIsChanged;
        }

        #endregion

        #region Protected

        /// <summary>
        /// 覆寫Changed事件以提供衍生的event裡的操作。
        /// </summary>
        protected void OnChanged()
        {
            #region Check definition
            // Changed is raised after a drag ends, after the slider text is refreshed, and, queued
            // on the dispatcher, after turning auto-stop off has moved points. With no subscribers
            // nothing happens.
            if (this.Changed == null)
            {
                return;
            }
            #endregion

            this.Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// 檢查風扇曲線是否與原始的風扇曲線不同。
        /// </summary>
        /// <returns>True代表座標已經變更；False代表座標沒有變更。</returns>
        protected bool CheckChanged4PlotModel()
        {
            #region Variables
            // Compares the live and saved series point by point. A different count, or any X or Y
            // that differs at all, counts as a change. A missing series or a bad index reports no
            // change, which also keeps the dashed curve hidden.
            bool bIsChanged = false;
            LineSeries pLineSeries1 = null;
            LineSeries pLineSeries2 = null;
            int iAmount = 0;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel.Series.Count == 0)
                {
                    return bIsChanged;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return bIsChanged;
                }

                if (this.IndexOfFanControlLineSeries >= this.PlotModel.Series.Count)
                {
                    return bIsChanged;
                }

                if (this.IndexOfOriginalFanControlLineSeries < 0)
                {
                    return bIsChanged;
                }

                if (this.IndexOfOriginalFanControlLineSeries >= this.PlotModel.Series.Count)
                {
                    return bIsChanged;
                }

                pLineSeries1 = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries1 == null)
                {
                    return bIsChanged;
                }

                pLineSeries2 = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

                if (pLineSeries2 == null)
                {
                    return bIsChanged;
                }
            }
            #endregion

            #region Implement
            {
                // Different lengths are a change at once, without looking at any point.
                if (pLineSeries1.Points.Count != pLineSeries2.Points.Count)
                {
                    bIsChanged = true;

                    return bIsChanged;
                }

                iAmount = pLineSeries1.Points.Count;

                for (int i = 0; i < iAmount; i++)
                {
                    // DataPoint.Equals compares both coordinates exactly, so a drag that puts
                    // every point back where it was compares equal again, and MouseUp then keeps
                    // the dashed curve hidden.
                    if (!pLineSeries1.Points[i].Equals(pLineSeries2.Points[i]))
                    {
                        bIsChanged = true;

                        break;
                    }
                }
            }
            #endregion

            return bIsChanged;
        }

        /// <summary>
        /// 檢查緩衝溫度是否與原始的緩衝溫度不同。
        /// </summary>
        /// <returns>True代表緩衝溫度已經變更；False代表緩衝溫度沒有變更。</returns>
        protected bool CheckChanged4DeltaTemperatureInterval()
        {
            // Exact comparison of doubles. The slider snaps to whole numbers from 0 to 10, so the
            // values it produces compare cleanly with a whole-number baseline.
            return !(this.DeltaTemperatureInterval == this.OriginalDeltaTemperatureInterval);
        }

        #endregion

        #region UI

        private OxyPlot.PlotModel CreatePlotModel(string plotModelTitle, string plotModelSubtitle, double plotModelLegendSymbolLength = 40.0d, bool bAddTemperatureLinearAxis = true, bool bAddRangeColorAxis = true)
        {
            #region Variables
            // Builds the chart and records where each item landed: axes are X, then Y, then the
            // colour-band axis; series are live, then saved; annotations are the vertical line,
            // the horizontal line, then the temperature marker. Every other method finds its items
            // only through these recorded indexes, so adding or reordering items here must keep
            // the Index… properties in step.
            PlotModel pPlotModel = null;
            LinearAxis pTemperatureLinearAxis = null;
            LinearAxis pWorkloadLinearAxis = null;
            RangeColorAxis pRangeColorAxis = null;
            LineSeries pLineSeries = null, pLineSeries2 = null;
            LineAnnotation pLineAnnotationX = null;
            LineAnnotation pLineAnnotationY = null;
            PointAnnotation pPointAnnotation = null;
            #endregion

            #region Create PlotModel
            {
                #region Initialize PlotModel
                pPlotModel = new PlotModel();

                if ((!string.IsNullOrEmpty(plotModelTitle)) && (!string.IsNullOrWhiteSpace(plotModelTitle)))
                {
                    pPlotModel.Title = plotModelTitle;
                }

                if ((!string.IsNullOrEmpty(plotModelSubtitle)) && (!string.IsNullOrWhiteSpace(plotModelSubtitle)))
                {
                    pPlotModel.Subtitle = plotModelSubtitle;
                }

                if (pPlotModel.LegendSymbolLength != plotModelLegendSymbolLength)
                {
                    pPlotModel.LegendSymbolLength = plotModelLegendSymbolLength;
                }

                pPlotModel.PlotAreaBorderThickness = new OxyThickness(0.0d);

                pPlotModel.PlotAreaBorderColor = OxyColor.FromArgb(255, 125, 125, 125);
                #endregion

                #region Append Axis
                {
                    #region Add Temperature(X) Axis 
                    {
                        pTemperatureLinearAxis = new LinearAxis();

                        // Uses TemperatureUnit as it stands at construction, which is its default
                        // CelsiusUnit.
                        this.SetupLinearAxisX(this.TemperatureUnit, ref pTemperatureLinearAxis);

                        pPlotModel.Axes.Add(pTemperatureLinearAxis);


                        // IndexOf records where the axis landed in the list instead of assuming
                        // position 0.
                        this.IndexOfLinearAxisX = pPlotModel.Axes.IndexOf(pTemperatureLinearAxis);
                    }
                    #endregion

                    #region Add Workload(Y) Axis
                    {
                        // The workload axis has fixed limits in both units, so it needs no unit.
                        pWorkloadLinearAxis = new LinearAxis();

                        this.SetupLinearAxisY(ref pWorkloadLinearAxis);

                        pPlotModel.Axes.Add(pWorkloadLinearAxis);


                        // Recorded so HandleOnTitleOfLinearAxisY can find this axis again.
                        this.IndexOfLinearAxisY = pPlotModel.Axes.IndexOf(pWorkloadLinearAxis);
                    }
                    #endregion
                }
                #endregion

                #region Append LineSeries
                {
                    #region Add FanControlLineSeries
                    {
                        pLineSeries = new LineSeries();

                        // Shared styling plus the live-series branch: colours from the dependency
                        // properties and circle markers.
                        this.SetupFanControl4LineSeries(this.TemperatureUnit, ref pLineSeries);

                        // Built-in starting curve in Celsius, used until Setup loads real data.
                        // Two points at X = 0 make the vertical start (0,0)–(0,40), a flat step
                        // runs to (20,40), the inner points rise to (70,100), and the curve ends
                        // flat at (100,100). Its eight points meet AdjustCoordinatesTable's
                        // six-point minimum, and the last one already sits where the last-point
                        // rule pins it.
                        pLineSeries.Points.Add(new DataPoint(0, 0));

                        pLineSeries.Points.Add(new DataPoint(0, 40));

                        pLineSeries.Points.Add(new DataPoint(20, 40));

                        pLineSeries.Points.Add(new DataPoint(40, 50));

                        pLineSeries.Points.Add(new DataPoint(50, 60));

                        pLineSeries.Points.Add(new DataPoint(60, 70));

                        pLineSeries.Points.Add(new DataPoint(70, 100));

                        pLineSeries.Points.Add(new DataPoint(100, 100));

                        // Only the live series gets mouse handlers, so only live points can be
                        // dragged; the saved series is for display only.
                        pLineSeries.MouseDown += this.LineSeries_MouseDown;

                        pLineSeries.MouseMove += this.LineSeries_MouseMove;

                        pLineSeries.MouseUp += this.LineSeries_MouseUp;
                    }
                    #endregion

                    #region Add OriginalFanControlLineSeries
                    {
                        pLineSeries2 = new LineSeries();

                        // true picks the grey, dashed, hidden styling of the saved curve.
                        this.SetupFanControl4LineSeries(this.TemperatureUnit, ref pLineSeries2, true);

                        // The saved series starts as a copy of the built-in curve, so IsChanged
                        // reports false before any Setup.
                        CoordinateGeometry.Copy(pLineSeries.Points, ref pLineSeries2);
                    }
                    #endregion

                    #region Append To PlotModel
                    {
                        if (pLineSeries != null)
                        {
                            pPlotModel.Series.Add(pLineSeries);

                            // The index is read back from the list, so the helpers find the series
                            // wherever it landed.
                            this.IndexOfFanControlLineSeries = pPlotModel.Series.IndexOf(pLineSeries);
                        }

                        if (pLineSeries2 != null)
                        {
                            pPlotModel.Series.Add(pLineSeries2);

                            // The saved series follows the live one, so this index is normally 1.
                            this.IndexOfOriginalFanControlLineSeries = pPlotModel.Series.IndexOf(pLineSeries2);
                        }
                    }
                    #endregion

                    // The legend is hidden, so the "Fan Control" titles never show on the chart.
                    pPlotModel.IsLegendVisible = false;
                }
                #endregion

                #region Add LineAnnotation
                {
                    #region LineAnnotationX
                    {
                        // Vertical half of the crosshair shown while dragging. It only uses X, so
                        // the same dragged point can be written to both lines.
                        pLineAnnotationX = new LineAnnotation();

                        pLineAnnotationX.Unselect();

                        pLineAnnotationX.Type = LineAnnotationType.Vertical;

                        pLineAnnotationX.X = 20;

                        pLineAnnotationX.Y = 40;

                        pLineAnnotationX.Color = OxyColors.SkyBlue;

                        // Starts invisible. ShowLineAnnotation shows it by setting the stroke to 2
                        // and never removes it, which keeps its recorded index valid.
                        pLineAnnotationX.StrokeThickness = 0;
                    }
                    #endregion

                    #region LineAnnotationY
                    {
                        pLineAnnotationY = new LineAnnotation();

                        // Horizontal half of the crosshair, which follows the dragged point's Y.
                        pLineAnnotationY.Type = LineAnnotationType.Horizontal;

                        pLineAnnotationY.X = 20;

                        pLineAnnotationY.Y = 40;

                        pLineAnnotationY.Color = OxyColors.SkyBlue;

                        // Hidden like the vertical line until a drag starts.
                        pLineAnnotationY.StrokeThickness = 0;
                    }
                    #endregion

                    #region Append To PlotModel
                    {
                        pPlotModel.Annotations.Add(pLineAnnotationX);

                        pPlotModel.Annotations.Add(pLineAnnotationY);


                        // Both indexes are recorded after adding, so ShowLineAnnotation and
                        // HandleLineAnnotationColor can reach the two lines separately.
                        this.IndexOfLineAnnotationX = pPlotModel.Annotations.IndexOf(pLineAnnotationX);

                        this.IndexOfLineAnnotationY = pPlotModel.Annotations.IndexOf(pLineAnnotationY);
                    }
                    #endregion
                }
                #endregion

                #region Add PointAnnotation - Temperature
                {
                    #region PointAnnotation
                    {
                        pPointAnnotation = new PointAnnotation();

                        // This time, if we refresh a temperature to PointAnnotation, 
                        // we will see two orientations on the unit.
                        this.SetupTemperature4PointAnnotation(this.TemperatureUnit, false, ref pPointAnnotation);
                    }
                    #endregion

                    #region Append To PlotModel
                    {
                        // Added after the two lines, so the marker normally sits at position 2 of
                        // the annotations.
                        pPlotModel.Annotations.Add(pPointAnnotation);


                        this.IndexOfTemperaturePointAnnotation = pPlotModel.Annotations.IndexOf(pPointAnnotation);
                    }
                    #endregion
                }
                #endregion

                #region Add RangeColorAxis
                // The band axis sits at the top of the chart (see SetupRangeColorAxis) and carries
                // one coloured range for each curve segment after the first. It is filled from the
                // built-in points here and refilled whenever points move or the unit changes.
                if (bAddRangeColorAxis)
                {
                    #region Initialize RangeColorAxis
                    {
                        pRangeColorAxis = new RangeColorAxis();

                        if (pRangeColorAxis != null)
                        {
                            // Limits and colours for the current unit; the ranges themselves are
                            // added by the next call.
                            this.SetupRangeColorAxis(this.TemperatureUnit, ref pRangeColorAxis);

                            // Make colors covered total range before.
                            this.RefreshColor4RangeColorAxis(pLineSeries.Points, ref pRangeColorAxis); 
                        }
                    }
                    #endregion

                    #region Append To PlotModel.Axes
                    {
                        pPlotModel.Axes.Add(pRangeColorAxis);

                        // Recorded so both RefreshColor4RangeColorAxis overloads can find this
                        // axis later.
                        this.IndexOfRangeColorAxis = pPlotModel.Axes.IndexOf(pRangeColorAxis);
                    }
                    #endregion
                }
                #endregion
            }
            #endregion

            return pPlotModel;
        }

        /// <summary>
        /// Snaps a raw mouse position to the grid used while dragging: both coordinates are rounded
        /// to whole numbers, then any positive odd value is raised by one, so each lands on an even
        /// number. Only the exact origin is returned as it is.
        /// </summary>
        private DataPoint AdjustDataPoint(DataPoint sourceDataPoint)
        {
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;

            // Only an exact (0, 0) is kept; a point such as (0, 3) still goes through the rounding
            // below.
            if ((sourceDataPoint.X == 0.0d) && (sourceDataPoint.Y == 0.0d))
            {
                // Case.1: When X=0 and Y=0, always remain there !!
                return new DataPoint(0, 0);
            }

            // Math.Round uses banker's rounding by default, so 2.5 becomes 2 while 3.5 becomes 4.
            dbWorkloadValue = Math.Round(sourceDataPoint.Y);

            dbTemperatureValue = Math.Round(sourceDataPoint.X);

            #region Workload of coordinates
            #region Do coordinate movement # 1
            // For its self movement on odd when we use Dragging actions
            if (dbWorkloadValue % 2 > 0.0d)
            {
                // Example: 37.4 rounds to 37, and 37 % 2 is 1, so it becomes 38; 56 stays 56. A
                // negative odd value gives a negative remainder (-3 % 2 is -1), so -3 is not
                // raised.
                dbWorkloadValue++;
            }
            #endregion

            #region Do coordinate movement # 2
            // For its self movement on odd when we use Dragging actions
            if (dbTemperatureValue % 2 > 0.0d)
            {
                // Temperature follows the same even-number rule as workload.
                dbTemperatureValue++;
            }
            #endregion
            #endregion

            // Example: a raw position of X 37.4, Y 55.6 comes back as (38, 56). The neighbour
            // rules in AdjustCoordinatesTable then clamp this snapped point further.
            return new DataPoint(dbTemperatureValue, dbWorkloadValue);
        }
        
        /// <summary>
        /// Shows or hides both crosshair lines together. Showing needs a defined point; hiding
        /// passes DataPoint.Undefined and only zeroes the strokes.
        /// </summary>
        private void ShowLineAnnotation(bool bShowLineAnnotation, DataPoint targetDataPoint)
        {
            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Annotations == null)
                {
                    return;
                }

                if (this.PlotModel.Annotations.Count == 0)
                {
                    return;
                }

                // An undefined point is refused only when showing, because hiding never reads the
                // coordinates.
                if ((bShowLineAnnotation) && (targetDataPoint.Equals(DataPoint.Undefined)))
                {
                    return;
                }
            }
            #endregion

            // X Annotation.
            this.ShowLineAnnotation(bShowLineAnnotation, targetDataPoint, this.IndexOfLineAnnotationX);

            // Y Annotation.
            this.ShowLineAnnotation(bShowLineAnnotation, targetDataPoint, this.IndexOfLineAnnotationY);
        }

        /// <summary>
        /// Shows or hides one crosshair line. A stroke of 2 makes it visible and 0 hides it, so
        /// showing and hiding never change the annotation list or its indexes.
        /// </summary>
        private void ShowLineAnnotation(bool bShowLineAnnotation, DataPoint targetDataPoint, int indexOfLineAnnotation)
        {
            #region Variables
            LineAnnotation pLineAnnotation = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Annotations == null)
                {
                    return;
                }

                if (this.PlotModel.Annotations.Count == 0)
                {
                    return;
                }

                if ((bShowLineAnnotation) && (targetDataPoint.Equals(DataPoint.Undefined)))
                {
                    return;
                }
            }
            #endregion

            #region Check parameter2
            // An index outside the list, including the initial -1, leaves the line as it is.
            if ((indexOfLineAnnotation >= 0) && (indexOfLineAnnotation < this.PlotModel.Annotations.Count))
            {
                pLineAnnotation = this.PlotModel.Annotations[indexOfLineAnnotation] as LineAnnotation;

                if (pLineAnnotation != null)
                {
                    // Show LineAnnotation.
                    if (bShowLineAnnotation)
                    {
                        // Both X and Y are written. The vertical line only uses X and the
                        // horizontal one only Y, so one call serves either line.
                        pLineAnnotation.X = targetDataPoint.X;

                        pLineAnnotation.Y = targetDataPoint.Y;

                        pLineAnnotation.StrokeThickness = 2;
                    }
                    // Hide LineAnnotation.
                    else
                    {
                        pLineAnnotation.StrokeThickness = 0;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Applies the look shared by the live and saved series, then branches: the live series
        /// takes its colours from the dependency properties and gets circle markers; the saved
        /// series becomes a half-transparent grey dashed line without markers, hidden until a drag
        /// makes the curves differ.
        /// </summary>
        private void SetupFanControl4LineSeries(TemperatureUnits targetTemperatureUnit, ref LineSeries pTargetLineSeries, bool bOriginalLineSeries = false)
        {
            #region Check parameters
            {
                if (pTargetLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Display
            {
                #region TrackerFormatString
                {
                    if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                    {
                        // {2} and {4} are OxyPlot's tracker placeholders for the X and Y values,
                        // so the tracker shows the temperature with the unit sign over the
                        // workload in percent, one decimal each.
                        pTargetLineSeries.TrackerFormatString = "{2:0.0}℉\n{4:0.0}%";
                    }

                    else
                    {
                        pTargetLineSeries.TrackerFormatString = "{2:0.0}℃\n{4:0.0}%";
                    }
                }
                #endregion

                #region Title
                {
                    pTargetLineSeries.Title = "Fan Control";
                }
                #endregion

                #region MarkerSize
                {
                    // Marker size and fill are read once here. Later changes reach the series
                    // through the Handle… methods called from the property callbacks.
                    pTargetLineSeries.MarkerSize = this.LineSeriesMarkerSize;
                }
                #endregion

                #region MarkerStrokeThickness
                {
                    // A fixed marker outline width, not linked to any property.
                    pTargetLineSeries.MarkerStrokeThickness = 4;
                }
                #endregion

                #region MarkerFill
                {
                    pTargetLineSeries.MarkerFill = OxyColor.FromArgb(this.LineSeriesMarkerFill.A, this.LineSeriesMarkerFill.R, this.LineSeriesMarkerFill.G, this.LineSeriesMarkerFill.B);
                }
                #endregion

                #region CanTrackerInterpolatePoints
                {
                    // The hover tracker stops only on real points, never on spots between them.
                    pTargetLineSeries.CanTrackerInterpolatePoints = false;
                }
                #endregion

                #region FanControlLineSeries, instead of OriginalFanControlLineSeries
                if (!bOriginalLineSeries)
                {
                    #region Color
                    {
                        // Colour is copied channel by channel from the WPF Color, the same
                        // conversion used by the Handle… methods.
                        pTargetLineSeries.Color = OxyColor.FromArgb(this.LineSeriesColor.A, this.LineSeriesColor.R, this.LineSeriesColor.G, this.LineSeriesColor.B);
                    }
                    #endregion

                    #region MarkerStroke
                    {
                        pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(this.LineSeriesMarkerStroke.A, this.LineSeriesMarkerStroke.R, this.LineSeriesMarkerStroke.G, this.LineSeriesMarkerStroke.B);
                    }
                    #endregion

                    #region MarkType
                    {
                        pTargetLineSeries.MarkerType = MarkerType.Circle;
                    }
                    #endregion

                    #region LineStyle
                    {
                        // Automatic line style for the live curve. MouseDown and MouseUp later set
                        // it to Solid.
                        pTargetLineSeries.LineStyle = LineStyle.Automatic;
                    }
                    #endregion
                }
                #endregion

                #region OriginalFanControlLineSeries, instead of FanControlLineSeries
                else
                {
                    #region Color
                    {
                        // The same grey at half alpha for line and marker outline, set apart from
                        // the live curve whatever colours the host chooses.
                        pTargetLineSeries.Color = OxyColor.FromArgb(127, 125, 125, 125);
                    }
                    #endregion

                    #region MarkerStroke
                    {
                        pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(127, 125, 125, 125);
                    }
                    #endregion

                    #region MarkType
                    {
                        pTargetLineSeries.MarkerType = MarkerType.None;
                    }
                    #endregion

                    #region LineStyle
                    {
                        pTargetLineSeries.LineStyle = LineStyle.Dash;
                    }
                    #endregion

                    #region IsVisible
                    {
                        // Hidden at build. ShowOriginalFanControlLineSeries turns it on after a
                        // drag that changed the curve.
                        pTargetLineSeries.IsVisible = false;
                    }
                    #endregion
                }
                #endregion
            }
            #endregion

            #region Relateds
            {
                #region DataFieldX
                {
                    pTargetLineSeries.DataFieldX = "Temperature";
                }
                #endregion

                #region DataFieldY
                {
                    pTargetLineSeries.DataFieldY = "Workload";
                }
                #endregion
            }
            #endregion
        }

        private void RetrieveAmountOfDataPoint4LineSeries(out int pCurrentAmount)
        {
            #region Variables
            LineSeries pLineSeries = null;
            #endregion

            #region Default return value
            {
                pCurrentAmount = 0;
            }
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                pCurrentAmount = pLineSeries.Points.Count;
            }
            #endregion
        }

        private void RefreshDataPoints4LineSeries(int indexOfLinearAxis, TemperatureUnits targetTemperatureUnit)
        {
            #region Variables
            // Converts every X of one series to the target unit, in place: for Fahrenheit each X
            // goes through CelsiusToFahrenheit, for any other unit through FahrenheitToCelsius. It
            // takes the points to be in the other unit, so it must run only on a real change of
            // unit, which OnTemperatureUnitChanged provides. The parameter named indexOfLinearAxis
            // is a series index.
            LineSeries pLineSeries = null;
            double dbXvalue = 0.0d;
            double dbYvalue = 0.0d;
            #endregion

            #region Check parameters
            {
                // NotSetUnit leaves both the points and the tracker text untouched.
                if (targetTemperatureUnit == TemperatureUnits.NotSetUnit)
                {
                    return;
                }

                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (indexOfLinearAxis < 0)
                {
                    return;
                }

                if (indexOfLinearAxis > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[indexOfLinearAxis] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Set new TrackerFormatString
            {
                #region Fahrenheit
                if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    // The tracker text is switched to the new unit sign along with the values.
                    pLineSeries.TrackerFormatString = "{2:0.0}℉\n{4:0.0}%";
                }
                #endregion

                #region Celsius
                else
                {
                    pLineSeries.TrackerFormatString = "{2:0.0}℃\n{4:0.0}%";
                }
                #endregion
            }
            #endregion

            #region Calculate
            {
                for (int i = 0; i < pLineSeries.Points.Count; i++)
                {
                    #region Fahrenheit
                    if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                    {
                        dbXvalue = TemperatureUnitConverter.CelsiusToFahrenheit(pLineSeries.Points[i].X);
                    }
                    #endregion

                    #region Celsius
                    else
                    {
                        dbXvalue = TemperatureUnitConverter.FahrenheitToCelsius(pLineSeries.Points[i].X);
                    }
                    #endregion

                    // Workload does not depend on the unit, so Y is kept.
                    dbYvalue = pLineSeries.Points[i].Y;

                    // DataPoint is a struct, so each point is replaced with a new value rather
                    // than changed in place.
                    pLineSeries.Points[i] = new DataPoint(dbXvalue, dbYvalue);
                }
            }
            #endregion
        }

        private void ShowOriginalFanControlLineSeries(bool bShowLineSeries)
        {
            #region Variables
            // Toggles the dashed comparison curve. It does not redraw; the callers invalidate the
            // view afterwards.
            LineSeries pLineSeries = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfOriginalFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfOriginalFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // Only visibility changes here; the saved points stay as they are.
                pLineSeries.IsVisible = bShowLineSeries;
            }
            #endregion
        }

        private void HandleLineSeriesColor(Color newColor)
        {
            // The line colour goes to the live series only; the saved curve keeps its fixed grey.
            this.HandleLineSeriesColor(this.IndexOfFanControlLineSeries, newColor);
        }

        private void HandleLineSeriesColor(int indexOfLinearAxis, Color newColor)
        {
            #region Variables
            LineSeries pLineSeries = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (indexOfLinearAxis < 0)
                {
                    return;
                }

                if (indexOfLinearAxis > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[indexOfLinearAxis] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // The colour is copied channel by channel, alpha included, and the view is redrawn
                // at once.
                pLineSeries.Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);

                this.oxyPlotView.InvalidatePlot(false);
            }
            #endregion
        }

        /// <summary>
        /// The crosshair lines take the same colour as the live line, so the guides match the curve
        /// being dragged.
        /// </summary>
        private void HandleLineAnnotationColor(Color newColor)
        {
            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Annotations.Count == 0)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region X
                if ((this.IndexOfLineAnnotationX >= 0) && (this.IndexOfLineAnnotationX < this.PlotModel.Annotations.Count))
                {
                    (this.PlotModel.Annotations[this.IndexOfLineAnnotationX] as LineAnnotation).Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
                }
                #endregion

                #region Y
                if ((this.IndexOfLineAnnotationY >= 0) && (this.IndexOfLineAnnotationY < this.PlotModel.Annotations.Count))
                {
                    (this.PlotModel.Annotations[this.IndexOfLineAnnotationY] as LineAnnotation).Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
                }
                #endregion

                // Redraws through the model rather than through the view, unlike the other colour
                // handlers.
                this.PlotModel.InvalidatePlot(false);
            }
            #endregion
        }

        /// <summary>
        /// Applies a new marker outline colour to the live series.
        /// </summary>
        private void HandleOnLineSeriesMarkerStroke(Color newColor)
        {
            #region Variables
            LineSeries pLineSeries = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }
            }
            #endregion

            try
            {
                pLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }

                // Only the live series has markers, so the saved series is not touched.
                pLineSeries.MarkerStroke = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The finally block also runs on the early return when the cast fails, so the view
                // is redrawn in either case.
                this.oxyPlotView.InvalidatePlot(false);
            }
        }

        private void HandleLineSeriesMarkerFill(Color newColor)
        {
            #region Variables
            // Applies a new marker fill to the live series and redraws.
            LineSeries pLineSeries = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                pLineSeries.MarkerFill = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);

                this.oxyPlotView.InvalidatePlot(false);
            }
            #endregion
        }

        private void HandleOnLineSeriesMarkerSize(double newValue)
        {
            #region Variables
            // Applies a new marker size to the live series. The temperature marker's size is taken
            // only when the model is built.
            LineSeries pLineSeries = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                pLineSeries.MarkerSize = newValue;

                this.oxyPlotView.InvalidatePlot(false);
            }
            #endregion
        }

        private void HandleOnAutoFanStopStatus(bool bAutoFanStop)
        {
            #region Variables
            // Turning auto-stop on changes nothing. Turning it off moves the first two points to X
            // = the lower limit, so the curve starts with a vertical segment there. Example: (12, 0)
            // and (12, 40) become (0, 0) and (0, 40); in Fahrenheit the limit is 32.
            LineSeries pSmartFanControlLineSeries = null;
            bool bIsChanged = false;
            #endregion

            #region Check Status
            if (bAutoFanStop)
            {
                // Returns before any chart check, so enabling the flag never touches the points.
                return;
            }
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pSmartFanControlLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pSmartFanControlLineSeries == null)
                {
                    return;
                }

                // Points 0 and 1 must both exist, and there must be at least one more point.
                if (pSmartFanControlLineSeries.Points.Count <= 2)
                {
                    return;
                }
            }
            #endregion

            #region Setup to default value
            {
                if (pSmartFanControlLineSeries.Points[0].X != this.TemperatureValue4LowerLimit)
                {
                    pSmartFanControlLineSeries.Points[0] = new DataPoint(
                        this.TemperatureValue4LowerLimit, 
                        pSmartFanControlLineSeries.Points[0].Y);

                    // bIsChanged records whether either point actually moved, so an unchanged
                    // curve raises no event.
                    bIsChanged = true;
                }

                if (pSmartFanControlLineSeries.Points[1].X != this.TemperatureValue4LowerLimit)
                {
                    pSmartFanControlLineSeries.Points[1] = new DataPoint(
                        this.TemperatureValue4LowerLimit, 
                        pSmartFanControlLineSeries.Points[1].Y);

                    bIsChanged = true;
                }

                #region Notify to invalid the data
                if (bIsChanged)
                {
                    // Both calls are queued with BeginInvoke on the application dispatcher, so the
                    // redraw and the Changed event run after the current property callback has
                    // returned, not inside it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.oxyPlotView.InvalidatePlot(false);
                    }));

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        #region Call OnChanged revent
                        {
                            this.OnChanged();
                        }
                        #endregion
                    }));
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Runs the per-series version for the live series, then for the saved one. Limits, X axis
        /// and bands are set in both runs; only the converted points differ.
        /// </summary>
        private void HandleTemperatureUnit(TemperatureUnits newValue)
        {
            this.HandleTemperatureUnit(this.IndexOfFanControlLineSeries, newValue);

            this.HandleTemperatureUnit(this.IndexOfOriginalFanControlLineSeries, newValue);
        }

        /// <summary>
        /// Switches the unit for one series. The checks concern the X axis; the series index is
        /// checked later, inside RefreshDataPoints4LineSeries.
        /// </summary>
        private void HandleTemperatureUnit(int indexOfLinearAxis, TemperatureUnits newValue)
        {
            #region Variables
            LinearAxis pLinearAxis = null;
            #endregion

            #region Check parameters
            {
                if (this.IndexOfLinearAxisX < 0)
                {
                    return;
                }

                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Axes.Count == 0)
                {
                    return;
                }

                if (this.IndexOfLinearAxisX > this.PlotModel.Axes.Count)
                {
                    return;
                }
            }
            #endregion

            #region Update TemperatureValue4LowerLimit, TemperatureValue4UpperLimit and TemperatureGapValue
            {
                if (newValue == TemperatureUnits.FahrenheitUnit)
                {
                    // Limits used by the drag rules: the lower limit bounds points 0 and 1, the
                    // upper limit pins the last point, and the gap keeps neighbours apart. A
                    // change of unit replaces any TemperatureGapValue the host had set.
                    this.TemperatureValue4LowerLimit = 32.0d;
                    this.TemperatureValue4UpperLimit = 212.0d;
                    this.TemperatureGapValue = 12.0d;
                }

                else
                {
                    // Celsius values, the same as those set in the constructor.
                    this.TemperatureValue4LowerLimit = 0.0d;
                    this.TemperatureValue4UpperLimit = 100.0d;
                    this.TemperatureGapValue = 4.0d;
                }
            }
            #endregion

            #region Update TemperatureUnits for LinearAxis
            {
                pLinearAxis = this.PlotModel.Axes[this.IndexOfLinearAxisX] as LinearAxis;

                if (pLinearAxis == null)
                {
                    return;
                }

                // Resets the axis range, its absolute limits and the unit sign for the new unit.
                this.SetupLinearAxisX(newValue, ref pLinearAxis);
            }
            #endregion

            #region Update data points for LineSeries
            {
                // The live series is converted on the first call, so the band refresh below
                // already reads converted points.
                this.RefreshDataPoints4LineSeries(indexOfLinearAxis, newValue);
            }
            #endregion

            #region Update all range steields on xoxyPlotView.Axes
            {
                // The band axis gets the new unit's range, and its bands are rebuilt from the live
                // points.
                this.RefreshColor4RangeColorAxis(newValue);
            }
            #endregion

            #region Make up final application with GUI elements
            {
                this.oxyPlotView.InvalidatePlot(false);
            }
            #endregion
        }

        private void SetupTemperature4PointAnnotation(TemperatureUnits targetTemperatureUnit, bool bFillTransparentColor, ref PointAnnotation pTargetPointAnnotation)
        {
            #region Variables
            // The temperature marker is at least 4 in size, and larger when the curve markers are
            // larger. It starts at (0, 0) with placeholder text;
            // SetupTemperatureCoordinates4PointAnnotation writes the real position and label once
            // a temperature arrives.
            double dbMarkerSize = 0.0d;
            #endregion

            #region Check parameters
            {
                if (pTargetPointAnnotation == null)
                {
                    return;
                }
            }
            #endregion

            #region Adjust dbMarkerSize
            {
                if (this.LineSeriesMarkerSize > 4.0d)
                {
                    dbMarkerSize = this.LineSeriesMarkerSize;
                }

                else
                {
                    dbMarkerSize = 4.0d;
                }
            }
            #endregion


            #region X
            {
                pTargetPointAnnotation.X = 0;
            }
            #endregion

            #region Y
            {
                pTargetPointAnnotation.Y = 0;
            }
            #endregion

            #region Shape
            {
                pTargetPointAnnotation.Shape = MarkerType.Circle;

                pTargetPointAnnotation.Size = dbMarkerSize;
            }
            #endregion

            #region FillBackgroundColor
            if (bFillTransparentColor)
            {
                pTargetPointAnnotation.Fill = OxyColors.Transparent;
            }

            else
            {
                // Filled from PointAnnotationColorConverter.To on the line colour unless a
                // transparent fill is requested. The stroke below copies the fill, so outline and
                // body match.
                pTargetPointAnnotation.Fill = PointAnnotationColorConverter.To(this.LineSeriesColor);
            }
            #endregion

            #region StrokeThickness
            {
                pTargetPointAnnotation.StrokeThickness = 4;
            }
            #endregion

            #region Stroke
            {
                pTargetPointAnnotation.Stroke = pTargetPointAnnotation.Fill;
            }
            #endregion

            #region Text
            {
                // Placeholder text that always shows the Celsius sign; it is replaced as soon as a
                // temperature is handled.
                pTargetPointAnnotation.Text = "0℃, 0%";
            }
            #endregion

            #region TextColor
            {
                pTargetPointAnnotation.TextColor = OxyColor.FromArgb(255, 125, 125, 125);
            }
            #endregion

            #region TextHorizontalAlignment
            {
                pTargetPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
            }
            #endregion

            #region TextVerticalAlignment
            {
                pTargetPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Top;
            }
            #endregion
        }

        private void SetupTemperatureCoordinates4PointAnnotation(List<DataPoint> sourceDataPoints, double currentTemperature)
        {
            #region Variables
            // Places the current-temperature marker on a given curve: the workload at that
            // temperature comes from CoordinateGeometry.CalcY1, the position is rounded to one
            // decimal, and the label uses the display unit. The caller passes the saved series, so
            // during a drag the marker stays on the saved curve.
            double dbWorkloadValue = 0.0d;
            PointAnnotation pPointAnnotation = null;
            string strTemperatureUnit = string.Empty;
            #endregion

            #region Check parameters
            {
                if (this.IndexOfTemperaturePointAnnotation < 0)
                {
                    return;
                }

                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                // The marker must exist at its recorded index; -1 returns earlier.
                if (this.IndexOfTemperaturePointAnnotation > this.PlotModel.Annotations.Count)
                {
                    return;
                }

                pPointAnnotation = this.PlotModel.Annotations[this.IndexOfTemperaturePointAnnotation] as PointAnnotation;

                if (pPointAnnotation == null)
                {
                    return;
                }
            }
            #endregion

            #region Calculation
            {
                // Calculate the Y value of the temperature value on controlsmartfancurve's LineSeries.
                dbWorkloadValue = CoordinateGeometry.CalcY1(sourceDataPoints, currentTemperature);

                // Rounded to one decimal for placement, while the label is formatted from the
                // unrounded values.
                pPointAnnotation.X = Math.Round(currentTemperature, 1);

                pPointAnnotation.Y = Math.Round(dbWorkloadValue, 1);

                #region Fahrenheit
                if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    strTemperatureUnit = "℉";

                    // Fahrenheit labels keep one decimal, Celsius labels show whole degrees, and
                    // the workload is always a whole percent. Example: 45.26 ℃ on a curve giving
                    // 57.8 puts the marker at (45.3, 57.8) with the label "45℃, 58%".
                    pPointAnnotation.Text = string.Format("{0:0.0}{1}, {2:0}%", currentTemperature, strTemperatureUnit, dbWorkloadValue);
                }
                #endregion

                #region Celsius
                else
                {
                    strTemperatureUnit = "℃";

                    pPointAnnotation.Text = string.Format("{0:0}{1}, {2:0}%", currentTemperature, strTemperatureUnit, dbWorkloadValue);
                } 
                #endregion

                #region Update position for PointAnnotation
                // Below 20 % workload the label's vertical alignment flips, so it is drawn on the
                // other side of the marker.
                if (pPointAnnotation.Y >= 20)
                {
                    pPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;

                    pPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Top;

                }

                else
                {
                    pPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;

                    pPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Bottom;
                }
                #endregion

                #region Update oxyPlotView
                this.oxyPlotView.InvalidatePlot(false);
                #endregion
            }
            #endregion
        }

        private void HandleTemperatureValue(double newValue)
        {
            #region Variables
            // TemperatureValue is taken as Celsius. In Fahrenheit display it goes through
            // CelsiusToFahrenheit before the lookup, because the series X values are stored in the
            // display unit.
            double dbTemperatureValue = 0.0d;
            LineSeries pOriginalFanControlLineSeries = null;
            #endregion

            #region Check parameters
            {
                if (this.IndexOfOriginalFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfOriginalFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pOriginalFanControlLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

                if (pOriginalFanControlLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Calculation
            {
                #region Fahrenheit
                if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    dbTemperatureValue = TemperatureUnitConverter.CelsiusToFahrenheit(newValue);
                }
                #endregion

                #region Celsius
                else
                {
                    dbTemperatureValue = newValue;
                }
                #endregion

                // The saved series is used, so the marker shows the committed curve even while the
                // live one is being dragged.
                this.SetupTemperatureCoordinates4PointAnnotation(pOriginalFanControlLineSeries.Points, dbTemperatureValue);
            }
            #endregion
        }

        /// <summary>
        /// Lets the temperature marker follow the curve markers' outline colour. The fill either
        /// copies the stroke or becomes transparent; the property callback always passes false.
        /// </summary>
        private void HandleOnPointAnnotationStroke4Temperature(Color newColor, bool bFillTransparentColor)
        {
            #region Variables
            PointAnnotation pPointAnnotation = null;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfTemperaturePointAnnotation < 0)
                {
                    return;
                }

                if (this.IndexOfTemperaturePointAnnotation > this.PlotModel.Annotations.Count)
                {
                    return;
                }
            }
            #endregion

            try
            {
                pPointAnnotation = this.PlotModel.Annotations[this.IndexOfTemperaturePointAnnotation] as PointAnnotation;

                if (pPointAnnotation == null)
                {
                    return;
                }

                // The colour goes through PointAnnotationColorConverter.To, the same conversion
                // used when the marker is built.
                pPointAnnotation.Stroke = PointAnnotationColorConverter.To(newColor);

                if (bFillTransparentColor)
                {
                    pPointAnnotation.Fill = OxyColors.Transparent;
                }

                else
                {
                    pPointAnnotation.Fill = pPointAnnotation.Stroke;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs even on the early return after a failed cast, so the view is redrawn either
                // way.
                this.oxyPlotView.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Gives the band axis the same limits as the X axis, -5 to 102 ℃ or 23 to 212 ℉, so the
        /// coloured bands line up with the temperatures below. Setting the absolute limits to the
        /// same values stops the band axis from being panned or zoomed away from the X axis.
        /// </summary>
        private void SetupRangeColorAxis(TemperatureUnits targetTemperatureUnit, ref RangeColorAxis pTargetAxis)
        {
            #region Variables
            double dbMinimum = 0.0d;
            double dbMaximum = 0.0d;
            string strTitle = string.Empty;
            #endregion

            #region Check parameters
            {
                if (pTargetAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Minimum and Maximum
                {
                    #region Fahrenheit
                    if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                    {
                        dbMinimum = 23.0d;

                        dbMaximum = 212.0d;
                    }
                    #endregion

                    #region Celsius
                    else
                    {
                        dbMinimum = -5.0d;

                        dbMaximum = 102.0d;
                    }
                    #endregion
                }
                #endregion

                #region Setup RangeColorAxis
                {
                    // Placed at the top, so the bands sit along the upper edge of the plot and do
                    // not cover the curve.
                    pTargetAxis.Position = AxisPosition.Top;

                    pTargetAxis.Minimum = dbMinimum;

                    pTargetAxis.Maximum = dbMaximum;

                    pTargetAxis.AbsoluteMinimum = dbMinimum;

                    pTargetAxis.AbsoluteMaximum = dbMaximum;

                    pTargetAxis.TickStyle = TickStyle.Inside;

                    pTargetAxis.TicklineColor = OxyColor.FromArgb(255, 125, 125, 125);

                    pTargetAxis.TitleColor = OxyColor.FromArgb(255, 125, 125, 125);

                    pTargetAxis.TextColor = OxyColor.FromArgb(255, 125, 125, 125);
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Re-applies the unit's limits to the band axis, then rebuilds the bands from the live
        /// points. NotSetUnit changes nothing.
        /// </summary>
        private void RefreshColor4RangeColorAxis(TemperatureUnits targetTemperatureUnit)
        {
            #region Variables
            LineSeries pTargetLineSeries = null;
            RangeColorAxis pTargetAxis = null;
            #endregion

            #region Check Status
            {
                if (targetTemperatureUnit == TemperatureUnits.NotSetUnit)
                {
                    return;
                }
            }
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Series == null)
                {
                    return;
                }

                if (this.PlotModel.Series.Count == 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries < 0)
                {
                    return;
                }

                if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
                {
                    return;
                }

                pTargetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (pTargetLineSeries == null)
                {
                    return;
                }


                if (this.IndexOfRangeColorAxis < 0)
                {
                    return;
                }

                if (this.IndexOfRangeColorAxis > this.PlotModel.Axes.Count)
                {
                    return;
                }

                pTargetAxis = this.PlotModel.Axes[this.IndexOfRangeColorAxis] as RangeColorAxis;

                if (pTargetAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region RangeColorAxis
                {
                    // The limits come first, so the ranges added next fall inside the new axis
                    // range.
                    this.SetupRangeColorAxis(targetTemperatureUnit, ref pTargetAxis);
                }
                #endregion

                #region pTargetAxis.Ranges
                {
                    this.RefreshColor4RangeColorAxis(pTargetLineSeries.Points);
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Finds the band axis by its recorded index and hands it, with the points, to the overload
        /// that builds the ranges.
        /// </summary>
        private void RefreshColor4RangeColorAxis(List<DataPoint> sourceDataPoints)
        {
            #region Check parameters
            {
                if (this.IndexOfRangeColorAxis < 0)
                {
                    return;
                }

                if (this.PlotModel.Axes == null)
                {
                    return;
                }

                if (this.PlotModel.Axes.Count == 0)
                {
                    return;
                }

                if (this.IndexOfRangeColorAxis > this.PlotModel.Axes.Count)
                {
                    return;
                }

                RangeColorAxis pTargetAxis = this.PlotModel.Axes[this.IndexOfRangeColorAxis] as RangeColorAxis;

                if (pTargetAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // The axis is fetched a second time because the variable from the check block is
                // out of scope here.
                RangeColorAxis pTargetAxis = this.PlotModel.Axes[this.IndexOfRangeColorAxis] as RangeColorAxis;

                this.RefreshColor4RangeColorAxis(sourceDataPoints, ref pTargetAxis);
            }
            #endregion
        }

        private void RefreshColor4RangeColorAxis(List<DataPoint> sourceDataPoints, ref RangeColorAxis targetAxis)
        {
            #region Variables
            // Rebuilds one band per segment: each band spans the X values of two neighbouring
            // points and is coloured by ColorGenerator.Get from the point count and the segment
            // index. Example: the built-in eight points give i = 1 to 6 and bands 0–20, 20–40,
            // 40–50, 50–60, 60–70 and 70–100.
            int iTotalAmount = 0;
            int iLastIndex = 0;
            int iRelationalIndex = 0;
            Color colorRetrieved = Colors.White;
            #endregion

            #region Check parameters
            {
                if (sourceDataPoints == null)
                {
                    return;
                }

                if (sourceDataPoints.Count == 0)
                {
                    return;
                }

                if (targetAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // Cleared first, so repeated calls replace the bands instead of stacking new ones
                // on old ones.
                targetAxis.ClearRanges();

                iTotalAmount = sourceDataPoints.Count;

                // With a single point the loop does not run and the axis is left with no bands.
                iLastIndex = iTotalAmount - 1;

                // Ignore start range between 0 and 1 index for LineSeries data points.
                for (int i = 1; i < iLastIndex; i++)
                {
                    colorRetrieved = ColorGenerator.Get(iTotalAmount, i);

                    iRelationalIndex = i + 1;

                    // The segment from point 0 to point 1 gets no band; the drag rules give those
                    // two points the same X, so the band would have no width.
                    targetAxis.AddRange(
                        sourceDataPoints[i].X,
                        sourceDataPoints[iRelationalIndex].X,
                        OxyColor.FromArgb(colorRetrieved.A, colorRetrieved.R, colorRetrieved.G, colorRetrieved.B));
                }
            }
            #endregion
        }

        /// <summary>
        /// Copies points into the saved series. With bForceClear set the saved series is emptied
        /// first, so it ends as an exact copy.
        /// </summary>
        private void RefreshOriginalDataPoints(List<DataPoint> sourceDataPoints, bool bForceClear)
        {
            #region Check parameters
            {
                if (this.IndexOfOriginalFanControlLineSeries < 0)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                LineSeries pLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }

                if (bForceClear)
                {
                    pLineSeries.Points.Clear();
                }

                CoordinateGeometry.Copy(sourceDataPoints, ref pLineSeries);
            }
            #endregion
        }

        private void SetupLinearAxisX(TemperatureUnits targetTemperatureUnit, ref LinearAxis pTargetAxis)
        {
            #region Variables
            // Configures the temperature axis for one unit: -5 to 102 ℃ or 23 to 212 ℉, leaving a
            // margin around the 0–100 or 32–212 span the drag rules use. The absolute limits equal
            // the visible ones, so the user cannot zoom or pan past them. The unit sign goes into
            // Unit and the title comes from TitleOfLinearAxisX.
            double dbMinimum = 0.0d;
            double dbMaximum = 0.0d;
            string strTitle = string.Empty;
            #endregion

            #region Check parameters
            {
                if (pTargetAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Minimum and Maximum
                {
                    #region Fahrenheit
                    if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                    {
                        dbMinimum = 23.0d;

                        dbMaximum = 212.0d;

                        strTitle = "℉";
                    }
                    #endregion

                    #region Celsius
                    else
                    {
                        dbMinimum = -5.0d;

                        dbMaximum = 102.0d;

                        strTitle = "℃";
                    }
                    #endregion
                }
                #endregion

                #region Setup LinearAxis
                {
                    pTargetAxis.Position = AxisPosition.Bottom;

                    pTargetAxis.Minimum = dbMinimum;

                    pTargetAxis.Maximum = dbMaximum;

                    pTargetAxis.AbsoluteMinimum = dbMinimum;

                    pTargetAxis.AbsoluteMaximum = dbMaximum;
                }
                #endregion

                #region Axis Strokes
                {
                    // Faint major gridlines at 90 alpha, with fully opaque ticks and text in the
                    // same grey.
                    pTargetAxis.MajorGridlineStyle = LineStyle.Solid;

                    pTargetAxis.MajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);

                    pTargetAxis.TicklineColor = OxyColor.FromArgb(255, 125, 125, 125);

                    pTargetAxis.TitleColor = OxyColor.FromArgb(255, 125, 125, 125);

                    pTargetAxis.TextColor = OxyColor.FromArgb(255, 125, 125, 125);
                }
                #endregion

                #region Temperature Unit
                {
                    // Re-reads the title property, so the title set by the host survives a change
                    // of unit.
                    pTargetAxis.Title = this.TitleOfLinearAxisX;

                    pTargetAxis.Unit = strTitle;
                }
                #endregion
            }
            #endregion
        }

        private void SetupLinearAxisY(ref LinearAxis pTargetAxis)
        {
            #region Check parameters
            {
                if (pTargetAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Position
                {
                    pTargetAxis.Position = AxisPosition.Left;
                }
                #endregion

                #region Minimum and Maximum
                {
                    // The control section of Fan Duty is healthly like the range, from 0 to 100%.
                    // But it sets up -2 to 110 (10% gap) for easily reading.
                    pTargetAxis.Minimum = -2.0d;

                    pTargetAxis.Maximum = 110.0d;

                    pTargetAxis.AbsoluteMinimum = -2.0d;

                    pTargetAxis.AbsoluteMaximum = 110.0d;
                }
                #endregion

                #region Major Step and Minor Step
                {
                    // Labels and gridlines every 20 %, minor ticks every 10 %.
                    pTargetAxis.MajorStep = 20.0d;

                    pTargetAxis.MinorStep = 10.0d;
                }
                #endregion

                #region Axis Strokes
                {
                    pTargetAxis.MajorGridlineStyle = LineStyle.Solid;

                    pTargetAxis.MajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);

                    pTargetAxis.TicklineColor = OxyColor.FromArgb(255, 125, 125, 125);

                    pTargetAxis.TitleColor = OxyColor.FromArgb(255, 125, 125, 125);

                    pTargetAxis.TextColor = OxyColor.FromArgb(255, 125, 125, 125);
                }
                #endregion

                #region Title and Unit
                {
                    pTargetAxis.Title = this.TitleOfLinearAxisY;

                    // The percent sign is fixed; only the title text can be changed.
                    pTargetAxis.Unit = "%";
                }
                #endregion
            }
            #endregion
        }

        private void HandleOnTitleOfLinearAxisX(string newTitle)
        {
            #region Variables
            LinearAxis pLinearAxis = null;
            // Sets the X axis title. An empty or whitespace-only title falls back to
            // "Temperature". The view is not redrawn here.
            string strText = string.Empty;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Axes.Count == 0)
                {
                    return;
                }

                if (this.IndexOfLinearAxisX < 0)
                {
                    return;
                }

                if (this.IndexOfLinearAxisX >= this.PlotModel.Axes.Count)
                {
                    return;
                }

                pLinearAxis = this.PlotModel.Axes[this.IndexOfLinearAxisX] as LinearAxis;

                if (pLinearAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                if ((!string.IsNullOrEmpty(newTitle)) && (!string.IsNullOrWhiteSpace(newTitle)))
                {
                    strText = newTitle;
                }

                else
                {
                    strText = "Temperature";
                }

                pLinearAxis.Title = strText;
            }
            #endregion
        }

        private void HandleOnTitleOfLinearAxisY(string newTitle)
        {
            #region Variables
            LinearAxis pLinearAxis = null;
            // Sets the Y axis title. An empty or whitespace-only title falls back to "Workload".
            string strText = string.Empty;
            #endregion

            #region Check parameters
            {
                if (this.PlotModel == null)
                {
                    return;
                }

                if (this.PlotModel.Axes.Count == 0)
                {
                    return;
                }

                if (this.IndexOfLinearAxisY < 0)
                {
                    return;
                }

                if (this.IndexOfLinearAxisY >= this.PlotModel.Axes.Count)
                {
                    return;
                }

                pLinearAxis = this.PlotModel.Axes[this.IndexOfLinearAxisY] as LinearAxis;

                if (pLinearAxis == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                if ((!string.IsNullOrEmpty(newTitle)) && (!string.IsNullOrWhiteSpace(newTitle)))
                {
                    strText = newTitle;
                }

                else
                {
                    strText = "Workload";
                }

                pLinearAxis.Title = strText;
            }
            #endregion
        }

        private void AdjustCoordinatesTable(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bAutoFanStop)
        {
            #region Variables
            // Applies the shape rules after one point has moved, choosing the rule by the point's
            // position: the last point is pinned, the first two are tied together, the third is
            // tied to the second, inner points stay between their neighbours, and the second-last
            // takes the last point's height. Helpers return DataPoint.Undefined to mean "leave as
            // it is".
            int iIndex0 = 0;
            int iIndex1 = 0;
            int iIndex2 = 0;
            int iIndexLast = 0;
            int iIndexLast1 = 0;
            int iIndexLast2 = 0;
            int iIndexTarget = 0;
            int iIndexBoundary1 = 0;
            int iIndexBoundary2 = 0;
            #endregion

            #region Check parameters
            {
                if (targetIndexOfPointToMove < 0)
                {
                    return;
                }

                if (targetLineSeries == null)
                {
                    return;
                }

                // Needs at least six points, the same minimum Setup enforces, so every neighbour
                // index used below exists.
                if (targetLineSeries.Points.Count <= 5)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // With the built-in eight points: last is 7, second-last 6 and third-last 5.
                iIndexLast = targetLineSeries.Points.Count - 1;

                iIndexLast1 = iIndexLast - 1;

                iIndexLast2 = iIndexLast - 2;


                iIndex0 = 0;

                iIndex1 = 1;

                iIndex2 = 2;

                // ==================================================================================
                #region Case.1: When targetIndexOfPointToMove == iIndexLast
                // ==================================================================================

                if (targetIndexOfPointToMove == iIndexLast)
                {
                    // The last point cannot move: whatever the mouse did, it is set back to (upper
                    // limit, 100), that is (100, 100) in Celsius or (212, 100) in Fahrenheit.
                    targetLineSeries.Points[iIndexLast] = new DataPoint(this.TemperatureValue4UpperLimit, 100.0d);

                    return;
                }
                #endregion

                // ==================================================================================
                #region Case.2: When targetIndexOfPointToMove == iIndex0
                // ==================================================================================

                if (targetIndexOfPointToMove == iIndex0)
                {
                    // The bound for point 0 is point 2, the first point not tied to the start.
                    iIndexBoundary1 = 2;

                    #region Check index boundar1
                    {
                        if (iIndexBoundary1 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.AdjustCoordinates4Index0(targetLineSeries.Points[iIndex0], targetLineSeries.Points[iIndexBoundary1], out DataPoint newDataPoint0);
                        // ==================================================================================

                        if (!newDataPoint0.Equals(DataPoint.Undefined))
                        {
                            // Point 0 gets the computed point; with AdjustCoordinates4Index0 its Y
                            // is always 0.
                            targetLineSeries.Points[iIndex0] = newDataPoint0;

                            // Point 1 takes point 0's new X, so the start stays one vertical
                            // segment.
                            targetLineSeries.Points[iIndex1] = new DataPoint(
                                newDataPoint0.X,
                                targetLineSeries.Points[iIndex1].Y);
                        }
                    }
                    #endregion
                }
                #endregion

                // ==================================================================================
                #region Case.3: When targetIndexOfPointToMove == iIndex1
                // ==================================================================================

                else if (targetIndexOfPointToMove == iIndex1)
                {
                    // Point 1 is bounded by point 2 for temperature and by point 3 for workload.
                    iIndexBoundary1 = iIndex1 + 1;

                    #region Check index boundar1
                    {
                        if (iIndexBoundary1 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    iIndexBoundary2 = iIndex1 + 2;

                    #region Check index boundar2
                    {
                        if (iIndexBoundary2 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.AdjustCoordinates4Index1(targetLineSeries.Points[iIndex1], targetLineSeries.Points[iIndexBoundary1], targetLineSeries.Points[iIndexBoundary2], out DataPoint newDataPoint1);
                        // ==================================================================================

                        if (!newDataPoint1.Equals(DataPoint.Undefined))
                        {
                            // Point 1 gets the computed point, and both neighbours are pulled
                            // along with it.
                            targetLineSeries.Points[iIndex1] = newDataPoint1;

                            // Point 2 takes point 1's Y, keeping the flat step, and point 0 takes
                            // point 1's X, keeping the vertical start. Example (Celsius, auto-stop
                            // on): built-in curve, point 1 dragged to (10, 60) gives (10, 50),
                            // point 2 becomes (20, 50) and point 0 becomes (10, 0).
                            targetLineSeries.Points[iIndexBoundary1] = new DataPoint(
                                targetLineSeries.Points[iIndexBoundary1].X,
                                newDataPoint1.Y);

                            targetLineSeries.Points[iIndex0] = new DataPoint(
                                newDataPoint1.X,
                                targetLineSeries.Points[iIndex0].Y);
                        }
                    }
                    #endregion
                }
                #endregion

                // ==================================================================================
                #region Case.4: When targetIndexOfPointToMove == iIndex2
                // ==================================================================================

                else if (targetIndexOfPointToMove == iIndex2)
                {
                    // Point 2 is checked against point 3 above and point 1 below.
                    iIndexBoundary1 = iIndex2 + 1;

                    #region Check index boundar1
                    {
                        if (iIndexBoundary1 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    // The index below, point 1, always exists here, so its check never returns.
                    iIndexBoundary2 = iIndex2 - 1;

                    #region Check index boundar2
                    {
                        if (iIndexBoundary2 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.AdjustCoordinates4Index2(targetLineSeries.Points[iIndex2], targetLineSeries.Points[iIndexBoundary2], targetLineSeries.Points[iIndexBoundary1], out DataPoint newDataPoint2);
                        // ==================================================================================

                        if (!newDataPoint2.Equals(DataPoint.Undefined))
                        {
                            targetLineSeries.Points[iIndex2] = newDataPoint2;

                            // Point 1 follows point 2's new Y, so the flat step moves up or down
                            // as one piece.
                            targetLineSeries.Points[iIndex1] = new DataPoint(
                                targetLineSeries.Points[iIndex1].X,
                                targetLineSeries.Points[iIndex2].Y);
                        }

                    }
                    #endregion
                }
                #endregion

                // ==================================================================================
                #region Case.5: When targetIndexOfPointToMove > iIndex1 && targetIndexOfPointToMove < iIndexLast1
                // ==================================================================================

                else if ((targetIndexOfPointToMove > iIndex1) && (targetIndexOfPointToMove < iIndexLast1))
                {
                    // Inner points sit between the third point and the second-last. With eight
                    // points these are indexes 3 to 5; index 2 is taken by the case above.
                    iIndexBoundary1 = targetIndexOfPointToMove + 1;

                    iIndexBoundary2 = targetIndexOfPointToMove - 1;

                    #region Check index boundar1
                    {
                        if (iIndexBoundary1 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Check index boundar2
                    {
                        if (iIndexBoundary2 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.AdjustCoordinates4InnerArea(
                            targetLineSeries.Points[targetIndexOfPointToMove],
                            targetLineSeries.Points[iIndexBoundary2],
                            targetLineSeries.Points[iIndexBoundary1],
                            out DataPoint newDataPoint2);
                        // ==================================================================================

                        if (!newDataPoint2.Equals(DataPoint.Undefined))
                        {
                            // Only the moved point changes; its neighbours only act as bounds.
                            targetLineSeries.Points[targetIndexOfPointToMove] = newDataPoint2;
                        }
                    }
                    #endregion
                }
                #endregion

                // ==================================================================================
                #region Case.6: When targetIndexOfPointToMove == iIndexLast1
                // ==================================================================================

                else if (targetIndexOfPointToMove == iIndexLast1)
                {
                    // Second-last point: bounded by the point before it and by the pinned last
                    // point.
                    iIndexTarget = iIndexLast1;

                    iIndexBoundary1 = iIndexLast;

                    iIndexBoundary2 = iIndexLast2;

                    #region Check index boundar1
                    {
                        if (iIndexBoundary1 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Check index boundar2
                    {
                        if (iIndexBoundary2 >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.AdjustCoordinates4IndexSecondLast(
                            targetLineSeries.Points[iIndexTarget],
                            targetLineSeries.Points[iIndexBoundary2],
                            targetLineSeries.Points[iIndexBoundary1],
                            out DataPoint newDataPointLast2);
                        // ==================================================================================

                        if (!newDataPointLast2.Equals(DataPoint.Undefined))
                        {
                            // Only the second-last point is written; the last point keeps its
                            // pinned place.
                            targetLineSeries.Points[iIndexLast1] = newDataPointLast2;
                        }
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }

        private void AdjustCoordinates4Index0(DataPoint targetDataPoint, DataPoint boundaryDataPoint, out DataPoint newDataPoint0)
        {
            #region Variables
            // Computes point 0 after a drag. Its Y is always 0, because dbWorkloadValue is never
            // assigned. With auto-stop off, X is set to the unit's zero (0 ℃ or 32 ℉); with it on,
            // X follows the mouse, no lower than the lower limit and no further right than point
            // 2.
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;
            #endregion

            #region Default return value
            {
                // Undefined tells the caller to keep point 0 as it is, the result whenever a check
                // below fails.
                newDataPoint0 = DataPoint.Undefined;
            }
            #endregion

            #region Check parameters
            {
                if (boundaryDataPoint.Equals(DataPoint.Undefined))
                {
                    return;
                }

                // A bound sitting exactly at (0, 0) also leaves point 0 unchanged.
                if ((boundaryDataPoint.X == 0.0d) && (boundaryDataPoint.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================

                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Index 0
                {
                    // Case.1:
                    if (!this.AutoFanStopStatus)
                    {
                        #region Fahrenheit
                        // With auto-stop off the start cannot move: X goes to the unit's zero,
                        // which CheckPoints4AutoFanStop reads as "off".
                        if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                        {
                            dbTemperatureValue = 32.0d;
                        }
                        #endregion

                        #region Celsius
                        else
                        {
                            dbTemperatureValue = 0.0d;
                        }
                        #endregion

                        newDataPoint0 = new DataPoint(dbTemperatureValue, dbWorkloadValue);

                        return;
                    }

                    // Case.2
                    else
                    {
                        // With auto-stop on the start can move right, and CheckPoints4AutoFanStop
                        // will then read the flag as on.
                        dbTemperatureValue = targetDataPoint.X;

                        // Because the first point is X=0 and Y=0, you should setup a judgement holding Index=0 && Temperature=0 && Workload=0.

                        #region Check temperature returned boundary
                        {
                            // Keeps the start no lower than 0 ℃ or 32 ℉.
                            if (dbTemperatureValue < this.TemperatureValue4LowerLimit)
                            {
                                dbTemperatureValue = this.TemperatureValue4LowerLimit;
                            }
                        }
                        #endregion

                        #region Adjust of temperature boundary for first point at a right side
                        {
                            // Past point 2 the start is set one gap to its left. Example (Celsius,
                            // gap 4): point 2 at X 20 and a drag to 26 give X 16, and the caller
                            // then moves point 1 to X 16 too.
                            if (dbTemperatureValue > boundaryDataPoint.X)
                            {
                                // The default gap is 4℃ or 12F°.
                                dbTemperatureValue = boundaryDataPoint.X - this.TemperatureGapValue;
                            }
                        }
                        #endregion

                        // Y is still 0 here, so point 0 stays on the bottom line.
                        newDataPoint0 = new DataPoint(dbTemperatureValue, dbWorkloadValue);

                        return;
                    }
                }
                #endregion
            }
            #endregion
        }

        private void AdjustCoordinates4Index1(DataPoint targetDataPoint, DataPoint boundaryDataPoint2, DataPoint boundaryDataPoint3, out DataPoint newDataPoint1)
        {
            #region Variables
            // Computes point 1 after a drag. X is kept between the lower limit and one gap left of
            // point 2; Y is kept between WorkloadGapValue and point 3's Y. With auto-stop off X is
            // then forced to the unit's zero, so only the height of the start can change.
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;
            #endregion

            #region Default return value
            {
                newDataPoint1 = DataPoint.Undefined;
            }
            #endregion

            #region Check parameters
            {
                if (boundaryDataPoint2.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPoint2.X == 0.0d) && (boundaryDataPoint2.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================

                    return;
                }

                // Point 3 is needed for the workload ceiling; at (0, 0) point 1 is left unchanged.
                if (boundaryDataPoint3.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPoint3.X == 0.0d) && (boundaryDataPoint3.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================
                    return;
                }
            }

            #endregion

            #region Implement
            {
                #region Index 1
                {
                    // Account X temperature value.
                    {
                        dbTemperatureValue = targetDataPoint.X;

                        #region Check temperature returned boundary
                        {
                            // Never left of 0 ℃ or 32 ℉.
                            if (dbTemperatureValue < this.TemperatureValue4LowerLimit)
                            {
                                dbTemperatureValue = this.TemperatureValue4LowerLimit;
                            }
                        }
                        #endregion

                        #region Adjust of temperature boundary for first point at a right side
                        {
                            // Example (Celsius, gap 4): point 2 at X 20 and a drag to X 24 give X
                            // 16.
                            if (dbTemperatureValue > boundaryDataPoint2.X)
                            {
                                // The default gap is 4℃ or 12F°.
                                dbTemperatureValue = boundaryDataPoint2.X - this.TemperatureGapValue;
                            }
                        }
                        #endregion
                    }


                    // Account Y workload value.
                    {
                        dbWorkloadValue = targetDataPoint.Y;

                        #region Check workload boundary
                        {
                            // When the value are less than the gap value (10%).
                            if (dbWorkloadValue <= this.WorkloadGapValue)
                            {
                                // The start height never drops below WorkloadGapValue, 10 % by
                                // default; a value exactly at the gap is set to the same number.
                                dbWorkloadValue = this.WorkloadGapValue;
                            }
                        }
                        #endregion

                        #region Adjust of workload boundary for first point at a right side
                        {
                            // When the value are greater than the second point's Y row, 
                            // Use the new Y row to re-calculate again.

                            if (dbWorkloadValue > boundaryDataPoint3.Y)
                            {
                                // The start height never rises above point 3, so the curve does
                                // not fall after the flat step. Example: a drag to Y 60 with point
                                // 3 at 50 gives 50.
                                dbWorkloadValue = boundaryDataPoint3.Y;
                            }
                        }
                        #endregion
                    }


                    // Case.1:
                    if (!this.AutoFanStopStatus)
                    {
                        #region Fahrenheit
                        // Auto-stop off overrides the temperature computed above; the workload
                        // clamps still apply.
                        if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                        {
                            dbTemperatureValue = 32.0d;
                        }
                        #endregion

                        #region Celsius
                        else
                        {
                            dbTemperatureValue = 0.0d;
                        }
                        #endregion

                        // Example (Celsius, auto-stop off): built-in curve, point 1 dragged to
                        // (10, 60) gives (0, 50).
                        newDataPoint1 = new DataPoint(dbTemperatureValue, dbWorkloadValue);

                        return;
                    }

                    // Case.2
                    else
                    {
                        // With auto-stop on the clamped temperature is kept: the same drag gives
                        // (10, 50).
                        newDataPoint1 = new DataPoint(dbTemperatureValue, dbWorkloadValue);

                        return;
                    }
                }
                #endregion
            }
            #endregion
        }

        private void AdjustCoordinates4Index2(DataPoint targetDataPoint, DataPoint boundaryDataPointBottom, DataPoint boundaryDataPointTop, out DataPoint newDataPoint2)
        {
            #region Variables
            // Computes point 2 after a drag. X is kept more than a gap away from both neighbours;
            // Y is kept between WorkloadGapValue and point 3's Y. The segment up to point 3 is
            // then checked against MaximumSlope.
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;
            #endregion

            #region Default return value
            {
                newDataPoint2 = DataPoint.Undefined;
            }
            #endregion

            #region Check parameters
            {
                if (boundaryDataPointBottom.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if (boundaryDataPointTop.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPointTop.X == 0.0d) && (boundaryDataPointTop.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Index 2
                {
                    // Account X temperature value.
                    {
                        dbTemperatureValue = targetDataPoint.X;

                        #region Check temperature maximum boundary
                        {
                            // At or past point 3, X is set one gap to its left.
                            if (dbTemperatureValue >= boundaryDataPointTop.X)
                            {
                                dbTemperatureValue = boundaryDataPointTop.X - this.TemperatureGapValue;
                            }
                        }
                        #endregion

                        #region Check temperature minimum boundary
                        {
                            // No.1: Known issues, for example
                            // GUI is up on the top-line and the second point does't change its value.
                            // The second point will get the worry value using GUI's Y value to input to temperautre circumstance.

                            // No.2: Known issues, for example
                            // GUI is down on the left-bottom and the first point doesn't change its value.
                            // Both value retlationship become a value promising.
                            // PROMISE: in the second point case, which wants a GUI down on the left-bottom and 
                            // the left point doesn't change its value.
                            // Thinking a common case, people will feel confused that resulting from 
                            // positive value turns to negative value when someone drag the GUI.
                            {
                                // Example (Celsius, gap 4): point 1 at X 0 and a drag to X 0 give
                                // X 4.
                                if (dbTemperatureValue <= boundaryDataPointBottom.X)
                                {
                                    // The default setup gap is 4℃ or 12F°.
                                    dbTemperatureValue = boundaryDataPointBottom.X + this.TemperatureGapValue;
                                }
                            }
                        }
                        #endregion
                    }

                    // Account Y workload value.
                    {
                        dbWorkloadValue = targetDataPoint.Y;

                        #region Check workload minimum boundary
                        {
                            // When the value are less than the gap value (10%).
                            if (dbWorkloadValue < this.WorkloadGapValue)
                            {
                                // Point 2's height is at least WorkloadGapValue; point 1 then
                                // copies this height through the caller.
                                dbWorkloadValue = this.WorkloadGapValue;
                            }
                        }
                        #endregion

                        #region Check workload maximum boundary
                        {
                            if (dbWorkloadValue >= boundaryDataPointTop.Y)
                            {
                                // Never higher than point 3, so the curve does not fall after the
                                // flat step.
                                dbWorkloadValue = boundaryDataPointTop.Y;
                            }
                        }
                        #endregion
                    }

                    // Adjust X and Y boundary
                    {
                        #region Top-left
                        /// [Top-left]
                        /// only is suitable fot 'bottom row' show from LineSeries.
                        {
                            // The segment from the moved point up to point 3 is measured with
                            // TwoDistinctPoints.CalculateSlope, using the clamped values.
                            var slopeValue = TwoDistinctPoints.CalculateSlope(dbTemperatureValue, dbWorkloadValue, boundaryDataPointTop.X, boundaryDataPointTop.Y);

                            if (slopeValue > this.MaximumSlope)
                            {
                                // Steeper than MaximumSlope (6 by default): Y is recomputed with
                                // TwoDistinctPoints.CalculateY1 from the maximum slope and point
                                // 3, keeping X.
                                dbWorkloadValue = TwoDistinctPoints.CalculateY1(this.MaximumSlope, dbTemperatureValue, boundaryDataPointTop.X, boundaryDataPointTop.Y);
                            }
                            else if (slopeValue < 0.0d)
                            {
                                // A negative slope recomputes X with TwoDistinctPoints.CalculateX1
                                // instead, keeping Y.
                                dbTemperatureValue = TwoDistinctPoints.CalculateX1(this.MaximumSlope, dbWorkloadValue, boundaryDataPointTop.X, boundaryDataPointTop.Y);
                            }
                        }
                        #endregion

                        // Example (Celsius, gap 4): built-in curve, point 2 dragged to (44, 5): X
                        // 44 reaches point 3's 40 and becomes 36, Y 5 rises to 10, then the slope
                        // of (36, 10) to (40, 50) is checked.
                        newDataPoint2 = new DataPoint(dbTemperatureValue, dbWorkloadValue);
                    }
                }
                #endregion
            }
            #endregion
        }

        private void AdjustCoordinates4IndexSecondLast(DataPoint targetDataPoint, DataPoint boundaryDataPointPrevios, DataPoint boundaryDataPointLast, out DataPoint newDataPointLast2)
        {
            #region Variables
            // Computes the second-last point after a drag. Only its temperature follows the mouse;
            // its height is always the last point's, so the curve ends flat. X is kept between the
            // previous point plus a gap and the last point minus a gap, then corrected if the
            // segment from the previous point is steeper than MaximumSlope or falls.
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;
            double dbSlopeValue = 0.0d;
            #endregion

            #region Default return value
            {
                newDataPointLast2 = DataPoint.Undefined;
            }
            #endregion

            #region Check parameters
            {
                if (boundaryDataPointPrevios.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPointPrevios.X == 0.0d) && (boundaryDataPointPrevios.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================
                    return;
                }

                if (boundaryDataPointLast.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPointLast.X == 0.0d) && (boundaryDataPointLast.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region IndexSecondLast
                {
                    // Account X temperature value.
                    {
                        dbTemperatureValue = targetDataPoint.X;

                        #region Check temperature MinimumValue boundary
                        {
                            // The floor is 0 in either unit.
                            if (dbTemperatureValue < 0)
                            {
                                dbTemperatureValue = 0;
                            }
                        }
                        #endregion

                        #region Check temperature MaximumValue boundary
                        {
                            // No.1
                            {
                                if (dbTemperatureValue > boundaryDataPointLast.X)
                                {
                                    // Example (Celsius, gap 4): last point at 100 and a drag to X
                                    // 110 give X 96.
                                    dbTemperatureValue = boundaryDataPointLast.X - this.TemperatureGapValue;
                                }
                            }

                            // No.2
                            {
                                if (dbTemperatureValue <= boundaryDataPointPrevios.X)
                                {
                                    // Runs after the upper check, so when the two bounds conflict
                                    // the lower one wins.
                                    dbTemperatureValue = boundaryDataPointPrevios.X + this.TemperatureGapValue;
                                }
                            }
                        }
                        #endregion
                    }

                    // Account Y workload value.
                    {
                        // Y ignores the mouse. Because the last point is pinned at 100, this point
                        // also sits at 100.
                        dbWorkloadValue = boundaryDataPointLast.Y;

                        #region Check calculated slope
                        {
                            dbSlopeValue = TwoDistinctPoints.CalculateSlope(boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, dbTemperatureValue, dbWorkloadValue);

                            // Too steep or falling: the previous point stays put and X moves
                            // instead.
                            if ((dbSlopeValue > this.MaximumSlope) ||
                                (dbSlopeValue < 0.0d))
                            {
                                // X comes from TwoDistinctPoints.CalculateX2 with the maximum
                                // slope, the previous point and the fixed height, rounded to whole
                                // degrees.
                                dbTemperatureValue = Math.Round(TwoDistinctPoints.CalculateX2(this.MaximumSlope, boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, dbWorkloadValue), 0);
                            }
                        }
                        #endregion
                    }

                    // Example (Celsius): built-in curve, point 6 dragged to (110, 40): X becomes
                    // 96, Y 100, then the slope from (60, 70) to (96, 100) is checked.
                    newDataPointLast2 = new DataPoint(dbTemperatureValue, dbWorkloadValue);
                }
                #endregion
            }
            #endregion
        }

        private void AdjustCoordinates4InnerArea(DataPoint targetDataPoint, DataPoint boundaryDataPointPrevios, DataPoint boundaryDataPointLast, out DataPoint newDataPointLast2)
        {
            #region Variables
            // Computes an inner point after a drag. X is kept more than a gap away from both
            // neighbours and Y between their heights, so the curve cannot fall. Then both adjacent
            // segments are checked against MaximumSlope, the left one first.
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;
            double dbSlopeValueFirst = 0.0d;
            double dbSlopeValueSecond = 0.0d;
            #endregion

            #region Default return value
            {
                newDataPointLast2 = DataPoint.Undefined;
            }
            #endregion

            #region Check parameters
            {
                if (boundaryDataPointPrevios.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPointPrevios.X == 0.0d) && (boundaryDataPointPrevios.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================
                    return;
                }

                if (boundaryDataPointLast.Equals(DataPoint.Undefined))
                {
                    return;
                }

                if ((boundaryDataPointLast.X == 0.0d) && (boundaryDataPointLast.Y == 0.0d))
                {
                    // Index=0 && Temperature=0 && Workload=0
                    // ==========================================================
                    // !! You should not change the status (Index=0 && Temperature=0 && Workload=0) !!
                    // ==========================================================
                    return;
                }
            }
            #endregion

            #region Implement
            {
                #region Inner Area
                {
                    // Account X temperature value.
                    {
                        dbTemperatureValue = targetDataPoint.X;

                        #region Check temperature MaximumValue boundary
                        {
                            if (dbTemperatureValue >= boundaryDataPointLast.X)
                            {
                                // Example (Celsius, gap 4): built-in point 4 (50, 60) has
                                // neighbours at X 40 and 60; a drag to X 65 gives 56.
                                dbTemperatureValue = boundaryDataPointLast.X - this.TemperatureGapValue;
                            }
                        }
                        #endregion

                        #region Check temperature MinimumValue boundary
                        {
                            if (dbTemperatureValue <= boundaryDataPointPrevios.X)
                            {
                                // Runs after the upper check, so with neighbours closer than two
                                // gaps the lower bound decides.
                                dbTemperatureValue = boundaryDataPointPrevios.X + this.TemperatureGapValue;
                            }
                        }
                        #endregion
                    }

                    // Account Y workload value.
                    {
                        dbWorkloadValue = targetDataPoint.Y;

                        #region Check workload MaximumValue boundary
                        {
                            if (dbWorkloadValue >= boundaryDataPointLast.Y)
                            {
                                // Never above the next point. In the example, a drag to Y 80 with
                                // the next point at 70 gives 70.
                                dbWorkloadValue = boundaryDataPointLast.Y;
                            }
                        }
                        #endregion

                        #region Check workload MinimumValue boundary
                        {
                            if (dbWorkloadValue <= boundaryDataPointPrevios.Y)
                            {
                                // Never below the previous point, so the workload never falls from
                                // left to right across this point.
                                dbWorkloadValue = boundaryDataPointPrevios.Y;
                            }
                        }
                        #endregion
                    }

                    // Adjust X and Y boundary
                    {
                        #region First {T, R} = {X, Y}
                        {
                            // Left segment first, from the previous point to the clamped position.
                            dbSlopeValueFirst = TwoDistinctPoints.CalculateSlope(boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, dbTemperatureValue, dbWorkloadValue);

                            if (dbSlopeValueFirst > this.MaximumSlope)
                            {
                                // Too steep: Y comes from TwoDistinctPoints.CalculateY2 with the
                                // maximum slope and the previous point, rounded to whole percent.
                                dbWorkloadValue = Math.Round(TwoDistinctPoints.CalculateY2(this.MaximumSlope, boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, dbTemperatureValue), 0);
                            }

                            else if (dbSlopeValueFirst < 0)
                            {
                                // Falling: X comes from TwoDistinctPoints.CalculateX2 instead,
                                // rounded to whole degrees.
                                dbTemperatureValue = Math.Round(TwoDistinctPoints.CalculateX2(this.MaximumSlope, boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, dbWorkloadValue), 0);
                            }
                        }
                        #endregion

                        #region Second {T, R} = {X, Y}
                        {
                            // The right segment is measured with any values the left check just
                            // changed, so the right rule has the last word.
                            dbSlopeValueSecond = TwoDistinctPoints.CalculateSlope(dbTemperatureValue, dbWorkloadValue, boundaryDataPointLast.X, boundaryDataPointLast.Y);

                            if (dbSlopeValueSecond > this.MaximumSlope)
                            {
                                // Too steep: Y comes from TwoDistinctPoints.CalculateY1 with the
                                // maximum slope and the next point. This result is not rounded,
                                // unlike the left check.
                                dbWorkloadValue = TwoDistinctPoints.CalculateY1(this.MaximumSlope, dbTemperatureValue, boundaryDataPointLast.X, boundaryDataPointLast.Y);
                            }

                            else if (dbSlopeValueSecond < 0)
                            {
                                // Falling: X comes from TwoDistinctPoints.CalculateX1, also not
                                // rounded.
                                dbTemperatureValue = TwoDistinctPoints.CalculateX1(this.MaximumSlope, dbWorkloadValue, boundaryDataPointLast.X, boundaryDataPointLast.Y);
                            }
                        }
                        #endregion
                    }

                    newDataPointLast2 = new DataPoint(dbTemperatureValue, dbWorkloadValue);
                }
                #endregion
            }
            #endregion
        }

        private void RestrictMinimumValueOnYaxis4CoordinatesTable(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bAutoFanStop)
        {
            #region Variables
            // Optional floor for the low end of the curve, run after AdjustCoordinatesTable on
            // every move and only while RestrictAxisYMinimumValueFlag is set. Only points 1 and 2
            // are raised; other indexes are left alone.
            int iIndex0 = 0;
            int iIndex1 = 0;
            int iIndex2 = 0;
            int iIndexTarget = 0;
            #endregion

            #region Check parameters
            {
                if (!this.RestrictAxisYMinimumValueFlag)
                {
                    return;
                }

                if (targetIndexOfPointToMove < 0)
                {
                    return;
                }

                if (targetLineSeries == null)
                {
                    return;
                }

                // The same six-point minimum as AdjustCoordinatesTable.
                if (targetLineSeries.Points.Count <= 5)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                iIndex0 = 0;

                iIndex1 = 1;

                iIndex2 = 2;

                // ==================================================================================
                #region Case.1: When targetIndexOfPointToMove == iIndex1
                // ==================================================================================

                if (targetIndexOfPointToMove == iIndex1)
                {
                    iIndexTarget = iIndex1 + 1;

                    #region Check index boundar0
                    {
                        if (iIndexTarget >= targetLineSeries.Points.Count)
                        {
                            return;
                        }
                    }
                    #endregion

                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.RestrictMinimumValueOnYaxis4Index1(targetLineSeries.Points[iIndex1], this.RestrictAxisYMinimumValue, out DataPoint newDataPoint1);
                        // ==================================================================================

                        if (!newDataPoint1.Equals(DataPoint.Undefined))
                        {
                            // Example: floor 30 and point 1 dragged to Y 20 give Y 30; point 2's Y
                            // then also becomes 30 and point 0 takes point 1's X, so the start
                            // shape is kept.
                            targetLineSeries.Points[iIndex1] = newDataPoint1;

                            targetLineSeries.Points[iIndexTarget] = new DataPoint(
                                targetLineSeries.Points[iIndexTarget].X,
                                newDataPoint1.Y);

                            targetLineSeries.Points[iIndex0] = new DataPoint(
                                newDataPoint1.X,
                                targetLineSeries.Points[iIndex0].Y);
                        }
                    }
                    #endregion
                }
                #endregion

                // ==================================================================================
                #region Case.2: When targetIndexOfPointToMove == iIndex2
                // ==================================================================================

                else if (targetIndexOfPointToMove == iIndex2)
                {
                    #region Adjust coordinates
                    {
                        // ==================================================================================
                        this.RestrictMinimumValueOnYaxis4Index2(targetLineSeries.Points[iIndex2], this.RestrictAxisYMinimumValue, out DataPoint newDataPoint2);
                        // ==================================================================================

                        if (!newDataPoint2.Equals(DataPoint.Undefined))
                        {
                            // Point 2 raised to the floor, with point 1 following its height to
                            // keep the flat step.
                            targetLineSeries.Points[iIndex2] = newDataPoint2;

                            targetLineSeries.Points[iIndex1] = new DataPoint(
                                targetLineSeries.Points[iIndex1].X,
                                newDataPoint2.Y);
                        }
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }

        private void RestrictMinimumValueOnYaxis4Index1(DataPoint targetDataPoint, double targetMinimumValue, out DataPoint newDataPoint1)
        {
            #region Variables
            // Raises Y to the floor and keeps X. The result is always defined, so the caller
            // always writes it back.
            double dbTemperatureValue = 0.0d;
            double dbWorkloadValue = 0.0d;
            #endregion

            #region Default return value
            {
                newDataPoint1 = DataPoint.Undefined;
            }
            #endregion

            #region Account X temperature value.
            {
                dbTemperatureValue = targetDataPoint.X;
            }
            #endregion

            #region Account Y workload value.
            {
                dbWorkloadValue = targetDataPoint.Y;

                #region Check workload boundary
                {
                    if (targetDataPoint.Y < targetMinimumValue)
                    {
                        // Example: floor 25 and Y 18 give 25; Y 40 stays 40.
                        dbWorkloadValue = targetMinimumValue;
                    }
                }
                #endregion
            }
            #endregion

            #region Return value
            {
                newDataPoint1 = new DataPoint(dbTemperatureValue, dbWorkloadValue);
            }
            #endregion
        }

        private void RestrictMinimumValueOnYaxis4Index2(DataPoint targetDataPoint, double targetMinimumValue, out DataPoint newDataPoint2)
        {
            // Point 2 uses the same floor rule as point 1.
            this.RestrictMinimumValueOnYaxis4Index1(targetDataPoint, targetMinimumValue, out newDataPoint2);
        }

        private bool CheckPoints4AutoFanStop(TemperatureUnits targetTemperatureUnit, List<DataPoint> targetPoints)
        {
            // Reads the auto-stop flag off a curve: true when the first point lies right of the
            // unit's zero. An empty or null list gives false.
            bool bAvailable = false;

            #region Check parameters
            {
                if (targetPoints == null)
                {
                    return bAvailable;
                }

                if (targetPoints.Count == 0)
                {
                    return bAvailable;
                }
            }
            #endregion

            #region Implement
            {
                #region Fahrenheit
                if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    // Example: a first point at 40 ℉ gives true, and one at exactly 32 gives
                    // false.
                    bAvailable = (targetPoints[0].X > 32.0d);
                }
                #endregion

                #region Celsius
                else
                {
                    bAvailable = (targetPoints[0].X > 0.0d);
                }
                #endregion
            }
            #endregion

            return bAvailable;
        }

        #endregion

        #region Code-Behind

        #region oxyPlotView

        #region LineSeries

        private void LineSeries_MouseDown(object sender, OxyMouseDownEventArgs e)
        {
            // Starts a drag when the left button goes down close to a point of the live series.
            LineSeries pLineSeries = null;

            #region Check sender
            {
                pLineSeries = sender as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // Hides the hover tracker so it does not cover the point being grabbed.
                this.oxyPlotView.HideTracker();

                if (e.ChangedButton == OxyMouseButton.Left)
                {
                    // HitTestResult.Index is a fractional position along the series; rounding
                    // picks the nearest point, so 3.4 gives 3 and 3.6 gives 4.
                    int iIndex = (int)Math.Round(e.HitTestResult.Index);

                    // Identify whether the cursor is near the hit point or not.
                    if ((pLineSeries.Transform(pLineSeries.Points[iIndex]) - e.Position).Length < 10)
                    {
                        // Transform turns the data point into screen coordinates, so the test
                        // means within 10 screen units of the cursor. A press in the middle of a
                        // long segment, away from both points, starts no drag.
                        this.IndexOfPointToMove = iIndex;
                    }

                    else
                    {
                        return;
                    }

                    // The line is solid while dragging.
                    pLineSeries.LineStyle = LineStyle.Solid;

                    this.oxyPlotView.InvalidatePlot(false);

                    // Set this event as handled, so no other event handler (e.g. panning) will act on it.
                    e.Handled = true;
                }
            }
            #endregion
        }

        private void LineSeries_MouseMove(object sender, OxyMouseEventArgs e)
        {
            // Moves the grabbed point while a drag is active (IndexOfPointToMove ≥ 0); otherwise
            // the event passes through. The order matters: snap first, then the neighbour rules,
            // then the Y floor, so the floor has the last word.
            LineSeries pLineSeries = null;

            #region Check sender
            {
                pLineSeries = sender as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // Identify whether the cursor is near the hit point or not.
                if (this.IndexOfPointToMove >= 0)
                {
                    // InverseTransform turns the cursor position back into data coordinates, and
                    // AdjustDataPoint snaps them to even whole numbers.
                    pLineSeries.Points[this.IndexOfPointToMove] = this.AdjustDataPoint(pLineSeries.InverseTransform(e.Position));

                    // Clamps the moved point against its neighbours and may move points 0, 1 or 2
                    // along with it.
                    this.AdjustCoordinatesTable(pLineSeries, this.IndexOfPointToMove, false);

                    // Raises points 1 or 2 to the floor when the option is on.
                    this.RestrictMinimumValueOnYaxis4CoordinatesTable(pLineSeries, this.IndexOfPointToMove, false);

                    #region Display DataPointPosition on xDataPointPositionTextBlock
                    {
                        // Because the MouseUp event will appear at our touch position, 
                        // So we don't care about the invisible DataPointPosition and an exception will appear.

                        if (pLineSeries.Points[this.IndexOfPointToMove].X < this.TemperatureValue4UpperLimit)
                        {
                            // Points at or past the upper limit, which means the pinned last
                            // point, get no crosshair.
                            this.ShowLineAnnotation(true, pLineSeries.Points[this.IndexOfPointToMove]);
                        }
                    }
                    #endregion

                    #region Update ranges on xoxyPlotView.Axes
                    {
                        // The colour bands follow the moving point on every step.
                        this.RefreshColor4RangeColorAxis(pLineSeries.Points);
                    }
                    #endregion

                    this.oxyPlotView.InvalidatePlot(false);

                    // Set this event as handled, so no other event handler (e.g. panning) will act on it.
                    e.Handled = true;
                }
            }
            #endregion
        }

        private void LineSeries_MouseUp(object sender, OxyMouseEventArgs e)
        {
            #region Variables
            // Ends a drag: the grabbed index is cleared, the crosshair hidden, the saved curve
            // shown only if the live one now differs, and Changed raised even when no point moved.
            LineSeries pLineSeries = null;
            bool showFanControlOriginalLineSeries = false;
            #endregion

            #region Check sender
            {
                pLineSeries = sender as LineSeries;

                if (pLineSeries == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // -1 stops MouseMove from moving points until the next MouseDown.
                this.IndexOfPointToMove = -1;

                pLineSeries.LineStyle = LineStyle.Solid;

                #region Hide DataPointPosition on XYAxisSeries
                {
                    this.ShowLineAnnotation(false, DataPoint.Undefined);
                }
                #endregion

                #region Show OriginalFanControlLineSeries
                {
                    // If showFanControlOriginalLineSeries == true, which means the coordinates of FanControlOriginalLineSeries 
                    // are not identically equal to FanControlLineSeries's. Then 
                    // you should be the coordinates for FanControlOriginalLineSeries.

                    showFanControlOriginalLineSeries = this.CheckChanged4PlotModel();

                    // The dashed saved curve appears only when the live curve differs from it, and
                    // disappears again when an edit puts every point back.
                    this.ShowOriginalFanControlLineSeries(showFanControlOriginalLineSeries);
                }
                #endregion

                // One redraw covers the crosshair, the line style and the comparison curve.
                this.oxyPlotView.InvalidatePlot(false);

                // Set this event as handled, so no other event handler (e.g. panning) will act on it.
                e.Handled = true;

                
                // Make a notify, indicating that the event.
                {
                    // Raised on every release here; IsChanged tells the host whether anything
                    // actually differs.
                    this.OnChanged();
                }
                
            }
            #endregion
        }

        #endregion

        #endregion

        #region Control

        private void SmartFanConcisePlotModel_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the hysteresis text once from the slider's current value; after that
            // ValueChanged keeps it current.
            if (!this.HasLoaded)
            {
                this.HasLoaded = true;

                this.ShowDeltaTemperatureIntervalTextBlock(this.deltaTemperatureIntervalSlider.Value);
            }
        }

        #region Slider

        private void deltaTemperatureIntervalSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            #region Variables
            // The slider is bound two-way to DeltaTemperatureInterval, so this also runs when
            // Setup or a revert changes that property, and Changed is raised then as well.
            Slider pControl = null;
            #endregion

            #region Cast instance
            {
                pControl = sender as Slider;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Implement
            {
                // Notify that the delta temperature interval has changed.
                if(this.ShowDeltaTemperatureIntervalTextBlock(pControl.Value))
                {
                    #region Call OnChanged revent
                    {
                        this.OnChanged();
                    }
                    #endregion
                }
            }
            #endregion
        }

        private bool ShowDeltaTemperatureIntervalTextBlock(double newValue)
        {
            #region Variables
            // Writes the slider value after a prefix character made by Convert.ToChar(177). In
            // Fahrenheit the Celsius interval is scaled by 9/5 first (a difference, so no 32
            // offset). Returns true when the text was written, false only when the text block does
            // not exist.
            bool bAvailable = false;
            #endregion

            #region Implement
            {
                // Account TemperatureText and its unit.
                switch (this.TemperatureUnit)
                {
                    #region FahrenheitUnit
                    case TemperatureUnits.FahrenheitUnit:
                        {
                            #region Update ShowDeltaTemperatureIntervalTextBlock
                            if (this.deltaTemperatureIntervalTextBlock != null)
                            {
                                this.deltaTemperatureIntervalTextBlock.Text = string.Format("{0} {1}", Convert.ToChar(177), newValue * 9 / 5);

                                bAvailable = true;
                            }
                            #endregion
                        }
                        break;
                    #endregion

                    #region CelsiusUnit and others
                    default:
                        {
                            #region Update ShowDeltaTemperatureIntervalTextBlock
                            if (this.deltaTemperatureIntervalTextBlock != null)
                            {
                                // Celsius, and any unit other than Fahrenheit, shows the slider
                                // value unchanged.
                                this.deltaTemperatureIntervalTextBlock.Text =  string.Format("{0} {1}", Convert.ToChar(177), newValue);

                                bAvailable = true;
                            }
                            #endregion
                        }
                        break;
                    #endregion
                }
            }
            #endregion

            // Return value
            return bAvailable;
        }

        #endregion

        #endregion

        #region MouseEnter, MouseLeave, AutoFanStopCheckBox

        private void autoFanStopCheckBox_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Opens the explanation popup above the checkbox and starts its animation, which runs
            // only while the popup is visible.
            this.autoFanStopPopup.IsOpen = true;

            this.ucFanControlAutoFanStopAnimation.Start();
        }

        private void autoFanStopCheckBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Closes the popup and stops the animation as soon as the cursor leaves the checkbox.
            this.autoFanStopPopup.IsOpen = false;

            this.ucFanControlAutoFanStopAnimation.Stop();
        }

        private void deltaTemperatureIntervalUniformGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The hysteresis popup works the same way, anchored to the slider row.
            this.deltaTemperatureIntervalUniformGridPopup.IsOpen = true;

            this.ucFanControlHysteresisAnimation.Start();
        }

        private void deltaTemperatureIntervalUniformGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Stops the hysteresis animation together with closing its popup.
            this.deltaTemperatureIntervalUniformGridPopup.IsOpen = false;

            this.ucFanControlHysteresisAnimation.Stop();
        }

        #endregion

        #endregion

        #endregion

        #region UI, DependencyProperty

        #region HasLoaded

        /// <summary>
        /// 控制項是否已經載入。
        /// </summary>
        public bool HasLoaded
        {
            // Set to false by the constructor and to true by the first Loaded event.
            get;
            protected set;
        }

        #endregion

        #region TemperatureUnit

        /// <summary>
        /// 提供依賴屬性的識別碼，以作於溫標單位上。
        /// </summary>
        public static readonly DependencyProperty TemperatureUnitProperty = DependencyProperty.Register("TemperatureUnit", typeof(TemperatureUnits), typeof(SmartFanConcisePlotModel), new PropertyMetadata(TemperatureUnits.CelsiusUnit, OnTemperatureUnitChanged));

        /// <summary>
        /// 溫度單位，預設值為TemperatureUnits.CelsiusUnit。
        /// </summary>
        [System.ComponentModel.Description("溫度單位，預設值為TemperatureUnits.CelsiusUnit。")]
        [System.ComponentModel.Category("Temperature")]
        public TemperatureUnits TemperatureUnit
        {
            // Changing the unit converts both curves' X values in place. WPF calls the change
            // callback only when the value really changes, which that in-place conversion relies
            // on.
            get { return (TemperatureUnits)this.GetValue(TemperatureUnitProperty); }
            set { this.SetValue(TemperatureUnitProperty, value); }
        }


        /// <summary>
        /// 溫度單位變更時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnTemperatureUnitChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Hands the new unit to HandleTemperatureUnit. Any exception is caught and dropped
            // without a trace.
            SmartFanConcisePlotModel pControl = null;
            TemperatureUnits newValue = 0;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (TemperatureUnits)args.NewValue;

                    #region xoxyPlotView.Axes
                    pControl.HandleTemperatureUnit(newValue);
                    #endregion
                }
                catch
                {
                }
            }
            #endregion
        }

        #endregion

        #region TemperatureValue

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定TemperatureValue。
        /// </summary>
        public static readonly DependencyProperty TemperatureValueProperty = DependencyProperty.Register("TemperatureValue", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(0.0d, OnTemperatureValueChanged));

        /// <summary>
        /// 溫度數值。
        /// </summary>
        [System.ComponentModel.Description("溫度數值。")]
        [System.ComponentModel.Category("Temperature")]
        public double TemperatureValue
        {
            // Current temperature in Celsius. Its callback moves the marker, but only on a real
            // change, which is why Setup changes it twice and InvalidateTemperatureProperty
            // exists.
            get { return (double)this.GetValue(TemperatureValueProperty); }
            set { this.SetValue(TemperatureValueProperty, value); }
        }


        /// <summary>
        /// 溫度數值改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnTemperatureValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Passes the new temperature to HandleTemperatureValue. Any exception is caught and
            // dropped.
            SmartFanConcisePlotModel pControl = null;
            double newValue = 0.0d;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (double)args.NewValue;

                    #region xoxyPlotView.Axes
                    pControl.HandleTemperatureValue(newValue);
                    #endregion
                }
                catch
                {
                }
            }
            #endregion
        }

        #endregion

        #region PlotItem

        #region Temperature setup

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定TemperatureGapValue。
        /// </summary>
        public static readonly DependencyProperty TemperatureGapValueProperty = DependencyProperty.Register("TemperatureGapValue", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(4.0d));

        /// <summary>
        /// 溫度間隙數值。
        /// </summary>
        [System.ComponentModel.Description("溫度間隙數值。")]
        [System.ComponentModel.Category("Temperature")]
        public double TemperatureGapValue
        {
            // Minimum temperature distance between a dragged point and its neighbours. Default 4,
            // and replaced by 4 or 12 whenever the unit changes.
            get { return (double)this.GetValue(TemperatureGapValueProperty); }
            set { this.SetValue(TemperatureGapValueProperty, value); }
        }

        #endregion

        #region Workload setup

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定WorkloadGapValue。
        /// </summary>
        public static readonly DependencyProperty WorkloadGapValueProperty = DependencyProperty.Register("WorkloadGapValue", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(10.0d));

        /// <summary>
        /// Workload間隙數值，預設值為10。
        /// </summary>
        [System.ComponentModel.Description("Workload間隙數值，預設值為10。")]
        [System.ComponentModel.Category("Temperature")]
        public double WorkloadGapValue
        {
            // Lowest height points 1 and 2 may be dragged to, 10 % by default.
            get { return (double)this.GetValue(WorkloadGapValueProperty); }
            set { this.SetValue(WorkloadGapValueProperty, value); }
        }

        #endregion

        #region Temperature Value Boundary

        /// <summary>
        /// 溫度下限值，攝氏預設值為0；華氏預設值為32。
        /// </summary>
        [System.ComponentModel.Description("溫度下限值，攝氏預設值為0；華氏預設值為32。")]
        [System.ComponentModel.Category("Temperature")]
        public double TemperatureValue4LowerLimit
        {
            // Bounds points 0 and 1 on the left: 0 in Celsius and 32 in Fahrenheit, set only by
            // this class.
            get;
            protected set;
        }

        /// <summary>
        /// 溫度上限值，攝氏預設值為100；華氏預設值為212。
        /// </summary>
        [System.ComponentModel.Description("溫度上限值，攝氏預設值為100；華氏預設值為212。")]
        [System.ComponentModel.Category("Temperature")]
        public double TemperatureValue4UpperLimit
        {
            // Where the last point is pinned: 100 in Celsius and 212 in Fahrenheit.
            get;
            protected set;
        }

        #endregion

        #region Title of slider hysteresis

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定DeltaTemperatureIntervalTitle。
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalTitleProperty = DependencyProperty.Register("DeltaTemperatureIntervalTitle", typeof(string), typeof(SmartFanConcisePlotModel), new PropertyMetadata("Δ-Temperature Interval"));

        /// <summary>
        /// 緩衝溫度的標題。
        /// </summary>
        [System.ComponentModel.Description("緩衝溫度的標題。")]
        [System.ComponentModel.Category("Delta Temperature Interval")]
        public string DeltaTemperatureIntervalTitle
        {
            // Shown beside the slider through a binding in the markup.
            get { return (string)this.GetValue(DeltaTemperatureIntervalTitleProperty); }
            set { this.SetValue(DeltaTemperatureIntervalTitleProperty, value); }
        }

        #endregion

        #region Value of slider hysteresis

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定DeltaTemperatureInterval。
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalProperty = DependencyProperty.Register("DeltaTemperatureInterval", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(3.0d));

        /// <summary>
        /// 緩衝溫度(預設為3)。
        /// </summary>
        [System.ComponentModel.Description("緩衝溫度(預設為3)。")]
        [System.ComponentModel.Category("Delta Temperature Interval")]
        public double DeltaTemperatureInterval
        {
            // Bound two-way to the slider, which limits it to whole numbers from 0 to 10. A change
            // runs the slider's ValueChanged handler and raises Changed.
            get { return (double)this.GetValue(DeltaTemperatureIntervalProperty); }
            set { this.SetValue(DeltaTemperatureIntervalProperty, value); }
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定OriginalDeltaTemperatureInterval。
        /// </summary>
        public static readonly DependencyProperty OriginalDeltaTemperatureIntervalProperty = DependencyProperty.Register("OriginalDeltaTemperatureInterval", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(3.0d));

        /// <summary>
        /// 原始的緩衝溫度(預設為3)。
        /// </summary>
        [System.ComponentModel.Description("原始的緩衝溫度(預設為3)。")]
        [System.ComponentModel.Category("Delta Temperature Interval")]
        public double OriginalDeltaTemperatureInterval
        {
            // Baseline for IsChanged, set by Setup and by a commit, and written back to
            // DeltaTemperatureInterval by a revert.
            get { return (double)this.GetValue(OriginalDeltaTemperatureIntervalProperty); }
            set { this.SetValue(OriginalDeltaTemperatureIntervalProperty, value); }
        }

        #endregion

        #region Visibility of slider hysteresis

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定DeltaTemperatureIntervalVisibility。
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalVisibilityProperty = DependencyProperty.Register("DeltaTemperatureIntervalVisibility", typeof(Visibility), typeof(SmartFanConcisePlotModel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 緩衝溫度元件的顯示狀態。
        /// </summary>
        [System.ComponentModel.Description("緩衝溫度元件的顯示狀態。")]
        [System.ComponentModel.Category("Delta Temperature Interval")]
        public Visibility DeltaTemperatureIntervalVisibility
        {
            // Hides the whole slider row, title and value text included.
            get { return (Visibility)this.GetValue(DeltaTemperatureIntervalVisibilityProperty); }
            set { this.SetValue(DeltaTemperatureIntervalVisibilityProperty, value); }
        }

        #endregion

        #region Description of slider hysteresis

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定DeltaTemperatureIntervalDescription。
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalDescriptionProperty = DependencyProperty.Register("DeltaTemperatureIntervalDescription", typeof(string), typeof(SmartFanConcisePlotModel), new PropertyMetadata("Prevents abrupt speed changes due to slight changes in temperature."));

        /// <summary>
        /// 緩衝溫度的描述。
        /// </summary>
        [System.ComponentModel.Description("緩衝溫度的描述。")]
        [System.ComponentModel.Category("Delta Temperature Interval")]
        public string DeltaTemperatureIntervalDescription
        {
            // Text of the popup shown while the cursor is over the slider row.
            get { return (string)this.GetValue(DeltaTemperatureIntervalDescriptionProperty); }
            set { this.SetValue(DeltaTemperatureIntervalDescriptionProperty, value); }
        }

        #endregion

        #region Title of AutoFanStop

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定AutoFanStopTitle。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopTitleProperty = DependencyProperty.Register("AutoFanStopTitle", typeof(string), typeof(SmartFanConcisePlotModel), new PropertyMetadata("Auto-Fan Stop"));

        /// <summary>
        /// 風扇自動停止的標題。
        /// </summary>
        [System.ComponentModel.Description("風扇自動停止的標題。")]
        [System.ComponentModel.Category("Auto-Fan Stop")]
        public string AutoFanStopTitle
        {
            // Content of the auto-stop checkbox.
            get { return (string)this.GetValue(AutoFanStopTitleProperty); }
            set { this.SetValue(AutoFanStopTitleProperty, value); }
        }

        #endregion

        #region Status of AutoFanStop

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定AutoFanStopStatus。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopStatusProperty = DependencyProperty.Register("AutoFanStopStatus", typeof(bool), typeof(SmartFanConcisePlotModel), new PropertyMetadata(false, OnAutoFanStopStatusChanged));

        /// <summary>
        /// 風扇自動停止的旗標，預設值為false。
        /// </summary>
        [System.ComponentModel.Description("風扇自動停止的旗標，預設值為false。")]
        [System.ComponentModel.Category("Auto-Fan Stop")]
        public bool AutoFanStopStatus
        {
            // Bound two-way to the checkbox. AdjustCoordinates4Index0 and AdjustCoordinates4Index1
            // read it on every drag step to decide whether the start may leave the unit's zero.
            get { return (bool)this.GetValue(AutoFanStopStatusProperty); }
            set { this.SetValue(AutoFanStopStatusProperty, value); }
        }


        /// <summary>
        /// 風扇自動停止的旗標改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnAutoFanStopStatusChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Passes the new flag to HandleOnAutoFanStopStatus. Exceptions are written to the
            // console and otherwise dropped.
            SmartFanConcisePlotModel pControl = null;
            bool newValue = false;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (bool)args.NewValue;

                    pControl.HandleOnAutoFanStopStatus(newValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定AutoFanStopOriginalStatus。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopOriginalStatusProperty = DependencyProperty.Register("AutoFanStopOriginalStatus", typeof(bool), typeof(SmartFanConcisePlotModel), new PropertyMetadata(false));

        /// <summary>
        /// 原始的風扇自動停止的旗標，預設值為false。
        /// </summary>
        [System.ComponentModel.Description("原始的風扇自動停止的旗標，預設值為false。")]
        [System.ComponentModel.Category("Auto-Fan Stop")]
        public bool AutoFanStopOriginalStatus
        {
            // The flag as of the last load or commit, restored by a revert.
            get { return (bool)this.GetValue(AutoFanStopOriginalStatusProperty); }
            set { this.SetValue(AutoFanStopOriginalStatusProperty, value); }
        }

        #endregion

        #region IsEnabled of AutoFanStop

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定IsEnabledAutoFanStopStatus。
        /// </summary>
        public static readonly DependencyProperty IsEnabledAutoFanStopStatusProperty = DependencyProperty.Register("IsEnabledAutoFanStopStatus", typeof(bool), typeof(SmartFanConcisePlotModel), new PropertyMetadata(false));

        /// <summary>
        /// 風扇自動停止的啟用的值。預設值為false。
        /// </summary>
        [System.ComponentModel.Description("風扇自動停止的啟用的值。預設值為false。")]
        [System.ComponentModel.Category("Auto-Fan Stop")]
        public bool IsEnabledAutoFanStopStatus
        {
            // Default false, so the checkbox stays disabled until the host turns it on.
            get { return (bool)this.GetValue(IsEnabledAutoFanStopStatusProperty); }
            set { this.SetValue(IsEnabledAutoFanStopStatusProperty, value); }
        }

        #endregion

        #region Visibility of AutoFanStop

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定AutoFanStopStatusVisibility。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopStatusVisibilityProperty = DependencyProperty.Register("AutoFanStopStatusVisibility", typeof(Visibility), typeof(SmartFanConcisePlotModel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Auto-Fan Stop Status元件的顯示狀態。
        /// </summary>
        [System.ComponentModel.Description("Auto-Fan Stop Status元件的顯示狀態。")]
        [System.ComponentModel.Category("Auto-Fan Stop")]
        public Visibility AutoFanStopStatusVisibility
        {
            // Hides the auto-stop checkbox. Its popup is opened from the checkbox's mouse events,
            // so it cannot appear either.
            get { return (Visibility)this.GetValue(AutoFanStopStatusVisibilityProperty); }
            set { this.SetValue(AutoFanStopStatusVisibilityProperty, value); }
        }

        #endregion

        #region Description of AutoFanStop

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定AutoFanStopDescription。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopDescriptionProperty = DependencyProperty.Register("AutoFanStopDescription", typeof(string), typeof(SmartFanConcisePlotModel), new PropertyMetadata("Allows the system fans to stop or run at idle when the temperature source drops below the minimum temperature setting."));

        /// <summary>
        /// 風扇自動停止的描述。
        /// </summary>
        [System.ComponentModel.Description("風扇自動停止的描述。")]
        [System.ComponentModel.Category("Auto-Fan Stop")]
        public string AutoFanStopDescription
        {
            // Text of the popup shown while the cursor is over the checkbox.
            get { return (string)this.GetValue(AutoFanStopDescriptionProperty); }
            set { this.SetValue(AutoFanStopDescriptionProperty, value); }
        }

        #endregion

        #region PlotModal and LineSeries

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定PlotModel。
        /// </summary>
        public static readonly DependencyProperty PlotModelProperty = DependencyProperty.Register("PlotModel", typeof(PlotModel), typeof(SmartFanConcisePlotModel), new PropertyMetadata(null));

        /// <summary>
        /// PlotModel物件。
        /// </summary>
        [System.ComponentModel.Description("PlotModel物件。")]
        [System.ComponentModel.Category("Plot")]
        public PlotModel PlotModel
        {
            // The model shown by the PlotView through its binding. The Index… properties describe
            // the model built by CreatePlotModel, so a model assigned from outside needs the same
            // layout for the helpers to find their items.
            get { return (PlotModel)this.GetValue(PlotModelProperty); }
            set { this.SetValue(PlotModelProperty, value); }
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定LineSeriesColor。
        /// </summary>
        public static readonly DependencyProperty LineSeriesColorProperty = DependencyProperty.Register("LineSeriesColor", typeof(Color), typeof(SmartFanConcisePlotModel), new PropertyMetadata(Colors.SkyBlue, OnLineSeriesColorChanged));

        /// <summary>
        /// LineSeries的線條顏色，預設值為Colors.SkyBlue。
        /// </summary>
        [System.ComponentModel.Description("LineSeries的線條顏色，預設值為Colors.SkyBlue。")]
        [System.ComponentModel.Category("Plot")]
        public Color LineSeriesColor
        {
            // Colour of the live line and the crosshair. The temperature marker's fill takes it
            // only when the model is built.
            get { return (Color)this.GetValue(LineSeriesColorProperty); }
            set { this.SetValue(LineSeriesColorProperty, value); }
        }


        /// <summary>
        /// LineSeries的線條顏色改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnLineSeriesColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Recolours the live line and the crosshair; exceptions are written to the console.
            SmartFanConcisePlotModel pControl = null;
            Color newValue = Colors.SkyBlue;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (Color)args.NewValue;

                    pControl.HandleLineSeriesColor(newValue);

                    pControl.HandleLineAnnotationColor(newValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }

        
        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定LineSeriesMarkerSize。
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerSizeProperty = DependencyProperty.Register("LineSeriesMarkerSize", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(6.0d, OnLineSeriesMarkerSizeChanged));

        /// <summary>
        /// LineSeries記號的尺寸，預設值為6。
        /// </summary>
        [System.ComponentModel.Description("LineSeries記號的尺寸，預設值為6。")]
        [System.ComponentModel.Category("Plot")]
        public double LineSeriesMarkerSize
        {
            // Size of the live curve's markers, default 6. The temperature marker's size is worked
            // out from it only at build time.
            get { return (double)this.GetValue(LineSeriesMarkerSizeProperty); }
            set { this.SetValue(LineSeriesMarkerSizeProperty, value); }
        }


        /// <summary>
        /// LineSeries記號的尺寸改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnLineSeriesMarkerSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Applies the new size to the live series; exceptions are written to the console.
            SmartFanConcisePlotModel pControl = null;
            double newValue = 0.0d;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (double)args.NewValue;

                    pControl.HandleOnLineSeriesMarkerSize(newValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }

        
        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定LineSeriesMarkerStroke。
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerStrokeProperty = DependencyProperty.Register("LineSeriesMarkerStroke", typeof(Color), typeof(SmartFanConcisePlotModel), new PropertyMetadata(Colors.SkyBlue, OnLineSeriesMarkerStrokeChanged));

        /// <summary>
        /// LineSeries記號的外圈的顏色，預設值為Colors.SkyBlue。
        /// </summary>
        [System.ComponentModel.Description("LineSeries記號的外圈的顏色，預設值為Colors.SkyBlue。")]
        [System.ComponentModel.Category("Plot")]
        public Color LineSeriesMarkerStroke
        {
            // Outline colour of the live markers; the temperature marker takes it as both outline
            // and fill.
            get { return (Color)this.GetValue(LineSeriesMarkerStrokeProperty); }
            set { this.SetValue(LineSeriesMarkerStrokeProperty, value); }
        }


        /// <summary>
        /// LineSeries記號的外圈的顏色改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnLineSeriesMarkerStrokeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Updates the live markers, then the temperature marker with a solid fill.
            SmartFanConcisePlotModel pControl = null;
            Color newValue = Colors.SkyBlue;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (Color)args.NewValue;

                    pControl.HandleOnLineSeriesMarkerStroke(newValue);

                    pControl.HandleOnPointAnnotationStroke4Temperature(newValue, false);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }

        
        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定LineSeriesMarkerFill。
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerFillProperty = DependencyProperty.Register("LineSeriesMarkerFill", typeof(Color), typeof(SmartFanConcisePlotModel), new PropertyMetadata(Colors.White, OnLineSeriesMarkerFillChanged));

        /// <summary>
        /// LineSeries記號的內圈的顏色，預設值為Colors.White。
        /// </summary>
        [System.ComponentModel.Description("LineSeries記號的內圈的顏色，預設值為Colors.White。")]
        [System.ComponentModel.Category("Plot")]
        public Color LineSeriesMarkerFill
        {
            // Inner colour of the live markers, default white.
            get { return (Color)this.GetValue(LineSeriesMarkerFillProperty); }
            set { this.SetValue(LineSeriesMarkerFillProperty, value); }
        }


        /// <summary>
        /// LineSeries記號的內圈的顏色改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnLineSeriesMarkerFillChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Applies the new fill to the live series; exceptions are written to the console.
            SmartFanConcisePlotModel pControl = null;
            Color newValue = Colors.SkyBlue;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (Color)args.NewValue;

                    pControl.HandleLineSeriesMarkerFill(newValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }


        /// <summary>
        /// 記號的索引編號，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("記號的索引編號，預設值為-1。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfPointToMove
        {
            // Index of the point being dragged, or -1 when none. Set by MouseDown and cleared by
            // MouseUp; any value of 0 or more makes MouseMove move that point.
            get;
            set;
        }


        /// <summary>
        /// 設定風扇曲線LineSeries的索引編號，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("設定風扇曲線LineSeries的索引編號，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfFanControlLineSeries
        {
            // Position of the live series in the model, normally 0 after build.
            get;
            set;
        }

        /// <summary>
        /// 原始的設定風扇曲線LineSeries的索引編號，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("原始的設定風扇曲線LineSeries的索引編號，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfOriginalFanControlLineSeries
        {
            // Position of the saved series, normally 1 after build.
            get;
            set;
        }

        #endregion

        #region LinearAxis, Title Strings

        /// <summary>
        /// X-LinearAxis的索引號碼，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("X-LinearAxis的索引號碼，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfLinearAxisX
        {
            // Position of the temperature axis, normally 0.
            get;
            set;
        }

        /// <summary>
        /// Y-LinearAxis的索引號碼，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("Y-LinearAxis的索引號碼，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfLinearAxisY
        {
            // Position of the workload axis, normally 1.
            get;
            set;
        }

        /// <summary>
        /// X-RangeColorAxis的索引號碼，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("X-RangeColorAxis的索引號碼，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfRangeColorAxis
        {
            // Position of the colour-band axis, normally 2; it stays -1 if the model is built
            // without that axis.
            get;
            set;
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定TitleOfLinearAxisX。
        /// </summary>
        public static readonly DependencyProperty TitleOfLinearAxisXProperty = DependencyProperty.Register("TitleOfLinearAxisX", typeof(string), typeof(SmartFanConcisePlotModel), new PropertyMetadata("Temperature", OnTitleOfLinearAxisXChanged));

        /// <summary>
        /// X-LinearAxis的標題，預設值為Temperature。
        /// </summary>
        [System.ComponentModel.Description("X-LinearAxis的標題，預設值為Temperature。")]
        [System.ComponentModel.Category("Plot")]
        public string TitleOfLinearAxisX
        {
            // Title of the temperature axis; it also survives a change of unit, because
            // SetupLinearAxisX re-reads it.
            get { return (string)this.GetValue(TitleOfLinearAxisXProperty); }
            set { this.SetValue(TitleOfLinearAxisXProperty, value); }
        }


        /// <summary>
        /// X-LinearAxis的標題改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnTitleOfLinearAxisXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Passes the new title to HandleOnTitleOfLinearAxisX; exceptions are written to the
            // console.
            SmartFanConcisePlotModel pControl = null;
            string newValue = string.Empty;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (string)args.NewValue;

                    pControl.HandleOnTitleOfLinearAxisX(newValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定TitleOfLinearAxisY。
        /// </summary>
        public static readonly DependencyProperty TitleOfLinearAxisYProperty = DependencyProperty.Register("TitleOfLinearAxisY", typeof(string), typeof(SmartFanConcisePlotModel), new PropertyMetadata("Workload", OnTitleOfLinearAxisYChanged));

        /// <summary>
        /// Y-LinearAxis的標題，預設值為Workload。
        /// </summary>
        [System.ComponentModel.Description("Y-LinearAxis的標題，預設值為Power Duty。")]
        [System.ComponentModel.Category("Plot")]
        public string TitleOfLinearAxisY
        {
            // Title of the workload axis, default "Workload".
            get { return (string)this.GetValue(TitleOfLinearAxisYProperty); }
            set { this.SetValue(TitleOfLinearAxisYProperty, value); }
        }


        /// <summary>
        /// Y-LinearAxis的標題改變時，取得相關的自訂屬性已改變。
        /// </summary>
        private static void OnTitleOfLinearAxisYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            #region Variables
            // Passes the new title to HandleOnTitleOfLinearAxisY; exceptions are written to the
            // console.
            SmartFanConcisePlotModel pControl = null;
            string newValue = string.Empty;
            #endregion

            #region Check sender
            {
                pControl = obj as SmartFanConcisePlotModel;

                if (pControl == null)
                {
                    return;
                }
            }
            #endregion

            #region Update value, if the args is assigned.
            {
                try
                {
                    newValue = (string)args.NewValue;

                    pControl.HandleOnTitleOfLinearAxisY(newValue);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            #endregion
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定RestrictAxisYMinimumValueFlag。
        /// </summary>
        public static readonly DependencyProperty RestrictAxisYMinimumValueFlagProperty = DependencyProperty.Register("RestrictAxisYMinimumValueFlag", typeof(bool), typeof(SmartFanConcisePlotModel), new PropertyMetadata(false));

        /// <summary>
        /// 限制Y-座標的最小數值的旗標，預設值為false。
        /// </summary>
        [System.ComponentModel.Description("限制Y-座標的最小數值的旗標，預設值為false。")]
        [System.ComponentModel.Category("Plot")]
        public bool RestrictAxisYMinimumValueFlag
        {
            // Turns the Y floor for points 1 and 2 on; Setup overwrites it on every load.
            get { return (bool)this.GetValue(RestrictAxisYMinimumValueFlagProperty); }
            set { this.SetValue(RestrictAxisYMinimumValueFlagProperty, value); }
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定RestrictAxisYMinimumValue。
        /// </summary>
        public static readonly DependencyProperty RestrictAxisYMinimumValueProperty = DependencyProperty.Register("RestrictAxisYMinimumValue", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(0.0d));

        /// <summary>
        /// 限制Y-座標的最小數值，預設值為0。
        /// </summary>
        [System.ComponentModel.Description("限制Y-座標的最小數值，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public double RestrictAxisYMinimumValue
        {
            // Height that points 1 and 2 are raised to while the floor is on; Setup overwrites it
            // too.
            get { return (double)this.GetValue(RestrictAxisYMinimumValueProperty); }
            set { this.SetValue(RestrictAxisYMinimumValueProperty, value); }
        }

        #endregion

        #region LineAnnotation

        /// <summary>
        /// X-LineAnnotation的索引號碼，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("X-LineAnnotation的索引號碼，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfLineAnnotationX
        {
            // Position of the vertical crosshair line, normally 0.
            get;
            set;
        }

        /// <summary>
        /// Y-LineAnnotation的索引號碼，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("Y-LineAnnotation的索引號碼，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfLineAnnotationY
        {
            // Position of the horizontal crosshair line, normally 1.
            get;
            set;
        }

        #endregion

        #region PointAnnotation

        /// <summary>
        /// 溫度PointAnnotation的索引號碼，預設值為-1。
        /// </summary>
        [System.ComponentModel.Description("溫度PointAnnotation的索引號碼，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public int IndexOfTemperaturePointAnnotation
        {
            // Position of the temperature marker, normally 2.
            get;
            set;
        }

        #endregion

        #region Slope

        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定MaximumSlope。
        /// </summary>
        public static readonly DependencyProperty MaximumSlopeProperty = DependencyProperty.Register("MaximumSlope", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(6.0d));

        /// <summary>
        /// Slope最大數值，預設值為6。
        /// </summary>
        [System.ComponentModel.Description("Slope最大數值，預設值為6。")]
        [System.ComponentModel.Category("Plot")]
        public double MaximumSlope
        {
            // Steepest slope allowed for the segments the point-2, inner-point and second-last
            // rules check, 6 by default.
            get { return (double)this.GetValue(MaximumSlopeProperty); }
            set { this.SetValue(MaximumSlopeProperty, value); }
        }


        /// <summary>
        /// 提供依賴屬性的識別碼，以供設定MinimumSlope。
        /// </summary>
        public static readonly DependencyProperty MinimumSlopeProperty = DependencyProperty.Register("MinimumSlope", typeof(double), typeof(SmartFanConcisePlotModel), new PropertyMetadata(0.0d));

        /// <summary>
        /// Slope最小數值，預設值為0。
        /// </summary>
        [System.ComponentModel.Description("Slope最大數值，預設值為0。")]
        [System.ComponentModel.Category("Plot")]
        public double MinimumSlope
        {
            get { return (double)this.GetValue(MinimumSlopeProperty); }
            set { this.SetValue(MinimumSlopeProperty, value); }
        }

        #endregion
        #endregion

        #endregion
    }
}
