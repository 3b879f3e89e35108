/*
 * Multiplies a bound int by a factor taken from the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class IntMultiplicationConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The parameter must be a numeric string; with value 3 and parameter "4" the result is 12,
      // and without one the value passes through.
      int factor = parameter != null ? int.Parse((string)parameter) : 1;
      return (int)value * factor;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
