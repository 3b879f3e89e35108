/*
 * Tests GarvaZo's migration runner against a throwaway SQLite file opened through NHibernate. The
 * three migrations below build versions 1 to 3, and every Runner call scans this assembly for them
 * and keeps the current version in SchemaVersion.Version. xUnit makes a new test-class instance
 * per test, so each test gets its own file, which Dispose deletes. The tests cover running up and
 * down to targets, resuming from the stored version, logging, refused providers and unversioned
 * migrations, and the MsSql queries' row counts, culture handling and failing version writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using GarvaZo;
using GarvaZo.Db;
using GarvaZo.Exceptions;
using GarvaZo.Logger;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using Xunit;

namespace Zenmezo.Tests
{
    // Migrations found by GarvaZo's runner in this assembly; SQLite stands in for SQL Server.
    [Migration(1)]
    public class CreatePupilTable : Migration
    {
        /// <summary>
        /// Version 1 creates Pupil with an integer primary key Id and a string Name.
        /// </summary>
        public override void Up() => DB.AddTable("Pupil", new Column("Id", DbColumnType.Int, -1, ColumnProperties.PrimaryKey, null), new Column("Name", DbColumnType.String));
        public override void Down() => DB.RemoveTable("Pupil");
    }

    [Migration(2)]
    public class InsertFirstPupil : Migration
    {
        /// <summary>
        /// The apostrophe in the name checks that Insert quotes string values correctly.
        /// </summary>
        public override void Up() => DB.Insert("Pupil", new[] { "Id", "Name" }, new object[] { 1, "O'Hara" });
        public override void Down() => DB.Delete("Pupil", "Id", 1);
    }

    [Migration(3)]
    public class CreateNoteTable : Migration
    {
        public override void Up() => DB.AddTable("Note", new Column("Id", DbColumnType.Int));
        public override void Down() => DB.RemoveTable("Note");
    }

    public class GarvaZoTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own database file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "garvazo-" + Guid.NewGuid() + ".db");
        private readonly ISessionFactory factory;

        public GarvaZoTests()
        {
            var cfg = new NHibernate.Cfg.Configuration();
            cfg.DataBaseIntegration(db =>
            {
                db.Dialect<SQLiteDialect>();
                db.Driver<SQLite20Driver>();
                // SQLite creates the file on the first connection if it does not exist.
                db.ConnectionString = "Data Source=" + file;
            });
            factory = cfg.BuildSessionFactory();
        }

        /// <summary>
        /// The session factory is disposed before the file is deleted.
        /// </summary>
        public void Dispose()
        {
            factory.Dispose();
            File.Delete(file);
        }

        /// <summary>
        /// MsSql is the default provider; the assembly parameter lets a test swap in other
        /// migrations.
        /// </summary>
        private MigrationRunner Runner(DbProvider provider = DbProvider.MsSql, Assembly assembly = null) =>
            new MigrationRunner(provider, factory, assembly ?? typeof(CreatePupilTable).Assembly, "SchemaVersion", "Version");

        private object Scalar(string sql)
        {
            // A new session per query; UniqueResult returns the single value of the one-row
            // result.
            using (var session = factory.OpenSession())
                return session.CreateSQLQuery(sql).UniqueResult();
        }

        /// <summary>
        /// Looks the table up in sqlite_master; the count is 1 only if the table exists.
        /// </summary>
        private bool TableExists(string table) => Convert.ToInt64(Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='" + table + "'")) == 1;

        [Fact]
        public void MigratesAnEmptyDatabaseUpAndRecordsTheVersion()
        {
            var runner = Runner();
            Assert.True(runner.HasMigrations);
            // -1 is the runner's version for a database with no migration applied yet.
            Assert.Equal(-1, runner.InitialVersion);

            runner.Run(null);

            Assert.Equal(3, runner.FinalVersion);
            Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT Version FROM SchemaVersion")));
            Assert.Equal("O'Hara", Scalar("SELECT Name FROM Pupil WHERE Id = 1"));
            Assert.True(TableExists("Note"));
            // A new runner on the migrated database finds nothing left to apply.
            Assert.False(Runner().HasMigrations);
        }

        [Fact]
        public void StopsAtTheTargetVersionAndResumesFromTheStoredOne()
        {
            // Applies only migration 1, so Pupil exists but Note does not.
            Runner().Run(new MigrationParameters { TargetVersion = 1 });
            Assert.True(TableExists("Pupil"));
            Assert.False(TableExists("Note"));

            var runner = Runner();
            runner.Run(null);
            // The second runner starts from the stored 1 and applies migrations 2 and 3.
            Assert.Equal(1, runner.InitialVersion);
            Assert.Equal(3, runner.FinalVersion);
            // One Pupil row: migration 2 ran exactly once across both runs.
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM Pupil")));
        }

        [Fact]
        public void MigratesDownToATargetAndAllTheWay()
        {
            Runner().Run(null);

            var runner = Runner();
            // Going down to 1 reverts 3 and then 2: Note is dropped and the inserted pupil
            // deleted.
            runner.Run(new MigrationParameters { Direction = MigrationDirection.Down, TargetVersion = 1 });
            Assert.Equal(1, runner.FinalVersion);
            Assert.False(TableExists("Note"));
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM Pupil")));

            // Down with no target reverts every migration, back to the empty version -1.
            Runner().Run(new MigrationParameters { Direction = MigrationDirection.Down });
            Assert.False(TableExists("Pupil"));
            Assert.Equal(-1L, Convert.ToInt64(Scalar("SELECT Version FROM SchemaVersion")));
        }

        [Fact]
        public void HandsTheLoggerToTheVersionTable()
        {
            var logger = new RecordingLogger();
            // Logger is given only through the parameters, so the runner must hand it on to the
            // version table code.
            Runner().Run(new MigrationParameters { Logger = logger });
            // The first read of the missing version table fails and is reported.
            Assert.Contains("Generic exception:", logger.Messages);
            // Finished receives the final version 3; the field starts at -2, so an unchanged value
            // means it was never called.
            Assert.Equal(3, logger.Finished);
        }

        [Fact]
        public void RefusesAProviderWithoutQueries()
        {
            // DbProvider.NotSpecified has no query implementation, so the run fails before any
            // migration.
            var ex = Assert.Throws<MigrationException>(() => Runner(DbProvider.NotSpecified).Run(null));
            Assert.Contains("No provider", ex.Message);
        }

        [Fact]
        public void RefusesAMigrationWithoutAttribute()
        {
            // A dynamic assembly holding a single Migration subclass without a Migration
            // attribute.
            var module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("NoAttribute"), AssemblyBuilderAccess.Run).DefineDynamicModule("m");
            var type = module.DefineType("UnversionedMigration", TypeAttributes.Public, typeof(Migration));
            // Up is emitted with a body that only returns.
            type.DefineMethod("Up", MethodAttributes.Public | MethodAttributes.Virtual, typeof(void), Type.EmptyTypes).GetILGenerator().Emit(OpCodes.Ret);
            type.CreateType();

            // The check happens while migrations are discovered, so reading HasMigrations already
            // throws.
            Assert.Throws<MissingAttributeException>(() => Runner(assembly: module.Assembly).HasMigrations);
        }

        private static Queries MsSql(ISession session)
        {
            // The MsSql query class is created through its non-public constructor.
            var db = (Queries)Activator.CreateInstance(typeof(Queries).Assembly.GetType("GarvaZo.Internals.Db.MsSqlQueries"), true);
            // Setting the non-public Session property lets the queries run on this test's session.
            typeof(Queries).GetProperty("Session", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(db, session);
            return db;
        }

        [Fact]
        public void InsertAndUpdateReturnTheChangedRowCount()
        {
            using (var session = factory.OpenSession())
            {
                var db = MsSql(session);
                db.AddTable("Mark", new Column("Id", DbColumnType.Int));
                Assert.Equal(1, db.Insert("Mark", new[] { "Id" }, new object[] { 1 }));
                Assert.Equal(1, db.Insert("Mark", new[] { "Id" }, new object[] { 2 }));
                // Update without a condition changes both rows, so it returns 2.
                Assert.Equal(2, db.Update("Mark", new[] { "Id" }, new object[] { 3 }));
            }
        }

        [Fact]
        public void InsertWritesDecimalsAndDatesAlikeInEveryCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // German culture writes 1.5 as "1,5", so the insert must not format values through the
            // current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var session = factory.OpenSession())
                {
                    var db = MsSql(session);
                    db.AddTable("Mark", new Column("Value", DbColumnType.Decimal), new Column("Date", DbColumnType.DateTime));
                    // The session closes before the culture is restored, so the insert runs fully
                    // under de-DE.
                    db.Insert("Mark", new[] { "Value", "Date" }, new object[] { 1.5m, new DateTime(2025, 3, 3, 8, 15, 0) });
                }
            }
            finally
            {
                // Restored in finally so a failing insert does not leave later tests in German
                // culture.
                CultureInfo.CurrentCulture = culture;
            }
            // SQLite keeps dates as text in the same form System.Data.SQLite writes them.
            Assert.Equal("real 1.5 2025-03-03 08:15:00", Scalar("SELECT typeof(Value) || ' ' || Value || ' ' || Date FROM Mark"));
        }

        private class RecordingLogger : ILogger
        {
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Starts at -2 so a test can tell whether Finished was ever called.
            /// </summary>
            public long Finished = -2;
            public void Started(long currentVersion, MigrationParameters migrationParams) { }
            public void MigrateUp(long version, string migrationName) { }
            public void MigrateDown(long version, string migrationName) { }
            public void ExecutingDbChanges(string sql) { }
            public void Exception(long version, string migrationName, Exception ex) { }
            public void Exception(string message, Exception ex) => Messages.Add(message);
            /// <summary>
            /// Implemented explicitly because the class already has a field named Finished; a
            /// method of the same name could not sit beside it.
            /// </summary>
            void ILogger.Finished(long finalVersion) => Finished = finalVersion;
            public void Log(string format, params object[] args) { }
        }

        [Fact]
        public void FailsWhenTheVersionCannotBeWritten()
        {
            // The migrations run, but the trigger refuses the write of the version.
            using (var session = factory.OpenSession())
            {
                // SchemaVersion is created up front at -1, so the runner finds it and updates it
                // instead of creating it.
                session.CreateSQLQuery("CREATE TABLE SchemaVersion (Version NUMERIC(20, 0))").ExecuteUpdate();
                session.CreateSQLQuery("INSERT INTO SchemaVersion (Version) VALUES (-1)").ExecuteUpdate();
                // The trigger aborts every update of SchemaVersion, so recording the new version
                // fails.
                session.CreateSQLQuery("CREATE TRIGGER NoVersionWrite BEFORE UPDATE ON SchemaVersion BEGIN SELECT RAISE(ABORT, 'read only'); END").ExecuteUpdate();
            }

            // The failed version write surfaces as a MigrationException.
            Assert.Throws<MigrationException>(() => Runner().Run(null));
            // The migrations' changes stay in place although the version was not recorded.
            Assert.True(TableExists("Note"));
        }
    }
}
