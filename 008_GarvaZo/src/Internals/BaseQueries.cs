/*
 * Builds generic SQL text for schema changes and row edits, leaving column types and column
 * definitions to subclasses through GetColumnType and SqlColumn. Every identifier passes through
 * the StrTableName, StrColumnName and StrConstraintName hooks, and every value through
 * StrColumnValue. Schema statements run through ExecuteScalar on Session, which MigrationRunner
 * sets before each migration. ExecuteScalar also reports each statement to Logger when one is set.
 */
using NHibernate;
using NHibernate.Dialect;
using GarvaZo.Db;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;

namespace GarvaZo.Internals
{
    abstract class BaseQueries : Queries
    {

        /// <summary>
        /// Maps an abstract type to the dialect's SQL type name. size is the Column's Size, where a
        /// negative value means none was given.
        /// </summary>
        protected abstract string GetColumnType(DbColumnType type, int size);

        /// <summary>
        /// Returns the whole definition of one column as used both inside CREATE TABLE and after
        /// ALTER TABLE ADD.
        /// </summary>
        protected abstract string SqlColumn(Column column);

        /// <summary>
        /// These three hooks can quote or change identifiers. Here they return the name as given,
        /// and the shown subclasses keep that behaviour.
        /// </summary>
        protected virtual string StrConstraintName(string constraintName)
        {
            return constraintName;
        }

        protected virtual string StrTableName(string tableName)
        {
            return tableName;
        }

        protected virtual string StrColumnName(string column)
        {
            return column;
        }

        /// <summary>
        /// Formats a value as an SQL literal. Null becomes null, numbers are written as is, bools
        /// become 1/0, and everything else is quoted with ' doubled. Example: O'Hara becomes
        /// 'O''Hara'.
        /// </summary>
        protected virtual string StrColumnValue(object value)
        {
            if (value == null)
            {
                return "null";
            }

            // Decimal, double, float and DateTime are written with the invariant culture so the
            // literal does not depend on the current culture.
            if (value is int || value is long || value is short)
            {
                return value.ToString();
            }
            else if (value is decimal || value is double || value is float)
            {
                // For example, 1.5 is written as 1.5 even under a culture that uses a comma as the
                // decimal separator.
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            else if (value is DateTime)
            {
                // Seconds are the finest part written, so any fraction of a second is dropped from
                // the literal.
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            }
            else if (value is SqlFunction)
            {
                // SqlFunction values, such as a dialect's Now, are written as bare SQL. The
                // database then evaluates them instead of storing them as a quoted string.
                SqlFunction func = value as SqlFunction;
                return func.ToSqlString();
            }
            else if (value is bool)
            {
                // true becomes 1 and false becomes 0, which fits the BIT and NUMBER(1,0) types the
                // dialects use for Boolean columns.
                return (bool)value ? "1" : "0";
            }
            else if (value is Nullable<bool>)
            {
                Nullable<bool> val = (Nullable<bool>)value;
                return !val.HasValue ? "null" : (val.Value ? "1" : "0");
            }
            else
            {
                return "'" + (value == null ? null : value.ToString().Replace("'", "''")) + "'";
            }
        }

        /// <summary>
        /// Formats each value in order, so the result lines up index for index with the input.
        /// Insert uses it for its VALUES list.
        /// </summary>
        protected string[] StrColumnValues(object[] values)
        {
            var retVal = new string[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                retVal[i] = StrColumnValue(values[i]);
            }

            return retVal;
        }

        /// <summary>
        /// Passes each name through StrColumnName in order. Used for the column lists in key,
        /// unique, index and insert statements.
        /// </summary>
        protected string[] StrColumnNames(string[] columns)
        {
            var retVal = new string[columns.Length];
            for (int i = 0; i < columns.Length; ++i)
            {
                retVal[i] = StrColumnName(columns[i]);
            }

            return retVal;
        }


        
        /// <summary>
        /// returns the column properties 
        /// </summary>
        protected virtual string GetColumnProprierties(Column column)
        {
            // Builds the text that follows the type: an optional DEFAULT clause, then NULL or NOT
            // NULL, then PRIMARY KEY or UNIQUE. Example: a column with NotNull and Unique set and
            // default 0 yields "DEFAULT 0 NOT NULL UNIQUE".
            ColumnProperties property = column.ColumnProperties;
            StringBuilder b = new StringBuilder();


            if (column.DefaultValue != null)
            {
                b.Append("DEFAULT ");
                b.Append(StrColumnValue(column.DefaultValue));
                b.Append(" ");
            }

            // Without the NotNull bit the column is written as NULL explicitly, not left to the
            // database default.
            if ((property & ColumnProperties.NotNull) == ColumnProperties.NotNull)
            {
                b.Append("NOT NULL");
            }
            else
            {
                b.Append("NULL");
            }

            // PrimaryKey takes precedence when both bits are set, and only one of the two keywords
            // is written.
            if ((property & ColumnProperties.PrimaryKey) == ColumnProperties.PrimaryKey)
            {
                b.Append(" PRIMARY KEY");
            }
            else if ((property & ColumnProperties.Unique) == ColumnProperties.Unique)
            {
                b.Append(" UNIQUE");
            }

            return b.ToString();
        }


        public override void AddColumn(string table, Column column)
        {
            // SqlColumn supplies the full definition, including the null setting, any default and
            // any key keyword.
            string query = string.Format("ALTER TABLE {0} ADD {1}", StrTableName(table), SqlColumn(column));
            ExecuteScalar(query);
        }

        public override void RemoveColumn(string table, string column)
        {
            // Drops the column without touching constraints. Each dialect's three-argument
            // overload decides what dropping constraints means.
            RemoveColumn(table, column, false);
        }
        protected virtual string GetUpdateOrDeleteRuleStr(string deleteOrUpdate, Rule rule)
        {
            // Rule.None returns an empty string, so no clause is added. Any value outside the four
            // cases throws NotSupportedException.
            switch (rule)
            {
                case Rule.Cascade:
                    return "ON " + deleteOrUpdate + " CASCADE";
                case Rule.SetNull:
                    return "ON " + deleteOrUpdate + " SET NULL";
                case Rule.SetDefault:
                    return "ON " + deleteOrUpdate + " SET DEFAULT";
                case Rule.None:
                    return "";
                default:
                    throw new NotSupportedException("rule: " + rule.ToString() + " is not supported");
            }
        }


        public override void RemoveForeignKey(string table, string name)
        {
            // Foreign keys are dropped by name through the same DROP CONSTRAINT statement as other
            // constraints.
            RemoveConstraint(table, name);
        }

        public override void AddPrimaryKey(string name, string table, params string[] columns)
        {
            // Column names are joined with commas and no spaces. Example: name PK_T on table T
            // with columns A and B gives "ALTER TABLE T ADD CONSTRAINT PK_T PRIMARY KEY (A,B)".
            string query = string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} PRIMARY KEY ({2})",
                StrTableName(table),
                StrConstraintName(name),
                string.Join(",", StrColumnNames(columns)));
            ExecuteScalar(query);
        }
        public override void RemovePrimaryKey(string table, string name)
        {
            RemoveConstraint(table, name);
        }

