namespace Zenmezo.DataAccess.Components;

/// <summary>
/// Local is the first member, so an unset DatabaseType reads as Local.
/// </summary>
public enum DatabaseType
{
    Local,

    Remote
}
