/*
 * Chooses the background brush of a day cell in the monthly absence grid from the row and the
 * column. It uses the same mapping from visible index to day as the tooltip converter. The checks
 * run in a fixed order of precedence: invalid day, then today, then weekend, and otherwise
 * transparent.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using Zenmezo.Views.Absences;

namespace Zenmezo.Utils
{
    public class AbsenceValidityToBackgroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var absence = values[0] as AbsenceMonthRow;
            var column = values[1] as GridColumn;

            if (absence == null || column == null || column.VisibleIndex < 1)
            {
                return Brushes.Transparent;
            }

            // An invalid day wins over today and weekend, so a grey cell never turns orange.
            if (!absence.AbsencesByDay[column.VisibleIndex - 1].IsValid)
            {
                return IsNotValidBrush;
            }

            if (absence.AbsencesByDay[column.VisibleIndex - 1].IsToday)
            {
                return IsTodayBrush;
            }

            return absence.AbsencesByDay[column.VisibleIndex - 1].IsWeekend ? IsWeekendBrush : Brushes.Transparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shared static brushes mean no new brush is created for each cell.
        /// </summary>
        private static readonly SolidColorBrush IsTodayBrush = new SolidColorBrush(Color.FromRgb(255, 165, 0));
        private static readonly SolidColorBrush IsNotValidBrush = new SolidColorBrush(Color.FromRgb(211, 211, 211));
        private static readonly SolidColorBrush IsWeekendBrush = new SolidColorBrush(Color.FromRgb(240, 240, 240));
    }
}
