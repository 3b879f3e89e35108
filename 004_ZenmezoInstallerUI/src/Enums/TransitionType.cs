/*
 * Fade is pinned to 0, and the rest follow in order, ending with Wave at 8.
 */
namespace Zenmezo.Installer.UI.Enums
{
    public enum TransitionType
    {
        Fade = 0,
        FlipWarp,
        LinearFade,
        MotionBlurredZoom,
        PerspectiveRotation,
        Pixelate,
        Roll,
        SlideAndZoom,
        Wave
    }

    
}
