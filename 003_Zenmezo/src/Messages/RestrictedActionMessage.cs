namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent when a trial install refuses an action; Text says why and may be null.
    /// </summary>
    public class RestrictedActionMessage
    {
        public RestrictedActionMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
