/*
 * Maps a schedule entry to a LinqToDB table, storing its day, starting hour, length in hours and
 * optional course and subject ids. StartDate and EndDate are not columns. They are worked out on
 * each read from Day, Hour and Duration, so changing any of those moves both.
 */
using System;
using DevExpress.Mvvm.POCO;
using LinqToDB;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    [LinqToDB.Mapping.Table]
    public class ScheduleItem : EntityBaseWithGenericId<System.Guid, ScheduleItem>, Zenmezo.DataAccess.Interfaces.ISync
    {
        public ScheduleItem()
        { }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual int Hour { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual DateTime Day { get; set; }
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual int Duration { get; set; }
        
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Caption { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Description { get; set; }
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual Guid? CourseId { get; set; }
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual Guid? SubjectId { get; set; }

        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Note { get; set; }
        [LinqToDB.Mapping.Column, LinqToDB.Mapping.Nullable]
        public virtual string Background { get; set; }

        /// <summary>
        /// Day + Schedule Time
        /// </summary>
        [NotColumn]
        public virtual DateTime StartDate { get
            {
                // Hour is added to the whole Day value, so any time part Day already holds is
                // kept. Day at midnight with Hour 8 gives 08:00, and Hour 25 rolls into the next
                // day.
                DateTime day = this.Day;
                return day.AddHours(this.Hour);
            } }

        [NotColumn]
        public virtual DateTime EndDate
        {
            get
            {
                // Duration counts hours from StartDate. Hour 8 with Duration 2 ends at 10:00, and
                // Duration 0 makes EndDate equal to StartDate.
                return this.StartDate.AddHours(this.Duration);
            }
        }
    }
}
