/*
 * Drives a subclass's effect from code: a storyboard animates the Progress dependency property
 * from 0 to 1 over Context.Duration, and every value change is handed to the abstract
 * OnProgressChanged.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects
{
    public abstract class ClrTransition : Transition
    {
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Progress.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(double), typeof(Transition), new PropertyMetadata(0.0, OnProgressPropertyChange));

        private static void OnProgressPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClrTransition)d).OnProgressChanged((double)e.OldValue, (double)e.NewValue);
        }

        protected abstract void OnProgressChanged(double oldProgress, double newProgress);

        private Storyboard storyboard = new Storyboard();
        protected override void StartAnimationOverride()
        {
            storyboard = new Storyboard();
            DoubleAnimation anim = new DoubleAnimation()
            {
                From = 0d,
                To = 1d,
                Duration = new Duration(Context.Duration)
            };
            storyboard.Children.Add(anim);

            Storyboard.SetTarget(anim, this);
            Storyboard.SetTargetProperty(anim, new PropertyPath(ProgressProperty));


            storyboard.Begin();
            // Progress normally still holds 0 when the animation starts from 0, so no change
            // callback fires for the first frame; this call renders the start state explicitly.
            OnProgressChanged(0d, 0d);
        }

        protected override void AnimationCompletedOverride()
        {
            // Removing the storyboard clears the animated value, so Progress falls back to its
            // base value (0 by default) before the next start.
            this.storyboard.Remove();
            this.storyboard = null;
        }
    }
}
