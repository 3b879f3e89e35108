/*
 * Supplies twelve month names, January first and spelled in German, to callers of IMonthProvider.
 */
using System.Collections.Generic;

namespace Zenmezo.Common
{
    public class EnglishMonthProvider : IMonthProvider
    {
        private IList<string> _monthNames;
        /// <summary>
        /// The list is built on the first read, and every later read returns that same list
        /// instance.
        /// </summary>
        public IList<string> MonthNames => _monthNames ??
             (_monthNames = new List<string>
            {
                "Januar",
                "Februar",
                "März",
                "April",
                "Mai",
                "Juni",
                "Juli",
                "August",
                "September",
                "Oktober",
                "November",
                "Dezember",
            });
    }
}
