/*
 * Tests the data layer end to end against real encrypted SQLite files: each test gets a fresh
 * database from NewDatabase, then opens short-lived UnitOfWork instances and checks what a later
 * unit of work reads back. NewDatabase sets the static connection that every following UnitOfWork,
 * Migrator and data service in the test uses, so it must run before any of them. The tests cover
 * migration to the latest version, failing migrations, backups before a restore, repository CRUD
 * with cascading deletes, birthday windows across New Year, and the absence services.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Services.Absences;
using Task = Zenmezo.DataAccess.Entities.Task;

namespace Zenmezo.Tests
{
    /// <summary>
    /// Every connection string of the program carries a password. System.Data.SQLite binds to a
    /// native library named e_sqlite3; the encryption-capable sqlite3mc is loaded under that name,
    /// as the program ships it.
    /// </summary>
    internal static class SqliteNative
    {
        /// <summary>
        /// The module initializer runs before any other code of the test assembly, so the resolver
        /// is registered before System.Data.SQLite first loads its native library.
        /// </summary>
        [ModuleInitializer]
        internal static void UseSqlite3Mc()
        {
            // Returning IntPtr.Zero for every other library name leaves those to the runtime's
            // default probing; only e_sqlite3 is redirected.
            NativeLibrary.SetDllImportResolver(typeof(SQLiteConnection).Assembly,
                (name, assembly, path) => name == "e_sqlite3" ? NativeLibrary.Load("sqlite3mc", assembly, path) : IntPtr.Zero);
        }
    }

    /// <summary>
    /// The unit of work's connection is static, so the data tests run one at a time.
    /// </summary>
    [CollectionDefinition("Data")]
    public class DataCollection
    {
    }

    /// <summary>
    /// DataJobsTests and MainWindowTests share this collection too, so no two tests that
    /// reconfigure the static connection run at once.
    /// </summary>
    [Collection("Data")]
    public class DataAccessTests
    {
        /// <summary>
        /// The schema version a fully migrated database must report; it changes whenever a new
        /// migration is added to the program.
        /// </summary>
        internal const long LatestVersion = 20201021121300;

        /// <summary>
        /// Configures a new database file in a new directory and migrates it, as the program's start does.
        /// </summary>
        internal static string NewDatabase(bool migrate = true)
        {
            // A new GUID directory per call keeps every test's database file, and anything written
            // beside it, apart from earlier runs and other tests.
            var directory = Path.Combine(Path.GetTempPath(), "zenmezo-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, "database");
            // Every UnitOfWork opened after this call uses this file and password until the next
            // configure call.
            UnitOfWork.ConfigureDatabaseConnection(path, "secret");
            if (migrate)
            {
                using (var migrator = new Migrator(DatabaseType.JetOleDb))
                    migrator.Migrate(null);
            }
            // Callers use the path to inspect the file, to derive a sync directory or to name a
            // backup next to it.
            return path;
        }

        [Fact]
        public void FreshDatabaseMigratesToLatestVersionOnceAndIsKeyed()
        {
            // Checks the first migration, a second run that must change nothing, and that the file
            // on disk is encrypted.
            var path = NewDatabase();
            using (var uow = new UnitOfWork())
            {
                Assert.Equal(LatestVersion, uow.GetDatabaseVersion());
                // Exactly one SchemaInfo row: the version is kept in a single row rather than one
                // row per migration.
                Assert.Equal(1, uow.ExecuteSql<int>(DatabaseType.Local, "SELECT COUNT(*) FROM SchemaInfo"));
                // The migrations seed two schedule items and three config items; the second count
                // after re-running shows the seed was not added twice.
                Assert.Equal(2, uow.WeekSchedulerTimeRepository.LoadScheduleTimeItems().Count());
                Assert.Equal(3, uow.ConfigItemRepository.GetAll().Count());
            }

            using (var migrator = new Migrator(DatabaseType.Local))
            {
                // With the database already at the latest version no migration is pending, so this
                // Migrate must be a no-op.
                Assert.False(migrator.HasMigrations);
                migrator.Migrate();
            }

            using (var uow = new UnitOfWork())
            {
                Assert.Equal(LatestVersion, uow.GetDatabaseVersion());
                Assert.Equal(2, uow.WeekSchedulerTimeRepository.LoadScheduleTimeItems().Count());
                Assert.True(uow.TestLocalConnection());
            }

            // The file is encrypted: it is not a plain SQLite file.
            var header = File.ReadAllBytes(path).Take(15).ToArray();
            // A plain SQLite file starts with these 15 ASCII bytes; an encrypted one shows
            // different bytes here.
            Assert.NotEqual("SQLite format 3", System.Text.Encoding.ASCII.GetString(header));
        }

        // Restore's file dialog offers *.bak files: the safety copy taken before a restore is one of them.
        [Fact]
        public void SafetyCopyBeforeRestore_CarriesTheBackupExtension()
        {
            NewDatabase();
            // The backup directory is emptied first, so the single-file assertion counts only the
            // copy made by this test.
            if (Directory.Exists(Paths.BackupDirectory))
                Directory.Delete(Paths.BackupDirectory, true);
            Directory.CreateDirectory(Paths.BackupDirectory);

            using (var uow = new UnitOfWork())
                Assert.True(uow.BackupBeforeRestore());

            // The search pattern uses Paths.BackupFileExtension, so the copy is found only if it
            // carries that extension.
            Assert.Single(Directory.GetFiles(Paths.BackupDirectory, "*" + Paths.BackupFileExtension));
        }

        [Fact]
        public void FailingMigrationLeavesRecordedVersion()
        {
            // Left unmigrated so the test can lay down a hand-made, partly migrated schema.
            NewDatabase(migrate: false);
            using (var uow = new UnitOfWork())
            {
                // Recorded at version 2, without the ConfigItem table the next migration writes to.
                uow.ExecuteSql(DatabaseType.Local, "CREATE TABLE SchemaInfo (Version INTEGER NOT NULL)");
                // With version 2 recorded, the migrator resumes with the following migrations,
                // which fail because the ConfigItem table is absent.
                uow.ExecuteSql(DatabaseType.Local, "INSERT INTO SchemaInfo (Version) VALUES (2)");
            }

            // The failure reaches the caller, which must not go on with the half-migrated schema.
            using (var migrator = new Migrator(DatabaseType.Local))
                Assert.ThrowsAny<Exception>(() => migrator.Migrate());

            // After the failure the recorded version must still read 2, not the version of a
            // migration that did not finish.
            using (var uow = new UnitOfWork())
                Assert.Equal(2, uow.GetDatabaseVersion());
        }

        [Fact]
        public void RepositoriesSaveLoadUpdateAndDeletePupilsCoursesNotesAndTasks()
        {
            NewDatabase();
            Course course;
            Pupil anna, ben;
            using (var uow = new UnitOfWork())
            {
                // Saving assigns the Id that the notes, tasks and course links below refer to.
                course = new Course { Name = "5a", FirstDayOfSchoolYear = new DateTime(2024, 8, 1), LastDayOfSchoolYear = new DateTime(2025, 7, 31) };
                uow.CourseRepository.Save(course);
                anna = new Pupil { Name = "Anna", LastName = "Berg", City = "Aurich" };
                ben = new Pupil { Name = "Ben", LastName = "Cole" };
                uow.PupilRepository.Save(anna);
                uow.PupilRepository.Save(ben);
                Assert.NotNull(uow.PupilRepository.AddPupilToCourse(anna, course));
                Assert.NotNull(uow.PupilRepository.AddPupilToCourse(ben, course));
                // Adding Ben to the same course a second time returns null instead of a second
                // link.
                Assert.Null(uow.PupilRepository.AddPupilToCourse(ben, course));

                // A note and a task for Anna in this course; they are expected to vanish when Anna
                // is deleted.
                uow.NoteRepository.Save(new Note { PupilId = anna.Id, CourseId = course.Id, Comment = "Good work", Date = DateTime.UtcNow });
                uow.TaskRepository.Save(new Task { PupilId = anna.Id, CourseId = course.Id, Description = "Homework", Status = TaskStatus.Open });
            }

            using (var uow = new UnitOfWork())
            {
                Assert.Equal("5a", uow.CourseRepository.GetBy(course.Id).Name);
                // Sorted before comparing, so the order the repository returns the pupils in does
                // not matter.
                Assert.Equal(new[] { "Anna", "Ben" }, uow.PupilRepository.GetPupilsOfCourse(course.Id).Select(p => p.Name).OrderBy(n => n));
                Assert.Equal("Aurich", uow.PupilRepository.Get(anna.Id).City);
                Assert.Equal("Good work", uow.NoteRepository.LoadNotes(anna.Id, course.Id, false, null, null, new List<Evaluation>(), new List<string>(), false).Single().Comment);
                Assert.Equal("Homework", uow.TaskRepository.LoadTasks(anna.Id, course.Id, false, null, null, null, false).Single().Description);

                anna.LastName = "Brandt";
                uow.PupilRepository.Update(anna);
                Assert.Equal("Brandt", uow.PupilRepository.Get(anna.Id).LastName);

                // Deleting Anna from the course must also remove her notes and tasks, as the next
                // block checks.
                uow.PupilRepository.DeletePupil(anna, course);
            }

            using (var uow = new UnitOfWork())
            {
                Assert.Null(uow.PupilRepository.Get(anna.Id));
                Assert.Equal("Ben", uow.PupilRepository.GetPupilsOfCourse(course.Id).Single().Name);
                // Both lists are empty because the only note and task belonged to Anna.
                Assert.Empty(uow.NoteRepository.GetAll());
                Assert.Empty(uow.TaskRepository.GetAll());

                // DeleteCourse removes the course and also Ben's remaining course link, so
                // CourseToPupil ends up empty.
                uow.CourseRepository.DeleteCourse(course);
                Assert.Null(uow.CourseRepository.GetBy(course.Id));
                Assert.Empty(uow.CourseToPupilRepository.GetAll());
            }
        }

        [Fact]
        public void UpcomingTeacherBirthdaysWrapPastNewYear()
        {
            NewDatabase();
            // A window from today to 2 January next year: its end day wraps below its start day.
            int nextDays = (new DateTime(DateTime.UtcNow.Year + 1, 1, 2) - DateTime.UtcNow.Date).Days;
            using (var uow = new UnitOfWork())
            {
                // Each teacher gets its own random CourseId; the second has no DateOfBirth and
                // must never match.
                uow.TeacherRepository.Save(new Teacher { Name = "Jan", CourseId = Guid.NewGuid(), DateOfBirth = new DateTime(1980, 1, 1) });
                uow.TeacherRepository.Save(new Teacher { Name = "NoDate", CourseId = Guid.NewGuid() });
                // Example: on 30 December, nextDays is 3, so the window runs from day 0 to day 3
                // and takes in Jan's birthday on 1 January of next year.
                Assert.Equal(new[] { "Jan" }, uow.TeacherRepository.GetTeachersWithUpcomingBirthday(0, nextDays).Select(t => t.Name));
            }
        }

        [Fact]
        public void AbsenceServiceAddsUpdatesAndRemovesAbsencesAndReasons()
        {
            NewDatabase();
            var pupilId = Guid.NewGuid();
            var service = new AbsenceDataService();
            // One absence added through Insert and one through AddAbsences, both for the same
            // pupil.
            var absence = new Absence { PupilId = pupilId, Date = new DateTime(2025, 3, 3), Unit = AbsenceUnit.Day, Duration = 1 };
            service.Insert(absence);
            service.AddAbsences(new List<Absence> { new Absence { PupilId = pupilId, Date = new DateTime(2025, 3, 4), Unit = AbsenceUnit.Time, Duration = 2 } });

            absence.IsExcused = true;
            // Update must write IsExcused back, as the AbsenceRepository read below checks.
            service.Update(absence);
            using (var uow = new UnitOfWork())
            {
                // Both absences fall after 1 August 2024, so loading from that date finds both.
                Assert.Equal(2, uow.PupilRepository.LoadPupilAbsences(pupilId, new DateTime(2024, 8, 1)).Count());
                Assert.True(uow.AbsenceRepository.Get(absence.Id).IsExcused);
            }

            // Only the first absence is deleted, leaving the one added through AddAbsences.
            service.DeleteAbsence(absence);
            using (var uow = new UnitOfWork())
                Assert.Single(uow.AbsenceRepository.GetAll());

            var reasons = new AbsenceReasonDataService();
            reasons.Save("Illness");
            // InsertOrIgnore with a name already saved adds nothing, so the list holds "Illness"
            // once.
            reasons.InsertOrIgnore("Illness");
            Assert.Equal(new[] { "Illness" }, reasons.GetAbsenceReasons());
        }

        [Fact]
        public void FailingVersionWriteReachesTheCaller()
        {
            // Unmigrated, so the SchemaInfo table and the trigger below are the only schema.
            NewDatabase(migrate: false);
            using (var uow = new UnitOfWork())
            {
                uow.ExecuteSql(DatabaseType.Local, "CREATE TABLE SchemaInfo (Version INTEGER NOT NULL)");
                // The trigger aborts every insert into SchemaInfo, so recording any version fails.
                uow.ExecuteSql(DatabaseType.Local, "CREATE TRIGGER NoVersionWrite BEFORE INSERT ON SchemaInfo BEGIN SELECT RAISE(ABORT, 'read only'); END");
            }

            using (var migrator = new Migrator(DatabaseType.Local))
                Assert.ThrowsAny<Exception>(() => migrator.Migrate());
        }
    }
}
