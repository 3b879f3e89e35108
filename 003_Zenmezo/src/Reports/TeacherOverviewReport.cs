using System.Collections.Generic;
using System.Windows.Controls;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Teacher overview report; it stores the course items but builds no XML of its own.
    /// </summary>
    public sealed class TeacherOverviewReport : ReportBase
    {
        private IEnumerable<Teacher> _teachers;
        private IEnumerable<CourseItemViewModel> _courseItemViewModels;
        /// <summary>
        /// Starts in portrait, unlike the template reports, whose orientation defaults to the first
        /// enum value until set.
        /// </summary>
        private PageOrientation defaultPageOrientation = PageOrientation.Portrait;

        public TeacherOverviewReport(IEnumerable<CourseItemViewModel> courseItemViewModels)
        {
            _courseItemViewModels = courseItemViewModels;
        }

        public override PageOrientation DefaultPageOrientation
        {
            get => defaultPageOrientation;
            set => defaultPageOrientation = value;
        }
    }
}
