using System;
using System.Collections.Generic;
using System.Linq;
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
            DataAccessFacade.Linq2DbConnection(UnitOfWork).Insert(courseToPupil);
            return courseToPupil;
        }
        
        public void ArchivePupilFromCourse(Pupil pupil, Course course)
        {
            // Only ArchiveTimestamp is set by this partial update; the filter limits it to the one
            // enrolment row, leaving the pupil's other enrolments untouched.
            DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new CourseToPupil{ ArchiveTimestamp = DateTime.UtcNow}, x=> x.PupilId == pupil.Id && x.CourseId == course.Id);
            ArchivePupilItems(pupil, course);
        }
        
        public void ArchivePupilItems(Pupil pupil, Course course)
        {
            // With one course only, every participation and document of the pupil is archived,
            // including rows whose course does not match the given one.
            if (HasSeveralCourses(pupil))
            {
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new Participation{ArchiveTimestamp = DateTime.UtcNow},
                    x => x.PupilId == pupil.Id && x.Course.Id == course.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new PupilDocument{ArchiveTimestamp = DateTime.UtcNow},
                    x => x.PupilId == pupil.Id && x.CourseId == course.Id);
            }
            else
            {
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new Participation{ArchiveTimestamp = DateTime.UtcNow},
                    x => x.PupilId == pupil.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new PupilDocument{ArchiveTimestamp = DateTime.UtcNow},
                    x => x.PupilId == pupil.Id);
            }
           
        }

        public void UndoArchivePupilFromCourse(Pupil pupil, Course course)
        {
            DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new CourseToPupil{ ArchiveTimestamp = null}, x=> x.PupilId == pupil.Id && x.CourseId == course.Id);
            UndoArchivePupilItems(pupil, course);
        }
        
        public void UndoArchivePupilItems(Pupil pupil, Course course)
        {
            // Items are restored only while the course itself is not archived; restoring the
            // enrolment of an archived course leaves its participations and documents archived.
            if (course.ArchiveTimestamp == null)
            {
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new Participation{ArchiveTimestamp = null},
                    x => x.PupilId == pupil.Id && x.Course.Id == course.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new PupilDocument{ArchiveTimestamp = null},
                    x => x.PupilId == pupil.Id && x.CourseId == course.Id);
            }
        }


        /// <summary>
        /// Files and related entities are removed before the rows they may be looked up through are
        /// deleted.
        /// </summary>
        public void DeletePupil(Pupil pupil, Course course)
        {
            DeleteFiles(pupil, course);
            RemoveRelatedEntities(pupil, course);
            if (BelongsToSeveralCourses(pupil))
            {
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new Participation{}, x=> x.PupilId == pupil.Id && x.Course.Id == course.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new PupilDocument{}, x=> x.PupilId == pupil.Id && x.CourseId == course.Id);
                // Returning here keeps the pupil row and skips the deletion log, since the pupil
                // still belongs to other courses.
                return;
            }
            else
            {
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new Participation{}, x=> x.PupilId == pupil.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new PupilDocument{}, x => x.PupilId == pupil.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new CourseToPupil{}, x=> x.PupilId == pupil.Id);
                DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new Absence{}, x=> x.PupilId == pupil.Id);
         
            }
            
            string text = $"{pupil}";
            // The logged text is cut to at most 100 characters, e.g. a 130-character name keeps
            // its first 100.
            text = text.Substring(0, Math.Min(100, text.Length));
            // The history entry is written before the pupil row is deleted.
            DataAccessFacade.Linq2DbConnection(UnitOfWork).Update(new HistoryDelete{ItemText = text}, x=> x.PupilId == pupil.Id);
            DataAccessFacade.Linq2DbConnection(UnitOfWork).Delete(new Pupil{}, x=> x.Id == pupil.Id);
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
