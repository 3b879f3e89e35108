namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone signals that marks changed.
    /// </summary>
    public class RefreshMarksMessage
    {
    }
}
