using System.Windows.Media;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Slides the new content in from the right, growing to full size, while the old fades out.
    /// </summary>
    public class SlideAndZoomTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition((progress, size) => new TransformGroup
            {
                Children =
                {
                    new ScaleTransform(0.8 + 0.2 * progress, 0.8 + 0.2 * progress),
                    new TranslateTransform(size.Width * (1 - progress), 0)
                }
            });
        }
    }
}
