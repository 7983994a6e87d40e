// Stand-in for MahApps.Metro's RangeSlider: picks a range (LowerValue to UpperValue) inside Minimum..Maximum with two plain sliders.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MahApps.Metro.Controls
{
    public delegate void RangeParameterChangedEventHandler(object sender, RangeParameterChangedEventArgs e);

    /// <summary>
    /// These arguments carry no values in this stub; the MahApps arguments carry the old value, the
    /// new value and which bound changed.
    /// </summary>
    public class RangeParameterChangedEventArgs : RoutedEventArgs
    {
        public RangeParameterChangedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }

    public class RangeSlider : RangeBase
    {
        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register("LowerValue", typeof(double), typeof(RangeSlider),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeValueChanged, CoerceLowerValue));

        public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register("UpperValue", typeof(double), typeof(RangeSlider),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeValueChanged, CoerceUpperValue));

        public static readonly RoutedEvent LowerValueChangedEvent = EventManager.RegisterRoutedEvent("LowerValueChanged", RoutingStrategy.Bubble,
                                                                                                      typeof(RangeParameterChangedEventHandler), typeof(RangeSlider));

        public static readonly RoutedEvent UpperValueChangedEvent = EventManager.RegisterRoutedEvent("UpperValueChanged", RoutingStrategy.Bubble,
                                                                                                      typeof(RangeParameterChangedEventHandler), typeof(RangeSlider));

        static RangeSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RangeSlider), new FrameworkPropertyMetadata(typeof(RangeSlider)));
        }

        public event RangeParameterChangedEventHandler LowerValueChanged
        {
            add { AddHandler(LowerValueChangedEvent, value); }
            remove { RemoveHandler(LowerValueChangedEvent, value); }
        }

        public event RangeParameterChangedEventHandler UpperValueChanged
        {
            add { AddHandler(UpperValueChangedEvent, value); }
            remove { RemoveHandler(UpperValueChangedEvent, value); }
        }

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            CoerceRange();
        }

        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            CoerceRange();
        }

        // Each bound is coerced from the value last set, so the order in which they are set does not matter.
        private void CoerceRange()
        {
            CoerceValue(LowerValueProperty);
            CoerceValue(UpperValueProperty);
        }

        private static object CoerceLowerValue(DependencyObject d, object value)
        {
            RangeSlider slider = (RangeSlider)d;
            // Lower is clamped into Minimum..min(UpperValue, Maximum), so it may equal UpperValue;
            // MahApps' RangeSlider also keeps a MinRange gap, which this stub has no property for.
            // Example: with Minimum 0, Maximum 100 and UpperValue 30, setting LowerValue to 50
            // gives min(50, min(30, 100)) = 30, then max(0, 30) = 30.
            return Math.Max(slider.Minimum, Math.Min((double)value, Math.Min(slider.UpperValue, slider.Maximum)));
        }

        private static object CoerceUpperValue(DependencyObject d, object value)
        {
            RangeSlider slider = (RangeSlider)d;
            return Math.Min(slider.Maximum, Math.Max((double)value, Math.Max(slider.LowerValue, slider.Minimum)));
        }

        private static void OnRangeValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeSlider slider = (RangeSlider)d;
            bool lower = (e.Property == LowerValueProperty);
            slider.CoerceValue(lower ? UpperValueProperty : LowerValueProperty);
            slider.RaiseEvent(new RangeParameterChangedEventArgs(lower ? LowerValueChangedEvent : UpperValueChangedEvent, slider));
        }
    }
}
