/*
 * Holds one settable end-waiting text, which stays null until something assigns it.
 */
namespace Singletons
{
    internal class EndWaitingContext
    {
        public string EndWaitingMessage
        {
            get;
            set;
        }
    }
}
