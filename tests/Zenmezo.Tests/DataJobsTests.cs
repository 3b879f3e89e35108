/*
 * Tests the data layer's jobs beyond plain reads and writes: manual and automatic backups, the
 * system-time check against a time server, demo and mass test data, and synchronisation with a
 * remote database through a lock file. Each test first calls DataAccessTests.NewDatabase, which
 * sets the static connection the UnitOfWork instances here use, so the tests share the "Data"
 * collection. The time-server test runs a one-shot SNTP responder on a thread, and the sync tests
 * collect progress reports through Reports to check that the last report marks the job finished.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Services.TestData;
using Zenmezo.Theme.ProgressWindow;

namespace Zenmezo.Tests
{
    /// <summary>
    /// Shares the "Data" collection with DataAccessTests, since every test here reconfigures the
    /// static connection.
    /// </summary>
    [Collection("Data")]
    public class DataJobsTests
    {
        [Fact]
        public void BackupOpensWithTheSameRows()
        {
            var path = DataAccessTests.NewDatabase();
            // The backup is written next to the database file, in the test's own directory.
            var target = path + ".bak";
            using (var uow = new UnitOfWork())
            {
                uow.PupilRepository.Save(new Pupil { Name = "Anna" });
                // The backup runs in the same unit of work that saved Anna.
                uow.DoBackup(target);
            }

            // Pointing the connection at the backup with the same password shows the copy is
            // readable and keyed alike.
            UnitOfWork.ConfigureDatabaseConnection(target, "secret");
            using (var uow = new UnitOfWork())
                Assert.Equal("Anna", uow.PupilRepository.GetAll().Single().Name);
        }

        // The safety copy before a restore is named like this backup, by the second it is taken; DataAccessTests
        // checks it.
        [Fact]
        public void AutoBackupWritesIntoTheBackupDirectory()
        {
            DataAccessTests.NewDatabase();
            if (Directory.Exists(Paths.BackupDirectory))
                Directory.Delete(Paths.BackupDirectory, true);
            // The auto-backup settings are static and stay set for later tests in this process.
            UnitOfWork.IsAutoBackupEnabled = true;
            UnitOfWork.AutoBackupFilePath = string.Empty;
            // An old last-backup date; after the run it must read today, as the last assertion
            // checks.
            Zenmezo.DataAccess.Properties.Settings.Default.LastAutoBackup = new DateTime(2019, 4, 1);

            using (var uow = new UnitOfWork())
                uow.DoAutoBackup();

            // The directory was deleted above, so the auto backup created it and its one file.
            Assert.Single(Directory.GetFiles(Paths.BackupDirectory));
            Assert.Equal(DateTime.Today, Zenmezo.DataAccess.Properties.Settings.Default.LastAutoBackup);
        }

        /// <summary>
        /// Answers one SNTP request on 127.0.0.1:123 with this machine's time plus the skew.
        /// </summary>
        static Thread StartTimeServer(TimeSpan skew)
        {
            // Binding the socket here, before the thread starts, ensures the port is open before
            // the caller sends its request.
            var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123));
            // Receive waits at most 5000 ms for the request.
            server.Client.ReceiveTimeout = 5000;
            var thread = new Thread(() =>
            {
                using (server)
                {
                    var client = new IPEndPoint(IPAddress.Any, 0);
                    // Receive fills in the sender's endpoint, which the reply is sent back to.
                    server.Receive(ref client);
                    var reply = new byte[48];
                    reply[0] = 0x1C;
                    // Seconds between 1 January 1900 UTC and the skewed current time.
                    var seconds = (ulong)(DateTime.UtcNow + skew - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                    // The uint cast keeps the low 32 bits the reply field holds; reversing gives
                    // the field's big-endian order on a little-endian machine.
                    var bytes = BitConverter.GetBytes((uint)seconds);
                    Array.Reverse(bytes);
                    // Bytes 40 to 43 of the 48-byte reply carry the transmit time's whole seconds.
                    Array.Copy(bytes, 0, reply, 40, 4);
                    server.Send(reply, reply.Length, client);
                }
            });
            thread.Start();
            return thread;
        }

        [Fact]
        public void SystemTimeIsCheckedAgainstTheConfiguredTimeServer()
        {
            // The time server is read from settings, so the check goes to the local responder.
            Zenmezo.DataAccess.Properties.Settings.Default.TimeServerHost = "127.0.0.1";

            var server = StartTimeServer(TimeSpan.Zero);
            UnitOfWork.CheckSystemTime();
            // Join waits for the reply and for the socket to close, so the next server can bind
            // port 123 again.
            server.Join();
            Assert.True(UnitOfWork.CouldTimeBeChecked);
            Assert.True(UnitOfWork.IsSystemTimeCorrect);

            // An hour of skew must make the system time count as wrong while the check itself
            // still succeeds.
            server = StartTimeServer(TimeSpan.FromHours(1));
            UnitOfWork.CheckSystemTime();
            server.Join();
            Assert.True(UnitOfWork.CouldTimeBeChecked);
            Assert.False(UnitOfWork.IsSystemTimeCorrect);

            // No server is listening now, so the check cannot be made at all.
            UnitOfWork.CheckSystemTime();
            Assert.False(UnitOfWork.CouldTimeBeChecked);
        }

        [Fact]
        public void DemoDataFillsAFreshDatabase()
        {
            DataAccessTests.NewDatabase();
            // Generates one school year of demo data into the empty database.
            new TestDataGenerator(new AbsenceGenerator()).Generate(new DateTime(2024, 8, 1), new DateTime(2025, 7, 31));

            using (var uow = new UnitOfWork())
            {
                var course = uow.CourseRepository.GetAll().Single();
                // The generator makes one course with 12 pupils, 23 guardians, 10 notes and 16
                // tasks.
                Assert.Equal(12, uow.PupilRepository.GetPupilsOfCourse(course.Id).Count());
                Assert.Equal(23, uow.GuardianRepository.GetAll().Count());
                Assert.All(uow.NoteRepository.GetAll(), n => Assert.Equal(course.Id, n.CourseId));
                Assert.Equal(10, uow.NoteRepository.GetAll().Count());
                Assert.All(uow.TaskRepository.GetAll(), t => Assert.Equal(course.Id, t.CourseId));
                Assert.Equal(16, uow.TaskRepository.GetAll().Count());
                Assert.NotEmpty(uow.AbsenceRepository.GetAll());
                // Every generated absence must belong to a pupil, never to the empty GUID.
                Assert.DoesNotContain(uow.AbsenceRepository.GetAll(), a => a.PupilId == Guid.Empty);
            }
        }

        /// <summary>
        /// Collects every progress message, so a test can check the last one marks the job as
        /// finished.
        /// </summary>
        internal class Reports : IProgress<ProgressMessage>
        {
            public readonly List<ProgressMessage> Messages = new List<ProgressMessage>();

            public void Report(ProgressMessage value) => Messages.Add(value);
        }

        [Fact]
        public void SynchronisationRefusesAForeignLockAndKeepsIt()
        {
            // The first database serves as the remote one; its directory is the sync directory.
            var remote = DataAccessTests.NewDatabase();
            var syncDirectory = Path.GetDirectoryName(remote);
            // The second call leaves the local connection pointing at a new database in another
            // directory.
            DataAccessTests.NewDatabase();
            UnitOfWork.ConfigureRemoteDatabaseConnection(syncDirectory, remote, "secret");
            // The lock file's name is Paths.LockFileExtension itself, inside the sync directory.
            var lockPath = Path.Combine(syncDirectory, Paths.LockFileExtension);
            // A lock written by another program, which the sync must refuse and leave in place.
            File.WriteAllText(lockPath, "another program");

            var reports = new Reports();
            using (var uow = new UnitOfWork())
            {
                Assert.True(uow.HasRemoteDatabase());
                // Assert.Throws requires exactly System.Exception, carrying the resource message
                // shown next.
                var error = Assert.Throws<Exception>(() => uow.Synchronize(reports));
                Assert.Equal(Zenmezo.DataAccess.Properties.Resources.Error_Another_Sync_Running_Please_Wait, error.Message);
            }

            // The foreign lock's content is unchanged, so the failing sync did not take over or
            // delete it.
            Assert.Equal("another program", File.ReadAllText(lockPath));
            Assert.True(reports.Messages.Last().IsFinished);
        }

        [Fact]
        public void SynchronisationLocksChecksVersionsAndReportsTheTableError()
        {
            // Both databases are migrated, so the version check passes and the sync reaches the
            // table statements.
            var remote = DataAccessTests.NewDatabase();
            var syncDirectory = Path.GetDirectoryName(remote);
            DataAccessTests.NewDatabase();
            UnitOfWork.ConfigureRemoteDatabaseConnection(syncDirectory, remote, "secret");

            var reports = new Reports();
            using (var uow = new UnitOfWork())
            {
                // The per-table SQL is hidden, so the first table statement fails; that error is
                // the one reported, and the lock is released.
                Assert.Throws<SQLiteException>(() => uow.Synchronize(reports));
                // Local and remote report the same version, which is why the sync went past the
                // version check.
                Assert.Equal(uow.GetDatabaseVersion(), uow.GetRemoteDatabaseVersion());
            }

            // The lock file is gone after the failure, so a later sync is not blocked.
            Assert.False(File.Exists(Path.Combine(syncDirectory, Paths.LockFileExtension)));
            Assert.Contains(reports.Messages, m => m.Description != null);
            Assert.True(reports.Messages.Last().IsFinished);
        }

        [Fact]
        public void MassDataCreatesEveryClassWithEveryPupil()
        {
            DataAccessTests.NewDatabase();
            // Two classes with two pupils each, in a single school year.
            new TestDataGenerator(new AbsenceGenerator()).GenerateMassTestData(2, 2, new DateTime(2024, 8, 1), new DateTime(2025, 7, 31));

            using (var uow = new UnitOfWork())
            {
                var courses = uow.CourseRepository.GetAll().ToList();
                Assert.Equal(2, courses.Count);
                // Each course must hold every pupil generated for it.
                Assert.All(courses, c => Assert.Equal(2, uow.PupilRepository.GetPupilsOfCourse(c.Id).Count()));
            }
        }
    }
}
