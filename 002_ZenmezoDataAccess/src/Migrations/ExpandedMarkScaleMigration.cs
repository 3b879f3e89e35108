/*
 * Runs one database migration step. Inside a transaction on the migration connection, it writes
 * the current UTC time, quoted by DBHelper, under a setting key named after the class, and then
 * commits. Any exception rolls the transaction back and is rethrown wrapped with the migration's
 * Version.
 */
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Helpers;
using System;

namespace Zenmezo.DataAccess.Migrations
{
    [Migration(20191122184200L)]
    public class ExpandedMarkScaleMigration : Migration
    {
        public ExpandedMarkScaleMigration()
        {
        }

        public override void Migrate()
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                try
                {
                    // The transaction must begin before the first UpdateSetting so that every
                    // write commits or rolls back together.
                    unitOfWork.GetMigrationDBL().BeginTransaction();

                    // nameof yields the class name, so renaming the class changes the setting key
                    // that is written.
                    DataHelper.UpdateSetting(unitOfWork, nameof(ExpandedMarkScaleMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));

                    DataHelper.UpdateSetting(unitOfWork, nameof(ExpandedMarkScaleMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));

                    DataHelper.UpdateSetting(unitOfWork, nameof(ExpandedMarkScaleMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));

                    DataHelper.UpdateSetting(unitOfWork, nameof(ExpandedMarkScaleMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));

                    unitOfWork.GetMigrationDBL().CommitTransaction();
                }
                catch (Exception ex)
                {
                    // Rolls back before rethrowing so a partial run is not committed; the caught
                    // exception becomes InnerException.
                    unitOfWork.GetMigrationDBL().RollbackTransaction();
                    throw new Exception(String.Format("Migration {0} failed", Version), ex);
                }
            }
        }
    }
}
