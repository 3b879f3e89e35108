/*
 * Date helpers: finds the start of the week in the current culture and checks for Saturday or
 * Sunday.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Zenmezo.Utils
{
  public static class DateTimeExtension
  {
    public static DayOfWeek[] NotWorkingDays =
        new DayOfWeek[] { DayOfWeek.Saturday
      };

    public static DateTime FirstDayOfWeek(this DateTime dayInWeek,
                                          bool onlyWorkingDays)
    {
      DayOfWeek defaultStartOFWeek =
        CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
      var date = dayInWeek.Date;
      // Walks back one day at a time to the culture's first weekday, at most six steps; the time
      // of day is dropped first.
      for (; date.DayOfWeek != defaultStartOFWeek;
           date = date.AddDays(-1)) ;

      if (onlyWorkingDays)
      {
        // Steps forward past days listed in NotWorkingDays; for a culture whose week starts on
        // Saturday, the result is the Sunday after.
        for (; NotWorkingDays.Contains(date.DayOfWeek);
             date = date.AddDays(1)) ;
      }
      return date;
    }

    public static bool IsWeekend(this DateTime date)
    {
      return date.DayOfWeek == DayOfWeek.Saturday ||
             date.DayOfWeek == DayOfWeek.Sunday;
    }
  }
}
