/*
 * Filter criteria narrowing data by course, pupil and date range.
 */
using System;
using Zenmezo.Views.FilterControls;

namespace Zenmezo.ViewModels
{
    public interface IFilterCriteria
    {
        /// <summary>
        /// Each ID and date is nullable, so a criterion may be left unset.
        /// </summary>
        Guid? CourseId { get; set; }
        Guid? PupilId { get; set; }
        DateTime? FromDate { get; set; }
        DateTime? ToDate { get; set; }
        DateRangeIntervalItem DateRangeIntervalItem { get; set; }
    }
}
