/*
 * Hides an element when its bound value is absent or blank.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  [ValueConversion(typeof(object), typeof(Visibility))]
  public class IsNullToVisibilityConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null collapses the element entirely, freeing its space.
      if (value == null)
        return Visibility.Collapsed;

      if (value is string)
        return string.IsNullOrWhiteSpace(value as string) ? Visibility.Hidden : Visibility.Visible;

      return Visibility.Visible;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
