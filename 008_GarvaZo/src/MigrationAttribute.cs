/*
 * Marks a migration class with its version number. Migration.Version reads it and throws
 * MissingAttributeException when it is absent.
 */
using System;

namespace GarvaZo
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class MigrationAttribute : Attribute
    {
        public MigrationAttribute(long version)
        {
            Version = version;
        }
        public long Version
        {
            get;
            private set;
        }
    }
}
