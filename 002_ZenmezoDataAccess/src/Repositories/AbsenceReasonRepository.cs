/*
 * Generic repository for absence reasons, bound to a caller's unit of work.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;

namespace Zenmezo.DataAccess.Repositories
{
    public class AbsenceReasonRepository : Repository<AbsenceReason>
    {
        public AbsenceReasonRepository(UnitOfWork uow) : base(uow) { }
    }
}