        public override void AddUniqueConstraint(string name, string table, params string[] columns)
        {
            string query = string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} UNIQUE ({2})",
                StrTableName(table),
                StrConstraintName(name),
                string.Join(",", StrColumnNames(columns)));
            ExecuteScalar(query);
        }

        public override void AddCheckConstraint(string name, string table, string checkSql)
        {
            // checkSql is placed in the statement exactly as given, so it must already be valid
            // SQL for the target database.
            string query = string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} CHECK ({2})",
                StrTableName(table),
                StrConstraintName(name),
                checkSql);
            ExecuteScalar(query);
        }

        public override void RemoveConstraint(string table, string name)
        {
            string query = string.Format("ALTER TABLE {0} DROP CONSTRAINT {1}",
                StrTableName(table),
                StrConstraintName(name));
            ExecuteScalar(query);
        }

        public override void AddIndex(string name, string table, params string[] columns)
        {
            // The index name goes through the constraint-name hook, the same one used for key and
            // check names.
            string query = string.Format("CREATE INDEX {0} ON {1} ({2})",
                StrConstraintName(name),
                StrTableName(table),
                string.Join(",", StrColumnNames(columns)));
            ExecuteScalar(query);
        }

        public override IList ExecuteQuery(string sql)
        {
            // Runs without logging. Only ExecuteScalar and ExecuteNonQuery report the SQL to the logger.
            var query = this.Session.CreateSQLQuery(sql);
            // Returns every row the statement produces, as NHibernate's untyped list.
            return query.List();
        }

        public override object ExecuteScalar(string sql)
        {
            // The statement is logged before it runs, so a statement that fails still appears in
            // the log.
            if (Logger != null)
                Logger.ExecutingDbChanges(sql);
            var query = this.Session.CreateSQLQuery(sql);
            return query.UniqueResult();
        }

        public override void AddTable(string name, params Column[] columns)
        {
            StringBuilder build = new StringBuilder();
            build.Append(string.Format("CREATE TABLE {0} (", StrTableName(name)));
            // Column definitions are separated by ", " with none after the last. An empty array
            // gives "CREATE TABLE name ()".
            for (int i = 0; i < columns.Length; ++i)
            {
                build.Append(SqlColumn(columns[i]));
                if (i < columns.Length - 1)
                {
                    build.Append(", ");
                }
            }
            build.Append(")");
            ExecuteScalar(build.ToString());
        }
        public override void RemoveTable(string tableName)
        {
            string sql = string.Format("DROP TABLE {0}", StrTableName(tableName));
            ExecuteScalar(sql);
        }

        public override int Insert(string table, string[] columns, object[] values)
        {
            // Columns and values are paired by position. Example: columns {Id, Name} with values
            // {1, "A"} give "INSERT INTO t (Id,Name) VALUES (1,'A')".
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", StrTableName(table),
                string.Join(",", StrColumnNames(columns)), string.Join(",", StrColumnValues(values)));
            return ExecuteNonQuery(sql);
        }

        public override int Update(string table, string[] columns, object[] values, string where)
        {
            var build = new StringBuilder();
            build.Append(string.Format("UPDATE {0} SET ", StrTableName(table)));
            // Each column takes the value at the same index, so values needs at least as many
            // entries as columns. Any extra values are ignored.
            for (int i = 0; i < columns.Length; ++i)
            {
                build.Append(StrColumnName(columns[i]));
                build.Append("=");
                build.Append(StrColumnValue(values[i]));
                if (i < columns.Length - 1)
                {
                    build.Append(",");
                }
            }
            // where is inserted as raw SQL and the WHERE keyword is always written, so callers
            // must always supply a condition.
            build.Append(" WHERE ");
            build.Append(where);
            return ExecuteNonQuery(build.ToString());
        }

        public override int Delete(string table, string[] columns, object[] values)
        {
            var build = new StringBuilder();
            build.Append(string.Format("DELETE FROM {0} WHERE ", StrTableName(table)));
            for (int i = 0; i < columns.Length; ++i)
            {
                build.Append(StrColumnName(columns[i]));
                build.Append("=");
                build.Append(StrColumnValue(values[i]));
                if (i < columns.Length - 1)
                {
                    build.Append(" AND ");
                }
            }
            return ExecuteNonQuery(build.ToString());
        }
    }
}
