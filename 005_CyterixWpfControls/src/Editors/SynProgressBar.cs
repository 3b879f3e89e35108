/*
 * Progress bar whose EditValue, rather than Value, is the property to set: each change of
 * EditValue starts a one-second eased animation of the inherited Value toward the new number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Cyterix.Wpf.Controls.Editors
{
    public class SynProgressBar : ProgressBar
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(double), typeof(SynProgressBar), new PropertyMetadata(0.0, EditValueChanged));

        public static readonly DependencyProperty CircularFillCenterBackgroundProperty =
            DependencyProperty.Register("CircularFillCenterBackground", typeof(Brush), typeof(SynProgressBar));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(String), typeof(SynProgressBar));

        public double EditValue
        {
            get { return (double)GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public Brush CircularFillCenterBackground
        {
            get { return (Brush)GetValue(CircularFillCenterBackgroundProperty); }
            set { SetValue(CircularFillCenterBackgroundProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Fires only on an actual change, so an EditValue left at its default of 0.0 starts no
        /// animation.
        /// </summary>
        private static void EditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SynProgressBar target = (SynProgressBar)d;
            double newValue = (double)e.NewValue;

            target.SetValueAnimated(newValue);
        }

        private void SetValueAnimated(double value)
        {
            var sb = new Storyboard {FillBehavior = FillBehavior.HoldEnd};
            // No From is given, so the animation starts at Value's current animated value. With
            // Value at 20 and EditValue set to 80, Value moves from 20 to 80 over one second,
            // quickly at first and then slowing, as ExponentialEase with EaseOut does.
            var animation = new DoubleAnimation { To = value, Duration = TimeSpan.FromMilliseconds(1000), EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut } };

            // On completion the target is also written as Value's own local value.
            animation.Completed += ((x, y) => Value = value);

            Storyboard.SetTarget(animation, this);

            Storyboard.SetTargetProperty(animation, new PropertyPath(RangeBase.ValueProperty));

            sb.Children.Add(animation);
            sb.Begin();
        }
    }
}
