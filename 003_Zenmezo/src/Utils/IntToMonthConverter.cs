/*
 * Turns a month number into its month name; non-int input gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class IntToMonthConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is int)
      {
        // A new DateTimeFormatInfo uses invariant names whatever the culture argument, so 1 gives
        // "January"; numbers outside 1 to 13 throw.
        DateTimeFormatInfo info = new DateTimeFormatInfo();
        return info.GetMonthName((int)value);
      }
      return "";
    }
    public object ConvertBack (object value, Type targetType, object parameter,
                               CultureInfo culture)
    {
      return null;
    }
  }
}
