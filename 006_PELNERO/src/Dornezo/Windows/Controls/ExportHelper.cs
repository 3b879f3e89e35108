using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Dornezo.Windows.Controls
{
    /// <summary>
    /// Helper methods for exporting controls to images.
    /// </summary>
    static class ExportHelper
    {
        /// <summary>
        /// Gets the system DPI.
        /// </summary>
        /// <value>The system DPI.</value>
        internal static double SystemDpiX { get { return TransformToDeviceMatrix.M11 * 96; } }

        /// <summary>
        /// Gets the system DPI.
        /// </summary>
        /// <value>The system DPI.</value>
        internal static double SystemDpiY { get { return TransformToDeviceMatrix.M22 * 96; } }

        /// <summary>
        /// Gets the matrix to convert device-independent units (1/96th inch) 
        ///	to device pixels based on the window's DPI.
        /// </summary>
        /// <value>The transform.</value>
        static Matrix TransformToDeviceMatrix
        {
            // Falls back to the identity matrix, i.e. 96 DPI, when browser hosted or when no main
            // window exists yet, so callers get a usable value before the UI is shown.
            get
            {
                if (BrowserInteropHelper.IsBrowserHosted)
                {
                    // in the browser, we don't know DPI, so just return the 
                    //	identity
                    return Matrix.Identity;
                }

                // does application have a current window ?
                if (Application.Current == null || Application.Current.MainWindow == null)
                {
                    return Matrix.Identity;
                }

                // Only reached once a main window exists; PresentationSource.FromVisual returns
                // null for a window that has not been shown, so the identity is kept until then.
                return GetTransformToDeviceMatrix(Application.Current.MainWindow, Matrix.Identity);
            }
        }

        /// <summary>
        /// Gets the image size.
        /// </summary>
        /// <param name="element">The element.</param>
        internal static Size GetImageSize(FrameworkElement element)
        {
            return new Size(element.ActualWidth, element.ActualHeight);
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="element">The element.</param>
        internal static BitmapSource GetElementImage(FrameworkElement element)
        {
            // Identity stands for 96 DPI; it stays in use when browser hosted or when the element
            // has no window with a presentation source.
            Matrix matrix = Matrix.Identity;

            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                matrix = GetTransformToDeviceMatrix(element, matrix);
            }

            // M11 and M22 are the device scale factors; at 150% scaling M11 is 1.5, giving 144
            // DPI.
            double dpiX = matrix.M11 * 96;
            double dpiY = matrix.M22 * 96;

            return GetBitmapSource(element, dpiX, dpiY);
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="dpiX">The horizontal DPI.</param>
        /// <param name="dpiY">The vertical DPI.</param>
        internal static BitmapSource GetElementImage(FrameworkElement element, double dpiX, double dpiY)
        {
            return GetBitmapSource(element, dpiX, dpiY);
        }

        #region Private Methods

        /// <summary>
        /// Temporarily clears the layout transform and margin so the bitmap holds the element at
        /// unit scale from its own origin, then restores both. The caller's element is changed
        /// during the call, so this must run on the UI thread.
        /// </summary>
        static BitmapSource GetBitmapSource(FrameworkElement element, double dpiX, double dpiY)
        {
            // Size is taken before the transform is reset, so it reflects the current ActualWidth
            // and ActualHeight.
            Size imageSize = GetImageSize(element);

            // save current rendering transform 
            Transform old = element.LayoutTransform;

            var margin = element.Margin;

            // get a new rendering transformation that would show the control 
            // at its lowest zoom
            element.LayoutTransform = new ScaleTransform(1, 1);

            element.Margin = new Thickness(0);

            element.UpdateLayout();

            // Pixel size is the DIP size times the scale; a 200x100 element at 144 DPI gives a
            // 300x150 bitmap. The int cast truncates any fraction.
            double scaleX = dpiX / 96;
            double scaleY = dpiY / 96;

            // render the bitmap
            RenderTargetBitmap renderBitmap = new RenderTargetBitmap(
                (int)(imageSize.Width * scaleX),
                (int)(imageSize.Height * scaleY),
                dpiX,
                dpiY,
                PixelFormats.Default);

            // Arranging at the origin keeps the render from being offset by the element's position
            // in its parent.
            element.Arrange(new Rect(new Size(imageSize.Width, imageSize.Height)));

            renderBitmap.Render(element);

            // restore the scaling
            element.LayoutTransform = old;

            // restore the margin
            element.Margin = margin;

            // Make it update the layout of the control
            element.UpdateLayout();

            // The parent is redrawn because the element was rearranged out of its normal place
            // during rendering.
            var parent = element.Parent as UIElement;

            if (parent != null)
            {
                parent.InvalidateVisual();
            }

            return renderBitmap;
        }

        /// <summary>
        /// Returns the given matrix unchanged when the element is not in a window or the window has
        /// no presentation source yet.
        /// </summary>
        static Matrix GetTransformToDeviceMatrix(FrameworkElement element, Matrix matrix)
        {
            Window parentWindow = Window.GetWindow(element);

            if (parentWindow != null)
            {
                PresentationSource source = PresentationSource.FromVisual(parentWindow);

                if (source != null)
                {
                    return source.CompositionTarget.TransformToDevice;
                }
            }

            return matrix;
        }

        #endregion // Private Methods
    }
}
