/*
 * Shows fallback text in place of a missing or empty string, with the fallback taken from the
 * binding's ConverterParameter.
 */
using System;
using System.Windows;
using System.Windows.Data;

    namespace Zenmezo.Utils
    {
        [ValueConversion(typeof(string), typeof(string))]
        public class StringEmptyToDefaultConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
            {
                string defValue=null;
                // A non-string parameter leaves the fallback null.
                if (parameter is string) {
                    defValue = parameter as string;
                }

                if (value == null)
                {
                    return defValue;
                }

                // A non-string value lands here too, because as gives null; an int 5, for example,
                // is replaced by the fallback.
                if (string.IsNullOrEmpty(value as string))
                {
                    return defValue;
                }
                else
                {
                    return value;
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Any value written back reaches the source as null.
                return null;
            }
        }

}
