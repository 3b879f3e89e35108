using System.Linq;
using LinqToDB;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class TestSetRepository : Repository<TestSet>
    {
        public TestSetRepository(UnitOfWork uow) : base(uow) { }

        public void DeleteByCourse(Course course)
        {
            GetTable().Where(x => x.CourseId == course.Id).Delete();
        }
    }
}
