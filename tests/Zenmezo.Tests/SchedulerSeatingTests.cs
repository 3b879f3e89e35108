/*
 * Exercises the week scheduler's stored lessons, the lesson view model's accept, cancel and
 * shorten commands, the shared custom clipboard and the seating repository. Each test that touches
 * data first calls DataAccessTests.NewDatabase, so it starts from an empty store and no rows carry
 * over between tests. Writes happen in one UnitOfWork and reads in a later one, so the assertions
 * see what was saved rather than objects still held in memory. The clipboard test has no database
 * step, but it subscribes to a static event and must unsubscribe afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Views.WeekScheduler.ClipBoard;

namespace Zenmezo.Tests
{
    /// <summary>
    /// The week scheduler and the seating plan read and write through the repositories the view
    /// models call; a lesson's edit is accepted through its view model, the other view models hold
    /// WPF types and are followed through the code. Moving the week (and pasting a week onto the
    /// next one) is not tested: the week is moved only through WeekSchedulerViewModel.CurrentDay,
    /// whose setter refreshes a GridControl; the seating plan's view model builds
    /// CollectionViewSources and PupilViewModels.
    /// </summary>
    [Collection("Data")]
    public class SchedulerSeatingTests
    {
        [Fact]
        public void ScheduleItemIsCreatedMovedCopiedToAnotherDayAndDeleted()
        {
            DataAccessTests.NewDatabase();
            var monday = new DateTime(2025, 3, 3);
            // Hour and Duration are whole lesson slots: this lesson starts in slot 1 and spans two
            // slots.
            var item = new ScheduleItem { Day = monday, Hour = 1, Duration = 2, Caption = "Maths" };
            using (var uow = new UnitOfWork())
            {
                uow.ScheduleItemRepository.Save(item);
                item.Hour = 3;
                // Saving the same object a second time updates its row instead of adding one;
                // otherwise the week read below would hold three items, not two.
                uow.ScheduleItemRepository.Save(item);
                // The copy is a new entity two days later that takes the moved hour, 3, and keeps
                // the duration and caption.
                uow.ScheduleItemRepository.Save(new ScheduleItem { Day = monday.AddDays(2), Hour = item.Hour, Duration = item.Duration, Caption = item.Caption });
            }

            using (var uow = new UnitOfWork())
            {
                // Sorting by day makes week[0] the Monday lesson whatever order the repository
                // returns, so the Delete call below removes the moved original.
                var week = uow.ScheduleItemRepository.LoadScheduleItems(null, null, monday, monday.AddDays(4)).OrderBy(i => i.Day).ToList();
                Assert.Equal(new[] { monday, monday.AddDays(2) }, week.Select(i => i.Day));
                Assert.All(week, i => Assert.Equal(3, i.Hour));
                uow.ScheduleItemRepository.Delete(week[0]);
            }

            using (var uow = new UnitOfWork())
            {
                // With the Monday lesson deleted, only the copy remains within the
                // Monday-to-Friday range.
                Assert.Equal(monday.AddDays(2), uow.ScheduleItemRepository.LoadScheduleItems(null, null, monday, monday.AddDays(4)).Single().Day);
            }
        }

        [Fact]
        public void AcceptingAnEditedLesson_StoresIt_AndEndsEditing()
        {
            DataAccessTests.NewDatabase();
            var week = new Zenmezo.ViewModels.WeekScheduler.WeekSchedulerViewModel();
            // The lesson is put in editing mode first, so the accept command has an open edit to
            // store and close.
            var lesson = new Zenmezo.ViewModels.WeekScheduler.ScheduleItemViewModel(new ScheduleItem { Day = new DateTime(2025, 3, 3), Hour = 1, Duration = 1 }, week) { IsEditing = true };
            lesson.Caption = "Maths";

            lesson.AcceptCommand.Execute(null);

            Assert.False(lesson.IsEditing);
            using (var uow = new UnitOfWork())
                Assert.Equal("Maths", uow.ScheduleItemRepository.LoadScheduleItems(null, null, lesson.Day, lesson.Day).Single().Caption);
        }

        [Fact]
        public void CopiedWeekStaysOnTheClipBoardUntilCleared()
        {
            // The counter tracks DataChanged raises: SetData and Clear each raise the event once,
            // which gives the expected 2.
            var changes = 0;
            EventHandler handler = (s, e) => changes++;
            CustomClipBoard.DataChanged += handler;
            try
            {
                var data = new ClipBoardData<IEnumerable<ScheduleItem>> { Data = new[] { new ScheduleItem { Caption = "Maths" } }, Mode = ClipBoardData<IEnumerable<ScheduleItem>>.CopyMode.Copy };
                // The string "week" is the key; GetData and ContainsData must use the same key to
                // find the entry.
                CustomClipBoard.SetData("week", data);

                Assert.True(CustomClipBoard.ContainsData("week"));
                // Assert.Same checks that the clipboard returns the stored object by reference,
                // not an equal copy.
                Assert.Same(data, CustomClipBoard.GetData("week"));
                CustomClipBoard.Clear();
                Assert.False(CustomClipBoard.ContainsData("week"));
                // After Clear, GetData gives null for the missing key instead of throwing.
                Assert.Null(CustomClipBoard.GetData("week"));
                Assert.Equal(2, changes);
            }
            finally
            {
                // The event is static, so the handler is removed even after a failed assert;
                // otherwise it would keep counting during later tests.
                CustomClipBoard.DataChanged -= handler;
            }
        }

        [Fact]
        public void SeatsAssignedToPupilsAreSavedAndReadBackForTheirCourse()
        {
            DataAccessTests.NewDatabase();
            var course = new Course { Name = "5a" };
            var pupil = new Pupil { Name = "Anna", LastName = "Berg" };
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                uow.PupilRepository.Save(pupil);
                uow.SeatingRepository.Save(new DataAccess.Entities.SeatingPlanner { CourseId = course.Id, PupilId = pupil.Id, PosX = 120, PosY = 80, Angle = 90, IsAssigned = true });
                // This seat belongs to a random course id, so the Single filter on the saved
                // course's id has to leave it out.
                uow.SeatingRepository.Save(new DataAccess.Entities.SeatingPlanner { CourseId = Guid.NewGuid(), PupilId = pupil.Id, PosX = 1, PosY = 1 });
            }

            using (var uow = new UnitOfWork())
            {
                var seat = uow.SeatingRepository.GetAll().Single(s => s.CourseId == course.Id);
                Assert.Equal(pupil.Id, seat.PupilId);
                // Comparing one tuple checks position, angle and the assigned flag together.
                Assert.Equal((120.0, 80.0, 90.0, true), (seat.PosX, seat.PosY, seat.Angle, seat.IsAssigned));
            }
        }

        [Fact]
        public void ShorteningALesson_RedrawsItsSpan_AndStoresIt()
        {
            DataAccessTests.NewDatabase();
            var item = new ScheduleItem { Day = new DateTime(2025, 3, 3), Hour = 1, Duration = 3, Caption = "Maths" };
            using (var uow = new UnitOfWork())
                uow.ScheduleItemRepository.Save(item);
            var lesson = new Zenmezo.ViewModels.WeekScheduler.ScheduleItemViewModel(item, new Zenmezo.ViewModels.WeekScheduler.WeekSchedulerViewModel());
            var changed = new List<string>();
            lesson.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The command takes the lesson as its parameter and lowers Duration by one, from 3 to
            // 2.
            new Zenmezo.ViewModels.WeekScheduler.WeekControlViewModel().DecreaseDurationCommand.Execute(lesson);

            // The grid's RowSpan is bound to Duration.
            Assert.Contains("Duration", changed);
            using (var uow = new UnitOfWork())
                Assert.Equal(2, uow.ScheduleItemRepository.LoadScheduleItems(null, null, item.Day, item.Day).Single().Duration);
        }

        [Fact]
        public void CancellingAnEditedLesson_RestoresCaptionCourseAndSubject()
        {
            DataAccessTests.NewDatabase();
            var maths = new Course { Name = "5a" };
            var art = new Course { Name = "6b" };
            var painting = new Subject { Name = "Painting", Weight = 1 };
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(maths);
                uow.CourseRepository.Save(art);
                painting.CourseId = art.Id;
                uow.SubjectRepository.Save(painting);
            }
            // Cleared after the saves above, so that the lesson built next can find both new
            // courses in lesson.Courses.
            ZenmezoService.Instance.ClearSyncData();
            var lesson = new Zenmezo.ViewModels.WeekScheduler.ScheduleItemViewModel(new ScheduleItem { Day = new DateTime(2025, 3, 3), Hour = 1, Duration = 1, Caption = "Maths", CourseId = maths.Id }, new Zenmezo.ViewModels.WeekScheduler.WeekSchedulerViewModel()) { IsEditing = true };

            lesson.Caption = "Art";
            // Caption, course and subject are all changed while editing, so the cancel command has
            // to restore each of the three.
            lesson.SelectedCourse = lesson.Courses.Single(c => c.Id == art.Id);
            lesson.SelectedSubject = painting;
            lesson.CancelCommand.Execute(null);

            // The lesson had no subject, so cancelling leaves it without one.
            Assert.Equal(("Maths", (Guid?)maths.Id, (Guid?)null), (lesson.Caption, lesson.CourseId, lesson.SubjectId));
        }

        [Fact]
        public void SubjectWithoutCourse_IsLeftOutOfTheSubjectFilter()
        {
            DataAccessTests.NewDatabase();
            using (var uow = new UnitOfWork())
                uow.SubjectRepository.Save(new Subject { Name = "Painting", Weight = 1 });

            // The only subject has no CourseId, so the scheduler's subject filter list stays
            // empty.
            Assert.Empty(new Zenmezo.ViewModels.WeekScheduler.WeekSchedulerViewModel().SubjectFilterItems);
        }
    }
}
