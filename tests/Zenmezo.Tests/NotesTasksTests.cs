/*
 * Each test starts from a new database, stores pupils, notes or tasks through their view models or
 * repositories, and reads them back through the repositories or the filter criteria of view
 * models. The criteria's week, today and month setters fill FromDate and ToDate, and those fields
 * are passed positionally to LoadNotes and LoadTasks. The later tests send program messages by
 * reflection through the DevExpress default messenger and check how the pupil, cockpit and
 * global-task view models rebuild their criteria. Tests in the "Data" collection do not run in
 * parallel with each other, so the shared database, settings and service singleton are touched by
 * one test at a time.
 */
using System;
using System.Linq;
using Xunit;
using Zenmezo.Configuration.Services;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;
using Task = Zenmezo.DataAccess.Entities.Task;
using TaskStatus = Zenmezo.DataAccess.Entities.TaskStatus;

namespace Zenmezo.Tests
{
    /// <summary>
    /// Notes and tasks are saved through their view models and read back with the criteria the
    /// filter controls fill, passed to the repositories as NoteControl and TaskControl pass them;
    /// the controls themselves are WPF types.
    /// </summary>
    [Collection("Data")]
    public class NotesTasksTests
    {
        /// <summary>
        /// Saves through the caller's unit of work and returns the entity so its Id can be used for
        /// notes, tasks or course links in that same unit of work.
        /// </summary>
        static Pupil NewPupil(UnitOfWork uow, string name)
        {
            var pupil = new Pupil { Name = name };
            uow.PupilRepository.Save(pupil);
            return pupil;
        }

        [Fact]
        public void NoteOfAPupilIsFoundByDateRangeEvaluationAndTag()
        {
            // A fresh database means Single() and Count() see only the rows this test stores.
            DataAccessTests.NewDatabase();
            Pupil anna;
            using (var uow = new UnitOfWork())
                anna = NewPupil(uow, "Anna");

            // The IsModified check right after Save makes a note that was not written fail here
            // rather than later at the query.
            void SaveNote(DateTime date, Evaluation evaluation, string tag)
            {
                var note = new NoteViewModel(new Note { Date = date, Comment = tag + " note", Tag = tag }) { PupilId = anna.Id, CurrentEvaluation = evaluation };
                note.Save();
                Assert.False(note.IsModified);
            }

            // Only the first note matches every criterion. The second differs by its Green
            // evaluation, the third lacks the Test tag, and the fourth is two months back, outside
            // the week range.
            SaveNote(DateTime.Today, Evaluation.LightRed, "Homework, Test");
            SaveNote(DateTime.Today, Evaluation.Green, "Test");
            SaveNote(DateTime.Today, Evaluation.LightRed, "Homework");
            SaveNote(DateTime.Today.AddMonths(-2), Evaluation.LightRed, "Test");

            var criteria = new NoteFilterCriteria { PupilId = anna.Id };
            criteria.SetWeekFilter();
            criteria.Evaluations.Add(Evaluation.LightRed);
            criteria.Tags.Add("Test");

            using (var uow = new UnitOfWork())
            {
                // The single hit carries the tag "Homework, Test", so a note whose tag list
                // contains Test matches the Test criterion, while a note tagged only Homework does
                // not.
                var notes = uow.NoteRepository.LoadNotes(criteria.PupilId, criteria.CourseId, criteria.PupilId.HasValue, criteria.FromDate,
                                                         criteria.ToDate, criteria.Evaluations, criteria.Tags, false).ToList();
                Assert.Equal("Homework, Test note", notes.Single().Comment);
            }
        }

        [Fact]
        public void TaskOfAPupilIsFoundByDateRangeAndStatus()
        {
            DataAccessTests.NewDatabase();
            Pupil anna;
            using (var uow = new UnitOfWork())
                anna = NewPupil(uow, "Anna");

            void SaveTask(DateTime date, int status, string description)
            {
                // A new row's task is marked modified, so its first Save writes it.
                var task = new TaskViewModel(new Task { StartTime = date, Status = status, Description = description }) { IsModified = true, Pupil = anna };
                task.Save();
            }

            // Only "open" is both today and Open. "finished" differs by status and "old" by date.
            SaveTask(DateTime.Today, TaskStatus.Open, "open");
            SaveTask(DateTime.Today, TaskStatus.Finished, "finished");
            SaveTask(DateTime.Today.AddMonths(-2), TaskStatus.Open, "old");

            var criteria = new TaskFilterCriteria { PupilId = anna.Id, Status = TaskStatus.Open };
            criteria.SetWeekFilter();

            using (var uow = new UnitOfWork())
            {
                // Status Open removes "finished" and the week range removes "old", leaving one
                // task. With Undefined, only the range applies, which gives 2.
                Assert.Equal("open", uow.TaskRepository.LoadTasks(criteria.PupilId, criteria.CourseId, false, criteria.Status,
                                                                   criteria.FromDate, criteria.ToDate, true).Single().Description);
                // The empty entry of the status filter stands for Undefined: every status of the range.
                Assert.Equal(2, uow.TaskRepository.LoadTasks(criteria.PupilId, criteria.CourseId, false, TaskStatus.Undefined,
                                                              criteria.FromDate, criteria.ToDate, true).Count());
            }
        }

