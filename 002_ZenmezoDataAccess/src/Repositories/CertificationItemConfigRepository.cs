using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class CertificationItemConfigRepository : Repository<CertificationItemConfig>
    {
        public CertificationItemConfigRepository(UnitOfWork uow) : base(uow) { }

        public IEnumerable<CertificationItemConfig> GetByCourse(Course course)
        {
            // ToList runs the query at once and returns a materialised list.
            return GetTable().Where(x => x.CourseId == course.Id).ToList();
        }

        public void DeleteByCourse(Course course)
        {
            // One DELETE statement on the server; the rows are not loaded first.
            GetTable().Where(x => x.CourseId == course.Id).Delete();
        }
    }
}
