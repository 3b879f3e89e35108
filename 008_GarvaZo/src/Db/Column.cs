/*
 * Describes one table column for the schema queries: its name, abstract type, size, flag set of
 * properties and an optional default value. Every constructor chains into the five-argument one,
 * which fills an omitted size with -1 and omitted properties with None. The dialect query classes
 * read these values to build column SQL, where a negative size selects the dialect's default
 * length.
 */
using System;

namespace GarvaZo.Db
{
    public class Column
    {
        public string Name { get; protected set; }

        public DbColumnType Type { get; set; }

        public int Size { get; set; }

        public ColumnProperties ColumnProperties { get; set; }

        /// <summary>
        /// set the default value here
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// check if column properties has Identity Generator
        /// </summary>
        public bool HasIdentityGenerator
        {
            get
            {
                // True whenever the IdentityGenerator bit is set, whatever other bits the flags
                // also carry.
                return ((ColumnProperties & ColumnProperties.IdentityGenerator) == ColumnProperties.IdentityGenerator);
            }
        }

        /// <summary>
        /// check if column is the primary key
        /// </summary>
        public bool IsPrimaryKey
        {
            get
            {
                // True whenever the PrimaryKey bit is set, whatever other bits the flags also
                // carry.
                return ((ColumnProperties & ColumnProperties.PrimaryKey) == ColumnProperties.PrimaryKey);
            }
        }

        /// <summary>
        /// Size -1 means no size was given, so the MsSql and Oracle type mappings use 255 for
        /// string types.
        /// </summary>
        public Column(string name, DbColumnType type)
            : this(name, type, -1, ColumnProperties.None, null)
        {
        }

        public Column(string name, DbColumnType type, int size)
            : this(name, type, size, ColumnProperties.None, null)
        {
        }

        public Column(string name, DbColumnType type, DefaultColumnValue defaultValue)
            : this(name, type, -1, ColumnProperties.None, defaultValue)
        {
        }

        public Column(string name, DbColumnType type, ColumnProperties property)
            : this(name, type, -1, property, null)
        {
        }

        public Column(string name, DbColumnType type, ColumnProperties property, DefaultColumnValue defaultValue)
            : this(name, type, -1, property, defaultValue)
        {
        }

        public Column(string name, DbColumnType type, int size, ColumnProperties property)
            : this(name, type, size, property, null)
        {
        }

        public Column(string name, DbColumnType type, int size, ColumnProperties property, DefaultColumnValue defaultValue)
        {
            Name = name;
            Type = type;
            Size = size;
            this.ColumnProperties = property;
            // The wrapper is unpacked here, so DefaultValue holds the raw value. A null wrapper
            // and a wrapper holding null both leave no default, and GetColumnProprierties then
            // writes no DEFAULT clause.
            this.DefaultValue = (defaultValue == null) ? null : defaultValue.DefaultValue;
        }
    }
}
