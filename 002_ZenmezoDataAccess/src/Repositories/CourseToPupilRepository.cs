/*
 * Reads, archives and removes pupil-to-course link rows, matching on pupil and course ids. Updates
 * and deletes run as single set-based LinqToDB statements without loading entities first, and
 * enrolment is handed to the unit of work's pupil repository.
 */
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories {
    public class CourseToPupilRepository : Repository<CourseToPupil> {
        public CourseToPupilRepository(UnitOfWork uow) : base(uow) { }

        /// <summary>
        /// Returns null when the pupil has no link row for this course.
        /// </summary>
        public CourseToPupil GetBy(Course course, Pupil pupil) {
            return GetTable().Where(x => x.PupilId == pupil.Id && x.CourseId == course.Id)
                .FirstOrDefault();
        }

        /// <summary>
        /// A null archiveDate clears the archive date, and Modified is stamped in UTC; if no row
        /// matches, nothing changes and no error is raised.
        /// </summary>
        public void SetArchiveDate(DateTime? archiveDate, Course course, Pupil pupil) {
            GetTable().Where(x => x.PupilId == pupil.Id && x.CourseId == course.Id)
                .Set(x => x.ArchiveDate, archiveDate)
                .Set(x => x.Modified, DateTime.UtcNow)
                .Update();
        }

        /// <summary>
        /// Drops the links of every pupil in the course.
        /// </summary>
        public void DeleteBy(Course course) {
            GetTable().Where(x => x.CourseId == course.Id)
                .Delete();
        }

        /// <summary>
        /// Enrols the pupil in the course, as PupilRepository.AddPupilToCourse does.
        /// </summary>
        public CourseToPupil Insert(Pupil pupil, Course course) => UnitOfWork.PupilRepository.AddPupilToCourse(pupil, course);

        public void DeleteBy(Pupil pupil, Course course) {
            GetTable().Where(x => x.PupilId == pupil.Id && x.CourseId == course.Id)
                .Delete();
        }


    }
}
