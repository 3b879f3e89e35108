/*
 * Maps a pupil to a LinqToDB table with personal details stored as plain properties. The address
 * and contact columns are not kept on the pupil itself. Each one reads and writes through an
 * Address or Contact object that the pupil creates on first access, so those columns never hit a
 * null object even when nothing was assigned. Assigning a new Address or Contact changes what all
 * of its flattened columns report.
 */
using System;
using LinqToDB;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    [LinqToDB.Mapping.Table]
    public class Pupil : EntityBaseWithGenericId<System.Guid, Pupil>, Zenmezo.DataAccess.Interfaces.ISync
    {
        /// <summary>
        /// Stays null until the Contact or Address getter first runs. Setting the property to null
        /// makes the next read create a fresh empty object.
        /// </summary>
        private Contact _contact;
        private Address _address;

        public Pupil()
        { }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual Gender? Gender { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Name { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string LastName { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string LetterGretting { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Computed on each read rather than stored. For example, 1 February gives 32, and a
        /// missing birth date gives 9999, which is larger than any real day of year (1 to 366).
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual int DayOfYearOfBirthDate => DateOfBirth == null ? 9999 : DateOfBirth.Value.DayOfYear;

        [NotColumn]
        public virtual Contact Contact { get {
                if (_contact == null)
                    _contact = new Contact();
                return _contact; } set => _contact = value; }

        [NotColumn]
        public virtual Address Address { get {
                if (_address == null)
                    _address = new Address();
                return _address; } set => _address = value; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Comment { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string ReligiousDenomination { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual byte[] Picture { get; set; }

        public override string ToString()
        {
            // Whitespace-only names count as missing. Name "  " with LastName "Berg" yields just
            // "Berg", and both blank yields an empty string.
            if ((string.IsNullOrWhiteSpace(this.Name))
                && (string.IsNullOrWhiteSpace(this.LastName)))
                return String.Empty;

            if (string.IsNullOrWhiteSpace(this.Name))
                return this.LastName;

            if (string.IsNullOrWhiteSpace(this.LastName))
                return this.Name;

            // When both parts are present, LastName comes first, so Name "Anna" and LastName
            // "Berg" give "Berg, Anna".
            return string.Format("{0}, {1}", LastName, Name);
        }

        #region Address
        /// <summary>
        /// Each of these columns delegates to Address, so reading one on a pupil without an address
        /// creates an empty Address as a side effect.
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Street { get => this.Address.Street; set => this.Address.Street = value; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Country { get => this.Address.Country; set => this.Address.Country = value; }


        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string City { get => this.Address.City; set => this.Address.City = value; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Zip { get => this.Address.Zip; set => this.Address.Zip = value; }
        #endregion

        #region Contact
        /// <summary>
        /// These columns follow the same pattern as the address block and read and write through
        /// Contact, creating it on first access.
        /// </summary>
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string EMail { get => this.Contact.EMail; set => this.Contact.EMail = value; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string ReachableAt { get => this.Contact.ReachableAt; set => this.Contact.ReachableAt = value; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string PhoneNumber { get => this.Contact.PhoneNumber; set => this.Contact.PhoneNumber = value; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string PhoneNumberTwo { get => this.Contact.PhoneNumberTwo; set => this.Contact.PhoneNumberTwo = value; }
        #endregion
    }
}
