namespace Zenmezo.DataAccess.Components;

/// <summary>
/// Local is the first member, so an unset DatabaseType reads as Local.
/// </summary>
public enum DatabaseType
{
    Local,

    Remote,

    /// <summary>
    /// The program's start-up names the local database so.
    /// </summary>
    JetOleDb = Local
}
