/*
 * Turns an integer into a text decoration, where exactly 1 strikes the text through and any other
 * number leaves it undecorated.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Singletons
{
    class ValueToStrikethroughConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {            
            // Unboxing needs a boxed int: null throws NullReferenceException, and a long or other
            // numeric type throws InvalidCastException.
            if ((int)value != 1)
            {                
                // Null clears any decoration applied earlier.
                return null;
            }
            else
            {   
                return TextDecorations.Strikethrough;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
