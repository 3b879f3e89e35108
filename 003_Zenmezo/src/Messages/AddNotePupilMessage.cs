using Zenmezo.ViewModels;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries a new note together with the pupil and course it was entered for.
    /// </summary>
    public class AddNotePupilMessage
    {
        public NoteViewModel Note { get; set; }

        public PupilViewModel Pupil { get; set; }

        public CourseViewModel Course { get; set; }
    }
}
