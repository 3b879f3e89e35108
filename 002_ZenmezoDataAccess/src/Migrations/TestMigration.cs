/*
 * Migration 2 runs a single SELECT over s_Course inside a transaction on its own UnitOfWork
 * connection and commits; the statement alters no rows, and any failure rolls back and rethrows
 * wrapped with the Version number.
 */
namespace Zenmezo.DataAccess.Migrations
{
    using Components;
    using System;

    [Migration(2)]
    public class TestMigration : Migration
    {
        public override void Migrate()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                try
                {
                    unitOfWork.Database.Connection.BeginTransaction();
                    unitOfWork.Database.Connection.ExecSqlString(this, $"SELECT * FROM s_Course;");
                    unitOfWork.Database.Connection.CommitTransaction();
                }
                catch (Exception ex)
                {
                    unitOfWork.Database.Connection.RollbackTransaction();
                    throw new Exception($"Fehler beim Wiederherstellen der Datenbank Version {Version})", ex);
                }
            }
        }
    }
}
