/*
 * Animates the thickness of a templated Border named VisibleContent between VisibleSize and
 * ExpandedSize when IsExpanded changes on a RepeatButton. OnApplyTemplate finds the border, and
 * the IsExpanded change callback routes to Expand or Shrink. Expand calls Cancel on the shared
 * ShrinkAction and animates at once, while Shrink passes the same animation to ShrinkAction.Defer
 * with 300 ms. Animate runs a 100 ms storyboard and, on completion, writes the final size as a
 * local value. Nothing happens unless IsExpandingAllowed is true and the template has been
 * applied.
 */
using System;
using Cyterix.Wpf.Mvvm.Helpers;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Cyterix.Wpf.Controls.Basic
{
    public class SynRepeatButton : RepeatButton
    {
        public static readonly DependencyProperty IsExpandingAllowedProperty = DependencyProperty.Register("IsExpandingAllowed", typeof(bool), typeof(SynRepeatButton));
        public bool IsExpandingAllowed { get { return (bool)GetValue(IsExpandingAllowedProperty); } set { SetValue(IsExpandingAllowedProperty, value); } }

        public static readonly DependencyProperty VisibleSizeProperty = DependencyProperty.Register("VisibleSize", typeof(double), typeof(SynRepeatButton));
        public double VisibleSize { get { return (double)GetValue(VisibleSizeProperty); } set { SetValue(VisibleSizeProperty, value); } }

        public static readonly DependencyProperty ExpandedSizeProperty = DependencyProperty.Register("ExpandedSize", typeof(double), typeof(SynRepeatButton));
        public double ExpandedSize { get { return (double)GetValue(ExpandedSizeProperty); } set { SetValue(ExpandedSizeProperty, value); } }

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SynRepeatButton));
        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }

        /// <summary>
        /// The callback fires only when the value actually changes, so setting true twice starts
        /// one expansion, and because the default is false, a first set to false triggers nothing.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(SynRepeatButton), new PropertyMetadata(false, ExpandedChanged));
        public bool IsExpanded { get { return (bool)GetValue(IsExpandedProperty); } set { SetValue(IsExpandedProperty, value); } }
        private static void ExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = (SynRepeatButton)d;
            // While IsExpandingAllowed is at its default false, or before OnApplyTemplate has
            // found the border, the change is dropped and nothing replays it later, so the border
            // keeps whatever size the template gives it.
            if (!me.IsExpandingAllowed || me.VisibleContent == null)
                return;

            if ((bool)e.NewValue)
                me.Expand();
            else
                me.Shrink();
        }

        DeferredAction _ShrinkAction;
        /// <summary>
        /// Created on first use and then reused, so the Cancel in Expand and the Defer in Shrink
        /// act on the same object.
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
            // Cancel is called on the object that Shrink defers through, before the expand
            // animation starts.
            ShrinkAction.Cancel();
            Animate(true);
        }

        /// <summary>
        /// Horizontal orientation sizes Height and vertical sizes Width, matching the property
        /// Animate targets, so the local value equals where the animation ended.
        /// </summary>
        void ExpandCompleted()
        {
            if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                VisibleContent.Height = ExpandedSize;
            else
                VisibleContent.Width = ExpandedSize;
        }

        void Shrink()
        {
            ShrinkAction.Defer(TimeSpan.FromMilliseconds(300));
        }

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
            // FindName returns null when the template has no element of that name, which leaves
            // the expand logic switched off; an element of another type makes the cast throw.
            VisibleContent = (Border)Template.FindName("VisibleContent", this);
        }

        /// <summary>
        /// No From is set, so the animation starts from the border's current size. For example,
        /// when vertical with VisibleSize 4 and ExpandedSize 12, expanding animates Width to 12
        /// over 100 ms, then ExpandCompleted sets Width to 12.
        /// </summary>
        void Animate(bool shouldExpand)
        {
            var toSizeValue = shouldExpand ? ExpandedSize : VisibleSize;

            var property = Orientation == System.Windows.Controls.Orientation.Horizontal ? HeightProperty : WidthProperty;

            var sizeAnimation = new DoubleAnimation
            {
                To = toSizeValue,
                Duration = TimeSpan.FromMilliseconds(100),
            };
            sizeAnimation.Completed += (x, y) =>
            {
                if (shouldExpand)
                    ExpandCompleted();
                else
                    ShrinkCompleted();
            };
            // FillBehavior.Stop releases the animated value when the storyboard ends, so the local
            // assignment in the Completed handler is what keeps the final size; without it the
            // border would revert to its earlier value.
            var storyboard = new Storyboard
            {
                FillBehavior = FillBehavior.Stop,
            };

            Storyboard.SetTarget(sizeAnimation, VisibleContent);
            Storyboard.SetTargetProperty(sizeAnimation, new PropertyPath(property));

            storyboard.Children.Add(sizeAnimation);
            storyboard.Begin();
        }
    }

}
