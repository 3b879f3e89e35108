using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories
{
    public class TeacherRepository : Repository<Teacher>
    {
        public TeacherRepository(UnitOfWork uow) : base(uow)
        {
        }

        public IEnumerable<Teacher> GetTeachersWithUpcomingBirthday(int previousDays = 0, int nextDays = 7)
        {
            //Note: The comparison range may wrap past the end of a calendar year
            var list = new List<Teacher>();

            // Window bounds are day-of-year numbers from UTC today; e.g. day 100 with previousDays
            // 3, nextDays 7 gives 97..107 inclusive.
            int day = DateTime.UtcNow.AddDays(-previousDays).DayOfYear;
            // If the window crosses a year boundary, this end wraps below the start and the
            // range is matched as the days from the start to year end plus those up to this end;
            // 0, stored for a teacher without a birth date, is left out.
            int dayOfYear = DateTime.UtcNow.AddDays(nextDays).DayOfYear;
            var teachers = uow.Connection.GetTable<Teacher>();
            var query = day <= dayOfYear
                ? teachers.Where(x => x.DayOfYearOfBirthDate >= day && x.DayOfYearOfBirthDate <= dayOfYear)
                : teachers.Where(x => x.DayOfYearOfBirthDate >= day || (x.DayOfYearOfBirthDate > 0 && x.DayOfYearOfBirthDate <= dayOfYear));
            list.AddRange(query.ToList());
            return list;
        }

        public void DeleteBy(Guid courseId)
        {
            var query = uow.Connection
                .GetTable<Teacher>()
                .Where(x => x.CourseId == courseId);

            // Deletes in the database; returns count of removed rows.
            int deleted = query.Delete();
        }
    }
}
