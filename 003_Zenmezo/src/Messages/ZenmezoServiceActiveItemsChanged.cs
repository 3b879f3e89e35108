namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; ZenmezoService drops its active pupil and course caches.
    /// </summary>
    public class ZenmezoServiceActiveItemsChanged
    {
    }
}
