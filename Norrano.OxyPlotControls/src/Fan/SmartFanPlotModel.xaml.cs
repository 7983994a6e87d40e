/*
 * Hosts an OxyPlot chart whose draggable line maps temperature (X) to workload percent (Y), and
 * keeps a hidden dashed copy of the last saved curve beside it. The constructor builds the plot
 * model once and records where its axes, series and annotations sit in the Index* properties;
 * every later method finds those items through the indexes. Callers load a Celsius list with
 * Setup, read it back with Get, and commit or revert edits with Setup(bool). Mouse handlers on the
 * editable series snap and constrain each dragged point, recolour the top colour-band axis and
 * raise Changed. Dependency property callbacks pass unit, colour, title and live temperature
 * changes into the model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Linq;
using System.ComponentModel;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Annotations;
using OxyPlot.Series;

using Norrano.OxyPlotControls.Data;
using Norrano.OxyPlotControls.Data.Chart;
using Norrano.OxyPlotControls.Data.Fan;
using Norrano.Globalization.Temperature;
using Norrano.Maths;

namespace Norrano.OxyPlotControls.Fan
{
    /// <summary>
    /// SmartFanPlotModel.xaml 的互動邏輯
    /// </summary>
    public partial class SmartFanPlotModel : UserControl
    {
        /// <summary>
        /// Builds the plot model before any Index* value is used, because CreatePlotModel is what
        /// fills those indexes. The -1 values set first are the "not found" marker that every guard
        /// in this class tests. TemperatureUnit still holds its Celsius default at this point, so
        /// the first axes, limits and default points are always built for Celsius. A later unit
        /// change converts them through OnTemperatureUnitChanged.
        /// </summary>
        public SmartFanPlotModel()
        {
            InitializeComponent();

            HasLoaded = false;

            // XAxisEvent makes AdjustDataPoint push odd rounded coordinates up to the next even
            // number while a point is dragged, so dragged points land on even grid values.
            CoordinateNumberFlags = CoordinateNumberRules.XAxisEvent;

            // -1 means no point is being dragged. LineSeries_MouseDown sets a real index and
            // LineSeries_MouseUp puts -1 back. LineSeries_MouseMove moves nothing while the value
            // stays negative.
            IndexOfPointToMove = -1;

            // Axis, annotation and series indexes start at -1, so any call that reaches the guards
            // before CreatePlotModel has recorded them returns early instead of indexing the
            // collections.
            IndexOfLinearAxisX = -1;
            IndexOfLinearAxisY = -1;

            IndexOfLineAnnotationX = -1;
            IndexOfLineAnnotationY = -1;

            IndexOfTemperaturePointAnnotation = -1;

            IndexOfRangeColorAxis = -1;

            IndexOfFanControlLineSeries = -1;
            IndexOfOriginalFanControlLineSeries = -1;

            // Limits start in Celsius to match the default unit. HandleTemperatureUnit rewrites
            // them, together with TemperatureGapValue, whenever the unit changes.
            TemperatureValue4LowerLimit = VAL_XAXIS_ZERO_CELSIUS_UNIT;
            TemperatureValue4UpperLimit = VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT;

            // Empty title and subtitle leave the model without a heading, because CreatePlotModel
            // only assigns text that is not blank.
            PlotModel = CreatePlotModel(string.Empty, string.Empty);
            if (PlotModel is null)
            {
                return;
            }

            // A fresh controller binds mouse-enter to hover tracking, so the tracker follows
            // points without a click. A left press within reach of a point on the editable series
            // is taken over by LineSeries_MouseDown, which marks it handled.
            PlotController lPlotController = new PlotController();
            lPlotController.BindMouseEnter(PlotCommands.HoverPointsOnlyTrack);

            oxyPlotView.Controller = lPlotController;

            // The Loaded handler writes the Δ-interval label once the visual tree is ready.
            Loaded += SmartFanPlotModel_Loaded;
        }



        /// <summary>
        /// Workload scale in percent. SetupLinearAxisY turns these values into an axis from -2 to
        /// 110 with major steps of 20 and minor steps of 10.
        /// </summary>
        private const int VAL_YAXIS_MAXIMUM = 100;
        private const int VAL_YAXIS_MINIMUM = 10;

        /// <summary>
        /// Lowest curve temperature for each unit. Points 0 and 1 are pinned to this X when auto
        /// fan stop is off, and CheckPoints4AutoFanStop compares the first point against it.
        /// </summary>
        private const int VAL_XAXIS_ZERO_FAHRENHEIT_UNIT = 32;
        private const int VAL_XAXIS_ZERO_CELSIUS_UNIT = 0;
        /// <summary>
        /// Highest curve temperature for each unit. Through TemperatureValue4UpperLimit,
        /// AdjustCoordinatesTable always puts the last point at this X with a workload of 100.
        /// </summary>
        private const int VAL_XAXIS_UPPER_LIMIT_FAHRENHEIT_UNIT = 212;
        private const int VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT = 100;

        /// <summary>
        /// Minimum X distance kept between neighbouring points while dragging.
        /// HandleTemperatureUnit copies the value for the active unit into TemperatureGapValue.
        /// </summary>
        private const int VAL_XAXIS_TEMPERATURE_GAP_FAHRENHEIT_UNIT = 12;
        private const int VAL_XAXIS_TEMPERATURE_GAP_CELSIUS_UNIT = 4;

        /// <summary>
        /// Smallest point count that Setup accepts and that the drag rules work on. The default
        /// curve built in CreatePlotModel has eight points.
        /// </summary>
        private const int VAL_CURRENT_AMOUNT_WITH_4_KNOTS = 6;
        /// <summary>
        /// Lower bound for the size of the live temperature marker, which otherwise takes
        /// LineSeriesMarkerSize.
        /// </summary>
        private const double VAL_POINT_SIZE_OF_ANNOTATION = 4.0;

        /// <summary>
        /// Raised through OnChanged in three cases: after a drag ends, when the slider rewrites the
        /// Δ-interval label, and (deferred on the dispatcher) when turning auto fan stop off moves
        /// the first two points.
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// Set by the first Loaded event and never cleared, so loading the control again does not
        /// repeat the start-up work.
        /// </summary>
        public bool HasLoaded { get; protected set; }
        public CoordinateNumberRules CoordinateNumberFlags { get; set; }
        #region Dependency Properties

        /// <summary>
        /// TemperatureUnitProperty相依屬性，TemperatureUnits型別。
        /// </summary>
        public static readonly DependencyProperty TemperatureUnitProperty =
            DependencyProperty.Register(nameof(TemperatureUnit), typeof(TemperatureUnits), typeof(SmartFanPlotModel), new PropertyMetadata(TemperatureUnits.CelsiusUnit, OnTemperatureUnitChanged));



        /// <summary>
        /// TemperatureValueProperty相依屬性，雙精度浮點數。
        /// </summary>
        public static readonly DependencyProperty TemperatureValueProperty =
            DependencyProperty.Register(nameof(TemperatureValue), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata(0.0, OnTemperatureValueChanged));



        /// <summary>
        /// TemperatureGapValueProperty相依屬性，雙精度浮點數。
        /// </summary>
        public static readonly DependencyProperty TemperatureGapValueProperty =
            DependencyProperty.Register(nameof(TemperatureGapValue), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata((double)VAL_XAXIS_TEMPERATURE_GAP_CELSIUS_UNIT));

        /// <summary>
        /// Workload間隙數值(預設值為10)
        /// </summary>
        public static readonly DependencyProperty WorkloadGapValueProperty =
            DependencyProperty.Register(nameof(WorkloadGapValue), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata((double)10.0f));


        #endregion

        #region Property
        /// <summary>
        /// The unit in which X values, axis limits and gaps are held inside the plot. Setup, Get
        /// and TemperatureValue still use Celsius, and the control converts at those boundaries.
        /// Changing the unit runs OnTemperatureUnitChanged, which converts both series in place.
        /// </summary>
        [Description("溫度單位，預設值為TemperatureUnits.CelsiusUnit。")]
        [Category("Temperature")]
        public TemperatureUnits TemperatureUnit
        {
            get
            {
                return (TemperatureUnits)this.GetValue(TemperatureUnitProperty);
            }

            set
            {
                this.SetValue(TemperatureUnitProperty, value);
            }
        }


        /// <summary>
        /// The live temperature in Celsius. OnTemperatureValueChanged converts it to Fahrenheit
        /// when needed and moves the point annotation onto the saved curve at that temperature.
        /// </summary>
        [Description("溫度數值。")]
        [Category("Temperature")]
        public double TemperatureValue
        {
            get
            {
                return (double)this.GetValue(TemperatureValueProperty);
            }

            set
            {
                this.SetValue(TemperatureValueProperty, value);
            }
        }

        /// <summary>
        /// The minimum gap between neighbouring X values, used by every AdjustCoordinates method.
        /// Its default matches the Celsius gap, and any unit change overwrites a value set by the
        /// host.
        /// </summary>
        [Description("溫度間隙數值。")]
        [Category("Temperature")]
        public double TemperatureGapValue
        {
            get
            {
                return (double)this.GetValue(TemperatureGapValueProperty);
            }

            set
            {
                this.SetValue(TemperatureGapValueProperty, value);
            }
        }

        /// <summary>
        /// The lowest workload that points 1 and 2 may be dragged to. AdjustCoordinates4Index1 and
        /// AdjustCoordinates4Index2 raise smaller Y values to it.
        /// </summary>
        [Description("Workload間隙數值，預設值為10。")]
        [Category("Temperature")]
        public double WorkloadGapValue
        {
            get
            {
                return (double)this.GetValue(WorkloadGapValueProperty);
            }

            set
            {
                this.SetValue(WorkloadGapValueProperty, value);
            }
        }

        /// <summary>
        /// Clamp floor for the X of points 0 and 1 while auto fan stop is on. Only the constructor
        /// and HandleTemperatureUnit write it.
        /// </summary>
        [Description("溫度下限值，攝氏預設值為0；華氏預設值為32。")]
        [Category("Temperature")]
        public double TemperatureValue4LowerLimit
        {
            get; protected set;
        }

        /// <summary>
        /// X given to the last point whenever that point is dragged. During a drag, no crosshair is
        /// drawn for a point at or beyond this value.
        /// </summary>
        [Description("溫度上限值，攝氏預設值為100；華氏預設值為212。")]
        [Category("Temperature")]
        public double TemperatureValue4UpperLimit
        {
            get; protected set;
        }
        #endregion

        #region Delta Temperature Interval 相依屬性

        /// <summary>
        /// 緩衝溫度相依屬性
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalTitleProperty =
            DependencyProperty.Register(nameof(DeltaTemperatureIntervalTitle), typeof(string), typeof(SmartFanPlotModel), new PropertyMetadata("Δ-Temperature Interval"));



        /// <summary>
        /// 緩衝溫度相依屬性
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalProperty =
            DependencyProperty.Register(nameof(DeltaTemperatureInterval), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata((double)3.0f));

        /// <summary>
        /// 緩衝溫度相依屬性
        /// </summary>
        public static readonly DependencyProperty OriginalDeltaTemperatureIntervalProperty =
            DependencyProperty.Register(nameof(OriginalDeltaTemperatureInterval), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata((double)3.0f));
        /// <summary>
        /// 緩衝溫度的DeltaTemperatureIntervalVisibilityProperty相依屬性，Visibility型別。
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalVisibilityProperty =
            DependencyProperty.Register(nameof(DeltaTemperatureIntervalVisibility), typeof(Visibility), typeof(SmartFanPlotModel), new PropertyMetadata(Visibility.Visible));


        /// <summary>
        /// 緩衝溫度描述的DeltaTemperatureIntervalDescriptionProperty相依屬性，字串型別。
        /// </summary>
        public static readonly DependencyProperty DeltaTemperatureIntervalDescriptionProperty =
            DependencyProperty.Register(nameof(DeltaTemperatureIntervalDescription), typeof(string), typeof(SmartFanPlotModel), new PropertyMetadata("Prevents abrupt speed changes due to slight changes in temperature."));

        #endregion Delta Temperature Interval 相依屬性

        #region property Delta Temperature Interval
        [Description("緩衝溫度的標題。")]
        [Category("Delta Temperature Interval")]
        public string DeltaTemperatureIntervalTitle
        {
            get
            {
                return (string)this.GetValue(DeltaTemperatureIntervalTitleProperty);
            }

            set
            {
                this.SetValue(DeltaTemperatureIntervalTitleProperty, value);
            }
        }

        /// <summary>
        /// The hysteresis setting, bound two-way to the slider (0 to 10, whole steps). IsChanged
        /// compares it with OriginalDeltaTemperatureInterval.
        /// </summary>
        [Description("緩衝溫度(預設為3)。")]
        [Category("Delta Temperature Interval")]
        public double DeltaTemperatureInterval
        {
            get
            {
                return (double)this.GetValue(DeltaTemperatureIntervalProperty);
            }

            set
            {
                this.SetValue(DeltaTemperatureIntervalProperty, value);
            }
        }

        /// <summary>
        /// Saved hysteresis value. Setup stores the loaded value here, Setup(false) copies the
        /// current value in, and Setup(true) restores the current value from it.
        /// </summary>
        [Description("原始的緩衝溫度(預設為3)。")]
        [Category("Delta Temperature Interval")]
        public double OriginalDeltaTemperatureInterval
        {
            get
            {
                return (double)this.GetValue(OriginalDeltaTemperatureIntervalProperty);
            }

            set
            {
                this.SetValue(OriginalDeltaTemperatureIntervalProperty, value);
            }
        }

        [Description("緩衝溫度元件的顯示狀態。")]
        [Category("Delta Temperature Interval")]
        public Visibility DeltaTemperatureIntervalVisibility
        {
            get
            {
                return (Visibility)this.GetValue(DeltaTemperatureIntervalVisibilityProperty);
            }

            set
            {
                this.SetValue(DeltaTemperatureIntervalVisibilityProperty, value);
            }
        }

        [Description("緩衝溫度的描述。")]
        [Category("Delta Temperature Interval")]
        public string DeltaTemperatureIntervalDescription
        {
            get
            {
                return (string)this.GetValue(DeltaTemperatureIntervalDescriptionProperty);
            }

            set
            {
                this.SetValue(DeltaTemperatureIntervalDescriptionProperty, value);
            }
        }
        #endregion

        #region Auto-Fan Stop 相依屬性

        /// <summary>
        /// 風扇自動停止的AutoFanStopTitleProperty相依屬性，字串型別。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopTitleProperty =
            DependencyProperty.Register(nameof(AutoFanStopTitle), typeof(string), typeof(SmartFanPlotModel), new PropertyMetadata("Auto-Fan Stop"));



        /// <summary>
        /// 風扇自動停止的AutoFanStopStatusProperty相依屬性，邏輯型別。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopStatusProperty =
            DependencyProperty.Register(nameof(AutoFanStopStatus), typeof(bool), typeof(SmartFanPlotModel), new PropertyMetadata(false, OnAutoFanStopStatusChanged));

        /// <summary>
        /// 風扇自動停止的原始的AutoFanStopOriginalStatusProperty相依屬性，邏輯型別。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopOriginalStatusProperty =
            DependencyProperty.Register(nameof(AutoFanStopOriginalStatus), typeof(bool), typeof(SmartFanPlotModel), new PropertyMetadata(false));

        /// <summary>
        /// 風扇自動停止的啟用的IsEnabledAutoFanStopStatusProperty相依屬性，邏輯型別。
        /// </summary>
        public static readonly DependencyProperty IsEnabledAutoFanStopStatusProperty =
            DependencyProperty.Register(nameof(IsEnabledAutoFanStopStatus), typeof(bool), typeof(SmartFanPlotModel), new PropertyMetadata(false));


        /// <summary>
        /// 風扇自動停止的AutoFanStopStatusVisibilityProperty相依屬性，Visibility型別。
        /// </summary>
        public static readonly DependencyProperty AutoFanStopStatusVisibilityProperty =
            DependencyProperty.Register(nameof(AutoFanStopStatusVisibility), typeof(Visibility), typeof(SmartFanPlotModel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 風扇自動停止的描述
        /// </summary>
        public static readonly DependencyProperty AutoFanStopDescriptionProperty =
            DependencyProperty.Register(nameof(AutoFanStopDescription), typeof(string), typeof(SmartFanPlotModel), new PropertyMetadata("Allows the system fans to stop or run at idle when the temperature source drops below the minimum temperature setting."));

        #endregion Auto-Fan Stop 相依屬性

        #region property Auto-Fan Stop
        [Description("風扇自動停止的標題。")]
        [Category("Auto-Fan Stop")]
        public string AutoFanStopTitle
        {
            get
            {
                return (string)this.GetValue(AutoFanStopTitleProperty);
            }

            set
            {
                this.SetValue(AutoFanStopTitleProperty, value);
            }
        }

        /// <summary>
        /// Bound two-way to the check box. Only a change to false alters the curve:
        /// HandleOnAutoFanStopStatus then pins the first two points at the unit's zero. While the
        /// value is true, AdjustCoordinates4Index0 and AdjustCoordinates4Index1 let those points
        /// move right of the zero.
        /// </summary>
        [Description("風扇自動停止的旗標，預設值為false。")]
        [Category("Auto-Fan Stop")]
        public bool AutoFanStopStatus
        {
            get
            {
                return (bool)this.GetValue(AutoFanStopStatusProperty);
            }

            set
            {
                this.SetValue(AutoFanStopStatusProperty, value);
            }
        }

        /// <summary>
        /// Saved auto fan stop state. Setup derives it from whether the first loaded point lies
        /// above the unit's zero, and Setup(bool) exchanges it with AutoFanStopStatus in the chosen
        /// direction.
        /// </summary>
        [Description("原始的風扇自動停止的旗標，預設值為false。")]
        [Category("Auto-Fan Stop")]
        public bool AutoFanStopOriginalStatus
        {
            get
            {
                return (bool)this.GetValue(AutoFanStopOriginalStatusProperty);
            }

            set
            {
                this.SetValue(AutoFanStopOriginalStatusProperty, value);
            }
        }

        /// <summary>
        /// Drives the check box's IsEnabled. Its default of false keeps the box disabled until the
        /// host turns it on.
        /// </summary>
        [Description("風扇自動停止的啟用的值。預設值為false。")]
        [Category("Auto-Fan Stop")]
        public bool IsEnabledAutoFanStopStatus
        {
            get
            {
                return (bool)this.GetValue(IsEnabledAutoFanStopStatusProperty);
            }

            set
            {
                this.SetValue(IsEnabledAutoFanStopStatusProperty, value);
            }
        }

        [Description("Auto-Fan Stop Status元件的顯示狀態。")]
        [Category("Auto-Fan Stop")]
        public Visibility AutoFanStopStatusVisibility
        {
            get
            {
                return (Visibility)this.GetValue(AutoFanStopStatusVisibilityProperty);
            }

            set
            {
                this.SetValue(AutoFanStopStatusVisibilityProperty, value);
            }
        }

        [Description("風扇自動停止的描述。")]
        [Category("Auto-Fan Stop")]
        public string AutoFanStopDescription
        {
            get
            {
                return (string)this.GetValue(AutoFanStopDescriptionProperty);
            }

            set
            {
                this.SetValue(AutoFanStopDescriptionProperty, value);
            }
        }
        #endregion

        #region Plot 相依屬性


        /// <summary>
        /// 風扇曲線的PlotModel相依屬性，PlotModel型別。
        /// </summary>
        public static readonly DependencyProperty PlotModelProperty =
            DependencyProperty.Register(nameof(PlotModel), typeof(PlotModel), typeof(SmartFanPlotModel));


        /// <summary>
        /// 風扇曲線的LineSeriesColorProperty相依屬性，Color型別。
        /// </summary>
        public static readonly DependencyProperty LineSeriesColorProperty =
            DependencyProperty.Register(nameof(LineSeriesColor), typeof(Color), typeof(SmartFanPlotModel), new PropertyMetadata(System.Windows.Media.Colors.SkyBlue, OnLineSeriesColorChanged));



        /// <summary>
        /// 風扇曲線的LineSeriesMarkerSizeProperty相依屬性，雙精度浮點數型別。
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerSizeProperty =
            DependencyProperty.Register(nameof(LineSeriesMarkerSize), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata(6.0, OnLineSeriesMarkerSizeChanged));


        /// <summary>
        /// 風扇曲線的LineSeriesMarkerStrokeProperty相依屬性，Color型別。
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerStrokeProperty =
            DependencyProperty.Register(nameof(LineSeriesMarkerStroke), typeof(Color), typeof(SmartFanPlotModel), new PropertyMetadata(System.Windows.Media.Colors.SkyBlue, OnLineSeriesMarkerStrokeChanged));

        /// <summary>
        /// 風扇曲線的LineSeriesMarkerFillProperty相依屬性，Color型別。
        /// </summary>
        public static readonly DependencyProperty LineSeriesMarkerFillProperty =
            DependencyProperty.Register(nameof(LineSeriesMarkerFill), typeof(Color), typeof(SmartFanPlotModel), new PropertyMetadata(System.Windows.Media.Colors.White, OnLineSeriesMarkerFillChanged));


        /// <summary>
        /// X-LinearAxis的標題。
        /// </summary>
        public static readonly DependencyProperty TitleOfLinearAxisXProperty =
            DependencyProperty.Register(nameof(TitleOfLinearAxisX), typeof(string), typeof(SmartFanPlotModel), new PropertyMetadata("Temperature", OnTitleOfLinearAxisXChanged));

        /// <summary>
        /// Y-LinearAxis的標題。
        /// </summary>
        public static readonly DependencyProperty TitleOfLinearAxisYProperty =
            DependencyProperty.Register(nameof(TitleOfLinearAxisY), typeof(string), typeof(SmartFanPlotModel), new PropertyMetadata("Workload", OnTitleOfLinearAxisYChanged));


        /// <summary>
        /// 限制Y-座標的最小數值的旗標。
        /// </summary>
        public static readonly DependencyProperty RestrictAxisYMinimumValueFlagProperty =
            DependencyProperty.Register(nameof(RestrictAxisYMinimumValueFlag), typeof(bool), typeof(SmartFanPlotModel),
                new PropertyMetadata(false));


        /// <summary>
        /// 限制Y-座標的最小數值。
        /// </summary>
        public static readonly DependencyProperty RestrictAxisYMinimumValueProperty =
            DependencyProperty.Register(nameof(RestrictAxisYMinimumValue), typeof(double), typeof(SmartFanPlotModel),
                new PropertyMetadata((double)0.0f));

        /// <summary>
        /// Slope最大數值。
        /// </summary>
        public static readonly DependencyProperty MaximumSlopeProperty =
            DependencyProperty.Register(nameof(MaximumSlope), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata(6.0));

        /// <summary>
        /// Slope最小數值。
        /// </summary>
        public static readonly DependencyProperty MinimumSlopeProperty =
            DependencyProperty.Register(nameof(MinimumSlope), typeof(double), typeof(SmartFanPlotModel), new PropertyMetadata(0.0));

        #endregion

        #region Plot 有關相依屬性
        #region property Plot
        /// <summary>
        /// The model that oxyPlotView shows through the XAML binding. The constructor sets it once,
        /// and every Index* property is a position inside this model's Axes, Series and
        /// Annotations.
        /// </summary>
        [Description("PlotModel物件。")]
        [Category("Plot")]
        public PlotModel PlotModel
        {
            get
            {
                return (PlotModel)this.GetValue(PlotModelProperty);
            }

            set
            {
                this.SetValue(PlotModelProperty, value);
            }
        }

        /// <summary>
        /// Colour of the editable line and of both crosshair annotations. CreatePlotModel also
        /// reads it once to fill the temperature marker.
        /// </summary>
        [Description("LineSeries的線條顏色，預設值為Colors.SkyBlue。")]
        [Category("Plot")]
        public Color LineSeriesColor
        {
            get
            {
                return (Color)this.GetValue(LineSeriesColorProperty);
            }

            set
            {
                this.SetValue(LineSeriesColorProperty, value);
            }
        }

        /// <summary>
        /// Marker size of the editable series. When the temperature marker is created, it copies
        /// this size if it is larger than VAL_POINT_SIZE_OF_ANNOTATION.
        /// </summary>
        [Description("LineSeries記號的尺寸，預設值為6。")]
        [Category("Plot")]
        public double LineSeriesMarkerSize
        {
            get
            {
                return (double)this.GetValue(LineSeriesMarkerSizeProperty);
            }

            set
            {
                this.SetValue(LineSeriesMarkerSizeProperty, value);
            }
        }

        /// <summary>
        /// Ring colour of the editable series' markers. A change also recolours the temperature
        /// marker's stroke and fill.
        /// </summary>
        [Description("LineSeries記號的外圈的顏色，預設值為Colors.SkyBlue。")]
        [Category("Plot")]
        public Color LineSeriesMarkerStroke
        {
            get
            {
                return (Color)this.GetValue(LineSeriesMarkerStrokeProperty);
            }

            set
            {
                this.SetValue(LineSeriesMarkerStrokeProperty, value);
            }
        }

        [Description("LineSeries記號的內圈的顏色，預設值為Colors.White。")]
        [Category("Plot")]
        public Color LineSeriesMarkerFill
        {
            get
            {
                return (Color)this.GetValue(LineSeriesMarkerFillProperty);
            }

            set
            {
                this.SetValue(LineSeriesMarkerFillProperty, value);
            }
        }

        /// <summary>
        /// Index of the point under the mouse while a drag is in progress, or -1 when no drag is
        /// active.
        /// </summary>
        [Description("記號的索引編號，預設值為-1。")]
        [Category("Plot")]
        public int IndexOfPointToMove
        {
            get;set;
        }
        /// <summary>
        /// Position of the editable series in PlotModel.Series, recorded by CreatePlotModel (0 in
        /// the model it builds).
        /// </summary>
        [Description("設定風扇曲線LineSeries的索引編號，預設值為0。")]
        [Category("Plot")]
        public int IndexOfFanControlLineSeries
        { 
            get; set;
        }
        /// <summary>
        /// Position of the dashed saved-curve series, recorded by CreatePlotModel (1 in the model
        /// it builds).
        /// </summary>
        [Description("原始的設定風扇曲線LineSeries的索引編號，預設值為0。")]
        [Category("Plot")]
        public int IndexOfOriginalFanControlLineSeries
        {
            get; set;
        }

        /// <summary>
        /// Positions in PlotModel.Axes recorded by CreatePlotModel: the temperature axis is added
        /// first and the workload axis second.
        /// </summary>
        [Description("X-LinearAxis的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLinearAxisX
        {
            get; set;
        }
        [Description("Y-LinearAxis的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLinearAxisY
        {
            get; set;
        }

        /// <summary>
        /// Position of the colour-band axis, which CreatePlotModel adds last. It stays -1 when
        /// bAddRangeColorAxis is false, and then every colour refresh returns early.
        /// </summary>
        [Description("X-RangeColorAxis的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfRangeColorAxis
        {
            get; set;
        }

        /// <summary>
        /// Title of the temperature axis. OnTitleOfLinearAxisXChanged falls back to
        /// SmartFanPlotModelText.STR_TITLE_TEMPERATURE when given blank text.
        /// </summary>
        [Description("X-LinearAxis的標題，預設值為Temperature。")]
        [Category("Plot")]
        public string TitleOfLinearAxisX
        {
            get
            {
                return (string)this.GetValue(TitleOfLinearAxisXProperty);
            }

            set
            {
                this.SetValue(TitleOfLinearAxisXProperty, value);
            }
        }

        [Description("Y-LinearAxis的標題，預設值為Power Duty。")]
        [Category("Plot")]
        public string TitleOfLinearAxisY
        {
            get
            {
                return (string)this.GetValue(TitleOfLinearAxisYProperty);
            }

            set
            {
                this.SetValue(TitleOfLinearAxisYProperty, value);
            }
        }


        /// <summary>
        /// Enables RestrictMinimumValueOnYaxis4CoordinatesTable, which lifts points 1 and 2 to
        /// RestrictAxisYMinimumValue after each drag step. The four-argument Setup sets both this
        /// flag and that value from its arguments.
        /// </summary>
        [Description("限制Y-座標的最小數值的旗標，預設值為false。")]
        [Category("Plot")]
        public bool RestrictAxisYMinimumValueFlag
        {
            get
            {
                return (bool)this.GetValue(RestrictAxisYMinimumValueFlagProperty);
            }

            set
            {
                this.SetValue(RestrictAxisYMinimumValueFlagProperty, value);
            }
        }

        [Description("限制Y-座標的最小數值，預設值為0。")]
        [Category("Plot")]
        public double RestrictAxisYMinimumValue
        {
            get
            {
                return (double)this.GetValue(RestrictAxisYMinimumValueProperty);
            }

            set
            {
                this.SetValue(RestrictAxisYMinimumValueProperty, value);
            }
        }

        /// <summary>
        /// Positions of the vertical and horizontal crosshair lines in PlotModel.Annotations (0 and
        /// 1 in the model that is built).
        /// </summary>
        [Description("X-LineAnnotation的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLineAnnotationX
        {
            get; set;
        }
        [Description("Y-LineAnnotation的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfLineAnnotationY
        {
            get; set;
        }

        /// <summary>
        /// Position of the live temperature PointAnnotation, which is added after the two crosshair
        /// lines.
        /// </summary>
        [Description("溫度PointAnnotation的索引號碼，預設值為0。")]
        [Category("Plot")]
        public int IndexOfTemperaturePointAnnotation
        {
            get; set;
        }

        /// <summary>
        /// Upper bound for segment slopes, checked while dragging point 2 and later points. A value
        /// of zero or less turns every slope check off, because each check first tests
        /// tmpMaximumSlope &gt; 0.
        /// </summary>
        [Description("Slope最大數值，預設值為6。")]
        [Category("Plot")]
        public double MaximumSlope
        {
            get
            {
                return (double)this.GetValue(MaximumSlopeProperty);
            }

            set
            {
                this.SetValue(MaximumSlopeProperty, value);
            }
        }

        [Description("Slope最大數值，預設值為0。")]
        [Category("Plot")]
        public double MinimumSlope
        {
            get
            {
                return (double)this.GetValue(MinimumSlopeProperty);
            }

            set
            {
                this.SetValue(MinimumSlopeProperty, value);
            }
        }
        #endregion
        #endregion

        #region Public Function
        /// <summary>
        /// Loads a curve with no workload floor. The hysteresis defaults to 1 here, not to the
        /// property's default of 3.
        /// </summary>
        public void Setup(List<WorkloadTemperaturePair> newCoordinates, double newDeltaTemperatureInterval = 1f)
        {
            Setup(newCoordinates, newDeltaTemperatureInterval, false, 0.0f);
        }

        /// <summary>
        /// Replaces the editable curve with a Celsius list and makes it the saved curve as well. It
        /// also resets the hysteresis, auto fan stop and workload-floor settings. The caller's list
        /// is sorted in place. Any failed guard returns without touching the plot, so a list with
        /// fewer than six points is ignored.
        /// </summary>
        public void Setup(List<WorkloadTemperaturePair> newCoordinates, double newDeltaTemperatureInterval,  bool bRestrictAxisYMinimumValueFlag, double newRestrictAxisYMinimumValue)
        {
            LineSeries targetFanControlLineSeries = null;
            double tmpConvertedTemperatureValue = 0.0f;

            // Every guard below returns before the plot is touched, so an invalid call leaves both
            // curves and all settings as they were.
            if (newCoordinates is null)
            {
                return;
            }

            if (newCoordinates.Count < VAL_CURRENT_AMOUNT_WITH_4_KNOTS)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries >= PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            // Emptying the points first means Points afterwards holds exactly the sorted input, in
            // order.
            if (targetFanControlLineSeries.Points.Count > 0)
            {
                targetFanControlLineSeries.Points.Clear();
            }

            // The index-based drag rules rely on this sort: point 0 is the lowest temperature and
            // the last point is the highest. Example: pairs at 60, 0 and 30 end up in the order 0,
            // 30, 60.
            newCoordinates.Sort((WorkloadTemperaturePair s1, WorkloadTemperaturePair s2) =>
            {
                return s1.Temperature.CompareTo(s2.Temperature);
            });

            foreach (WorkloadTemperaturePair workloadTemperaturePair in newCoordinates)
            {
                // Input is in Celsius. In Fahrenheit mode each X is passed through
                // CelsiusToFahrenheit so it matches the axis built for that unit.
                if (TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    tmpConvertedTemperatureValue = TemperatureUnitConverter.CelsiusToFahrenheit(workloadTemperaturePair.Temperature);
                }
                else
                {
                    tmpConvertedTemperatureValue = workloadTemperaturePair.Temperature;
                }

                targetFanControlLineSeries.Points.Add(new DataPoint(tmpConvertedTemperatureValue, workloadTemperaturePair.Workload));
            }

            // The saved series is cleared and refilled from the new points, so IsChanged and the
            // dashed overlay compare against this load.
            RefreshOriginalDataPoints(targetFanControlLineSeries.Points, true);
            RefreshColor4RangeColorAxis(targetFanControlLineSeries.Points);
            ShowOriginalFanControlLineSeries(false);
            // Auto fan stop counts as on when the first point starts above the unit's zero.
            // Example: Celsius points starting at (30, 0) give true, and points starting at (0, 0)
            // give false. The AutoFanStopStatus callback runs only when the value really changes,
            // and a change to false pins points 0 and 1 at the zero.
            AutoFanStopOriginalStatus = CheckPoints4AutoFanStop(TemperatureUnit, targetFanControlLineSeries.Points);
            AutoFanStopStatus = AutoFanStopOriginalStatus;

            oxyPlotView.InvalidatePlot(false);

            // Through the two-way slider binding, a value that differs from the slider's current
            // one fires the slider's ValueChanged, which can raise Changed before Setup returns.
            DeltaTemperatureInterval = newDeltaTemperatureInterval;
            OriginalDeltaTemperatureInterval = newDeltaTemperatureInterval;
            RestrictAxisYMinimumValueFlag = bRestrictAxisYMinimumValueFlag;
            RestrictAxisYMinimumValue = newRestrictAxisYMinimumValue;
        }

        /// <summary>
        /// Moves data between the editable and saved curves. True copies the saved points, auto fan
        /// stop state and hysteresis back into the current ones (revert). False copies the current
        /// ones into the saved ones (commit). Both directions hide the dashed overlay and re-place
        /// the temperature marker, because that marker reads the saved curve.
        /// </summary>
        public void Setup(bool bSynchronizeWithOriginalDataPoints)
        {
            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries >= PlotModel.Series.Count)
            {
                return;
            }

            if (IndexOfOriginalFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfOriginalFanControlLineSeries >= PlotModel.Series.Count)
            {
                return;
            }



            LineSeries targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            LineSeries originalTargetFanControlLineSeries = PlotModel.Series[IndexOfOriginalFanControlLineSeries] as LineSeries;
            if (originalTargetFanControlLineSeries is null)
            {
                return;
            }

            if (bSynchronizeWithOriginalDataPoints)
            {
                // CoordinateGeometry.Copy receives the source points and the destination series.
                // The direction of each call decides whether this is a revert or a commit.
                CoordinateGeometry.Copy(originalTargetFanControlLineSeries.Points, ref targetFanControlLineSeries);

                AutoFanStopStatus = AutoFanStopOriginalStatus;
                DeltaTemperatureInterval = OriginalDeltaTemperatureInterval;
            }
            else
            {
                CoordinateGeometry.Copy(targetFanControlLineSeries.Points, ref originalTargetFanControlLineSeries);

                AutoFanStopOriginalStatus = AutoFanStopStatus;
                OriginalDeltaTemperatureInterval = DeltaTemperatureInterval;
            }

            // Colour bands are rebuilt from the editable curve, which after a revert holds the
            // saved points.
            RefreshColor4RangeColorAxis(targetFanControlLineSeries.Points);
            ShowOriginalFanControlLineSeries(false);

            oxyPlotView.InvalidatePlot(false);

            // The temperature marker reads the saved series, so it has to be placed again after a
            // commit changes that series.
            InvalidateTemperatureProperty(true);
        }

        /// <summary>
        /// Fills the caller's list with the editable curve converted back to Celsius, one
        /// WorkloadTemperaturePair per point in the current order. A null list is left alone. Any
        /// other list is emptied first, so every early return below hands back an empty list.
        /// </summary>
        public void Get(ref List<WorkloadTemperaturePair> pCurrentCoordinates)
        {
            LineSeries targetFanControlLineSeries = null;
            double tmpConvertedTemperatureValue = 0.0f;

            if (pCurrentCoordinates is null)
            {
                return;
            }

            if (pCurrentCoordinates.Count > 0)
            {
                pCurrentCoordinates.Clear();
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            if (targetFanControlLineSeries.Points.Count == 0)
            {
                return;
            }

            // Fahrenheit X values go through FahrenheitToCelsius, so callers always get Celsius,
            // the same unit Setup takes.
            foreach (var item in targetFanControlLineSeries.Points)
            {
                if (TemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    tmpConvertedTemperatureValue = TemperatureUnitConverter.FahrenheitToCelsius(item.X);
                }
                else
                {
                    tmpConvertedTemperatureValue = item.X;
                }

                pCurrentCoordinates.Add(new WorkloadTemperaturePair(tmpConvertedTemperatureValue, item.Y));
            }
        }

        /// <summary>
        /// Places the live temperature marker again using the current TemperatureValue. Callers use
        /// it after the saved curve changes without a new temperature arriving. Passing false does
        /// nothing.
        /// </summary>
        public void InvalidateTemperatureProperty(bool updateData = true)
        {
            if (updateData)
            {
                HandleTemperatureValue(TemperatureValue);
            }
        }

        /// <summary>
        /// True when the editable curve differs from the saved one, or the hysteresis differs from
        /// its saved value. The curve is checked first, and a difference there returns at once.
        /// </summary>
        public bool IsChanged()
        {
            bool bResult = false;



            bResult = CheckChanged4PlotModel();
            if (bResult)
            {
                return bResult;
            }

            bResult = CheckChanged4DeltaTemperatureInterval();


            return bResult;
        }
        #endregion

        #region Protected Function
        /// <summary>
        /// Raises Changed with empty arguments on the calling thread. With no subscribers it does
        /// nothing.
        /// </summary>
        protected void OnChanged()
        {
            if (Changed is null)
            {
                return;
            }

            Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compares the editable and saved series point by point. Different counts count as a
        /// change; otherwise the first unequal DataPoint ends the loop with true. A model without
        /// series, an out-of-range index or a series of another type returns false, so such a state
        /// reads as unchanged.
        /// </summary>
        protected bool CheckChanged4PlotModel()
        {
            bool bResult = false;

            LineSeries targetFanControlLineSeries = null;
            LineSeries originalTargetFanControlLineSeries = null;

            int currentCount = 0;

            if (PlotModel.Series.Count == 0)
            {
                return bResult;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return bResult;
            }

            if (IndexOfFanControlLineSeries >= PlotModel.Series.Count)
            {
                return bResult;
            }

            if (IndexOfOriginalFanControlLineSeries < 0)
            {
                return bResult;
            }

            if (IndexOfOriginalFanControlLineSeries >= PlotModel.Series.Count)
            {
                return bResult;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return bResult;
            }

            originalTargetFanControlLineSeries = PlotModel.Series[IndexOfOriginalFanControlLineSeries] as LineSeries;
            if (originalTargetFanControlLineSeries is null)
            {
                return bResult;
            }

            if (targetFanControlLineSeries.Points.Count != originalTargetFanControlLineSeries.Points.Count)
            {
                bResult = true;
                return bResult;
            }

            currentCount = targetFanControlLineSeries.Points.Count;
            // DataPoint equality is exact. A point dragged away and then snapped back to the same
            // even coordinates counts as unchanged.
            for (int i = 0; i < currentCount; i++)
            {
                if (!targetFanControlLineSeries.Points[i].Equals(originalTargetFanControlLineSeries.Points[i]))
                {
                    bResult = true;
                    break;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Uses exact double comparison. Values set through the slider are whole numbers because it
        /// snaps to ticks of 1.
        /// </summary>
        protected bool CheckChanged4DeltaTemperatureInterval()
        {
            bool bResult = true;

            if (DeltaTemperatureInterval == OriginalDeltaTemperatureInterval)
            {
                bResult = false;
            }

            return bResult;
        }
        #endregion


        #region Private Function
        /// <summary>
        /// 建立風扇曲線的初始點，其中 - 
        /// χ 軸表示Temperature。
        /// γ 軸表示PWM。
        /// </summary>
        /// <param name="plotModelTitle">標題。</param>
        /// <param name="plotModelSubtitle">副標題。</param>
        /// <param name="plotModelLegendSymbolLength">圖例符號長度。</param>
        /// <param name="bAddTemperatureLinearAxis">增加座標軸的旗標。</param>
        /// <param name="bAddRangeColorAxis">增加顏色區間的旗標。</param>

        private PlotModel CreatePlotModel(string plotModelTitle, string plotModelSubtitle, double plotModelLegendSymbolLength = 40.0f, bool bAddTemperatureLinearAxis = true, bool bAddRangeColorAxis = true)
        {
            // Builds the model in a fixed order, which the Index* properties record. Axes:
            // temperature, workload, then colour bands. Series: editable, then saved. Annotations:
            // vertical line, horizontal line, then the temperature marker. Only the editable
            // series gets mouse handlers; the saved copy starts hidden and LineSeries_MouseUp
            // shows it when the curve differs.
            PlotModel result = null;

            LinearAxis temperatureLinearAxis = null;
            LinearAxis pwmLinearAxis = null;
            RangeColorAxis rangeColorAxis = null;

            LineSeries currentFanControlLineSeries = null;
            LineSeries originalFanControlLineSeries = null;

            LineAnnotation lineAnnotation4X = null;
            LineAnnotation lineAnnotation4Y = null;

            PointAnnotation currentTemperature = null;

            result = new PlotModel();

            // Blank or whitespace text leaves the model's Title and Subtitle unset.
            if (!string.IsNullOrEmpty(plotModelTitle) && !string.IsNullOrWhiteSpace(plotModelTitle))
            {
                result.Title = plotModelTitle;
            }

            if (!string.IsNullOrEmpty(plotModelSubtitle) && !string.IsNullOrWhiteSpace(plotModelSubtitle))
            {
                result.Subtitle = plotModelSubtitle;
            }

            if (result.LegendSymbolLength != plotModelLegendSymbolLength)
            {
                result.LegendSymbolLength = plotModelLegendSymbolLength;
            }

            // The plot area has no border. The grey border colour shows only if a thickness is set
            // later.
            result.PlotAreaBorderThickness = new OxyThickness(0.0f);
            result.PlotAreaBorderColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);

            temperatureLinearAxis = new LinearAxis();
            SetupLinearAxisX(TemperatureUnit, ref temperatureLinearAxis);
            result.Axes.Add(temperatureLinearAxis);
            // Indexes are read back from the collections after each Add, so they stay correct if
            // items are added in a different order.
            IndexOfLinearAxisX = result.Axes.IndexOf(temperatureLinearAxis);

            pwmLinearAxis = new LinearAxis();
            SetupLinearAxisY(ref pwmLinearAxis);
            result.Axes.Add(pwmLinearAxis);
            IndexOfLinearAxisY = result.Axes.IndexOf(pwmLinearAxis);

            currentFanControlLineSeries = new LineSeries();
            SetupFanControl4LineSeries(TemperatureUnit, ref currentFanControlLineSeries);
            // Default eight-point curve in Celsius. Points 0 and 1 share X = 0, points 1 and 2
            // share Y = 40, and the last two share Y = 100; these are the same pairings the drag
            // rules keep. The colour bands built from it span 0–20, 20–40, 40–50, 50–60, 60–70 and
            // 70–100.
            currentFanControlLineSeries.Points.Add(new DataPoint(0, 0));
            currentFanControlLineSeries.Points.Add(new DataPoint(0, 40));
            currentFanControlLineSeries.Points.Add(new DataPoint(20, 40));
            currentFanControlLineSeries.Points.Add(new DataPoint(40, 50));
            currentFanControlLineSeries.Points.Add(new DataPoint(50, 60));
            currentFanControlLineSeries.Points.Add(new DataPoint(60, 70));
            currentFanControlLineSeries.Points.Add(new DataPoint(70, 100));
            currentFanControlLineSeries.Points.Add(new DataPoint(100, 100));

            // Only the editable series handles mouse input; the saved copy is for display only.
            currentFanControlLineSeries.MouseDown += LineSeries_MouseDown;
            currentFanControlLineSeries.MouseMove += LineSeries_MouseMove;
            currentFanControlLineSeries.MouseUp += LineSeries_MouseUp;

            originalFanControlLineSeries = new LineSeries();
            SetupFanControl4LineSeries(TemperatureUnit, ref originalFanControlLineSeries, true);
            // The saved series starts as a copy of the default points, so IsChanged reports false
            // before Setup is ever called.
            CoordinateGeometry.Copy(currentFanControlLineSeries.Points, ref originalFanControlLineSeries);

            if (!(currentFanControlLineSeries is null))
            {
                result.Series.Add(currentFanControlLineSeries);
                IndexOfFanControlLineSeries = result.Series.IndexOf(currentFanControlLineSeries);
            }

            if (!(originalFanControlLineSeries is null))
            {
                result.Series.Add(originalFanControlLineSeries);
                IndexOfOriginalFanControlLineSeries = result.Series.IndexOf(originalFanControlLineSeries);
            }

            result.IsLegendVisible = false;

            // Crosshair lines start with a stroke thickness of zero, which keeps them invisible
            // until ShowLineAnnotation gives them a thickness during a drag.
            lineAnnotation4X = new LineAnnotation();
            lineAnnotation4X.Unselect();
            lineAnnotation4X.Type = LineAnnotationType.Vertical;
            lineAnnotation4X.X = 20;
            lineAnnotation4X.Y = 40;
            lineAnnotation4X.Color = OxyColors.SkyBlue;
            lineAnnotation4X.StrokeThickness = 0.0f;
            result.Annotations.Add(lineAnnotation4X);

            lineAnnotation4Y = new LineAnnotation();
            lineAnnotation4Y.Type = LineAnnotationType.Horizontal;
            lineAnnotation4Y.X = 20;
            lineAnnotation4Y.Y = 40;
            lineAnnotation4Y.Color = OxyColors.SkyBlue;
            lineAnnotation4Y.StrokeThickness = 0.0f;
            result.Annotations.Add(lineAnnotation4Y);

            IndexOfLineAnnotationX = result.Annotations.IndexOf(lineAnnotation4X);
            IndexOfLineAnnotationY = result.Annotations.IndexOf(lineAnnotation4Y);

            // The temperature marker is created at (0, 0) with placeholder text.
            // SetupTemperatureCoordinates4PointAnnotation moves it later.
            currentTemperature = new PointAnnotation();
            SetupTemperature4PointAnnotation(TemperatureUnit, false, ref currentTemperature);
            result.Annotations.Add(currentTemperature);
            IndexOfTemperaturePointAnnotation = result.Annotations.IndexOf(currentTemperature);

            // The colour-band axis is coloured from the default points right away. This uses the
            // overload that takes the axis itself, because IndexOfRangeColorAxis is only set after
            // the axis is added.
            if (bAddRangeColorAxis)
            {
                rangeColorAxis = new RangeColorAxis();
                SetupRangeColorAxis(TemperatureUnit, ref rangeColorAxis);
                RefreshColor4RangeColorAxis(currentFanControlLineSeries.Points, ref rangeColorAxis);
                result.Axes.Add(rangeColorAxis);
                IndexOfRangeColorAxis = result.Axes.IndexOf(rangeColorAxis);
            }

            return result;
        }

        /// <summary>
        /// Snaps a mouse position to whole numbers and, with XAxisEvent set, raises odd values by
        /// one. Example: (37.4, 51.6) rounds to (37, 52); 52 is even and stays, 37 is odd and
        /// becomes 38, giving (38, 52). Negative odd values give a negative remainder and stay as
        /// they are. An exact (0, 0) is returned unchanged.
        /// </summary>
        private DataPoint AdjustDataPoint(DataPoint sourceDataPoint, CoordinateNumberRules sourceCoordinateNumberRule)
        {
            double tmpX = 0.0f;
            double tmpY = 0.0f;
            double tmpResult = 0.0f;

            if (sourceDataPoint.X == 0 && sourceDataPoint.Y == 0)
            {
                return new DataPoint(0.0f, 0.0f);
            }

            // Math.Round with no mode rounds halves to even, so 36.5 becomes 36 and 37.5 becomes
            // 38.
            tmpY = Math.Round(sourceDataPoint.Y);
            tmpX = Math.Round(sourceDataPoint.X);

            if (sourceCoordinateNumberRule.HasFlag(CoordinateNumberRules.XAxisEvent))
            {
                // Both tests share tmpResult. When the flag is absent it stays 0, and neither
                // coordinate is raised.
                tmpResult = tmpY % 2;
            }
            if (tmpResult > 0)
            {
                tmpY++;
            }

            if (sourceCoordinateNumberRule.HasFlag(CoordinateNumberRules.XAxisEvent))
            {
                tmpResult = tmpX % 2;
            }
            if (tmpResult > 0)
            {
                tmpX++;
            }

            return new DataPoint(tmpX, tmpY);
        }

        /// <summary>
        /// Shows or hides both crosshair lines at one point. Showing needs a defined point. Hiding
        /// accepts DataPoint.Undefined, which is what LineSeries_MouseUp passes.
        /// </summary>
        private void ShowLineAnnotation(bool bShowLineAnnotation, DataPoint targetDataPoint)
        {
            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Annotations is null)
            {
                return;
            }

            if (PlotModel.Annotations.Count == 0)
            {
                return;
            }

            if (bShowLineAnnotation && targetDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            ShowLineAnnotation(bShowLineAnnotation, targetDataPoint, IndexOfLineAnnotationX);
            ShowLineAnnotation(bShowLineAnnotation, targetDataPoint, IndexOfLineAnnotationY);
        }

        /// <summary>
        /// Moves one crosshair line to the point and gives it a visible thickness of 2, or hides it
        /// by setting the thickness back to 0. A hidden line keeps its last position.
        /// </summary>
        private void ShowLineAnnotation(bool bShowLineAnnotation, DataPoint targetDataPoint, int indexOfLineAnnotation)
        {
            LineAnnotation targetLineAnnotation = null;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Annotations is null)
            {
                return;
            }

            if (PlotModel.Annotations.Count == 0)
            {
                return;
            }

            if (bShowLineAnnotation && targetDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            // An index outside the annotation list, or an annotation of another type, is skipped
            // without error.
            if (indexOfLineAnnotation >= 0 && indexOfLineAnnotation < PlotModel.Annotations.Count)
            {
                targetLineAnnotation = PlotModel.Annotations[indexOfLineAnnotation] as LineAnnotation;
                if (!(targetLineAnnotation is null))
                {
                    if (bShowLineAnnotation)
                    {
                        targetLineAnnotation.X = targetDataPoint.X;
                        targetLineAnnotation.Y = targetDataPoint.Y;
                        targetLineAnnotation.StrokeThickness = 2.0f;
                    }
                    else
                    {
                        targetLineAnnotation.StrokeThickness = 0.0f;
                    }
                }
            }
        }



        /// <summary>
        /// Gives both series the shared tracker format, title, marker size and fill. The editable
        /// series gets the configured colours and circle markers. The saved series gets a
        /// half-transparent grey dashed line with no markers and starts hidden.
        /// </summary>
        private void SetupFanControl4LineSeries(TemperatureUnits targetTemperatureUnit, ref LineSeries pTargetLineSeries, bool bOriginalLineSeries = false)
        {
            if (pTargetLineSeries is null)
            {
                return;
            }

            pTargetLineSeries.TrackerFormatString = SmartFanPlotModelText.ToTrackerFormatString(targetTemperatureUnit);
            pTargetLineSeries.Title = SmartFanPlotModelText.STR_TITLE_FAN_CONTROL;
            pTargetLineSeries.MarkerSize = LineSeriesMarkerSize;
            pTargetLineSeries.MarkerStrokeThickness = 4.0f;
            pTargetLineSeries.MarkerFill = OxyColor.FromArgb(LineSeriesMarkerFill.A, LineSeriesMarkerFill.R, LineSeriesMarkerFill.G, LineSeriesMarkerFill.B);
            // With interpolation off, the tracker reports only real points, not positions along
            // the segments.
            pTargetLineSeries.CanTrackerInterpolatePoints = false;

            if (!bOriginalLineSeries)
            {
                pTargetLineSeries.Color = OxyColor.FromArgb(LineSeriesColor.A, LineSeriesColor.R, LineSeriesColor.G, LineSeriesColor.B);
                pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(LineSeriesMarkerStroke.A, LineSeriesMarkerStroke.R, LineSeriesMarkerStroke.G, LineSeriesMarkerStroke.B);
                pTargetLineSeries.MarkerType = MarkerType.Circle;
                pTargetLineSeries.LineStyle = LineStyle.Automatic;
            }
            else
            {
                pTargetLineSeries.Color = OxyColor.FromArgb(127, 125, 125, 125);
                pTargetLineSeries.MarkerStroke = OxyColor.FromArgb(127, 125, 125, 125);
                pTargetLineSeries.MarkerType = MarkerType.None;
                pTargetLineSeries.LineStyle = LineStyle.Dash;

                pTargetLineSeries.IsVisible = false;
            }

            pTargetLineSeries.DataFieldX = SmartFanPlotModelText.STR_TITLE_TEMPERATURE;
            pTargetLineSeries.DataFieldY = SmartFanPlotModelText.STR_TITLE_WORKLOAD;
        }

        private void RetrieveAmountOfDataPoint4LineSeries(out int pCurrentAmount)
        {
            LineSeries targetFanControlLineSeries = null;

            pCurrentAmount = 0;
            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            pCurrentAmount = targetFanControlLineSeries.Points.Count;
        }

        /// <summary>
        /// Converts every X of the series at position indexOfLinearAxis in PlotModel.Series to the
        /// new unit, in place, keeping each Y, and switches its tracker text to that unit.
        /// Fahrenheit converts from Celsius, and any other unit converts from Fahrenheit. It must
        /// therefore run once per real unit change, or the values would be converted twice.
        /// </summary>
        private void RefreshDataPoints4LineSeries(int indexOfLinearAxis, TemperatureUnits targetTemperatureUnit)
        {
            LineSeries targetFanControlLineSeries = null;

            double currentTemperatureValueX = 0.0f;
            double currentPWMValueY = 0.0f;

            if (targetTemperatureUnit == TemperatureUnits.NULL)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (indexOfLinearAxis < 0)
            {
                return;
            }

            if (indexOfLinearAxis > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[indexOfLinearAxis] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }
            targetFanControlLineSeries.TrackerFormatString = SmartFanPlotModelText.ToTrackerFormatString(targetTemperatureUnit);
            for (int i = 0; i < targetFanControlLineSeries.Points.Count; i++)
            {
                if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
                {
                    currentTemperatureValueX = TemperatureUnitConverter.CelsiusToFahrenheit(targetFanControlLineSeries.Points[i].X);
                }
                else
                {
                    currentTemperatureValueX = TemperatureUnitConverter.FahrenheitToCelsius(targetFanControlLineSeries.Points[i].X);
                }

                currentPWMValueY = targetFanControlLineSeries.Points[i].Y;

                // Each point is replaced with a new DataPoint rather than edited in place.
                targetFanControlLineSeries.Points[i] = new DataPoint(currentTemperatureValueX, currentPWMValueY);
            }
        }

        /// <summary>
        /// Shows or hides the dashed saved curve. LineSeries_MouseUp shows it only when the
        /// editable curve differs, and both Setup overloads hide it again.
        /// </summary>
        private void ShowOriginalFanControlLineSeries(bool bShowLineSeries)
        {
            LineSeries originalTargetFanControlLineSeries = null;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfOriginalFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfOriginalFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            originalTargetFanControlLineSeries = PlotModel.Series[IndexOfOriginalFanControlLineSeries] as LineSeries;
            if (originalTargetFanControlLineSeries is null)
            {
                return;
            }

            originalTargetFanControlLineSeries.IsVisible = bShowLineSeries;
        }


        /// <summary>
        /// Recolours only the editable series; the saved series keeps its fixed grey.
        /// </summary>
        private void HandleLineSeriesColor(Color newColor)
        {
            HandleLineSeriesColor(IndexOfFanControlLineSeries, newColor);
        }

        private void HandleLineSeriesColor(int indexOfLinearAxis, Color newColor)
        {
            LineSeries targetFanControlLineSeries = null;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (indexOfLinearAxis < 0)
            {
                return;
            }

            if (indexOfLinearAxis > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[indexOfLinearAxis] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            // The WPF Color is copied channel by channel into an OxyColor, keeping alpha.
            targetFanControlLineSeries.Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);

            oxyPlotView.InvalidatePlot(false);
        }

        /// <summary>
        /// Gives both crosshair lines the new colour so they match the editable line. The direct
        /// casts throw if the annotation at an index is not a LineAnnotation;
        /// OnLineSeriesColorChanged catches that and writes it to the console.
        /// </summary>
        private void HandleLineAnnotationColor(Color newColor)
        {
            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Annotations.Count == 0)
            {
                return;
            }

            if (IndexOfLineAnnotationX >= 0 && IndexOfLineAnnotationX < PlotModel.Annotations.Count)
            {
                ((LineAnnotation)PlotModel.Annotations[IndexOfLineAnnotationX]).Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }

            if (IndexOfLineAnnotationY >= 0 && IndexOfLineAnnotationY < PlotModel.Annotations.Count)
            {
                ((LineAnnotation)PlotModel.Annotations[IndexOfLineAnnotationY]).Color = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }

            oxyPlotView.InvalidatePlot(false);
        }

        /// <summary>
        /// Applies the ring colour to the editable series' markers.
        /// </summary>
        private void HandleOnLineSeriesMarkerStroke(Color newColor)
        {
            LineSeries targetFanControlLineSeries = null;
            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            // The finally block requests a redraw on every path, including the early return and a
            // rethrown exception.
            try
            {
                targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
                if (targetFanControlLineSeries is null)
                {
                    return;
                }

                targetFanControlLineSeries.MarkerStroke = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);
            }
            catch
            {
                throw;
            }
            finally
            {
                oxyPlotView.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Sets the inner colour of the editable series' markers. The saved series, which has no
        /// markers, is left alone.
        /// </summary>
        private void HandleLineSeriesMarkerFill(Color newColor)
        {
            LineSeries targetFanControlLineSeries = null;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            targetFanControlLineSeries.MarkerFill = OxyColor.FromArgb(newColor.A, newColor.R, newColor.G, newColor.B);

            oxyPlotView.InvalidatePlot(false);
        }

        /// <summary>
        /// Resizes only the editable series' markers. The temperature marker keeps the size it was
        /// given when it was created.
        /// </summary>
        private void HandleOnLineSeriesMarkerSize(double newValue)
        {
            LineSeries targetFanControlLineSeries = null;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            targetFanControlLineSeries.MarkerSize = newValue;

            oxyPlotView.InvalidatePlot(false);
        }
        /// <summary>
        /// Acts only when auto fan stop is switched off. The first two points move to the unit's
        /// zero temperature and keep their workloads, so the curve starts at the axis floor.
        /// Example: in Celsius, points (20, 0) and (20, 30) become (0, 0) and (0, 30). Turning the
        /// option on changes nothing here; it only widens what dragging may do.
        /// </summary>
        private void HandleOnAutoFanStopStatus(bool bAutoFanStop)
        {
            LineSeries targetFanControlLineSeries = null;

            bool bUpdateCoordinates = false;
            double lowerLimitTemperatureValue = 0.0f;

            if (bAutoFanStop)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            // Returns early for fewer than three points, because both point 0 and point 1 are
            // written below.
            if (targetFanControlLineSeries.Points.Count <= 2)
            {
                return;
            }

            switch (TemperatureUnit)
            {
                case TemperatureUnits.FahrenheitUnit:
                    lowerLimitTemperatureValue = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
                    break;

                default:
                    lowerLimitTemperatureValue = VAL_XAXIS_ZERO_CELSIUS_UNIT;
                    break;
            }

            // Each point is rewritten only if its X differs. bUpdateCoordinates records whether
            // anything moved, so the redraw and Changed are skipped when the curve already starts
            // at the zero.
            if (targetFanControlLineSeries.Points[0].X != lowerLimitTemperatureValue)
            {
                targetFanControlLineSeries.Points[0] = new DataPoint(lowerLimitTemperatureValue, targetFanControlLineSeries.Points[0].Y);
                bUpdateCoordinates = true;
            }

            if (targetFanControlLineSeries.Points[1].X != lowerLimitTemperatureValue)
            {
                targetFanControlLineSeries.Points[1] = new DataPoint(lowerLimitTemperatureValue, targetFanControlLineSeries.Points[1].Y);
                bUpdateCoordinates = true;
            }

            // The redraw and Changed are queued on the application dispatcher at Normal priority.
            // They run after this property-change callback has returned, in the order queued.
            if (bUpdateCoordinates)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(delegate ()
                    {
                        oxyPlotView.InvalidatePlot(false);
                    }));

                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(delegate ()
                    {
                        OnChanged();
                    }));
            }
        }

        /// <summary>
        /// Converts both the editable and the saved series to the new unit. Each call also resets
        /// the limits, the gap, the X axis and the colour bands, so those steps run twice with the
        /// same result.
        /// </summary>
        private void HandleTemperatureUnit(TemperatureUnits newValue)
        {
            HandleTemperatureUnit(IndexOfFanControlLineSeries, newValue);
            HandleTemperatureUnit(IndexOfOriginalFanControlLineSeries, newValue);
        }

        /// <summary>
        /// Sets the unit's limits and gap, rebuilds the temperature axis, converts the points of
        /// the series at indexOfLinearAxis, and recolours the bands. The guards here test
        /// IndexOfLinearAxisX; the series index is checked inside RefreshDataPoints4LineSeries.
        /// </summary>
        private void HandleTemperatureUnit(int indexOfLinearAxis, TemperatureUnits newValue)
        {
            LinearAxis targetLinearAxis = null;

            if (IndexOfLinearAxisX < 0)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Axes.Count == 0)
            {
                return;
            }

            if (IndexOfLinearAxisX > PlotModel.Axes.Count)
            {
                return;
            }

            // Example: switching to Fahrenheit sets limits of 32 and 212 and a gap of 12;
            // switching back to Celsius gives 0, 100 and 4. Writing TemperatureGapValue here
            // replaces any value the host set.
            if (newValue == TemperatureUnits.FahrenheitUnit)
            {
                TemperatureValue4LowerLimit = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
                TemperatureValue4UpperLimit = VAL_XAXIS_UPPER_LIMIT_FAHRENHEIT_UNIT;
                TemperatureGapValue = VAL_XAXIS_TEMPERATURE_GAP_FAHRENHEIT_UNIT;
            }
            else
            {
                TemperatureValue4LowerLimit = VAL_XAXIS_ZERO_CELSIUS_UNIT;
                TemperatureValue4UpperLimit = VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT;
                TemperatureGapValue = VAL_XAXIS_TEMPERATURE_GAP_CELSIUS_UNIT;
            }

            targetLinearAxis = PlotModel.Axes[IndexOfLinearAxisX] as LinearAxis;
            if (targetLinearAxis is null)
            {
                return;
            }

            SetupLinearAxisX(newValue, ref targetLinearAxis);
            RefreshDataPoints4LineSeries(indexOfLinearAxis, newValue);
            RefreshColor4RangeColorAxis(newValue);

            oxyPlotView.InvalidatePlot(false);
        }

        /// <summary>
        /// Prepares the live temperature marker: a circle at (0, 0) sized to the larger of
        /// LineSeriesMarkerSize and VAL_POINT_SIZE_OF_ANNOTATION. It is filled with LineSeriesColor
        /// or left transparent, its stroke equals its fill, and its grey text sits to its right.
        /// Example: a marker size of 6 gives size 6, and a marker size of 3 gives size 4.
        /// </summary>
        private void SetupTemperature4PointAnnotation(TemperatureUnits targetTemperatureUnit, bool bFillTransparentColor, ref PointAnnotation pTargetPointAnnotation)
        {
            double currentAnnotationSize = 0.0f;

            if (pTargetPointAnnotation is null)
            {
                return;
            }

            if (LineSeriesMarkerSize > VAL_POINT_SIZE_OF_ANNOTATION)
            {
                currentAnnotationSize = LineSeriesMarkerSize;
            }
            else
            {
                currentAnnotationSize = VAL_POINT_SIZE_OF_ANNOTATION;
            }

            pTargetPointAnnotation.X = 0.0f;
            pTargetPointAnnotation.Y = 0.0f;
            pTargetPointAnnotation.Shape = MarkerType.Circle;
            pTargetPointAnnotation.Size = currentAnnotationSize;

            if (bFillTransparentColor)
            {
                pTargetPointAnnotation.Fill = OxyColors.Transparent;
            }
            else
            {
                pTargetPointAnnotation.Fill = LineSeriesColor.To();
            }

            pTargetPointAnnotation.StrokeThickness = 4.0f;
            pTargetPointAnnotation.Stroke = pTargetPointAnnotation.Fill;

            // Placeholder label only. SetupTemperatureCoordinates4PointAnnotation writes the real
            // text in the active unit.
            pTargetPointAnnotation.Text = "0℃, 0%";
            pTargetPointAnnotation.TextColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetPointAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
            pTargetPointAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Middle;
        }

        /// <summary>
        /// Places the temperature marker on the given curve at the given temperature, which must
        /// already be in the active unit. The Y comes from CoordinateGeometry.CalcY1 for that
        /// temperature. Both coordinates are rounded to one decimal, and the label shows the
        /// temperature and the workload.
        /// </summary>
        private void SetupTemperatureCoordinates4PointAnnotation(List<DataPoint> sourceDataPoints, double currentTemperature)
        {
            double currentY = 0.0f;

            PointAnnotation currentTemperatureAnnotation = null;
            string temperatureUnitText = string.Empty;

            if (IndexOfTemperaturePointAnnotation < 0)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfTemperaturePointAnnotation > PlotModel.Annotations.Count)
            {
                return;
            }

            currentTemperatureAnnotation = PlotModel.Annotations[IndexOfTemperaturePointAnnotation] as PointAnnotation;
            if (currentTemperatureAnnotation is null)
            {
                return;
            }

            currentY = CoordinateGeometry.CalcY1(sourceDataPoints, currentTemperature);

            currentTemperatureAnnotation.X = Math.Round(currentTemperature, 1);
            currentTemperatureAnnotation.Y = Math.Round(currentY, 1);

            // Fahrenheit labels keep one decimal and Celsius labels none; workload is always shown
            // without decimals. Example: 45.36 in Celsius with a Y of 57.8 reads "45℃, 58%".
            if (TemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                temperatureUnitText = "℉";
                currentTemperatureAnnotation.Text = $"{currentTemperature:0.0}{temperatureUnitText}, {currentY:0}%";
            }
            else
            {
                temperatureUnitText = "℃";
                currentTemperatureAnnotation.Text = $"{currentTemperature:0}{temperatureUnitText}, {currentY:0}%";
            }

            // The label's vertical alignment flips at a rounded Y of 20, so the label changes side
            // when the marker sits low on the chart.
            if (currentTemperatureAnnotation.Y >= 20)
            {
                currentTemperatureAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
                currentTemperatureAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Top;
            }
            else
            {
                currentTemperatureAnnotation.TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Left;
                currentTemperatureAnnotation.TextVerticalAlignment = OxyPlot.VerticalAlignment.Bottom;
            }

            oxyPlotView.InvalidatePlot(false);
        }

        /// <summary>
        /// Converts a Celsius temperature to the active unit and places the marker on the saved
        /// series, not on the series being dragged. The marker therefore follows the committed
        /// curve until Setup(false) copies edits across.
        /// </summary>
        private void HandleTemperatureValue(double newValue)
        {
            double tmpConvertedTemperatureValue = 0.0f;
            LineSeries targetFanControlLineSeries = null;

            if (IndexOfOriginalFanControlLineSeries < 0)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfOriginalFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfOriginalFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            // TemperatureValue is in Celsius, so only the Fahrenheit case converts.
            if (TemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                tmpConvertedTemperatureValue = TemperatureUnitConverter.CelsiusToFahrenheit(newValue);
            }
            else
            {
                tmpConvertedTemperatureValue = newValue;
            }

            SetupTemperatureCoordinates4PointAnnotation(targetFanControlLineSeries.Points, tmpConvertedTemperatureValue);
        }

        /// <summary>
        /// Sets the temperature marker's stroke and, unless a transparent fill is requested, makes
        /// the fill match it. OnLineSeriesMarkerStrokeChanged always requests a solid fill.
        /// </summary>
        private void HandleOnPointAnnotationStroke4Temperature(Color newColor, bool bFillTransparentColor)
        {
            PointAnnotation currentTemperatureAnnotation = null;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfTemperaturePointAnnotation < 0)
            {
                return;
            }

            if (IndexOfTemperaturePointAnnotation > PlotModel.Annotations.Count)
            {
                return;
            }

            try
            {
                currentTemperatureAnnotation = PlotModel.Annotations[IndexOfTemperaturePointAnnotation] as PointAnnotation;
                if (currentTemperatureAnnotation is null)
                {
                    return;
                }

                currentTemperatureAnnotation.Stroke = newColor.To();

                if (bFillTransparentColor)
                {
                    currentTemperatureAnnotation.Fill = OxyColors.Transparent;
                }
                else
                {
                    currentTemperatureAnnotation.Fill = currentTemperatureAnnotation.Stroke;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                oxyPlotView.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Sets up the top colour-band axis with the same fixed span as the temperature axis, so
        /// bands line up with the curve's X values: -5 to 102 in Celsius and 23 to 212 in
        /// Fahrenheit. Absolute limits equal to the visible ones keep panning and zooming inside
        /// that span.
        /// </summary>
        private void SetupRangeColorAxis(TemperatureUnits targetTemperatureUnit, ref RangeColorAxis pTargetAxis)
        {
            double rangeLowerResult = 0.0f;
            double rangeUpperResult = 0.0f;

            string unitText = string.Empty;

            if (pTargetAxis is null)
            {
                return;
            }

            if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                rangeLowerResult = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT - 9;
                rangeUpperResult = VAL_XAXIS_UPPER_LIMIT_FAHRENHEIT_UNIT;
            }
            else
            {
                rangeLowerResult = VAL_XAXIS_ZERO_CELSIUS_UNIT - 5;
                rangeUpperResult = VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT + 2;
            }

            pTargetAxis.Position = AxisPosition.Top;

            pTargetAxis.Minimum = rangeLowerResult;
            pTargetAxis.Maximum = rangeUpperResult;

            pTargetAxis.AbsoluteMinimum = rangeLowerResult;
            pTargetAxis.AbsoluteMaximum = rangeUpperResult;

            pTargetAxis.TickStyle = TickStyle.Inside;
            pTargetAxis.TicklineColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetAxis.TitleColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetAxis.TextColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
        }

        /// <summary>
        /// Applies the unit's span to the colour-band axis again and rebuilds the bands from the
        /// editable series. It is used after a unit change.
        /// </summary>
        private void RefreshColor4RangeColorAxis(TemperatureUnits targetTemperatureUnit)
        {
            LineSeries targetFanControlLineSeries = null;
            RangeColorAxis targetRangeColorAxis = null;

            if (targetTemperatureUnit == TemperatureUnits.NULL)
            {
                return;
            }

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Series is null)
            {
                return;
            }

            if (PlotModel.Series.Count == 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries < 0)
            {
                return;
            }

            if (IndexOfFanControlLineSeries > PlotModel.Series.Count)
            {
                return;
            }

            targetFanControlLineSeries = PlotModel.Series[IndexOfFanControlLineSeries] as LineSeries;
            if (targetFanControlLineSeries is null)
            {
                return;
            }

            if (IndexOfRangeColorAxis < 0)
            {
                return;
            }

            if (IndexOfRangeColorAxis > PlotModel.Axes.Count)
            {
                return;
            }

            targetRangeColorAxis = PlotModel.Axes[IndexOfRangeColorAxis] as RangeColorAxis;
            if (targetRangeColorAxis is null)
            {
                return;
            }

            SetupRangeColorAxis(targetTemperatureUnit, ref targetRangeColorAxis);

            RefreshColor4RangeColorAxis(targetFanControlLineSeries.Points);
        }

        /// <summary>
        /// Finds the colour-band axis through IndexOfRangeColorAxis and rebuilds its bands. It
        /// returns without error when the axis was never added.
        /// </summary>
        private void RefreshColor4RangeColorAxis(List<DataPoint> sourceDataPoints)
        {
            if (IndexOfRangeColorAxis < 0)
            {
                return;
            }

            if (PlotModel.Axes is null)
            {
                return;
            }

            if (PlotModel.Axes.Count == 0)
            {
                return;
            }

            if (IndexOfRangeColorAxis > PlotModel.Axes.Count)
            {
                return;
            }

            RangeColorAxis targetRangeColorAxis = PlotModel.Axes[IndexOfRangeColorAxis] as RangeColorAxis;
            if (targetRangeColorAxis is null)
            {
                return;
            }

            RefreshColor4RangeColorAxis(sourceDataPoints, ref targetRangeColorAxis);
        }

        /// <summary>
        /// Rebuilds the bands so each segment from point 1 onward gets its own colour from
        /// ColorGenerator.Get(count, i). The first band starts at X = 0 and runs to point 2; each
        /// other band runs from point i to point i + 1. The vertical start between points 0 and 1
        /// gets no band of its own. Example: with 8 points the loop runs for i = 1 to 6 and adds
        /// six bands.
        /// </summary>
        private void RefreshColor4RangeColorAxis(List<DataPoint> sourceDataPoints, ref RangeColorAxis targetAxis)
        {
            int currentCount = 0;
            int indexOfStop = 0;

            int rangedNext = 0;

            Color currentColor = Colors.White;
            double currentRangeLower = 0.0f;
            double currentRangeUpper = 0.0f;

            if (sourceDataPoints is null)
            {
                return;
            }

            if (sourceDataPoints.Count == 0)
            {
                return;
            }

            if (targetAxis is null)
            {
                return;
            }

            // Old bands are cleared first; otherwise every drag step would add new ranges on top
            // of the old ones.
            targetAxis.ClearRanges();

            ///製作顏色漸層的陣列，其步驟如下 - 
            ///1.找出最大漸層範圍的索引號碼；
            ///2.進行顏色漸層的迴圈動作；
            ///3.找出現在漸層範圍的顏色索引號碼；
            ///4.找出顏色；
            currentCount = sourceDataPoints.Count;
            indexOfStop = currentCount - 1;
            for (int currentRangedNow = 1; currentRangedNow < indexOfStop; currentRangedNow++)
            {
                // The colour is looked up from the total point count and the segment index.
                currentColor = ColorGenerator.Get(currentCount, currentRangedNow);

                rangedNext = currentRangedNow + 1;
                if (currentRangedNow == 1)
                {
                    // The first band starts at a literal 0 in both units.
                    currentRangeLower = 0.0f;
                    currentRangeUpper = sourceDataPoints[rangedNext].X;
                }
                else
                {
                    currentRangeLower = sourceDataPoints[currentRangedNow].X;
                    currentRangeUpper = sourceDataPoints[rangedNext].X;
                }

                targetAxis.AddRange(currentRangeLower, currentRangeUpper, OxyColor.FromArgb(currentColor.A, currentColor.R, currentColor.G, currentColor.B));
            }
        }

        /// <summary>
        /// Copies the given points into the saved series. With bForceClear, the series' points are
        /// emptied first, so the copy starts from an empty series.
        /// </summary>
        private void RefreshOriginalDataPoints(List<DataPoint> sourceDataPoints, bool bForceClear)
        {
            if (IndexOfOriginalFanControlLineSeries < 0)
            {
                return;
            }

            LineSeries originalTargetFanControlLineSeries = PlotModel.Series[IndexOfOriginalFanControlLineSeries] as LineSeries;
            if (originalTargetFanControlLineSeries is null)
            {
                return;
            }

            if (bForceClear)
            {
                originalTargetFanControlLineSeries.Points.Clear();
            }

            CoordinateGeometry.Copy(sourceDataPoints, ref originalTargetFanControlLineSeries);
        }

        /// <summary>
        /// Configures the bottom temperature axis for a unit. The span is -5 to 102 ℃ or 23 to 212
        /// ℉, with faint solid grid lines, grey text, and the unit symbol as its Unit. Absolute
        /// limits equal to the visible span keep panning and zooming inside it.
        /// </summary>
        private void SetupLinearAxisX(TemperatureUnits targetTemperatureUnit, ref LinearAxis pTargetAxis)
        {
            double rangeLowerResult = 0.0f;
            double rangeUpperResult = 0.0f;

            string unitText = string.Empty;

            if (pTargetAxis is null)
            {
                return;
            }

            if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                rangeLowerResult = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT - 9;
                rangeUpperResult = VAL_XAXIS_UPPER_LIMIT_FAHRENHEIT_UNIT;
                unitText = "℉";
            }
            else
            {
                rangeLowerResult = VAL_XAXIS_ZERO_CELSIUS_UNIT - 5;
                rangeUpperResult = VAL_XAXIS_UPPER_LIMIT_CELSIUS_UNIT + 2;
                unitText = "℃";
            }

            pTargetAxis.Position = AxisPosition.Bottom;

            pTargetAxis.Minimum = rangeLowerResult;
            pTargetAxis.Maximum = rangeUpperResult;

            pTargetAxis.AbsoluteMinimum = rangeLowerResult;
            pTargetAxis.AbsoluteMaximum = rangeUpperResult;

            pTargetAxis.MajorGridlineStyle = LineStyle.Solid;
            pTargetAxis.MajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);

            pTargetAxis.TicklineColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetAxis.TitleColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetAxis.TextColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);

            // The title is read from TitleOfLinearAxisX each time, so a unit change keeps any
            // custom title.
            pTargetAxis.Title = TitleOfLinearAxisX;
            pTargetAxis.Unit = unitText;
        }

        /// <summary>
        /// Fixed workload axis from -2 to 110 percent, with major steps of 20 and minor steps of
        /// 10. Example: -(10) / 5 = -2, and 100 + 100 × 0.1 = 110. The same values are used as
        /// absolute limits, so the view cannot move beyond them.
        /// </summary>
        private void SetupLinearAxisY(ref LinearAxis pTargetAxis)
        {
            if (pTargetAxis is null)
            {
                return;
            }

            pTargetAxis.Position = AxisPosition.Left;

            pTargetAxis.Minimum = -(double)VAL_YAXIS_MINIMUM / 5;
            pTargetAxis.Maximum = VAL_YAXIS_MAXIMUM + (double)VAL_YAXIS_MAXIMUM * 0.1;

            pTargetAxis.AbsoluteMinimum = -(double)VAL_YAXIS_MINIMUM / 5;
            pTargetAxis.AbsoluteMaximum = VAL_YAXIS_MAXIMUM + (double)VAL_YAXIS_MAXIMUM * 0.1;

            pTargetAxis.MajorStep = VAL_YAXIS_MAXIMUM * 0.2;
            pTargetAxis.MinorStep = VAL_YAXIS_MINIMUM;

            pTargetAxis.MajorGridlineStyle = LineStyle.Solid;
            pTargetAxis.MajorGridlineColor = OxyColor.FromArgb(90, 125, 125, 125);

            pTargetAxis.TicklineColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetAxis.TitleColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);
            pTargetAxis.TextColor = OxyColor.FromArgb((byte)255, (byte)125, (byte)125, (byte)125);

            pTargetAxis.Title = TitleOfLinearAxisY;
            pTargetAxis.Unit = "%";
        }

        /// <summary>
        /// Applies a new temperature axis title, using SmartFanPlotModelText.STR_TITLE_TEMPERATURE
        /// for null, empty or whitespace text. No redraw is requested here, so the title appears on
        /// the next InvalidatePlot.
        /// </summary>
        private void HandleOnTitleOfLinearAxisX(string newTitle)
        {
            LinearAxis targetLinearAxis = null;

            string tmpTitle = string.Empty;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Axes.Count == 0)
            {
                return;
            }

            if (IndexOfLinearAxisX < 0)
            {
                return;
            }

            if (IndexOfLinearAxisX >= PlotModel.Axes.Count)
            {
                return;
            }

            targetLinearAxis = PlotModel.Axes[IndexOfLinearAxisX] as LinearAxis;
            if (targetLinearAxis is null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(newTitle) && !string.IsNullOrWhiteSpace(newTitle))
            {
                tmpTitle = newTitle;
            }
            else
            {
                tmpTitle = SmartFanPlotModelText.STR_TITLE_TEMPERATURE;
            }

            targetLinearAxis.Title = tmpTitle;
        }

        /// <summary>
        /// Works the same way as the X version, with SmartFanPlotModelText.STR_TITLE_WORKLOAD as
        /// the fallback title.
        /// </summary>
        private void HandleOnTitleOfLinearAxisY(string newTitle)
        {
            LinearAxis targetLinearAxis = null;

            string tmpTitle = string.Empty;

            if (PlotModel is null)
            {
                return;
            }

            if (PlotModel.Axes.Count == 0)
            {
                return;
            }

            if (IndexOfLinearAxisY < 0)
            {
                return;
            }

            if (IndexOfLinearAxisY >= PlotModel.Axes.Count)
            {
                return;
            }

            targetLinearAxis = PlotModel.Axes[IndexOfLinearAxisY] as LinearAxis;
            if (targetLinearAxis is null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(newTitle) && !string.IsNullOrWhiteSpace(newTitle))
            {
                tmpTitle = newTitle;
            }
            else
            {
                tmpTitle = SmartFanPlotModelText.STR_TITLE_WORKLOAD;
            }

            targetLinearAxis.Title = tmpTitle;
        }

        /// <summary>
        /// Applies the drag rules after a point has moved, choosing the rule by the point's index.
        /// The last point is pinned; points 0, 1 and 2 have their own rules and keep their partners
        /// aligned; inner points stay between their neighbours; the second-last point keeps the
        /// last point's workload. The ifs are tested in order, so index 2 never reaches the
        /// inner-point rule even though it lies in that range.
        /// </summary>
        private void AdjustCoordinatesTable(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bAutoFanStop)
        {
            int indexFirst = 0;
            int indexSecond = 0;
            int indexThird = 0;
            int count = 0;

            int currentIndexOfFirst = 0;
            int currentIndexOfSecond = 0;
            int currentIndexOfThird = 0;

            DataPoint convertedDataPoint = DataPoint.Undefined;

            if (targetIndexOfPointToMove < 0)
            {
                return;
            }

            if (targetLineSeries is null)
            {
                return;
            }

            // Curves with fewer than six points are left as dragged, with no rule applied.
            if (targetLineSeries.Points.Count < VAL_CURRENT_AMOUNT_WITH_4_KNOTS)
            {
                return;
            }

            // Three indexes from each end. Several are reused below as neighbour indexes, so
            // inside each branch they no longer mean what their names say.
            count = targetLineSeries.Points.Count;
            currentIndexOfFirst = count - 1;
            currentIndexOfSecond = count - 2;
            currentIndexOfThird = count - 3;
            indexFirst = 0;
            indexSecond = 1;
            indexThird = 2;

            if (targetIndexOfPointToMove == currentIndexOfFirst)
            {
                // The last point always snaps to (upper limit, 100), so dragging it has no lasting
                // effect. In Fahrenheit that is (212, 100).
                targetLineSeries.Points[currentIndexOfFirst] = new DataPoint(TemperatureValue4UpperLimit, 100);
            }
            else if (targetIndexOfPointToMove == indexFirst)
            {
                // Point 0 is checked against point 2. On success, point 1 takes the same X, which
                // keeps the first segment vertical.
                currentIndexOfSecond = indexSecond + 1;
                if (currentIndexOfSecond >= targetLineSeries.Points.Count)
                {
                    return;
                }

                AdjustCoordinates4Index0(targetLineSeries.Points[indexFirst], targetLineSeries.Points[currentIndexOfSecond], out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexFirst] = convertedDataPoint;
                    targetLineSeries.Points[indexSecond] = new DataPoint(convertedDataPoint.X, targetLineSeries.Points[indexSecond].Y);
                }
            }
            else if (targetIndexOfPointToMove == indexSecond)
            {
                // Point 1 is checked against points 2 and 3. On success, point 2 takes its
                // workload and point 0 takes its temperature, which keeps the segments on either
                // side horizontal and vertical.
                currentIndexOfSecond = indexSecond + 1;
                if (currentIndexOfSecond >= targetLineSeries.Points.Count)
                {
                    return;
                }

                currentIndexOfThird = indexSecond + 2;
                if (currentIndexOfThird >= targetLineSeries.Points.Count)
                {
                    return;
                }

                AdjustCoordinates4Index1(targetLineSeries.Points[indexSecond], targetLineSeries.Points[currentIndexOfSecond], targetLineSeries.Points[currentIndexOfThird], out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexSecond] = convertedDataPoint;
                    targetLineSeries.Points[currentIndexOfSecond] = new DataPoint(targetLineSeries.Points[currentIndexOfSecond].X, convertedDataPoint.Y);
                    targetLineSeries.Points[indexFirst] = new DataPoint(convertedDataPoint.X, targetLineSeries.Points[indexFirst].Y);
                }
            }
            else if (targetIndexOfPointToMove == indexThird)
            {
                // Point 2 is checked against point 1 below and point 3 above. On success, point 1
                // takes its workload.
                currentIndexOfSecond = indexThird + 1;
                if (currentIndexOfSecond >= targetLineSeries.Points.Count)
                {
                    return;
                }

                currentIndexOfThird = indexThird - 1;
                if (currentIndexOfThird >= targetLineSeries.Points.Count)
                {
                    return;
                }

                AdjustCoordinates4Index2(targetLineSeries.Points[indexThird], targetLineSeries.Points[currentIndexOfThird], targetLineSeries.Points[currentIndexOfSecond], out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexThird] = convertedDataPoint;
                    targetLineSeries.Points[indexSecond] = new DataPoint(targetLineSeries.Points[indexSecond].X, targetLineSeries.Points[indexThird].Y);
                }
            }
            else if (targetIndexOfPointToMove > indexSecond && targetIndexOfPointToMove < currentIndexOfSecond)
            {
                // Inner points are checked against their direct neighbours, and only the moved
                // point changes.
                currentIndexOfSecond = targetIndexOfPointToMove + 1;
                currentIndexOfThird = targetIndexOfPointToMove - 1;
                if (currentIndexOfSecond >= targetLineSeries.Points.Count)
                {
                    return;
                }

                if (currentIndexOfThird >= targetLineSeries.Points.Count)
                {
                    return;
                }

                AdjustCoordinates4InnerArea(targetLineSeries.Points[targetIndexOfPointToMove], targetLineSeries.Points[currentIndexOfThird], targetLineSeries.Points[currentIndexOfSecond], out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[targetIndexOfPointToMove] = convertedDataPoint;
                }
            }
            else if (targetIndexOfPointToMove == currentIndexOfSecond)
            {
                // The second-last point is checked against the point before it and the last point;
                // currentIndexOfThird still holds count - 3 here.
                currentIndexOfSecond = currentIndexOfFirst;
                if (currentIndexOfSecond >= targetLineSeries.Points.Count)
                {
                    return;
                }

                if (currentIndexOfThird >= targetLineSeries.Points.Count)
                {
                    return;
                }

                AdjustCoordinates4IndexSecondLast(targetLineSeries.Points[targetIndexOfPointToMove], targetLineSeries.Points[currentIndexOfThird], targetLineSeries.Points[currentIndexOfSecond], out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[targetIndexOfPointToMove] = convertedDataPoint;
                }
            }
        }

        /// <summary>
        /// Works out point 0. With auto fan stop off it is always (unit zero, 0). With it on, X is
        /// kept at or above TemperatureValue4LowerLimit and, if it passes point 2, set to point 2's
        /// X minus the gap; Y is always 0. Example, Celsius, on, point 2 at 40: a drag to X 46
        /// gives (36, 0), and a drag to -3 gives (0, 0).
        /// </summary>
        private void AdjustCoordinates4Index0(DataPoint targetDataPoint, DataPoint boundaryDataPoint, out DataPoint newDataPoint0)
        {
            double newTemperatureValue = 0.0f;
            double newPWMValue = 0.0f;

            newDataPoint0 = DataPoint.Undefined;

            if (boundaryDataPoint.Equals(DataPoint.Undefined))
            {
                return;
            }

            // A boundary of exactly (0, 0) is treated like an undefined one. The result stays
            // DataPoint.Undefined, and point 0 keeps the snapped drag position.
            if (boundaryDataPoint.X == 0 && boundaryDataPoint.Y == 0)
            {
                return;
            }

            if (!AutoFanStopStatus)
            {
                switch (TemperatureUnit)
                {
                    case TemperatureUnits.FahrenheitUnit:
                        newTemperatureValue = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
                        break;

                    default:
                        newTemperatureValue = VAL_XAXIS_ZERO_CELSIUS_UNIT;
                        break;
                }

                newDataPoint0 = new DataPoint(newTemperatureValue, newPWMValue);
                return;
            }

            newTemperatureValue = targetDataPoint.X;
            if (newTemperatureValue < TemperatureValue4LowerLimit)
            {
                newTemperatureValue = TemperatureValue4LowerLimit;
            }

            if (newTemperatureValue > boundaryDataPoint.X)
            {
                newTemperatureValue = boundaryDataPoint.X - TemperatureGapValue;
            }

            newDataPoint0 = new DataPoint(newTemperatureValue, newPWMValue);
        }

        /// <summary>
        /// Works out point 1. X is kept at or above the lower limit and, if it passes point 2, set
        /// to point 2's X minus the gap. Y is kept between WorkloadGapValue and point 3's workload.
        /// With auto fan stop off, X is then forced to the unit's zero. Example, Celsius, off,
        /// WorkloadGapValue 10, point 3 at 50: a drag to (12, 6) gives (0, 10), and a drag to (5,
        /// 72) gives (0, 50).
        /// </summary>
        private void AdjustCoordinates4Index1(DataPoint targetDataPoint, DataPoint boundaryDataPoint2, DataPoint boundaryDataPoint3, out DataPoint newDataPoint1)
        {
            double newTemperatureValue = 0.0f;
            double newPWMValue = 0.0f;

            newDataPoint1 = DataPoint.Undefined;

            if (boundaryDataPoint2.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPoint2.X == 0 && boundaryDataPoint2.Y == 0)
            {
                return;
            }

            if (boundaryDataPoint3.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPoint3.X == 0 && boundaryDataPoint3.Y == 0)
            {
                return;
            }

            newTemperatureValue = targetDataPoint.X;
            if (newTemperatureValue < TemperatureValue4LowerLimit)
            {
                newTemperatureValue = TemperatureValue4LowerLimit;
            }

            if (newTemperatureValue > boundaryDataPoint2.X)
            {
                newTemperatureValue = boundaryDataPoint2.X - TemperatureGapValue;
            }

            newPWMValue = targetDataPoint.Y;
            if (newPWMValue <= WorkloadGapValue)
            {
                newPWMValue = WorkloadGapValue;
            }

            if (newPWMValue > boundaryDataPoint3.Y)
            {
                newPWMValue = boundaryDataPoint3.Y;
            }

            if (!AutoFanStopStatus)
            {
                switch (TemperatureUnit)
                {
                    case TemperatureUnits.FahrenheitUnit:
                        newTemperatureValue = VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
                        break;
                    default:
                        newTemperatureValue = VAL_XAXIS_ZERO_CELSIUS_UNIT;
                        break;
                }

                newDataPoint1 = new DataPoint(newTemperatureValue, newPWMValue);
                return;
            }

            newDataPoint1 = new DataPoint(newTemperatureValue, newPWMValue);
        }

        /// <summary>
        /// Works out point 2. X stays between point 1 and point 3, moved one gap away from
        /// whichever it reaches; Y stays between WorkloadGapValue and point 3's workload. If
        /// MaximumSlope is positive, the segment to point 3 is then checked: a slope above
        /// MaximumSlope recomputes Y through TwoDistinctPoints.CalculateY1, and a negative one
        /// recomputes X through CalculateX1. Example, Celsius, point 1 at X 0, point 3 at (40, 50):
        /// a drag to (45, 70) gives X 36 and Y 50 before the slope check.
        /// </summary>
        private void AdjustCoordinates4Index2(DataPoint targetDataPoint, DataPoint boundaryDataPointBottom, DataPoint boundaryDataPointTop, out DataPoint newDataPoint2)
        {
            double newTemperatureValue = 0.0f;
            double newPWMValue = 0.0f;

            double tmpCalculatedSlope = 0.0f;

            double tmpMaximumSlope = 0.0f;

            newDataPoint2 = DataPoint.Undefined;

            if (boundaryDataPointBottom.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPointTop.Equals(DataPoint.Undefined))
            {
                return;
            }

            if (boundaryDataPointTop.X == 0 && boundaryDataPointTop.Y == 0)
            {
                return;
            }

            tmpMaximumSlope = MaximumSlope;

            newTemperatureValue = targetDataPoint.X;
            if (newTemperatureValue >= boundaryDataPointTop.X)
            {
                newTemperatureValue = boundaryDataPointTop.X - TemperatureGapValue;
            }

            // The lower clamp runs after the upper one. When points 1 and 3 are less than two gaps
            // apart, X ends up one gap above point 1.
            if (newTemperatureValue <= boundaryDataPointBottom.X)
            {
                newTemperatureValue = boundaryDataPointBottom.X + TemperatureGapValue;
            }

            newPWMValue = targetDataPoint.Y;
            if (newPWMValue < WorkloadGapValue)
            {
                newPWMValue = WorkloadGapValue;
            }

            if (newPWMValue >= boundaryDataPointTop.Y)
            {
                newPWMValue = boundaryDataPointTop.Y;
            }

            tmpCalculatedSlope = TwoDistinctPoints.CalculateSlope(newTemperatureValue, newPWMValue, boundaryDataPointTop.X, boundaryDataPointTop.Y);
            if (tmpMaximumSlope > 0)
            {
                if (tmpCalculatedSlope > tmpMaximumSlope)
                {
                    newPWMValue = TwoDistinctPoints.CalculateY1(tmpMaximumSlope, newTemperatureValue, boundaryDataPointTop.X, boundaryDataPointTop.Y);
                }
                else if (tmpCalculatedSlope < 0)
                {
                    newTemperatureValue = TwoDistinctPoints.CalculateX1(tmpMaximumSlope, newPWMValue, boundaryDataPointTop.X, boundaryDataPointTop.Y);
                }
            }

            newDataPoint2 = new DataPoint(newTemperatureValue, newPWMValue);
        }

        /// <summary>
        /// Works out the second-last point. X is kept at or above 0, below the last point, and at
        /// least one gap above the previous point; that last clamp runs last and wins. Y is always
        /// the last point's workload. If MaximumSlope is positive and the segment from the previous
        /// point has a slope above it or below zero, X is recomputed with
        /// TwoDistinctPoints.CalculateX2 and rounded to a whole number. Example, Celsius, previous
        /// (60, 70), last (100, 100): a drag to (58, 80) gives (64, 100) before the slope check.
        /// </summary>
        private void AdjustCoordinates4IndexSecondLast(DataPoint targetDataPoint, DataPoint boundaryDataPointPrevios, DataPoint boundaryDataPointLast, out DataPoint newDataPointLast2)
        {
            double newTemperatureValue = 0.0f;
            double newPWMValue = 0.0f;

            double tmpCalculatedSlope = 0.0f;

            double tmpMaximumSlope = 0.0f;

            newDataPointLast2 = DataPoint.Undefined;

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

            tmpMaximumSlope = MaximumSlope;

            newTemperatureValue = targetDataPoint.X;
            if (newTemperatureValue < 0)
            {
                newTemperatureValue = 0;
            }

            if (newTemperatureValue > boundaryDataPointLast.X)
            {
                newTemperatureValue = boundaryDataPointLast.X - TemperatureGapValue;
            }

            if (newTemperatureValue <= boundaryDataPointPrevios.X)
            {
                newTemperatureValue = boundaryDataPointPrevios.X + TemperatureGapValue;
            }

            newPWMValue = boundaryDataPointLast.Y;

            tmpCalculatedSlope = TwoDistinctPoints.CalculateSlope(boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, newTemperatureValue, newPWMValue);
            if (tmpMaximumSlope > 0)
            {
                if (tmpCalculatedSlope > tmpMaximumSlope || tmpCalculatedSlope < 0)
                {
                    newTemperatureValue = Math.Round(TwoDistinctPoints.CalculateX2(tmpMaximumSlope, boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, newPWMValue), 0);
                }
            }

            newDataPointLast2 = new DataPoint(newTemperatureValue, newPWMValue);
        }

        /// <summary>
        /// Works out an inner point. X stays one gap inside its neighbours, and Y stays between
        /// their workloads, so the curve never falls as temperature rises. With a positive
        /// MaximumSlope, the segment from the previous point is checked first (CalculateY2 or
        /// CalculateX2, rounded), then the segment to the next point (CalculateY1 or CalculateX1,
        /// not rounded). The second check sees the first one's result. Example, previous (20, 40),
        /// next (50, 60), gap 4: a drag to (55, 65) gives (46, 60) before the slope checks.
        /// </summary>
        private void AdjustCoordinates4InnerArea(DataPoint targetDataPoint, DataPoint boundaryDataPointPrevios, DataPoint boundaryDataPointLast, out DataPoint newDataPointLast2)
        {
            double newTemperatureValue = 0.0f;
            double newPWMValue = 0.0f;

            double tmpCalculatedSlope1 = 0.0f;
            double tmpCalculatedSlope2 = 0.0f;

            double tmpMaximumSlope = 0.0f;
            double tmpTemperatureGap = 0.0f;

            newDataPointLast2 = DataPoint.Undefined;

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

            tmpMaximumSlope = MaximumSlope;
            tmpTemperatureGap = TemperatureGapValue;

            newTemperatureValue = targetDataPoint.X;
            if (newTemperatureValue >= boundaryDataPointLast.X)
            {
                newTemperatureValue = boundaryDataPointLast.X - tmpTemperatureGap;
            }

            if (newTemperatureValue <= boundaryDataPointPrevios.X)
            {
                newTemperatureValue = boundaryDataPointPrevios.X + tmpTemperatureGap;
            }

            newPWMValue = targetDataPoint.Y;
            if (newPWMValue >= boundaryDataPointLast.Y)
            {
                newPWMValue = boundaryDataPointLast.Y;
            }

            if (newPWMValue <= boundaryDataPointPrevios.Y)
            {
                newPWMValue = boundaryDataPointPrevios.Y;
            }

            tmpCalculatedSlope1 = TwoDistinctPoints.CalculateSlope(boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, newTemperatureValue, newPWMValue);
            if (tmpMaximumSlope > 0)
            {
                if (tmpCalculatedSlope1 > tmpMaximumSlope)
                {
                    newPWMValue = Math.Round(TwoDistinctPoints.CalculateY2(tmpMaximumSlope, boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, newTemperatureValue), 0);
                }
                else if (tmpCalculatedSlope1 < 0)
                {
                    newTemperatureValue = Math.Round(TwoDistinctPoints.CalculateX2(tmpMaximumSlope, boundaryDataPointPrevios.X, boundaryDataPointPrevios.Y, newPWMValue), 0);
                }
            }

            tmpCalculatedSlope2 = TwoDistinctPoints.CalculateSlope(newTemperatureValue, newPWMValue, boundaryDataPointLast.X, boundaryDataPointLast.Y);
            if (tmpMaximumSlope > 0)
            {
                if (tmpCalculatedSlope2 > tmpMaximumSlope)
                {
                    newPWMValue = TwoDistinctPoints.CalculateY1(tmpMaximumSlope, newTemperatureValue, boundaryDataPointLast.X, boundaryDataPointLast.Y);
                }
                else if (tmpCalculatedSlope2 < 0)
                {
                    newTemperatureValue = TwoDistinctPoints.CalculateX1(tmpMaximumSlope, newPWMValue, boundaryDataPointLast.X, boundaryDataPointLast.Y);
                }
            }

            newDataPointLast2 = new DataPoint(newTemperatureValue, newPWMValue);
        }

        /// <summary>
        /// When RestrictAxisYMinimumValueFlag is on, lifts points 1 and 2 to at least
        /// RestrictAxisYMinimumValue after the drag rules have run. It copies the result to their
        /// partners the same way AdjustCoordinatesTable does, and leaves other indexes untouched.
        /// Example, floor 30: point 1 dragged to Y 20 becomes Y 30, point 2 takes Y 30, and point 0
        /// takes point 1's X.
        /// </summary>
        private void RestrictMinimumValueOnYaxis4CoordinatesTable(LineSeries targetLineSeries, int targetIndexOfPointToMove, bool bAutoFanStop)
        {
            int indexFirst = 0;
            int indexSecond = 0;
            int indexThird = 0;

            DataPoint convertedDataPoint = DataPoint.Undefined;

            if (!RestrictAxisYMinimumValueFlag)
            {
                return;
            }

            if (targetIndexOfPointToMove < 0)
            {
                return;
            }

            if (targetLineSeries is null)
            {
                return;
            }

            if (targetLineSeries.Points.Count < VAL_CURRENT_AMOUNT_WITH_4_KNOTS)
            {
                return;
            }

            indexFirst = 0;
            indexSecond = 1;
            indexThird = 2;

            if (targetIndexOfPointToMove == indexSecond)
            {
                indexThird = indexSecond + 1;
                if (indexThird >= targetLineSeries.Points.Count)
                {
                    return;
                }

                RestrictMinimumValueOnYaxis4Index1(targetLineSeries.Points[indexSecond], RestrictAxisYMinimumValue, out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexSecond] = convertedDataPoint;
                    targetLineSeries.Points[indexThird] = new DataPoint(targetLineSeries.Points[indexThird].X, convertedDataPoint.Y);
                    targetLineSeries.Points[indexFirst] = new DataPoint(convertedDataPoint.X, targetLineSeries.Points[indexFirst].Y);
                }
            }
            else if (targetIndexOfPointToMove == indexThird)
            {
                RestrictMinimumValueOnYaxis4Index2(targetLineSeries.Points[indexThird], RestrictAxisYMinimumValue, out convertedDataPoint);
                if (!convertedDataPoint.Equals(DataPoint.Undefined))
                {
                    targetLineSeries.Points[indexThird] = convertedDataPoint;
                    targetLineSeries.Points[indexSecond] = new DataPoint(targetLineSeries.Points[indexSecond].X, targetLineSeries.Points[indexThird].Y);
                }
            }
        }

        /// <summary>
        /// Returns the point with Y raised to the floor when it is below it, and X unchanged. It
        /// never returns DataPoint.Undefined, so the caller always writes the partners.
        /// </summary>
        private void RestrictMinimumValueOnYaxis4Index1(DataPoint targetDataPoint, double targetMinimumValue, out DataPoint newDataPoint1)
        {
            double newTemperatureValue = 0.0f;
            double newPWMValue = 0.0f;

            newDataPoint1 = DataPoint.Undefined;

            newTemperatureValue = targetDataPoint.X;

            newPWMValue = targetDataPoint.Y;
            if (targetDataPoint.Y < targetMinimumValue)
            {
                newPWMValue = targetMinimumValue;
            }

            newDataPoint1 = new DataPoint(newTemperatureValue, newPWMValue);
        }

        /// <summary>
        /// Point 2 uses the same floor rule as point 1.
        /// </summary>
        private void RestrictMinimumValueOnYaxis4Index2(DataPoint targetDataPoint, double targetMinimumValue, out DataPoint newDataPoint2)
        {
            RestrictMinimumValueOnYaxis4Index1(targetDataPoint, targetMinimumValue, out newDataPoint2);
        }

        /// <summary>
        /// Decides the auto fan stop state from a curve: true only when the first point lies
        /// strictly above the unit's zero. Example: in Fahrenheit, a first X of 32 gives false and
        /// 40 gives true. A null or empty list gives false.
        /// </summary>
        private bool CheckPoints4AutoFanStop(TemperatureUnits targetTemperatureUnit, List<DataPoint> targetPoints)
        {
            bool bResult = false;

            if (targetPoints is null)
            {
                return bResult;
            }

            if (targetPoints.Count == 0)
            {
                return bResult;
            }

            if (targetTemperatureUnit == TemperatureUnits.FahrenheitUnit)
            {
                bResult = targetPoints[0].X > VAL_XAXIS_ZERO_FAHRENHEIT_UNIT;
            }
            else
            {
                bResult = targetPoints[0].X > VAL_XAXIS_ZERO_CELSIUS_UNIT;
            }

            return bResult;
        }

        #endregion

        #region Private Event

        /// <summary>
        /// Starts a drag when the left button is pressed within 10 pixels of a point on the
        /// editable series. The hit-test index can lie between two points, so it is rounded to the
        /// nearest point first. A press farther away returns without marking the event handled.
        /// </summary>
        private void LineSeries_MouseDown(object sender, OxyMouseDownEventArgs e)
        {
            LineSeries targetLineSeries = null;

            targetLineSeries = sender as LineSeries;
            if (targetLineSeries is null)
            {
                return;
            }

            // Any hover tracker is hidden on every press, even one that does not start a drag.
            oxyPlotView.HideTracker();

            if (e.ChangedButton == OxyMouseButton.Left)
            {
                int intTmpY = (int)Math.Round(e.HitTestResult.Index);
                // Transform gives the point's screen position, and the length of its difference
                // from the mouse position is the pixel distance tested against 10.
                if ((targetLineSeries.Transform(targetLineSeries.Points[intTmpY]) - e.Position).Length < 10)
                {
                    IndexOfPointToMove = intTmpY;
                }
                else
                {
                    return;
                }

                targetLineSeries.LineStyle = LineStyle.Solid;
                oxyPlotView.InvalidatePlot(false);
                // Marking the press handled keeps the plot controller from also acting on it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// While a drag is active, replaces the point with the snapped mouse position and then
        /// applies the drag rules and the workload floor, so the stored point can differ from the
        /// mouse position. The crosshair follows the adjusted point, and the colour bands are
        /// rebuilt on every move.
        /// </summary>
        private void LineSeries_MouseMove(object sender, OxyMouseEventArgs e)
        {
            LineSeries targetLineSeries = null;

            int indexOfPointToMove = 0;

            targetLineSeries = sender as LineSeries;
            if (targetLineSeries is null)
            {
                return;
            }

            indexOfPointToMove = IndexOfPointToMove;
            if (indexOfPointToMove >= 0)
            {
                // InverseTransform turns the screen position into data coordinates before
                // AdjustDataPoint snaps it.
                targetLineSeries.Points[indexOfPointToMove] = AdjustDataPoint(targetLineSeries.InverseTransform(e.Position), CoordinateNumberFlags);

                // The drag rules run before the floor, so for points 1 and 2 the workload floor is
                // applied last.
                AdjustCoordinatesTable(targetLineSeries, indexOfPointToMove, false);
                RestrictMinimumValueOnYaxis4CoordinatesTable(targetLineSeries, indexOfPointToMove, false);

                // No crosshair is drawn for a point at or beyond the upper limit, which is where
                // the last point is always pinned.
                if (targetLineSeries.Points[indexOfPointToMove].X < TemperatureValue4UpperLimit)
                {
                    ShowLineAnnotation(true, targetLineSeries.Points[indexOfPointToMove]);
                }

                // Bands are rebuilt from the adjusted points, so their edges follow the dragged X
                // values during the drag.
                RefreshColor4RangeColorAxis(targetLineSeries.Points);

                oxyPlotView.InvalidatePlot(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends any drag. It clears IndexOfPointToMove, hides the crosshair, shows the dashed saved
        /// curve only if the editable curve now differs from it, and raises Changed even when
        /// nothing moved.
        /// </summary>
        private void LineSeries_MouseUp(object sender, OxyMouseEventArgs e)
        {
            LineSeries targetLineSeries = null;
            bool bShowLineSeries = false;

            targetLineSeries = sender as LineSeries;
            if (targetLineSeries is null)
            {
                return;
            }

            IndexOfPointToMove = -1;
            targetLineSeries.LineStyle = LineStyle.Solid;

            ShowLineAnnotation(false, DataPoint.Undefined);

            // The overlay shows the difference: it is visible exactly when CheckChanged4PlotModel
            // finds one.
            bShowLineSeries = CheckChanged4PlotModel();
            ShowOriginalFanControlLineSeries(bShowLineSeries);

            oxyPlotView.InvalidatePlot(false);

            e.Handled = true;

            // Changed is raised after the overlay update and redraw, so handlers see the final
            // curve and can call IsChanged.
            OnChanged();
        }

        /// <summary>
        /// Runs the first-load work once: the Δ-interval label is written from the slider's current
        /// value.
        /// </summary>
        private void SmartFanPlotModel_Loaded(object sender, RoutedEventArgs e)
        {
            if (!HasLoaded)
            {
                HasLoaded = true;

                ShowDeltaTemperatureIntervalTextBlock(deltaTemperatureIntervalSlider.Value);
            }
        }

        /// <summary>
        /// Rewrites the Δ-interval label for the new slider value. Changed is raised only when the
        /// label could be written, so no event fires while the text block field is still null.
        /// </summary>
        private void deltaTemperatureIntervalSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider targetSlider = null;

            targetSlider = sender as Slider;
            if (targetSlider is null)
            {
                return;
            }

            if (ShowDeltaTemperatureIntervalTextBlock(targetSlider.Value))
            {
                OnChanged();
            }
        }

        /// <summary>
        /// Writes the Δ-interval label as the character from Convert.ToChar(177), a space, and the
        /// value. In Fahrenheit mode the Celsius interval is scaled by 9/5, with no 32 offset as it
        /// is a difference. Returns true when the text block exists and was written.
        /// </summary>
        private bool ShowDeltaTemperatureIntervalTextBlock(double newValue)
        {
            bool bResult = false;

            switch (TemperatureUnit)
            {
                case TemperatureUnits.FahrenheitUnit:
                    if (!(this.deltaTemperatureIntervalTextBlock is null))
                    {
                        this.deltaTemperatureIntervalTextBlock.Text = $"{Convert.ToChar(177)} {newValue * 9 / 5}";
                        bResult = true;
                    }
                    break;

                default:
                    if (!(this.deltaTemperatureIntervalTextBlock is null))
                    {
                        this.deltaTemperatureIntervalTextBlock.Text = $"{Convert.ToChar(177)} {newValue}";
                        bResult = true;
                    }
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// Hovering over the check box opens its explanation popup and starts the auto fan stop
        /// animation. Leaving closes the popup and stops the animation.
        /// </summary>
        private void autoFanStopCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            this.autoFanStopPopup.IsOpen = true;
            this.ucFanControlAutoFanStopAnimation.Start();
        }

        private void autoFanStopCheckBox_MouseLeave(object sender, MouseEventArgs e)
        {
            this.autoFanStopPopup.IsOpen = false;
            this.ucFanControlAutoFanStopAnimation.Stop();
        }

        /// <summary>
        /// The hysteresis row pairs its popup and its animation in the same way.
        /// </summary>
        private void deltaTemperatureIntervalUniformGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            this.deltaTemperatureIntervalUniformGridPopup.IsOpen = true;
            this.ucFanControlHysteresisAnimation.Start();
        }

        private void deltaTemperatureIntervalUniformGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            this.deltaTemperatureIntervalUniformGridPopup.IsOpen = false;
            this.ucFanControlHysteresisAnimation.Stop();
        }

        #endregion

        #region Private Dependency Property Event
        /// <summary>
        /// Passes a unit change to HandleTemperatureUnit and swallows any exception without
        /// logging. WPF calls this only when the unit really changes, which keeps
        /// RefreshDataPoints4LineSeries from converting values twice.
        /// </summary>
        private static void OnTemperatureUnitChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;
            TemperatureUnits tmpTemperatureUnit = TemperatureUnits.NULL;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                tmpTemperatureUnit = (TemperatureUnits)args.NewValue;
                targetVariable.HandleTemperatureUnit(tmpTemperatureUnit);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the temperature marker for a new value and swallows exceptions without logging.
        /// WPF calls this only when the value differs, so after a curve change
        /// InvalidateTemperatureProperty is the way to re-place the marker at the same temperature.
        /// </summary>
        private static void OnTemperatureValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                double currentValue = (double)args.NewValue;
                targetVariable.HandleTemperatureValue(currentValue);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a new line colour to the editable series and the crosshair lines. Exceptions are
        /// written to the console.
        /// </summary>
        private static void OnLineSeriesColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                Color newColor = (Color)args.NewValue;
                targetVariable.HandleLineSeriesColor(newColor);
                targetVariable.HandleLineAnnotationColor(newColor);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }

        /// <summary>
        /// Applies a new marker ring colour to the series markers and to the temperature marker,
        /// whose fill is set to match.
        /// </summary>
        private static void OnLineSeriesMarkerStrokeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                Color newColor = (Color)args.NewValue;
                targetVariable.HandleOnLineSeriesMarkerStroke(newColor);
                targetVariable.HandleOnPointAnnotationStroke4Temperature(newColor, false);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }

        /// <summary>
        /// Applies a new inner marker colour to the editable series. Exceptions are written to the
        /// console.
        /// </summary>
        private static void OnLineSeriesMarkerFillChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;
            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                Color newColor = (Color)args.NewValue;
                targetVariable.HandleLineSeriesMarkerFill(newColor);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }

        private static void OnLineSeriesMarkerSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;
            double newValue = 0.0f;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                newValue = (double)args.NewValue;
                targetVariable.HandleOnLineSeriesMarkerSize(newValue);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }

        /// <summary>
        /// Passes the new auto fan stop state on. Only false changes the curve, as
        /// HandleOnAutoFanStopStatus shows.
        /// </summary>
        private static void OnAutoFanStopStatusChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;
            bool bAutoFanStop = false;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                bAutoFanStop = (bool)args.NewValue;
                targetVariable.HandleOnAutoFanStopStatus(bAutoFanStop);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }

        /// <summary>
        /// Passes new axis titles on. The handlers fall back to the default texts for blank titles.
        /// </summary>
        private static void OnTitleOfLinearAxisXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;
            string newTitle = string.Empty;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                newTitle = (string)args.NewValue;
                targetVariable.HandleOnTitleOfLinearAxisX(newTitle);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }

        private static void OnTitleOfLinearAxisYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            SmartFanPlotModel targetVariable = null;
            string newTitle = string.Empty;

            targetVariable = obj as SmartFanPlotModel;
            if (targetVariable is null)
            {
                return;
            }

            try
            {
                newTitle = (string)args.NewValue;
                targetVariable.HandleOnTitleOfLinearAxisY(newTitle);
            }
            catch (Exception excp)
            {
                Console.WriteLine(excp);
            }
        }
        #endregion

    }



}
