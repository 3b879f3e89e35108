/*
 * Groups task, pupil and course view models as public fields, not properties; each starts null.
 */
using Zenmezo.ViewModels;

namespace Singletons
{
    internal class TaskPupilCourseContext
    {
        public Zenmezo.ViewModels.TaskViewModel Task;
        public Zenmezo.ViewModels.PupilViewModel Pupil;
        public Zenmezo.ViewModels.CourseViewModel Course;
    }
}
