/*
 * Holds the week scheduler's filter criteria, which are the selected course and subject items, the
 * search text and the schedule item view models, with no filtering logic of its own.
 */
using System.Collections.Generic;
using System.Windows;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess;
using DevExpress.Mvvm;

namespace Zenmezo.ViewModels.WeekScheduler
{
    public class WeekSchedulerFilter
    {
        public WeekSchedulerFilter()
        {
            CourseFilterItems = new List<CourseFilterItem>();
            SubjectFilterItems = new List<SubjectFilterItem>();
            SearchText = string.Empty;
            ScheduleItemViewModels = new List<ScheduleItemViewModel>();
        }

        /// <summary>
        /// Null arguments are replaced with empty lists or an empty string, matching the
        /// parameterless constructor; non-null sequences are stored as given, not copied.
        /// </summary>
        public WeekSchedulerFilter(IEnumerable<CourseFilterItem> courseFilterItems,
                                   IEnumerable<SubjectFilterItem> subjectFilterItems,
                                   string searchText,
                                   IEnumerable<ScheduleItemViewModel> scheduleItemViewModels)

        {
            CourseFilterItems = courseFilterItems ?? new List<CourseFilterItem>();
            SubjectFilterItems = subjectFilterItems ?? new List<SubjectFilterItem>();
            SearchText = searchText ?? string.Empty;
            ScheduleItemViewModels = scheduleItemViewModels ?? new List<ScheduleItemViewModel>();
        }

        /// <summary>
        /// The public setters accept null, so the non-null guarantee holds only for values set by
        /// the constructors.
        /// </summary>
        public IEnumerable<CourseFilterItem> CourseFilterItems { get; set; }
        public IEnumerable<SubjectFilterItem> SubjectFilterItems { get; set; }
        public string SearchText { get; set; }
        public IEnumerable<ScheduleItemViewModel> ScheduleItemViewModels { get; set; }
    }
}
