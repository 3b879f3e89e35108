using Zenmezo.ViewModels;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent after Course was archived.
    /// </summary>
    public class CourseArchivedMessage
    {
        public CourseViewModel Course { get; set; }
    }
}
