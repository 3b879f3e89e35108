using GarvaZo.Logger;

namespace GarvaZo
{
    /// <summary>
    /// Defaults: go up with no target version, which runs every pending migration, and log nothing.
    /// </summary>
    public class MigrationParameters
    {
        public MigrationParameters() : base()
        {
            // Null means no stop point. Every selected migration runs.
            TargetVersion = null;
            Direction = MigrationDirection.Up;
            Logger = null;
        }


        /// <summary>
        /// The migration target version
        /// </summary>
        public long? TargetVersion { get; set; }


        /// <summary>
        /// Direction of the migration
        /// </summary>
        public MigrationDirection Direction { get; set; }


        /// <summary>
        /// Use a logger
        /// </summary>
        public ILogger Logger { get; set; }
    }
}
