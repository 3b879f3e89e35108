using LinqToDB.Data;

namespace Zenmezo.DataAccess
{
    /// <summary>
    /// Hands out the linq2db connection of a unit of work.
    /// </summary>
    public static class DataAccessFacade
    {
        public static DataConnection Linq2DbConnection(UnitOfWork unitOfWork) => unitOfWork.DataConnection;
    }
}
