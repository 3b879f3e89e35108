/*
 * Shifts a 1-based number to a 0-based index and back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class IntToIndexConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Example: 1 becomes 0 here, and ConvertBack turns 0 into 1.
      return (int)value - 1;
    }
    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      return (int)value + 1;
    }
  }
}
