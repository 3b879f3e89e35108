/*
 * Defines the application's file-system layout as static strings rooted at the application
 * domain's base directory. It covers the data, tools, libraries and temporary folders, and the
 * license, database, logo and tool paths inside them. The values are computed once at type
 * initialization, in declaration order, so each combined path depends on the fields declared above
 * it. Two members take their values from other types: the backup extension and the sync connection
 * string.
 */
using System.IO;

namespace Zenmezo.DataAccess
{
    public static class Paths
    {
        public static readonly string DatabaseName = "database";

        public static readonly string LicenseFilename = "license";

        public static readonly string LicenseFilenameExtension = ".jsonp";

        public static readonly string LicenseCorruptFilenameWithoutExtension = "licence_corrompue";

        public static readonly string LicenseTemporaryFilename = "licence";

        public static readonly string CockpitPhotoFilename = "credit-card.jpg";

        public static readonly string LockFileExtension = ".lock";

        /// <summary>
        /// Every directory below derives from this value. For example, a base of C:\App\ gives
        /// C:\App\data\backups for BackupDirectory.
        /// </summary>
        public static readonly string BaseDirectory = System.AppDomain.CurrentDomain.BaseDirectory;

        public static readonly string LibrariesDirectory = Path.Combine(BaseDirectory, "Libraries");

        public static readonly string DataDirectory = Path.Combine(BaseDirectory, "data");

        public static readonly string ToolsDirectory = Path.Combine(BaseDirectory, "Tools");

        public static readonly string BackupDirectory = Path.Combine(DataDirectory, "backups");

        public static readonly string SyncBackupDirectory = Path.Combine(DataDirectory, "syncBackups");

        public static readonly string LogsDirectory = Path.Combine(DataDirectory, "logs");

        public static readonly string SumatraPath = Path.Combine(ToolsDirectory, "SumatraPDF.exe");

        public static readonly string RustdeskPath = Path.Combine(ToolsDirectory, "Rustdesk.exe");

        /// <summary>
        /// Combines only the bare LicenseFilename, without LicenseFilenameExtension, so this path
        /// is data\license with no suffix.
        /// </summary>
        public static readonly string LicenseFilePath = Path.Combine(DataDirectory, LicenseFilename);

        public static readonly string LicenseTemporaryFilePath = Path.Combine(DataDirectory, LicenseTemporaryFilename);

        public static readonly string DatabasePath = Path.Combine(DataDirectory, DatabaseName);

        public static readonly string TemporaryDirectory = Path.Combine(BaseDirectory, "Temp");

        public static readonly string ReportsTemporaryDirectory = Path.Combine(TemporaryDirectory, "Report");

        public static readonly string UpdatesTemporaryDirectory = Path.Combine(TemporaryDirectory, "UpdateDownload");

        public static readonly string CockpitLogoPath = Path.Combine(DataDirectory, CockpitPhotoFilename);

        /// <summary>
        /// Read once, when this class initializes, from DatabaseAccess.Constants.
        /// </summary>
        public static readonly string BackupFileExtension = DatabaseAccess.Constants.BackupFileExtension;

        /// <summary>
        /// The connection string of the database copy in the synchronisation directory.
        /// </summary>
        public static string ConnectionStringForSyncFile => UnitOfWork.RemoteConnectionString;
    }
}
