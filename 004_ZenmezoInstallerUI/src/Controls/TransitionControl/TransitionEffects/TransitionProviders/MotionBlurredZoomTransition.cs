using System.Windows.Media;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Zooms the new content in from a third larger while the old fades out.
    /// </summary>
    public class MotionBlurredZoomTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition((progress, size) => new ScaleTransform(1.3 - 0.3 * progress, 1.3 - 0.3 * progress));
        }
    }
}
