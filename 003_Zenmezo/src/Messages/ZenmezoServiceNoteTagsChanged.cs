namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; ZenmezoService drops its note tag caches.
    /// </summary>
    public class ZenmezoServiceNoteTagsChanged
    {
    }
}
