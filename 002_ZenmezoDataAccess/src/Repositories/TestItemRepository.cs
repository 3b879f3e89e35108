/*
 * Runs LINQ to DB statements on the unit of work's data context to rename, delete, list and count
 * test items, selected by pupil, by test set, or by the test sets of a course.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Entities;
using LinqToDB;

namespace Zenmezo.DataAccess.Repositories
{
    public class TestItemRepository : Repository<TestItem>
    {
        public TestItemRepository(UnitOfWork uow) : base(uow) { }

        /// <summary>
        /// 单独保存 PupilFullname
        /// </summary>
        public void SetFullName(Guid pupilId, string fullName)
        {
            // One UPDATE sets the name and a UTC Modified stamp on all of the pupil's items; the
            // affected-row count is ignored.
            DataContext.GetTable<TestItem>()
                .Where(t => t.PupilId == pupilId)
                .Set(t => t.PupilFullname, fullName)
                .Set(t => t.Modified, DateTime.UtcNow)
                .Update();
        }

        public void DeleteBy(Course course)
        {
            // This query is never run by itself, so Contains below becomes a subquery inside a
            // single DELETE.
            var testSetId = DataContext.GetTable<TestSet>()
                .Where(t => t.CourseId == course.Id)
                .Select(t => t.Id);
            DataContext.GetTable<TestItem>()
                .Where(t => testSetId.Contains(t.TestSetId == null ? Guid.Empty : (Guid)t.TestSetId))
                .Delete();
        }

        public void DeleteBy(TestSet testSet)
        {
            DataContext.GetTable<TestItem>()
                .Where(t => t.TestSetId == testSet.Id)
                .Delete();
        }

        public IEnumerable<TestItem> GetBy(TestSet testSet)
        {
            // ToList runs the query here, so callers enumerate an in-memory list.
            return DataContext.GetTable<TestItem>()
                .Where(t => t.TestSetId == testSet.Id)
                .ToList();
        }

        public int Count(TestSet testSet)
        {
            // Runs as a database COUNT, so no rows are loaded.
            return DataContext.GetTable<TestItem>()
                .Where(t => t.TestSetId == testSet.Id)
                .Count();
        }
    }
}
