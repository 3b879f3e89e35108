/*
 * Exposes the generic repository's operations for NoteTag, passing the given unit of work to the
 * base class.
 */
using LinqToDB;

using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public class NoteTagRepository : Repository<NoteTag>
    {
        public NoteTagRepository(UnitOfWork uow) : base(uow) { }
    }
}
