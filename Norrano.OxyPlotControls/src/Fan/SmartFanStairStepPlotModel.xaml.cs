/*
 * Hosts an OxyPlot stair-step chart where the user drags the points of a fan curve, temperature on
 * X against power duty percent on Y, next to a hidden copy that holds the last committed curve.
 * CreatePlotModel builds the axes, the edited and original series, two guide lines, a temperature
 * marker and a colored range axis, and stores each one's position in the IndexOf properties that
 * every other method uses to find it. Setup loads Celsius pairs, Get returns them, and Setup(bool)
 * reverts or commits. Each drag passes through snapping, a rule table and a minimum-duty rule
 * before Changed is raised.
 */
namespace Norrano.OxyPlotControls.Fan
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Norrano.Globalization.Temperature;
    using Norrano.OxyPlotControls.Data;
    using Norrano.OxyPlotControls.Data.Chart;
    using Norrano.OxyPlotControls.Data.Fan;
    using Norrano.OxyPlotControls.FanAnimation;
    using OxyPlot;
    using OxyPlot.Annotations;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using Size = System.Windows.Size;

    #endregion

    /// <summary>
    /// The class of the smart fan stair-step plot model.
    /// </summary>
    public partial class SmartFanStairStepPlotModel : UserControl
    {
        #region XAxis Constants

        /// <summary>
        /// Duty cap used by the clamps. It is also the duty the last point is pinned to whenever
        /// that point is dragged.
        /// </summary>
        private const int VAL_YAXIS_MAXIMUM = 100;

        /// <summary>
        /// Duty floor used by the clamps: a dragged duty at or below this value becomes 10.
        /// </summary>
        private const int VAL_YAXIS_MINIMUM = 10;

        /// <summary>
        /// Zero of the Fahrenheit scale. It is the left edge that points 0 and 1 are forced to when
        /// auto stop is off, and the lower temperature limit in Fahrenheit.
        /// </summary>
        private const int VAL_XAXIS_ZERO_FAHRENHEIT_UNIT = 32;

        /// <summary>
        /// Zero of the Celsius scale. It is the left edge for points 0 and 1 when auto stop is off,
        /// and the lower temperature limit for every unit other than Fahrenheit.
        /// </summary>
        private const int VAL_XAXIS_ZERO_CELSIUS_UNIT = 0;

        /// <summary>
        /// Upper Fahrenheit limit. When the chart shows Fahrenheit, the last point is pinned here,
        /// and guide lines are not shown at or beyond it.
        /// </summary>
        private const int VAL_XAXIS_UPPER_LIMIT_FAHRENHEIT_UNIT = 212;

        /// <summary>
        /// Upper Celsius limit. The constructor starts with it and the last-point rule pins to it.
        /// </summary>
        private const int VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT = 100;

        /// <summary>
        /// Per-unit gap values. HandleTemperatureUnit writes the same numbers, 12 and 4, into
        /// TemperatureGapValue as literals.
        /// </summary>
        private const int VAL_XAXIS_TEMPERATURE_GAP_FAHRENHEIT_UNIT = 12;

        private const int VAL_XAXIS_TEMPERATURE_GAP_CELSIUS_UNIT = 4;

        #endregion

        #region Public Properties

        /// <summary>
        /// 取得是否已加載的旗標。
        /// </summary>
        public bool HasLoaded { get; protected set; }

        /// <summary>
        /// 取得或設定X-座標與Y-座標的規則旗標。
        /// </summary>
        public CoordinateNumberRules CoordinateNumberFlags { get; set; }

        /// <summary>
        /// 取得或設定LineSeries 1或 0移動的旗標。 
        /// </summary>
        public bool MoveIndex0With1Flag { get; set; }
        #endregion

        #region Public Dependency Properties

        /// <summary>
        /// 取或設定溫度單位，預設值為TemperatureUnits.CelsiusUnit。
        /// </summary>
        [Description("溫度單位，預設值為TemperatureUnits.CelsiusUnit。")]
        [Category("Temperature")]
        public TemperatureUnits TemperatureUnit
        {
            // Setting a different unit runs OnTemperatureUnitChanged. That converts both series,
            // resets the X axis, limits, gap and range colors.
            get => (TemperatureUnits)GetValue(TemperatureUnitProperty);
            set => SetValue(TemperatureUnitProperty, value);
        }

        /// <summary>
        /// 取或設定溫度數值。
        /// </summary>
        [Description("溫度數值。")]
        [Category("Temperature")]
        public double TemperatureValue
        {
            // Read as Celsius. Each change moves the temperature marker onto the committed curve,
            // converting to Fahrenheit first when the chart shows Fahrenheit.
            get => (double)GetValue(TemperatureValueProperty);
            set => SetValue(TemperatureValueProperty, value);
        }

        /// <summary>
        /// 取或設定溫度間隙數值。
        /// </summary>
        [Description("溫度間隙數值。")]
        [Category("Temperature")]
        public double TemperatureGapValue
        {
            // Minimum X distance the clamps keep between neighbouring points during a drag. Its
            // metadata default is 2, and only HandleTemperatureUnit changes it, to 12 or 4, so it
            // stays 2 until the unit first changes.
            get => (double)GetValue(TemperatureGapValueProperty);
            set => SetValue(TemperatureGapValueProperty, value);
        }

        /// <summary>
        /// 取或設定Workload間隙數值，預設值為10。
        /// </summary>
        [Description("Workload間隙數值，預設值為10。")]
        [Category("Temperature")]
        public double WorkloadGapValue
        {
            get => (double)GetValue(WorkloadGapValueProperty);
            set => SetValue(WorkloadGapValueProperty, value);
        }

        /// <summary>
        /// 取得溫度下限值，攝氏預設值為0；華氏預設值為32。
        /// </summary>
        [Description("溫度下限值，攝氏預設值為0；華氏預設值為32。")]
        [Category("Temperature")]
        public double TemperatureValue4LowerLimit { get; protected set; }

        /// <summary>
        /// 取得溫度上限值，攝氏預設值為100；華氏預設值為212。
        /// </summary>
        [Description("溫度上限值，攝氏預設值為100；華氏預設值為212。")]
        [Category("Temperature")]
        public double TemperatureValue4UpperLimit { get; protected set; }

        /// <summary>
        /// 取得或設定緩衝溫度的標題。
        /// </summary>
        [Description("緩衝溫度的標題。")]
        [Category("Delta Temperature Interval")]
        public string DeltaTemperatureIntervalTitle
        {
            get => (string)GetValue(DeltaTemperatureIntervalTitleProperty);
            set => SetValue(DeltaTemperatureIntervalTitleProperty, value);
        }

        /// <summary>
        /// 取得或設定緩衝溫度(預設為3)。
        /// </summary>
        [Description("緩衝溫度(預設為3)。")]
        [Category("Delta Temperature Interval")]
        public double DeltaTemperatureInterval
        {
            // Bound two-way to the slider, which spans 0 to 10 with ticks every 1. IsChanged
            // compares it to OriginalDeltaTemperatureInterval.
            get => (double)GetValue(DeltaTemperatureIntervalProperty);
            set => SetValue(DeltaTemperatureIntervalProperty, value);
        }

        /// <summary>
        /// 取得或設定原始的緩衝溫度(預設為3)。
        /// </summary>
        [Description("原始的緩衝溫度(預設為3)。")]
        [Category("Delta Temperature Interval")]
        public double OriginalDeltaTemperatureInterval
        {
            // Committed interval. Setup sets it, a commit copies the live value into it, and a
            // revert copies it back.
            get => (double)GetValue(OriginalDeltaTemperatureIntervalProperty);
            set => SetValue(OriginalDeltaTemperatureIntervalProperty, value);
        }

        /// <summary>
        /// 取得或設定緩衝溫度元件的顯示狀態。
        /// </summary>
        [Description("緩衝溫度元件的顯示狀態。")]
        [Category("Delta Temperature Interval")]
        public Visibility DeltaTemperatureIntervalVisibility
        {
            get => (Visibility)GetValue(DeltaTemperatureIntervalVisibilityProperty);
            set => SetValue(DeltaTemperatureIntervalVisibilityProperty, value);
        }

        /// <summary>
        /// 取得或設定緩衝溫度的描述。
        /// </summary>
        [Description("緩衝溫度的描述。")]
        [Category("Delta Temperature Interval")]
        public string DeltaTemperatureIntervalDescription
        {
            get => (string)GetValue(DeltaTemperatureIntervalDescriptionProperty);
            set => SetValue(DeltaTemperatureIntervalDescriptionProperty, value);
        }

        /// <summary>
        /// 取得或設定風扇自動停止的標題。
        /// </summary>
        [Description("風扇自動停止的標題。")]
        [Category("Auto-Fan Stop")]
        public string AutoFanStopTitle
        {
            get => (string)GetValue(AutoFanStopTitleProperty);
            set => SetValue(AutoFanStopTitleProperty, value);
        }

        /// <summary>
        /// 取得或設定風扇自動停止的旗標，預設值為false。
        /// </summary>
        [Description("風扇自動停止的旗標，預設值為false。")]
        [Category("Auto-Fan Stop")]
        public bool AutoFanStopStatus
        {
            // Bound two-way to the checkbox. Every write, whether from a click, Setup or a revert,
            // runs OnAutoFanStopStatusChanged, which acts only when the new value is false.
            get => (bool)GetValue(AutoFanStopStatusProperty);
            set => SetValue(AutoFanStopStatusProperty, value);
        }

        /// <summary>
        /// 取得或設定原始的風扇自動停止的旗標，預設值為false。
        /// </summary>
        [Description("原始的風扇自動停止的旗標，預設值為false。")]
        [Category("Auto-Fan Stop")]
        public bool AutoFanStopOriginalStatus
        {
            // Committed auto-stop state. Setup derives it from the curve and a revert restores
            // AutoFanStopStatus from it.
            get => (bool)GetValue(AutoFanStopOriginalStatusProperty);
            set => SetValue(AutoFanStopOriginalStatusProperty, value);
        }

        /// <summary>
        /// 取得或設定風扇自動停止的啟用的值。預設值為false。
        /// </summary>
        [Description("風扇自動停止的啟用的值。預設值為false。")]
        [Category("Auto-Fan Stop")]
        public bool IsEnabledAutoFanStopStatus
        {
            // Feeds the checkbox's IsEnabled. Its default is false, so the checkbox stays disabled
            // until a host sets it.
            get => (bool)GetValue(IsEnabledAutoFanStopStatusProperty);
            set => SetValue(IsEnabledAutoFanStopStatusProperty, value);
        }

        /// <summary>
        /// 取得或設定風扇自動停止的顯示狀態。
        /// </summary>
        [Description("Auto-Fan Stop Status元件的顯示狀態。")]
        [Category("Auto-Fan Stop")]
        public Visibility AutoFanStopStatusVisibility
        {
            get => (Visibility)GetValue(AutoFanStopStatusVisibilityProperty);
            set => SetValue(AutoFanStopStatusVisibilityProperty, value);
        }

        /// <summary>
        /// 取得或設定風扇自動停止的描述。
        /// </summary>
        [Description("風扇自動停止的描述。")]
        [Category("Auto-Fan Stop")]
        public string AutoFanStopDescription
        {
            get => (string)GetValue(AutoFanStopDescriptionProperty);
            set => SetValue(AutoFanStopDescriptionProperty, value);
        }

        /// <summary>
        /// 取得或設定PlotModel物件。
        /// </summary>
        [Description("PlotModel物件。")]
        [Category("Plot")]
        public PlotModel PlotModel
        {
            // Bound to the PlotView's Model in XAML. The constructor assigns the model that
            // CreatePlotModel builds, and every index property points into that model.
            get => (PlotModel)GetValue(PlotModelProperty);
            set => SetValue(PlotModelProperty, value);
        }

        /// <summary>
        /// 取得或設定LineSeries的線條顏色，預設值為Colors.SkyBlue。
        /// </summary>
        [Description("LineSeries的線條顏色，預設值為Colors.SkyBlue。")]
        [Category("Plot")]
        public Color LineSeriesColor
        {
            // A change recolors the edited curve and both guide lines. The original series and the
            // temperature marker keep their colors.
            get => (Color)GetValue(LineSeriesColorProperty);
            set => SetValue(LineSeriesColorProperty, value);
        }

        /// <summary>
        /// 取得或設定LineSeries記號的尺寸，預設值為6。
        /// </summary>
        [Description("LineSeries記號的尺寸，預設值為6。")]
        [Category("Plot")]
        public double LineSeriesMarkerSize
        {
            // A change resizes the edited curve's markers. At creation it also sets the
            // temperature marker's size, with a floor of 4.
            get => (double)GetValue(LineSeriesMarkerSizeProperty);
            set => SetValue(LineSeriesMarkerSizeProperty, value);
        }

        /// <summary>
        /// 取得或設定LineSeries記號的外圈的顏色，預設值為Colors.SkyBlue。
        /// </summary>
        [Description("LineSeries記號的外圈的顏色，預設值為Colors.SkyBlue。")]
        [Category("Plot")]
        public Color LineSeriesMarkerStroke
        { 
            get => (Color)GetValue(LineSeriesMarkerStrokeProperty);
            set => SetValue(LineSeriesMarkerStrokeProperty, value);
        }

        /// <summary>
        /// 取得或設定LineSeries記號的內圈的顏色，預設值為Colors.White。
        /// </summary>
        [Description("LineSeries記號的內圈的顏色，預設值為Colors.White。")]
        [Category("Plot")]
        public Color LineSeriesMarkerFill
        {
            get => (Color)GetValue(LineSeriesMarkerFillProperty);
            set => SetValue(LineSeriesMarkerFillProperty, value);
        }

        /// <summary>
        /// 取得或設定記號的索引編號，預設值為-1。
        /// </summary>
        [Description("記號的索引編號，預設值為-1。")]
        [Category("Plot")]
        public int IndexOfPointToMove { get; set; }

        /// <summary>
        /// 取得或設定設定風扇曲線LineSeries的索引編號，預設值為0。
        /// </summary>
        [Description("設定風扇曲線LineSeries的索引編號，預設值為0。")]
        [Category("Plot")]
        public int IndexOfFanControlLineSeries { get; set; }

        /// <summary>
        /// 取得或設定原始的設定風扇曲線LineSeries的索引編號，預設值為0。
        /// </summary>
        [Description("原始的設定風扇曲線LineSeries的索引編號，預設值為0。")]
        [Category("Plot")]
        public int IndexOfOriginalFanControlLineSeries { get; set; }

        /// <summary>
        /// 取得或設定X-LinearAxis的索引號碼，預設值為0。
        /// </summary>
        [Description("X-LinearAxis的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLinearAxisX { get; set; }

        /// <summary>
        /// 取得或設定Y-LinearAxis的索引號碼，預設值為0。
        /// </summary>
        [Description("Y-LinearAxis的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLinearAxisY { get; set; }

        /// <summary>
        /// 取得或設定X-RangeColorAxis的索引號碼，預設值為0。
        /// </summary>
        [Description("X-RangeColorAxis的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfRangeColorAxis { get; set; }

        /// <summary>
        /// 取得或設定X-LinearAxis的標題，預設值為Temperature。
        /// </summary>
        [Description("X-LinearAxis的標題，預設值為Temperature。")]
        [Category("Plot")]
        public string TitleOfLinearAxisX
        {
            // Read once when the X axis is built. Later changes reach the axis through
            // HandleOnTitleOfLinearAxisX.
            get => (string)GetValue(TitleOfLinearAxisXProperty);
            set => SetValue(TitleOfLinearAxisXProperty, value);
        }

        /// <summary>
        /// 取得或設定Y-LinearAxis的標題，預設值為Workload。
        /// </summary>
        [Description("Y-LinearAxis的標題，預設值為Power Duty。")]
        [Category("Plot")]
        public string TitleOfLinearAxisY
        {
            // Read once when the Y axis is built. Later changes reach the axis through
            // HandleOnTitleOfLinearAxisY.
            get => (string)GetValue(TitleOfLinearAxisYProperty);
            set => SetValue(TitleOfLinearAxisYProperty, value);
        }

        /// <summary>
        /// 取得或設定限制Y-座標的最小數值的旗標，預設值為false。
        /// </summary>
        [Description("限制Y-座標的最小數值的旗標，預設值為false。")]
        [Category("Plot")]
        public bool RestrictAxisYMinimumValueFlag
        {
            // Turns on the minimum-duty rule that RestrictMinimumValueOnYaxis4CoordinatesTable
            // applies to drags of points 1 and 2.
            get => (bool)GetValue(RestrictAxisYMinimumValueFlagProperty);
            set => SetValue(RestrictAxisYMinimumValueFlagProperty, value);
        }

        /// <summary>
        /// 取得或設定限制Y-座標的最小數值，預設值為0。
        /// </summary>
        [Description("限制Y-座標的最小數值，預設值為0。")]
        [Category("Plot")]
        public double RestrictAxisYMinimumValue
        {
            // Duty floor used by that rule when the flag is on. A dragged point 1 or 2 below it is
            // lifted to it.
            get => (double)GetValue(RestrictAxisYMinimumValueProperty);
            set => SetValue(RestrictAxisYMinimumValueProperty, value);
        }

        /// <summary>
        /// 取得或設定限制Y-座標的的旗標(前後2點座標)，預設值為 false。
        /// </summary>
        [Description("限制Y-座標的的旗標(前後2點座標)，預設值為 false。")]
        [Category("Plot")]
        public bool RestrictBoundaryValueOnYaxisFlag
        {
            // Passed into the clamps as bRestrictBoundaryValueOnYaxis. When true, a dragged duty
            // is held between its neighbours' duties instead of only within 10 to 100.
            get => (bool)GetValue(RestrictBoundaryValueOnYaxisFlagProperty);
            set => SetValue(RestrictBoundaryValueOnYaxisFlagProperty, value);
        }

        /// <summary>
        /// 取得或設定X-LineAnnotation的索引號碼，預設值為0。
        /// </summary>
        [Description("X-LineAnnotation的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLineAnnotationX { get; set; }

        /// <summary>
        /// 取得或設定Y-LineAnnotation的索引號碼，預設值為0。
        /// </summary>
        [Description("Y-LineAnnotation的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLineAnnotationY { get; set; }

        /// <summary>
        /// 取得或設定溫度PointAnnotation的索引號碼，預設值為0。
        /// </summary>
        [Description("溫度PointAnnotation的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfTemperaturePointAnnotation { get; set; }

        /// <summary>
        /// 取得或設定Slope最大數值，預設值為6。
        /// </summary>
        [Description("Slope最大數值，預設值為6。")]
        [Category("Plot")]
        public double MaximumSlope
        { 
            get => (double)GetValue(MaximumSlopeProperty);
            set => SetValue(MaximumSlopeProperty, value);
        }

        /// <summary>
        /// 取得或設定Slope最小數值，預設值為0。
        /// </summary>
        [Description("Slope最大數值，預設值為0。")]
        [Category("Plot")]
        public double MinimumSlope
        {
            get => (double)GetValue(MinimumSlopeProperty);
            set => SetValue(MinimumSlopeProperty, value);
        }
        #endregion

        #region Public Events

        /// <summary>
        /// Changed event.
        /// </summary>
        public event EventHandler Changed;
        #endregion

        #region Constructors

        /// <summary>
        /// The default constructor.
        /// </summary>
        public SmartFanStairStepPlotModel()
        {
            // Builds the XAML tree first, so oxyPlotView, the slider, the popups and the text
            // block exist before any code below touches them.
            this.InitializeComponent();

            this.HasLoaded = false;

            // XAxisEvent makes AdjustDataPoint snap each dragged coordinate up to an even number.
            // MoveIndex0With1Flag true selects the floating table, in which point 0 can be dragged
            // and moves together with point 1.
            this.CoordinateNumberFlags = CoordinateNumberRules.XAxisEvent;
            this.MoveIndex0With1Flag = true;
            // Every index starts at -1, meaning not found. CreatePlotModel replaces each one with
            // the position it added the item at, and every lookup returns early on a negative
            // index.
            this.IndexOfPointToMove = -1;
            this.IndexOfLinearAxisX = -1;
            this.IndexOfLinearAxisY = -1;
            this.IndexOfLineAnnotationX = -1;
            this.IndexOfLineAnnotationY = -1;
            this.IndexOfTemperaturePointAnnotation = -1;
            this.IndexOfRangeColorAxis = -1;
            this.IndexOfFanControlLineSeries = -1;
            this.IndexOfOriginalFanControlLineSeries = -1;

            // Limits start in Celsius to match the TemperatureUnit default. HandleTemperatureUnit
            // rewrites them only when the unit changes.
            this.TemperatureValue4LowerLimit = VAL_XAXIS_ZERO_CELSIUS_UNIT;
            this.TemperatureValue4UpperLimit = VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT;

            // The model is built while the dependency properties still hold their defaults. So the
            // axes, series styles and marker start in Celsius with SkyBlue lines and a marker size
            // of 6, and later property changes restyle them through their callbacks. The empty
            // strings leave title and subtitle unset.
            this.PlotModel = this.CreatePlotModel(string.Empty, string.Empty, 40.0, true);

            if (this.PlotModel == null)
            {
                return;
            }

            // A new controller binds mouse-enter to hover tracking, so point values show as the
            // cursor passes over them without a click. Dragging is left to the series' own mouse
            // handlers.
            var plotController = new PlotController();
            plotController.BindMouseEnter(PlotCommands.HoverPointsOnlyTrack);
            this.oxyPlotView.Controller = plotController;

            // Loaded fills the interval text from the slider once the control is in the tree.
            this.Loaded += this.SmartFanStairStepPlotModel_Loaded;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Setup the does.
        /// </summary>
        /// <param name="newCoordinates"></param>
        /// <param name="newDeltaTemperatureInterval"></param>
        public void Setup(List<WorkloadTemperaturePair> newCoordinates, double newDeltaTemperatureInterval = 3.0)
        {
            // Forwards with the minimum-duty restriction turned off and its floor at 0, so later
            // drags are not lifted.
            this.Setup(newCoordinates, newDeltaTemperatureInterval, false, 0.0);
        }

        /// <summary>
        /// Setup the does.
        /// </summary>
        /// <param name="newCoordinates"></param>
        /// <param name="newDeltaTemperatureInterval"></param>
        /// <param name="bRestrictAxisYMinimumValueFlag"></param>
        /// <param name="newRestrictAxisYMinimumValue"></param>
        public void Setup(List<WorkloadTemperaturePair> newCoordinates, double newDeltaTemperatureInterval, bool bRestrictAxisYMinimumValueFlag, double newRestrictAxisYMinimumValue)
        {
            LineSeries targetLineSeries = null;

            double dblAdjustedXValue = 0.0;

            // Null input, fewer than three pairs, or a missing edited series leaves the chart as
            // it was. Nothing is cleared in those cases, so the previous curve stays shown.
            if (newCoordinates == null)
            {
                return;
            }

            if (newCoordinates.Count < 3)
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

            if (this.IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (this.IndexOfFanControlLineSeries >= this.PlotModel.Series.Count)
            {
                return;
            }

            // The series is a StairStepSeries, which derives from LineSeries in OxyPlot, so this
            // cast succeeds for the series CreatePlotModel added.
            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // The old points are dropped and replaced wholesale, not merged with the new ones.
            if (targetLineSeries.Points.Count > 0)
            {
                targetLineSeries.Points.Clear();
            }

            // Sorts the caller's own list in place by ascending temperature, so the caller sees
            // the new order too. The drag rules address points by index and expect X to rise with
            // index.
            newCoordinates.Sort((s1, s2) => { return s1.Temperature.CompareTo(s2.Temperature); });

            foreach (WorkloadTemperaturePair item in newCoordinates)
            {
                // Input temperatures are Celsius. They are converted only for display when the
                // chart shows Fahrenheit, and Get converts them back, so stored values stay in
                // Celsius.
                if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    dblAdjustedXValue = TemperatureUnitConverter.CelsiusToFahrenheit(item.Temperature);
                }
                else
                {
                    dblAdjustedXValue = item.Temperature;
                }

                targetLineSeries.Points.Add(new DataPoint(dblAdjustedXValue, item.Workload));
            }

            // The original series is cleared and refilled from the same points. The loaded curve
            // therefore counts as committed, and CheckChanged4PlotModel reports no change until
            // the user drags.
            this.RefreshOriginalDataPoints(targetLineSeries.Points, true);
            // Range bands are rebuilt from the new X values. The original series is hidden because
            // it now matches the edited one.
            this.RefreshColor4RangeColorAxis(targetLineSeries.Points);
            this.ShowOriginalFanControlLineSeries(false);

            // Auto stop is read off the curve: it is on when point 1 sits right of the zero of the
            // scale. The original flag is set first and the live flag copies it, so the two start
            // equal. If the live flag changes to false, its callback may move points 0 and 1 back
            // to the zero of the scale.
            this.AutoFanStopOriginalStatus = this.CheckPoints4AutoFanStop(this.TemperatureUnit, targetLineSeries.Points);
            this.AutoFanStopStatus = this.AutoFanStopOriginalStatus;

            // Passing false redraws without reloading items sources. The points were written into
            // the series directly.
            this.oxyPlotView.InvalidatePlot(false);

            // Both the live and the committed interval take the new value, so
            // CheckChanged4DeltaTemperatureInterval starts false. The slider is bound two-way to
            // DeltaTemperatureInterval, so a value that differs from the slider's moves it, and
            // its ValueChanged handler raises Changed.
            this.DeltaTemperatureInterval = newDeltaTemperatureInterval;
            this.OriginalDeltaTemperatureInterval = newDeltaTemperatureInterval;

            // These only affect later drags. Points already loaded are not lifted to the new
            // floor.
            this.RestrictAxisYMinimumValueFlag = bRestrictAxisYMinimumValueFlag;
            this.RestrictAxisYMinimumValue = newRestrictAxisYMinimumValue;
        }

        /// <summary>
        /// Setup the model.
        /// </summary>
        /// <param name="bSynchronizeWithOriginalDataPoints"> The flag for synchronize with the original data points. </param>
        public void Setup(bool bSynchronizeWithOriginalDataPoints)
        {
            LineSeries targetLineSeries = null;
            LineSeries originalLineSeries = null;

            int intAmountOfModelSeries = 0;

            // Both the edited and the original series must be found by index, or nothing changes.
            if (this.PlotModel.Series.Count == 0)
            {
                return;
            }

            intAmountOfModelSeries = this.PlotModel.Series.Count;

            if (this.IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (this.IndexOfFanControlLineSeries >= intAmountOfModelSeries)
            {
                return;
            }

            if (this.IndexOfOriginalFanControlLineSeries < 0)
            {
                return;
            }

            if (this.IndexOfOriginalFanControlLineSeries >= intAmountOfModelSeries)
            {
                return;
            }

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            originalLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

            if (originalLineSeries == null)
            {
                return;
            }

            // True reverts: the original curve, auto-stop flag and interval overwrite the live
            // ones. False commits: the live state becomes the new original, so IsChanged then
            // returns false. In a revert, the flag is written after the points are copied, so if
            // it flips to false its callback works on the restored curve.
            if (bSynchronizeWithOriginalDataPoints)
            {
                CoordinateGeometry.Copy(originalLineSeries.Points, ref targetLineSeries);

                this.AutoFanStopStatus = this.AutoFanStopOriginalStatus;
                this.DeltaTemperatureInterval = this.OriginalDeltaTemperatureInterval;
            }
            else
            {
                CoordinateGeometry.Copy(targetLineSeries.Points, ref originalLineSeries);

                this.AutoFanStopOriginalStatus = this.AutoFanStopStatus;
                this.OriginalDeltaTemperatureInterval = this.DeltaTemperatureInterval;
            }

            // In both branches the edited and original points are now equal. So the bands are
            // rebuilt from the edited points and the grey reference is hidden.
            this.RefreshColor4RangeColorAxis(targetLineSeries.Points);
            this.ShowOriginalFanControlLineSeries(false);

            this.oxyPlotView.InvalidatePlot(false);

            // Recomputes the temperature marker against the original series, whose points may have
            // just changed in a commit.
            this.InvalidateTemperatureProperty(true);
        }

        /// <summary>
        /// Get the specified origin coordinates.
        /// </summary>
        /// <param name="pCurrentCoordinates"> The original coordinates. </param>
        public void Get(ref List<WorkloadTemperaturePair> pCurrentCoordinates)
        {
            LineSeries targetLineSeries = null;

            double dblAdjustedXValue = 0.0;

            // A null list is ignored. Otherwise the list is cleared before any other check, so a
            // missing series leaves the caller with an empty list rather than stale pairs.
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

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            if (targetLineSeries.Points.Count == 0)
            {
                return;
            }

            // Reads the edited series, not the committed one. X is converted back to Celsius when
            // the chart shows Fahrenheit, and Y, the duty, passes through unchanged. Pairs keep
            // the series order.
            foreach (DataPoint item in targetLineSeries.Points)
            {
                if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    dblAdjustedXValue = TemperatureUnitConverter.FahrenheitToCelsius(item.X);
                }
                else
                {
                    dblAdjustedXValue = item.X;
                }

                pCurrentCoordinates.Add(new WorkloadTemperaturePair(dblAdjustedXValue, item.Y));
            }
        }

        /// <summary>
        /// Invalidate the temperature value.
        /// </summary>
        /// <param name="updateData"> The flag for updating data. </param>
        public void InvalidateTemperatureProperty(bool updateData = true)
        {
            // With updateData false nothing happens. Otherwise the marker is recomputed from the
            // current TemperatureValue, the same work its change callback does.
            if (updateData)
            {
                this.HandleTemperatureValue(this.TemperatureValue);
            }
        }

        /// <summary>
        /// Checks the data changed.
        /// </summary>
        /// <returns></returns>
        public bool IsChanged()
        {
            bool bRet = false;

            // The curve is checked first and a difference returns at once. The interval is
            // compared only when the points match. The auto-stop flag is not compared by itself;
            // it counts only through the X of points 0 and 1.
            bRet = this.CheckChanged4PlotModel();

            if (bRet)
            {
                return bRet;
            }

            bRet = this.CheckChanged4DeltaTemperatureInterval();

            return bRet;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises Changed with empty arguments and does nothing without subscribers. It is called
        /// on mouse-up, on slider changes, and from the queued action after auto stop is turned
        /// off.
        /// </summary>
        protected void OnChanged()
        {
            if (this.Changed == null)
            {
                return;
            }

            this.Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Checks the changed for the plot model.
        /// </summary>
        /// <returns></returns>
        protected bool CheckChanged4PlotModel()
        {
            bool bRet = false;

            LineSeries modifiedLineSeries = null;
            LineSeries originalLineSeries = null;

            int intAmountOfLineSeries = 0;

            // Any missing series or bad index counts as unchanged, so the method returns false.
            if (this.PlotModel.Series.Count == 0)
            {
                return bRet;
            }

            if (this.IndexOfFanControlLineSeries < 0)
            {
                return bRet;
            }

            if (this.IndexOfFanControlLineSeries >= this.PlotModel.Series.Count)
            {
                return bRet;
            }

            if (this.IndexOfOriginalFanControlLineSeries < 0)
            {
                return bRet;
            }

            if (this.IndexOfOriginalFanControlLineSeries >= this.PlotModel.Series.Count)
            {
                return bRet;
            }

            modifiedLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (modifiedLineSeries == null)
            {
                return bRet;
            }

            originalLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

            if (originalLineSeries == null)
            {
                return bRet;
            }

            // A different point count is a change. Otherwise points are compared pairwise by exact
            // X and Y, so a drag that puts a point back on its starting coordinates counts as no
            // change.
            if (modifiedLineSeries.Points.Count != originalLineSeries.Points.Count)
            {
                bRet = true;
                return bRet;
            }

            intAmountOfLineSeries = modifiedLineSeries.Points.Count;

            for (int iCounter = 0; iCounter < intAmountOfLineSeries; iCounter++)
            {
                if (!modifiedLineSeries.Points[iCounter].Equals(originalLineSeries.Points[iCounter]))
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Checks the changed for the delta temperature interval.
        /// </summary>
        /// <returns></returns>
        protected bool CheckChanged4DeltaTemperatureInterval()
        {
            // Exact double comparison. The slider snaps to whole ticks, so dragging it back to its
            // start compares equal again.
            return this.DeltaTemperatureInterval != this.OriginalDeltaTemperatureInterval;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the model.
        /// </summary>
        /// <param name="plotModelTitle"></param>
        /// <param name="plotModelSubtitle"></param>
        /// <param name="plotModelLegendSymbolLength"></param>
        /// <param name="bAddTemperatureLinearAxis"></param>
        /// <returns></returns>
        private PlotModel CreatePlotModel(string plotModelTitle, string plotModelSubtitle, double plotModelLegendSymbolLength = 40.0, bool bAddTemperatureLinearAxis = true, bool bAddRangeColorAxis = true)
        {
            PlotModel plotModelData = null;
            LinearAxis temperaturePlotAxisData = null;
            LinearAxis workloadPlotAxisData = null;
            RangeColorAxis rangeColorAxisData = null;
            StairStepSeries linearLineSeriesData = null;
            StairStepSeries linearLineSeriesData2 = null;
            LineAnnotation lineAnnotationData = null;
            LineAnnotation lineAnnotationData2 = null;
            PointAnnotation pointAnnotationData = null;
            
            plotModelData = new PlotModel();

            // Title and subtitle are set only when they contain non-space text. The constructor
            // passes empty strings, so neither is set.
            if (!string.IsNullOrEmpty(plotModelTitle) && !string.IsNullOrWhiteSpace(plotModelTitle))
            {
                plotModelData.Title = plotModelTitle;
            }

            if (!string.IsNullOrEmpty(plotModelSubtitle) && !string.IsNullOrWhiteSpace(plotModelSubtitle))
            {
                plotModelData.Subtitle = plotModelSubtitle;
            }

            // Written only when it differs from the model's current value. The legend is turned
            // off further down.
            if (plotModelData.LegendSymbolLength != plotModelLegendSymbolLength)
            {
                plotModelData.LegendSymbolLength = plotModelLegendSymbolLength;
            }

            // No plot-area border is drawn. The color only shows if the thickness is later raised.
            plotModelData.PlotAreaBorderThickness = new OxyThickness(0);
            plotModelData.PlotAreaBorderColor = OxyColor.FromArgb(255, 125, 125, 125);

            #region Setup Plot Axis
            // The temperature axis is added first and the duty axis second, so on a fresh model
            // they sit at indices 0 and 1. The range color axis is appended last, at index 2.
            temperaturePlotAxisData = new LinearAxis();
            this.SetupLinearAxisX(this.TemperatureUnit, ref temperaturePlotAxisData);
            plotModelData.Axes.Add(temperaturePlotAxisData);
            this.IndexOfLinearAxisX = plotModelData.Axes.IndexOf(temperaturePlotAxisData);

            workloadPlotAxisData = new LinearAxis();
            this.SetupLinearAxisY(ref workloadPlotAxisData);
            plotModelData.Axes.Add(workloadPlotAxisData);
            this.IndexOfLinearAxisY = plotModelData.Axes.IndexOf(workloadPlotAxisData);
            #endregion

            #region Setup Plot Series

            #region Setup Linear Line Series Fan Control
            // Seeds a default curve of twelve points. (0,0) and (0,10) share X, so the steps begin
            // with a vertical rise. Duty then climbs by 10 every 10 degrees up to (90,100), and
            // (100,100) closes the curve at the top limit. Setup replaces these points.
            linearLineSeriesData = new StairStepSeries();
            this.SetupFanControl4StairStepSeries(this.TemperatureUnit, ref linearLineSeriesData);
            linearLineSeriesData.Points.Add(new DataPoint(0.0, 0.0));
            linearLineSeriesData.Points.Add(new DataPoint(0.0, 10.0));
            linearLineSeriesData.Points.Add(new DataPoint(10.0, 20.0));
            linearLineSeriesData.Points.Add(new DataPoint(20.0, 30.0));
            linearLineSeriesData.Points.Add(new DataPoint(30.0, 40.0));
            linearLineSeriesData.Points.Add(new DataPoint(40.0, 50.0));
            linearLineSeriesData.Points.Add(new DataPoint(50.0, 60.0));
            linearLineSeriesData.Points.Add(new DataPoint(60.0, 70.0));
            linearLineSeriesData.Points.Add(new DataPoint(70.0, 80.0));
            linearLineSeriesData.Points.Add(new DataPoint(80.0, 90.0));
            linearLineSeriesData.Points.Add(new DataPoint(90.0, 100.0));
            linearLineSeriesData.Points.Add(new DataPoint(100.0, 100.0));

            // Only the edited series gets mouse handlers, so the original series can never be
            // dragged.
            linearLineSeriesData.MouseDown += this.LineSeries_MouseDown;
            linearLineSeriesData.MouseMove += this.LineSeries_MouseMove;
            linearLineSeriesData.MouseUp += this.LineSeries_MouseUp;
            #endregion

            #region Setup Line Series for Original Fan Control
            // The original series is styled grey, solid and hidden. It starts as a copy of the
            // seed points, so the chart begins with no change.
            linearLineSeriesData2 = new StairStepSeries();
            this.SetupFanControl4StairStepSeries(this.TemperatureUnit, ref linearLineSeriesData2, true);

            CoordinateGeometry.Copy(linearLineSeriesData.Points, ref linearLineSeriesData2);
            #endregion

            // The edited series is added before the original, so on a fresh model
            // IndexOfFanControlLineSeries is 0 and IndexOfOriginalFanControlLineSeries is 1.
            if (linearLineSeriesData != null)
            {
                plotModelData.Series.Add(linearLineSeriesData);
                this.IndexOfFanControlLineSeries = plotModelData.Series.IndexOf(linearLineSeriesData);
            }

            if (linearLineSeriesData2 != null)
            {
                plotModelData.Series.Add(linearLineSeriesData2);
                this.IndexOfOriginalFanControlLineSeries = plotModelData.Series.IndexOf(linearLineSeriesData2);
            }

            plotModelData.IsLegendVisible = false;
            #endregion

            #region Setup Annotation

            #region Setup LineAnnotation
            // Two guide lines, one vertical and one horizontal, start with zero stroke thickness
            // and are therefore invisible. During a drag, ShowLineAnnotation moves them onto the
            // held point and draws them 2 thick.
            lineAnnotationData = new LineAnnotation();

            ((LineAnnotation)lineAnnotationData).Unselect();
            lineAnnotationData.Type = LineAnnotationType.Vertical;
            lineAnnotationData.X = 20.0;
            lineAnnotationData.Y = 40.0;
            lineAnnotationData.Color = OxyColors.SkyBlue;
            lineAnnotationData.StrokeThickness = 0.0;

            plotModelData.Annotations.Add(lineAnnotationData);

            lineAnnotationData2 = new LineAnnotation();

            lineAnnotationData2.Type = LineAnnotationType.Horizontal;
            lineAnnotationData2.X = 20.0;
            lineAnnotationData2.Y = 40.0;
            lineAnnotationData2.Color = OxyColors.SkyBlue;
            lineAnnotationData2.StrokeThickness = 0.0;

            plotModelData.Annotations.Add(lineAnnotationData2);

            // The indices are read after both lines are added: 0 for the vertical line and 1 for
            // the horizontal one.
            this.IndexOfLineAnnotationX = plotModelData.Annotations.IndexOf(lineAnnotationData);
            this.IndexOfLineAnnotationY = plotModelData.Annotations.IndexOf(lineAnnotationData2);
            #endregion

            #region Setup PointAnnotation for Temperature
            // The temperature marker is added third, at annotation index 2, filled with the
            // current line color.
            pointAnnotationData = new PointAnnotation();
            this.SetupTemperature4PointAnnotation(this.TemperatureUnit, false, ref pointAnnotationData);
            plotModelData.Annotations.Add(pointAnnotationData);
            this.IndexOfTemperaturePointAnnotation = plotModelData.Annotations.IndexOf(pointAnnotationData);
            #endregion
            #endregion

            // The range color axis paints one temperature band per curve step. It is built from
            // the seed points, so the chart has bands before Setup runs.
            if (bAddRangeColorAxis)
            {
                rangeColorAxisData = new RangeColorAxis();
                this.SetupRangeColorAxis(this.TemperatureUnit, ref rangeColorAxisData);

                #region Put data into RangeColorAxis
                this.RefreshColor4RangeColorAxis(linearLineSeriesData.Points, ref rangeColorAxisData);
                #endregion

                plotModelData.Axes.Add(rangeColorAxisData);
                this.IndexOfRangeColorAxis = plotModelData.Axes.IndexOf(rangeColorAxisData);
            }

            return plotModelData;
        }

        /// <summary>
        /// Adjusts the data point.
        /// </summary>
        /// <param name="sourceDataPoint"></param>
        /// <param name="sourceCoordinateNumberRule"></param>
        /// <returns></returns>
        private DataPoint AdjustDataPoint(DataPoint sourceDataPoint, CoordinateNumberRules sourceCoordinateNumberRule)
        {
            double dblAdjustedXValue = 0.0;
            double dblAdjustedYValue = 0.0;
            double dblRemainder = 0.0;

            // The origin is returned unchanged and is never snapped.
            if (sourceDataPoint.X == 0 && sourceDataPoint.Y == 0)
            {
                return new DataPoint(0, 0);
            }

            // Both coordinates are rounded with Math.Round's default rule, which sends midpoints
            // to the even neighbour: 12.5 becomes 12 and 13.5 becomes 14.
            dblAdjustedYValue = Math.Round(sourceDataPoint.Y);
            dblAdjustedXValue = Math.Round(sourceDataPoint.X);

            // With XAxisEvent set, an odd value is bumped up by one. Example: a drag to (13.4,
            // 47.6) rounds to (13, 48); Y is even and stays 48, X has remainder 1 and becomes 14,
            // giving (14, 48). A negative odd value has remainder -1, which is not above 0, so it
            // stays odd. Without the flag the remainder stays 0 and nothing is bumped.
            if (sourceCoordinateNumberRule.HasFlag(CoordinateNumberRules.XAxisEvent))
            {
                dblRemainder = dblAdjustedYValue % 2;
            }

            if (dblRemainder > 0)
            {
                dblAdjustedYValue++;
            }

            if (sourceCoordinateNumberRule.HasFlag(CoordinateNumberRules.XAxisEvent))
            {
                dblRemainder = dblAdjustedXValue % 2;
            }

            if (dblRemainder > 0)
            {
                dblAdjustedXValue++;
            }

            return new DataPoint(dblAdjustedXValue, dblAdjustedYValue);
        }

        /// <summary>
        /// Shows the linear annotation which is a reference line at dataPoint.
        /// </summary>
        /// <param name="bShowLineAnnotation"></param>
        /// <param name="targetDataPoint"></param>
        private void ShowLineAnnotation(bool bShowLineAnnotation, DataPoint targetDataPoint)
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

            // Showing needs a defined point. Hiding ignores the point, which is why mouse-up can
            // pass DataPoint.Undefined.
            if (bShowLineAnnotation && targetDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            // The vertical and the horizontal guide go through the same routine, so both cross at
            // the held point.
            ShowLineAnnotation(bShowLineAnnotation, targetDataPoint, this.IndexOfLineAnnotationX);
            ShowLineAnnotation(bShowLineAnnotation, targetDataPoint, this.IndexOfLineAnnotationY);
        }

        /// <summary>
        /// Shows the linear annotation which is a reference line at dataPoint.
        /// </summary>
        /// <param name="bShowLineAnnotation"></param>
        /// <param name="targetDataPoint"></param>
        /// <param name="indexOfLineAnnotation"></param>
        private void ShowLineAnnotation(bool bShowLineAnnotation, DataPoint targetDataPoint, int indexOfLineAnnotation)
        {
            LineAnnotation originalLineAnnotation;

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

            if (bShowLineAnnotation && targetDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            // An out-of-range index or an annotation of another type is skipped silently. Showing
            // moves the line onto the point and draws it 2 thick. Hiding only sets the thickness
            // to 0, leaving the line where the last drag put it.
            if (indexOfLineAnnotation >= 0 && indexOfLineAnnotation < this.PlotModel.Annotations.Count)
            {
                originalLineAnnotation = this.PlotModel.Annotations[indexOfLineAnnotation] as LineAnnotation;

                if (originalLineAnnotation != null)
                {
                    if (bShowLineAnnotation)
                    {
                        originalLineAnnotation.X = targetDataPoint.X;
                        originalLineAnnotation.Y = targetDataPoint.Y;
                        originalLineAnnotation.StrokeThickness = 2.0;
                    }
                    else
                    {
                        originalLineAnnotation.StrokeThickness = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Setup the FanControl4 LineSeries.
        /// </summary>
        /// <param name="targetTemperatureUnit"> The temperature unit. </param>
        /// <param name="pTargetLineSeries"> The reference of LineSeries. </param>
        /// <param name="bOriginalLineSeries"> The flag for the original LineSeries. </param>
        private void SetupFanControl4LineSeries(TemperatureUnits targetTemperatureUnit, ref LineSeries pTargetLineSeries, bool bOriginalLineSeries = false)
        {
            // Styles a plain LineSeries the same way as SetupFanControl4StairStepSeries does a
            // stair-step series. The edited curve gets round markers and automatic line style; the
            // original gets a half-transparent grey dashed line with no markers and starts hidden.
            if (pTargetLineSeries == null)
            {
                return;
            }

            // The tracker text follows the unit passed in, not the TemperatureUnit property.
            pTargetLineSeries.TrackerFormatString = SmartFanPlotModelText.ToTrackerFormatString(targetTemperatureUnit);

            pTargetLineSeries.Title = SmartFanPlotModelText.STR_TITLE_FAN_CONTROL;
            pTargetLineSeries.MarkerSize = this.LineSeriesMarkerSize;
            pTargetLineSeries.MarkerStrokeThickness = 4.0;
            // WPF color channels are copied one for one into an OxyColor. The same conversion is
            // used wherever a dependency-property color reaches the plot.
            pTargetLineSeries.MarkerFill = OxyColor.FromArgb(this.LineSeriesMarkerFill.A, this.LineSeriesMarkerFill.R, this.LineSeriesMarkerFill.G, this.LineSeriesMarkerFill.B);
            pTargetLineSeries.CanTrackerInterpolatePoints = false;

            if (!bOriginalLineSeries)
            {
                pTargetLineSeries.Color = OxyColor.FromArgb(this.LineSeriesColor.A, this.LineSeriesColor.R, this.LineSeriesColor.G, this.LineSeriesColor.B);
                pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(this.LineSeriesMarkerStroke.A, this.LineSeriesMarkerStroke.R, this.LineSeriesMarkerStroke.G, this.LineSeriesMarkerStroke.B);
                
                // 標記點由圓形表示。
                pTargetLineSeries.MarkerType = MarkerType.Circle;
                
                // 自動線條樣式。
                pTargetLineSeries.LineStyle = LineStyle.Automatic;
            }
            else
            {
                pTargetLineSeries.Color = OxyColor.FromArgb(127, 125, 125, 125);
                pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(127, 125, 125, 125);

                // 標記點不會使用。
                pTargetLineSeries.MarkerType = MarkerType.None;
                
                // 虛線。
                pTargetLineSeries.LineStyle = LineStyle.Dash;
                pTargetLineSeries.IsVisible = false;
            }

            pTargetLineSeries.DataFieldX = SmartFanPlotModelText.STR_TITLE_TEMPERATURE;
            pTargetLineSeries.DataFieldY = SmartFanPlotModelText.STR_TITLE_WORKLOAD;
        }

        /// <summary>
        /// Setup the FanControl4 StairStepSeries.
        /// </summary>
        /// <param name="targetTemperatureUnit"> The temperature unit. </param>
        /// <param name="pTargetLineSeries"> The reference of LineSeries. </param>
        /// <param name="bOriginalLineSeries"> The flag for the original LineSeries. </param>
        private void SetupFanControl4StairStepSeries(TemperatureUnits targetTemperatureUnit, ref StairStepSeries pTargetLineSeries, bool bOriginalLineSeries = false)
        {
            if (pTargetLineSeries == null)
            {
                return;
            }

            // The tracker format depends on the unit passed in. RefreshDataPoints4LineSeries
            // rewrites it when the unit changes.
            pTargetLineSeries.TrackerFormatString = SmartFanPlotModelText.ToTrackerFormatString(targetTemperatureUnit);

            pTargetLineSeries.Title = SmartFanPlotModelText.STR_TITLE_FAN_CONTROL;
            pTargetLineSeries.MarkerSize = this.LineSeriesMarkerSize;
            pTargetLineSeries.MarkerStrokeThickness = 4.0;
            pTargetLineSeries.MarkerFill = OxyColor.FromArgb(this.LineSeriesMarkerFill.A, this.LineSeriesMarkerFill.R, this.LineSeriesMarkerFill.G, this.LineSeriesMarkerFill.B);
            // With interpolation off, the hover tracker snaps to actual points, which are the ones
            // a user can drag.
            pTargetLineSeries.CanTrackerInterpolatePoints = false;

            // The edited curve takes the color properties, with square markers and a dashed line.
            // LineSeries_MouseDown switches it to solid when a point is pressed.
            if (!bOriginalLineSeries)
            {
                pTargetLineSeries.Color = OxyColor.FromArgb(this.LineSeriesColor.A, this.LineSeriesColor.R, this.LineSeriesColor.G, this.LineSeriesColor.B);
                pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(this.LineSeriesMarkerStroke.A, this.LineSeriesMarkerStroke.R, this.LineSeriesMarkerStroke.G, this.LineSeriesMarkerStroke.B);
                
                // 標記點由正方形表示。
                pTargetLineSeries.MarkerType = MarkerType.Square;
                
                // 虛線
                pTargetLineSeries.LineStyle = LineStyle.Dash;
            }
            else
            {
                // The original curve is a fixed half-transparent grey, without markers, and starts
                // hidden. ShowOriginalFanControlLineSeries reveals it only after mouse-up finds
                // that the edit differs.
                pTargetLineSeries.Color = OxyColor.FromArgb(127, 125, 125, 125);
                pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(127, 125, 125, 125);

                // 標記點不會使用。
                pTargetLineSeries.MarkerType = MarkerType.None;
                
                // 實線。
                pTargetLineSeries.LineStyle = LineStyle.Solid;
                pTargetLineSeries.IsVisible = false;
            }

            pTargetLineSeries.DataFieldX = SmartFanPlotModelText.STR_TITLE_TEMPERATURE;
            pTargetLineSeries.DataFieldY = SmartFanPlotModelText.STR_TITLE_WORKLOAD;
        }

        /// <summary>
        /// Retrieves the amount of data point for LineSeries.
        /// </summary>
        /// <param name="pCurrentAmount"></param>
        private void RetrieveAmountOfDataPoint4LineSeries(out int pCurrentAmount)
        {
            // Returns the edited series' point count through the out parameter. It is 0 whenever
            // the model, the series list or the index is missing.
            LineSeries targetLineSeries = null;

            pCurrentAmount = 0;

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

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            pCurrentAmount = targetLineSeries.Points.Count;
        }

        /// <summary>
        /// Refreshes the data points for LineSeries.
        /// </summary>
        /// <param name="indexOfLinearAxis"></param>
        /// <param name="targetTemperatureUnit"></param>
        private void RefreshDataPoints4LineSeries(int indexOfLinearAxis, TemperatureUnits targetTemperatureUnit)
        {
            LineSeries targetLineSeries = null;

            double dblX = 0.0;
            double dblY = 0.0;

            // NotApplicable leaves both the points and the tracker text untouched.
            if (targetTemperatureUnit == TemperatureUnits.NotApplicable)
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

            // The index parameter selects a series in PlotModel.Series. HandleTemperatureUnit
            // passes the edited and then the original series index.
            targetLineSeries = this.PlotModel.Series[indexOfLinearAxis] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            targetLineSeries.TrackerFormatString = SmartFanPlotModelText.ToTrackerFormatString(targetTemperatureUnit);

            // Every X is converted toward the target unit on the assumption that the points are in
            // the other unit: a Fahrenheit target converts from Celsius, any other unit converts
            // from Fahrenheit. Y is kept. DataPoint is immutable, so each point is replaced by
            // index.
            for (int iCounter = 0; iCounter < targetLineSeries.Points.Count; iCounter++)
            {
                if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    dblX = TemperatureUnitConverter.CelsiusToFahrenheit(targetLineSeries.Points[iCounter].X);
                }
                else
                {
                    dblX = TemperatureUnitConverter.FahrenheitToCelsius(targetLineSeries.Points[iCounter].X);
                }

                dblY = targetLineSeries.Points[iCounter].Y;

                targetLineSeries.Points[iCounter] = new DataPoint(dblX, dblY);
            }
        }

        /// <summary>
        /// Shows the linear series of original fan control.
        /// </summary>
        /// <param name="bShowLineSeries"></param>
        private void ShowOriginalFanControlLineSeries(bool bShowLineSeries)
        {
            LineSeries originalLineSeries = null;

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

            originalLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

            if (originalLineSeries == null)
            {
                return;
            }

            // Only toggles visibility; the points are left as they are. Callers redraw afterwards.
            originalLineSeries.IsVisible = bShowLineSeries;
        }

        /// <summary>
        /// Handles Fan Control for LineSeries color.
        /// </summary>
        /// <param name="newColor"></param>
        private void HandleLineSeriesColor(Color newColor)
        {
            // Only the edited series takes the new color. The original keeps its fixed grey.
            this.HandleLineSeriesColor(this.IndexOfFanControlLineSeries, newColor);
        }

        /// <summary>
        /// Handles the color for the designated LineSeries.
        /// </summary>
        /// <param name="indexOfLinearAxis"></param>
        /// <param name="newColor"></param>
        private void HandleLineSeriesColor(int indexOfLinearAxis, Color newColor)
        {
            LineSeries targetLineSeries = null;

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

            targetLineSeries = this.PlotModel.Series[indexOfLinearAxis] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // Converts the WPF color and redraws immediately.
            targetLineSeries.Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            this.oxyPlotView.InvalidatePlot(false);
        }

        /// <summary>
        /// Handles the color for LineAnnotation.
        /// </summary>
        /// <param name="newColor"></param>
        private void HandleLineAnnotationColor(Color newColor)
        {
            if (this.PlotModel == null)
            {
                return;
            }

            if (this.PlotModel.Annotations.Count == 0)
            {
                return;
            }

            // Both guide lines share the curve color. The direct casts throw if anything other
            // than a LineAnnotation sits at these indices; OnLineSeriesColorChanged catches that
            // and writes it to the console.
            if (this.IndexOfLineAnnotationX >= 0 && this.IndexOfLineAnnotationX < this.PlotModel.Annotations.Count)
            {
                ((LineAnnotation)this.PlotModel.Annotations[this.IndexOfLineAnnotationX]).Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }

            if (this.IndexOfLineAnnotationY >= 0 && this.IndexOfLineAnnotationY < this.PlotModel.Annotations.Count)
            {
                ((LineAnnotation)this.PlotModel.Annotations[this.IndexOfLineAnnotationY]).Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }

            this.oxyPlotView.InvalidatePlot(false);
        }

        private void HandleOnLineSeriesMarkerStroke(Color newColor)
        {
            LineSeries targetLineSeries = null;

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

            // The catch rethrows unchanged. The finally block redraws the plot whether the stroke
            // was applied, skipped for a series of another type, or failed.
            try
            {
                targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

                if (targetLineSeries == null)
                {
                    return;
                }

                targetLineSeries.MarkerStroke = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }
            catch
            {
                throw;
            }
            finally
            {
                this.oxyPlotView.InvalidatePlot(false);
            }
        }

        private void HandleLineSeriesMarkerFill(Color newColor)
        {
            LineSeries targetLineSeries = null;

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

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // Only the edited series' marker fill changes.
            targetLineSeries.MarkerFill = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            this.oxyPlotView.InvalidatePlot(false);
        }

        private void HandleOnLineSeriesMarkerSize(double newValue)
        {
            LineSeries targetLineSeries = null;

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

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // Only the edited series' markers resize. The temperature marker keeps the size it got
            // at creation.
            targetLineSeries.MarkerSize = newValue;
            this.oxyPlotView.InvalidatePlot(false);
        }

        private void HandleOnAutoFanStopStatus(bool bAutoFanStop)
        {
            LineSeries targetLineSeries = null;

            bool bIsPointsModified = false;
            double dblOldX = 0.0;

            // Only turning auto stop off does anything. Turning it on leaves the points, and point
            // 0 or 1 can then be dragged away from the zero of the scale.
            if (bAutoFanStop)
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

            if (this.IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
            {
                return;
            }

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // At least three points are needed, so that points 0 and 1 and a following step exist.
            if (targetLineSeries.Points.Count <= 2)
            {
                return;
            }

            // The zero of the scale is 32 in Fahrenheit and 0 for every other unit.
            switch (this.TemperatureUnit)
            {
                case TemperatureUnits.FahrenheitUnit:

                    dblOldX = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;

                    break;

                default:

                    dblOldX = VAL_XAXIS_ZERO_CELSIUS_UNIT;

                    break;
            }

            // If point 0 is off zero, points 0 and 1 are both moved back onto it with their Y
            // kept, so the curve again starts with a vertical rise at the zero of the scale.
            // Example in Celsius: (20,0) and (20,30) become (0,0) and (0,30). Only point 0's X is
            // tested.
            if (targetLineSeries.Points[0].X != dblOldX)
            {
                targetLineSeries.Points[0] = new DataPoint(dblOldX, targetLineSeries.Points[0].Y);
                targetLineSeries.Points[1] = new DataPoint(dblOldX, targetLineSeries.Points[1].Y);
                
                bIsPointsModified = true;
            }

            // The redraw and Changed are queued on the dispatcher at Normal priority instead of
            // running inside the property callback. They therefore run after the current change
            // completes, in the order queued.
            if (bIsPointsModified)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new Action(
                        () =>
                        {
                            this.oxyPlotView.InvalidatePlot(false);
                        }
                    )
                );

                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new Action(
                        () =>
                        {
                            this.OnChanged();
                        }
                    )
                );
            }
        }

        private void HandleTemperatureUnit(TemperatureUnits newValue)
        {
            // Runs the per-series work for the edited and then the original series. The axis,
            // limits, gap and range colors are re-applied in each call, so the second call adds
            // only the conversion of the original points.
            this.HandleTemperatureUnit(this.IndexOfFanControlLineSeries, newValue);
            this.HandleTemperatureUnit(this.IndexOfOriginalFanControlLineSeries, newValue);
        }

        private void HandleTemperatureUnit(int indexOfLinearAxis, TemperatureUnits newValue)
        {
            LinearAxis targetLinearAxis = null;

            // These checks concern the temperature axis index, whichever series index is passed.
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

            // Fahrenheit limits are 32 to 212 with a gap of 12; every other unit gets 0 to 100
            // with a gap of 4. The limits and the gap drive the clamps in the rule tables, such as
            // the distance kept between neighbouring points.
            if (newValue == TemperatureUnits.FahrenheitUnit)
            {
                this.TemperatureValue4LowerLimit = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
                this.TemperatureValue4UpperLimit = VAL_XAXIS_UPPER_LIMIT_FAHRENHEIT_UNIT;
                this.TemperatureGapValue = 12.0;
            }
            else
            {
                this.TemperatureValue4LowerLimit = VAL_XAXIS_ZERO_CELSIUS_UNIT;
                this.TemperatureValue4UpperLimit = VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT;
                this.TemperatureGapValue = 4.0;
            }

            targetLinearAxis = this.PlotModel.Axes[this.IndexOfLinearAxisX] as LinearAxis;

            if (targetLinearAxis == null)
            {
                return;
            }

            // The axis is reset for the new unit before the points move. The range colors are then
            // rebuilt from the edited series after this call converts its points.
            this.SetupLinearAxisX(newValue, ref targetLinearAxis);

            this.RefreshDataPoints4LineSeries(indexOfLinearAxis, newValue);
            this.RefreshColor4RangeColorAxis(newValue);
            this.oxyPlotView.InvalidatePlot(false);
        }

        private void SetupTemperature4PointAnnotation(TemperatureUnits targetTemperatureUnit, bool bFillTransparentColor, ref PointAnnotation pTargetPointAnnotation)
        {
            double dblMakerSize = 0.0;

            if (pTargetPointAnnotation == null)
            {
                return;
            }

            // The marker is at least 4 in size; a larger LineSeriesMarkerSize is used as is.
            // Example: a size of 6 gives 6, a size of 3 gives 4.
            if (this.LineSeriesMarkerSize > 4.0)
            {
                dblMakerSize = this.LineSeriesMarkerSize;
            }
            else
            {
                dblMakerSize = 4.0;
            }

            pTargetPointAnnotation.X = 0.0;
            pTargetPointAnnotation.Y = 0.0;
            pTargetPointAnnotation.Shape = MarkerType.Circle;
            pTargetPointAnnotation.Size = dblMakerSize;

            // The fill comes from PointAnnotationColorConverter unless transparency is requested.
            // The stroke copies the fill, so the circle shows as one color.
            if (bFillTransparentColor)
            {
                pTargetPointAnnotation.Fill = OxyColors.Transparent;
            } 
            else
            {
                pTargetPointAnnotation.Fill = PointAnnotationColorConverter.To(this.LineSeriesColor);
            }

            pTargetPointAnnotation.StrokeThickness = 4.0;
            pTargetPointAnnotation.Stroke = pTargetPointAnnotation.Fill;
            // The origin position and placeholder text hold until
            // SetupTemperatureCoordinates4PointAnnotation first places the marker.
            pTargetPointAnnotation.Text = "0℃, 0%";
            pTargetPointAnnotation.TextColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
            pTargetPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Top;
        }

        private void SetupTemperatureCoordinates4PointAnnotation(List<DataPoint> sourceDataPoints, double currentTemperature)
        {
            double dblCurrentPowerDuty = 0.0;

            PointAnnotation targetPointAnnotation = null;

            string strTemperatureUnit = string.Empty;

            // A missing marker index, model or series leaves the marker where it is.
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

            if (this.IndexOfTemperaturePointAnnotation > this.PlotModel.Annotations.Count)
            {
                return;
            }

            targetPointAnnotation = this.PlotModel.Annotations[this.IndexOfTemperaturePointAnnotation] as PointAnnotation;

            if (targetPointAnnotation == null)
            {
                return;
            }

            // The duty at the given temperature is read off the step curve by
            // CoordinateGeometry.CalcStairStepY1. HandleTemperatureValue passes the original
            // series, so the marker follows the committed curve, not an unsaved edit.
            dblCurrentPowerDuty = CoordinateGeometry.CalcStairStepY1(sourceDataPoints, currentTemperature);

            // The position is rounded to one decimal, while the label text uses its own format
            // below.
            targetPointAnnotation.X = Math.Round(currentTemperature, 1);
            targetPointAnnotation.Y = Math.Round(dblCurrentPowerDuty, 1);

            // Fahrenheit labels show the temperature with one decimal, other units with none, and
            // the duty always as a whole percent. Example in Celsius: 45.6 degrees at 52.4 duty
            // reads 46℃, 52%.
            switch (this.TemperatureUnit)
            {
                case TemperatureUnits.FahrenheitUnit:

                    strTemperatureUnit = "℉";
                    targetPointAnnotation.Text = string.Format("{0:0.0}{1}, {2:0}%", currentTemperature, strTemperatureUnit, dblCurrentPowerDuty);

                    break;

                default:

                    strTemperatureUnit = "℃";
                    targetPointAnnotation.Text = string.Format("{0:0}{1}, {2:0}%", currentTemperature, strTemperatureUnit, dblCurrentPowerDuty);

                    break;
            }

            // At a marker Y of 20 or more, the label uses Top vertical alignment; below 20 it
            // switches to Bottom. Horizontal alignment stays Left either way.
            if (targetPointAnnotation.Y >= 20.0)
            {
                targetPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
                targetPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Top;
            }
            else
            {
                targetPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
                targetPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Bottom;
            }

            this.oxyPlotView.InvalidatePlot(false);
        }

        private void HandleTemperatureValue(double newValue)
        {
            double dblAdjustedValue = 0.0;

            LineSeries targetLineSeries = null;

            // A missing original series, model or index leaves the marker untouched.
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

            // Uses the original series, so the marker reflects the committed curve.
            targetLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // TemperatureValue is read as Celsius and converted only when the chart shows
            // Fahrenheit, matching the unit of the series points.
            if (this.TemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                dblAdjustedValue = TemperatureUnitConverter.CelsiusToFahrenheit(newValue);
            }
            else
            {
                dblAdjustedValue = newValue;
            }

            this.SetupTemperatureCoordinates4PointAnnotation(targetLineSeries.Points, dblAdjustedValue);
        }

        private void HandleOnPointAnnotationStroke4Temperature(Color newColor, bool bFillTransparentColor)
        {
            PointAnnotation targetPointAnnotation = null;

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

            // The finally block redraws the plot even when no point annotation is found.
            try
            {
                targetPointAnnotation = this.PlotModel.Annotations[this.IndexOfTemperaturePointAnnotation] as PointAnnotation;

                if (targetPointAnnotation == null)
                {
                    return;
                }

                // The stroke takes the new color through the converter. The fill copies the stroke
                // unless a transparent fill is asked for; OnLineSeriesMarkerStrokeChanged asks for
                // a filled marker.
                targetPointAnnotation.Stroke = PointAnnotationColorConverter.To(newColor);

                if (bFillTransparentColor)
                {
                    targetPointAnnotation.Fill = OxyColors.Transparent;
                } 
                else
                {
                    targetPointAnnotation.Fill = targetPointAnnotation.Stroke;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                this.oxyPlotView.InvalidatePlot(false);
            }
        }

        private void SetupRangeColorAxis(TemperatureUnits targetTemperatureUnit, ref RangeColorAxis pTargetAxis)
        {
            double dblMinimum = 0.0;
            double dblMaximum = 0.0;

            string strTemperatureUnit = string.Empty;

            if (pTargetAxis == null)
            {
                return;
            }

            // Uses the same bounds as the temperature axis, 23 to 212 in Fahrenheit and -5 to 102
            // otherwise, so the color bands line up with the X ticks.
            if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                dblMinimum = 23.0;
                dblMaximum = 212.0;
            }
            else
            {
                dblMinimum = -5.0;
                dblMaximum = 102.0;
            }

            // Placed on top, so the colored strip sits above the plot while the temperature axis
            // stays at the bottom. The absolute limits equal the visible ones, so it cannot be
            // panned or zoomed past them.
            pTargetAxis.Position = AxisPosition.Top;

            pTargetAxis.Minimum = dblMinimum;
            pTargetAxis.Maximum = dblMaximum;
            pTargetAxis.AbsoluteMinimum = dblMinimum;
            pTargetAxis.AbsoluteMaximum = dblMaximum;

            pTargetAxis.TickStyle = TickStyle.Inside;
            pTargetAxis.TicklineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetAxis.TitleColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetAxis.TextColor = OxyColor.FromArgb(255, 125, 125, 125);
        }

        private void RefreshColor4RangeColorAxis(TemperatureUnits targetTemperatureUnit)
        {
            LineSeries targetLineSeries = null;
            RangeColorAxis rangeColorAxis = null;

            // NotApplicable, a missing edited series or a missing range axis leaves bounds and
            // bands as they are.
            if (targetTemperatureUnit == TemperatureUnits.NotApplicable)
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

            if (this.IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (this.IndexOfFanControlLineSeries > this.PlotModel.Series.Count)
            {
                return;
            }

            targetLineSeries = this.PlotModel.Series[this.IndexOfFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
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

            rangeColorAxis = this.PlotModel.Axes[this.IndexOfRangeColorAxis] as RangeColorAxis;

            if (rangeColorAxis == null)
            {
                return;
            }

            // The bounds are reset for the unit first, then the bands are rebuilt from the edited
            // series' current points.
            this.SetupRangeColorAxis(targetTemperatureUnit, ref rangeColorAxis);
            this.RefreshColor4RangeColorAxis(targetLineSeries.Points);
        }

        /// <summary>
        /// Refreshes the color for RangeColorAxis.
        /// </summary>
        /// <param name="sourceDataPoints"></param>
        private void RefreshColor4RangeColorAxis(List<DataPoint> sourceDataPoints)
        {
            // Looks up the range axis by index and hands off. Unlike the unit overload, it leaves
            // the bounds alone.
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

            RangeColorAxis rangeColorAxis = this.PlotModel.Axes[this.IndexOfRangeColorAxis] as RangeColorAxis;

            if (rangeColorAxis == null)
            {
                return;
            }

            this.RefreshColor4RangeColorAxis(sourceDataPoints, ref rangeColorAxis);
        }

        /// <summary>
        /// Refreshes the color for RangeColorAxis.
        /// </summary>
        /// <param name="sourceDataPoints"></param>
        /// <param name="targetAxis"></param>
        private void RefreshColor4RangeColorAxis(List<DataPoint> sourceDataPoints, ref RangeColorAxis targetAxis)
        {
            int intAmountOfDataPoints = 0;
            int intAmountOfRange = 0;
            int intRangeTo = 0;

            Color newColor = Colors.White;

            double dblTemperatureMinimum = 0.0;
            double dblTemperatureMaximum = 0.0;

            // An empty or missing point list leaves the existing bands in place. Otherwise all
            // bands are cleared and rebuilt.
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

            targetAxis.ClearRanges();
 
            // With N points, bands are made for iCounter 1 to N-2. The first runs from 0 to point
            // 2's X, and each later one from point i's X to point i+1's X. Colors come from
            // ColorGenerator, keyed by N and the band number. Example with the twelve seed points:
            // ten bands, [0,10], [10,20] and so on up to [90,100].
            intAmountOfDataPoints = sourceDataPoints.Count;
            intAmountOfRange = intAmountOfDataPoints - 1;

            for (int iCounter = 1; iCounter < intAmountOfRange; iCounter++)
            {
                newColor = ColorGenerator.Get(intAmountOfDataPoints, iCounter);
                intRangeTo = iCounter + 1;

                // The first band starts at 0, not at point 1's X, so it always reaches from 0 up
                // to point 2 in every unit.
                if (iCounter == 1)
                {
                    dblTemperatureMinimum = 0.0;
                    dblTemperatureMaximum = sourceDataPoints[intRangeTo].X;
                }
                else
                {
                    dblTemperatureMinimum = sourceDataPoints[iCounter].X;
                    dblTemperatureMaximum = sourceDataPoints[intRangeTo].X;
                }

                targetAxis.AddRange(dblTemperatureMinimum, dblTemperatureMaximum, OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B));
            }
        }

        /// <summary>
        /// Refreshes the original data points.
        /// </summary>
        /// <param name="sourceDataPoints"></param>
        /// <param name="bForceClear"></param>
        private void RefreshOriginalDataPoints(List<DataPoint> sourceDataPoints, bool bForceClear)
        {
            // A negative index leaves the original series untouched.
            if (this.IndexOfOriginalFanControlLineSeries < 0)
            {
                return;
            }

            LineSeries targetLineSeries = this.PlotModel.Series[this.IndexOfOriginalFanControlLineSeries] as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // With bForceClear the original series is emptied before the copy. Setup passes true,
            // so the committed curve matches the loaded one exactly.
            if (bForceClear)
            {
                targetLineSeries.Points.Clear();
            }

            CoordinateGeometry.Copy(sourceDataPoints, ref targetLineSeries);
        }

        private void SetupLinearAxisX(TemperatureUnits targetTemperatureUnit, ref LinearAxis pTargetAxis)
        {
            double dblMinimum = 0.0;
            double dblMaximum = 0.0;

            string strTemperatureUnit = string.Empty;

            if (pTargetAxis == null)
            {
                return;
            }

            // The axis runs from 23 to 212 in Fahrenheit and from -5 to 102 otherwise, wider than
            // the 32 and 0 lower limits so that points at the zero of the scale stay off the edge.
            // The absolute limits pin panning and zooming to the same range.
            if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                dblMinimum = 23.0;
                dblMaximum = 212.0;
                strTemperatureUnit = "℉";
            }
            else
            {
                dblMinimum = -5.0;
                dblMaximum = 102.0;
                strTemperatureUnit = "℃";
            }

            pTargetAxis.Position = AxisPosition.Bottom;

            pTargetAxis.Minimum = dblMinimum;
            pTargetAxis.Maximum = dblMaximum;
            pTargetAxis.AbsoluteMinimum = dblMinimum;
            pTargetAxis.AbsoluteMaximum = dblMaximum;

            pTargetAxis.MajorGridlineStyle = LineStyle.Solid;
            pTargetAxis.MajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);
            pTargetAxis.TicklineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetAxis.TitleColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetAxis.TextColor = OxyColor.FromArgb(255, 125, 125, 125);

            // The title is read from TitleOfLinearAxisX when the axis is set up. The unit symbol
            // is set separately as the axis unit.
            pTargetAxis.Title = TitleOfLinearAxisX;
            pTargetAxis.Unit = strTemperatureUnit;
        }

        private void SetupLinearAxisY(ref LinearAxis pTargetAxis)
        {
            if (pTargetAxis == null)
            {
                return;
            }

            // The duty axis spans -2 to 110, beyond the 10 and 100 clamps, with major steps every
            // 20 and minor steps every 10. The absolute limits equal the visible ones.
            pTargetAxis.Position = AxisPosition.Left;

            pTargetAxis.Minimum = -2;
            pTargetAxis.Maximum = 110;
            pTargetAxis.AbsoluteMinimum = -2;
            pTargetAxis.AbsoluteMaximum = 110;
            pTargetAxis.MajorStep = 20;
            pTargetAxis.MinorStep = 10;

            pTargetAxis.MajorGridlineStyle = LineStyle.Solid;
            pTargetAxis.MajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);
            pTargetAxis.TicklineColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetAxis.TitleColor = OxyColor.FromArgb(255, 125, 125, 125);
            pTargetAxis.TextColor = OxyColor.FromArgb(255, 125, 125, 125);

            pTargetAxis.Title = TitleOfLinearAxisY;
            pTargetAxis.Unit = "%";
        }

        /// <summary>
        /// Handles the title of LinearAxis on x-coordinate.
        /// </summary>
        /// <param name="newTitle"></param>
        private void HandleOnTitleOfLinearAxisX(string newTitle)
        {
            LinearAxis xAxis = null;

            string strTitle = string.Empty;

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

            xAxis = this.PlotModel.Axes[this.IndexOfLinearAxisX] as LinearAxis;

            if (xAxis == null)
            {
                return;
            }

            // A blank or whitespace title falls back to
            // SmartFanPlotModelText.STR_TITLE_TEMPERATURE. Nothing is redrawn here, so the new
            // title appears on the next redraw.
            if (!string.IsNullOrEmpty(newTitle) && !string.IsNullOrWhiteSpace(newTitle))
            {
                strTitle = newTitle;
            }
            else
            {
                strTitle = SmartFanPlotModelText.STR_TITLE_TEMPERATURE;
            }

            xAxis.Title = strTitle;
        }

        /// <summary>
        /// Handles the title of LinearAxis on y-coordinate.
        /// </summary>
        /// <param name="newTitle"></param>
        private void HandleOnTitleOfLinearAxisY(string newTitle)
        {
            LinearAxis yAxis = null;

            string strTitle = string.Empty;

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

            yAxis = this.PlotModel.Axes[this.IndexOfLinearAxisY] as LinearAxis;

            if (yAxis == null)
            {
                return;
            }

            // A blank or whitespace title falls back to "Workload". Nothing is redrawn here, so
            // the new title appears on the next redraw.
            if (!string.IsNullOrEmpty(newTitle) && !string.IsNullOrWhiteSpace(newTitle))
            {
                strTitle = newTitle;
            }
            else
            {
                strTitle = "Workload";
            }

            yAxis.Title = strTitle;
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule.
        /// </summary>
        /// <param name="targetLineSeries"></param>
        /// <param name="targetIndexOfPointToMove"></param>
        /// <param name="bRestrictBoundaryValueOnYaxisFlag"></param>
        /// <param name="bAutoFanStop"></param>
        private void AdjustCoordinatesTable(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bRestrictBoundaryValueOnYaxisFlag, bool bAutoFanStop)
        {
            // Always applies the table in which point 0 stays put.
            // HandleOnLineSeriesMouseMoveWithout0 is its caller.
            this.AdjustCoordinatesTable4DataPoint0Fixed(targetLineSeries, targetIndexOfPointToMove, bRestrictBoundaryValueOnYaxisFlag, bAutoFanStop);
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule. (DataPoint[0] - Fixed)
        /// </summary>
        /// <param name="targetLineSeries"></param>
        /// <param name="targetIndexOfPointToMove"></param>
        /// <param name="bRestrictBoundaryValueOnYaxisFlag"></param>
        /// <param name="bAutoFanStop"></param>
        private void AdjustCoordinatesTable4DataPoint0Fixed(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bRestrictBoundaryValueOnYaxisFlag, bool bAutoFanStop)
        {
            int intIndex0 = 0;
            int intIndex1 = 0;

            int indexLast = 0;
            int indexSecondLast = 0;
            int indexThirdLast = 0;

            int intIndexTo = 0;
            int intIndexFrom = 0;

            // Nothing is adjusted when no point is held or when the curve has five points or
            // fewer.
            if (targetIndexOfPointToMove < 0)
            {
                return;
            }

            if (targetLineSeries == null)
            {
                return;
            }

            if (targetLineSeries.Points.Count <= 5)
            {
                return;
            }

            int intAmountOfPoints = targetLineSeries.Points.Count;

            // With N points, the branches use last = N-1, second last = N-2 and third last = N-3.
            indexLast = intAmountOfPoints - 1;
            indexSecondLast = intAmountOfPoints - 2;
            indexThirdLast = intAmountOfPoints - 3;

            #region Index Value

            // Point 1 is the first point this table moves; point 0 is never touched. The branches
            // cover the last point, point 1, the inner points 2 to N-3, and the second last point.
            intIndex0 = 1;
            intIndex1 = intIndex0 + 1;

            #endregion

            #region Adjust Points
            if (targetIndexOfPointToMove == indexLast)
            {
                // The last point is pinned to the upper temperature limit at 100 duty, wherever it
                // was dragged. Example in Celsius: it always ends at (100, 100).
                targetLineSeries.Points[indexLast] = new DataPoint(TemperatureValue4UpperLimit, VAL_YAXIS_MAXIMUM);
            }
            else if (targetIndexOfPointToMove == intIndex0)
            {
                // Point 1 is clamped against point 2 by AdjustCoordinates4Index1, which also
                // applies the auto-stop rule to its X.
                intIndexTo = 2;

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint0;

                this.AdjustCoordinates4Index1(targetLineSeries.Points[intIndex0], targetLineSeries.Points[intIndexTo], bRestrictBoundaryValueOnYaxisFlag, out pNewDataPoint0);

                if (!pNewDataPoint0.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[intIndex0] = pNewDataPoint0;
                }

                // After the clamp, any later point lower than point 1 is raised to point 1's duty.
                // Then point 2 is set to point 1's duty even if it was higher, so points 1 and 2
                // always end level. Example: point 1 at 40, point 2 at 50 and point 3 at 30: point
                // 3 rises to 40 and point 2 drops to 40.
                for (int iCounter = intIndex1; iCounter < targetLineSeries.Points.Count; iCounter++)
                {
                    if (targetLineSeries.Points[intIndex0].Y > targetLineSeries.Points[iCounter].Y)
                    {
                        DataPoint newDataPoint = new DataPoint(targetLineSeries.Points[iCounter].X, targetLineSeries.Points[intIndex0].Y);
                        targetLineSeries.Points[iCounter] = newDataPoint;
                    }
                }

                if (targetLineSeries.Points[intIndex0].Y != targetLineSeries.Points[intIndex1].Y)
                {
                    targetLineSeries.Points[intIndex1] = new DataPoint(targetLineSeries.Points[intIndex1].X, targetLineSeries.Points[intIndex0].Y);
                }
            }
            else if (targetIndexOfPointToMove > intIndex0 && targetIndexOfPointToMove < indexSecondLast)
            {
                // An inner point is clamped between its left and right neighbours by
                // AdjustCoordinates4InnerArea. AdjustCoordinates4InnerAreaSyncYAxis then carries
                // its new duty to points on either side.
                intIndexFrom = targetIndexOfPointToMove + 1;
                intIndexTo = targetIndexOfPointToMove - 1;

                if (intIndexFrom >= targetLineSeries.Points.Count)
                {
                    return;
                }

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint0;

                this.AdjustCoordinates4InnerArea(targetLineSeries.Points[targetIndexOfPointToMove], targetLineSeries.Points[intIndexTo], targetLineSeries.Points[intIndexFrom], bRestrictBoundaryValueOnYaxisFlag, out pNewDataPoint0);

                if (!pNewDataPoint0.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[targetIndexOfPointToMove] = pNewDataPoint0;

                    // When point 2 moves, point 1 takes its duty, mirroring the point-1 branch so
                    // the pair stays level.
                    if (targetIndexOfPointToMove == intIndex1)
                    {
                        if (targetLineSeries.Points[intIndex1].Y != targetLineSeries.Points[intIndex0].Y)
                        {
                            targetLineSeries.Points[intIndex0] = new DataPoint(targetLineSeries.Points[intIndex0].X, targetLineSeries.Points[intIndex1].Y);
                        }
                    }
                }

                // The sync runs even when the clamp returned Undefined, working on the point as
                // AdjustDataPoint left it.
                this.AdjustCoordinates4InnerAreaSyncYAxis(targetLineSeries, targetIndexOfPointToMove);
            }
            else if (targetIndexOfPointToMove == indexSecondLast)
            {
                // The second last point is clamped between the third last and last points.
                // AdjustCoordinates4IndexSecondLast also copies the last point's duty into it.
                intIndexFrom = indexLast;
                intIndexTo = indexThirdLast;

                if (intIndexFrom >= targetLineSeries.Points.Count)
                {
                    return;
                }

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint;

                AdjustCoordinates4IndexSecondLast(targetLineSeries.Points[indexSecondLast], targetLineSeries.Points[intIndexTo], targetLineSeries.Points[intIndexFrom], out pNewDataPoint);

                if (!pNewDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexSecondLast] = pNewDataPoint;
                }
            }
            #endregion
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule. (index[1])
        /// </summary>
        /// <param name="targetDataPoint"></param>
        /// <param name="boundaryDataPoint"></param>
        /// <param name="bRestrictBoundaryValueOnYaxis"></param>
        /// <param name="newDataPoint0"></param>
        private void AdjustCoordinates4Index1(DataPoint targetDataPoint, DataPoint boundaryDataPoint, bool bRestrictBoundaryValueOnYaxis, out DataPoint newDataPoint0)
        {
            double newX = 0.0;
            double newY = 0.0;

            newDataPoint0 = DataPoint.Undefined;

            // An undefined or origin boundary yields Undefined, and the caller then keeps the
            // point at its snapped drag position.
            if (boundaryDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPoint.X == 0 && boundaryDataPoint.Y == 0)
            {
                return;
            }

            // With auto stop off, X is forced to the zero of the scale, 32 in Fahrenheit or 0
            // otherwise, so point 1 cannot leave the left edge of the curve.
            if (!this.AutoFanStopStatus)
            {
                switch (this.TemperatureUnit)
                {
                    case TemperatureUnits.FahrenheitUnit:

                        newX = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;

                        break;

                    default:

                        newX = VAL_XAXIS_ZERO_CELSIUS_UNIT;

                        break;
                }

                newY = targetDataPoint.Y;

                // With the boundary restriction, a duty above point 2's is cut to it, and 10 or
                // below becomes 10. Without it, the duty is held within 10 to 100. Example,
                // unrestricted: a drag to 6 gives 10 and a drag to 104 gives 100.
                if (bRestrictBoundaryValueOnYaxis)
                {
                    if (newY > boundaryDataPoint.Y)
                    {
                        newY = boundaryDataPoint.Y;
                    } 
                    else if (newY <= VAL_YAXIS_MINIMUM)
                    {
                        newY = VAL_YAXIS_MINIMUM;
                    }
                }
                else
                {
                    if (newY >= VAL_YAXIS_MAXIMUM)
                    {
                        newY = VAL_YAXIS_MAXIMUM;
                    }
                    else if (newY <= VAL_YAXIS_MINIMUM)
                    {
                        newY = VAL_YAXIS_MINIMUM;
                    }
                }

                newDataPoint0 = new DataPoint(newX, newY);

                return;
            }

            // With auto stop on, X may move. It is kept at or above the lower limit, and if it
            // passes point 2 it is set one gap left of point 2. Example in Celsius with a gap of 4
            // and point 2 at 20: a drag to 26 lands at 16, and a drag to -4 lands at 0. An X equal
            // to point 2's is kept.
            newX = targetDataPoint.X;

            if (newX < this.TemperatureValue4LowerLimit)
            {
                newX = this.TemperatureValue4LowerLimit;
            }

            if (newX > boundaryDataPoint.X)
            {
                newX = boundaryDataPoint.X - this.TemperatureGapValue;
            }

            newY = targetDataPoint.Y;

            // The same duty clamps as the auto-stop-off branch apply.
            if (bRestrictBoundaryValueOnYaxis)
            {
                if (newY > boundaryDataPoint.Y)
                {
                    newY = boundaryDataPoint.Y;
                }
                else if (newY <= VAL_YAXIS_MINIMUM)
                {
                    newY = VAL_YAXIS_MINIMUM;
                }
            }
            else
            {
                if (newY >= VAL_YAXIS_MAXIMUM)
                {
                    newY = VAL_YAXIS_MAXIMUM;
                }
                else if (newY <= VAL_YAXIS_MINIMUM)
                {
                    newY = VAL_YAXIS_MINIMUM;
                }
            }

            newDataPoint0 = new DataPoint(newX, newY);
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule. (index[AmountOfTemperaturePoints - 2])
        /// </summary>
        /// <param name="targetDataPoint"></param>
        /// <param name="boundaryDataPointPrevios"></param>
        /// <param name="boundaryDataPointLast"></param>
        /// <param name="newDataPointLast2"></param>
        private void AdjustCoordinates4IndexSecondLast(DataPoint targetDataPoint, DataPoint boundaryDataPointPrevios, DataPoint boundaryDataPointLast, out DataPoint newDataPointLast2)
        {
            double newX = 0.0;
            double newY = 0.0;

            newDataPointLast2 = DataPoint.Undefined;

            // If either neighbour is undefined or at the origin, the result is Undefined and the
            // point keeps its snapped drag position.
            if (boundaryDataPointPrevios.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPointPrevios.X == 0 && boundaryDataPointPrevios.Y == 0)
            {
                return;
            }

            if (boundaryDataPointLast.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPointLast.X == 0 && boundaryDataPointLast.Y == 0)
            {
                return;
            }

            // X below 0 becomes 0. X is then kept one gap inside both neighbours: at or past the
            // last point it moves to last minus gap, and at or before the previous point it moves
            // to previous plus gap. The second check runs last, so it wins when the neighbours are
            // closer than two gaps. Example: previous 80, last 100, gap 4: a drag to 102 gives 96,
            // and a drag to 78 gives 84.
            newX = targetDataPoint.X;

            if (newX < 0)
            {
                newX = 0.0;
            }

            if (newX >= boundaryDataPointLast.X)
            {
                newX = boundaryDataPointLast.X - this.TemperatureGapValue;
            }

            if (newX <= boundaryDataPointPrevios.X)
            {
                newX = boundaryDataPointPrevios.X + this.TemperatureGapValue;
            }

            // The duty is copied from the last point, so the final two points sit level, normally
            // at 100 since the last point is pinned there.
            newY = boundaryDataPointLast.Y;

            newDataPointLast2 = new DataPoint(newX, newY);
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule. (inner area)
        /// </summary>
        /// <param name="targetDataPoint"></param>
        /// <param name="boundaryDataPointPrevios"></param>
        /// <param name="boundaryDataPointLast"></param>
        /// <param name="newDataPointLast2"></param>
        private void AdjustCoordinates4InnerArea(DataPoint targetDataPoint, DataPoint boundaryDataPointPrevios, DataPoint boundaryDataPointLast, bool bRestrictBoundaryValueOnYaxis, out DataPoint newDataPointLast2)
        {
            double newX = 0.0;
            double newY = 0.0;

            double dblTemperatureGapValue = 0.0;

            newDataPointLast2 = DataPoint.Undefined;

            // If either neighbour is undefined or at the origin, the result is Undefined and the
            // point keeps its snapped drag position.
            if (boundaryDataPointPrevios.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPointPrevios.X == 0 && boundaryDataPointPrevios.Y == 0)
            {
                return;
            }

            if (boundaryDataPointLast.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPointLast.X == 0 && boundaryDataPointLast.Y == 0)
            {
                return;
            }

            // X clamp: at or past the next point it moves to next minus gap, and at or before the
            // previous point it moves to previous plus gap, checked in that order. Example:
            // neighbours at 30 and 50 with a gap of 4: a drag to 52 gives 46, to 28 gives 34, and
            // to 40 stays 40.
            dblTemperatureGapValue = this.TemperatureGapValue;
            newX = targetDataPoint.X;

            if (newX >= boundaryDataPointLast.X)
            {
                newX = boundaryDataPointLast.X - dblTemperatureGapValue;
            }

            if (newX <= boundaryDataPointPrevios.X)
            {
                newX = boundaryDataPointPrevios.X + dblTemperatureGapValue;
            }

            newY = targetDataPoint.Y;

            // With the boundary restriction, the duty is held between the neighbours' duties.
            // Either way it is then held within 10 to 100. Example, restricted, with neighbours at
            // 40 and 60: a drag to 70 gives 60 and a drag to 30 gives 40.
            if (bRestrictBoundaryValueOnYaxis)
            {
                if (newY >= boundaryDataPointLast.Y)
                {
                    newY = boundaryDataPointLast.Y;
                }
                else if (newY <= boundaryDataPointPrevios.Y)
                {
                    newY = boundaryDataPointPrevios.Y;
                }
            }

            if (newY >= VAL_YAXIS_MAXIMUM)
            {
                newY = VAL_YAXIS_MAXIMUM;
            }
            else if (newY <= VAL_YAXIS_MINIMUM)
            {
                newY = VAL_YAXIS_MINIMUM;
            }

            newDataPointLast2 = new DataPoint(newX, newY);
        }

        private void AdjustCoordinates4InnerAreaSyncYAxis(LineSeries targetLineSeries, int targetIndexOfPointToMove)
        {
            int iCounter = 0;

            int indexCurrent = 0;
            int indexPrevious = 0;
            int indexNext = 0;

            int intAmountOfDataPoints = 0;
            int indexMaximumRange = 0;

            // Applies only to the inner points 2 to N-3. Points 0, 1, N-2 and N-1 have their own
            // rules in the tables.
            if (targetLineSeries.Points.Count == 0)
            {
                return;
            }

            intAmountOfDataPoints = targetLineSeries.Points.Count;

            if (targetIndexOfPointToMove <= 1)
            {
                return;
            }

            indexMaximumRange = intAmountOfDataPoints - 2;

            if (targetIndexOfPointToMove >= indexMaximumRange)
            {
                return;
            }

            indexCurrent = targetIndexOfPointToMove;
            indexPrevious = targetIndexOfPointToMove - 1;
            indexNext = targetIndexOfPointToMove + 1;

            // If the moved point now sits below its left neighbour, every earlier point from 0
            // that is higher is lowered to its duty, and the method returns. Example: duties 0,
            // 20, 30, 40 with point 3 dragged to 26: point 2 drops from 30 to 26, and points 0 and
            // 1 stay.
            if (targetLineSeries.Points[indexCurrent].Y < targetLineSeries.Points[indexPrevious].Y)
            {
                for (iCounter = 0; iCounter < indexCurrent; iCounter++)
                {
                    if (targetLineSeries.Points[iCounter].Y > targetLineSeries.Points[indexCurrent].Y)
                    {
                        targetLineSeries.Points[iCounter] = new DataPoint(targetLineSeries.Points[iCounter].X, targetLineSeries.Points[indexCurrent].Y);
                    }
                }

                return;
            }

            // Otherwise, if it sits above its right neighbour, later points from the next one up
            // to N-3 that are lower are raised to its duty. The second last and last points are
            // left alone. Example: point 3 raised to 66 over neighbours at 50 and 60 lifts 60, and
            // any lower points up to N-3, to 66.
            if (targetLineSeries.Points[indexCurrent].Y > targetLineSeries.Points[indexNext].Y)
            {
                for (iCounter = indexNext; iCounter < indexMaximumRange; iCounter++)
                {
                    if (targetLineSeries.Points[iCounter].Y < targetLineSeries.Points[indexCurrent].Y)
                    {
                        targetLineSeries.Points[iCounter] = new DataPoint(targetLineSeries.Points[iCounter].X, targetLineSeries.Points[indexCurrent].Y);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule. (DataPoint[0] - Floating)
        /// </summary>
        /// <param name="targetLineSeries"></param>
        /// <param name="targetIndexOfPointToMove"></param>
        /// <param name="bRestrictBoundaryValueOnYaxisFlag"></param>
        /// <param name="bAutoFanStop"></param>
        private void AdjustCoordinatesTable4DataPoint0Floating(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bRestrictBoundaryValueOnYaxisFlag, bool bAutoFanStop)
        {
            int intIndex0 = 0;
            int intIndex1 = 0;
            int intIndex2 = 0;

            int indexLast = 0;
            int indexSecondLast = 0;
            int indexThirdLast = 0;

            int intIndexTo = 0;
            int intIndexFrom = 0;

            if (targetIndexOfPointToMove < 0)
            {
                return;
            }

            if (targetLineSeries == null)
            {
                return;
            }

            // Same guards as the fixed table: with no held point, or five points or fewer, the
            // curve is left alone.
            if (targetLineSeries.Points.Count <= 5)
            {
                return;
            }

            int intAmountOfPoints = targetLineSeries.Points.Count;
            indexLast = intAmountOfPoints - 1;
            indexSecondLast = intAmountOfPoints - 2;
            indexThirdLast = intAmountOfPoints - 3;

            #region Index Value
            // Here point 0 itself can move. Points 0 and 1 share one X and form the first vertical
            // rise, so moving either one moves both sideways.
            intIndex0 = 0;
            intIndex1 = intIndex0 + 1;
            intIndex2 = intIndex1 + 1;
            #endregion

            #region Adjust Points
            if (targetIndexOfPointToMove == indexLast)
            {
                // The last point is pinned to the upper limit at 100 duty, as in the fixed table.
                targetLineSeries.Points[indexLast] = new DataPoint(TemperatureValue4UpperLimit, VAL_YAXIS_MAXIMUM);
            }
            else if (targetIndexOfPointToMove == intIndex0)
            {
                // Point 0 is clamped against point 2 and its duty set to 0; point 1 then takes its
                // X and keeps its own duty. Example in Celsius with auto stop on, a gap of 4 and
                // point 2 at 20: a drag that snaps to (26, 8) gives point 0 at (16, 0) and moves
                // point 1 to X 16.
                intIndexTo = 2;

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint0;

                AdjustCoordinates4Index0(targetLineSeries.Points[intIndex0], targetLineSeries.Points[intIndexTo], out pNewDataPoint0);

                if (!pNewDataPoint0.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[intIndex0] = pNewDataPoint0;
                    targetLineSeries.Points[intIndex1] = new DataPoint(pNewDataPoint0.X, targetLineSeries.Points[intIndex1].Y);
                }
            }
            else if (targetIndexOfPointToMove == intIndex1)
            {
                // Point 1 uses the same clamp as in the fixed table, then point 0 takes its X.
                // Later points lower than point 1 are raised to its duty, and point 2 is set level
                // with it.
                intIndexTo = 2;

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint1;

                AdjustCoordinates4Index1(targetLineSeries.Points[intIndex1], targetLineSeries.Points[intIndexTo], bRestrictBoundaryValueOnYaxisFlag, out pNewDataPoint1);

                if (!pNewDataPoint1.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[intIndex1] = pNewDataPoint1;
                    targetLineSeries.Points[intIndex0] = new DataPoint(pNewDataPoint1.X, targetLineSeries.Points[intIndex0].Y);
                }

                for (int iCounter = intIndex2; iCounter < targetLineSeries.Points.Count; iCounter++)
                {
                    if (targetLineSeries.Points[intIndex1].Y > targetLineSeries.Points[iCounter].Y)
                    {
                        DataPoint newDataPoint = new DataPoint(targetLineSeries.Points[iCounter].X, targetLineSeries.Points[intIndex1].Y);
                        targetLineSeries.Points[iCounter] = newDataPoint;
                    }
                }

                if (targetLineSeries.Points[intIndex1].Y != targetLineSeries.Points[intIndex2].Y)
                {
                    targetLineSeries.Points[intIndex2] = new DataPoint(targetLineSeries.Points[intIndex2].X, targetLineSeries.Points[intIndex1].Y);
                }
            }
            else if (targetIndexOfPointToMove > intIndex1 && targetIndexOfPointToMove < indexSecondLast)
            {
                // Inner points from 2 to N-3 are clamped between their neighbours. When point 2
                // moves, point 1 takes its duty. The Y sync then runs, even if the clamp returned
                // Undefined.
                intIndexFrom = targetIndexOfPointToMove + 1;
                intIndexTo = targetIndexOfPointToMove - 1;

                if (intIndexFrom >= targetLineSeries.Points.Count)
                {
                    return;
                }

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint0;

                AdjustCoordinates4InnerArea(targetLineSeries.Points[targetIndexOfPointToMove], targetLineSeries.Points[intIndexTo], targetLineSeries.Points[intIndexFrom], bRestrictBoundaryValueOnYaxisFlag, out pNewDataPoint0);

                if (!pNewDataPoint0.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[targetIndexOfPointToMove] = pNewDataPoint0;

                    if (targetIndexOfPointToMove == intIndex2)
                    {
                        if (targetLineSeries.Points[intIndex2].Y != targetLineSeries.Points[intIndex1].Y)
                        {
                            targetLineSeries.Points[intIndex1] = new DataPoint(targetLineSeries.Points[intIndex1].X, targetLineSeries.Points[intIndex2].Y);
                        }
                    }
                }

                this.AdjustCoordinates4InnerAreaSyncYAxis(targetLineSeries, targetIndexOfPointToMove);
            }
            else if (targetIndexOfPointToMove == indexSecondLast)
            {
                // The second last point uses the same clamp as in the fixed table.
                intIndexFrom = indexLast;
                intIndexTo = indexThirdLast;

                if (intIndexFrom >= targetLineSeries.Points.Count)
                {
                    return;
                }

                if (intIndexTo >= targetLineSeries.Points.Count)
                {
                    return;
                }

                DataPoint pNewDataPoint;

                AdjustCoordinates4IndexSecondLast(targetLineSeries.Points[indexSecondLast], targetLineSeries.Points[intIndexTo], targetLineSeries.Points[intIndexFrom], out pNewDataPoint);

                if (!pNewDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexSecondLast] = pNewDataPoint;
                }
            }
            #endregion
        }

        /// <summary>
        /// Adjusts the coordinates in the accordance with a rule. (index[0])
        /// </summary>
        /// <param name="targetDataPoint"></param>
        /// <param name="boundaryDataPoint"></param>
        /// <param name="newDataPoint0"></param>
        private void AdjustCoordinates4Index0(DataPoint targetDataPoint, DataPoint boundaryDataPoint, out DataPoint newDataPoint0)
        {
            double newX = 0.0;
            double newY = 0.0;

            newDataPoint0 = DataPoint.Undefined;

            // An undefined or origin boundary yields Undefined, and the caller keeps point 0 at
            // its snapped drag position.
            if (boundaryDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPoint.X == 0 && boundaryDataPoint.Y == 0)
            {
                return;
            }

            // With auto stop off, point 0 is forced to the zero of the scale. Its duty never comes
            // from the drag: newY stays 0 in both branches, so point 0 always ends at duty 0.
            if (!this.AutoFanStopStatus)
            {
                switch (this.TemperatureUnit)
                {
                    case TemperatureUnits.FahrenheitUnit:

                        newX = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;

                        break;

                    default:

                        newX = VAL_XAXIS_ZERO_CELSIUS_UNIT;

                        break;
                }

                newDataPoint0 = new DataPoint(newX, newY);

                return;
            }

            // With auto stop on, X is kept at or above the lower limit and, if it passes point 2,
            // set one gap to its left. This is the same X rule as for point 1.
            newX = targetDataPoint.X;

            if (newX < this.TemperatureValue4LowerLimit)
            {
                newX = this.TemperatureValue4LowerLimit;
            }

            if (newX > boundaryDataPoint.X)
            {
                newX = boundaryDataPoint.X - this.TemperatureGapValue;
            }

            newDataPoint0 = new DataPoint(newX, newY);
        }

        /// <summary>
        /// Restricts the minimum value on y-axis for all coordinates.
        /// </summary>
        /// <param name="targetLineSeries"></param>
        /// <param name="targetIndexOfPointToMove"></param>
        /// <param name="bAutoFanStop"></param>
        private void RestrictMinimumValueOnYaxis4CoordinatesTable(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bAutoFanStop)
        {
            int intIndex0 = 0;
            int intIndex1 = 0;
            int intIndex2 = 0;
            int intIndexFrom = 0;

            DataPoint newDataPoint;

            double intMinimumValueOnYaxis = 0.0;

            // Runs only when RestrictAxisYMinimumValueFlag is set, for example through Setup's
            // four-argument overload, and only for curves of more than five points.
            if (this.RestrictAxisYMinimumValueFlag == false)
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

            if (targetLineSeries.Points.Count <= 5)
            {
                return;
            }

            intIndex0 = 0;
            intIndex1 = intIndex0 + 1;
            intIndex2 = intIndex1 + 1;

            intMinimumValueOnYaxis = this.RestrictAxisYMinimumValue;

            #region Adjust Points
            // Only drags of points 1 and 2 are affected. For point 1, its duty is lifted to the
            // floor if lower; point 2 then takes that duty and point 0 takes point 1's X, keeping
            // the first rise vertical. Example with a floor of 30: point 1 dragged to 20 becomes
            // 30, and point 2 becomes 30.
            if (targetIndexOfPointToMove == intIndex1)
            {
                intIndexFrom = intIndex1 + 1;

                if (intIndexFrom >= targetLineSeries.Points.Count)
                {
                    return;
                }

                this.RestrictMinimumValueOnYaxis4Index1(targetLineSeries.Points[intIndex1], intMinimumValueOnYaxis, out newDataPoint);

                if (!newDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[intIndex1] = newDataPoint;
                    targetLineSeries.Points[intIndexFrom] = new DataPoint(targetLineSeries.Points[intIndexFrom].X, newDataPoint.Y);
                    targetLineSeries.Points[intIndex0] = new DataPoint(newDataPoint.X, targetLineSeries.Points[intIndex0].Y);
                }
            }
            else if (targetIndexOfPointToMove == intIndex2)
            {
                // For point 2, its duty is lifted to the floor if lower, and point 1 is set level
                // with it.
                this.RestrictMinimumValueOnYaxis4Index2(targetLineSeries.Points[intIndex2], intMinimumValueOnYaxis, out newDataPoint);

                if (!newDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[intIndex2] = newDataPoint;
                    targetLineSeries.Points[intIndex1] = new DataPoint(targetLineSeries.Points[intIndex1].X, newDataPoint.Y);
                }
            }
            #endregion
        }

        /// <summary>
        /// Restricts the minimum value on y-axis for the specified point (index[1]).
        /// </summary>
        /// <param name="targetDataPoint"></param>
        /// <param name="targetMinimumValue"></param>
        /// <param name="newDataPoint1"></param>
        private void RestrictMinimumValueOnYaxis4Index1(DataPoint targetDataPoint, double targetMinimumValue, out DataPoint newDataPoint1)
        {
            double newX = 0.0;
            double newY = 0.0;

            newDataPoint1 = DataPoint.Undefined;

            newX = targetDataPoint.X;
            newY = targetDataPoint.Y;

            // Keeps X and lifts Y only when it is below the floor. The result is always defined,
            // so the caller's Undefined check never rejects it.
            if (targetDataPoint.Y < targetMinimumValue)
            {
                newY = targetMinimumValue;
            }

            newDataPoint1 = new DataPoint(newX, newY);
        }

        /// <summary>
        /// Restricts the minimum value on y-axis for the specified point (index[2]).
        /// </summary>
        /// <param name="targetDataPoint"></param>
        /// <param name="targetMinimumValue"></param>
        /// <param name="newDataPoint2"></param>
        private void RestrictMinimumValueOnYaxis4Index2(DataPoint targetDataPoint, double targetMinimumValue, out DataPoint newDataPoint2)
        {
            // Point 2 uses the same lift as point 1.
            RestrictMinimumValueOnYaxis4Index1(targetDataPoint, targetMinimumValue, out newDataPoint2);
        }

        private bool CheckPoints4AutoFanStop(TemperatureUnits targetTemperatureUnit, List<DataPoint> targetPoints)
        {
            bool bAutoFanStop = false;

            if (targetPoints == null)
            {
                return bAutoFanStop;
            }

            if (targetPoints.Count == 0)
            {
                return bAutoFanStop;
            }

            // Auto stop counts as on when point 1 lies right of the zero of the scale. Example in
            // Celsius: point 1 at X 20 gives true and at X 0 gives false. In Fahrenheit the test
            // is against 32.
            if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                bAutoFanStop = targetPoints[1].X > VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
            }
            else
            {
                bAutoFanStop = targetPoints[1].X > VAL_XAXIS_ZERO_CELSIUS_UNIT;
            }

            return bAutoFanStop;
        }

        private void LineSeries_MouseDown(object sender, OxyMouseDownEventArgs e)
        {
            LineSeries targetLineSeries = null;

            targetLineSeries = sender as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // The hover tracker is hidden so it does not cover the pressed point.
            this.oxyPlotView.HideTracker();

            // Only the left button can start a drag. Other buttons are marked handled and do
            // nothing else.
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                // The hit-test index can be fractional along a segment and is rounded to the
                // nearest point. The press counts only if that point's screen position is within
                // 10 pixels of the cursor, so a click on a segment away from a marker starts no
                // drag.
                int selectedIndex = (int)Math.Round(e.HitTestResult.Index);

                if ((targetLineSeries.Transform(targetLineSeries.Points[selectedIndex]) - e.Position).Length < 10.0)
                {
                    // With MoveIndex0With1Flag false, point 0 cannot be picked. The press is
                    // swallowed without starting a drag.
                    if (!this.MoveIndex0With1Flag && selectedIndex == 0)
                    {
                        e.Handled = true;
                        return;
                    }

                    this.IndexOfPointToMove = selectedIndex;
                }
                else
                {
                    return;
                }

                // The edited curve turns solid while a point is held, and the plot redraws.
                targetLineSeries.LineStyle = LineStyle.Solid;
                this.oxyPlotView.InvalidatePlot(false);
                e.Handled = true;

                return;
            }

            e.Handled = true;
        }

        private void LineSeries_MouseMove(object sender, OxyMouseEventArgs e)
        {
            int indexOfPointToMove = 0;
            bool bLocalRestrictBoundaryValueOnYaxisFlag = false;
            CoordinateNumberRules coordinateNumberFlags = CoordinateNumberRules.None;

            // Copies the held index and the rule flags once. It then picks the handler: floating
            // point 0 when MoveIndex0With1Flag is set, fixed point 0 otherwise.
            indexOfPointToMove = this.IndexOfPointToMove;

            bLocalRestrictBoundaryValueOnYaxisFlag = this.RestrictBoundaryValueOnYaxisFlag;
            coordinateNumberFlags = this.CoordinateNumberFlags;

            if (!this.MoveIndex0With1Flag)
            {
                this.HandleOnLineSeriesMouseMoveWithout0(sender, e, indexOfPointToMove, bLocalRestrictBoundaryValueOnYaxisFlag, coordinateNumberFlags);
            }
            else
            {
                this.HandleOnLineSeriesMouseMoveWith0(sender, e, indexOfPointToMove, bLocalRestrictBoundaryValueOnYaxisFlag, coordinateNumberFlags);
            }
        }

        private void HandleOnLineSeriesMouseMoveWithout0(object sender, OxyMouseEventArgs e, int targetIndexOfPointToMove, bool bTargetRestrictBoundaryValueOnYaxisFlag, CoordinateNumberRules targetCoordinateNumberFlags)
        {
            LineSeries targetLineSeries = null;

            int indexOfPointToMove = 0;
            bool bLocalRestrictBoundaryValueOnYaxisFlag = false;
            CoordinateNumberRules coordinateNumberFlags = CoordinateNumberRules.None;

            targetLineSeries = sender as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            indexOfPointToMove = targetIndexOfPointToMove;

            bLocalRestrictBoundaryValueOnYaxisFlag = bTargetRestrictBoundaryValueOnYaxisFlag;
            coordinateNumberFlags = targetCoordinateNumberFlags;

            // Index -1 means nothing is held, and index 0 is never moved here, so only points from
            // 1 on follow the mouse.
            if (indexOfPointToMove > 0)
            {
                // Order matters. The cursor is mapped to data space and snapped first, the rule
                // table then clamps the point and its neighbours, and the minimum-duty rule runs
                // last so it overrides any lower duty the table allowed.
                targetLineSeries.Points[indexOfPointToMove] = this.AdjustDataPoint(targetLineSeries.InverseTransform(e.Position), coordinateNumberFlags);
                this.AdjustCoordinatesTable(targetLineSeries, indexOfPointToMove, bLocalRestrictBoundaryValueOnYaxisFlag, false);
                this.RestrictMinimumValueOnYaxis4CoordinatesTable(targetLineSeries, indexOfPointToMove, false);

                // The guide lines follow the point except at or past the upper limit, where the
                // pinned last point sits.
                if (targetLineSeries.Points[indexOfPointToMove].X < this.TemperatureValue4UpperLimit)
                {
                    this.ShowLineAnnotation(true, targetLineSeries.Points[indexOfPointToMove]);
                }

                // Bands are rebuilt on every move, so the colors track the steps as they shift.
                this.RefreshColor4RangeColorAxis(targetLineSeries.Points);

                this.oxyPlotView.InvalidatePlot(false);
                e.Handled = true;
            }
        }

        private void HandleOnLineSeriesMouseMoveWith0(object sender, OxyMouseEventArgs e, int targetIndexOfPointToMove, bool bTargetRestrictBoundaryValueOnYaxisFlag, CoordinateNumberRules targetCoordinateNumberFlags)
        {
            LineSeries targetLineSeries = null;

            int indexOfPointToMove = 0;
            bool bLocalRestrictBoundaryValueOnYaxisFlag = false;
            CoordinateNumberRules coordinateNumberFlags = CoordinateNumberRules.None;

            targetLineSeries = sender as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            indexOfPointToMove = targetIndexOfPointToMove;

            bLocalRestrictBoundaryValueOnYaxisFlag = bTargetRestrictBoundaryValueOnYaxisFlag;
            coordinateNumberFlags = targetCoordinateNumberFlags;

            // Any held point, point 0 included, follows the mouse. -1 still means no drag.
            if (indexOfPointToMove >= 0)
            {
                // Same order as the fixed handler, but through the floating table, so points 0 and
                // 1 move sideways together.
                targetLineSeries.Points[indexOfPointToMove] = this.AdjustDataPoint(targetLineSeries.InverseTransform(e.Position), coordinateNumberFlags);
                this.AdjustCoordinatesTable4DataPoint0Floating(targetLineSeries, indexOfPointToMove, bLocalRestrictBoundaryValueOnYaxisFlag, false);
                this.RestrictMinimumValueOnYaxis4CoordinatesTable(targetLineSeries, indexOfPointToMove, false);

                if (targetLineSeries.Points[indexOfPointToMove].X < this.TemperatureValue4UpperLimit)
                {
                    this.ShowLineAnnotation(true, targetLineSeries.Points[indexOfPointToMove]);
                }

                this.RefreshColor4RangeColorAxis(targetLineSeries.Points);
                
                this.oxyPlotView.InvalidatePlot(false);
                e.Handled = true;
            }
        }

        private void LineSeries_MouseUp(object sender, OxyMouseEventArgs e)
        {
            LineSeries targetLineSeries = null;

            bool bIsSame = false;

            targetLineSeries = sender as LineSeries;

            if (targetLineSeries == null)
            {
                return;
            }

            // Ends the drag and hides the guide lines whether or not a point was held.
            this.IndexOfPointToMove = -1;
            targetLineSeries.LineStyle = LineStyle.Solid;

            this.ShowLineAnnotation(false, DataPoint.Undefined);

            // The value is true when the edited curve differs from the original. The grey
            // reference is shown only then, so the user sees the committed curve next to an
            // unsaved edit.
            bIsSame = this.CheckChanged4PlotModel();

            this.ShowOriginalFanControlLineSeries(bIsSame);

            this.oxyPlotView.InvalidatePlot(false);
            e.Handled = true;

            // Changed is raised on every mouse-up, including releases that moved nothing.
            // Subscribers can call IsChanged to tell the difference.
            this.OnChanged();
        }

        private void SmartFanStairStepPlotModel_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag makes this run once even if Loaded fires again. It fills the interval text
            // from the slider's current value.
            if (!this.HasLoaded)
            {
                this.HasLoaded = true;

                this.ShowDeltaTemperatureIntervalTextBlock(this.deltaTemperatureIntervalSlider.Value);
            }
        }

        private void deltaTemperatureIntervalSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider targetSlider = null;
            
            targetSlider = sender as Slider;

            if (targetSlider == null)
            {
                return;
            }

            // The text is refreshed, and Changed is raised whenever the text block exists.
            if (this.ShowDeltaTemperatureIntervalTextBlock(targetSlider.Value))
            {
                this.OnChanged();
            }
        }

        private bool ShowDeltaTemperatureIntervalTextBlock(double newValue)
        {
            bool bRet = false;

            // Writes a character built from code 177, a space, then the value. In Fahrenheit the
            // slider value is read as a Celsius interval and scaled by 9/5 (no 32 offset);
            // other units show it as is. Returns false only when the text block does not exist,
            // which keeps the caller from raising Changed.
            switch (this.TemperatureUnit)
            {
                case TemperatureUnits.FahrenheitUnit:

                    if (this.deltaTemperatureIntervalTextBlock != null)
                    {
                        this.deltaTemperatureIntervalTextBlock.Text = string.Format("{0} {1}",
                            Convert.ToChar(177),
                            newValue * 9 / 5);

                        bRet = true;
                    }

                    break;

                default:

                    if (this.deltaTemperatureIntervalTextBlock != null)
                    {
                        this.deltaTemperatureIntervalTextBlock.Text = string.Format("{0} {1}",
                            Convert.ToChar(177),
                            newValue);

                        bRet = true;
                    }

                    break;
            }

            return bRet;
        }

        private void autoFanStopCheckBox_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Opens the auto-stop popup above the checkbox and starts its animation. Leaving stops
            // both, so the animation never runs while hidden.
            this.autoFanStopPopup.IsOpen = true;

            this.ucFanControlAutoFanStopAnimation.Start();
        }

        private void autoFanStopCheckBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Closes the auto-stop popup and stops its animation.
            this.autoFanStopPopup.IsOpen = false;

            this.ucFanControlAutoFanStopAnimation.Stop();
        }

        private void deltaTemperatureIntervalUniformGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Opens the interval popup above the slider row and starts its animation.
            this.deltaTemperatureIntervalUniformGridPopup.IsOpen = true;

            this.ucFanControlHysteresisAnimation.Start();
        }

        private void deltaTemperatureIntervalUniformGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Closes the interval popup and stops its animation.
            this.deltaTemperatureIntervalUniformGridPopup.IsOpen = false;

            this.ucFanControlHysteresisAnimation.Stop();
        }

        private static void OnTemperatureUnitChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            TemperatureUnits newTemperatureUnit = TemperatureUnits.NotApplicable;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // Any exception from the cast or the conversion is swallowed, leaving the model as far
            // as it got. WPF calls this only on a real change, so the default Celsius never
            // triggers it by itself, and the limits and gap keep their constructor and metadata
            // values until the unit first changes.
            try
            {
                newTemperatureUnit = (TemperatureUnits)args.NewValue;
                targetModel.HandleTemperatureUnit(newTemperatureUnit);
            }
            catch
            {
            }
        }

        private static void OnTemperatureValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            double newValue = 0.0;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // Moves the temperature marker. Errors are swallowed silently.
            try
            {
                newValue = (double)args.NewValue;
                targetModel.HandleTemperatureValue(newValue);
            }
            catch
            {
            }
        }

        private static void OnLineSeriesColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            Color newColor = Colors.SkyBlue;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // The curve and both guide lines take the new color; the temperature marker keeps its
            // creation color. Exceptions are written to the console and not rethrown.
            try
            {
                newColor = (Color)args.NewValue;

                targetModel.HandleLineSeriesColor(newColor);
                targetModel.HandleLineAnnotationColor(newColor);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnLineSeriesMarkerStrokeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            Color newColor = Colors.SkyBlue;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // The new stroke goes to the curve markers and also restyles the temperature marker,
            // filled in the same color.
            try
            {
                newColor = (Color)args.NewValue;

                targetModel.HandleOnLineSeriesMarkerStroke(newColor);
                targetModel.HandleOnPointAnnotationStroke4Temperature(newColor, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnLineSeriesMarkerFillChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            Color newColor = Colors.SkyBlue;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // Only the edited curve's marker fill changes. Errors go to the console.
            try
            {
                newColor = (Color)args.NewValue;

                targetModel.HandleLineSeriesMarkerFill(newColor);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnLineSeriesMarkerSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            double newValue = 0.0;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // Resizes the edited curve's markers. Errors go to the console.
            try
            {
                newValue = (double)args.NewValue;

                targetModel.HandleOnLineSeriesMarkerSize(newValue);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnAutoFanStopStatusChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            bool bNewStatus = false;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // This also runs when Setup or a revert writes the status, not only on checkbox
            // clicks. Turning it off may snap points 0 and 1 back to the zero of the scale.
            try
            {
                bNewStatus = (bool)args.NewValue;

                targetModel.HandleOnAutoFanStopStatus(bNewStatus);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnTitleOfLinearAxisXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            string newTitle = string.Empty;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // Updates the X axis title, with a fallback for blank text. Errors go to the console.
            try
            {
                newTitle = (string)args.NewValue;

                targetModel.HandleOnTitleOfLinearAxisX(newTitle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        private static void OnTitleOfLinearAxisYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanStairStepPlotModel targetModel = null;
            string newTitle = string.Empty;

            targetModel = obj as SmartFanStairStepPlotModel;

            if (targetModel == null)
            {
                return;
            }

            // Updates the Y axis title, with a fallback for blank text. Errors go to the console.
            try
            {
                newTitle = (string)args.NewValue;

                targetModel.HandleOnTitleOfLinearAxisY(newTitle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region DependencyProperties

        /// <summary>
        /// TemperatureUnit DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TemperatureUnitProperty = DependencyProperty.Register(
            "TemperatureUnit",
            typeof(TemperatureUnits),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(TemperatureUnits.CelsiusUnit, OnTemperatureUnitChanged));

        /// <summary>
        /// TemperatureValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TemperatureValueProperty = DependencyProperty.Register(
            "TemperatureValue",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(0.0, OnTemperatureValueChanged));

        /// <summary>
        /// TemperatureGapValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty TemperatureGapValueProperty = DependencyProperty.Register(
            "TemperatureGapValue",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(2.0));

        /// <summary>
        /// WorkloadGapValue DependencyProperty
        /// 
        /// Workload 間隙數值。
        /// </summary>
        public static readonly DependencyProperty WorkloadGapValueProperty = DependencyProperty.Register(
            "WorkloadGapValue",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(10.0));

        /// <summary>
        /// DeltaTemperatureIntervalTitleProperty DependencyProperty
        /// 
        /// the title of delta temperature interval (緩衝溫度差異).
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalTitleProperty = DependencyProperty.Register(
            "DeltaTemperatureIntervalTitle",
            typeof(string),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata("Δ-Temperature Interval"));

        /// <summary>
        /// DeltaTemperatureIntervalProperty DependencyProperty
        /// 
        /// the delta temperature interval (緩衝溫度差異).
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalProperty = DependencyProperty.Register(
            "DeltaTemperatureInterval",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(3.0));

        /// <summary>
        /// OriginalDeltaTemperatureIntervalProperty DependencyProperty
        /// 
        /// the original delta temperature interval (原始的緩衝溫度差異).
        /// </summary>
        public static readonly DependencyProperty OriginalDeltaTemperatureIntervalProperty = DependencyProperty.Register(
            "OriginalDeltaTemperatureInterval",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(3.0));

        /// <summary>
        /// DeltaTemperatureIntervalVisibilityProperty DependencyProperty
        /// 
        /// the visibility of delta temperature interval (緩衝溫度差異).
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalVisibilityProperty = DependencyProperty.Register(
            "DeltaTemperatureIntervalVisibility",
            typeof(Visibility),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// DeltaTemperatureIntervalDescriptionProperty DependencyProperty
        /// 
        /// the description of delta temperature interval (緩衝溫度差異).
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalDescriptionProperty = DependencyProperty.Register(
            "DeltaTemperatureIntervalDescription",
            typeof(string),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata("Prevents abrupt speed changes due to slight changes in temperature."));

        /// <summary>
        /// AutoFanStopTitleProperty DependencyProperty
        /// 
        /// the title of auto-fan stop (自動停止風扇)
        /// </summary>
        public static readonly DependencyProperty AutoFanStopTitleProperty = DependencyProperty.Register(
            "AutoFanStopTitle",
            typeof(string),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata("Auto-Fan Stop"));

        /// <summary>
        /// AutoFanStopStatusProperty DependencyProperty
        /// 
        /// the status of auto-fan stop (自動停止風扇)
        /// </summary>
        public static readonly DependencyProperty AutoFanStopStatusProperty = DependencyProperty.Register(
            "AutoFanStopStatus",
            typeof(bool),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(false, OnAutoFanStopStatusChanged));

        /// <summary>
        /// AutoFanStopOriginalStatusProperty DependencyProperty
        /// 
        /// the original status of auto-fan stop (原始的自動停止風扇)
        /// </summary>
        public static readonly DependencyProperty AutoFanStopOriginalStatusProperty = DependencyProperty.Register(
            "AutoFanStopOriginalStatus",
            typeof(bool),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(false));

        /// <summary>
        /// IsEnabledAutoFanStopStatusProperty DependencyProperty
        /// 
        /// the enabled status of auto-fan stop (啟用自動停止風扇)
        /// </summary>
        public static readonly DependencyProperty IsEnabledAutoFanStopStatusProperty = DependencyProperty.Register(
            "IsEnabledAutoFanStopStatus",
            typeof(bool),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(false));

        /// <summary>
        /// AutoFanStopStatusVisibilityProperty DependencyProperty
        /// 
        /// the visibility of auto-fan stop (自動停止風扇)
        /// </summary>
        public static readonly DependencyProperty AutoFanStopStatusVisibilityProperty = DependencyProperty.Register(
            "AutoFanStopStatusVisibility",
            typeof(Visibility),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// AutoFanStopDescriptionProperty DependencyProperty
        /// 
        /// the description of auto-fan stop (自動停止風扇)
        /// </summary>
        public static readonly DependencyProperty AutoFanStopDescriptionProperty = DependencyProperty.Register(
            "AutoFanStopDescription",
            typeof(string),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata("Allows the system fans to stop or run at idle when the temperature source drops below the minimum temperature setting."));

        /// <summary>
        /// PlotModelProperty DependencyProperty
        /// 
        /// the plot model
        /// </summary>
        public static readonly DependencyProperty PlotModelProperty = DependencyProperty.Register(
            "PlotModel",
            typeof(PlotModel),
            typeof(SmartFanStairStepPlotModel),
            null);

        /// <summary>
        /// LineSeriesColorProperty DependencyProperty
        /// 
        /// the line series of line color
        /// </summary>
        public static readonly DependencyProperty LineSeriesColorProperty = DependencyProperty.Register(
            "LineSeriesColor",
            typeof(Color),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(Colors.SkyBlue, OnLineSeriesColorChanged));

        /// <summary>
        /// LineSeriesMarkerSizeProperty DependencyProperty
        /// 
        /// the line series of marker size
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerSizeProperty = DependencyProperty.Register(
            "LineSeriesMarkerSize",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(6.0, OnLineSeriesMarkerSizeChanged));

        /// <summary>
        /// LineSeriesMarkerStrokeProperty DependencyProperty
        /// 
        /// the stroke of line series of marker
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerStrokeProperty = DependencyProperty.Register(
            "LineSeriesMarkerStroke",
            typeof(Color),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(Colors.SkyBlue, OnLineSeriesMarkerStrokeChanged));

        /// <summary>
        /// LineSeriesMarkerFillProperty DependencyProperty
        /// 
        /// the marker fill of line series
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerFillProperty = DependencyProperty.Register(
            "LineSeriesMarkerFill",
            typeof(Color),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(Colors.White, OnLineSeriesMarkerFillChanged));

        /// <summary>
        /// TitleOfLinearAxisXProperty DependencyProperty
        /// 
        /// the name of x-coordinate.
        /// </summary>
        public static readonly DependencyProperty TitleOfLinearAxisXProperty = DependencyProperty.Register(
            "TitleOfLinearAxisX",
            typeof(string),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata("Temperature", OnTitleOfLinearAxisXChanged));

        /// <summary>
        /// TitleOfLinearAxisYProperty DependencyProperty
        /// 
        /// the name of y-coordinate
        /// </summary>
        public static readonly DependencyProperty TitleOfLinearAxisYProperty = DependencyProperty.Register(
            "TitleOfLinearAxisY",
            typeof(string),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata("Workload", OnTitleOfLinearAxisYChanged));

        /// <summary>
        /// RestrictAxisYMinimumValueFlagProperty DependencyProperty
        /// 
        /// the flag for restricting the minimum value on y-coordinate.
        /// </summary>
        public static readonly DependencyProperty RestrictAxisYMinimumValueFlagProperty = DependencyProperty.Register(
            "RestrictAxisYMinimumValueFlag",
            typeof(bool),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(false));

        /// <summary>
        /// RestrictAxisYMinimumValueProperty DependencyProperty
        /// 
        /// the mininum vlaue for restricting the minimum value on y-coordinate.
        /// </summary>
        public static readonly DependencyProperty RestrictAxisYMinimumValueProperty = DependencyProperty.Register(
            "RestrictAxisYMinimumValue",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(0.0));

        /// <summary>
        /// RestrictBoundaryValueOnYaxisFlagProperty DependencyProperty
        /// 
        /// the flag for restricting the boundary vlaue on y-coordinate.
        /// </summary>
        public static readonly DependencyProperty RestrictBoundaryValueOnYaxisFlagProperty = DependencyProperty.Register(
            "RestrictBoundaryValueOnYaxisFlag",
            typeof(bool),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(false));

        /// <summary>
        /// MaximumSlopeProperty DependencyProperty
        /// 
        /// the maximum slope
        /// </summary>
        public static readonly DependencyProperty MaximumSlopeProperty = DependencyProperty.Register(
            "MaximumSlope",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(6.0));

        /// <summary>
        /// MinimumSlopeProperty DependencyProperty
        /// 
        /// the minimum slope
        /// </summary>
        public static readonly DependencyProperty MinimumSlopeProperty = DependencyProperty.Register(
            "MinimumSlope",
            typeof(double),
            typeof(SmartFanStairStepPlotModel),
            new PropertyMetadata(0.0));
        #endregion
    }
}
