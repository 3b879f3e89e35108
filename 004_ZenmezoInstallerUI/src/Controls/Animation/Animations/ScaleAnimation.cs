/*
 * Scales a target element uniformly on X and Y between MinScale and MaxScale.
 * CreateAnimationOverride builds a new storyboard through AnimationExtensions, and
 * UpdateAnimationOverride rewrites an existing one through storyboard.Update(), adding Easing and
 * a timed duration. Both derive their end values the same way, so the two paths stay consistent.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Zenmezo.Installer.UI.Controls.Animation.Animations
{
    /// <summary>
    /// A uniform resizing animation, resizing both X and Y.
    /// </summary>
    public class ScaleAnimation : OrientedAnimation
    {
        public ScaleAnimation()
        {
            // The default minimum is 0.01, not zero, so the smallest frame keeps a nonzero size.
            MinScale = 0.01;
            MaxScale = 1;
        }

        public double MaxScale{ get; set; }

        public double MinScale{ get; set; }

        /// <summary>
        /// Creates the animation.
        /// </summary>
        /// <param name="control">The user control that will inherit this animation's effect.</param>
        /// <param name="target">The target UIElement of that user control.</param>
        protected override Storyboard CreateAnimationOverride(FrameworkElement control, FrameworkElement target)
        {
            // The same pair goes to the direction helper in reversed order for min and max.
            var min = this.GetValueDependingOnDirection<double>(MinScale, MaxScale);
            var max = this.GetValueDependingOnDirection<double>(MaxScale, MinScale);

            // Centers the scale origin so the element grows and shrinks about its middle.
            target.RenderTransformOrigin = new Point(.5, .5);
            return AnimationExtensions.Create()
                                      .Animate(target)
                                      .EnsureDefaultTransforms()
                                      .ScaleX(0, min, 0, max)
                                      .ScaleY(0, min, 0, max)
                                      .AdjustSpeed()
                                      .Instance;
        }

        protected override void UpdateAnimationOverride(FrameworkElement control, Storyboard storyboard, FrameworkElement target, params object[] args)
        {
            var min = this.GetValueDependingOnDirection<double>(MinScale, MaxScale);
            var max = this.GetValueDependingOnDirection<double>(MaxScale, MinScale);

            // Creation passes 0 in this slot; the update uses a duration computed for length 100.
            var duration = RadAnimation.GetDurationSecondsForLength(100);
            storyboard.Update()
                      .Animate(target)
                      .EnsureDefaultTransforms()
                      .ScaleX(0, min, duration, max)
                      .Easings(Easing)
                      .ScaleY(0, min, duration, max)
                      .Easings(Easing)
                      .AdjustSpeed();
        }
    }
}
