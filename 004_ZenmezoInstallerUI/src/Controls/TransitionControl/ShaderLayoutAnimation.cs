/*
 * Three shader layout modes, numbered 0 to 2 in declaration order.
 */
namespace Zenmezo.Installer.UI.Controls.TransitionControl
{
    public enum ShaderLayoutAnimation
    {
        Instant,
        Fit,
        Animated
    }
}
