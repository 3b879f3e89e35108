namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone signals that the course list changed.
    /// </summary>
    public class CoursesChangedMessage
    {
    }
}
