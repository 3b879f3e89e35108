/*
 * Runs database migrations in order. It finds every concrete Migration type in the executing
 * assembly and keeps only those newer than the version stored in a SchemaInfo table. It runs them
 * in ascending version order and writes each version back after its Migrate call returns. Perform
 * relies on the HasMigrations getter to read the stored version and rebuild the Migrations list
 * before it loops. Dispose does nothing.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Zenmezo.DataAccess.Components
{
    public class Migrator : IDisposable
    {
        private readonly static ILog _logger = LogManager.GetLogger(typeof(Migrator));

        #region Migrations

        private List<Migration> _migrations;
        public List<Migration> Migrations
        {
            get => _migrations;
            set => _migrations = value;
        }
        #endregion

        #region DatabaseType
        private readonly DatabaseType _dbType;
        #endregion

        #region InitialVersion

        private long _initialVersion = 0;
        public long InitialVersion
        {
            get => _initialVersion;
            set => _initialVersion = value;
        }
        #endregion

        #region HasMigrations
        /// <summary>
        /// Reading this property has side effects. Each read queries the database, overwrites
        /// InitialVersion, creates new migration instances and replaces Migrations, so any list
        /// assigned earlier is discarded.
        /// </summary>
        public bool HasMigrations
        {
            get
            {
                InitialVersion = databaseVersion();

                // Only types in the assembly containing this code are scanned.
                // Activator.CreateInstance needs each found type to have a public parameterless
                // constructor.
                var migrations = Assembly.GetExecutingAssembly()
                    .GetTypes()
                    .Where(type => typeof(Migration).IsAssignableFrom(type)
                           && !type.IsAbstract)
                    .ToList();

                Migrations = new List<Migration>();

                foreach (var migrationType in migrations)
                {
                    var migration = Activator.CreateInstance(migrationType) as Migration;

                    // If the stored version is 3 and migrations 2, 4 and 5 exist, 2 is skipped and
                    // 4 and 5 are kept.
                    if (migration.Version <= InitialVersion)
                    {
                        continue;
                    }

                    migration.DatabaseType = _dbType;

                    Migrations.Add(migration);
                }

                // OrderBy is stable, so migrations with equal versions keep the order GetTypes
                // returned them in.
                Migrations = Migrations.OrderBy(m => m.Version).ToList();

                return Migrations.Count > 0;
            }
        }
        #endregion

        public Migrator(DatabaseType dbType)
        {
            _dbType = dbType;
        }

        public static Migrator Create(DatabaseType dbType) => new Migrator(dbType);

        /// <summary>
        /// Identical to Perform, which does the work.
        /// </summary>
        public void Migrate(Action doSystemBackup = null) => Perform(doSystemBackup);

        /// <summary>
        /// Errors are logged and rethrown, so Perform stops when recording a version fails.
        /// </summary>
        private void increaseVersion(long versionNumber)
        {
            try
            {
                using (var uow = UnitOfWork.CreateTransient())
                {
                    // The one version row is inserted when SchemaInfo is still empty, updated after.
                    var count = uow.ExecuteSql<int>(_dbType, "SELECT COUNT(*) FROM SchemaInfo");
                    if (count <= 0)
                    {
                        uow.ExecuteSql(_dbType, $"INSERT INTO SchemaInfo (Version) VALUES ('{ versionNumber.ToString()}')");
                    }
                    else
                    {
                        uow.ExecuteSql(_dbType, $"UPDATE SchemaInfo SET Version={ versionNumber.ToString()}");
                    }
                }
            }
            catch (Exception ex)
            {
                // The file and line come from debug symbols. Without symbols the file name is null
                // and the line is 0.
                StackFrame sfr = new StackFrame(0, true);
                string logMsg = string.Format("File: {0} - Line: {1} - ex.Message: {2}", sfr.GetFileName(), sfr.GetFileLineNumber(), ex.Message);
                _logger.Error(logMsg, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks the SQLite schema for the SchemaInfo table. If the table is absent, it creates
        /// the table and reports version 0, so every migration with a version above 0 becomes
        /// pending.
        /// </summary>
        private long databaseVersion()
        {
            try
            {
                long version = 0;

                using (var uow = UnitOfWork.CreateTransient())
                {
                    var result = uow.ExecuteSql<string>(_dbType, "SELECT name FROM sqlite_schema WHERE type='table' AND name='SchemaInfo'");
                    if (result == null)
                    {
                        uow.ExecuteSql(_dbType, "CREATE TABLE SchemaInfo (Version INTEGER NOT NULL)");
                        return 0;
                    }

                    // Takes the largest value, although increaseVersion keeps a single row.
                    version = uow.ExecuteSql<long>(_dbType, "SELECT MAX(Version) FROM SchemaInfo");
                }
                return version;
            }
            catch (Exception ex)
            {
                StackFrame sfr = new StackFrame(0, true);
                string logMsg = string.Format("File: {0} - Line: {1} - ex.Message: {2}", sfr.GetFileName(), sfr.GetFileLineNumber(), ex.Message);
                _logger.Error(logMsg, ex);
                // Any failure while reading is logged and treated as version 0, which makes every
                // migration above 0 pending again.
                return 0;
            }
        }

        public void Perform(Action doSystemBackup = null)
        {
            if (!HasMigrations)
            {
                return;
            }

            // Backup the database
            if (doSystemBackup != null && File.Exists(Paths.DatabasePath))
            {
                doSystemBackup();
            }

            try
            {
                // The first migration that throws ends the loop. Later ones are skipped, the
                // stored version stays at the last one recorded, and the error goes on to the caller.
                foreach (var migration in Migrations)
                {
                    migration.Migrate();
                    increaseVersion(migration.Version);
                }

                _logger.Info($"Migration of database completed successfully.");
            }
            catch (Exception ex)
            {
                StackFrame sfr = new StackFrame(0, true);
                string logMsg = string.Format("File: {0} - Line: {1} - ex.Message: {2}", sfr.GetFileName(), sfr.GetFileLineNumber(), ex.Message);
                _logger.Error(logMsg, ex);
                throw;
            }
        }

        public void Dispose()
        {
        }
    }
}
