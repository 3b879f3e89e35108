/*
 * Writes absences to the store, and each public call opens and disposes its own unit of work. The
 * short names at the top forward to the longer-named methods, so both sets behave the same. Only
 * the list insert through AddJumpAbsences wraps its inserts in a transaction.
 */
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;
using LinqToDB;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.DataAccess.Services.Absences
{
    public class AbsenceDataService
    {
        // The names the absence view models call.
        public void Insert(Absence absence) => AddAbsences(absence);

        public void AddAbsences(List<Absence> absences) => AddJumpAbsences(absences);

        public void Save(List<Absence> modified) => SaveAbsences(modified);

        public void Update(Absence absence) => UpdateAbsence(absence);

        public void Remove(Absence absence) => RemoveAbsence(absence);

        public void DeleteAbsence(Absence absence) => RemoveAbsence(absence);

        public void AddAbsences(Absence absence)
        {
            using (var uow = new UnitOfWork())
                new AbsenceRepository(uow).Insert(absence);
        }

        public void RemoveAbsence(Absence absence)
        {
            using (var uow = new UnitOfWork())
                new AbsenceRepository(uow).Delete(absence);
        }

        public void UpdateAbsence(Absence absence)
        {
            using (var uow = new UnitOfWork())
                new AbsenceRepository(uow).Update(absence);
        }

        public void AddJumpAbsences(List<Absence> absences)
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                unitOfWork.GetLinqToDbConnection().BeginTransaction();
                try
                {
                    // ToList copies the list before iterating, and every repository shares the one
                    // unit of work and so its transaction.
                    absences.ToList().ForEach(a => { new AbsenceRepository(unitOfWork).Insert(a); });
                    unitOfWork.GetLinqToDbConnection().CommitTransaction();
                }
                catch
                {
                    // Any failing insert undoes the earlier inserts from this call before the
                    // exception is rethrown.
                    unitOfWork.GetLinqToDbConnection().RollbackTransaction();
                    throw;
                }
            }
        }

        public void SaveAbsences(List<Absence> modified)
        {
            // No transaction is begun here, so a failure partway keeps the rows already inserted.
            using (UnitOfWork unitOfWork = new UnitOfWork())
                foreach (Absence pupil in modified)
                    new AbsenceRepository(unitOfWork).Insert(pupil);

        }
    }
}
