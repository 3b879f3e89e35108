/*
 * Repository for absences that adds a bulk delete of one pupil's absences to the generic base.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories
{
    public class AbsenceRepository : Repository<Absence>
    {
        public AbsenceRepository(UnitOfWork uow) : base(uow) { }

        public void DeleteBy(Pupil pupil)
        {
            var linqToDbConnection = GetLinqToDbConnection();
            var absences = linqToDbConnection.GetTable<Absence>();
            // This runs as one server-side DELETE, and no rows are loaded.
            absences.Where(x => x.PupilId == pupil.Id).Delete();
        }

    }
}
