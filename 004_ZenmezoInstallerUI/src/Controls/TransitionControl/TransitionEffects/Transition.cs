using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects
{
    /// <summary>
    /// One run of a transition from the old content to the new one. It ends once Context.Duration
    /// has passed, or earlier when stopped. An Animatable, so storyboards can animate its
    /// dependency properties.
    /// </summary>
    public abstract class Transition : Animatable
    {
        private DispatcherTimer timer;

        public TransitionContext Context { get; internal set; }

        /// <summary>
        /// Raised once when the run has ended, whether it ran its time or was stopped.
        /// </summary>
        public event EventHandler Completed;

        public void StartAnimation()
        {
            StartAnimationOverride();

            timer = new DispatcherTimer { Interval = Context.Duration };
            timer.Tick += (sender, e) => StopAnimation();
            timer.Start();
        }

        public void StopAnimation()
        {
            if (timer == null)
                return;

            timer.Stop();
            timer = null;
            AnimationCompletedOverride();
            Completed?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void StartAnimationOverride();

        protected virtual void AnimationCompletedOverride()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
