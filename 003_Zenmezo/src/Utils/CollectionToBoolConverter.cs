/*
 * Turns a list into a Visibility: Visible when it holds any item, Collapsed when it is empty.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class CollectionToBoolConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value must be a non-null IList; a null or other type throws here.
      return ((IList)value).Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
