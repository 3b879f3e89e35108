/*
 * Maps a row of the "task" table through LinqToDB: a timed entry with an integer status, a
 * description, and optional course, original course and pupil links. IsArchived is derived from
 * ArchiveDate rather than stored, and TaskStatus names the status numbers in use.
 */
using System;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table("task")]
    public class Task : EntityBaseWithGenericId<Guid, Task>, ISync
    {
        public Task()
        {
        }
                        
            
        [Column("start_time"), Nullable]
        public virtual DateTime? StartTime{ get; set; }
    
    
        [Column("status")]
        [Nullable]
        public virtual Int32 Status{ get; set; }
    
    
        [Column("finish_time"), Nullable]
        public virtual DateTime? FinishTime{ get; set; }
    

        [Column("description"),Nullable]
        public virtual String Description{ get; set; }
        
        
        [Column("course_id")]
        [Nullable]
        public virtual Guid? CourseId{ get; set; }
        
        
        [Column("original_course_id")]
        [Nullable]
        public virtual Guid? OriginalCourseId{ get; set; }
        
        
        [Column("pupil_id")]
        [Nullable]
        public virtual Guid? PupilId{ get; set; }
        
        
        [Column("archive_date"),Nullable]
        public virtual DateTime? ArchiveDate{ get; set; }

        
        /// <summary>
        /// Any archive date counts as archived, and setting ArchiveDate back to null makes the task
        /// read as not archived.
        /// </summary>
        [NotColumn]
        public virtual bool IsArchived => this.ArchiveDate.HasValue;
    }

    /// <summary>
    /// Names the status values 0, 1 and 3; as static readonly fields rather than const, they cannot
    /// be used as switch case labels or attribute arguments.
    /// </summary>
    public static class TaskStatus
    {
        public static readonly int Undefined = 0;
        public static readonly int Open = 1;
        public static readonly int Finished = 3;
    }
}
