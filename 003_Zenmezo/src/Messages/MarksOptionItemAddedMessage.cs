namespace Zenmezo.Messages
{
    public enum AddCategory
    {
        Subject,
        SubjectArea
    }

    /// <summary>
    /// Sent after a subject or subject area row was added in the marks options, so the page can
    /// scroll to it.
    /// </summary>
    public class MarksOptionItemAddedMessage
    {
        public MarksOptionItemAddedMessage(object item, AddCategory category)
        {
            Item = item;
            Category = category;
        }

        public object Item { get; }

        public AddCategory Category { get; }
    }
}
