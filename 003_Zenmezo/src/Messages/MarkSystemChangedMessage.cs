using System;

namespace Zenmezo.Messages
{
    /// <summary>
    /// Sent when the shown course's mark system changes.
    /// </summary>
    public class MarkSystemChangedMessage
    {
        public MarkSystemChangedMessage(Guid markSystemTypeId)
        {
            MarkSystemTypeId = markSystemTypeId;
        }

        public Guid MarkSystemTypeId { get; }
    }
}
