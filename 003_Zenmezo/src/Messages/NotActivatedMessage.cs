namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent when the licence check fails, with the licence status as text for the user.
    /// </summary>
    public class NotActivatedMessage
    {
        public NotActivatedMessage(string humanReadableStatus)
        {
            HumanReadableStatus = humanReadableStatus;
        }

        public string HumanReadableStatus { get; }
    }
}
