/*
 * Preset date ranges for filters, plus a custom choice.
 */
namespace Zenmezo.Views.FilterControls
{
    public enum DateRangeInterval
    {
        None,
        Today,
        ThisWeek,
        LastTwoWeeks,
        ThisMonth,
        LastThreeMonths,
        FollowingWeek,
        FollowingMonth,
        /// <summary>
        /// UserInput is last (8), after all the preset ranges.
        /// </summary>
        UserInput
    }
}
