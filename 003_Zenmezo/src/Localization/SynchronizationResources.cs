/*
 * Exposes the synchronization messages as static properties. Each one asks the shared
 * ResourceManager for its key in Resources.Culture at the moment it is read. Nothing is cached, so
 * a culture change shows up on the next read.
 */
namespace Zenmezo.DbSyncManager.Localization
{
    /// <summary>
    /// Synchronization texts, kept in Properties/Resources.resx.
    /// </summary>
    public static class SynchronizationResources
    {
        /// <summary>
        /// The key string matches the property name. GetString returns null rather than throwing
        /// when the resources hold no entry for that key.
        /// </summary>
        public static string DatabaseIsUpdating => Zenmezo.Properties.Resources.ResourceManager.GetString("DatabaseIsUpdating", Zenmezo.Properties.Resources.Culture);
        public static string RemoteDatabaseFile => Zenmezo.Properties.Resources.ResourceManager.GetString("RemoteDatabaseFile", Zenmezo.Properties.Resources.Culture);
        public static string SynchronizationCanceled => Zenmezo.Properties.Resources.ResourceManager.GetString("SynchronizationCanceled", Zenmezo.Properties.Resources.Culture);
        public static string SynchronizationCompleted => Zenmezo.Properties.Resources.ResourceManager.GetString("SynchronizationCompleted", Zenmezo.Properties.Resources.Culture);
        public static string TheSystemClockIsSetTooFar => Zenmezo.Properties.Resources.ResourceManager.GetString("TheSystemClockIsSetTooFar", Zenmezo.Properties.Resources.Culture);
        public static string UnexpectedErrorOccured => Zenmezo.Properties.Resources.ResourceManager.GetString("UnexpectedErrorOccured", Zenmezo.Properties.Resources.Culture);
    }
}
