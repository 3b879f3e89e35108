using System;
using System.Windows;
using System.Windows.Media;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects
{
    /// <summary>
    /// Fades the picture of the old content out and the new content in, while the new content
    /// takes the transform its provider gives for the progress (0 to 1) and the host's size.
    /// </summary>
    public class PageTransition : ClrTransition
    {
        private readonly Func<double, Size, Transform> transform;

        public PageTransition()
        {
        }

        public PageTransition(Func<double, Size, Transform> transform)
        {
            this.transform = transform;
        }

        protected override void StartAnimationOverride()
        {
            Context.CurrentVisualElement.RenderTransformOrigin = new Point(.5, .5);
            base.StartAnimationOverride();
        }

        protected override void OnProgressChanged(double oldProgress, double newProgress)
        {
            double progress = Context.Easing?.Ease(newProgress) ?? newProgress;

            Context.OldVisualElement.Opacity = 1 - progress;
            Context.CurrentVisualElement.Opacity = progress;
            Context.CurrentVisualElement.RenderTransform = transform?.Invoke(progress, Context.Host.RenderSize) ?? Transform.Identity;
        }
    }
}
