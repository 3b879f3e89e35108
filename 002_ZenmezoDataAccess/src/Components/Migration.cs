/*
 * Defines the base class for database migrations. Each concrete subclass is tagged with a
 * MigrationAttribute, and its number becomes the subclass's Version, read once by reflection and
 * then cached. Migrate holds the subclass's actual change, and MigrationException reports a
 * subclass that has no tag.
 */
using log4net.Core;
using System;

namespace Zenmezo.DataAccess.Components
{
    public abstract class Migration
    {
        #region DatabaseType
        DatabaseType _databaseType; 
        public DatabaseType DatabaseType {
            get => _databaseType;
            set => _databaseType = value;
        }
        #endregion

        #region Version
        /// <summary>
        /// The value -1 means the attribute has not been read yet. Once a version of zero or more
        /// is stored, the getter returns it without reflection.
        /// </summary>
        private long _Version = -1;

        internal long Version
        {
            get
            {
                if (_Version < 0)
                {
                    // The attribute is declared with Inherited = false, so a subclass of a tagged
                    // migration does not get its parent's number and must carry its own tag.
                    var attribute = Attribute.GetCustomAttribute(GetType(), typeof(MigrationAttribute)) as MigrationAttribute;
                    if (attribute == null)
                    {
                        throw new MigrationException($"{GetType()} has to be tagged with {nameof(MigrationAttribute)}");
                    }
                    _Version = attribute.Version;
                }
                return _Version;
            }
        }
        #endregion

        #region Name
        internal string Name => GetType().Name;
        #endregion

        #region Thema syncing -- overridden methods

        public abstract void Migrate();

        #endregion
    }

    /// <summary>
    /// Only one tag is allowed per class, so each migration has exactly one version number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class MigrationAttribute : Attribute
    {
        public MigrationAttribute(long version)
        {
            Version = version;
        }

        public long Version { get; private set; }
    }

    public class MigrationException : Exception
    {
        internal MigrationException() : base()
        {
        }

        internal MigrationException(string message) : base(message)
        {
        }
    }
}
