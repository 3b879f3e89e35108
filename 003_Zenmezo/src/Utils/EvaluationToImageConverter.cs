/*
 * Picks an image for an Evaluation value; null input gives null, and each of the five levels loads
 * its own picture.
 */
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Zenmezo.Utils
{
  public class EvaluationToImageConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
        return null;
      // A non-evaluation value is treated as the first evaluation rather than throwing.
      switch ((value is Evaluation) ? (Evaluation)value : Evaluation.Green)
      {
        case Evaluation.Green:
          // Each case joins two Constants strings into a relative or absolute URI and builds a new
          // BitmapImage from it on every call, so images are not shared between bindings.
          var unevaluatedUri = Constants.di45e1a938a4329e8+Constants.d6501293a2bed5c45a6435ec0e16b3b9f;
          return new BitmapImage(new Uri(unevaluatedUri, UriKind.RelativeOrAbsolute));
        case Evaluation.LightGreen:
          var missingUri = Constants.ce6f2d8a7f2206ef5+Constants.d961246a36ca61a9f564737c17923b77d;
          return new BitmapImage(new Uri(missingUri, UriKind.RelativeOrAbsolute));
        case Evaluation.White:
          var messageUri = Constants.c0c52a78e88accdf3+Constants.d8d2e7378bac660f9cd16e1c588c3b930;
          return new BitmapImage(new Uri(messageUri, UriKind.RelativeOrAbsolute));
        case Evaluation.LightRed:
          var contactUri = Constants.c0190aac549e0c804+Constants.c3e5bf86f01a5383e241e23b3c53fa400;
          return new BitmapImage(new Uri(contactUri, UriKind.RelativeOrAbsolute));
        case Evaluation.Red:
          var rejectedUri = Constants.ce4e1d0f1210623bb+Constants.d6783a99b38749d32ba2717802ff3be46;
          return new BitmapImage(new Uri(rejectedUri, UriKind.RelativeOrAbsolute));
        // Reached only by an Evaluation value outside the five named members, which then shows no
        // image.
        default:
          return null;
      }
    }
    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The image is handed back unchanged, so a two-way binding would push the target's object as
      // it is into the source.
      return value;
    }
  }
}
