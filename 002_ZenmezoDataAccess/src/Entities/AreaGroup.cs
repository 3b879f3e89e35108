/*
 * Maps a named group with an abbreviation and an integer weight to a table with a Guid key.
 * SubjectId optionally ties the group to a subject, and each property only reads or writes its
 * private field.
 */
using LinqToDB.Mapping;
using System;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class AreaGroup : EntityBaseWithGenericId<Guid, AreaGroup>, ISync
    {
        private Guid? subjectId;
        private String name;
        private String abbreviation;
        private int weight;

        public AreaGroup()
        {
            
        }

        /// <summary>
        /// A nullable Guid, so a group may exist without any subject.
        /// </summary>
        [Column, Nullable]
        public virtual Guid? SubjectId
        {
            get { return subjectId; }
            set { subjectId = value; }
        }

        [Column, Nullable]
        public virtual String Name
        {
            get { return name; }
            set { name = value; }
        }

        [Column, Nullable]
        public virtual String Abbreviation
        {
            get { return abbreviation; }
            set { abbreviation = value; }
        }

        /// <summary>
        /// Weight is a plain int, so an unset weight reads as zero, not null.
        /// </summary>
        [Column, Nullable]
        public virtual int Weight
        {
            get { return weight; }
            set { weight = value; }
        }
    }
}
