using Zenmezo.ViewModels;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent after Course was taken out of the archive.
    /// </summary>
    public class CourseUndoArchivedMessage
    {
        public CourseViewModel Course { get; set; }
    }
}
