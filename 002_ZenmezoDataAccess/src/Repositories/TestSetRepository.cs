using System;
using System.Collections.Generic;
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

        /// <summary>The course's test sets dated on or after startDate.</summary>
        public IEnumerable<TestSet> GetTestSets(Course course, DateTime startDate)
        {
            return GetTable().Where(x => x.CourseId == course.Id && x.Date >= startDate).ToList();
        }

        /// <summary>The pupil's test items in the course's test sets dated on or after startDate.</summary>
        public IEnumerable<TestItem> GetTestItems(Course course, Pupil pupil, DateTime startDate)
        {
            var testSetIds = GetTestSets(course, startDate).Select(x => (Guid?)x.Id).ToList();
            return UnitOfWork.GetDBContext().GetTable<TestItem>().Where(t => t.PupilId == pupil.Id && testSetIds.Contains(t.TestSetId)).ToList();
        }
    }
}
