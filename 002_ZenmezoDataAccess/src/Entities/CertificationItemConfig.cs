/*
 * Maps certification settings for an optional course and a period to a table with a Guid key. The
 * settings are a mark system type, a trend flag and an output interval. The class only stores
 * these values; nothing here applies them.
 */
using Zenmezo.DataAccess.Interfaces;
using LinqToDB.Mapping;
using System;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class CertificationItemConfig : EntityBaseWithGenericId<Guid, CertificationItemConfig>, ISync
    {
        private Guid? courseId;
        private int period;
        private Guid markSystemTypeId;
        private bool useTrend;
        private double outputInterval;

        public CertificationItemConfig()
        {
            
        }

        [Column, Nullable]
        public virtual Guid? CourseId
        {
            get { return courseId; }
            set { courseId = value; }
        }

        [Column, Nullable]
        public virtual int Period
        {
            get { return period; }
            set { period = value; }
        }

        /// <summary>
        /// A non-nullable Guid, unlike CourseId, so it cannot be stored as null.
        /// </summary>
        [Column, Nullable]
        public virtual Guid MarkSystemTypeId
        {
            get { return markSystemTypeId; }
            set { markSystemTypeId = value; }
        }

        [Column, Nullable]
        public virtual bool UseTrend
        {
            get { return useTrend; }
            set { useTrend = value; }
        }

        /// <summary>
        /// A double with no range check; zero or negative values are stored as given.
        /// </summary>
        [Column, Nullable]
        public virtual double OutputInterval
        {
            get { return outputInterval; }
            set { outputInterval = value; }
        }
    }
}
