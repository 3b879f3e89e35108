using Zenmezo.ViewModels;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent after Course was deleted.
    /// </summary>
    public class CourseDeletedMessage
    {
        public CourseViewModel Course { get; set; }
    }
}
