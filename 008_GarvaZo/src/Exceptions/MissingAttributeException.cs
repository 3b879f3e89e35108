/*
 * Raised by Migration.Version when a migration class carries no MigrationAttribute.
 */
using System;

namespace GarvaZo.Exceptions
{
    public class MissingAttributeException : MigrationException
    {
        internal MissingAttributeException(Type targetClass) : base("Class " + targetClass.FullName + " has no Version Attribute" ) { }
    }
}
