/*
 * Supplies Oracle syntax for the base query builder. Types map to NUMBER, VARCHAR2, NVARCHAR2,
 * CLOB and DATE, and a changed column is redefined in full through MODIFY. Column and index
 * lookups read the user_ dictionary views, which cover only the current schema, while table
 * listing reads all_tables. Foreign keys accept a delete rule only. MigrationRunner creates this
 * class for DbProvider.Oracle.
 */
using NHibernate;
using NHibernate.Dialect;
using GarvaZo.Db;
using System.Data;

namespace GarvaZo.Internals.Db
{
    class OracleQueries : BaseQueries
    {
        protected override string GetColumnType(DbColumnType type, int size)
        {
            switch (type)
            {
                case DbColumnType.String:
                    // A negative size gives the default, so an unsized String column becomes
                    // NVARCHAR2(255).
                    return "NVARCHAR2(" + ((size < 0) ? 255 : size) + ")";

                case DbColumnType.StringAscii:
                    return "VARCHAR2(" + ((size < 0) ? 255 : size) + ")";

                case DbColumnType.Text:
                    return "CLOB";

                case DbColumnType.DateTime:
                    return "DATE";

                case DbColumnType.Boolean:
                    // Boolean is a one-digit number that holds the 1 or 0 StrColumnValue writes
                    // for bool values.
                    return "NUMBER(1,0)";

                case DbColumnType.Int:
                    return "NUMBER(10,0)";

                case DbColumnType.BigInt:
                    return "NUMBER(20,0)";

                case DbColumnType.SmallInt:
                    return "NUMBER(5,0)";

                case DbColumnType.Decimal:
                    return "NUMBER(12,2)";

                case DbColumnType.BigDecimal:
                    return "NUMBER(22,2)";

                case DbColumnType.SmallDecimal:
                    return "NUMBER(7,2)";
            }
            throw new MigrationException("Unimplemented column type: " + type.ToString());
        }

        protected override string SqlColumn(Column column)
        {
            // Same layout as the MsSql version, "name type properties", but HasIdentityGenerator
            // is not read here.
            return string.Format("{0} {1} {2}", StrColumnName(column.Name), GetColumnType(column.Type, column.Size), GetColumnProprierties(column));
        }


        public override DbProvider Provider
        {
            get { return DbProvider.Oracle; }
        }


        public override void RemoveColumn(string table, string column, bool dropConstraints)
        {
            string query = string.Format("ALTER TABLE {0} DROP COLUMN {1}", StrTableName(table), StrColumnName(column));
            if (dropConstraints)
            {
                // CASCADE CONSTRAINTS also drops the constraints that refer to the column, within
                // the same statement.
                query += " CASCADE CONSTRAINTS";
            }
            ExecuteScalar(query);
        }

        public override void RenameColumn(string tableName, string oldColumnName, string newColumnName)
        {
            string sql = string.Format("ALTER TABLE {0} RENAME COLUMN {1} TO {2}", StrTableName(tableName), StrColumnName(oldColumnName), StrColumnName(newColumnName));
            ExecuteScalar(sql);
        }

        public override void ChangeColumn(string table, Column column)
        {
            // The whole definition goes inside MODIFY, so the type, any default and the null
            // setting from GetColumnProprierties are all sent again together.
            string query = string.Format("ALTER TABLE {0} MODIFY ({1})", StrTableName(table), SqlColumn(column));
            ExecuteScalar(query);
        }

        public override Column[] GetColumns(string table)
        {
            // Unquoted names are stored in upper case; the table is looked up in the current schema.
            var tableData = Session.CreateSQLQuery("SELECT * FROM user_tab_columns WHERE table_name = :tableName")
                .SetString("tableName", table.ToUpperInvariant()).List();
            Column[] columns = new Column[tableData.Count];
            return columns;
        }

        public override void RenameTable(string oldName, string newName)
        {
            string sql = string.Format("ALTER TABLE {0} RENAME TO {1}", StrTableName(oldName), StrTableName(newName));
            ExecuteScalar(sql);
        }

        public override string[] GetTables()
        {
            string sql = string.Format("SELECT table_name FROM all_tables");
            var tableData = ExecuteQuery(sql);
            string[] tables = new string[tableData.Count];
            return tables;
        }

        protected override string[] GetAllConstraints(string table)
        {
            string sql = string.Format("SELECT constraint_name FROM all_constraints WHERE table_name = {0}", StrTableName(table));
            ExecuteQuery(sql);
            throw new System.NotImplementedException("the info should be saved in the list");
        }

        public override bool IndexExists(string indexName, string tableName)
        {
            // Index names are compared in upper case, the form in which Oracle stores unquoted
            // names, and ' is doubled inside the literal.
            string sql = string.Format("SELECT index_name FROM user_indexes WHERE index_name = '{0}'", indexName.ToUpper().Replace("'", "''"));
            return ExecuteQuery(sql).Count > 0;
        }

        public override void RemoveIndex(string indexName, string tableName)
        {
            // Oracle index names are unique within a schema, so DROP INDEX takes only the index
            // name.
            string sql = string.Format("DROP INDEX {0}", StrConstraintName(indexName));
            ExecuteScalar(sql);
        }

        public override void AddForeignKey(string name, string foreignTable, string foreignColumn,
            string primaryTable, string primaryColumn, Rule deleteRule, Rule updateRule)
        {
            // Oracle foreign keys have no ON UPDATE clause, so any rule other than None is refused
            // before any SQL runs.
            if (updateRule != Rule.None)
            {
                throw new MigrationException("Oracle does not support any update rule for foreign keys");
            }
            string query = string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} FOREIGN KEY ({2}) REFERENCES {3}({4}) {5}",
                StrTableName(foreignTable), StrConstraintName(name), StrColumnName(foreignColumn), StrTableName(primaryTable), StrColumnName(primaryColumn),
                GetUpdateOrDeleteRuleStr("DELETE", deleteRule));
            ExecuteScalar(query);
        }

        public override SqlFunction Now
        {
            get
            {
                // SYSDATE is written unquoted, so the server's current date and time is used.
                return new SqlFunction("SYSDATE");
            }
        }
    }
}
