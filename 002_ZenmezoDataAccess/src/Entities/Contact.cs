/*
 * Holds contact details for an entity whose Guid Id and Modified stamp are the only values mapped
 * to the contact table.
 */
using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;
using System;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    [Table(Constants.TableNames.Contact)]
    public class Contact : EntityBaseWithGenericId<Guid, Contact>
    {
        public Contact()
            : base()
        {
        }

        #region fields

        private string _EMail;

        /// <summary>
        /// Each of the four contact properties is marked NotColumn, so LinqToDB neither reads nor
        /// writes it, and values set here exist only in memory.
        /// </summary>
        [NotColumn]
        public virtual string EMail { get => _EMail; set => _EMail = value; }

        private string _ReachableAt;

        [NotColumn]
        public virtual string ReachableAt { get => _ReachableAt; set => _ReachableAt = value; }

        private string _PhoneNumber;

        [NotColumn]
        public virtual string PhoneNumber { get => _PhoneNumber; set => _PhoneNumber = value; }

        private string _PhoneNumberTwo;

        [NotColumn]
        public virtual string PhoneNumberTwo { get => _PhoneNumberTwo; set => _PhoneNumberTwo = value; }
        #endregion fields
    }
}
