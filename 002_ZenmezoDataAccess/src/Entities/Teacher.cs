/*
 * Maps a row of the "teacher" table through LinqToDB while presenting address and contact details
 * as Address and Contact objects. Those two objects are not columns. Instead, the mapped Street,
 * Country, City, Zip, EMail, ReachableAt and phone properties read and write straight through
 * them. Both objects are created on first access, so the forwarding properties always have an
 * object to work on. DayOfYearOfBirthDate is derived from DateOfBirth and has no setter.
 */
using System;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table("teacher")]
    public class Teacher : EntityBaseWithGenericId<Guid, Teacher>, ISync
    {
        /// <summary>
        /// Backing fields for Address and Contact, null until first read or assignment.
        /// </summary>
        private Address address;
        private Contact contact;

        public Teacher()
        {
        }
                                        
            
        [Nullable]
        [Column("name")]
        public virtual String Name{ get; set; }
    
    
        [Nullable]
        [Column("lastname")]
        public virtual String LastName{ get; set; }
        
        
        [NotColumn]
        public virtual Entities.Contact Contact
        {
            // Creates an empty Contact on first read, so the contact column properties below never
            // dereference a null object.
            get
            {
                if (this.contact == null)
                {
                    this.contact = new Contact();
                }
                return this.contact;
            }
            // Another instance makes the contact columns read from and write to that object. Null
            // is accepted, and the next read replaces it with a new empty Contact, so earlier
            // values are lost.
            set
            {
                this.contact = value;
            }
        }
        
        
        [NotColumn]
        public virtual Address Address
        {
            // Lazily creates an empty Address, like Contact, so Street, Country, City and Zip
            // always have a target.
            get
            {
                if (this.address == null)
                {
                    this.address = new Address(); 
                }
                return this.address;
            }
            // Assigning null makes the next read create a fresh empty Address.
            set
            {
                this.address = value;
            }
        }

        [Nullable]
        [Column("title")]
        public virtual String Title { get; set; }
        
        
        [Nullable]
        [Column("letter_gretting")]
        public virtual String LetterGretting { get; set; }



        [Nullable]
        [Column("date_of_birth")] 
        public virtual DateTime? DateOfBirth { get; set; }

        
        [Nullable]
        [Column("day_of_year_of_birthdate")]
        public virtual Int32 DayOfYearOfBirthDate
        { 
            // Returns the day of the year of DateOfBirth, or 0 when the birth date is unknown; 1
            // March gives 61 in a leap year and 60 otherwise.
            get { return this.DateOfBirth.HasValue ? this.DateOfBirth.Value.DayOfYear : 0; }
        }
        
        
        [Nullable]
        [Column("comment")]
        public virtual String Comment { get; set; }

        
        [Column("course_id")]
        [NotNull]
        public virtual Guid? CourseId { get; set; }
        
        
        /// <summary>
        /// Setting Street on a teacher whose Address was never touched first creates the Address
        /// and then stores into it; the other forwarding columns work the same way.
        /// </summary>
        [Column("street")]
        [Nullable]
        public virtual string Street
        {
            get => this.Address.Street;
            set => this.Address.Street = value;
        }

        
        [Column("country")]
        [Nullable]
        public virtual string Country
        {
            get => this.Address.Country;
            set => this.Address.Country = value;
        }

        
        [Column("city")]
        [Nullable]
        public virtual string City
        {
            get => this.Address.City;
            set => this.Address.City = value;
        }

        
        [Column("zip")]
        [Nullable]
        public virtual string Zip
        {
            get => this.Address.Zip;
            set => this.Address.Zip = value;
        }

        
        [Column("email")]
        [Nullable]
        public virtual string EMail
        {
            get => this.Contact.EMail;
            set => this.Contact.EMail = value;
        }

        
        [Column("reachable_at")]
        [Nullable]
        public virtual string ReachableAt
        {
            get => this.Contact.ReachableAt;
            set => this.Contact.ReachableAt = value;
        }


        [Column("phone_number")]
        [Nullable]
        public virtual string PhoneNumber
        {
            get => this.Contact.PhoneNumber;
            set => this.Contact.PhoneNumber = value;
        }


        [Column("phone_number_two")]
        [Nullable]
        public virtual string PhoneNumberTwo
        {
            get => this.Contact.PhoneNumberTwo;
            set => this.Contact.PhoneNumberTwo = value;
        }
    }
}
