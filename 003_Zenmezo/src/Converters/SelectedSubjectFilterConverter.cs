/*
 * Adapts a WPF binding between SubjectFilterItem collections and selection lists: Convert gives
 * the target its own copy of the source, and ConvertBack rebuilds a typed list from the selected
 * objects.
 */
using Zenmezo.ViewModels.WeekScheduler;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Zenmezo.Converters
{
    public class SelectedSubjectFilterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != null)
                return new List<SubjectFilterItem>((IEnumerable<SubjectFilterItem>)value);

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<SubjectFilterItem> lst=new List<SubjectFilterItem>();
            // This direct cast throws for a non-null value that is not a List<object>; null still
            // yields an empty list.
            var selectedItems=(List<object>)value;
            if (selectedItems != null)
            {
                foreach (var item in selectedItems)
                {
                    lst.Add((SubjectFilterItem)item);
                }
            }

            return lst;
        }
    }
}
