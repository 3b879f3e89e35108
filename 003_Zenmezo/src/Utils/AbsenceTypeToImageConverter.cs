/*
 * Maps an absence type name to the same 16x16 absence icons by exact, case-sensitive string match
 * on four known names. Non-string input, null and unknown names all give null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Zenmezo.Utils
{
    public class AbsenceTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var absenceType = value as string;

            if (absenceType == null)
            {
                return null;
            }

            // Each name pairs a duration kind, daily or partly, with excused or not excused, and
            // each name selects its own resource image.
            if (absenceType == "DailyExcused")
            {
                return new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsenceDayExcused_16x16.png", UriKind.Relative));
            }

            if (absenceType == "DailyNotExcused")
            {
                return new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsenceDayNotExcused_16x16.png", UriKind.Relative));
            }

            if (absenceType == "PartlyExcused")
            {
                return new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsencePartlyExcused_16x16.png", UriKind.Relative));
            }

            if (absenceType == "PartlyNotExcused")
            {
                return new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsencePartlyNotExcused_16x16.png", UriKind.Relative));
            }

            // A differently cased name, such as dailyexcused, also ends here.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
