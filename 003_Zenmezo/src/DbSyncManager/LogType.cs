/*
 * Lists the kinds of entries used when logging synchronisation.
 */
namespace Zenmezo.DbSyncManager
{
    public enum LogType
    {
        /// <summary>
        /// General is 0, so it is the default value of this enum.
        /// </summary>
        General,
        Add,
        Remove,
        Change
    }
}
