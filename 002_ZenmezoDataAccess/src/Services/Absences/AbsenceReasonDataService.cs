/*
 * Stores and reads absence reasons by name, and each call runs in its own unit of work.
 */
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.DataAccess.Services.Absences
{
    public class AbsenceReasonDataService
    {
        #region AbsenceReasons

        public void AddAbsenceReason(string reason)
        {
            using (UnitOfWork uow = new UnitOfWork())
                new AbsenceReasonRepository(uow).Insert(new AbsenceReason() { Name = reason });
        }

        public IEnumerable<string> GetAbsenceReasons()
        {
            using (UnitOfWork uow = new UnitOfWork())
                return new AbsenceReasonRepository(uow).GetAll().Select(x => x.Name).ToList();
        }

        public void Save(string reason) => AddAbsenceReason(reason);

        public void InsertOrIgnore(string reason)
        {
            // This reads every name, then compares with case-sensitive string equality. The lookup
            // and the insert use separate units of work.
            if (!GetAbsenceReasons().Contains(reason))
                AddAbsenceReason(reason);
        }

        #endregion
    }
}
