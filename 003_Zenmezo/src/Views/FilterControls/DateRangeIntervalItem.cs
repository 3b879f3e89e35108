/*
 * Holds a DateRangeInterval value together with a name. The parameterless constructor leaves both
 * unset, so DateRangeInterval keeps its default value and Name stays null.
 */
using System;

namespace Zenmezo.Views.FilterControls
{
    [Serializable]
    public class DateRangeIntervalItem
    {
        public DateRangeIntervalItem()
        { }

        public DateRangeIntervalItem(DateRangeInterval dateRangeInterval, string name)
        {
            DateRangeInterval = dateRangeInterval;
            Name = name;
        }

        public DateRangeInterval DateRangeInterval { get; set; }

        public string Name { get; set; }
    }
}
