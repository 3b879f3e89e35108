/*
 * Maps a guardian record onto a LinqToDB table. Its address and contact details live in nested
 * Address and Contact objects, which are not columns themselves but are reached through flat
 * column properties that read and write through them. Both nested objects are created the first
 * time they are read, so those flat properties never find a null holder. Alongside it, Identity
 * carries just an id and a modification time, and IdentityComparer lets collections of Identity be
 * matched by id alone.
 */
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class Guardian : EntityBaseWithGenericId<Guid, Guardian>, ISync
    {
        #region Private members

        private string m_name;
        private string m_lastName;
        /// <summary>
        /// Backing store for Contact. It stays null until the Contact getter creates it or the
        /// setter assigns it, and every contact column below goes through that getter.
        /// </summary>
        private Contact m_contact;
        private Address m_address;
        private string m_title;
        private string m_letterGratting;

        private string m_comment;
        private string m_role;
        private Guid m_pupilId;

        #endregion Private members

        #region Constructor

        public Guardian()
        {
        }

        #endregion Constructor

        #region Public properties

        [Column, Nullable]
        public virtual string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        [Column, Nullable]
        public virtual string LastName
        {
            get
            {
                return m_lastName;
            }
            set
            {
                m_lastName = value;
            }
        }

        /// <summary>
        /// Excluded from mapping, because its parts are persisted through EMail, ReachableAt,
        /// PhoneNumber and PhoneNumberTwo instead. Assigning a new Contact swaps all four values at
        /// once. Assigning null makes the next read create a fresh Contact, so the earlier values
        /// are no longer reachable through those columns.
        /// </summary>
        [NotColumn]
        public virtual Contact Contact
        {
            get
            {
                if (this.m_contact is null)
                    this.m_contact = new Contact();

                return this.m_contact;
            }
            set
            {
                m_contact = value;
            }
        }

        /// <summary>
        /// Follows the same pattern as Contact for Street, Country, City and Zip. Setting Street
        /// and then assigning a different Address discards that Street, so the order of assignments
        /// matters when filling an instance.
        /// </summary>
        [NotColumn]
        public virtual Address Address
        {
            get
            {
                if (m_address is null)
                    m_address = new Address();

                return m_address;
            }
            set
            {
                m_address = value;
            }
        }

        [Column, Nullable]
        public virtual string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                m_title = value;
            }
        }

        [Column, Nullable]
        public virtual string LetterGretting
        {
            get
            {
                return m_letterGratting;
            }
            set
            {
                m_letterGratting = value;
            }
        }

        [Column, Nullable]
        public virtual string Comment
        {
            get
            {
                return m_comment;
            }
            set
            {
                m_comment = value;
            }
        }

        [Column, Nullable]
        public virtual string Role
        {
            get
            {
                return m_role;
            }
            set
            {
                m_role = value;
            }
        }

        [Column, Nullable]
        public virtual Guid PupilId
        {
            get
            {
                return m_pupilId;
            }
            set
            {
                m_pupilId = value;
            }
        }

        /// <summary>
        /// Stored as its own column but held inside Address. Reading it on a new Guardian creates
        /// the Address object as a side effect.
        /// </summary>
        [Column, Nullable]
        public virtual string Street
        {
            get
            {
                return this.Address.Street;
            }
            set
            {
                this.Address.Street = value;
            }
        }

        [Column, Nullable]
        public virtual string Country
        {
            get
            {
                return this.Address.Country;
            }
            set
            {
                this.Address.Country = value;
            }
        }

        [Column, Nullable]
        public virtual string City
        {
            get
            {
                return this.Address.City;
            }
            set
            {
                this.Address.City = value;
            }
        }

        [Column, Nullable]
        public virtual string Zip
        {
            get
            {
                return this.Address.Zip;
            }
            set
            {
                this.Address.Zip = value;
            }
        }

        /// <summary>
        /// A Contact-backed column that the mapper reads and writes like a plain column, while the
        /// value itself sits in the Contact object.
        /// </summary>
        [Column, Nullable]
        public virtual string EMail
        {
            get
            {
                return this.Contact.EMail;
            }
            set
            {
                this.Contact.EMail = value;
            }
        }

        [Column, Nullable]
        public virtual string ReachableAt
        {
            get
            {
                return this.Contact.ReachableAt;
            }
            set
            {
                this.Contact.ReachableAt = value;
            }
        }

        [Column, Nullable]
        public virtual string PhoneNumber
        {
            get
            {
                return this.Contact.PhoneNumber;
            }
            set
            {
                this.Contact.PhoneNumber = value;
            }
        }

        [Column, Nullable]
        public virtual string PhoneNumberTwo
        {
            get
            {
                return this.Contact.PhoneNumberTwo;
            }
            set
            {
                this.Contact.PhoneNumberTwo = value;
            }
        }

        #endregion Public properties
    }

    /// <summary>
    /// A small pair of id and modification time that implements ISync and carries no mapping
    /// attributes.
    /// </summary>
    public class Identity : ISync
    {
        public Identity()
        {

        }

        public Guid Id { get; set; }

        public DateTime Modified { get; set; }
    }

    /// <summary>
    /// Treats two Identity values as equal when their Id matches, whatever their Modified times.
    /// Set operations such as Distinct or Except that use this comparer therefore match records by
    /// id only.
    /// </summary>
    public class IdentityComparer : IEqualityComparer<Identity>
    {
        public IdentityComparer()
        {
        }

        bool IEqualityComparer<Identity>.Equals(Identity x, Identity y)
        {
            return x.Id == y.Id;
        }

        /// <summary>
        /// Hashes by Id alone to stay consistent with Equals, and a null reference hashes to 0
        /// instead of throwing.
        /// </summary>
        int IEqualityComparer<Identity>.GetHashCode(Identity obj)
        {
            if (obj is null)
                return 0;

            return obj.Id.GetHashCode();
        }
    }
}
