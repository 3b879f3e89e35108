/*
 * Extension methods that fill a FilterCriteriaBase's pupil, course and date bounds. The date
 * presets compute a range from DateTime.Today and set FromDate before ToDate, so each assignment
 * raises its own notification.
 */
using System;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;

namespace Zenmezo.ViewModels
{
    public static class FilterCriteriaBaseExtension
    {
        public static void SetPupilFilter(this FilterCriteriaBase filterCriteria, Guid? pupilId) => filterCriteria.PupilId = pupilId;

        public static void SetCourseFilter(this FilterCriteriaBase filterCriteria, Guid? courseId) => filterCriteria.CourseId = courseId;

        public static void SetTodayFilter(this FilterCriteriaBase filterCriteria)
        {
            var fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0,
                0);

            filterCriteria.FromDate = fromDate;
            // Adding 1439 minutes gives 23:59 today, so the range runs from 00:00 to 23:59:00.
            filterCriteria.ToDate = fromDate.AddMinutes(24 * 60 - 1);
        }

        public static void SetWeekFilter(this FilterCriteriaBase filterCriteria)
        {
            var fromDate = DateTime.Today.FirstDayOfWeek(false);

            // One full day plus six more lands on midnight seven days after the week start, e.g.
            // Monday 00:00 through the next Monday 00:00.
            var toDate = fromDate.AddMinutes(24 * 60).AddDays(6);

            filterCriteria.FromDate = fromDate;
            filterCriteria.ToDate = toDate;
        }

        public static void SetMonthFilter(this FilterCriteriaBase filterCriteria)
        {
            var fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

            // DaysInMonth gives the last day (29 for February 2024), which is then moved to 23:59.
            var toDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month,
                    DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month))
                .AddMinutes(24 * 60 - 1);

            filterCriteria.FromDate = fromDate;
            filterCriteria.ToDate = toDate;
        }

        public static void SetSchoolYearFilter(this FilterCriteriaBase filterCriteria, Course course)
        {
            var fromDate = new DateTime();
            var toDate = new DateTime();

            if (course == null)
            {
                fromDate = ZenmezoService.Instance.GetStartOfSchoolYear(DateTime.Today.Year);
                // If this calendar year's school-year start is still ahead, the previous year's
                // start is used, e.g. in March a September start moves back a year; the end is the
                // day before the next start.
                if (fromDate > DateTime.Today) fromDate = fromDate.AddYears(-1);
                toDate = fromDate.AddYears(1).AddDays(-1);
            }
            else
            {
                // With a course, its own school-year bounds are used unchanged.
                fromDate = course.FirstDayOfSchoolYear;
                toDate = course.LastDayOfSchoolYear;
            }

            filterCriteria.FromDate = fromDate;
            filterCriteria.ToDate = toDate;
        }
    }
}
