namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; ZenmezoService drops its pupil and membership caches.
    /// </summary>
    public class ZenmezoServicePupilsChanged
    {
    }
}
