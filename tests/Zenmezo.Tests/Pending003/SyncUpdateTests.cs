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
using Zenmezo.Messages;
using Zenmezo.Theme.ProgressWindow;
using Zenmezo.Updater.Models;
using Zenmezo.Updater.Services;

namespace Zenmezo.Tests
{
    // ZenmezoService.RestoreBackup asks for the file through OpenFileDialog and confirms through
    // DXMessageBox (WPF), so the restore job is not tested here; DataJobsTests covers the backup copy.
    [Collection("Data")]
    public class SyncUpdateTests
    {
        const string Description =
            "<UpdateInfo><Description md5=\"{0}\" sizeInBytes=\"{1}\" version=\"{2}\" datetimeAsString=\"2024-05-01 10:00:00\">" +
            "<Url>{3}</Url></Description></UpdateInfo>";

        static readonly byte[] Package = Encoding.UTF8.GetBytes("installer bytes");

        static string Md5(byte[] data) => BitConverter.ToString(MD5.HashData(data)).Replace("-", "").ToLowerInvariant();

        /// <summary>
        /// Serves the update description at /info and the package at /ZenmezoSetup.exe on 127.0.0.1
        /// until disposed, and runs the program's update check against it.
        /// </summary>
        static UpdateInfo CheckForUpdates(string version, string md5, out string localFile)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var baseUrl = $"http://127.0.0.1:{port}/";
            var packageUrl = baseUrl + "ZenmezoSetup.exe";
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            var server = new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        var context = listener.GetContext();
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
            File.Delete(localFile);

            UpdateInfo announced = null;
            var recipient = new object();
            DevExpress.Mvvm.Messenger.Default.Register<NewVersionAvailableMessage>(recipient, m => announced = m.UpdateInfo);
            try
            {
                var manager = new UpdateManager(new UpdateFileHandler(), new UpdateFileParser()) { UpdateInfoUrl = baseUrl + "info" };
                System.Threading.Tasks.Task.Run(() => manager.CheckForUpdates()).Wait();
            }
            finally
            {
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

        [Fact]
        public void DownloadWithWrongChecksumIsRejected()
        {
            var info = CheckForUpdates("99.0.0.0", new string('0', 32), out var localFile);

            Assert.Null(info);
            Assert.False(File.Exists(localFile));
        }

        [Fact]
        public void SameVersionIsNoUpdate()
        {
            var current = typeof(UpdateManager).Assembly.GetName().Version.ToString();

            var info = CheckForUpdates(current, Md5(Package), out var localFile);

            Assert.Null(info);
            Assert.False(File.Exists(localFile));
        }

        [Fact]
        public void LegacyCoursesAndTheirPupilsAreImported()
        {
            DataAccessTests.NewDatabase();
            var legacy = Path.Combine(Path.GetTempPath(), "zenmezo-tests", Guid.NewGuid().ToString("N") + "legacy.sdf");
            var courseId = Guid.NewGuid();
            using (var connection = new SQLiteConnection("Data Source=" + legacy))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText =
                        "CREATE TABLE __MigrationHistory (MigrationId nvarchar, version decimal);" +
                        "INSERT INTO __MigrationHistory VALUES ('201407111324008_cleaner_translation_code_organization', 6030929);" +
                        "CREATE TABLE SQLServerSpecificRecoveryConfiguration (SQLServerSpecificRecoveryPassword nvarchar);" +
                        "INSERT INTO SQLServerSpecificRecoveryConfiguration VALUES ('secret');" +
                        "CREATE TABLE Courses (Id nvarchar, Name nvarchar, Description nvarchar, SchoolYear int);" +
                        "INSERT INTO Courses VALUES (@course, '7b', 'Class teacher', 2019);" +
                        "CREATE TABLE Pupils (FirstName nvarchar, LastName nvarchar, Course_Id nvarchar);" +
                        "INSERT INTO Pupils VALUES ('Anna', 'Berg', @course), ('Ben', 'Kahl', @course), ('Other', 'Course', @other);";
                    command.Parameters.AddWithValue("@course", courseId.ToString());
                    command.Parameters.AddWithValue("@other", Guid.NewGuid().ToString());
                    command.ExecuteNonQuery();
                }
            }

            SqlCeToSqliteConverter.BackupFilePath = legacy;
            var imported = SqlCeToSqliteConverter.CreateWithSelectedMonth(9).ConvertExportAsync(new Progress<ProgressMessage>()).Result;

            Assert.True(imported);
            using (var uow = new UnitOfWork())
            {
                var course = uow.CourseRepository.GetAll().Single(c => c.Name == "7b");
                Assert.Equal("Class teacher", course.Comment);
                Assert.Equal(new DateTime(2019, 9, 1), course.FirstDayOfSchoolYear);
                Assert.Equal(new DateTime(2020, 8, 31), course.LastDayOfSchoolYear);
                Assert.Equal(new[] { "Anna", "Ben" }, uow.PupilRepository.GetPupilsOfCourse(course.Id).Select(p => p.Name).OrderBy(n => n));
            }
        }

        [Fact]
        public void LegacyImportOfAFileWithoutTheOldTablesFails()
        {
            DataAccessTests.NewDatabase();
            var legacy = Path.Combine(Path.GetTempPath(), "zenmezo-tests", Guid.NewGuid().ToString("N") + "legacy.sdf");
            using (var connection = new SQLiteConnection("Data Source=" + legacy))
                connection.Open();

            SqlCeToSqliteConverter.BackupFilePath = legacy;
            var imported = SqlCeToSqliteConverter.CreateWithSelectedMonth(9).ConvertExportAsync(new Progress<ProgressMessage>()).Result;

            Assert.False(imported);
            using (var uow = new UnitOfWork())
                Assert.Empty(uow.CourseRepository.GetAll());
        }
    }
}
