/*
 * Maps a bool to Visibility like the collapsing converter but uses Hidden, so a false or non-bool
 * value hides the element while it keeps its layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Zenmezo.Utils {
    public sealed class BooleanToVisibilityConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            var showCollapsed = false;
            if (value is bool) {
                showCollapsed = (bool) value;
            }
            return (showCollapsed) ? Visibility.Visible : Visibility.Hidden;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return (!(value is Visibility) || (Visibility) value != Visibility.Visible) ? false : true;
        }
    }
}
