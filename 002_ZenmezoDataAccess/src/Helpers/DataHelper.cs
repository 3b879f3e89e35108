using System.Linq;
using LinqToDB.Data;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Helpers
{
    public static class DataHelper
    {
        /// <summary>
        /// Writes a setting as a ConfigItem row: the row named key gets the value, or is made.
        /// </summary>
        public static void UpdateSetting(UnitOfWork unitOfWork, string key, string value)
        {
            var item = unitOfWork.ConfigItemRepository.GetAll().FirstOrDefault(x => x.Name == key) ?? new ConfigItem { Name = key };
            item.Value = value;
            unitOfWork.ConfigItemRepository.Save(item);
        }
    }
}

namespace Zenmezo.DataAccess
{
    /// <summary>
    /// The statements of a migration run on the database it migrates, local or remote.
    /// </summary>
    public static class MigrationSqlExtensions
    {
        public static int ExecSqlString(this DataConnection connection, Migration migration, string sql)
        {
            if (migration.DatabaseType == DatabaseType.Remote)
            {
                using (var unitOfWork = new UnitOfWork())
                    return unitOfWork.ExecuteSql(DatabaseType.Remote, sql);
            }
            return connection.Execute(sql);
        }

        /// <summary>
        /// A script of several statements is sent as one command, which runs them all.
        /// </summary>
        public static int ExecSqlScript(this DataConnection connection, Migration migration, string script) => ExecSqlString(connection, migration, script);

        /// <summary>
        /// Guid and time as the statements of the migrations write them.
        /// </summary>
        public static string DataProviderId(this System.Guid guid) => guid.ToString();

        public static string DataProviderTime(this System.DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }
}
