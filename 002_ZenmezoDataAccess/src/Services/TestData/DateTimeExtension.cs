/*
 * Finds the date on which the week containing a given day starts, using the current culture.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Zenmezo.DataAccess.Services.TestData
{
    public static class DateTimeExtension
    {
        public static DayOfWeek[] NotWorkingDays = new DayOfWeek[] { DayOfWeek.Saturday, DayOfWeek.Sunday };

        public static DateTime FirstDayOfWeek(this DateTime dayInWeek, bool onlyWorkingDays)
        {
            DayOfWeek firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            DateTime firstDayInWeek = dayInWeek.Date;
            // Walks back from the date with its time dropped. For example, Wednesday in a
            // Sunday-start culture gives the Sunday three days earlier.
            while (firstDayInWeek.DayOfWeek != firstDay)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            // Then steps forward past the listed non-working days, so that Sunday becomes Monday.
            if (onlyWorkingDays)
                while (NotWorkingDays.Contains(firstDayInWeek.DayOfWeek))
                    firstDayInWeek = firstDayInWeek.AddDays(1);

            return firstDayInWeek;
        }
    }
}
