/*
 * Receives events from a migration run: the start with the current version, each step up or down,
 * executed SQL, exceptions and the final version, plus formatted free-form messages.
 */
using System;

namespace GarvaZo.Logger
{
    public interface ILogger
    {
        void Started(long currentVersion, MigrationParameters migrationParams);
        void MigrateUp(long version, string migrationName);
        void MigrateDown(long version, string migrationName);
        void ExecutingDbChanges(string sql);
        void Exception(long version, string migrationName, Exception ex);
        void Exception(string message, Exception ex);
        void Finished(long finalVersion);

        void Log(string format, params object[] args);
    }
}
