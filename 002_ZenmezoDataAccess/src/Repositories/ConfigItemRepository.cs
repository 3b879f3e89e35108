using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    /// <summary>
    /// Settings rows; all data access comes from the generic base repository.
    /// </summary>
    public class ConfigItemRepository : Repository<ConfigItem>
    {
        public ConfigItemRepository(UnitOfWork uow) : base(uow) { }
    }
}
