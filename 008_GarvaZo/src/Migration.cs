using NHibernate;
using NHibernate.Linq;
using GarvaZo.Db;
using GarvaZo.Exceptions;
using System;
using System.Linq;

namespace GarvaZo
{
    /// <summary>
    /// Base class for a schema step. Concrete subclasses are found by reflection and created with
    /// Activator.CreateInstance, so each needs a public parameterless constructor and a
    /// MigrationAttribute.
    /// </summary>
    public abstract class Migration
    {
        /// <summary>
        /// -1 means the attribute has not been read yet. Any negative value read from the attribute
        /// is read again on each access.
        /// </summary>
        private long version = -1;

        /// <summary>
        /// this function is called to execute the migration
        /// </summary>
        public abstract void Up();

        /// <summary>
        /// this function is called to rollback the migration
        /// it can be overriden. If nothing is done, the migration cannot be rolled back   
        /// </summary>
        public virtual void Down() { }

        /// <summary>
        /// return the version of the migration read from the migration attribute
        /// </summary>
        internal long Version
        {
            get
            {
                // Caches the attribute value so reflection runs only once per instance.
                if (version < 0)
                {
                    MigrationAttribute attrib = Attribute.GetCustomAttribute(GetType(), typeof(MigrationAttribute)) as MigrationAttribute;
                    if (attrib == null)
                    {
                        // A concrete migration without the attribute fails here, on the first call
                        // that reads Version, which aborts the whole run.
                        throw new MissingAttributeException(GetType());
                    }
                    version = attrib.Version;
                }
                return version;
            }
        }

        /// <summary>
        /// returns the name of the migration function
        /// </summary>
        internal string MigrationName
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Instance used to invoke queries
        /// </summary>
        public Queries DB
        {
            get; internal set;
        }

        /// <summary>
        /// The migration provider for this migration
        /// </summary>
        public DbProvider Provider
        {
            get
            {
                // Throws if DB has not been assigned, which happens only when the runner prepares
                // this migration.
                return DB.Provider;
            }
        }

        /// <summary>
        /// Access to the NHibernate session created for this migration
        /// </summary>
        public ISession Session
        {
            get;
            internal set;
        }

        /// <summary>
        /// Access to the NHibernate session factory
        /// </summary>
        public ISessionFactory Factory
        {
            get;
            internal set;
        }

    }
}
