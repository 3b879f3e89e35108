/*
 * Maps one absence record to a database table through LINQ to DB attributes, with a Guid key from
 * the generic entity base and the ISync interface. Each property is a [Column] that only reads or
 * writes its private field.
 */
using LinqToDB.Mapping;
using System;
using Zenmezo.DataAccess.Interfaces;
using Zenmezo.DataAccess.Enums;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class Absence : EntityBaseWithGenericId<Guid, Absence>, ISync
    {
        private DateTime date;
        private bool isExcused;
        private AbsenceUnit unit;
        private Guid pupilId;
        private int duration;
        private String reason;
        private String comment;

        public Absence()
        {
            
        }

        [Column]
        public virtual DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        [Column]
        public virtual bool IsExcused
        {
            get { return isExcused; }
            set { isExcused = value; }
        }

        [Column]
        public virtual AbsenceUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// Holds the pupil's Guid as a plain value; this class declares no navigation property or
        /// association to the pupil.
        /// </summary>
        [Column]
        public virtual Guid PupilId
        {
            get { return pupilId; }
            set { pupilId = value; }
        }

        /// <summary>
        /// Counted in whatever Unit holds; no range check is applied, so zero or negative values
        /// are stored as given.
        /// </summary>
        [Column]
        public virtual int Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Reason and Comment are the only properties here marked Nullable, so only they may be
        /// stored as null.
        /// </summary>
        [Column, Nullable]
        public virtual String Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        [Column, Nullable]
        public virtual String Comment
        {
            get { return comment; }
            set { comment = value; }
        }
    }
}
