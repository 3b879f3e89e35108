using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;
using System;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    /// <summary>
    /// Base for stored records. T is the concrete entity type, so Equals only matches objects of
    /// that same type.
    /// </summary>
    public abstract class EntityBaseWithGenericId<TId, T> where T : EntityBaseWithGenericId<TId, T>
    {
        protected EntityBaseWithGenericId()
            : base()
        {
        }

        #region fields

        /// <summary>
        /// Caches the first hash code handed out, so it stays stable for the lifetime of the
        /// instance.
        /// </summary>
        private int? _HashCode = null;

        private TId _Id;

        [NotNull, PrimaryKey]
    public virtual TId Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        private DateTime _Modified;

        [Nullable, Column(Constants.Columns.CommonModified)]
        public virtual DateTime Modified
        {
            get { return _Modified; }
            set { _Modified = value; }
        }
        #endregion fields

        #region methods

        public override string ToString()
        {
            return GetType().Name + " with Id: " + (IsTransient() ? Constants.ModelErrorMessages.InvalidEntityText : Id.ToString());
        }

        /// <summary> 
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Once we have a hash code we'll never change it
            if (_HashCode.HasValue) return _HashCode.Value;
            // When this instance is transient we actually need to use the base GetHashCode()
            // and remember it, so that a transient instance will always have the same hash code 
            // (important off they get stuffed into a hashed colleciton and then persisted)
            if (IsTransient())
            {
                _HashCode = base.GetHashCode();
                return _HashCode.Value;
            }
            // A persisted entity hashes by Id, so two instances with the same Id share a hash
            // code.
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as T;
            if (other == null) return false;

            // handle the case of comparing two new (transient) objects.
            bool otherIsTransient = other.IsTransient();
            bool thisIsTransient = IsTransient();
            if (otherIsTransient && thisIsTransient)
            {
                return ReferenceEquals(other, this);
            }
            // Once either side has an Id, equality is by Id alone, regardless of other field
            // values.
            return Id.Equals(other.Id);
        }

        public static bool operator ==(EntityBaseWithGenericId<TId, T> first, EntityBaseWithGenericId<TId, T> second)
        {
            // object.Equals handles null on either side before calling the overridden Equals.
            return Equals(first, second);
        }

        public static bool operator !=(EntityBaseWithGenericId<TId, T> first, EntityBaseWithGenericId<TId, T> second)
        {
            return !Equals(first, second);
        }

        public virtual bool IsTransient()
        {
            // An entity counts as unsaved while its Id is null or the default, e.g. Guid.Empty for
            // Guid Ids.
            return Id == null || Id.Equals(default(TId));
        }
        #endregion methods
    }
}
