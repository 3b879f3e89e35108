/*
 * Writes the current UTC time under a setting named after this class. It calls UpdateSetting
 * without beginning a transaction, and on failure it only wraps the exception with the migration's
 * Version and rethrows it.
 */
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Helpers;
using System;

namespace Zenmezo.DataAccess.Migrations
{
    [Migration(20191119183500L)]
    public class MarkScaleTemplateShowPercentageMigration : Migration
    {
        public MarkScaleTemplateShowPercentageMigration()
        {
        }

        public override void Migrate()
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                try
                {
                    DataHelper.UpdateSetting(unitOfWork, nameof(MarkScaleTemplateShowPercentageMigration), DBHelper.DateTimeUtc(DateTime.UtcNow));
                }
                catch (Exception ex)
                {
                    // The caught exception stays available as InnerException.
                    throw new Exception(String.Format("Migration {0} failed", Version), ex);
                }
            }
        }
    }
}
