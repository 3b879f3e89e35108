/*
 * Defines the schema and data operations that a provider-specific subclass must supply, running
 * over an NHibernate session with an optional logger. The concrete helpers here are built on the
 * abstract members. Existence checks search the arrays that GetColumns, GetAllConstraints and
 * GetTables return. The shorter AddForeignKey, Update and Delete overloads fill in defaults and
 * forward to the full versions. Session and Logger can only be set from inside the assembly.
 */
using System;
using System.Data;
using System.Linq;
using NHibernate;
using GarvaZo.Logger;

namespace GarvaZo.Db
{
    public abstract class Queries
    {
        public abstract DbProvider Provider { get; }

        // Column manipulation
        public abstract void AddColumn(string table, Column column);
        public abstract void RemoveColumn(string table, string column, bool dropConstraints);
        public abstract void RemoveColumn(string table, string column);
        public abstract void RenameColumn(string tableName, string oldColumnName, string newColumnName);
        public abstract void ChangeColumn(string table, Column column);
        /// <summary>
        /// Fetches the whole column list through GetColumnByName on every call.
        /// </summary>
        public bool ColumnExists(string table, string column)
        {
            return GetColumnByName(table, column) != null;
        }
        /// <summary>
        /// Matches Name by exact, case-sensitive string equality and returns null when no column
        /// matches.
        /// </summary>
        public Column GetColumnByName(string table, string column)
        {
            return this.GetColumns(table)
                .FirstOrDefault(c => c.Name == column);
        }
        public abstract Column[] GetColumns(string table);

        // Constraints, Indexes, Primary keys
        public abstract void AddForeignKey(
            string name,
            string foreignTable,
            string foreignColumn,
            string primaryTable,
            string primaryColumn,
            Rule deleteRule, Rule updateRule);

        /// <summary>
        /// Forwards to the full overload with Rule.None as the update rule.
        /// </summary>
        public void AddForeignKey(
            string name,
            string foreignTable,
            string foreignColumn,
            string primaryTable,
            string primaryColumn,
            Rule deleteRule)
        {
            this.AddForeignKey(name, foreignTable, foreignColumn, primaryTable, primaryColumn, deleteRule, Rule.None);
        }

        public abstract void RemoveForeignKey(string table, string name);

        public abstract void AddPrimaryKey(string name, string table, params string[] columns);
        public abstract void RemovePrimaryKey(string table, string name);

        public abstract void AddUniqueConstraint(string name, string table, params string[] columns);
        public abstract void AddCheckConstraint(string name, string table, string checkSql);
        public abstract void RemoveConstraint(string table, string name);
        
        /// <summary>
        /// Checks only that a constraint with this name exists on the table, not that it is a
        /// primary key.
        /// </summary>
        public bool PrimaryKeyExists(string table, string name)
        {
            return this.ConstraintExists(table, name);
        }

        /// <summary>
        /// Compares name with each entry from GetAllConstraints by exact, case-sensitive equality.
        /// </summary>
        public bool ConstraintExists(string table, string name)
        {
            return this.GetAllConstraints(table).Contains(name);
        }

        protected abstract string[] GetAllConstraints(string table);

        public abstract void AddIndex(string name, string table, params string[] columns);
        public abstract void RemoveIndex(string indexName, string tableName);
        public abstract bool IndexExists(string indexName, string tableName);

        // SQL queries
        public int ExecuteNonQuery(string sql)
        {
            // Runs the SQL as an update on the session, so the result is the number of changed
            // rows.
            if (Logger != null)
                Logger.ExecutingDbChanges(sql);
            // Session must be assigned before this call, since it is used here without a null
            // check.
            return this.Session.CreateSQLQuery(sql).ExecuteUpdate();
        }
        public abstract System.Collections.IList ExecuteQuery(string sql);
        public abstract object ExecuteScalar(string sql);

        // Table manipulation
        public abstract void AddTable(string name, params Column[] columns);
        public abstract void RemoveTable(string tableName);
        public abstract void RenameTable(string oldName, string newName);
        /// <summary>
        /// Uses an exact, case-sensitive match against every name that GetTables returns.
        /// </summary>
        public bool TableExists(string tableName)
        {
            return this.GetTables().Contains(tableName);
        }
        public abstract string[] GetTables();

        // CRUD operations
        public abstract int Insert(string table, string[] columns, object[] values);
        public abstract int Update(string table, string[] columns, object[] values, string where);
        /// <summary>
        /// Passes the always-true condition "1=1" as the where clause, so every row of the table is
        /// updated.
        /// </summary>
        public int Update(string table, string[] columns, object[] columnValues)
        {
            return this.Update(table, columns, columnValues, "1=1");
        }
        public abstract int Delete(string table, string[] columns, object[] values);
        /// <summary>
        /// Wraps the single column and value in one-element arrays for the array-based Delete.
        /// </summary>
        public int Delete(string table, string whereColumn, object whereValue)
        {
            return this.Delete(table, new[] { whereColumn }, new[] { whereValue });
        }

        // Databse functions
        public abstract SqlFunction Now { get; }

        // Internal

        internal ISession Session { get; set; }
        internal ILogger Logger { get; set; }
        /// <summary>
        /// Because the constructor is internal, only types inside this assembly can derive from
        /// Queries.
        /// </summary>
        internal Queries()
        { }
    }

    /// <summary>
    /// Holds a raw SQL fragment and returns it unchanged from both ToSqlString and ToString.
    /// </summary>
    public class SqlFunction
    {
        private string sql;

        public SqlFunction(string sql)
        {
            this.sql = sql;
        }

        public string ToSqlString() { return this.sql; }

        public override string ToString()
        {
            return this.ToSqlString();
        }
    }
}
