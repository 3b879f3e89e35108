/*
 * A filter entry pairing an ID with a display name.
 */
using System;

namespace Zenmezo.ViewModels.WeekScheduler
{
    public interface IFilterItem
    {
        Guid Id { get; }

        string DisplayName { get; }
    }
}
