using System.Linq;
using LinqToDB;
using Zenmezo.DataAccess.Entities;
using System.Collections.Generic;

namespace Zenmezo.DataAccess.Repositories
{
    public class SubjectRepository : Repository<Subject>
    {
        public SubjectRepository(UnitOfWork uow) : base(uow)
        {
        }

        public IEnumerable<Subject> GetBy(Course course)
        {
            // ToList runs the query immediately, so the caller gets a filled list rather than a
            // query that would only run later, when the Db of this unit of work may be gone.
            return uow.Db.GetTable<Subject>().Where(x => x.CourseId == course.Id).ToList();
        }

        /// <summary>
        /// Delete the subjects associated with course
        /// </summary>
        /// <param name="course">Course whose subjects are deleted</param>
        /// <remarks>No savechanges is called</remarks>
        public void DeleteBy(Course course)
        {
            // Delete runs one DELETE statement in the database right away, without loading any
            // rows. The remark about no savechanges means there is nothing left to commit
            // afterwards.
            var result = uow.Db.GetTable<Subject>().Where(x => x.CourseId == course.Id).Delete();
        }
    }
}
