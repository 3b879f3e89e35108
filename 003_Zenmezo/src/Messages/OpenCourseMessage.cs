using Zenmezo.ViewModels;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Asks the main window to select the given course in the ribbon.
    /// </summary>
    public class OpenCourseMessage
    {
        public OpenCourseMessage(CourseViewModel courseViewModel)
        {
            CourseViewModel = courseViewModel;
        }

        public CourseViewModel CourseViewModel { get; }
    }
}
