/*
 * Creates, deletes, archives and looks up courses through the shared UnitOfWork, which gives
 * access to the sibling repositories and a LinqToDB connection. Creating a course inserts its mark
 * system config first, then the course, then a teacher row tied to the course. Deleting a course
 * removes its dependent rows before the course row itself. Certification item configs are
 * corrected each time they are read, so the period range, the mark system type and the number of
 * configs match what the caller expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Entities;
using LinqToDB;

namespace Zenmezo.DataAccess.Repositories {
    public class CourseRepository : Repository<Course> {
        /// <summary>
        /// Certification periods are numbered from zero, so the periods kept and filled in by
        /// GetCertificationItemConfigs are 0 and 1.
        /// </summary>
        public const int MaxCertificationPeriods = 2;

        public CourseRepository(UnitOfWork uow) : base(uow) { }

        #region Methods

        #region Course operations
        #region Create
        public Course CreateCourse(
            string name,
            DateTime firstDayOfSchoolYear,
            DateTime lastDayOfSchoolYear,
            MarkSystemConfig markSystemConfig
        ) {
            // The config is inserted before the course so that its Id can be copied into the
            // course's MarkSystemConfigId.
            UnitOfWork.MarkSystemConfigRepository.Insert(markSystemConfig);

            Course course = new Course {
                Name = name,
                FirstDayOfSchoolYear = firstDayOfSchoolYear,
                LastDayOfSchoolYear = lastDayOfSchoolYear,
                MarkSystemConfigId = markSystemConfig.Id
            };

            UnitOfWork.CourseRepository.Insert(course);

            // The teacher row takes its CourseId from the course after the course has been
            // inserted.
            Teacher teacher = new Teacher {
                CourseId = course.Id
            };

            UnitOfWork.TeacherRepository.Insert(teacher);

            return course;
        }
        #endregion
        #region Delete
        public void DeleteCourse(Course course) {
            // The teacher rows are deleted by the course Id, while the other repositories below
            // are given the whole course.
            UnitOfWork.TeacherRepository.DeleteBy(course.Id);

            // A course with no mark system config skips this delete.
            if (course.MarkSystemConfigId is Guid markSystemConfigId) {
                UnitOfWork.MarkSystemConfigRepository.Delete(markSystemConfigId);
            }

            // Test items go before their test sets, subject areas and area groups before their
            // subjects, since each is found through the other.
            UnitOfWork.TestItemRepository.DeleteBy(course);
            UnitOfWork.CourseToPupilRepository.DeleteBy(course);
            UnitOfWork.NoteRepository.DeleteBy(course);
            UnitOfWork.TestSetRepository.DeleteByCourse(course);
            UnitOfWork.TaskRepository.DeleteBy(course);
            UnitOfWork.SubjectAreaRepository.DeleteBy(course);
            UnitOfWork.AreaGroupRepository.DeleteBy(course);
            UnitOfWork.CertificationItemConfigRepository.DeleteByCourse(course);
            UnitOfWork.CertificationItemRepository.DeleteByCourse(course);
            UnitOfWork.SubjectRepository.DeleteBy(course);
            // The course row is deleted last, after every dependent row listed above.
            UnitOfWork.CourseRepository.Delete(course);
        }
        #endregion
        #region Update
        public void SetArchiveDate(
            DateTime? archiveDate,
            Course course
        ) {
            // Passing null as archiveDate restores the course; a date archives it. The same value
            // is passed on to the tasks and notes of the course so they stay in step with it.
            UnitOfWork.Connection.GetTable<Course>()
                .Where(c => c.Id == course.Id)
                .Set(c => c.ArchiveDate, c => archiveDate)
                .Set(c => c.Modified, c => DateTime.UtcNow)
                .Update();

            // Both calls get the same archiveDate, so a null restores the tasks and notes as well.
            UnitOfWork.TaskRepository.SetArchiveDate(archiveDate, course);
            UnitOfWork.NoteRepository.SetArchiveDate(archiveDate, course);
        }
        #endregion
        #endregion

        #region MarkSystem operations

        #region CertificationItemConfig
        public IEnumerable<CertificationItemConfig> GetCertificationItemConfigs(
            Course course,
            Guid markSystemTypeId
        ) {
            // The configs are read up to three times more below, and each step works on the result
            // of the one before it.
            IEnumerable<CertificationItemConfig> certificationItemConfigs =
                UnitOfWork.CertificationItemConfigRepository.GetByCourse(course);

            // For example, configs for periods 0, 1 and 2 trigger this branch, the period 2 config
            // is deleted, and the list is read again.
            if (certificationItemConfigs.Any(c => c.Period < 0 || c.Period >= MaxCertificationPeriods)) {
                foreach (CertificationItemConfig certificationItemConfig in certificationItemConfigs.Where(c => c.Period >= MaxCertificationPeriods)) {
                    UnitOfWork.CertificationItemConfigRepository.Delete(certificationItemConfig);
                }

                certificationItemConfigs = UnitOfWork.CertificationItemConfigRepository.GetByCourse(course);
            }

            // If even one config has another mark system type, every config is rewritten with the
            // requested type and the list is read again.
            if (certificationItemConfigs.Any(c => c.MarkSystemTypeId != markSystemTypeId)) {
                foreach (CertificationItemConfig certificationItemConfig in certificationItemConfigs) {
                    certificationItemConfig.MarkSystemTypeId = markSystemTypeId;
                    UnitOfWork.CertificationItemConfigRepository.InsertOrReplace(certificationItemConfig);
                }

                certificationItemConfigs = UnitOfWork.CertificationItemConfigRepository.GetByCourse(course);
            }

            // For example, if only period 0 exists, the count is 1, so the loop skips 0 and
            // inserts a config for period 1.
            if (certificationItemConfigs.Count() != MaxCertificationPeriods) {
                for (int i = 0; i < MaxCertificationPeriods; i++) {
                    if (certificationItemConfigs.Any(c => c.Period == i)) {
                        continue;
                    }

                    CertificationItemConfig certificationItemConfig = new CertificationItemConfig {
                        CourseId = course.Id,
                        MarkSystemTypeId = markSystemTypeId,
                        Period = i
                    };
                    UnitOfWork.CertificationItemConfigRepository.InsertOrReplace(certificationItemConfig);
                }

                // The list is read again so that the returned configs match the stored rows,
                // including the ones inserted just above.
                certificationItemConfigs = UnitOfWork.CertificationItemConfigRepository.GetByCourse(course);
            }

            return certificationItemConfigs;
        }
        #endregion
        #endregion
        #region Misc
        public Course GetBy(
            Guid courseId
        ) {
            // Returns null when no course has this Id.
            return UnitOfWork.Connection.GetTable<Course>().Where(c => c.Id == courseId).FirstOrDefault();
        }

        public IEnumerable<Course> GetAll(
            bool isArchived
        ) {
            IQueryable<Course> courses = UnitOfWork.Connection.GetTable<Course>().Select(c => c);
            // With isArchived true only courses that have an ArchiveDate are returned; with false
            // only those without one.
            courses = isArchived ? courses.Where(c => c.ArchiveDate != null) : courses.Where(c => c.ArchiveDate == null);
            return courses.ToList();
        }

        public Course GetBy(
            Guid courseId,
            bool isArchived
        ) {
            IQueryable<Course> courses = UnitOfWork.Connection.GetTable<Course>().Where(c => c.Id == courseId);
            courses = isArchived ? courses.Where(c => c.ArchiveDate != null) : courses.Where(c => c.ArchiveDate == null);
            // Returns null both when the Id is unknown and when the course's archive state differs
            // from isArchived.
            return courses.FirstOrDefault();
        }
        #endregion

        #endregion
    }
}
