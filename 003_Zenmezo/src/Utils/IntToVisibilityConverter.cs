/*
 * Shows an element only when the bound int is zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class IntToVisibilityConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Non-int input and any nonzero number give Hidden, which keeps the element's layout space.
      if (!(value is int)) return Visibility.Hidden;
      return (int)value == 0 ? Visibility.Visible : Visibility.Hidden;
    }
    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Visible maps back to 0, and any other value, non-Visibility ones too, maps to 1.
      return (value is Visibility && (Visibility)value == Visibility.Visible)? 0: 1;
    }
  }
}
