/*
 * The animation in the hysteresis help pop-up of the fan editors: a temperature mark that swings up and down between two
 * dashed lines, the ± interval within which the fan speed does not follow the temperature. Start runs it in a loop, Stop
 * halts it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Norrano.OxyPlotControls.FanAnimation
{
    public class FanControlHysteresisAnimation : UserControl
    {
        private readonly TranslateTransform m_markPosition = new TranslateTransform();

        public FanControlHysteresisAnimation()
        {
            Canvas canvas = new Canvas { Width = 96, Height = 48 };
            foreach (double y in new[] { 12.0, 36.0 })
            {
                canvas.Children.Add(new Line { X1 = 0, X2 = 96, Y1 = y, Y2 = y, Stroke = Brushes.Gray, StrokeDashArray = new DoubleCollection { 4, 2 } });
            }
            canvas.Children.Add(new Ellipse { Width = 10, Height = 10, Fill = Brushes.OrangeRed, RenderTransform = m_markPosition });
            m_markPosition.X = 43;
            Content = canvas;
        }

        public void Start()
        {
            DoubleAnimation swing = new DoubleAnimation(7, 31, TimeSpan.FromSeconds(1.5)) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever };
            m_markPosition.BeginAnimation(TranslateTransform.YProperty, swing);
        }

        public void Stop()
        {
            m_markPosition.BeginAnimation(TranslateTransform.YProperty, null);
        }
    }
}
