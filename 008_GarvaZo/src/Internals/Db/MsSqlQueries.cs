/*
 * Supplies SQL Server syntax for the base query builder: type names, column definitions with
 * IDENTITY, and the rename, alter and drop statements that differ from the generic ones. Renames
 * go through sp_rename. Dropping a column can first remove the column's default constraints. Index
 * lookups read sys.indexes. Now maps to GETDATE(), so the server evaluates it wherever it is used
 * as a value or default. MigrationRunner creates this class for DbProvider.MsSql.
 */
using NHibernate;
using NHibernate.Dialect;
using GarvaZo.Db;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;


namespace GarvaZo.Internals.Db
{
    class MsSqlQueries : BaseQueries
    {
        protected override string GetColumnType(DbColumnType type, int size)
        {
            switch (type)
            {
                case DbColumnType.String:
                    // A negative size gives the default, so new Column("Name",
                    // DbColumnType.String) becomes NVARCHAR(255). A size of 0 or more is written
                    // as given.
                    return "NVARCHAR(" + ((size < 0) ? 255 : size) + ")";
                case DbColumnType.StringAscii:
                    return "VARCHAR(" + ((size < 0) ? 255 : size) + ")";
                case DbColumnType.Text:
                    return "TEXT";
                case DbColumnType.DateTime:
                    return "DATETIME";
                case DbColumnType.Boolean:
                    return "BIT";
                case DbColumnType.Int:
                    return "INT";
                case DbColumnType.BigInt:
                    return "BIGINT";
                case DbColumnType.SmallInt:
                    return "SMALLINT";
                case DbColumnType.Decimal:
                    // The decimal types have fixed precision and a scale of 2, and the Column's
                    // Size is not read for them.
                    return "NUMERIC(12,2)";
                case DbColumnType.BigDecimal:
                    return "NUMERIC(22,2)";
                case DbColumnType.SmallDecimal:
                    return "NUMERIC(7,2)";
            }
            // Reached only for a type that has no case above.
            throw new MigrationException("Unimplemented column type: " + type.ToString());
        }

        protected override string SqlColumn(Column column)
        {
            StringBuilder build = new StringBuilder();
            build.Append(StrColumnName(column.Name));
            build.Append(" ");
            build.Append(GetColumnType(column.Type, column.Size));
            build.Append(" ");
            build.Append(GetColumnProprierties(column));
            // IDENTITY is added after the null and key text, for example "Id INT NOT NULL PRIMARY
            // KEY IDENTITY" when NotNull, PrimaryKey and IdentityGenerator are all set.
            if (column.HasIdentityGenerator)
            {
                build.Append(" IDENTITY");
            }
            return build.ToString();
        }

        public override DbProvider Provider
        {
            get { return DbProvider.MsSql; }
        }


        // http://www.sqlines.com/oracle-to-sql-server/alter_modify
        // http://msdn.microsoft.com/en-us/library/ms190273.aspx
        // http://stackoverflow.com/questions/391509/how-can-i-change-column-datatype-in-sql-server

