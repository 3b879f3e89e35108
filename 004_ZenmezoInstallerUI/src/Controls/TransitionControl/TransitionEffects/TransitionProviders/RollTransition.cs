using System.Windows.Media;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders
{
    /// <summary>
    /// Rolls the new content in from a quarter turn while the old fades out.
    /// </summary>
    public class RollTransition : TransitionProvider
    {
        public override Transition CreateTransition()
        {
            return new PageTransition((progress, size) => new RotateTransform(90 * (progress - 1)));
        }
    }
}
