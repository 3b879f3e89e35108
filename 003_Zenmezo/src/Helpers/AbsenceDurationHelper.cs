/*
 * Formats an absence length as a number plus a localized unit word, e.g. 1 with Day gives the
 * singular day string.
 */
using Zenmezo.DataAccess.Enums;

namespace Zenmezo.Helpers
{
    public static class AbsenceDurationHelper
    {
        public static string GetFormattedDurationString(int duration, AbsenceUnit unit)
        {
            return $"{duration} {GetUnitName(duration, unit)}";
        }

        public static string GetUnitName(int duration, AbsenceUnit unit)
        {
            // Session uses hour words and Time uses minute words; only exactly 1 is singular, so 0
            // or -1 get the plural, and unknown units throw.
            switch (unit)
            {
                case AbsenceUnit.Day:
                    return (duration == 1) ? Strings.AbsenceUnit_Day : Strings.AbsenceUnit_Days;
                case AbsenceUnit.Session:
                    return (duration == 1) ? Strings.AbsenceUnit_Hour : Strings.AbsenceUnit_Hours;
                case AbsenceUnit.Time:
                    return (duration == 1) ? Strings.AbsenceUnit_Minute : Strings.AbsenceUnit_Minutes;
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
