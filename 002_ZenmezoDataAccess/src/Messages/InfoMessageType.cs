/*
 * Six message kinds, from Info to Done; an unset value is Info.
 */
namespace Zenmezo.DataAccess.Messages;

public enum InfoMessageType
{
    Info,
    Error,
    Fatal,
    Author,
    Waiting,
    Done
}
