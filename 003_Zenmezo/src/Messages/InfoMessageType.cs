/*
 * Three severity levels an info message can carry.
 */
namespace Zenmezo.Messages
{
    public enum InfoMessageType
    {
        Info,
        Error,
        Fatal
    }
}
