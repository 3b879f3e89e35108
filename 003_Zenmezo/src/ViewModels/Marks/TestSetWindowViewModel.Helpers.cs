/*
 * Helpers for the test set window view model that select a pupil's test item, build test item view
 * models and chart points, and filter area groups and subjects. The filters read the current
 * selection fields, so their results change as the user's selection changes.
 */
using System;
using System.Linq;
using Zenmezo.DataAccess.Entities;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Charts;
using Cyterix.Wpf.Mvvm;
using System.Windows.Input;
using Newtonsoft.Json;
using DevExpress.Xpf.Core.Native;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        #region Public Methods

        public void SelectPupil(Pupil pupil)
        {
            // A null pupil leaves the current selection unchanged.
            if (pupil != null)
            {
                // If no item's pupil id matches, the selection is set to null.
                var selectedTestItem = TestItemViewModels.FirstOrDefault(ti => ti.PupilViewModel?.Pupil?.Id == pupil.Id);
                SelectedTestItemViewModel = selectedTestItem;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a test item entity to a test item view model
        /// </summary>
        private TestItemViewModel CreateTestItemViewModel(TestItem testItem)
            => new TestItemViewModel(this, testItem, MarksScaleManagerViewModel, IsMarksScaleManagerUsed);

        /// <summary>
        /// Creates a series point for the chart from a grouped test item collection
        /// </summary>
        private SeriesPoint CreateSeriesPoint(IGrouping<int, TestItemViewModel> group)
        {
            // Each group becomes one bar: for example, five items under key 3 give the point
            // labelled FormatLabel(3) with value 5.
            return new SeriesPoint
            {
                Argument = FormatLabel(group.Key).ToString(),
                Value = group.Count()
            };
        }

        private void UpdateItemVisibility(TestItemViewModel testItemViewModel)
        {
            testItemViewModel.IsMarksScaleManagerUsed = isMarksScaleManagerUsed;
        }

        private bool MatchesAreaGroup(AreaGroup areaGroup)
        {
            // When no subject area is selected, every area group passes.
            return (selectedSubjectArea == null || selectedSubjectArea.AreaGroupId == areaGroup.Id);
        }

        private bool MatchesSubject(Subject subject)
        {
            return subject.CourseId == course.Id;
        }

        private bool MatchesCourseAreaGroup(AreaGroup areaGroup)
        {
            // Expects SelectedSubject to be set before filtering.
            return areaGroup.SubjectId == SelectedSubject.Id;
        }
        #endregion
    }
}
