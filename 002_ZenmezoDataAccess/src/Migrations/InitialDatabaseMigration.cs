namespace Zenmezo.DataAccess.Migrations
{
    using Components;

    /// <summary>
    /// Initial Migration for creating the initial database
    /// </summary>
    [Migration(1)]
    public class InitialDatabaseMigration : Migration
    {
        /// <summary>
        /// Migrate the database to version 1
        /// </summary>
        public override void Migrate()
        {
            var assembly = typeof(UnitOfWork).Assembly;
            var sqlscript = string.Empty;
            // The script is an embedded resource, so its name must match the project's default
            // namespace and folder path.
            using (var resourceStream = assembly.GetManifestResourceStream("Zenmezo.DataAccess.SqlScripts.InitializeDatabase.sql"))
            {
                // If the resource is missing, sqlscript stays empty and that empty script is still
                // passed on below.
                if (resourceStream != null)
                {
                    using (var sr = new System.IO.StreamReader(resourceStream))
                    {
                        //Read the whole file until its end
                        sqlscript = sr.ReadToEnd();
                    }
                }
            }
            //Execute the SQL-Script
            using (var db = new UnitOfWork())
            {
                // Runs the whole file on the connection of a fresh UnitOfWork.
                db.Database.Connection.ExecSqlScript(this, sqlscript);
            }
        }
    }
}
