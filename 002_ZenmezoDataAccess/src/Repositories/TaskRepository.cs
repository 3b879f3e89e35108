using System;
using System.Collections.Generic;
using System.Linq;
using Zenmezo.DataAccess.Entities;
using LinqToDB;

namespace Zenmezo.DataAccess.Repositories {
    public class TaskRepository : Repository<Task> {
        public TaskRepository(UnitOfWork uow) : base(uow) {
        }

        // Delete all finished Task records for a given pupil and course. When the pupil or course is specified as a parameter
        // value of null, all finished Task records for the other parameter are deleted for the specified course or pupil (respectively).
        public int DeleteFinishedTasks(Guid? pupilId, Guid? courseId) {
            var tasksToDelete = new List<Task>();
            var tasks = DataConnection.GetTable<Task>()
                .Select(task => task)
                .Where(task => task.Status == TaskStatus.Finished);
            if (pupilId.HasValue) {
                tasks = tasks.Where(task => task.PupilId == pupilId);
            }

            if (courseId.HasValue) {
                tasks = tasks.Where(task => task.CourseId == courseId);
            }

            // The rows are read into memory before deleting, so the method returns the number of
            // finished tasks that matched, not the count reported by Delete; a row changed between
            // the two statements makes them differ.
            tasksToDelete.AddRange(tasks);
            var result = tasksToDelete.Count;
            // Runs as a single DELETE with the same filters; with both ids null every finished
            // task in the table is removed.
            var numRowsDeleted = tasks.Delete();
            return result;
        }

        /// <summary>
        ///     Query tasks dependant on parameterValues.
        /// </summary>
        public IEnumerable<Task> LoadTasks(Guid? pupilId, Guid? courseId, bool queryPupilItems, int? status,
            DateTime? fromDate, DateTime? toDate, bool queryArchivedItems) {
            var queryResults = new List<Task>();
            var query = DataConnection.GetTable<Task>()
                .Select(task => task);


            if (pupilId.HasValue) {
                query = query.Where(task => task.PupilId == pupilId);
            }

            if (courseId.HasValue) {
                // Are tasks without a course included?
                if (!queryPupilItems) {
                    query = query.Where(task => task.CourseId == courseId);
                }
                else {
                    // With queryPupilItems set, tasks that belong to no course are returned
                    // alongside the course's tasks, still limited by pupilId when one is given.
                    query = query.Where(task => task.CourseId == courseId || task.CourseId == null);
                }
            }

            // Undefined acts as "any status", the same as passing null.
            if (status.HasValue && status != TaskStatus.Undefined) {
                query = query.Where(task => task.Status == status);
            }

            if (fromDate.HasValue) {
                // Both date bounds are inclusive; a task starting exactly at fromDate or toDate is
                // returned.
                query = query.Where(task => task.StartTime >= fromDate);
            }

            if (toDate.HasValue) {
                query = query.Where(task => task.StartTime <= toDate);
            }

            // Archived tasks are those with a non-null ArchiveDate; they are dropped unless asked
            // for.
            if (!queryArchivedItems) {
                query = query.Where(task => task.ArchiveDate == null);
            }

            // Executes the query once and materialises it, so callers get a list rather than a
            // deferred query.
            queryResults.AddRange(query);
            return queryResults;
        }

        // Apply archive date to all Task records for a given pupil and course.
        public void SetArchiveDate(DateTime? archiveDate, Course course, Pupil pupil) {
            // Passing a null archiveDate clears the archive mark; Modified is set to UTC now on
            // every matched row either way.
            _ = DataConnection.GetTable<Task>()
                .Where(task => task.PupilId == pupil.Id
                               && task.CourseId == course.Id)
                .Set(task => task.ArchiveDate, archiveDate)
                .Set(task => task.Modified, DateTime.UtcNow)
                .Update();
        }

        // Apply archive date to all Task records for a given course.
        public void SetArchiveDate(DateTime? archiveDate, Course course) {
            _ = DataConnection.GetTable<Task>()
                .Where(task => task.CourseId == course.Id)
                .Set(task => task.ArchiveDate, archiveDate)
                .Set(task => task.Modified, DateTime.UtcNow)
                .Update();
        }

        // Apply archive date to all Task records for a given pupil.
        public void SetArchiveDate(DateTime? archiveDate, Pupil pupil) {
            _ = DataConnection.GetTable<Task>()
                .Where(task => task.PupilId == pupil.Id)
                .Set(task => task.ArchiveDate, archiveDate)
                .Set(task => task.Modified, DateTime.UtcNow)
                .Update();
        }

        // Delete all Task records for a given pupil and course.
        public void DeleteBy(Course course, Pupil pupil) {
            // Deletes regardless of status or archive date.
            _ = DataConnection.GetTable<Task>()
                .Where(task => task.PupilId == pupil.Id
                               && task.CourseId == course.Id)
                .Delete();
        }

        // Delete all Task records for a given pupil.
        public void DeleteBy(Pupil pupil) {
            _ = DataConnection.GetTable<Task>()
                .Where(task => task.PupilId == pupil.Id)
                .Delete();
        }

        // Delete all Task records for a given course.
        public void DeleteBy(Course course) {
            _ = DataConnection.GetTable<Task>()
                .Where(task => task.CourseId == course.Id)
                .Delete();
        }
    }
}
