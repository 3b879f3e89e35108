/*
 * Groups a note, a pupil and a course view model as three independent settable properties, each
 * null until assigned.
 */
using Zenmezo.ViewModels;

namespace Singletons
{
    internal class NotePupilCourseContext
    {
        public Zenmezo.ViewModels.NoteViewModel Note
        {
            get;
            set;
        }
        public Zenmezo.ViewModels.PupilViewModel Pupil
        {
            get;
            set;
        }
        public Zenmezo.ViewModels.CourseViewModel Course
        {
            get;
            set;
        }
    }
}
