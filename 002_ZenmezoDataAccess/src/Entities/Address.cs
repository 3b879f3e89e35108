/*
 * Holds street, country, city and zip text for an entity with a Guid key. The class carries
 * [Table], but every property is marked [NotColumn], so LINQ to DB maps none of them to columns.
 * Their values live only on the object and are not read from or written to the table.
 */
using LinqToDB.Mapping;
using System;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class Address : EntityBaseWithGenericId<Guid, Address>
    {
        private String street;
        private String country;
        private String city;
        private String zip;

        public Address()
        {
            
        }

        [NotColumn]
        public virtual String Street
        {
            get { return street; }
            set { street = value; }
        }

        [NotColumn]
        public virtual String Country
        {
            get { return country; }
            set { country = value; }
        }

        [NotColumn]
        public virtual String City
        {
            get { return city; }
            set { city = value; }
        }

        [NotColumn]
        public virtual String Zip
        {
            get { return zip; }
            set { zip = value; }
        }
    }
}
