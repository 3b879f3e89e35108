/*
 * Holds one settable flag, ShowPupilAndCourse, which is false until set.
 */
namespace Singletons
{
    internal class PupilCourseVisibility
    {
        public bool ShowPupilAndCourse { get; set; }
    }
}
