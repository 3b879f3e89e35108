using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Zenmezo.DataAccess;

namespace Zenmezo.Utils
{
    /// <summary>
    /// Portable mode: the program and its data folder copied to a folder on a removable drive, where
    /// the copy runs on its own data (Paths resolve from the program's folder). While the data is out
    /// on the drive, a lock file in the local data folder names that folder; when the data has been
    /// taken back, a lock file in the drive's data folder marks the copy there as no longer in use.
    /// </summary>
    public static class PortableManager
    {
        private static readonly string LocalLockFilePath = Path.Combine(Paths.DataDirectory, "portable" + Paths.LockFileExtension);

        private static string removeableRootPath;

        public static DriveInfo[] GetRemovableDrives()
        {
            return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady).ToArray();
        }

        public static bool IsRemoveableDriveAvailable() => GetRemovableDrives().Length > 0;

        public static bool IsRemoveableDrive(string root)
        {
            return GetRemovableDrives().Any(d => string.Equals(d.RootDirectory.FullName, root, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True while this installation's data is out on a removable drive.
        /// </summary>
        public static bool IsPortableDatabase => File.Exists(LocalLockFilePath);

        public static void SetRemoveableRootPath(string rootPath) => removeableRootPath = rootPath;

        /// <summary>
        /// The folder last set, or with lastSet false the folder the data was handed to (null when
        /// none was).
        /// </summary>
        public static string GetRemoveableRootPath(bool lastSet)
        {
            if (lastSet)
                return removeableRootPath;
            return IsPortableDatabase ? File.ReadAllText(LocalLockFilePath).Trim() : null;
        }

        public static bool ExistsDatabase(string rootPath) => File.Exists(Path.Combine(GetDataDirectory(rootPath), Paths.DatabaseName));

        /// <summary>
        /// True when the copy in the folder last set was deactivated (its data taken back).
        /// </summary>
        public static bool IsRemoveableDatabaseLocked() => File.Exists(GetLockFilePath(removeableRootPath));

        /// <summary>
        /// Copies the program (without its data and temporary folders) and, with copyData, the data
        /// folder to rootPath; a licence already on the drive is kept unless overwriteLicense.
        /// </summary>
        public static void MakeZenmezoPortable(string rootPath, bool copyData, bool copyProgram, bool overwriteLicense)
        {
            if (copyProgram)
                CopyDirectory(Paths.BaseDirectory, rootPath, false, Paths.DataDirectory, Paths.TemporaryDirectory);
            if (copyData)
                CopyDirectory(Paths.DataDirectory, GetDataDirectory(rootPath), overwriteLicense, LocalLockFilePath);

            File.Delete(GetLockFilePath(rootPath));
            File.WriteAllText(LocalLockFilePath, rootPath);
        }

        /// <summary>
        /// With takeOverData, copies the drive's database back over the local one; then marks the
        /// drive's copy as deactivated and this installation as no longer portable.
        /// </summary>
        public static void UnmakeZenmezoPortable(string rootPath, bool takeOverData)
        {
            if (takeOverData)
            {
                SQLiteConnection.ClearAllPools();
                File.Copy(Path.Combine(GetDataDirectory(rootPath), Paths.DatabaseName), Paths.DatabasePath, true);
            }

            File.WriteAllText(GetLockFilePath(rootPath), Environment.MachineName);
            File.Delete(LocalLockFilePath);
        }

        public static void Explorer(string path) => Process.Start("explorer.exe", "\"" + path + "\"");

        private static string GetDataDirectory(string rootPath) => Path.Combine(rootPath, Path.GetFileName(Paths.DataDirectory));

        private static string GetLockFilePath(string rootPath) => Path.Combine(GetDataDirectory(rootPath), "portable" + Paths.LockFileExtension);

        private static void CopyDirectory(string source, string target, bool overwriteLicense, params string[] skip)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                var targetFile = Path.Combine(target, Path.GetFileName(file));
                if (skip.Contains(file, StringComparer.OrdinalIgnoreCase)
                    || (!overwriteLicense && Path.GetFileName(file).StartsWith(Paths.LicenseFilename) && File.Exists(targetFile)))
                    continue;
                File.Copy(file, targetFile, true);
            }

            foreach (var directory in Directory.GetDirectories(source))
            {
                if (!skip.Contains(directory, StringComparer.OrdinalIgnoreCase))
                    CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)), overwriteLicense, skip);
            }
        }
    }
}
