/*
 * Reads and deletes mark system configs by primary key on the unit of work's shared data
 * connection.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories
{
    public class MarkSystemConfigRepository : Repository<MarkSystemConfig>
    {
        public MarkSystemConfigRepository(UnitOfWork uow) : base(uow)
        {
        }

        public void DeleteBy(Guid id)
        {
            var db = this.UnitOfWork.ConnectionProvider.DataConnection;
            var dbEntity = db.GetTable<MarkSystemConfig>();
            // The delete runs in the database without loading the row; an id with no match deletes
            // nothing.
            dbEntity.Where(x => x.Id == id).Delete();
        }

        public MarkSystemConfig? GetBy(Guid markSystemConfigId)
        {
            var db = this.UnitOfWork.ConnectionProvider.DataConnection;
            var dbEntity = db.GetTable<MarkSystemConfig>();
            // Returns null when no config has that id.
            var config = dbEntity.Where(x => x.Id == markSystemConfigId).FirstOrDefault();
            return config;
        }
    }
}
