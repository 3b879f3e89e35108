/*
 * Generic Guid-keyed CRUD over LINQ to DB tables, run through the UnitOfWork given at
 * construction. Insert and InsertOrReplace both delegate to Save, which fills an empty key and
 * stamps Modified in UTC before an insert-or-replace. Reads and deletes filter the entity's table
 * by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using LinqToDB.Expressions;
using LinqToDB.Data;
namespace Zenmezo.DataAccess.Repositories
{
    public class Repository<T> : IRepository<T>
        where T : EntityBaseWithGenericId<Guid, T>
    {
        protected readonly UnitOfWork _uow;

        public Repository(UnitOfWork uow)
        {
            // Rejecting null here lets every later member use _uow without a check.
            _uow = uow ?? throw new ArgumentNullException(nameof(uow));
        }

        public UnitOfWork UnitOfWork => _uow;

        public UnitOfWork Uow => _uow;

        protected UnitOfWork uow => _uow;

        /// <summary>
        /// The unit of work's one connection, under the names the subclasses use.
        /// </summary>
        protected DataConnection DataConnection => _uow.DataConnection;

        protected DataConnection DataContext => _uow.DataConnection;

        protected DataConnection GetLinqToDbConnection() => _uow.DataConnection;

        protected ITable<T> GetTable() => _uow.DataConnection.GetTable<T>();

        protected ITable<TOther> GetTable<TOther>() where TOther : class => _uow.DataConnection.GetTable<TOther>();

        public void Insert(T value) => Save(value);

        public void InsertOrReplace(T value) => Save(value);

        public void Delete(T value)
        {
            var table = UnitOfWork.GetDBContext().GetTable<T>();
            // Only value.Id is compared, so the other fields need not match the stored row.
            table.Where(x => x.Id == value.Id).Delete();
        }

        public void Delete(Guid id)
        {
            var table = UnitOfWork.GetDBContext().GetTable<T>();
            table.Where(x => x.Id == id).Delete();
        }

        public T Get(Guid id)
        {
            var table = UnitOfWork.GetDBContext().GetTable<T>();
            // Yields null when no row has this id.
            return table.Where(x => x.Id == id).FirstOrDefault();
        }

        public IEnumerable<T> GetAll()
        {
            var table = UnitOfWork.GetDBContext().GetTable<T>();
            // ToList runs the query at once and returns a filled list, not a deferred query.
            return table.Select(x => x).ToList();
        }

        public void Save(T value)
        {
            // Guid.Empty marks a new entity and is replaced by a fresh random Guid before writing.
            if (value.Id == default(Guid))
            {
                value.Id = Guid.NewGuid();
            }
            value.Modified = DateTime.UtcNow;
            UnitOfWork.GetDBContext().InsertOrReplace(value);
        }

        public void Update(T value)
        {
            value.Modified = DateTime.UtcNow; 
            // Unlike Save, no Id is assigned here.
            UnitOfWork.GetDBContext().Update(value);
        }

        internal const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.sss";
    }
}
