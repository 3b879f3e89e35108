using System.Linq;
using LinqToDB;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class CertificationItemRepository : Repository<CertificationItem>
    {
        public CertificationItemRepository(UnitOfWork uow) : base(uow) { }

        public void DeleteByCourse(Course course)
        {
            // Removes all of the course's rows in one server-side DELETE; nothing is loaded.
            GetTable().Where(x => x.CourseId == course.Id).Delete();
        }
    }
}
