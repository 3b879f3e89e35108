using DevExpress.Mvvm;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;

namespace Zenmezo.ViewModels
{
    /// <summary>
    /// One course as the ribbon's course list and the teacher overview show it.
    /// </summary>
    public class CourseItemViewModel : BindableBase
    {
        public CourseItemViewModel(Course course)
        {
            Course = course;
        }

        public Course Course { get; }

        public bool IsArchived => Course.IsArchived;

        public bool IsSelected => MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.SelectedCourseItem?.Course.Id == Course.Id;

        public string Description => Course.Name;

        public string Notes => Course.Comment;

        /// <summary>
        /// The course item a ribbon entry carries.
        /// </summary>
        public static CourseItemViewModel WrapFrom(RibbonCourseItemWithCommand item) => item?.CourseItemViewModel;
    }
}
