/*
 * Hosts an OxyPlot chart of the speed a fan header holds in fixed-RPM mode: the X axis spans the
 * fan's calibrated speed range (Minimum to Maximum), a solid line marks the chosen speed (Value,
 * picked on the slider below the chart) and a dashed line the saved one (OriginalValue). Setup(true)
 * reverts the chosen speed to the saved one, Setup(false) saves it. A pick on the slider raises
 * Changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;

namespace Norrano.OxyPlotControls.Fan
{
    public partial class RPMFixedModePlotModel : UserControl
    {
        /// <summary>
        /// Minimum, Maximum, Value and OriginalValue share OnChartChanged, so a change to any one
        /// of them copies all four into the axis and both annotation lines; the default axis span
        /// runs from 0 to 5000 RPM.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(RPMFixedModePlotModel), new PropertyMetadata(0.0, OnChartChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(RPMFixedModePlotModel), new PropertyMetadata(5000.0, OnChartChanged));

        /// <summary>
        /// Value binds two-way by default, so a binding on it writes the chosen speed back to its
        /// source without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double), typeof(RPMFixedModePlotModel),
                                        new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnChartChanged));

        public static readonly DependencyProperty OriginalValueProperty =
            DependencyProperty.Register(nameof(OriginalValue), typeof(double), typeof(RPMFixedModePlotModel), new PropertyMetadata(0.0, OnChartChanged));

        /// <summary>
        /// It has no callback; the constructor assigns the model that holds the axis and
        /// annotations kept in the fields below.
        /// </summary>
        public static readonly DependencyProperty PlotModelProperty =
            DependencyProperty.Register(nameof(PlotModel), typeof(PlotModel), typeof(RPMFixedModePlotModel), new PropertyMetadata(null));

        /// <summary>
        /// These are set once in the constructor; OnChartChanged reads a null m_fanSpeedAxis as
        /// meaning construction has not finished.
        /// </summary>
        private readonly LinearAxis m_fanSpeedAxis;
        private readonly LineAnnotation m_valueAnnotation;
        private readonly LineAnnotation m_originalValueAnnotation;

        public RPMFixedModePlotModel()
        {
            // Property changes made while XAML loads reach OnChartChanged before the fields exist,
            // so that callback returns early during this call.
            InitializeComponent();

            // The axis reads Minimum and Maximum here, so values set during InitializeComponent
            // still reach the axis.
            m_fanSpeedAxis = new LinearAxis { Position = AxisPosition.Bottom, Title = "Fan Speed (RPM)", Minimum = Minimum, Maximum = Maximum };
            m_valueAnnotation = new LineAnnotation { Type = LineAnnotationType.Vertical, Color = OxyColors.SteelBlue, StrokeThickness = 3 };
            m_originalValueAnnotation = new LineAnnotation { Type = LineAnnotationType.Vertical, Color = OxyColors.Gray, LineStyle = LineStyle.Dash };

            PlotModel model = new PlotModel();
            model.Axes.Add(m_fanSpeedAxis);
            // The hidden left axis has a fixed range of 0 to 1, which gives the vertical lines a
            // full-height range even though the model has no series.
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, IsAxisVisible = false, Minimum = 0, Maximum = 1 });
            // The saved line is added before the chosen line, so the solid line is drawn over the
            // dashed one when both mark the same speed.
            model.Annotations.Add(m_originalValueAnnotation);
            model.Annotations.Add(m_valueAnnotation);
            PlotModel = model;
        }

        /// <summary>
        /// Raised only by slider moves made with the keyboard or mouse, never by Setup or bindings.
        /// </summary>
        public event EventHandler Changed;

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        // The chosen speed (RPM).
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // The saved speed (RPM).
        public double OriginalValue
        {
            get { return (double)GetValue(OriginalValueProperty); }
            set { SetValue(OriginalValueProperty, value); }
        }

        public PlotModel PlotModel
        {
            get { return (PlotModel)GetValue(PlotModelProperty); }
            set { SetValue(PlotModelProperty, value); }
        }

        // True: the chosen speed goes back to the saved one; false: the chosen speed is saved.
        public void Setup(bool bSynchronizeWithOriginalValue)
        {
            // If the two speeds are already equal, no callback fires and the chart stays as it
            // was.
            if (bSynchronizeWithOriginalValue)
            {
                Value = OriginalValue;
            }
            else
            {
                OriginalValue = Value;
            }
        }

        private void fanSpeedSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // A focus or capture check keeps changes pushed into the slider by code from raising
            // Changed; only a drag or key press inside the slider does.
            if (fanSpeedSlider.IsKeyboardFocusWithin || fanSpeedSlider.IsMouseCaptureWithin)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        private static void OnChartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            RPMFixedModePlotModel control = obj as RPMFixedModePlotModel;
            // Returns when a callback fires before the constructor has created the axis and
            // annotations.
            if (control == null || control.m_fanSpeedAxis == null)
            {
                return;
            }
            // All four values are copied whichever property changed, so the chart always matches
            // every property at once.
            control.m_fanSpeedAxis.Minimum = control.Minimum;
            control.m_fanSpeedAxis.Maximum = control.Maximum;
            control.m_valueAnnotation.X = control.Value;
            control.m_originalValueAnnotation.X = control.OriginalValue;
            // false redraws the chart without refreshing series data, since only axis limits and
            // annotation positions changed.
            control.PlotModel.InvalidatePlot(false);
        }
    }
}
