/*
 * Reverse of the collection check: Visible for an empty list, Collapsed once it holds an item.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zenmezo.Utils
{
  public class InverseCollectionToBoolConverter : IValueConverter
  {
    public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value must be a non-null IList; a null or other type throws here.
      return ((IList)value).Count > 0 ? Visibility.Collapsed : Visibility.Visible;
    }

    public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
