namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; ZenmezoService drops its course, pupil and membership caches.
    /// </summary>
    public class ZenmezoServiceCoursesChanged
    {
    }
}
