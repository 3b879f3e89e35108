/*
 * Maps a 1-based month number to a 0–11 index rotated by a shift, and ConvertBack undoes that
 * rotation. Both directions take the shift from the binding parameter, parsed as an integer, or
 * else from the static DefaultShift, which all instances share.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Utils
{
    public class MonthToIndexWithShiftConverter : IValueConverter
    {
        /// <summary>
        /// With the default of 11, month 1 maps to index 11 and month 2 to index 0.
        /// </summary>
        private static int shift = 11;
        public static int DefaultShift 
        {
            get => shift;
            set => shift = value;
        }
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {

            int shift = parameter != null ? int.Parse((string)parameter) : DefaultShift;

            int month = (int)value;

            month -= 1;

            if (month + shift >= 0)
            {
                return (month + shift) % 12;
            }
            else
            {
                // Negative sums wrap from the top: month 1 with shift -1 gives -1, then 12 - 1 =
                // 11.
                return 12 - Math.Abs(month + shift) % 12;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {

            int shift = parameter != null ? int.Parse((string)parameter) : DefaultShift;

            int month = (int)value;

            // Steps back one month per unit of shift, wrapping below 0 to 11; index 0 with shift
            // 11 ends on 1 and returns month 2.
            if (shift > 0)
            {
                while (shift > 0)
                {
                    shift -= 1;
                    month -= 1;
                    if (month < 0)
                    {
                        month = 11;
                    }
                }
            }

            if (shift < 0)
            {
                while (shift < 0)
                {
                    shift += 1;
                    month += 1;
                    if (month > 11)
                    {
                        month = 0;
                    }
                }
            }

            return month + 1;
        }
    }

}
