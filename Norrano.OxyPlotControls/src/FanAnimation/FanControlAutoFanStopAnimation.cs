/*
 * The animation in the auto fan stop help pop-up of the fan editors: a fan that turns twice and then stands still for a
 * second, as a fan does when the temperature falls below its start point. Start runs it in a loop, Stop halts it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Norrano.OxyPlotControls.FanAnimation
{
    public class FanControlAutoFanStopAnimation : UserControl
    {
        private readonly RotateTransform m_fanRotation = new RotateTransform();

        public FanControlAutoFanStopAnimation()
        {
            // Four blades around the hub.
            Content = new Path
            {
                Width = 48,
                Height = 48,
                Fill = Brushes.SteelBlue,
                Data = Geometry.Parse("M24,24 L18,2 A10,10 0 0 1 30,2 Z M24,24 L46,18 A10,10 0 0 1 46,30 Z M24,24 L30,46 A10,10 0 0 1 18,46 Z M24,24 L2,30 A10,10 0 0 1 2,18 Z"),
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = m_fanRotation,
            };
        }

        public void Start()
        {
            DoubleAnimationUsingKeyFrames turning = new DoubleAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
            turning.KeyFrames.Add(new LinearDoubleKeyFrame(720, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2))));
            turning.KeyFrames.Add(new DiscreteDoubleKeyFrame(720, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(3))));
            m_fanRotation.BeginAnimation(RotateTransform.AngleProperty, turning);
        }

        public void Stop()
        {
            m_fanRotation.BeginAnimation(RotateTransform.AngleProperty, null);
        }
    }
}
