namespace Zenmezo.Messages
{
    /// <summary>
    /// Carries no data; its type alone signals that subjects, areas or area groups changed.
    /// </summary>
    public class MarksOptionChangedMessage
    {
    }
}
