/*
 * Maps bools to Visibility for WPF bindings, with false collapsing the element, and maps a grid
 * flag to the DevExpress new-item row position.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Zenmezo.Utils {
    public sealed class BooleanToCollapsedConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Anything that is not a bool, including null, counts as false and collapses the
            // element.
            var showCollapsed = false;
            if (value is bool) {
                showCollapsed = (bool) value;
            }
            return (showCollapsed) ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Only Visibility.Visible converts back to true; Hidden, Collapsed and non-Visibility
            // values all give false.
            return (!(value is Visibility) || (Visibility) value != Visibility.Visible) ? false : true;
        }
    }
}

namespace Singletons {
    internal class NewItemRowPositionConverter : System.Windows.Data.IValueConverter {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // True puts the new-item row at the bottom and false removes it. The direct unbox
            // needs a bool, and ConvertBack returns true only for Bottom.
            return ((bool)value) ? DevExpress.Xpf.Grid.NewItemRowPosition.Bottom : DevExpress.Xpf.Grid.NewItemRowPosition.None;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return ((DevExpress.Xpf.Grid.NewItemRowPosition)value).Equals(DevExpress.Xpf.Grid.NewItemRowPosition.Bottom);
        }
    }
}
