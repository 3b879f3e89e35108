/*
 * Reads and bulk-deletes AreaGroup rows through LINQ to DB, filtering either by one subject or by
 * every subject that belongs to a course.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LinqToDB;

using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class AreaGroupRepository : Repository<AreaGroup>
    {
        public AreaGroupRepository(UnitOfWork uow) : base(uow)
        {
        }

        public IEnumerable<AreaGroup> GetBy(Subject subject)
        {
            var query = GetTable().Select(x => x);
            // A null subject skips the filter, so every AreaGroup is returned.
            if (subject != null)
            {
                query = query.Where(x => x.SubjectId == subject.Id);
            }
            return query.ToList();
        }

        public void DeleteBy(Course course)
        {
            var subjectGuids = GetTable<Subject>().Where(x => x.CourseId == course.Id).Select(x => x.Id);
            // A null SubjectId is compared as Guid.Empty.
            GetTable()
                .Where(y => subjectGuids.Contains(y.SubjectId ?? Guid.Empty))
                .Delete();
        }
    }
}
