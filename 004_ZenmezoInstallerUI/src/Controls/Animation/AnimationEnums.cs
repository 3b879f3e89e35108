namespace Zenmezo.Installer.UI.Controls.Animation
{
    /// <summary>
    /// Specifies when an animation should be applied.
    /// </summary>
    public enum AnimationDirection
    {
        /// <summary>
        /// ScaleAnimation passes its scale pair in opposite order depending on this direction.
        /// </summary>
        In,
        Out
    }

    /// <summary>
    /// Defines easing modes.
    /// </summary>
    public enum EasingMode
    {
        /// <summary>
        /// EaseOut is first, so it is the default value.
        /// </summary>
        EaseOut,
        EaseIn,
        EaseInOut
    }

    /// <summary>
    /// Defines choices for a slide animation.
    /// </summary>
    public enum SlideMode
    {
        Top,
        Bottom
    }
}
