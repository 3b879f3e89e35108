/*
 * Clears, reads and deletes SubjectArea rows directly in the database. Each method opens its own
 * data connection from the unit of work's factory and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using LinqToDB.Data;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class SubjectAreaRepository :
        Repository<SubjectArea>
    {
        public SubjectAreaRepository(UnitOfWork uow) : base(uow) { }

        // UPDATE SubjectArea SET AreaGroupId = null, Modified = ? WHERE AreaGroupId = ?
        public void ResetAreaGroup(AreaGroup areaGroup)
        {
            using (var db = _uow.DbConnectionFactory.CreateDataConnection())
            {
                // The whole change runs as one UPDATE over every row in the group, without loading
                // the rows first.
                db.GetTable<SubjectArea>()
                    .Where(x => x.AreaGroupId == areaGroup.Id)
                    .Set(x => x.AreaGroupId, default(Guid?))
                    .Set(x => x.Modified, DateTime.UtcNow)
                    .Update();
            }
        }

        /// <summary>
        /// A null argument skips its filter, so passing both as null returns every SubjectArea row.
        /// </summary>
        public IEnumerable<SubjectArea> GetBy(Subject subject, AreaGroup areaGroup)
        {
            using (var db = _uow.DbConnectionFactory.CreateDataConnection())
            {
                var res = db.GetTable<SubjectArea>().Select(x => x);

                if (subject != null)
                    res = res.Where(x => x.SubjectId == subject.Id);

                if (areaGroup != null)
                    res = res.Where(x => x.AreaGroupId == areaGroup.Id);

                // ToList runs the query before the connection is disposed; returning the lazy
                // query would run it later on a closed connection.
                return res.ToList();
            }
        }

        // DELETE FROM SubjectArea WHERE SubjectId IN (SELECT Id FROM Subject WHERE CourseId = ?)
        public void DeleteBy(Course course)
        {
            using (var db = _uow.DbConnectionFactory.CreateDataConnection())
            {
                // The query for subject ids is not run on its own; it is placed inside the DELETE
                // below as a subquery.
                var subjects = db.GetTable<Subject>().Where(x => x.CourseId == course.Id).Select(x => x.Id);

                db.GetTable<SubjectArea>().Where(x => subjects.Contains(x.SubjectId ?? Guid.Empty)).Delete();
            }
        }
    }
}
