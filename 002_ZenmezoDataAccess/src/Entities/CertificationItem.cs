/*
 * Maps one certification entry to a table with a Guid key. The entry holds a calculated value and
 * a separately stored display value for an optional course, pupil and subject, with a lock flag,
 * an optional date, a period number and a comment. Each property only wraps its field; nothing
 * here computes CalculatedValue or keeps it in step with DisplayValue.
 */
using LinqToDB.Mapping;
using System;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class CertificationItem : EntityBaseWithGenericId<Guid, CertificationItem>, ISync
    {
        /// <summary>
        /// The three ids are nullable Guids, so an item may lack any of them.
        /// </summary>
        private Guid? courseId;
        private Guid? pupilId;
        private Guid? subjectId;
        /// <summary>
        /// Both values are strings, so marks are kept as text, not numbers.
        /// </summary>
        private String calculatedValue;
        private String displayValue;
        private bool isLocked;
        private DateTime? date;
        private int period;
        private String comment;

        public CertificationItem()
        {
            
        }

        [Column, Nullable]
        public virtual Guid? CourseId
        {
            get { return courseId; }
            set { courseId = value; }
        }

        [Column, Nullable]
        public virtual Guid? PupilId
        {
            get { return pupilId; }
            set { pupilId = value; }
        }

        [Column, Nullable]
        public virtual Guid? SubjectId
        {
            get { return subjectId; }
            set { subjectId = value; }
        }

        [Column, Nullable]
        public virtual String CalculatedValue
        {
            get { return calculatedValue; }
            set { calculatedValue = value; }
        }

        [Column, Nullable]
        public virtual String DisplayValue
        {
            get { return displayValue; }
            set { displayValue = value; }
        }

        /// <summary>
        /// IsLocked is only stored; no member of this class checks it before a setter changes a
        /// value.
        /// </summary>
        [Column, Nullable]
        public virtual bool IsLocked
        {
            get { return isLocked; }
            set { isLocked = value; }
        }

        /// <summary>
        /// Date is nullable, but Period is a plain int, so an unset period reads as zero.
        /// </summary>
        [Column, Nullable]
        public virtual DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }

        [Column, Nullable]
        public virtual int Period
        {
            get { return period; }
            set { period = value; }
        }

        [Column, Nullable]
        public virtual String Comment
        {
            get { return comment; }
            set { comment = value; }
        }
    }
}
