/*
 * Picks a 16x16 icon for an absence item view model from its category and from whether its excuse
 * is valid. Day-long and partial absences each have an excused image and a not-excused image,
 * loaded from the application's packed resources. A missing view model, a missing category or any
 * other category gives null, so no image is shown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Absences;

namespace Zenmezo.Utils
{
    public class AbsenceToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var absenceViewModel = value as AbsenceItemViewModel;

            if (absenceViewModel == null)
            {
                return null;
            }

            if (!absenceViewModel.Category.HasValue)
            {
                return null;
            }

            if (absenceViewModel.Category.Value == AbsenceCategory.ByDay)
            {
                // Only a value equal to true selects the excused icon; any other value falls to
                // the not-excused one.
                return absenceViewModel.IsValidExcuse == true
                    ? new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsenceDayExcused_16x16.png", UriKind.Relative))
                    : new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsenceDayNotExcused_16x16.png", UriKind.Relative));
            }

            if (absenceViewModel.Category.Value == AbsenceCategory.Partly)
            {
                return absenceViewModel.IsValidExcuse == true
                    ? new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsencePartlyExcused_16x16.png", UriKind.Relative))
                    : new BitmapImage(new Uri("/Zenmezo;component/Resources/Images/Absences/AbsencePartlyNotExcused_16x16.png", UriKind.Relative));
            }

            // Categories other than ByDay and Partly have no icon.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