        [Fact]
        public void TaskAddedOutsideACourse_IsStoredAndListedInTheGlobalTasks()
        {
            DataAccessTests.NewDatabase();

            // NewTaskRowViewModel.AddTask on a row with pupil and course pickers and neither chosen
            // (the global task list) now saves the task itself instead of handing it to a course.
            var task = new TaskViewModel(new Task { Status = TaskStatus.Open, StartTime = DateTime.Today, Description = "Order chalk" }) { IsModified = true };
            // Save runs while a unit of work is open; that outer unit of work is disposed without
            // any other use.
            using (new UnitOfWork())
                task.Save();

            // With no pupil, no course, Undefined status, no dates and the third flag true,
            // LoadTasks returns the task stored without course or pupil.
            using (var uow = new UnitOfWork())
                Assert.Equal("Order chalk", uow.TaskRepository.LoadTasks(null, null, true, TaskStatus.Undefined, null, null, false).Single().Description);
        }

        [Fact]
        public void PupilsDateFilters_KeepTheChosenDates()
        {
            DataAccessTests.NewDatabase();
            SettingsService.Load();
            var pupil = new PupilViewModel(new Pupil { Name = "Anna" });

            // The two filters are set independently. Tasks start today, and notes start on the
            // first day of the current month, for example the 1st of this month in this year.
            pupil.SetTodayFilterForTasks();
            pupil.SetThisMonthFilterForNotes();

            Assert.Equal(DateTime.Today, pupil.TaskFilterCriteria.FromDate);
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), pupil.NoteFilterCriteria.FromDate);
            // Unsubscribing from the messenger keeps this pupil from reacting to messages that
            // later tests send through the default messenger.
            pupil.UnsubscribeMessages();
        }

        [Fact]
        public void TaskJumpForThreePupilsCreatesOneTaskEach()
        {
            DataAccessTests.NewDatabase();
            var course = new Course { Name = "5a", FirstDayOfSchoolYear = new DateTime(2024, 8, 1), LastDayOfSchoolYear = new DateTime(2025, 7, 31) };
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                // The pupils, their tasks and the final load all share this one unit of work.
                var pupils = new[] { "Anna", "Ben", "Cleo" }.Select(name => NewPupil(uow, name)).ToList();

                // As TaskJumpWindow does: one shared unit of work, a fresh task per selected pupil.
                foreach (var pupil in pupils)
                    uow.TaskRepository.Save(new Task { CourseId = course.Id, OriginalCourseId = course.Id, PupilId = pupil.Id, Description = "Bring the atlas", Status = TaskStatus.Open });

                // Course id with Undefined status returns every task of the course. Comparing the
                // sorted pupil ids proves exactly one task per pupil, with none missing or
                // doubled.
                var tasks = uow.TaskRepository.LoadTasks(null, course.Id, false, TaskStatus.Undefined, null, null, false).ToList();
                Assert.Equal(pupils.Select(p => p.Id).OrderBy(id => id), tasks.Select(t => t.PupilId.Value).OrderBy(id => id));
            }
        }

        /// <summary>Sends one of the program's internal messages, as the new task and note rows send them.</summary>
        static void SendAsTheRowsDo(string messageType)
        {
            // The message type is looked up by its full name in the view models' assembly, and the
            // generic IMessenger.Send is invoked for it. CreateInstance with true also accepts a
            // non-public parameterless constructor.
            var type = typeof(PupilViewModel).Assembly.GetType(messageType);
            typeof(DevExpress.Mvvm.IMessenger).GetMethod("Send").MakeGenericMethod(type)
                .Invoke(DevExpress.Mvvm.Messenger.Default, new[] { Activator.CreateInstance(type, true) });
        }

        [Fact]
        public void NewTaskAndNote_LeaveTheSchoolYearOfAPupilsCourseOutOfTheSharedFilters()
        {
            DataAccessTests.NewDatabase();
            SettingsService.Load();
            Course course;
            using (var uow = new UnitOfWork())
                course = uow.CourseRepository.CreateCourse("5a", new DateTime(2024, 8, 1), new DateTime(2025, 7, 31), new MarkSystemConfig());
            var pupil = new PupilViewModel(new Pupil { Name = "Anna" }) { CurrentCourseViewModel = new CourseViewModel(course) };
            var settings = Configuration.UserSettings.Default;
            // Fresh, dateless criteria in the user settings give a known start for the null checks
            // at the end.
            settings.PupilTaskFilterCriteria = new TaskFilterCriteria();
            settings.PupilNoteFilterCriteria = new NoteFilterCriteria();

            // A saved new task or note makes every pupil apply its filters again.
            SendAsTheRowsDo("Singletons.EmptySettingsContext");
            SendAsTheRowsDo("Singletons.EmptyFilterContext");
            // Unsubscribing right after the sends keeps this pupil out of the messages of later
            // tests.
            pupil.UnsubscribeMessages();

            // The pupil's own task filter starts on its course's first day of school year, while
            // the shared settings criteria keep both dates null.
            Assert.Equal(new DateTime(2024, 8, 1), pupil.TaskFilterCriteria.FromDate);
            Assert.Equal((null, null), (settings.PupilTaskFilterCriteria.FromDate, settings.PupilTaskFilterCriteria.ToDate));
            Assert.Equal((null, null), (settings.PupilNoteFilterCriteria.FromDate, settings.PupilNoteFilterCriteria.ToDate));
        }

        [Fact]
        public void CockpitTaskList_ReloadsAfterATaskFromItsNewRow()
        {
            // No database is made here; only the identity and FromDate of the cockpit's Filter are
            // compared.
            var cockpit = new CockpitViewModel();
            var filter = cockpit.Filter;

            SendAsTheRowsDo("Singletons.EmptySettingsContext");

            // A new criteria object makes the cockpit's TaskControl load its tasks again.
            Assert.NotSame(filter, cockpit.Filter);
            // The replacement has the same FromDate, so only the object changes, not the range.
            Assert.Equal(filter.FromDate, cockpit.Filter.FromDate);
        }

        [Fact]
        public void GlobalTasks_AllCoursesAndBlankPupilEntries_ClearTheFilter()
        {
            DataAccessTests.NewDatabase();
            // The service's sync data is cleared after the new database is made and before the
            // view model reads its course and pupil lists.
            ZenmezoService.Instance.ClearSyncData();
            var tasks = new GlobalTasksViewModel();

            // Choosing the all-courses entry and the pupil entry whose Id is Guids.OneMinus leaves
            // both filter ids null.
            tasks.CurrentCourse = tasks.AllCourses.Single(c => c.IsAllCourse);
            tasks.CurrentPupil = tasks.AllPupils.Single(p => p.Id == Guids.OneMinus);

            Assert.Null(tasks.TaskFilterCriteria.CourseId);
            Assert.Null(tasks.TaskFilterCriteria.PupilId);
        }

        [Fact]
        public void GlobalTasks_ChoosingAnotherCourse_DropsAPupilNotInIt()
        {
            DataAccessTests.NewDatabase();
            Course a, b;
            using (var uow = new UnitOfWork())
            {
                a = uow.CourseRepository.CreateCourse("5a", new DateTime(2024, 8, 1), new DateTime(2025, 7, 31), new MarkSystemConfig());
                b = uow.CourseRepository.CreateCourse("5b", new DateTime(2024, 8, 1), new DateTime(2025, 7, 31), new MarkSystemConfig());
                // Only course a gets Anna, so she is not a pupil of course b.
                uow.CourseToPupilRepository.Save(new CourseToPupil(a, NewPupil(uow, "Anna")));
            }
            ZenmezoService.Instance.ClearSyncData();
            var tasks = new GlobalTasksViewModel();

            tasks.CurrentCourse = tasks.AllCourses.Single(c => c.Id == a.Id);
            tasks.CurrentPupil = tasks.AllPupils.Single(p => p.Name == "Anna");
            // Switching to course b after Anna was chosen clears PupilId, because she is not in
            // that course.
            tasks.CurrentCourse = tasks.AllCourses.Single(c => c.Id == b.Id);

            Assert.Null(tasks.TaskFilterCriteria.PupilId);
        }
    }
}
