/*
 * Shows an element only when its bound value is an image: a non-null BitmapImage gives Visible and
 * null gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Singletons
{
    class ImageToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null passes the cast, but a non-null value of another type throws
            // InvalidCastException before either branch.
            if ((BitmapImage)value != null)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is unsupported, so bindings through this converter must be one-way.
            throw new NotImplementedException();
        }
    }
}
