/*
 * The legend toggle of HardwareMonitorSelectablePlotModel: a toggle button titled with a series' name whose background
 * shows the series colour while it is on, and which fades while it is off.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Norrano.OxyPlotControls.Controls
{
    public class AnimatedSwitch : ToggleButton
    {
        private Brush m_checkedBackground;

        public Brush CheckedBackground
        {
            get { return m_checkedBackground; }
            set
            {
                m_checkedBackground = value;
                ShowState();
            }
        }

        public string Title
        {
            get { return Content as string; }
            set { Content = value; }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            ShowState();
            base.OnChecked(e);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            ShowState();
            base.OnUnchecked(e);
        }

        private void ShowState()
        {
            bool isOn = IsChecked == true;
            Background = isOn ? m_checkedBackground : Brushes.Transparent;
            BeginAnimation(OpacityProperty, new DoubleAnimation(isOn ? 1.0 : 0.5, TimeSpan.FromMilliseconds(200)));
        }
    }
}
