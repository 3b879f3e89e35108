/*
 * Flips a bool in both directions, so the bound source and target hold opposite values; both
 * methods unbox directly and so need a bool value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils {
    public class BooleanInverseConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture) {
            return ((bool)(value)) == false;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return ((bool)(value)) == false;
        }
    }
}
