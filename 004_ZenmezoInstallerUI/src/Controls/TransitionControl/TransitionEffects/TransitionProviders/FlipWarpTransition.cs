using System.Windows.Media;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Flips the new content in about its vertical axis while the old fades out.
    /// </summary>
    public class FlipWarpTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition((progress, size) => new ScaleTransform(progress, 1));
        }
    }
}
