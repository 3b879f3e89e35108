/*
 * Four rotation directions, one per edge, with implicit values 0 through 3.
 */
namespace Zenmezo.Installer.UI.Controls.TransitionControl.TransitionEffects.TransitionProviders.PerspectiveTransition
{
    public enum RotationDirection
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
