/*
 * Declares an empty class with no members, so instances carry no data.
 */
namespace Zenmezo.Messages
{
    public class StartSyncMessage
    {
    }
}
