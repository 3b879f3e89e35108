/*
 * Two repositories read schedule data through the unit of work's shared connection. One returns
 * every time slot sorted by hour. The other starts from all schedule items, adds one filter for
 * each argument that is not null, and copies the matching rows into a list.
 */
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Extensions;
using Zenmezo.DataAccess.Repositories;
using System.Collections.Generic;
using System.Linq;
using System;
using LinqToDB;
using log4net;

namespace Zenmezo.DataAccess.Repositories;

public class WeekSchedulerTimeRepository(UnitOfWork uow)
    : Repository<ScheduleTimeItem>(uow)
{
    public IEnumerable<ScheduleTimeItem> LoadScheduleTimeItems()
    {
        var result = new List<ScheduleTimeItem>();

        // The sort happens in the query before ToList, so the returned list keeps ascending Hour
        // order.
        result.AddRange(Uow.Connection.GetTable<ScheduleTimeItem>()
            .OrderBy(x => x.Hour)
            .ToList());

        return result;
    }
}

public class WeekSchedulerRepository(UnitOfWork uow)
    : Repository<ScheduleItem>(uow)
{
    public IEnumerable<ScheduleItem> LoadScheduleItems(Guid? courseId, Guid? subjectId, DateTime? fromDate, DateTime? toDate)
    {
        var result = new List<ScheduleItem>();
        // If every argument is null, no filter is added and all rows are returned.
        var query = Uow.Connection.GetTable<ScheduleItem>()
            .Select(x => x);

        if (courseId != null)
            query = query.Where(x => x.CourseId == courseId);

        if (subjectId != null)
            query = query.Where(x => x.SubjectId == subjectId);

        if (fromDate != null)
            query = query.Where(x => x.Day >= fromDate);

        // toDate passes through EndOfDay before the comparison, while fromDate is compared
        // unchanged.
        if (toDate != null)
            query = query.Where(x => x.Day <= ((DateTime)toDate).EndOfDay());

        result.AddRange(query.ToList());

        return result;
    }
}
