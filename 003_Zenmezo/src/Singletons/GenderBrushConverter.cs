/*
 * Maps Gender values to brushes and back: Female red, Male blue, Neutral black, and black for any
 * other input.
 */
using Zenmezo.DataAccess.Entities;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Singletons
{
  internal class GenderBrushConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is Gender)
      {
        // A Gender value outside the three cases drops out of the switch and also gets the black
        // brush.
        switch ((Gender)value)
        {
          case Gender.Female:
            return Brushes.Red;
          case Gender.Male:
            return Brushes.Blue;
          case Gender.Neutral:
            return Brushes.Black;
        }
      }
      return Brushes.Black;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      var brush = value as Brush;
      if (brush != null)
      {
        Gender? gender = null;
        // Brush equality here is by reference, so only the shared Brushes instances match; black
        // or any other brush gives null, and a non-brush gives DoNothing, leaving the source
        // unchanged.
        if (brush == Brushes.Blue)
          gender = Gender.Male;
        else if (brush == Brushes.Red)
          gender = Gender.Female;
        return gender;
      }
      return Binding.DoNothing;
    }
  }
}
