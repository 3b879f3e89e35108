/*
 * Deletes mark scale rows by id on the unit of work's shared data connection, issuing one
 * set-based delete without loading the entity first.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories
{
    public class MarkScaleRepository : Repository<MarkScale>
    {
        public MarkScaleRepository(UnitOfWork uow) : base(uow)
        {
        }

        public void DeleteBy(Guid markScaleId)
        {
            var db = this.UnitOfWork.ConnectionProvider.DataConnection;
            var dbEntity = db.GetTable<MarkScale>();
            dbEntity.Where(x => x.Id == markScaleId).Delete();
        }
    }
}
