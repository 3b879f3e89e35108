namespace Zenmezo.DbSyncManager
{
    /// <summary>
    /// Reads the synchronisation settings stored in the database (see ZenmezoService.GetSyncSettings).
    /// </summary>
    public static class SyncManager
    {
        public static SyncSettings LoadSyncSettings() => ZenmezoService.Instance.GetSyncSettings();
    }
}
