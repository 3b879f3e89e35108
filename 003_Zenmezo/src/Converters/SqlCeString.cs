namespace Zenmezo.Converters
{
    /// <summary>
    /// Connection string of the legacy database named by SqlCeToSqliteConverter.BackupFilePath.
    /// </summary>
    public static class SqlCeString
    {
        public static string GetSqlCeString() => "Data Source=" + SqlCeToSqliteConverter.BackupFilePath + ";FailIfMissing=True";
    }
}
