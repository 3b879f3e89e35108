/*
 * Tests the update check, backup restore, sync settings and legacy import against a fresh database
 * and a local HTTP server. CheckForUpdates starts a listener on a free loopback port that answers
 * /info with the formatted update description and any other path with the package bytes. It clears
 * the download target, runs UpdateManager.CheckForUpdates on a worker task, and captures any
 * NewVersionAvailableMessage through the messenger. The update tests vary the announced version
 * and checksum, then inspect the returned info and the downloaded file. Tests in the "Data"
 * collection run one after another, so they don't touch the shared database paths at the same
 * time.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;
using Zenmezo.Configuration.Services;
using Zenmezo.Converters;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DbSyncManager;
using Zenmezo.Messages;
using Zenmezo.Theme.ProgressWindow;
using Zenmezo.Updater.Models;
using Zenmezo.Updater.Services;

namespace Zenmezo.Tests
{
    // ZenmezoService.RestoreBackup asks for the file through OpenFileDialog and confirms through
    // DXMessageBox (WPF); the restore test follows the steps after the dialogs.
    // A legacy import that takes courses over asks the mark-system registry, which loads every type of
    // the program (WPF views among them), so only the import's failing branch is tested here.
    [Collection("Data")]
    public class SyncUpdateTests
    {
        /// <summary>
        /// The placeholders are filled per request by the server loop: {0} checksum, {1} package
        /// size, {2} version, {3} package URL. The release time is fixed, and
        /// NewerVersionIsDownloadedCheckedAndAnnounced checks it as ReleaseDate.
        /// </summary>
        const string Description =
            "<UpdateInfo><Description md5=\"{0}\" sizeInBytes=\"{1}\" version=\"{2}\" datetimeAsString=\"2024-05-01 10:00:00\">" +
            "<Url>{3}</Url></Description></UpdateInfo>";

        static readonly byte[] Package = Encoding.UTF8.GetBytes("installer bytes");

        /// <summary>
        /// BitConverter gives upper-case pairs joined by dashes, for example bytes 0xAB, 0x01 give
        /// "AB-01". Removing the dashes and lowering the case turns that into "ab01".
        /// </summary>
        static string Md5(byte[] data) => BitConverter.ToString(MD5.HashData(data)).Replace("-", "").ToLowerInvariant();

        /// <summary>
        /// Serves the update description at /info and the package at /ZenmezoSetup.exe on 127.0.0.1
        /// until disposed, and runs the program's update check against it.
        /// </summary>
        static UpdateInfo CheckForUpdates(string version, string md5, out string localFile)
        {
            // Port 0 makes the system pick a free port. The probe is stopped again so that
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var baseUrl = $"http://127.0.0.1:{port}/";
            var packageUrl = baseUrl + "ZenmezoSetup.exe";
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // Answers requests one at a time until the listener stops. Once Stop or Close is
            // called, GetContext throws HttpListenerException or ObjectDisposedException, and
            // catching them lets the thread end quietly.
            var server = new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        var context = listener.GetContext();
                        // Only the path "/info" returns the description; the download of the
                        // package URL, or any other path, gets the package bytes.
                        var body = context.Request.Url.AbsolutePath == "/info"
                            ? Encoding.UTF8.GetBytes(string.Format(Description, md5, Package.Length, version, packageUrl))
                            : Package;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            });
            server.Start();

            SettingsService.WithDefaultUserDirectories(new[] { Paths.UpdatesTemporaryDirectory });
            localFile = Path.Combine(Paths.UpdatesTemporaryDirectory, "ZenmezoSetup.exe");
            // Removes a file left by an earlier run, so that File.Exists in the rejecting tests
            // only reflects this check.
            File.Delete(localFile);

            UpdateInfo announced = null;
            var recipient = new object();
            // If no message arrives, announced stays null, and the caller reads a null result as
            // "no update announced".
            DevExpress.Mvvm.Messenger.Default.Register<NewVersionAvailableMessage>(recipient, m => announced = m.UpdateInfo);
            try
            {
                var manager = new UpdateManager(new UpdateFileHandler(), new UpdateFileParser()) { UpdateInfoUrl = baseUrl + "info" };
                // Wait blocks until the check has finished, so the finally block unregisters and
                // stops the server only afterwards.
                System.Threading.Tasks.Task.Run(() => manager.CheckForUpdates()).Wait();
            }
            finally
            {
                // Unregistering keeps later checks from writing into this call's variable.
                // Stopping and closing the listener ends the server thread's loop.
                DevExpress.Mvvm.Messenger.Default.Unregister<NewVersionAvailableMessage>(recipient);
                listener.Stop();
                listener.Close();
            }

            return announced;
        }

        [Fact]
        public void NewerVersionIsDownloadedCheckedAndAnnounced()
        {
            var info = CheckForUpdates("99.0.0.0", Md5(Package), out var localFile);

            Assert.NotNull(info);
            Assert.Equal(new Version(99, 0, 0, 0), info.Version);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), info.ReleaseDate);
            Assert.Equal(localFile, info.LocalFilePath);
            Assert.Equal(Package, File.ReadAllBytes(localFile));
        }

        // A remote version of two components ("99.0") is newer and must be announced too.
        [Fact]
        public void NewerTwoPartVersionIsAnnounced()
        {
            var info = CheckForUpdates("99.0", Md5(Package), out _);

            Assert.NotNull(info);
            Assert.Equal(new Version(99, 0), info.Version);
        }

        [Fact]
        public void DownloadWithWrongChecksumIsRejected()
        {
            // The checksum has the right length but is not the package's, so the download must be
            // rejected and must not be left on disk.
            var info = CheckForUpdates("99.0.0.0", new string('0', 32), out var localFile);

            Assert.Null(info);
            Assert.False(File.Exists(localFile));
        }

        [Fact]
        public void SameVersionIsNoUpdate()
        {
            // The program's own assembly version, so the announced version equals the running one.
            var current = typeof(UpdateManager).Assembly.GetName().Version.ToString();

            var info = CheckForUpdates(current, Md5(Package), out var localFile);

            Assert.Null(info);
            Assert.False(File.Exists(localFile));
        }

        // As ValidateUserAndCopyFile after the dialogs: the current database is kept in the backup
        // directory, the backup is copied over the database file, and the restart opens that file.
        [Fact]
        public void RestoreBringsBackTheBackupsRows()
        {
            // The restore works on the program's real database path, so a fresh database is built
            // there rather than through NewDatabase.
            Directory.CreateDirectory(Paths.BackupDirectory);
            File.Delete(Paths.DatabasePath);
            UnitOfWork.ConfigureDatabaseConnection(Paths.DatabasePath, "secret");
            using (var migrator = new Migrator(DatabaseType.Local))
                migrator.Perform();
            var backup = Path.Combine(Paths.BackupDirectory, Guid.NewGuid().ToString("N") + Paths.BackupFileExtension);
            using (var uow = new UnitOfWork())
            {
                uow.PupilRepository.Save(new Pupil { Name = "Anna" });
                // The backup holds only Anna. Bob is saved afterwards, so a successful restore
                // shows Anna alone.
                uow.DoBackup(backup);
                uow.PupilRepository.Save(new Pupil { Name = "Bob" });
                Assert.True(uow.BackupBeforeRestore());
            }

            // Pooled SQLite connections can keep the database file open; clearing the pools lets
            // File.Copy overwrite it.
            SQLiteConnection.ClearAllPools();
            File.Copy(backup, Paths.DatabasePath, true);
            // Configures the connection again, as the restarted program would, so the next
            // UnitOfWork opens the copied file.
            UnitOfWork.ConfigureDatabaseConnection(Paths.DatabasePath, "secret");

            using (var uow = new UnitOfWork())
                Assert.Equal(new[] { "Anna" }, uow.PupilRepository.GetAll().Select(p => p.Name));
        }

        // The sync options page saves what it shows; read back, the settings are not marked changed.
        [Fact]
        public void SavedSyncSettingsReadBackUnchanged()
        {
            DataAccessTests.NewDatabase();
            var settings = SyncSettings.Default;
            settings.DirectoryPath = Path.GetTempPath();
            ZenmezoService.Instance.SaveSyncSettings(SyncSettings.Serialize(settings));

            var read = ZenmezoService.Instance.GetSyncSettings();

            Assert.Equal(settings.DirectoryPath, read.DirectoryPath);
            Assert.True(read.SyncOnStart && read.IsSyncEnabled);
            Assert.False(read.HasChanged);
        }

        [Fact]
        public void LegacyImportOfAFileWithoutTheOldTablesFails()
        {
            DataAccessTests.NewDatabase();
            // Opening a connection creates an empty SQLite file with none of the old tables, which
            // drives the import into its failing branch.
            var legacy = Path.Combine(Path.GetTempPath(), "zenmezo-tests", Guid.NewGuid().ToString("N") + "legacy.sdf");
            using (var connection = new SQLiteConnection("Data Source=" + legacy))
                connection.Open();

            SqlCeToSqliteConverter.BackupFilePath = legacy;
            var reports = new DataJobsTests.Reports();
            // Result blocks until the asynchronous import has finished, with 9 as the selected
            // month.
            var imported = SqlCeToSqliteConverter.CreateWithSelectedMonth(9).ConvertExportAsync(reports).Result;

            Assert.False(imported);
            // The progress window shows only the texts of messages before the finished one.
            Assert.Contains("Courses", reports.Messages.Last(m => m.IsFinished != true).Description);
            // The finished message comes last, after the message that names the step that failed.
            Assert.True(reports.Messages.Last().IsFinished);
            using (var uow = new UnitOfWork())
                Assert.Empty(uow.CourseRepository.GetAll());
        }
    }
}
