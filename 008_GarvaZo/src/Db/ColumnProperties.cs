/*
 * Bit flags for column options; members can be combined with bitwise OR.
 */
using System;

namespace GarvaZo.Db
{
    [Flags]
    public enum ColumnProperties
    {
        None = 0,
        NotNull = 1 << 0, 
        IdentityGenerator = 1 << 1,
        UseExistingIdentityGenerator = 1 << 2, 
        Unique = 1 << 3, 
        Unsigned = 1 << 4,
        /// <summary>
        /// Sets the NotNull and Unsigned bits plus bit 5, which has no name of its own.
        /// </summary>
        PrimaryKey = 1 << 0 | 1 << 4 | 1 << 5,
        PrimaryKeyWithIdentity = 1 << 0 | 1 << 1 | 1 << 4 | 1 << 5
    }
}
