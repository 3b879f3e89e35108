/*
 * Adapts a WPF binding between CourseFilterItem collections and selection lists: Convert gives the
 * target its own copy of the source, and ConvertBack rebuilds a typed list from the selected
 * objects.
 */
using Zenmezo.ViewModels.WeekScheduler;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Converters
{
    public class SelectedCourseFilterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null)
                return new List<CourseFilterItem>((IEnumerable<CourseFilterItem>)value);

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<CourseFilterItem> lst=new List<CourseFilterItem>();
            // Any other value type leaves this null and yields an empty list; an element that is
            // not a CourseFilterItem throws when cast.
            var selectedItems=value as List<object>;
            if (selectedItems != null)
            {
                foreach (var item in selectedItems)
                {
                    lst.Add((CourseFilterItem)item);
                }
            }

            return lst;
        }
    }
}
