/*
 * Turns a Visibility into 0 or 1 for consumers that need a number instead of the enum.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Singletons
{
    class VisibilityToIntConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var test = (Visibility)value;

            int returnValue = 0;
            // In WPF's Visibility enum Visible is 0, Hidden 1 and Collapsed 2, so only Hidden
            // gives 1.
            if ((byte)test == 1) returnValue = 1;
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
