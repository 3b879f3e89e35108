/*
 * Declares a provider that supplies month names as a list of strings.
 */
using System.Collections.Generic;

namespace Zenmezo.Common
{
    public interface IMonthProvider
    {
        IList<string> MonthNames { get; }
    }
}
