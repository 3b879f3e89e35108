/*
 * Holds one settable flag, ShowPupilAndCourse, which is false until set.
 */
namespace Singletons
{
    internal class PupilCourseState
    {
        public bool ShowPupilAndCourse { get; set; }
    }
}
