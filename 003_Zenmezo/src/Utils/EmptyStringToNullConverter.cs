/*
 * Convert passes values through unchanged, while ConvertBack turns an empty string into null and
 * any other value into its ToString text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils
{
    public class EmptyStringToNullConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value.ToString()==string.Empty) {
                return null;
            }
            return value.ToString();
        }
    }
}
