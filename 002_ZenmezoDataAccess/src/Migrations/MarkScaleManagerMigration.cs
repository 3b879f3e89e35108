/*
 * Runs a migration step that writes the current UTC time under a setting named after this class.
 * The writes share one transaction on the migration connection, opened through UnitOfWork and
 * disposed when the using block ends. On failure it rolls back and throws a new exception that
 * names the Version.
 */
using System;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Helpers;

namespace Zenmezo.DataAccess.Migrations
{
    // NOTE: For each change to the database schema a migration has to be added!
    [Migration(20190827120900L)]
    public class MarkScaleManagerMigration : Migration
    {
        public MarkScaleManagerMigration()
        {
        }

        public override void Migrate()
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                try
                {
                    // Opened first so both UpdateSetting writes commit together or not at all.
                    unitOfWork.GetMigrationDBL().BeginTransaction();

                    DataHelper.UpdateSetting(unitOfWork, nameof(MarkScaleManagerMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));

                    DataHelper.UpdateSetting(unitOfWork, nameof(MarkScaleManagerMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));

                    unitOfWork.GetMigrationDBL().CommitTransaction();
                }
                catch (Exception ex)
                {
                    // Undoes any writes made so far; the original exception is kept as
                    // InnerException.
                    unitOfWork.GetMigrationDBL().RollbackTransaction();
                    throw new Exception(String.Format("Migration {0} failed", Version), ex);
                }
            }
        }
    }
}
