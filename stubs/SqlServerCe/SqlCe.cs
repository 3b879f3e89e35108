// Stand-in for System.Data.SqlServerCe (SQL Server Compact): SqlCeConnection, SqlCeCommand and SqlCeDataReader
// hand on to System.Data.SQLite, so a legacy database given as a SQLite file stands in for the .sdf file.
// SQL Server Compact addresses its tables as dbo.<table>; on Open the file is also attached under the name dbo,
// so that the legacy queries find their tables unchanged.
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        readonly SQLiteConnection connection;

        public SqlCeConnection(string connectionString)
        {
            connection = new SQLiteConnection(connectionString);
        }

        public void Open()
        {
            connection.Open();
            using (var attach = new SQLiteCommand("ATTACH DATABASE @file AS dbo", connection))
            {
                attach.Parameters.AddWithValue("@file", connection.FileName);
                attach.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            connection.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(connection.CreateCommand());
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }

    public sealed class SqlCeCommand
    {
        readonly SQLiteCommand command;

        internal SqlCeCommand(SQLiteCommand command)
        {
            this.command = command;
        }

        public string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(command.ExecuteReader());
        }
    }

    public sealed class SqlCeDataReader
    {
        readonly SQLiteDataReader reader;

        internal SqlCeDataReader(SQLiteDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
