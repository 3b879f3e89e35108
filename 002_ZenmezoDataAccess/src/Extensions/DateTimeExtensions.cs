/*
 * Adds EndOfDay to DateTime, giving the last millisecond of the source's calendar day.
 */
using System;

namespace Zenmezo.DataAccess.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime EndOfDay(this DateTime source)
        {
            // Kind is set to Local whatever the source's Kind; 08:15 gives 23:59:59.999 on the
            // same day.
            return new DateTime(source.Date.Year, source.Date.Month, source.Date.Day, 23, 59, 59, 999, DateTimeKind.Local);
        }
    }
}
