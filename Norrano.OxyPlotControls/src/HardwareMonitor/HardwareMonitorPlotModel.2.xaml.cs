/*
 * Hosts an OxyPlot view bound to a PlotModel dependency property and turns batches of sensor
 * readings into scrolling line charts. The constructor derives the buffer spans from ViewMaximum
 * and builds the axes. Initialize creates the series from the first batch and Add appends later
 * batches, both while holding the model's SyncRoot. Property-changed callbacks react to the sensor
 * type, unit, view span and accent colour by reconfiguring axes, converting stored points or
 * recolouring. The trimming and time-window helpers keep the time axis starting at the oldest kept
 * point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Annotations;
using OxyPlot.Series;

using Norrano.EnvironmentControl.Common.HardwareMonitor;
using Norrano.OxyPlotControls.Data;

namespace Norrano.OxyPlotControls.HardwareMonitor
{
    /// <summary>
    /// Interaction logic for HardwareMonitorPlotModel.xaml
    /// </summary>
    public partial class HardwareMonitorPlotModel : UserControl
    {
        #region Data Members

        /// <summary>
        /// Supplies the user's temperature and flow unit choices when the sensor type changes. It
        /// is disposed when the control unloads or the dispatcher shuts down.
        /// </summary>
        private Globalization.MeasurementSystemManagement m_measurementSystemManager = null;
        /// <summary>
        /// Supplies display strings, legend padding, series colours and accent-colour sets. It must
        /// exist before SetupPlotPanel runs.
        /// </summary>
        private OxyPlotPanelConfig m_oxyPlotPanelConfigManager = null;
        /// <summary>
        /// Reads the flow factor used to convert flow readings. The conversion code also copes with
        /// a null value by using its fallback factor.
        /// </summary>
        private Norrano.SIV.Profile.CoolingDevice.Liquid.Preferences.FlowIndicatorPreferences m_flowIndicatorPreferenceManager = null;

        /// <summary>
        /// Changing AccentColor recolours the existing legend and axes through
        /// OnAccentColorChanged.
        /// </summary>
        public static readonly DependencyProperty AccentColorProperty
            = DependencyProperty.Register("AccentColor", typeof(Norrano.SkinColor.GuiAccentColors), typeof(HardwareMonitorPlotModel),
                                          new UIPropertyMetadata(Norrano.SkinColor.GuiAccentColors.Default, OnAccentColorChanged));

        /// <summary>
        /// Bound to the PlotView's Model in XAML. The constructor assigns a fresh model, and
        /// Initialize, Add, Reset and the unit handler all lock its SyncRoot.
        /// </summary>
        public static readonly DependencyProperty PlotModelProperty
           = DependencyProperty.Register("PlotModel", typeof(PlotModel), typeof(HardwareMonitorPlotModel), new PropertyMetadata(null));

        /// <summary>
        /// The visible time span, one minute by default. A change recomputes ViewActualMaximum and
        /// BufferMaximum and restarts the time window at the current time.
        /// </summary>
        public static readonly DependencyProperty ViewMaximumProperty
            = DependencyProperty.Register("ViewMaximum", typeof(TimeSpan), typeof(HardwareMonitorPlotModel),
                                          new UIPropertyMetadata(TimeSpan.FromMinutes(1), OnViewMaximumChanged));

        public static readonly DependencyProperty LegendTitleAddPadRightProperty
            = DependencyProperty.Register("LegendTitleAddPadRight", typeof(bool), typeof(HardwareMonitorPlotModel),
                                          new UIPropertyMetadata(false, OnLegendTitleAddPadRightChanged));

        /// <summary>
        /// Defaults to Fan. A change reconfigures the axes and picks a matching SensorUnit; the
        /// default value never fires the callback, so the constructor sets up the panel itself.
        /// </summary>
        public static readonly DependencyProperty SensorTypeProperty
            = DependencyProperty.Register("SensorType", typeof(SensorTypes), typeof(HardwareMonitorPlotModel),
                                           new PropertyMetadata(SensorTypes.Fan, OnSensorTypeChanged));

        /// <summary>
        /// Selects conversions. Temperature readings are converted when it is not a Celsius unit,
        /// and flow readings become GPM only when it is a GPM unit.
        /// </summary>
        public static readonly DependencyProperty SensorUnitProperty
            = DependencyProperty.Register("SensorUnit", typeof(string), typeof(HardwareMonitorPlotModel),
                                           new PropertyMetadata("RPM", OnSensorUnitChanged));

        /// <summary>
        /// The expected time between Add calls, three seconds by default. It has no callback and is
        /// read only when trimming, to size the batch of old points removed at once.
        /// </summary>
        public static readonly DependencyProperty ScanIntervalProperty
            = DependencyProperty.Register("ScanInterval", typeof(TimeSpan), typeof(HardwareMonitorPlotModel),
                                          new UIPropertyMetadata(TimeSpan.FromSeconds(3)));

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareMonitorPlotModel"/> class.
        /// </summary>
        public HardwareMonitorPlotModel()
        {
            InitializeComponent();

            PlotModel newPlotModel = null;
            TimeSpan newViewActualMaximum = TimeSpan.Zero;
            TimeSpan newBufferMaximum = TimeSpan.Zero;

            // StartTime and StopTime both take the construction time.
            this.StartTime = this.StopTime = DateTime.Now;
            // The derived spans are computed here because the default ViewMaximum does not fire
            // OnViewMaximumChanged. With one minute, both become two minutes.
            this.CalcViewMaximumValue(this.ViewMaximum, out newViewActualMaximum, out newBufferMaximum);
            this.ViewActualMaximum = newViewActualMaximum;
            this.BufferMaximum = newBufferMaximum;

            // The managers are created before SetupPlotPanel, which reads display strings and
            // colours from the config manager.
            m_measurementSystemManager = new Globalization.MeasurementSystemManagement();
            m_flowIndicatorPreferenceManager = new SIV.Profile.CoolingDevice.Liquid.Preferences.FlowIndicatorPreferences();
            m_oxyPlotPanelConfigManager = new OxyPlotPanelConfig();

            this.PlotModel = new PlotModel();
            newPlotModel = this.PlotModel;
            // Axes are built now for the default sensor type. Series are added later by Initialize
            // or the first Add.
            this.SetupPlotPanel(this.SensorType, ref newPlotModel);

            // The measurement system manager is released on dispatcher shutdown or when the
            // control unloads, and recreated when it loads again.
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            this.Loaded += HardwareMonitorPlotModel_Loaded;
            this.Unloaded += HardwareMonitorPlotModel_Unloaded;
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// 強調色系。
        /// </summary>
        [Description("強調色系"), Category("Appearance")]
        public Norrano.SkinColor.GuiAccentColors AccentColor
        {
            get { return (Norrano.SkinColor.GuiAccentColors)GetValue(AccentColorProperty); }
            set { SetValue(AccentColorProperty, value); }
        }
        
        /// <summary>
        /// 感測器類型。
        /// </summary>
        [Description("Sensor type"), Category("Sensor")]
        public SensorTypes SensorType
        {
            get { return (SensorTypes)GetValue(SensorTypeProperty); }
            set { SetValue(SensorTypeProperty, value); }
        }

        /// <summary>
        /// 單位。
        /// </summary>
        [Description("Sensor unit"), Category("Sensor")]
        public string SensorUnit
        {
            get { return (string)GetValue(SensorUnitProperty); }
            set { SetValue(SensorUnitProperty, value); }
        }
        
        /// <summary>
        /// PlotModel物件。
        /// </summary>
        [Description("PlotModel物件。"), Category("Plot")]
        public PlotModel PlotModel
        {
            get { return (PlotModel)GetValue(PlotModelProperty); }
            set { SetValue(PlotModelProperty, value); }
        }

        /// <summary>
        /// 觀看的時間長度(單位: 秒，預設值為 1分鐘)。
        /// </summary>
        [Description("觀看的時間長度(單位: 秒)，預設值為5分鐘。"), Category("Plot")]
        public TimeSpan ViewMaximum
        {
            get { return (TimeSpan)GetValue(ViewMaximumProperty); }
            set { SetValue(ViewMaximumProperty, value); }
        }

        /// <summary>
        /// 實際觀看的時間長度(單位: 秒，為 ViewMaximum的2倍)。
        /// </summary>
        [Description("觀看的時間長度(單位: 秒)，預設值為ViewMaximum的3倍(15分鐘)。"), Category("Plot")]
        public TimeSpan ViewActualMaximum { get; protected set; }

        /// <summary>
        /// 緩衝資料的時間長度(單位: 秒，為 ViewMaximum的2倍)。
        /// </summary>
        [Description("緩衝資料的時間長度(單位: 秒)，預設值為ViewMaximum的2倍(10分鐘)。"), Category("Plot")]
        public TimeSpan BufferMaximum { get; protected set; }

        /// <summary>
        /// 掃瞄的間隔時間，預設為3秒。
        /// </summary>
        [Description("掃瞄的間隔時間，預設為3秒。"), Category("Timer")]
        public TimeSpan ScanInterval
        {
            get { return (TimeSpan)GetValue(ScanIntervalProperty); }
            set { SetValue(ScanIntervalProperty, value); }
        }

        /// <summary>
        /// 開始時間。
        /// </summary>
        [Description("開始時間。"), Category("Timer")]
        public DateTime StartTime { get; protected set; }
        
        /// <summary>
        /// 停止時間。
        /// </summary>
        [Description("停止時間。"), Category("Timer")]
        public DateTime StopTime { get; protected set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// 初始化(使用DateTime.Now)。
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">硬體 HardwareMonitoredData</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        public bool Initialize(List<HardwareMonitoredData> sourceHardwareMonitoredDatas)
        {
            // The current clock supplies the X value of the first points.
            return this.Initialize(sourceHardwareMonitoredDatas, DateTime.Now);
        }

        
        /// <summary>
        /// 初始化。
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">硬體 HardwareMonitoredData</param>
        /// <param name="currentDateTime">目前的時間。</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        public bool Initialize(List<HardwareMonitoredData> sourceHardwareMonitoredDatas, DateTime currentDateTime)
        {
            bool bRet = false;
            PlotModel currentPlotModel = null;

            // An empty batch returns false without touching the model.
            if (sourceHardwareMonitoredDatas.Count ==0)
            {
                return bRet;
            }
                
            if (this.PlotModel == null)
            {
                return bRet;
            }

            // SyncRoot is the lock OxyPlot also takes while updating and rendering the model, so
            // series are not built mid-render.
            lock (this.PlotModel.SyncRoot)
            {
                try
                {
                    currentPlotModel = this.PlotModel;
                    // Creates one series per reading of the current SensorType and sets the
                    // initial time window. If series already exist, nothing is added, but true is
                    // still returned.
                    this.LoadData4PlotPanel(this.SensorType, currentDateTime, ref currentPlotModel, sourceHardwareMonitoredDatas);
                    this.PlotModel.InvalidatePlot(true);

                    bRet = true;
                }
                catch
                {
                    bRet = false;
                }
            }
            
            return bRet;
        }
        
        /// <summary>
        /// 加入資料(DateTime.Now)。
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">硬體 HardwareMonitoredData</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        public bool Add(List<HardwareMonitoredData> sourceHardwareMonitoredDatas)
        {
            return this.Add(sourceHardwareMonitoredDatas, DateTime.Now);
        }
        
        /// <summary>
        /// 加入資料。
        /// </summary>
        /// <param name="sourceHardwareMonitoredDatas">硬體 HardwareMonitoredData</param>
        /// <param name="currentDateTime">目前的時間。</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        public bool Add(List<HardwareMonitoredData> sourceHardwareMonitoredDatas, DateTime currentDateTime)
        {
            bool bRet = false;
            PlotModel currentPlotModel = null;

            if (sourceHardwareMonitoredDatas.Count == 0)
            {
                return bRet;
            }

            if (this.PlotModel == null)
            {
                return bRet;
            }

            // The first batch, or the first one after Reset, builds the series through Initialize,
            // because updates need existing series to match readings against.
            if (this.PlotModel.Series.Count == 0)
            {
                bRet = this.Initialize(sourceHardwareMonitoredDatas, currentDateTime);
                return bRet;
            }

            lock (this.PlotModel.SyncRoot)
            {
                try
                {
                    currentPlotModel = this.PlotModel;
                    // Appends, trims and scrolls. An exception rethrown from inside becomes a
                    // false result.
                    this.UpdateSource4PlotPanel(this.SensorType, currentDateTime, ref currentPlotModel, sourceHardwareMonitoredDatas);
                    this.PlotModel.InvalidatePlot(true);

                    bRet = true;
                }
                catch
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// 重置。
        /// </summary>
        public void Reset()
        {
            PlotModel currentPlotModel = null;
            LineSeries lineSeries = null;

            if (this.PlotModel == null)
            {
                return;
            }

            // With no series there is nothing to clear, and the next Add initialises anyway.
            if (this.PlotModel.Series == null || this.PlotModel.Series.Count == 0)
            {
                return;
            }

            lock (this.PlotModel.SyncRoot)
            {
                try
                {
                    currentPlotModel = this.PlotModel;
                    // Points are cleared before the series are removed. With no series left, the
                    // next Add rebuilds them through Initialize, which also resets the time
                    // window.
                    for (int nIndex = 0; nIndex < currentPlotModel.Series.Count; nIndex++)
                    {
                        lineSeries = currentPlotModel.Series[nIndex] as LineSeries;
                        if (lineSeries != null)
                        {
                            lineSeries.Points.Clear();
                        }
                    }

                    currentPlotModel.Series.Clear();
                    currentPlotModel.InvalidatePlot(true);
                }
                catch
                {
                    return;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// 設定 PlotModel。
        /// </summary>
        /// <param name="pNewPlotPanel">PlotModel</param>
        /// <param name="legendTitle">圖例標題</param>
        /// <param name="plotAreaBorderColor">繪圖範圍區域的邊框顏色。</param>
        /// <param name="bLegendVisible">是否要顯示圖例。</param>
        protected void SetupPlotModel(ref PlotModel pNewPlotPanel, 
                                      string legendTitle,
                                      OxyColor legendTitleColor,
                                      OxyColor legendTextColor,
                                      OxyColor plotAreaBorderColor,
                                      bool bLegendVisible)
        {
            // A null model throws ArgumentNullException, whereas SetupPlotPanel creates one
            // instead.
            if (pNewPlotPanel == null)
            {
                throw new ArgumentNullException();
            }

            pNewPlotPanel.PlotAreaBorderColor = plotAreaBorderColor;
            pNewPlotPanel.LegendTitle = legendTitle;
            pNewPlotPanel.LegendTitleColor = legendTitleColor;
            pNewPlotPanel.LegendTextColor = legendTextColor;
            // The legend is laid out horizontally, outside the plot area, at the top right.
            pNewPlotPanel.LegendOrientation = LegendOrientation.Horizontal;
            pNewPlotPanel.LegendPlacement = LegendPlacement.Outside;
            pNewPlotPanel.LegendPosition = LegendPosition.RightTop;
            pNewPlotPanel.IsLegendVisible = bLegendVisible;
        }

        /// <summary>
        /// 設定 X軸。
        /// </summary>
        /// <param name="pNewDateTimeAxis">DateTimeAxis物件。</param>
        /// <param name="xAxisStringFormat">顯示時間格式。(DateTimeAxis.StringFormat)</param>
        /// <param name="xMajorGridlineColor">主刻度顏色。</param>
        /// <param name="xMinorGridlineColor">副刻度顏色。</param>
        /// <param name="xTitleColor">座標標題顏色。</param>
        /// <param name="xTextColor">座標文字顏色。</param>
        protected void SetupAxisX(SensorTypes sensorType,
                                  ref DateTimeAxis pNewDateTimeAxis,
                                  string xAxisStringFormat,
                                  OxyColor xMajorGridlineColor,
                                  OxyColor xMinorGridlineColor,
                                  OxyColor xTitleColor,
                                  OxyColor xTextColor,
                                  bool bZoomEnabled,
                                  bool bPanEnabled)
        {
            // A null reference is replaced by a new axis through ref, and the caller must add it
            // to a model.
            if (pNewDateTimeAxis == null)
            {
                pNewDateTimeAxis = new DateTimeAxis();
            }

            // Sound uses millisecond intervals with 60-pixel label spacing and also sets the minor
            // interval type. All other types use minute intervals with 80-pixel spacing.
            if (sensorType == SensorTypes.Sound)
            {
                pNewDateTimeAxis.Position = AxisPosition.Bottom;
                pNewDateTimeAxis.StringFormat = xAxisStringFormat;
                pNewDateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
                pNewDateTimeAxis.MajorGridlineColor = xMajorGridlineColor;
                pNewDateTimeAxis.IntervalLength = 60;
                pNewDateTimeAxis.TitleColor = xTitleColor;
                pNewDateTimeAxis.TextColor = xTextColor;
                pNewDateTimeAxis.MinorIntervalType = DateTimeIntervalType.Milliseconds;
                pNewDateTimeAxis.IntervalType = DateTimeIntervalType.Milliseconds;
                pNewDateTimeAxis.TickStyle = TickStyle.None;
                // The zoom and pan flags come from the caller; SetupPlotPanel passes zoom off and
                // pan on.
                pNewDateTimeAxis.IsZoomEnabled = bZoomEnabled;
                pNewDateTimeAxis.IsPanEnabled = bPanEnabled;
                // Start position 1 and end position 0 lay the axis out opposite to OxyPlot's
                // default direction. The other branch does the same.
                pNewDateTimeAxis.EndPosition = 0.0;
                pNewDateTimeAxis.StartPosition = 1.0;
            }
            else
            {
                pNewDateTimeAxis.Position = AxisPosition.Bottom;
                pNewDateTimeAxis.StringFormat = xAxisStringFormat;
                pNewDateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
                pNewDateTimeAxis.MajorGridlineColor = xMajorGridlineColor;
                pNewDateTimeAxis.IntervalLength = 80;
                pNewDateTimeAxis.TitleColor = xTitleColor;
                pNewDateTimeAxis.TextColor = xTextColor;
                pNewDateTimeAxis.IntervalType = DateTimeIntervalType.Minutes;
                pNewDateTimeAxis.TickStyle = TickStyle.None;
                pNewDateTimeAxis.IsZoomEnabled = bZoomEnabled;
                pNewDateTimeAxis.IsPanEnabled = bPanEnabled;
                pNewDateTimeAxis.EndPosition = 0.0;
                pNewDateTimeAxis.StartPosition = 1.0;
            }

        }

        /// <summary>
        /// 設定 Y軸。
        /// </summary>
        /// <param name="pNewLinearAxis">LinearAxis物件。</param>
        /// <param name="yMajorGridlineColor">主刻度顏色。</param>
        /// <param name="yMinorGridlineColor">副刻度顏色。</param>
        /// <param name="yTitle">座標標題。</param>
        /// <param name="yUnit">單位。</param>
        /// <param name="yTitleColor">座標標題顏色。</param>
        /// <param name="yTextColor">座標文字顏色。</param>
        protected void SetupAxisY(ref LinearAxis pNewLinearAxis,
                                  OxyColor yMajorGridlineColor,
                                  OxyColor yMinorGridlineColor,
                                  string yTitle,
                                  string yUnit,
                                  OxyColor yTitleColor,
                                  OxyColor yTextColor,
                                  bool bZoomEnabled, 
                                  bool bPanEnabled)
        {
            // A null reference is replaced by a new axis that the caller must add to a model.
            if (pNewLinearAxis == null)
            {
                pNewLinearAxis = new LinearAxis();
            }

            pNewLinearAxis.Position = AxisPosition.Left;
            pNewLinearAxis.MajorGridlineStyle = LineStyle.Dash;
            pNewLinearAxis.MajorGridlineColor = yMajorGridlineColor;
            pNewLinearAxis.Title = yTitle;
            pNewLinearAxis.TitleColor = yTitleColor;
            pNewLinearAxis.Unit = yUnit;
            pNewLinearAxis.TextColor = yTextColor;
            pNewLinearAxis.IsZoomEnabled = bZoomEnabled;
            pNewLinearAxis.IsPanEnabled = bPanEnabled;
            pNewLinearAxis.TickStyle = TickStyle.None;
            // MaximumPadding of 0.2 adds headroom of a fifth of the data range above the top value
            // whenever the maximum is automatic.
            pNewLinearAxis.MaximumPadding = 0.2;
        }

        /// <summary>
        /// 設定 Y軸。
        /// </summary>
        /// <param name="pCurrentLinearAxis">LinearAxis物件。</param>
        /// <param name="yTitle">座標標題。</param>
        /// <param name="yUnit">單位。</param>
        protected void SetupAxisY(ref LinearAxis pCurrentLinearAxis,
                                  string yTitle,
                                  string yUnit)
        {
            // Only the title and unit text change; ranges and colours are left alone, and a null
            // axis is ignored.
            if (pCurrentLinearAxis == null)
            {
                return;
            }

            pCurrentLinearAxis.Title = yTitle;
            pCurrentLinearAxis.Unit = yUnit;
        }

        /// <summary>
        /// 設定感測器值軸的範圍。
        /// </summary>
        /// <param name="sensorType">感測器類別。</param>
        /// <param name="pLinearAxis">LinearAxis物件。</param>
        protected void SetupRange4AxisY(SensorTypes sensorType, string sensorUnit, ref LinearAxis pLinearAxis)
        {
            // The axis must not be null. Voltage, flow and sound get fixed ranges, temperature and
            // fan get an automatic top (NaN), and any other type gets a fully automatic axis.
            switch (sensorType)
            {
                case SensorTypes.Temperature:
                    {
                        #region for SensorTypes.Temperature
                        
                        pLinearAxis.MajorStep = 20;
                        pLinearAxis.AxisTitleDistance = 20;
                        // 32 °F equals 0 °C, so both units start the axis at freezing point.
                        pLinearAxis.Minimum = Globalization.Temperature.TemperatureUnitConverter.IsCelsiusUnit(sensorUnit) ? 0 : 32;
                        pLinearAxis.Maximum = double.NaN;

                        #endregion
                    }
                    break;

                case SensorTypes.Voltage:
                    {
                        #region for SensorTypes.Voltage

                        pLinearAxis.MajorStep = 5;
                        pLinearAxis.AxisTitleDistance = 20;
                        pLinearAxis.Minimum = 0;
                        pLinearAxis.Maximum = 15;

                        #endregion
                    }
                    break;

                case SensorTypes.Fan:
                    {
                        #region for SensorTypes.Fan

                        pLinearAxis.MajorStep = 1000;
                        pLinearAxis.AxisTitleDistance = 8;
                        pLinearAxis.Minimum = 0;
                        pLinearAxis.Maximum = double.NaN;

                        #endregion
                    }
                    break;

                case SensorTypes.Flow:
                    {
                        #region for SensorTypes.Flow

                        pLinearAxis.MajorStep = 5;
                        pLinearAxis.AxisTitleDistance = 20;
                        pLinearAxis.Minimum = 0;
                        pLinearAxis.Maximum = 20;

                        #endregion
                    }
                    break;

                case SensorTypes.Sound:
                    {
                        #region for SensorTypes.Sound

                        pLinearAxis.MajorStep = 20;
                        pLinearAxis.AxisTitleDistance = 20;
                        pLinearAxis.Minimum = 0;
                        pLinearAxis.Maximum = 100;

                        #endregion
                    }
                    break;

                default:
                    {
                        pLinearAxis.MajorStep = double.NaN;
                        pLinearAxis.AxisTitleDistance = 8;
                        pLinearAxis.Minimum = double.NaN;
                        pLinearAxis.Maximum = double.NaN;
                    }
                    break;
            }

        }
        
        /// <summary>
        /// 移除 資料列的點。
        /// </summary>
        /// <param name="sensorType">感測器類別。</param>
        /// <param name="currentDateTime">目前時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        protected void TrimPoints4PlotPanel(SensorTypes sensorType,
                                            DateTime currentDateTime,
                                            TimeSpan bufferMaximumDuration,
                                            ref PlotModel pPlotModel)
        {
            // Sound uses a variant whose batch size keeps fractional scan intervals; every other
            // type uses the generic variant.
            if (sensorType == SensorTypes.Sound)
            {
                this.TrimPoints4PlotPanel4SoundSensor(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                return;
            }
            
            this.TrimPoints4PlotPanel4GenericSensor(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// 移除 資料列的點。
        /// </summary>
        /// <param name="currentDateTime">目前時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        protected void TrimPoints4PlotPanelEx1(DateTime currentDateTime,
                                               TimeSpan bufferMaximumDuration,
                                               ref PlotModel pPlotModel)
        {
            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (bufferMaximumDuration == TimeSpan.Zero)
            {
                return;
            }

            try
            {
                DateTime trimBeginTime = currentDateTime - bufferMaximumDuration;
                bool bNeedFinalAdjustment = false;
                foreach (LineSeries lserie in pPlotModel.Series)
                {
                    if (lserie.Points.Count == 0)
                    {
                        continue;
                    }

                    // Finds the last point, in list order, that is not later than the trim start,
                    // skipping points whose X is 0.
                    int nOffset = -1;
                    foreach (DataPoint dtPoint in lserie.Points)
                    {
                        if (dtPoint.X != 0)
                        {
                            if (DateTimeAxis.ToDateTime(dtPoint.X) > trimBeginTime)
                            {
                                break;
                            }
                            nOffset = lserie.Points.IndexOf(dtPoint);
                        }
                    }
                    
                    bNeedFinalAdjustment = false;
                    // That point and everything before it are removed only when it sits at index 3
                    // or later and the first-to-that-point span reaches the buffer. For example,
                    // with a 120-second buffer the two points must be at least two minutes apart.
                    if (nOffset > 2)
                    {
                        DateTime fistPointTime = DateTimeAxis.ToDateTime(lserie.Points[0].X);
                        DateTime lastPoint4TrimTime = DateTimeAxis.ToDateTime(lserie.Points[nOffset].X);
                        TimeSpan elapsedTime = lastPoint4TrimTime - fistPointTime;

                        if (elapsedTime >= bufferMaximumDuration)
                        {
                            bNeedFinalAdjustment = true;
                            for (int nIndex = nOffset; nIndex > -1; nIndex--)
                            {
                                lserie.Points.RemoveAt(nIndex);
                            }
                        }
                    }

                    if (bNeedFinalAdjustment)
                    {
                        // After a removal, the time axis minimum moves to the new earliest point
                        // of the first series.
                        this.SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 移除 資料列的點。
        /// </summary>
        /// <param name="currentDateTime">目前時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        protected void TrimPoints4PlotPanel4GenericSensor(DateTime currentDateTime,
                                                          TimeSpan bufferMaximumDuration,
                                                          ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;
            int nOrginalLineSeriesPointCount = 0;   // 原始資料個數。
            int nNeedTrimLineSeriesPointCount = 0;  // 需要移除資料
            int nMaximumView = 0;
            int nMaximumScanInterval = 0;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (bufferMaximumDuration == TimeSpan.Zero)
            {
                return;
            }

            // The batch threshold is half the number of scans that fit in the view span; for
            // example, 60 seconds at a 3-second interval gives 60 / 3 / 2 = 10. Integer division
            // drops remainders, and a zero result, such as from an interval that rounds to 0
            // seconds, becomes 10.
            if (this.ViewMaximum != TimeSpan.Zero)
            {
                nMaximumScanInterval = Convert.ToInt32(this.ScanInterval.TotalSeconds);
                if (nMaximumScanInterval > 0)
                {
                    nMaximumView = Convert.ToInt32(this.ViewMaximum.TotalSeconds) / nMaximumScanInterval / 2;
                }
            }

            if (nMaximumView == 0)
            {
                nMaximumView = 10;
            }

            try
            {
                // Points older than now minus the buffer are candidates. For example, at 12:10:00
                // with a 120-second buffer, everything before 12:08:00.
                trimBeginTime = currentDateTime - bufferMaximumDuration;
                foreach (LineSeries lserie in pPlotModel.Series)
                {
                    if (lserie.Points.Count == 0)
                    {
                        continue;
                    }

                    nOrginalLineSeriesPointCount = lserie.Points.Count();
                    nNeedTrimLineSeriesPointCount = lserie.Points.Count(dt => DateTimeAxis.ToDateTime(dt.X) < trimBeginTime);

                    if (nNeedTrimLineSeriesPointCount != 0)
                    {
                        // Nothing is removed until at least the threshold count has fallen behind,
                        // so points are removed in batches rather than on every scan.
                        if (nNeedTrimLineSeriesPointCount >= nMaximumView)
                        {
                            lserie.Points.RemoveAll(dt => DateTimeAxis.ToDateTime(dt.X) < trimBeginTime);

                            // The time axis is re-anchored only when points were actually removed.
                            // It anchors on the first series, so with several series the minimum
                            // follows that one.
                            if (nOrginalLineSeriesPointCount != lserie.Points.Count)
                            {
                                this.SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                            }
                        } 
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// 移除 資料列的點(聲音感測器專用)。
        /// </summary>
        /// <param name="currentDateTime">目前時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        protected void TrimPoints4PlotPanel4SoundSensor(DateTime currentDateTime,
                                                        TimeSpan bufferMaximumDuration,
                                                        ref PlotModel pPlotModel)
        {
            DateTime trimBeginTime = DateTime.Now;
            int nOrginalLineSeriesPointCount = 0;   // 原始資料個數。
            int nNeedTrimLineSeriesPointCount = 0;  // 需要移除資料
            int nMaximumTrimLineSeriesPointCount = 0;   // 至少保留最大資料個數。
            double nMaximumScanInterval = 0;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            if (bufferMaximumDuration == TimeSpan.Zero)
            {
                return;
            }

            if (this.ViewMaximum != TimeSpan.Zero)
            {
                try
                {
                    // The interval stays a double, so sub-second intervals count in full; for
                    // example, a 60-second span at 0.5 seconds gives 60 / 0.5 / 2 = 60. Only the
                    // view seconds are rounded to an integer.
                    nMaximumScanInterval = this.ScanInterval.TotalSeconds;
                    nMaximumTrimLineSeriesPointCount = (int)(Convert.ToInt32(this.ViewMaximum.TotalSeconds) / nMaximumScanInterval / 2);
                }
                catch
                {
                    nMaximumTrimLineSeriesPointCount = 0;
                }
            }

            if (nMaximumTrimLineSeriesPointCount == 0)
            {
                // A zero result falls back to 10, as in the generic variant.
                nMaximumTrimLineSeriesPointCount = 10;
            }

            try
            {
                trimBeginTime = currentDateTime - bufferMaximumDuration;
                foreach (LineSeries lserie in pPlotModel.Series)
                {
                    if (lserie.Points.Count == 0)
                    {
                        continue;
                    }

                    nOrginalLineSeriesPointCount = lserie.Points.Count();
                    nNeedTrimLineSeriesPointCount = lserie.Points.Count(dt => DateTimeAxis.ToDateTime(dt.X) < trimBeginTime);

                    if (nNeedTrimLineSeriesPointCount != 0)
                    {
                        if (nNeedTrimLineSeriesPointCount >= nMaximumTrimLineSeriesPointCount)
                        {
                            lserie.Points.RemoveAll(dt => DateTimeAxis.ToDateTime(dt.X) < trimBeginTime);

                            if (nOrginalLineSeriesPointCount != lserie.Points.Count)
                            {
                                this.SetupTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 設定時間範圍值(呼叫這個函式時程式需配合計時器所設定時間)。
        /// </summary>
        /// <param name="currentDateTime">目前的時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        protected void SetupTimeBoundary4PlotModle(DateTime currentDateTime, 
                                                   TimeSpan bufferMaximumDuration,
                                                   ref PlotModel pPlotModel)
        {
            // The three-argument form moves only the minimum; the right edge keeps advancing
            // through panning.
            this.SetupMinimumTimeBoundary4PlotModle(currentDateTime, bufferMaximumDuration, ref pPlotModel);
        }

        /// <summary>
        /// 設定時間範圍值(呼叫這個函式時程式需配合計時器所設定時間)。
        /// </summary>
        /// <param name="currentDateTime">目前的時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        private void SetupMinimumMaximumTimeBoundary4PlotModle(DateTime currentDateTime,
                                                               TimeSpan bufferMaximumDuration,
                                                               ref PlotModel pPlotModel)
        {
            int axisIndex = 0;
            DateTimeAxis newDateTimeAxis = null;
            LineSeries lserie = null;
            DateTime orgTime = DateTime.Now;
            DateTime endTime = DateTime.Now;

            if (pPlotModel == null)
            {
                return ;
            }

            if (pPlotModel.Axes.Count == 0)
            {
                return ;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return ;
            }

            try
            {
                axisIndex = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

                if (axisIndex < 0)
                {
                    return;
                }

                newDateTimeAxis = pPlotModel.Axes[axisIndex] as DateTimeAxis;

                if (newDateTimeAxis == null)
                {
                    return;
                }

                lserie = pPlotModel.Series[0] as LineSeries;
                if (lserie == null)
                {
                    return;
                }

                if (lserie.Points.Count == 0)
                {
                    return;
                }

                // Minimum and AbsoluteMinimum go to the earliest X of the first series, and
                // Maximum and AbsoluteMaximum to that time plus the buffer, so panning stays
                // within that span.
                orgTime = DateTimeAxis.ToDateTime(lserie.Points.Min(e => e.X));

                endTime = orgTime + bufferMaximumDuration;
                newDateTimeAxis.Minimum = DateTimeAxis.ToDouble(orgTime);
                newDateTimeAxis.AbsoluteMinimum = newDateTimeAxis.Minimum;

                newDateTimeAxis.Maximum = DateTimeAxis.ToDouble(endTime);
                newDateTimeAxis.AbsoluteMaximum = newDateTimeAxis.Maximum;
            }
            catch
            {
                throw;
            }
        }
        
        /// <summary>
        /// 設定時間範圍值(呼叫這個函式時程式需配合計時器所設定時間)。
        /// </summary>
        /// <param name="currentDateTime">目前的時間。</param>
        /// <param name="bufferMaximumDuration">緩衝資料的時間長度(單位: 秒)，否則部方便移除資料列。</param>
        /// <param name="pPlotModel">PlotModel物件。</param>
        private void SetupMinimumTimeBoundary4PlotModle(DateTime currentDateTime,
                                                        TimeSpan bufferMaximumDuration,
                                                        ref PlotModel pPlotModel)
        {
            int axisIndex = 0;
            DateTimeAxis newDateTimeAxis = null;
            LineSeries lserie = null;
            DateTime newMinimumDateTime = DateTime.Now;
            DateTime endTime = DateTime.Now;

            if (pPlotModel == null)
            {
                return;
            }

            if (pPlotModel.Axes.Count == 0)
            {
                return;
            }

            if (pPlotModel.Series.Count == 0)
            {
                return;
            }

            try
            {
                axisIndex = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);

                if (axisIndex < 0)
                {
                    return;
                }

                newDateTimeAxis = pPlotModel.Axes[axisIndex] as DateTimeAxis;

                if (newDateTimeAxis == null)
                {
                    return;
                }

                lserie = pPlotModel.Series[0] as LineSeries;
                if (lserie == null)
                {
                    return;
                }

                if (lserie.Points.Count == 0)
                {
                    return;
                }

                // Minimum and AbsoluteMinimum both take the earliest X of the first series, so the
                // axis cannot be panned back before the oldest kept point. Min over all points
                // makes the result independent of point order.
                newMinimumDateTime = DateTimeAxis.ToDateTime(lserie.Points.Min(e => e.X));
                endTime = newMinimumDateTime + bufferMaximumDuration;
                newDateTimeAxis.Minimum = DateTimeAxis.ToDouble(newMinimumDateTime);
                newDateTimeAxis.AbsoluteMinimum = newDateTimeAxis.Minimum;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 設定時間範圍值。
        /// </summary>
        /// <param name="startTime">標題軸的開始時間。</param>
        /// <param name="viewMaximumDuration">標題軸的上至範圍(顯示整個範圍)。</param>
        /// <param name="viewActualMaximumDuration">標題軸的上至範圍(有資料的範圍)。</param>
        /// <param name="pPlotModel">PlotModel物件</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        protected bool SetupTimeBoundary4PlotModle(DateTime startTime,
                                                    TimeSpan viewMaximumDuration,
                                                    TimeSpan viewActualMaximumDuration,
                                                    ref PlotModel pPlotModel)
        {
            // The four-argument form restarts the whole visible window at a start time.
            return this.SetupMinimumTimeBoundary4PlotModle(startTime,
                                                           viewMaximumDuration,
                                                           viewActualMaximumDuration,
                                                           ref pPlotModel);
        }

        /// <summary>
        /// 設定時間範圍值。
        /// </summary>
        /// <param name="startTime">標題軸的開始時間。</param>
        /// <param name="viewMaximumDuration">標題軸的上至範圍(顯示整個範圍)。</param>
        /// <param name="viewActualMaximumDuration">標題軸的上至範圍(有資料的範圍)。</param>
        /// <param name="pPlotModel">PlotModel物件</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        private bool SetupMinimumTimeBoundary4PlotModle(DateTime startTime,
                                                        TimeSpan viewMaximumDuration,
                                                        TimeSpan viewActualMaximumDuration,
                                                        ref PlotModel pPlotModel)
        {
            bool bRet = false;
            int axesIndex = 0;
            DateTimeAxis newDateTimeAxis = null;
            DateTime newStartTime = DateTime.Now;

            if (pPlotModel == null)
            {
                return bRet;
            }

            // Both spans must be non-zero. A zero span leaves the axis untouched and returns
            // false.
            if (viewMaximumDuration == TimeSpan.Zero)
            {
                return bRet;
            }

            if (viewActualMaximumDuration == TimeSpan.Zero)
            {
                return bRet;
            }

            try
            {
                axesIndex = OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
                
                if (axesIndex == -1)
                {
                    return bRet;
                }

                newDateTimeAxis = pPlotModel.Axes[axesIndex] as DateTimeAxis;
                if (newDateTimeAxis == null)
                {
                    return bRet;
                }

                newDateTimeAxis.IntervalType = DateTimeIntervalType.Minutes;

                // The start is truncated to a multiple of 100,000,000 ticks, which is 10 seconds,
                // and keeps its DateTimeKind. For example, 12:00:37.4 becomes 12:00:30.
                newStartTime = new DateTime(startTime.Ticks - (startTime.Ticks % 100000000), startTime.Kind);

                // Setting AbsoluteMinimum equal to Minimum stops panning before the window start.
                newDateTimeAxis.Minimum = DateTimeAxis.ToDouble(newStartTime);
                newDateTimeAxis.AbsoluteMinimum = newDateTimeAxis.Minimum;

                // SetupAxisX turns zoom off, and OxyPlot's Axis.Zoom does nothing on such an axis,
                // so zoom is enabled only around this call. For example, a 60-second span from
                // 12:00:30 shows 12:00:30 to 12:01:30.
                newDateTimeAxis.IsZoomEnabled = true;
                DateTime endTime = newStartTime + viewMaximumDuration;
                newDateTimeAxis.Zoom(DateTimeAxis.ToDouble(newStartTime), DateTimeAxis.ToDouble(endTime));
                newDateTimeAxis.IsZoomEnabled = false;

                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 設定時間範圍值。
        /// </summary>
        /// <param name="startTime">標題軸的開始時間。</param>
        /// <param name="viewMaximumDuration">標題軸的上至範圍(顯示整個範圍)。</param>
        /// <param name="viewActualMaximumDuration">標題軸的上至範圍(有資料的範圍)。</param>
        /// <param name="pPlotModel">PlotModel物件</param>
        /// <returns>成功則為 true，失敗則為 false。</returns>
        private bool SetupMinimumMaximumTimeBoundary4PlotModle(DateTime startTime,
                                                               TimeSpan viewMaximumDuration,
                                                               TimeSpan viewActualMaximumDuration,
                                                               ref PlotModel pPlotModel)
        {
            bool bRet = false;
            int axesIndex = 0;
            DateTimeAxis newDateTimeAxis = null;
            TimeSpan ts = TimeSpan.Zero;
            DateTime newMinimumDateTime = DateTime.Now;
            DateTime newMaximumDateTime = DateTime.Now;

            if (pPlotModel == null)
            {
                return bRet;
            }

            if (viewMaximumDuration == TimeSpan.Zero)
            {
                return bRet;
            }

            if (viewActualMaximumDuration == TimeSpan.Zero)
            {
                return bRet;
            }

            try
            {
                axesIndex = Norrano.OxyPlotControls.Data.OxyPlotFind.IndexOfAxes(true, ref pPlotModel);
                if (axesIndex == -1)
                {
                    return bRet;
                }

                newDateTimeAxis = pPlotModel.Axes[axesIndex] as DateTimeAxis;
                if (newDateTimeAxis == null)
                {
                    return bRet;
                }

                // Unlike the minimum-only variant, the interval type is automatic and the start is
                // used without rounding.
                newDateTimeAxis.IntervalType = DateTimeIntervalType.Auto;
                
                newMinimumDateTime = startTime;
                newDateTimeAxis.Minimum = DateTimeAxis.ToDouble(newMinimumDateTime);
                newDateTimeAxis.AbsoluteMinimum = newDateTimeAxis.Minimum;
                ts = viewActualMaximumDuration;
                newMaximumDateTime = newMinimumDateTime + ts;
                // The hard limits cover start plus the actual span, for example 120 seconds, while
                // the zoom shows only the view span, for example 60 seconds, so panning stays
                // inside the longer span.
                newDateTimeAxis.Maximum = DateTimeAxis.ToDouble(newMaximumDateTime);
                newDateTimeAxis.AbsoluteMaximum = newDateTimeAxis.Maximum;
                newDateTimeAxis.IsZoomEnabled = true;
                DateTime endTime = newMinimumDateTime + viewMaximumDuration;
                newDateTimeAxis.Zoom(DateTimeAxis.ToDouble(newMinimumDateTime), DateTimeAxis.ToDouble(endTime));
                newDateTimeAxis.IsZoomEnabled = false;

                bRet = true;
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// HardwareMonitorPlotModel - UserControl.Loaded
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void HardwareMonitorPlotModel_Loaded(object sender, RoutedEventArgs e)
        {
            System.Console.WriteLine("uc width = {0}, height = {1}", this.Width, this.Height);
            System.Console.WriteLine("pv width = {0}, height = {1}", this.hardwareMonitorPlotView.Width, this.hardwareMonitorPlotView.Height);
            System.Console.WriteLine("pm width = {0}, height = {1}", this.PlotModel.Width, this.PlotModel.Height);

            if (m_measurementSystemManager == null)
            {
                m_measurementSystemManager = new Globalization.MeasurementSystemManagement();
            }

            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// HardwareMonitorPlotModel - UserControl.Unloaded
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void HardwareMonitorPlotModel_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
            if (m_measurementSystemManager != null)
            {
                m_measurementSystemManager.Dispose();
                m_measurementSystemManager = null;
            }
        }

        /// <summary>
        /// Dispatcher - ShutdownStarted
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            // The measurement system manager is disposed once the dispatcher shuts down; a null
            // field is skipped.
            if (m_measurementSystemManager != null)
            {
                m_measurementSystemManager.Dispose();
            }
        }
        
        #endregion

        #region Event Handler: AccentColorChange

        /// <summary>
        /// 強調色系 - PropertyChangedCallback
        /// </summary>
        /// <param name="obj">DependencyObject</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        private static void OnAccentColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPlotModel uc = null;
            Norrano.SkinColor.GuiAccentColors newGuiAccentColor = Norrano.SkinColor.GuiAccentColors.Default;

            uc = obj as HardwareMonitorPlotModel;
            if (uc == null)
            {
                return;
            }

            // Exceptions from recolouring, including one from a null PlotModel, are written to the
            // console and never reach the property setter.
            try
            {
                newGuiAccentColor = Norrano.SkinColor.GuiAccentColors.Default;
                newGuiAccentColor = (Norrano.SkinColor.GuiAccentColors)(args.NewValue);
                uc.HandleOnAccentColorChanged(newGuiAccentColor);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 強調色系 - 顏色變更。
        /// </summary>
        /// <param name="newGuiAccentColor">新設定的顏色。</param>
        private void HandleOnAccentColorChanged(Norrano.SkinColor.GuiAccentColors newGuiAccentColor)
        {
            PlotModel newPlotModel = null;
            OxyColor legendTitleForeground = OxyColor.FromRgb(255, 128, 64);
            OxyColor textForeground = OxyColor.FromRgb(255, 255, 255);
            OxyColor axisTitleForeground = OxyColor.FromRgb(255, 128, 64);
            OxyColor plotAreaBorderColor = OxyColor.FromRgb(255, 128, 64);
            OxyColor xMajorGridlineColor = OxyColor.FromRgb(255, 128, 64);
            OxyColor xMinorGridlineColor = OxyColor.FromRgb(255, 128, 64);
            OxyColor yMajorGridlineColor = OxyColor.FromRgb(255, 128, 64);
            OxyColor yMinorGridlineColor = OxyColor.FromRgb(255, 128, 64);

            // Every colour is an out parameter, so the start values above are always overwritten.
            this.m_oxyPlotPanelConfigManager.GetDisplayAccentColor(newGuiAccentColor,
                                                                   out legendTitleForeground, out textForeground,
                                                                   out axisTitleForeground, out plotAreaBorderColor,
                                                                   out xMajorGridlineColor, out xMinorGridlineColor,
                                                                   out yMajorGridlineColor, out yMinorGridlineColor);

            newPlotModel = PlotModel;

            // Colours are applied only to a model with exactly the two axes SetupPlotPanel
            // creates. Otherwise the new accent colour is only stored, and a later SetupPlotPanel
            // reads it from AccentColor.
            if (PlotModel.Axes.Count == 2)
            {
                this.ChangeColor4PlotPanel(ref newPlotModel,
                                           legendTitleForeground, textForeground,
                                           axisTitleForeground, plotAreaBorderColor,
                                           xMajorGridlineColor, xMinorGridlineColor,
                                           yMajorGridlineColor, yMinorGridlineColor);
            }
        }

        #endregion

        #region Event Handler: SensorTypeChange

        /// <summary>
        /// 設定感測器類型 - DependencyPropertyChangedEventHandler
        /// </summary>
        /// <param name="obj">DependencyObject</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        private static void OnSensorTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPlotModel uc = null;
            SensorTypes sensorType = SensorTypes.Unknown;

            uc = obj as HardwareMonitorPlotModel;
            if (uc == null)
            {
                return;
            }

            // Failures here are written to the console only, as in OnAccentColorChanged.
            try
            {
                sensorType = SensorTypes.Unknown;
                sensorType = (SensorTypes)(args.NewValue);
                uc.HandleOnSensorTypeChanged(sensorType);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 設定感測器類型 - 類型變更。
        /// </summary>
        /// <param name="newSensorType">新設定的感測器類型。</param>
        private void HandleOnSensorTypeChanged(SensorTypes newSensorType)
        {
            PlotModel newPlotModel = null;
            Globalization.Temperature.TemperatureUnits temperatureUnitSelection = Globalization.Temperature.TemperatureUnits.Celsius;
            Globalization.Flow.FlowUnits flowUnitSelection = Globalization.Flow.FlowUnits.Lpm;
            
            newPlotModel = PlotModel;
            // Axes are reconfigured before the unit is set, so the value range is first computed
            // with the previous SensorUnit. Assigning SensorUnit below fires
            // HandleOnSensorUnitChanged, which recomputes the range with the new unit, but only if
            // the string differs. Existing series are kept.
            this.SetupPlotPanel(newSensorType, ref newPlotModel);
            switch (newSensorType)
            {
                case SensorTypes.Temperature:
                    {
                        // Without a manager, the Celsius default stays selected.
                        if (this.m_measurementSystemManager != null)
                        {
                            this.m_measurementSystemManager.ReadTemperatureUnitSelection(out temperatureUnitSelection);
                        }

                        // 溫度
                        this.SensorUnit = (temperatureUnitSelection == Globalization.Temperature.TemperatureUnits.Celsius) ? "℃" : "℉";
                    }
                    break;

                case SensorTypes.Flow:
                    {
                        // Without a manager, the LPM default stays selected.
                        if (this.m_measurementSystemManager != null)
                        {
                            this.m_measurementSystemManager.ReadFlowUnitSelection(out flowUnitSelection);
                        }

                        // 流量 
                        this.SensorUnit = (flowUnitSelection == Globalization.Flow.FlowUnits.Lpm) ? "LPM" : "GPM";
                    }
                    break;

                case SensorTypes.Voltage:
                    this.SensorUnit = "V";
                    break;

                case SensorTypes.Clock:
                    this.SensorUnit = "MHz";
                    break;

                case SensorTypes.Fan:
                    this.SensorUnit = "RPM";
                    break;

                case SensorTypes.Load:
                    this.SensorUnit = "%";
                    break;

                case SensorTypes.Power:
                    this.SensorUnit = "W";
                    break;

                case SensorTypes.Current:
                    this.SensorUnit = "A";
                    break;

                case SensorTypes.Sound:
                    this.SensorUnit = "dB";
                    break;

                // Types without a known unit show a dash.
                default:
                    this.SensorUnit = "-";
                    break;
            }
        }

        #endregion

        #region Event Handler: SensorUnitChange

        /// <summary>
        /// 設定感測器單位 - DependencyPropertyChangedEventHandler
        /// </summary>
        /// <param name="obj">DependencyObject</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        private static void OnSensorUnitChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPlotModel uc = null;
            string sensorUnit = string.Empty;

            uc = obj as HardwareMonitorPlotModel;
            if (uc == null)
            {
                return;
            }

            try
            {
                // Convert.ToString turns a null value into an empty string rather than throwing.
                sensorUnit = Convert.ToString(args.NewValue);
                uc.HandleOnSensorUnitChanged(sensorUnit);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 設定感測器單位 - 單位變更。
        /// </summary>
        /// <param name="newSensorUnit">新設定的感測器單位</param>
        private void HandleOnSensorUnitChanged(string newSensorUnit)
        {
            PlotModel newPlotModel = null;
            int nAxesOfLinearyIndex = 0;
            LinearAxis newlLinearAxis = null;
            SensorTypes currentSensorType = SensorTypes.Unknown;
            string legendTitle = string.Empty;
            string legendTitleForeground = string.Empty;
            string xAxisStringFormat = string.Empty;
            string yTitle = string.Empty;
            string yUnit = string.Empty;
            string textForeground = string.Empty;

            if (this.PlotModel == null)
            {
                return ;
            }

            // Axis changes and point conversion run under SyncRoot, so they do not interleave with
            // Add or rendering.
            lock (this.PlotModel.SyncRoot)
            {
                newPlotModel = PlotModel;
                nAxesOfLinearyIndex = OxyPlotFind.IndexOfAxes(false, ref newPlotModel);

                // Without a value axis, nothing changes, including the stored points.
                if (nAxesOfLinearyIndex == -1)
                {
                    return;
                }

                newlLinearAxis = newPlotModel.Axes[nAxesOfLinearyIndex] as LinearAxis;
                if (newlLinearAxis == null)
                {
                    return;
                }

                currentSensorType = this.SensorType;
                // Only yTitle is used from the display strings; the axis unit shows the new unit
                // string itself.
                this.m_oxyPlotPanelConfigManager.GetDisplayString(currentSensorType,
                                                                            out legendTitle, out legendTitleForeground,
                                                                            out xAxisStringFormat, out yTitle,
                                                                            out yUnit, out textForeground);
                // The range is recomputed for the new unit before the stored points are converted.
                this.SetupRange4AxisY(currentSensorType, newSensorUnit, ref newlLinearAxis);
                this.SetupAxisY(ref newlLinearAxis, yTitle, newSensorUnit);

                // The callback fires only when the value differs, so stored points are converted
                // once per real change; for example, going from ℃ to ℉ turns 50 into 122.
                this.RefreshHardwareMonitorData(currentSensorType, newSensorUnit, ref newPlotModel);
            }
        }

        #endregion

        #region Event Handler: ViewMaximumChange

        /// <summary>
        /// 設定畫面上需要顯示的範圍值 - PropertyChangedCallback。
        /// </summary>
        /// <param name="obj">DependencyObject</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        private static void OnViewMaximumChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPlotModel uc = null;
            TimeSpan newTimeRange = TimeSpan.Zero;

            uc = obj as HardwareMonitorPlotModel;
            if (uc == null)
            {
                return;
            }

            try
            {
                // Failures here, such as from a null PlotModel, are written to the console only.
                newTimeRange = (TimeSpan)(args.NewValue);
                uc.HandleOnViewMaximumChanged(newTimeRange);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 設定畫面上需要顯示的範圍值 - 改變該值。
        /// </summary>
        /// <param name="newTimeRange">新設定的時間範圍。</param>
        private void HandleOnViewMaximumChanged(TimeSpan newTimeRange)
        {
            TimeSpan newViewActualMaximum = TimeSpan.Zero;
            TimeSpan newBufferMaximum = TimeSpan.Zero;
            PlotModel newPlotModel = null;

            // The derived spans are updated first, because trimming reads BufferMaximum and the
            // initial window reads ViewActualMaximum. For example, 5 minutes gives 10 minutes
            // each.
            this.CalcViewMaximumValue(newTimeRange, out newViewActualMaximum, out newBufferMaximum);
            this.ViewActualMaximum = newViewActualMaximum;
            this.BufferMaximum = newBufferMaximum;

            newPlotModel = this.PlotModel;
            // The window restarts at the current time, rounded down to 10 seconds, not at the
            // oldest point. A zero span leaves the axis unchanged.
            this.SetupTimeBoundary4PlotModle(DateTime.Now, newTimeRange, newViewActualMaximum, ref newPlotModel);

            // A null PlotModel throws here, and the static callback logs it.
            newPlotModel.InvalidatePlot(true);
        }

        #endregion

        #region Event Handler: LegendTitleAddPadRightChange

        /// <summary>
        /// 未來預留功能。
        /// 設定是否要將 "圖例標題"靠左。 - PropertyChangedCallback。
        /// </summary>
        /// <param name="obj">DependencyObject</param>
        /// <param name="args">DependencyPropertyChangedEventArgs</param>
        private static void OnLegendTitleAddPadRightChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            HardwareMonitorPlotModel uc = null;
            bool newLegendTitleAddPadRight = false;

            uc = obj as HardwareMonitorPlotModel;
            if (uc == null)
            {
                return;
            }

            try
            {
                newLegendTitleAddPadRight = (bool)(args.NewValue);
                uc.HandleOnLegendTitleAddPadRightChanged(newLegendTitleAddPadRight);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 未來預留功能。
        /// 設定是否要將 "圖例標題"靠左 - 改變該值。
        /// </summary>
        /// <param name="newLegendTitleAddPadRight">新設定的值，true則為"圖例標題"靠左，false則無動作。</param>
        private void HandleOnLegendTitleAddPadRightChanged(bool newLegendTitleAddPadRight)
        {
            TimeSpan newViewActualMaximum = TimeSpan.Zero;
            TimeSpan newBufferMaximum = TimeSpan.Zero;
            PlotModel newPlotModel = null;

            newPlotModel = this.PlotModel;
        }

        #endregion
    }
}
