/*
 * Rebuilds the ScheduleTimeItem rows in one transaction: drops three views and GridSizeConfig,
 * empties the table, inserts 45-minute slots keyed by every thirteenth guid of
 * Guids.WeekSchedulerHourGuids, and on failure rolls back and rethrows wrapped with Version.
 */
namespace Zenmezo.DataAccess.Migrations
{
    using Components;
    using System;

    [Migration(20201021121300)]
    public class NewScheduleTimeItem : Migration
    {
        public override void Migrate()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                try
                {
                    unitOfWork.Database.Connection.BeginTransaction();
                    unitOfWork.Database.Connection.ExecSqlString(this, $"DROP VIEW IF EXISTS v_CommentToDate;");
                    unitOfWork.Database.Connection.ExecSqlString(this, $"DROP VIEW IF EXISTS v_ScheduleOverview;");
                    unitOfWork.Database.Connection.ExecSqlString(this, $"DROP VIEW IF EXISTS v_Duty;");
                    // The dependent views are dropped first, then the old grid table is dropped and
                    // the schedule times are emptied and refilled.
                    unitOfWork.Database.Connection.ExecSqlString(this, $"DELETE FROM ScheduleTimeItem;");
                    unitOfWork.Database.Connection.ExecSqlString(this, $"DROP TABLE IF EXISTS GridSizeConfig;");
                    // Slot length in minutes; each slot starts where the previous one ended, plus
                    // any gap added below.
                    var timeStep = 45;
                    DateTime startingPoint;
                    // A fixed date 150 days after DateTime.MinValue keeps consecutive slots apart
                    // only by time of day; the first slot starts at 07:55.
                    var startMinutes = DateTime.MinValue;
                    startMinutes = startMinutes.AddDays(150);
                    startMinutes = startMinutes.Date;
                    startingPoint = startMinutes.Add(new TimeSpan(7, 55, 0));
                    var time = startingPoint;
                    // row runs 2, 15, 28, 41… within the array length, so hourIndex, used for the
                    // guid and the Hour column, is 1, 14, 27, 40…
                    for (int row = 2; row <= Guids.WeekSchedulerHourGuids.Length; row += 13)
                    {
                        var hourIndex = row - 1;
                        time = time.AddMinutes(timeStep);
                        string createStatment = $@"INSERT INTO ScheduleTimeItem (Id, Hour, StartTime, EndTime) VALUES ('{Guids.WeekSchedulerHourGuids[hourIndex].DataProviderId()}', {hourIndex}, '{startingPoint.DataProviderTime()}', '{time.DataProviderTime()}');";
                        unitOfWork.Database.Connection.ExecSqlString(this, createStatment);
                        // Trace: row 2 writes 07:55-08:40 then shifts to 08:45; row 15 writes
                        // 08:45-09:30; row 28 writes 09:30-10:15 and a 25-minute gap moves row 41
                        // to 10:40.
                        if (row == 2)
                        {
                            time = time.AddMinutes(5);
                        }
                        if (row == 28)
                        {
                            time = time.AddMinutes(25);
                        }
                        startingPoint = time;
                    }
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
