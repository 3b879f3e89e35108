/*
 * Binds the generic Guid-keyed repository to SeatingPlanner, adding no members.
 */
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class SeatingRepository : Repository<SeatingPlanner>
    {
        public SeatingRepository(UnitOfWork uow) :base (uow)
        {

        }
    }
}
