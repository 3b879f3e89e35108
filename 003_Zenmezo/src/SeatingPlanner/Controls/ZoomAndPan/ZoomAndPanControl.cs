/*
 * Shows one content element zoomed and panned inside the control's bounds. ContentScale and
 * ContentOffsetX/Y are dependency properties whose change callbacks push their values into a
 * translate-then-scale transform on the content, so a content point p appears on screen at (p -
 * offset) * scale. The zoom methods compute a new scale and offsets either at once
 * (ZoomAboutPoint) or over AnimationSeconds through Animate, which hands interpolated values to a
 * step callback on a dispatcher timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zenmezo.SeatingPlanner.Controls.ZoomAndPan
{
    /// <summary>
    /// Hosts the seating plan and shows it scaled by ContentScale and shifted by ContentOffsetX/Y
    /// (both in content coordinates); the zoom methods keep a given content point in place.
    /// </summary>
    public class ZoomAndPanControl : ContentControl
    {
        /// <summary>
        /// Length of every animated zoom; Animate derives its progress from elapsed time over this,
        /// so a tick at 0.15 s gives t = 0.5.
        /// </summary>
        private const double AnimationSeconds = 0.3;

        /// <summary>
        /// Binds two-way by default, so a binding on the scale receives zooms made by these methods
        /// without declaring a mode.
        /// </summary>
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(
            nameof(ContentScale), typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));

        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register(
            nameof(ContentOffsetX), typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(0.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));

        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register(
            nameof(ContentOffsetY), typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(0.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));

        /// <summary>
        /// OnContentChanged hands these instances to the content; UpdateTransform changes them in
        /// place and never assigns new ones.
        /// </summary>
        private readonly ScaleTransform scaleTransform = new ScaleTransform();
        private readonly TranslateTransform translateTransform = new TranslateTransform();

        public ZoomAndPanControl()
        {
            ClipToBounds = true;
            SizeChanged += (s, e) => UpdateTransform();
        }

        public double ContentScale
        {
            get => (double)GetValue(ContentScaleProperty);
            set => SetValue(ContentScaleProperty, value);
        }

        public double ContentOffsetX
        {
            get => (double)GetValue(ContentOffsetXProperty);
            set => SetValue(ContentOffsetXProperty, value);
        }

        public double ContentOffsetY
        {
            get => (double)GetValue(ContentOffsetYProperty);
            set => SetValue(ContentOffsetYProperty, value);
        }

        /// <summary>
        /// The visible part of the content, in content coordinates.
        /// </summary>
        public double ContentViewportWidth => ActualWidth / ContentScale;

        public double ContentViewportHeight => ActualHeight / ContentScale;

        /// <summary>
        /// The content point the last zoom kept in place.
        /// </summary>
        public double ContentZoomFocusX { get; set; }

        public double ContentZoomFocusY { get; set; }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is UIElement element)
            {
                // The translate comes first, so offsets are subtracted in content units before
                // scaling; in the other order they would act in screen units and ZoomAboutPoint's
                // formula would no longer hold.
                var transforms = new TransformGroup();
                transforms.Children.Add(translateTransform);
                transforms.Children.Add(scaleTransform);
                element.RenderTransform = transforms;
            }
        }

        /// <summary>
        /// Sets the scale so that contentZoomFocus stays at the same place on screen.
        /// </summary>
        public void ZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            // This is the focus point's screen position before the zoom, and the new offset puts
            // it back there. Example: offset 0, scale 1 and focus 100 give screenX 100; at scale 2
            // the offset becomes 100 - 100 / 2 = 50, and (100 - 50) * 2 is again 100.
            var screenX = (contentZoomFocus.X - ContentOffsetX) * ContentScale;
            var screenY = (contentZoomFocus.Y - ContentOffsetY) * ContentScale;
            ContentScale = newContentScale;
            ContentOffsetX = contentZoomFocus.X - screenX / newContentScale;
            ContentOffsetY = contentZoomFocus.Y - screenY / newContentScale;
            ContentZoomFocusX = contentZoomFocus.X;
            ContentZoomFocusY = contentZoomFocus.Y;
        }

        public void AnimatedZoomAboutPoint(double newContentScale, Point contentZoomFocus)
        {
            // Each step recalculates the offsets from the interpolated scale with the same focus,
            // so the point stays in place throughout the animation, not only at its end.
            Animate(ContentScale, newContentScale, scale => ZoomAboutPoint(scale, contentZoomFocus));
        }

        /// <summary>
        /// Zooms about the middle of the viewport.
        /// </summary>
        public void AnimatedZoomTo(double newContentScale)
        {
            // Viewport centre in content units: offset 100, width 400 and scale 2 give 100 + 200 /
            // 2 = 200.
            AnimatedZoomAboutPoint(newContentScale,
                new Point(ContentOffsetX + ContentViewportWidth / 2, ContentOffsetY + ContentViewportHeight / 2));
        }

        /// <summary>
        /// Shows the given content rectangle as large as the viewport allows.
        /// </summary>
        public void AnimatedZoomTo(Rect contentRect)
        {
            // The smaller ratio keeps the whole rectangle visible: an 800x600 viewport and a
            // 400x400 rectangle give min(2, 1.5) = 1.5. The offset then moves to the rectangle's
            // top-left corner, so any spare space lies to its right or below it.
            var scale = Math.Min(ActualWidth / contentRect.Width, ActualHeight / contentRect.Height);
            AnimatedZoomTo(scale, contentRect);
        }

        public void AnimatedZoomTo(double newContentScale, Rect contentRect)
        {
            // The start values are captured at call time, so the interpolation runs from wherever
            // the view was when the call was made.
            var startScale = ContentScale;
            var startX = ContentOffsetX;
            var startY = ContentOffsetY;
            Animate(0, 1, t =>
            {
                ContentScale = startScale + (newContentScale - startScale) * t;
                ContentOffsetX = startX + (contentRect.X - startX) * t;
                ContentOffsetY = startY + (contentRect.Y - startY) * t;
            });
        }

        /// <summary>
        /// Shows the whole content.
        /// </summary>
        public void AnimatedScaleToFit()
        {
            // Content that is not a FrameworkElement has no size to fit, so nothing happens.
            if (Content is FrameworkElement element)
                AnimatedZoomTo(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
        }

        private void UpdateTransform()
        {
            scaleTransform.ScaleX = ContentScale;
            scaleTransform.ScaleY = ContentScale;
            translateTransform.X = -ContentOffsetX;
            translateTransform.Y = -ContentOffsetY;
        }

        /// <summary>
        /// Runs step with values from 'from' to 'to' over a short time, ending on 'to'.
        /// </summary>
        private void Animate(double from, double to, Action<double> step)
        {
            var started = DateTime.Now;
            // The timer ticks on the dispatcher thread, so step can set the dependency properties
            // directly.
            var timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(15) };
            timer.Tick += (s, e) =>
            {
                // Clamping t to 1 makes the last step pass exactly 'to' however late the tick
                // comes, and that same tick stops the timer.
                var t = Math.Min(1.0, (DateTime.Now - started).TotalSeconds / AnimationSeconds);
                step(from + (to - from) * t);
                if (t >= 1.0) timer.Stop();
            };
            timer.Start();
        }
    }
}
