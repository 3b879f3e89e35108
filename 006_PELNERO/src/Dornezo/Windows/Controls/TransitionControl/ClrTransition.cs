/*
 * Base for transitions whose effect is applied in code. Starting builds a storyboard that animates
 * Progress from 0 to 1 over Context.Duration. Each change of Progress calls OnProgressChanged with
 * the old and new values, and subclasses draw the effect there. Completion removes the storyboard
 * and clears the field, so each start creates a new one.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Dornezo.Windows.Controls.TransitionControl
{
    public abstract class ClrTransition : Transition
    {
        #region Progress Property
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }
        public static readonly DependencyProperty ProgressProperty =
          DependencyProperty.Register("Progress", typeof(double), typeof(Transition),
          new PropertyMetadata(0.0, OnProgressPropertyChange));

        /// <summary>
        /// The cast assumes the property belongs to a ClrTransition instance.
        /// </summary>
        private static void OnProgressPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ClrTransition at = (ClrTransition)d;
            at.OnProgressChanged((double)e.OldValue, (double)e.NewValue);
        }
        #endregion

        /// <summary>
        /// This initial instance is replaced on every start.
        /// </summary>
        private Storyboard storyboard = new Storyboard();
        protected abstract void OnProgressChanged(double oldProgress, double newProgress);
        
        protected ClrTransition()
        {
        }

        #region Protected methods
        protected override void StartAnimationOverride()
        {
            storyboard = new Storyboard();

            // A fixed range of 0 to 1 means subclasses can treat Progress as a fraction of the
            // transition. For example, halfway through a 300 ms duration, Progress is 0.5.
            DoubleAnimation animation = new DoubleAnimation
            {
                From = 0.00,
                To = 1.00,
                Duration = Context.Duration
            };
            storyboard.Children.Add(animation);
            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(ProgressProperty));
            storyboard.Begin();

            // Animating from 0 while Progress already holds 0 raises no change callback, so this
            // explicit call gives subclasses their starting state.
            OnProgressChanged(0, 0);
        }

        protected override void AnimationCompletedOverride()
        {
            // Removing the storyboard stops the Progress animation. Setting the field to null
            // relies on StartAnimationOverride creating a new storyboard before the next
            // completion.
            storyboard.Remove();
            storyboard = null;
        }
        #endregion
    }
}
