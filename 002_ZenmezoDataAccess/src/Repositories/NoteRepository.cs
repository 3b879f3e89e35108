using Zenmezo.DataAccess.Entities;
using LinqToDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.DataAccess.Repositories
{
    public class NoteRepository : Repository<Note>
    {
        #region Constructors

        public NoteRepository(UnitOfWork uow) : base(uow)
        {
        }

        #endregion

        #region IRepository methods

        /// <summary>
        /// Загрузить заметки
        /// </summary>
        /// <param name="pupilId">Идентификатор ученика. Значение null - любой ученик</param>
        /// <param name="courseId">Идентификатор группы. Значение null - любая группа</param>
        /// <param name="queryPupilItems">Признак выбора заметок, дополнительно к заметкам для каждой из групп, где состоит ученик, так же будет выбрана заметка, в которой не указана группа</param>
        /// <param name="fromDate">Дата от</param>
        /// <param name="toDate">Дата по</param>
        /// <param name="evaluations">Оценки, которые должны быть у среза</param>
        /// <param name="tags">Тэги</param>
        /// <param name="queryArchivedItems">Признак выбора обычных и согласно переданного параметра либо обычных либо архивированных записей</param>
        public IEnumerable<Note> LoadNotes(Guid? pupilId, Guid? courseId, bool queryPupilItems, DateTime? fromDate,
            DateTime? toDate, List<Evaluation> evaluations, List<string> tags, bool queryArchivedItems)
        {
            // Marks are turned into ints so the Contains call in the query works on plain integer
            // values.
            var evaluationsByInt = new List<int>();
            for (var i = 0; i < evaluations.Count; i++)
                evaluationsByInt.Add((int)(evaluations.ElementAt(i)));

            var resultList = new List<Note>();
            var query = UnitOfWork.DataConnection.GetTable<Note>()
                .Select(значения => значения);

            if (pupilId.HasValue)
                query = query.Where(значение => значение.PupilId == pupilId);
            if (courseId.HasValue)
            {
                // With queryPupilItems, notes without a course are kept along with the course's
                // notes. Without a courseId this flag has no effect.
                if (queryPupilItems)
                    query = query.Where(значение => (значение.CourseId == courseId || значение.CourseId == null));
                else
                    query = query.Where(значение => значение.CourseId == courseId);
            }
            // Both date bounds are inclusive: with fromDate and toDate on the same day-start
            // value, only notes at that exact moment match.
            if (fromDate.HasValue)
                query = query.Where(значение => значение.Date >= fromDate);
            if (toDate.HasValue)
                query = query.Where(значение => значение.Date <= toDate);
            // Evaluation.WithEvaluation widens the mark filter to also let through notes that have
            // no mark; without it, notes with a null mark are excluded. An empty list applies no
            // mark filter at all.
            if (evaluations.Count > 0)
            {
                if (evaluations.Contains(Evaluation.WithEvaluation))
                    query = query.Where(значение => (evaluationsByInt.Contains((int)значение.Evaluation) || значение.Evaluation == null));
                else
                    query = query.Where(значение => evaluationsByInt.Contains((int)значение.Evaluation));
            }

            // By default archived notes (a non-null ArchiveDate) are dropped; when
            // queryArchivedItems is true, archived and normal notes are both returned.
            if (!queryArchivedItems)
                query = query.Where(значение => значение.ArchiveDate == null);
            resultList.AddRange(query);

            // Tags are filtered in memory after the query has run, so every note that passes the
            // database filters is loaded first. A note is kept if any of its tags is in the list;
            // an empty tag list keeps all notes.
            if (tags.Count > 0)
                resultList = resultList.Where(значение => значение.GetOriginalTags().Any(тэг => tags.Contains(тэг))).ToList();

            return resultList;
        }

        /// <summary>
        /// Установить дату архивации заметок ученика в группе
        /// </summary>
        public void SetArchiveDate(DateTime? archiveDate, Course course, Pupil pupil)
        {
            // Passing null as archiveDate clears the archive mark. Modified is set to the current
            // UTC time on every matched row.
            var resultData = UnitOfWork.DataConnection.GetTable<Note>()
                .Where(значение =>
                    значение.PupilId == (Guid?)pupil.Id &&
                    значение.CourseId == (Guid?)course.Id)
                .Set(значение => значение.ArchiveDate, archiveDate)
                .Set(значение => значение.Modified, value => DateTime.UtcNow)
                .Update();
        }

        /// <summary>
        /// Установить дату архивации заметок группы
        /// </summary>
        public void SetArchiveDate(DateTime? archiveDate, Course course)
        {
            // This touches the course's notes for all pupils, but not notes that have no course.
            var resultData = UnitOfWork.DataConnection.GetTable<Note>()
                .Where(значение => значение.CourseId == (Guid?)course.Id)
                .Set(значение => значение.ArchiveDate, archiveDate)
                .Set(значение => значение.Modified, value => DateTime.UtcNow)
                .Update();
        }

        /// <summary>
        /// Установить дату архивации заметок ученика
        /// </summary>
        public void SetArchiveDate(DateTime? archiveDate, Pupil pupil)
        {
            // This covers all of the pupil's notes, whatever their course, including notes with no
            // course.
            var resultData = UnitOfWork.DataConnection.GetTable<Note>()
                .Where(значение => значение.PupilId == (Guid?)pupil.Id)
                .Set(значение => значение.ArchiveDate, archiveDate)
                .Set(значение => значение.Modified, value => DateTime.UtcNow)
                .Update();
        }

        /// <summary>
        /// Удалить заметки курса и ученика
        /// </summary>
        public void DeleteBy(Course course, Pupil pupil)
        {
            var deleted =
                UnitOfWork.DataConnection.GetTable<Note>().Where(
                    значение => значение.CourseId == (Guid?)course.Id && значение.PupilId == (Guid?)pupil.Id)
                    .Delete();
        }

        /// <summary>
        /// Удалить все заметки ученика
        /// </summary>
        public void DeleteBy(Pupil pupil)
        {
            var deleted =
                UnitOfWork.DataConnection.GetTable<Note>().Where(значение => значение.PupilId == (Guid?)pupil.Id)
                    .Delete();
        }

        /// <summary>
        /// Удалить заметки группы
        /// </summary>
        public void DeleteBy(Course course)
        {
            // Notes with no course are not removed here.
            UnitOfWork.DataConnection.GetTable<Note>().Where(значение => значение.CourseId == (Guid?)course.Id)
                .Delete();
        }

        #endregion
    }
}
