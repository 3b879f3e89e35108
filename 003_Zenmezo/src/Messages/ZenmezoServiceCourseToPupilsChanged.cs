namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; ZenmezoService drops its membership and active pupil caches.
    /// </summary>
    public class ZenmezoServiceCourseToPupilsChanged
    {
    }
}
