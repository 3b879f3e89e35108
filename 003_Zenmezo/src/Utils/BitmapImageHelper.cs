/*
 * Holds WPF image helpers: a converter that picks one of two shared course icons from a bool flag,
 * and a helper that encodes a BitmapImage as PNG bytes and decodes such bytes back into a frozen
 * BitmapImage. When encoding, the helper scales the image down to fit the given limits.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Zenmezo.Utils {
    public class ArchiveFlagToImageConverter : System.Windows.Data.IValueConverter {
        /// <summary>
        /// Both icons are loaded once from pack URIs and shared by every conversion.
        /// </summary>
        public static readonly BitmapImage CourseImage = new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/Course32x32.png"));
        public static readonly BitmapImage CourseIsArchivedImage = new BitmapImage(new Uri("pack://application:,,,/Zenmezo;component/Images/CourseArchived32x32.png"));
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            BitmapImage result = null;
            // Any value that is not a bool, including null, yields no image.
            if (value is bool) {
                result = (bool)value ? CourseIsArchivedImage : CourseImage;
            }
            return result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
    public class BitmapImageHelper {
        public static byte[] BitmapImageToByteArray(BitmapImage bitmapImage, int maxWidth, int maxHeight) {
            byte[] bytes;
            var encoder = new PngBitmapEncoder();
            // These hold how many pixels each side exceeds its limit, not ratios. The side with
            // the larger excess sets one scale factor that is used for both axes, which keeps the
            // aspect ratio. For an 800x600 image with limits of 400x400, the excesses are 200 and
            // 400, so width wins, the scale is 400/800 = 0.5, and the result is 400x300.
            var heightRatio = bitmapImage.PixelHeight - maxHeight;
            var widthRatio = bitmapImage.PixelWidth - maxWidth;
            if (heightRatio > 0 || widthRatio > 0) {
                double ratio;
                if (heightRatio>widthRatio) {
                    ratio = (double)maxHeight / (double)bitmapImage.PixelHeight;
                }
                else {
                    ratio = (double)maxWidth / (double)bitmapImage.PixelWidth;
                }
                var transformation = new System.Windows.Media.ScaleTransform { ScaleX = ratio, ScaleY = ratio };
                var newImage = new TransformedBitmap(bitmapImage, transformation);
                encoder.Frames.Add(BitmapFrame.Create(newImage));
            }
            else {
                // Images within both limits are encoded at their own size and are never enlarged.
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
            }
            using (var ms = new MemoryStream()) {
                encoder.Save(ms);
                bytes = ms.ToArray();
            }
            return bytes;
        }

        public static BitmapImage ByteArrayToBitmapImage(byte[] bytes) {
            if (bytes == null) {
                return null;
            }
            var image = new BitmapImage();
            using (var mem = new MemoryStream(bytes)) {
                image.BeginInit();
                image.StreamSource = mem;
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the using block disposes the stream. Freeze then makes it read-only and usable
                // from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();
            }
            return image;
        }
    }
}
