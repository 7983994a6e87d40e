/*
 * Plots fan speed against duty or workload percentage in a WPF user control built on OxyPlot, as a
 * line plus an area series whose band runs from 0 up to each speed. Callers hand data to one of
 * the two Draw overloads. Each overload empties and refills the Points and AreaPoints lists in
 * place, then asks the plot to redraw. The lists are created once in the constructor, and Draw
 * only edits them, never replaces them. Changing AccentColor runs a static callback that recolors
 * the line series and then the area series, logging any exception instead of passing it on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Norrano.Diagnostics;
using Norrano.SIV.Profile.CoolingDevice.Fan;
using Norrano.SkinColor;

using OxyPlot;

namespace ThermalConsole.Features.CustomUserControls
{
    /// <summary>
    /// FanTestResultUserControl.xaml 的互動邏輯
    /// </summary>
    public partial class FanTestResultUserControl : UserControl
    {
        #region Public Fields

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
                                                                                    "Title",
                                                                                    typeof(string),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new PropertyMetadata(null));

        /// <summary>
        /// The callback runs only when the value really changes, so the starting Blue default
        /// recolors nothing; the series keep their first colors until AccentColor is set to another
        /// value.
        /// </summary>
        public static readonly DependencyProperty AccentColorProperty = DependencyProperty.Register(
                                                                                    "AccentColor",
                                                                                    typeof(GuiAccentColors),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new UIPropertyMetadata(GuiAccentColors.Blue, OnAccentColorChanged));

        /// <summary>
        /// No default value is given, so the value is null until the constructor sets it; bindings
        /// to it are two-way unless a binding says otherwise.
        /// </summary>
        public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
                                                                                    "Points",
                                                                                    typeof(List<DataPoint>),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new FrameworkPropertyMetadata(OnPointsChanged)
                                                                                    {
                                                                                        BindsTwoWayByDefault = true
                                                                                    });

        /// <summary>
        /// Like PointsProperty, this has no default value and binds two-way by default, and it
        /// holds the bands for the area series.
        /// </summary>
        public static readonly DependencyProperty AreaPointsProperty = DependencyProperty.Register(
                                                                                    "AreaPoints",
                                                                                    typeof(List<FanSpeedAreaSeriesMeasurement>),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new FrameworkPropertyMetadata(OnAreaPointsChanged)
                                                                                    {
                                                                                        BindsTwoWayByDefault = true
                                                                                    });

        /// <summary>
        /// The four range properties default to 0–5000 for fan speed and 0–100 for workload;
        /// nothing in this class reads them.
        /// </summary>
        public static readonly DependencyProperty MaximumFanSpeedProperty = DependencyProperty.Register(
                                                                                    "MaximumFanSpeed",
                                                                                    typeof(double),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new PropertyMetadata(5000D));

        public static readonly DependencyProperty MinimumFanSpeedProperty = DependencyProperty.Register(
                                                                                    "MinimumFanSpeed",
                                                                                    typeof(double),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new PropertyMetadata(0D));

        public static readonly DependencyProperty MaximumWorkloadProperty = DependencyProperty.Register(
                                                                                    "MaximumWorkload",
                                                                                    typeof(double),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new PropertyMetadata(100D));

        public static readonly DependencyProperty MinimumWorkloadProperty = DependencyProperty.Register(
                                                                                    "MinimumWorkload",
                                                                                    typeof(double),
                                                                                    typeof(FanTestResultUserControl),
                                                                                    new PropertyMetadata(0D));

        #endregion Public Fields

        #region Public Constructors

        /// <summary>
        /// Each instance gets its own pair of lists here; without this, Points and AreaPoints would
        /// stay null and the first Draw would throw on Clear.
        /// </summary>
        public FanTestResultUserControl()
        {
            InitializeComponent();

            this.Points = new List<DataPoint>();
            this.AreaPoints = new List<FanSpeedAreaSeriesMeasurement>();
        }

        #endregion Public Constructors

        #region Public Properties

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public GuiAccentColors AccentColor
        {
            get { return (GuiAccentColors)GetValue(AccentColorProperty); }
            set
            {
                SetValue(AccentColorProperty, value);
            }
        }

        /// <summary>
        /// The getter casts to List&lt;DataPoint&gt;, so whatever is stored must be a
        /// List&lt;DataPoint&gt;; assigning another IList implementation fails when SetValue checks
        /// the type.
        /// </summary>
        public IList<DataPoint> Points
        {
            get { return (List<DataPoint>)GetValue(PointsProperty); }
            set
            {
                SetValue(PointsProperty, value);
            }
        }

        public IList<FanSpeedAreaSeriesMeasurement> AreaPoints
        {
            get { return (List<FanSpeedAreaSeriesMeasurement>)GetValue(AreaPointsProperty); }
            set
            {
                SetValue(AreaPointsProperty, value);
            }
        }

        public double MaximumFanSpeed
        {
            get { return (double)GetValue(MaximumFanSpeedProperty); }
            set { SetValue(MaximumFanSpeedProperty, value); }
        }

        public double MinimumFanSpeed
        {
            get { return (double)GetValue(MinimumFanSpeedProperty); }
            set { SetValue(MinimumFanSpeedProperty, value); }
        }

        public double MaximumWorkload
        {
            get { return (double)GetValue(MaximumWorkloadProperty); }
            set { SetValue(MaximumWorkloadProperty, value); }
        }

        public double MinimumWorkload
        {
            get { return (double)GetValue(MinimumWorkloadProperty); }
            set { SetValue(MinimumWorkloadProperty, value); }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Turns each measurement into a line point at (PwmPercetage, RPM) and a band from 0 up to
        /// that RPM; for example, an item at 40 percent and 2100 RPM gives point (40, 2100) and a
        /// band 0–2100 at workload 40.
        /// </summary>
        public void Draw(FanSpeedDataCollection newFanSpeedDatas)
        {
            // The float values widen to double when the DataPoint is built; nothing outside the
            // loop uses them.
            float workload = 0F;
            float rpm = 0F;

            // An empty collection clears the lists, invalidates the plot so the previous curve
            // is removed, and returns.
            if (newFanSpeedDatas.Count == 0)
            {
                this.Points.Clear();
                this.AreaPoints.Clear();
                fanTestResultPlot.InvalidatePlot();

                return;
            }

            // Clearing and refilling the same instances raises no property change, which is why
            // the explicit InvalidatePlot at the end is needed to show the new data.
            this.Points.Clear();
            this.AreaPoints.Clear();

            // Points are added in enumeration order and are not sorted, so the line runs through
            // the measurements in the order the collection yields them.
            foreach (var measurementPoint in newFanSpeedDatas)
            {
                workload = measurementPoint.PwmPercetage;
                rpm = measurementPoint.RPM;

                this.Points.Add(new DataPoint(workload, rpm));

                // Every measurement gets a band, with no calibration or minimum check, unlike the
                // other Draw overload.
                this.AreaPoints.Add(new FanSpeedAreaSeriesMeasurement()
                {
                    Workload = measurementPoint.PwmPercetage,
                    Minimum = 0D,
                    Maximum = measurementPoint.RPM,
                });
            }

            // One redraw after the loop, rather than one per added point.
            fanTestResultPlot.InvalidatePlot();
        }

        /// <summary>
        /// Draws the table as (duty percentage, RPM) points. The shaded area covers the duties at
        /// which the fan turns under control, from the minimum workload up, and is left out for a
        /// fan that never turned.
        /// </summary>
        public void Draw(List<DataPoint> newPoints, bool bHasBeenCalibrated, int minimumWorkload)
        {
            // Both lists are emptied first, so an empty newPoints still clears the old curve and
            // band before the redraw.
            this.Points.Clear();
            this.AreaPoints.Clear();

            foreach (DataPoint point in newPoints)
            {
                this.Points.Add(point);

                // For example, with minimumWorkload 20 and points (10, 0), (20, 800), (30, 1200),
                // all three go into the line but only the last two get bands; when
                // bHasBeenCalibrated is false, AreaPoints stays empty.
                if (bHasBeenCalibrated && point.X >= minimumWorkload)
                {
                    // The point's X is used as the workload and its Y as the band's top, with the
                    // bottom fixed at 0.
                    this.AreaPoints.Add(new FanSpeedAreaSeriesMeasurement() { Workload = point.X, Minimum = 0D, Maximum = point.Y });
                }
            }

            fanTestResultPlot.InvalidatePlot();
        }

        /// <summary>
        /// Recolors the line series first, then the area series. If the line step throws, the area
        /// series is not recolored, and the exception is only logged.
        /// </summary>
        private void ChangeColor4ControlObjects(GuiAccentColors newAccentColor)
        {
            try
            {
                this.ChangeColor4LineSeries(newAccentColor);
                this.ChangeColor4AreaSeries(newAccentColor);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Picks a fully opaque color for the line from the accent value and redraws the plot; any
        /// exception goes back to ChangeColor4ControlObjects, which logs it.
        /// </summary>
        private void ChangeColor4LineSeries(GuiAccentColors newAccentColor)
        {
            const byte A = 255;
            Color colorPorperty;

            try
            {
                // Each case builds a brush only to read its Color back, so the assigned value is
                // just the Color from FromArgb.
                switch (newAccentColor)
                {
                    case GuiAccentColors.Red:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0xFF, 0x64, 0x00)).Color;
                        break;
                    case GuiAccentColors.Green:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0x00, 0xC8, 0x00)).Color;
                        break;
                    case GuiAccentColors.Blue:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0x00, 0x6E, 0xFF)).Color;
                        break;
                    case GuiAccentColors.Yellow:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0xFF, 0x00, 0x00)).Color;
                        break;
                    // Accent values without a case get the same color as Blue.
                    default:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0x00, 0x6E, 0xFF)).Color;
                        break;
                }

                fanTestResultLineSeries.Color = colorPorperty;
                // Each of the two recolor methods redraws on its own, so one accent change
                // refreshes the plot twice.
                fanTestResultPlot.InvalidatePlot();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Works the same way as ChangeColor4LineSeries but sets the area series' Fill from a
        /// separate set of colors.
        /// </summary>
        private void ChangeColor4AreaSeries(GuiAccentColors newAccentColor)
        {
            const byte A = 255;
            Color colorPorperty;

            try
            {
                switch (newAccentColor)
                {
                    case GuiAccentColors.Red:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0xFF, 0x92, 0x4C)).Color;
                        break;
                    case GuiAccentColors.Green:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0x4C, 0xD8, 0x4C)).Color;
                        break;
                    case GuiAccentColors.Blue:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0x4C, 0x99, 0xFF)).Color;
                        break;
                    case GuiAccentColors.Yellow:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0xFF, 0x4C, 0x4C)).Color;
                        break;
                    // As for the line, accent values without a case fall back to the Blue color.
                    default:
                        colorPorperty = new SolidColorBrush(Color.FromArgb(A, 0x4C, 0x99, 0xFF)).Color;
                        break;
                }

                this.fanTestResultAreaSeries.Fill = colorPorperty;
                this.fanTestResultPlot.InvalidatePlot();
            }
            catch
            {
                throw;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Called by WPF when a new list instance is assigned to Points, not when items are added
        /// to or removed from the current list.
        /// </summary>
        public static void OnPointsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static void OnAreaPointsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shared by every instance, so the control to update comes from obj; if obj is not a
        /// FanTestResultUserControl, the callback does nothing.
        /// </summary>
        private static void OnAccentColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            FanTestResultUserControl control = null;
            GuiAccentColors accentColor = GuiAccentColors.Blue;

            control = obj as FanTestResultUserControl;

            if (control == null)
            {
                return;
            }

            try
            {
                accentColor = GuiAccentColors.Blue;
                // NewValue is an already-validated GuiAccentColors, so this cast matches the
                // property's registered type.
                accentColor = (GuiAccentColors)args.NewValue;

                // Exceptions from recoloring are logged, both in ChangeColor4ControlObjects and
                // here, so a failed recolor never reaches whoever set AccentColor.
                control.ChangeColor4ControlObjects(accentColor);
            }
            catch (Exception ex)
            {
                DebugConsole.WriteLine(ex.ToString());
            }
        }

        #endregion Private Methods
    }
}
