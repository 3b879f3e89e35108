namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone signals that notes changed.
    /// </summary>
    public class RefreshNotesMessage
    {
    }
}
