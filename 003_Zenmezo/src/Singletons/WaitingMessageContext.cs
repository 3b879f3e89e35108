/*
 * Carries a start-waiting text that is given to the constructor and can still be replaced later
 * through the public setter.
 */
namespace Singletons
{
    internal class WaitingMessageContext
    {
        public string StartWaitingMessage { get; set; }

        public WaitingMessageContext(string startWaitingMessage)
        {
            this.StartWaitingMessage = startWaitingMessage;
        }
    }
}
