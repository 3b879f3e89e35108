/*
 * Turns a System.Drawing Icon into a 32 by 32 WPF image. The icon is turned into a bitmap and
 * scaled if its size differs. It is then saved as PNG into a memory stream, which becomes the
 * BitmapImage source.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Zenmezo.Utils
{
  [ValueConversion(typeof (Icon), typeof (System.Windows.Media.ImageSource))]
  public class Icon32Converter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null value gives null, but a non-Icon value throws on this cast.
      var source = ((Icon)value);
      if (source == null)
        return null;
      var bitmap = source.ToBitmap ();
      var size = new Size (32, 32);
      var bmpNew = GetBitmapOfSize (bitmap, ref size);
      var bmpImg = new BitmapImage ();
      bmpImg.BeginInit();
      MemoryStream memoryStream = new MemoryStream();
      bmpNew.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
      // Saving leaves the stream at its end, so it is rewound for the image to read the PNG from
      // the start.
      var _ = memoryStream.Seek(0, SeekOrigin.Begin);
      bmpImg.StreamSource = memoryStream;
      bmpImg.EndInit();
      return bmpImg;
    }
    private static Bitmap GetBitmapOfSize (Bitmap original, ref Size targetSize)
    {
      Bitmap bitmap;
      // Size equality compares width and height; an icon already 32 by 32 is used as is, without a
      // copy.
      if (original.Size == targetSize)
        bitmap = original;
      else
      {
        bitmap = new Bitmap(targetSize.Width, targetSize.Height);
        using (var graphics = Graphics.FromImage(bitmap))
        {
          graphics.InterpolationMode =
            System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
          // Example: a 16 by 16 icon is drawn into the 32 by 32 rectangle, doubling each side with
          // bicubic smoothing.
          graphics.DrawImage(original,
                             new Rectangle(new Point(0, 0), bitmap.Size));
        }
      }
      return bitmap;
    }
    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Going back from image to icon is not done; null is returned.
      return null;
    }
  }
}
