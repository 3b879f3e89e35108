/*
 * Animates a Thumb's templated Border named VisibleContent between VisibleSize and ExpandedSize
 * when IsExpanded changes, and fades the thumb's own opacity between 0.5 and 1.0 alongside it. The
 * flow mirrors SynRepeatButton: the change callback picks Expand or Shrink, and Expand calls
 * Cancel on the shared ShrinkAction and animates immediately. Shrink passes the animation to
 * ShrinkAction.Defer with 300 ms, and the completion handlers write the final values locally.
 * Nothing happens while IsExpandingAllowed is false or before OnApplyTemplate has located the
 * border.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Cyterix.Wpf.Mvvm.Helpers;

namespace Cyterix.Wpf.Controls.Basic
{
    public class SynThumb : Thumb
    {
        public static readonly DependencyProperty IsExpandingAllowedProperty = DependencyProperty.Register("IsExpandingAllowed", typeof(bool), typeof(SynThumb));
        public bool IsExpandingAllowed { get { return (bool)GetValue(IsExpandingAllowedProperty); } set { SetValue(IsExpandingAllowedProperty, value); } }

        public static readonly DependencyProperty VisibleSizeProperty = DependencyProperty.Register("VisibleSize", typeof(double), typeof(SynThumb));
        public double VisibleSize { get { return (double)GetValue(VisibleSizeProperty); } set { SetValue(VisibleSizeProperty, value); } }

        public static readonly DependencyProperty ExpandedSizeProperty = DependencyProperty.Register("ExpandedSize", typeof(double), typeof(SynThumb));
        public double ExpandedSize { get { return (double)GetValue(ExpandedSizeProperty); } set { SetValue(ExpandedSizeProperty, value); } }

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SynThumb));
        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(SynThumb), new PropertyMetadata(false, ExpandedChanged));
        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }
        private static void ExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = (SynThumb)d;
            // Before OnApplyTemplate, or while IsExpandingAllowed is false, changes are dropped
            // and not replayed, and opacity is left untouched too, staying at the thumb's own
            // value (1.0 unless set).
            if (!me.IsExpandingAllowed || me.VisibleContent == null)
                return;

            if ((bool)e.NewValue)
                me.Expand();
            else
                me.Shrink();
        }

        DeferredAction _ShrinkAction;
        /// <summary>
        /// Created once on first use; the lambda captures this instance, so the deferred call
        /// animates the same thumb.
        /// </summary>
        private DeferredAction ShrinkAction
        {
            get
            {
                if (_ShrinkAction == null)
                    _ShrinkAction = DeferredAction.Create(() => Animate(false));
                return _ShrinkAction;
            }
        }
        void Expand()
        {
            ShrinkAction.Cancel();
            Animate(true);
        }

        void ExpandCompleted()
        {
            if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                VisibleContent.Height = ExpandedSize;
            else
                VisibleContent.Width = ExpandedSize;
        }

        void Shrink()
        {
            // Only shrinking goes through the deferred action; expanding is never delayed.
            ShrinkAction.Defer(TimeSpan.FromMilliseconds(300));
        }

        /// <summary>
        /// Writes the resting size locally so that it survives the storyboard releasing its
        /// animated value.
        /// </summary>
        void ShrinkCompleted()
        {
            if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                VisibleContent.Height = VisibleSize;
            else
                VisibleContent.Width = VisibleSize;
        }

        Border VisibleContent;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            VisibleContent = (Border)Template.FindName("VisibleContent", this);
        }

        void Animate(bool shouldExpand)
        {
            var toSizeValue = shouldExpand ? ExpandedSize : VisibleSize;
            // Opacity follows the state, 1.0 when expanding and 0.5 when shrinking, so a thumb
            // that has shrunk at least once stays half-transparent until the next expansion.
            var toOpacityValue = shouldExpand ? 1.0 : 0.5;

            var property = Orientation == System.Windows.Controls.Orientation.Horizontal ? HeightProperty : WidthProperty;

            // ExponentialEase in EaseOut mode front-loads the change, so most of the size jump
            // happens early in the 100 ms and the rest settles toward the target.
            var sizeAnimation = new DoubleAnimation
            {
                To = toSizeValue,
                EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut },
                Duration = TimeSpan.FromMilliseconds(100),
            };
            var opacityAnimation = new DoubleAnimation
            {
                To = toOpacityValue,
                Duration = TimeSpan.FromMilliseconds(500),
            };
            // Sets Opacity locally at the end so the value survives the Stop fill behaviour below;
            // the opacity run takes 500 ms, five times as long as the size run.
            opacityAnimation.Completed += (x, y) =>
            {
                Opacity = toOpacityValue;
            };
            sizeAnimation.Completed += (x, y) =>
            {
                if (shouldExpand)
                    ExpandCompleted();
                else
                    ShrinkCompleted();
            };
            // The storyboard lasts as long as its longest child, 500 ms. The size animation
            // finishes at 100 ms and holds its end value until then, and once the storyboard
            // stops, both properties fall back to the local values written by the Completed
            // handlers.
            var storyboard = new Storyboard
            {
                FillBehavior = FillBehavior.Stop,
            };

            Storyboard.SetTarget(sizeAnimation, VisibleContent);
            Storyboard.SetTargetProperty(sizeAnimation, new PropertyPath(property));

            // Size targets the border while opacity targets the thumb itself, so the fade covers
            // the whole template, not just the border.
            Storyboard.SetTarget(opacityAnimation, this);
            Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath(OpacityProperty));

            storyboard.Children.Add(sizeAnimation);
            storyboard.Children.Add(opacityAnimation);

            storyboard.Begin();
        }
    }
}
