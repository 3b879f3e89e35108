using System.Collections.Generic;
using System.Linq;
using Zenmezo.Common;

namespace Zenmezo.Converters
{
    /// <summary>
    /// Month names offered as the first month of the school year when legacy courses are imported.
    /// </summary>
    public static class Month
    {
        public static IMonthProvider ReadConfigFromFile() => new EnglishMonthProvider();

        public static List<string> GetStringNamesOfMonths(IMonthProvider monthProvider) => monthProvider.MonthNames.ToList();
    }
}
