using System;
using System.Collections.Generic;
using NHibernate;
using GarvaZo.Db;
using GarvaZo.Logger;

namespace GarvaZo.Internals
{
    class VersionTable
    {
        private ISessionFactory factory;
        private ILogger logger;
        private string table;
        private string column;

        public VersionTable(ISessionFactory factory, string table, string column, ILogger logger)
        {
            this.factory = factory;
            this.table = table;
            this.column = column;
            this.logger = logger;
        }

        internal ILogger Logger { set { logger = value; } }

        /// <summary>
        /// The delegate's result becomes the result of the call. A HibernateException is turned
        /// into false instead of being thrown.
        /// </summary>
        private delegate bool ExecuteSqlDelegate(ISession session, ITransaction transaction);
        /// <summary>
        /// Opens its own session and transaction, separate from the migration sessions. Only
        /// HibernateException is caught. Other exceptions propagate, and the transaction is
        /// disposed without a commit.
        /// </summary>
        private bool ExecuteGenericSql(ExecuteSqlDelegate sqlCode)
        {
            bool retVal = false;
            using (ISession session = factory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                try
                {
                    retVal = sqlCode(session, transaction);
                    transaction.Commit();
                }
                catch (HibernateException e)
                {
                    if (logger != null)
                        logger.Exception("Generic exception:", e);
                    transaction.Rollback();
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Attempts to get the version table
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private bool TryGetVersion(out long version)
        {
            long dbVersion = 0;
            // Returns false both when the query fails, for example because the table is missing,
            // and when the table has no rows.
            bool result = ExecuteGenericSql((ISession session, ITransaction transaction) =>
                    {
                        var query = session.CreateSQLQuery("SELECT " + column + " FROM " + table);
                        var versionData = query.List();

                        if (versionData.Count > 0)
                        {
                            // Only the first row is read.
                            dbVersion = Convert.ToInt64(versionData[0].ToString());
                            return true;
                        }
                        
                        return false;
                    });
            version = dbVersion;
            return result;
        }

        /// <summary>
        /// Attempts to set the version table
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private bool TrySetVersion(long version)
        {
            bool result = ExecuteGenericSql((ISession session, ITransaction transaction) =>
                {
                    // Updates every row and succeeds only when exactly one row changed. A missing
                    // row or extra rows give false.
                    var query = session.CreateSQLQuery("UPDATE " + table + " SET " + column + " = " + version.ToString());
                    return query.ExecuteUpdate() == 1;
                });
            return result;
        }

        /// <summary>
        /// Creates the version table 
        /// </summary>
        /// <returns></returns>
        private bool CreateVersionTable()
        {
            bool result = ExecuteGenericSql((ISession session, ITransaction transaction) =>
                {
                    // NUMERIC(20,0) is accepted by both SQL Server and Oracle. The -1 row marks
                    // the state before any migration has run.
                    var createTableQuery = session.CreateSQLQuery("CREATE TABLE " + table + " (" + column + " NUMERIC(20, 0))");
                    createTableQuery.ExecuteUpdate();
                    var insertStartVersionQuery = session.CreateSQLQuery("INSERT INTO " + table + " (" + column + ") VALUES (-1)");
                    insertStartVersionQuery.ExecuteUpdate();
                    return true;
                });
            return result;
        }

        /// <summary>
        /// Gets the current version of the database
        /// First attempts to read the table.
        /// If fails, creates the version table
        /// If all fails, it returns -1
        /// </summary>
        /// <returns>the version of the database</returns>
        public long GetVersion()
        {
            long version = 0;
            if (!TryGetVersion(out version))
            {
                // A newly created table holds -1, the state before any migration; when both the
                // read and the create fail, -1 too means that every migration counts as pending.
                CreateVersionTable();
                version = -1;
            }
            return version;
        }

        /// <summary>
        /// Sets the new version in the database
        /// First attempts to write it in the table.
        /// If fails, creates the version table and retries the write
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool SetVersion(long version)
        {
            bool result = TrySetVersion(version);
            // Retries only after the table has been created. An existing table with no rows, or
            // with several rows, still fails, because creating the table again fails.
            if (result == false && CreateVersionTable() && TrySetVersion(version))
            {
                result = true;
            }
            return result;
        }

    }
}
