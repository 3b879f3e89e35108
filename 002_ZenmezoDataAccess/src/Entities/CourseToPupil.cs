/*
 * Links one pupil to one course as a separate row keyed by its own Guid. An optional archive date
 * marks the link as archived.
 */
using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;
using System;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table(Constants.TableNames.CourseToPupil)]
    public class CourseToPupil : EntityBaseWithGenericId<Guid, CourseToPupil>, ISync
    {
        public CourseToPupil()
            : base()
        {
        }

        public CourseToPupil(Course course, Pupil pupil)
            : this()
        {
            // Only the Ids are copied, so both arguments must be non-null and should already carry
            // their final Ids; a course or pupil given its Id later is not reflected here.
            this.CourseId = course.Id;
            this.PupilId = pupil.Id;
        }

        #region fields

        private Guid? _CourseId;

        [Column(Constants.Columns.CoursePassThrough), NotNull]
        public virtual Guid? CourseId { get => _CourseId; set => _CourseId = value; }

        private Guid? _PupilId;

        [Column(Constants.Columns.PupilPassThrough), NotNull]
        public virtual Guid? PupilId { get => _PupilId; set => _PupilId = value; }

        private DateTime? _ArchiveDate;

        [Column(Constants.Columns.ArchiveDate), Nullable]
        public virtual DateTime? ArchiveDate { get => _ArchiveDate; set => _ArchiveDate = value; }
        #endregion fields

        #region properties
        [NotColumn]
        public virtual bool IsArchived
        {
            get { return this.ArchiveDate.HasValue; }
        }

        #endregion
    }
}
