using System;
using System.Collections.Generic;
using System.Linq;
using LinqToDB;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Repositories
{
    public partial class PupilRepository : Repository<Pupil>
    {
        public PupilRepository(UnitOfWork uow)
            : base(uow)
        {
        }


        /// <summary>
        /// Returns null when the pupil is already enrolled in the course, so callers must treat
        /// null as "nothing inserted" rather than as a failure.
        /// </summary>
        public CourseToPupil AddPupilToCourse(Pupil pupil, Course course)
        {
            if (DataAccessFacade.Linq2DbConnection(UnitOfWork)
                .GetTable<CourseToPupil>()
                .Where(x => x.CourseId == course.Id && x.PupilId == pupil.Id)
                .ToList()
                .Count > 0)
            {
                //Course and Pupil are already related, do nothing
                return null;
            }
            
            var courseToPupil = new CourseToPupil(course, pupil);
            // Save gives the new link its Id.
            UnitOfWork.CourseToPupilRepository.Save(courseToPupil);
            return courseToPupil;
        }
        
        public void ArchivePupilFromCourse(Pupil pupil, Course course)
        {
            // Only the archive date of the one enrolment row is set, leaving the pupil's other
            // enrolments untouched.
            UnitOfWork.CourseToPupilRepository.SetArchiveDate(DateTime.UtcNow, course, pupil);
            ArchivePupilItems(pupil, course);
        }
        
        public void ArchivePupilItems(Pupil pupil, Course course)
        {
            // With one course only, every task and note of the pupil is archived, including rows
            // whose course does not match the given one.
            if (HasSeveralCourses(pupil))
            {
                UnitOfWork.TaskRepository.SetArchiveDate(DateTime.UtcNow, course, pupil);
                UnitOfWork.NoteRepository.SetArchiveDate(DateTime.UtcNow, course, pupil);
            }
            else
            {
                UnitOfWork.TaskRepository.SetArchiveDate(DateTime.UtcNow, pupil);
                UnitOfWork.NoteRepository.SetArchiveDate(DateTime.UtcNow, pupil);
            }
           
        }

        public void UndoArchivePupilFromCourse(Pupil pupil, Course course)
        {
            UnitOfWork.CourseToPupilRepository.SetArchiveDate(null, course, pupil);
            UndoArchivePupilItems(pupil, course);
        }
        
        public void UndoArchivePupilItems(Pupil pupil, Course course)
        {
            // Items are restored only while the course itself is not archived; restoring the
            // enrolment of an archived course leaves its tasks and notes archived.
            if (course.ArchiveDate == null)
            {
                UnitOfWork.TaskRepository.SetArchiveDate(null, course, pupil);
                UnitOfWork.NoteRepository.SetArchiveDate(null, course, pupil);
            }
        }


        /// <summary>
        /// The pupil's rows of the course are removed; the pupil row itself only when the pupil
        /// belongs to no other course.
        /// </summary>
        public void DeletePupil(Pupil pupil, Course course)
        {
            if (HasSeveralCourses(pupil))
            {
                UnitOfWork.TaskRepository.DeleteBy(course, pupil);
                UnitOfWork.NoteRepository.DeleteBy(course, pupil);
                UnitOfWork.CourseToPupilRepository.DeleteBy(pupil, course);
                // Returning here keeps the pupil row, since the pupil still belongs to other
                // courses.
                return;
            }
            else
            {
                UnitOfWork.TaskRepository.DeleteBy(pupil);
                UnitOfWork.NoteRepository.DeleteBy(pupil);
                GetTable<CourseToPupil>().Where(x => x.PupilId == pupil.Id).Delete();
                UnitOfWork.AbsenceRepository.DeleteBy(pupil);
                UnitOfWork.GuardianRepository.DeleteBy(pupil);
            }

            Delete(pupil);
        }

        /// <summary>
        /// True when the pupil is enrolled in more than one course.
        /// </summary>
        public bool HasSeveralCourses(Pupil pupil)
        {
            return GetTable<CourseToPupil>().Count(x => x.PupilId == pupil.Id) > 1;
        }

        /// <summary>
        /// The pupils enrolled in the course.
        /// </summary>
        public IEnumerable<Pupil> GetRelatedPupils(Course course)
        {
            var pupilIds = GetTable<CourseToPupil>().Where(x => x.CourseId == course.Id).Select(x => x.PupilId);
            return GetTable().Where(x => pupilIds.Contains((Guid?)x.Id)).ToList();
        }

        public IEnumerable<Pupil> GetPupilsOfCourse(Guid? courseId)
        {
            Course course = new Course();
            // A null course id is replaced by Guids.OneMinus, so the lookup runs with that id
            // instead of failing.
            course.Id = courseId ?? Guids.OneMinus;
            return GetRelatedPupils(course);
        }
        
        public IEnumerable<Absence> LoadPupilAbsences(Guid pupilId, DateTime startOfYear)
        {
            // The window covers one year from the date part of startOfYear, e.g. 2023-08-01
            // through 2024-07-31 inclusive; absences without a date are skipped.
            return DataAccessFacade.Linq2DbConnection(UnitOfWork).GetTable<Absence>()
                .Where( x => x.PupilId == pupilId && x.Date != null && x.Date >= startOfYear.Date && x.Date < startOfYear.Date.AddYears(1)).ToList();
        }
        
        public IEnumerable<Absence> LoadCourseAbsences(Course course, DateTime startOfSchoolYear)
        {
            IQueryable<CourseToPupil> relation = DataAccessFacade.Linq2DbConnection(UnitOfWork).GetTable<CourseToPupil>().Where(x => x.CourseId == course.Id);
             // Unlike LoadPupilAbsences, the bounds use startOfSchoolYear with its time of day, so
             // a non-midnight value shifts both ends.
             return DataAccessFacade.Linq2DbConnection(UnitOfWork).GetTable<Absence>()
                .Where(x => relation.Any(y => y.PupilId == x.PupilId))
                .Where(x => x.Date >= startOfSchoolYear && x.Date < startOfSchoolYear.AddYears(1)).ToList();

        }
    }
}
