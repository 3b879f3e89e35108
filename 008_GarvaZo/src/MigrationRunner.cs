using NHibernate;
using GarvaZo.Db;
using GarvaZo.Internals;
using GarvaZo.Internals.Db;
using GarvaZo.Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GarvaZo
{

    /// <summary>
    /// Finds Migration subclasses in the given assembly, runs those newer than the stored version,
    /// and writes back the last one reached.
    /// </summary>
    public class MigrationRunner
    {

        private readonly ISessionFactory factory;
        private readonly Assembly assembly;
        private readonly VersionTable versionHandler;

        private readonly DbProvider provider;

        /// <summary>
        /// Null until Run assigns it; Run hands it on to the VersionTable too.
        /// </summary>
        private ILogger logger;
        public long InitialVersion { get; protected set; }
        public long FinalVersion { get; protected set; }

        public MigrationRunner(DbProvider dbProvider, ISessionFactory sessionFactory, Assembly migrationsAssembly, string versionTable, string versionColumn)
        {
            InitialVersion = -1;
            FinalVersion = -1;
            provider = dbProvider;
            factory = sessionFactory;
            assembly = migrationsAssembly;
            versionHandler = new VersionTable(sessionFactory, versionTable, versionColumn, logger);
        }

        /// <summary>
        /// detects if some migrations have been applied
        /// </summary>
        public bool HasMigrations
        {
            get
            {
                //mark that we checked the version
                InitialVersion = versionHandler.GetVersion();

                var migrationType = typeof(Migration);
                List<Type> t = (from type in assembly.GetTypes()
                                where migrationType.IsAssignableFrom(type) && !type.IsAbstract
                                select type).ToList();

                List<Migration> migrations = new List<Migration>();
                foreach (Type type in t)
                {
                    var migration = Activator.CreateInstance(type) as Migration;
                    migrations.Add(migration);
                }

                // True when at least one migration is newer than the stored version. Example:
                // stored 3, migrations 1..5 gives true.
                return migrations.Any(m => m.Version > InitialVersion);
            }
        }


        /// <summary>
        /// runs the migration
        /// </summary>
        /// <param name="migrationParams">the migration parameters; defaults are used when null</param>
        public void Run(MigrationParameters migrationParams)
        {
            if (migrationParams == null)
                migrationParams = new MigrationParameters();

            logger = migrationParams.Logger;
            versionHandler.Logger = logger;

            // Same side effect as HasMigrations: the version table may be created here.
            InitialVersion = versionHandler.GetVersion();

            var migrationType = typeof(Migration);
            List<Type> t = (from type in assembly.GetTypes()
                            where migrationType.IsAssignableFrom(type) && !type.IsAbstract
                            select type).ToList();

            List<Migration> migrations = new List<Migration>();
            foreach (Type type in t)
            {
                var migration = Activator.CreateInstance(type) as Migration;
                migrations.Add(migration);
            }
            //filters the migrations: up runs those newer than the stored version, down those already applied
            migrations = migrations.Where(m => migrationParams.Direction == MigrationDirection.Up ? m.Version > InitialVersion : m.Version <= InitialVersion).OrderBy(m => m.Version).ToList();

            if (migrationParams.Direction == MigrationDirection.Down)
            {
                // Down walks from highest to lowest version.
                migrations.Reverse(); // invert the list if we are going down
            }

            // One Queries instance is shared by every migration. Only its Session is swapped for
            // each step.
            Queries defaults = GetQueriesImplementation();
            defaults.Logger = migrationParams.Logger;

            if (logger != null)
                logger.Started(InitialVersion, migrationParams);

            // If nothing runs, the stored version is written back unchanged.
            FinalVersion = InitialVersion;
            bool versionWritten = false;
            try
            {
                foreach (var m in migrations)
                {
                   
                    //each migration has a transaction to it
                    using (var session = factory.OpenSession())
                    using (var transaction = session.BeginTransaction())
                    {
                        defaults.Session = session;

                        m.DB = defaults;
                        m.Session = session;
                        m.Factory = factory;
                        
                        if (migrationParams.Direction == MigrationDirection.Up)
                        {
                            m.Up();
                            if (logger != null)
                                logger.MigrateUp(m.Version, m.MigrationName);
                        }
                        else
                        {
                            m.Down();
                            if (logger != null)
                                logger.MigrateDown(m.Version, m.MigrationName);
                        }

                        transaction.Commit();

                        // Set after the commit, so a step that was not saved is not recorded. Going
                        // down, the version reached is the next lower migration's, or -1.
                        FinalVersion = migrationParams.Direction == MigrationDirection.Up ? m.Version
                            : migrations.Select(x => x.Version).Where(v => v < m.Version).DefaultIfEmpty(-1).Max();
                    }

                    // The target is checked only after a step runs. A target that matches no
                    // selected version never stops the loop.
                    if (migrationParams.TargetVersion != null && migrationParams.TargetVersion.Value == FinalVersion)
                        break;
                }
            }
            finally
            {
                // Runs on failure too, so the version of the last step reached is saved before the
                // exception propagates.
                versionWritten = versionHandler.SetVersion(FinalVersion);
                if (logger != null)
                    logger.Finished(FinalVersion);
            }
            // An unwritten version would make the next run apply the same migrations again.
            if (!versionWritten)
                throw new MigrationException("Version could not be written: " + FinalVersion);
        }

        /// <summary>
        /// returns the dbProvider implementation parameter
        /// </summary>
        /// <returns>the class used to generate sql expressions</returns>
        /// <exception cref="MigrationException">if the implementation is not found</exception>
        private Queries GetQueriesImplementation()
        {
            // An unknown enum value leaves s null and is reported below.
            Queries s = null;
            switch (provider)
            {
                case DbProvider.Oracle:
                    s = new OracleQueries();
                    break;
                case DbProvider.MsSql:
                    s = new MsSqlQueries();
                    break;
            }

            if (s == null)
                throw new MigrationException("No provider exists for: " + provider.ToString());
            // Guards that each implementation reports the same provider it was chosen for.
            if (s.Provider != provider)
                throw new MigrationException("Incorect provider implementation: " + s.GetType().FullName);
            if (s.Provider == DbProvider.NotSpecified)
                throw new MigrationException("Provider: " + s.GetType().FullName + " cannot be: " + provider.ToString());

            return s;
        }
    }
}
