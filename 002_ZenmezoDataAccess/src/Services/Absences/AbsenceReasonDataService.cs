using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;
using System;

namespace Zenmezo.DataAccess.Services.Absences
{
    public class AbsenceReasonDataService
    {
        #region AbsenceReasons

        public void AddAbsenceReason(string reason)
        {
            using (UnitOfWork uow = new UnitOfWork())
                new AbsenceReasonRepository(uow).Insert(new AbsenceReason() { Reason = reason, CreationDate = DateTime.UtcNow });
        }

        #endregion
    }
}
