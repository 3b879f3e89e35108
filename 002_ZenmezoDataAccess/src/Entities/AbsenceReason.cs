/*
 * Maps a named absence reason to a table with a Guid key. ToString returns Name, so lists of
 * reasons show that text.
 */
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Mapping;
using System;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class AbsenceReason : EntityBaseWithGenericId<Guid, AbsenceReason>, ISync
    {
        private String name;

        public AbsenceReason()
        {

        }

        [Column]
        public virtual String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Returns null while Name is unset.
        /// </summary>
        public override String ToString()
        {
            return this.Name;
        }
    }
}
