namespace Zenmezo.Messages
{
    /// <summary>
    /// Asks the workspace given as Sender to reload; other receivers compare it with themselves.
    /// </summary>
    public class RefreshMessage
    {
        public RefreshMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }
}
