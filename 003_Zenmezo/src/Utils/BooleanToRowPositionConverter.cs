/*
 * Links a boolean setting to the grid's new-item row: true places the row at the top and false
 * hides it. Converting back reports whether the position is Top.
 */
using System;
using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace Zenmezo.Utils
{
    class BooleanToRowPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? NewItemRowPosition.Top : NewItemRowPosition.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((NewItemRowPosition)value).Equals(NewItemRowPosition.Top);
        }
    }
}