        public override void RemoveColumn(string table, string column, bool dropConstraints)
        {
            // SQL Server refuses to drop a column that still has a default constraint. The batch
            // therefore loops: each pass finds one default constraint on the column, drops it with
            // dynamic SQL, and the loop stops once the SELECT finds no row.
            if (dropConstraints)
            {
                string sql = string.Format(
@"DECLARE @sql NVARCHAR(MAX)
WHILE 1=1
BEGIN
    SELECT TOP 1 @sql = N'alter table {0} drop constraint ['+dc.NAME+N']'
    from sys.default_constraints dc
    JOIN sys.columns c
        ON c.default_object_id = dc.object_id
    WHERE 
        dc.parent_object_id = OBJECT_ID('{0}')
    AND c.name = N'{1}'
    IF @@ROWCOUNT = 0 BREAK
    EXEC (@sql)
END", table, column);
                ExecuteScalar(sql);
            }

            // Runs whether or not constraints were dropped. With dropConstraints false, a column
            // that still has a default makes this statement fail.
            string query = string.Format("ALTER TABLE {0} DROP COLUMN {1}", StrTableName(table), StrColumnName(column));
            ExecuteScalar(query);
        }

        /// <summary>
        /// http://technet.microsoft.com/en-us/library/aa933205%28v=sql.80%29.aspx
        /// </summary>
        public override void RenameColumn(string tableName, string oldColumnName, string newColumnName)
        {
            // sp_rename takes the old name qualified as table.column, and the new name alone
            // without the table.
            string sql = string.Format("EXEC sp_rename @objname='{0}.{1}', @newname='{2}', @objtype='COLUMN'", 
                StrTableName(tableName), StrColumnName(oldColumnName), StrColumnName(newColumnName));
            ExecuteScalar(sql);
        }

        public override void ChangeColumn(string table, Column column)
        {
            // ALTER COLUMN takes only the type and NULL or NOT NULL; a default, key or identity
            // of the column is left as it is.
            string query = string.Format("ALTER TABLE {0} ALTER COLUMN {1} {2} {3}", StrTableName(table), StrColumnName(column.Name),
                GetColumnType(column.Type, column.Size), (column.ColumnProperties & ColumnProperties.NotNull) == ColumnProperties.NotNull ? "NOT NULL" : "NULL");
            ExecuteScalar(query);
        }

        public override Column[] GetColumns(string table)
        {
            string sql = string.Format("EXEC sp_columns @table_name = {0}", StrTableName(table));
            var tableData = ExecuteQuery(sql);
            Column[] columns = new Column[tableData.Count];
            return columns;
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/ms188351.aspx
        /// </summary>
        public override void RenameTable(string oldName, string newName)
        {
            string sql = string.Format("EXEC sp_rename @objname='{0}', @newname='{1}'", StrTableName(oldName), StrTableName(newName));
            ExecuteScalar(sql);
        }

        public override string[] GetTables()
        {
            string sql = string.Format("EXEC sp_tables @table_type = 'table'");
            IList tableData = ExecuteQuery(sql);
            string[] tables = new string[tableData.Count];
            return tables;
        }

        protected override string[] GetAllConstraints(string table)
        {
            string sql = string.Format("SELECT CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE TABLE_NAME = {0}", StrTableName(table));
            ExecuteQuery(sql);
            throw new NotImplementedException("the info should be saved in the list");
        }

        public override bool IndexExists(string indexName, string tableName)
        {
            // Both names are passed as string literals with ' doubled. An index counts only when
            // it belongs to the object id of the given table.
            string sql = string.Format("SELECT * FROM sys.indexes WHERE name='{0}' AND object_id = OBJECT_ID('{1}')",
                indexName == null ? null : indexName.Replace("'", "''"),
                tableName == null ? null : tableName.Replace("'", "''"));
            return ExecuteQuery(sql).Count > 0;
        }

        public override void RemoveIndex(string indexName, string tableName)
        {
            // This form of DROP INDEX names the index qualified by its table, as table.index.
            string sql = string.Format("DROP INDEX {0}.{1}", StrTableName(tableName), StrConstraintName(indexName));
            ExecuteScalar(sql);
        }

        public override void AddForeignKey(string name, string foreignTable, string foreignColumn,
            string primaryTable, string primaryColumn, Rule deleteRule, Rule updateRule)
        {
            // Both rule clauses are always appended. Example: Cascade on delete and None on update
            // end the statement with "ON DELETE CASCADE" and an empty update clause.
            string query = string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} FOREIGN KEY ({2}) REFERENCES {3}({4}) {5} {6}",
                StrTableName(foreignTable), 
                StrConstraintName(name), 
                StrColumnName(foreignColumn), 
                StrTableName(primaryTable), 
                StrColumnName(primaryColumn),
                GetUpdateOrDeleteRuleStr("DELETE", deleteRule),
                GetUpdateOrDeleteRuleStr("UPDATE", updateRule));
            ExecuteScalar(query);
        }

        public override SqlFunction Now
        {
            get
            {
                // Each read returns a new SqlFunction, which StrColumnValue writes unquoted.
                return new SqlFunction("GETDATE()");
            }
        }

    }
}
