namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent after a row was deleted in the marks options.
    /// </summary>
    public class MarksOptionItemDeletedMessage
    {
        public MarksOptionItemDeletedMessage(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }
}
