/*
 * Error type for migration failures. Its constructors are internal, so only this assembly creates
 * instances.
 */
using System;

namespace GarvaZo
{
    public class MigrationException : Exception
    {
        internal MigrationException() : base() { }
        internal MigrationException(string msg) : base(msg) { }
    }
}
