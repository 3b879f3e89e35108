using System.Windows.Media;

namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders.PerspectiveTransition
{
    /// <summary>
    /// Turns the new content in about its middle, across the axis the Direction names, while the
    /// old fades out.
    /// </summary>
    public class PerspectiveRotationTransition : TransitionProvider
    {
        public RotationDirection Direction { get; set; }

        public override Transition CreateTransition()
        {
            return new PageTransition((progress, size) => Direction == RotationDirection.Left || Direction == RotationDirection.Right
                ? new ScaleTransform(progress, 1)
                : new ScaleTransform(1, progress));
        }
    }
}
