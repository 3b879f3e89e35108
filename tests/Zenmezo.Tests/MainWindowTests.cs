using System;
using System.Linq;
using DevExpress.Mvvm;
using Xunit;
using Zenmezo.Configuration.Services;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.Options;
using Zenmezo.ViewModels;

namespace Zenmezo.Tests
{
    /// <summary>
    /// The course operations of the main window's view model, through the calls its contexts make
    /// (MainWindowViewModel.Courses/.CommandActions): the view model itself needs a window.
    /// </summary>
    [Collection("Data")]
    public class MainWindowTests
    {
        // As the program's start: the database, then the settings the school year is read from.
        public MainWindowTests()
        {
            DataAccessTests.NewDatabase();
            SettingsService.Load();
        }

        private static Course Create(UnitOfWork uow, string name) =>
            uow.CourseRepository.CreateCourse(name, ZenmezoOptions.Instance.BeginOfSchoolYear, ZenmezoOptions.Instance.EndOfSchoolYear, new MarkSystemConfig());

        [Fact]
        public void CourseIsCreatedInTheCurrentSchoolYear_ArchivedAndRestored()
        {
            using (var uow = new UnitOfWork())
            {
                var course = Create(uow, "5a");
                Assert.True(course.FirstDayOfSchoolYear <= DateTime.Today && DateTime.Today <= course.LastDayOfSchoolYear);

                uow.CourseRepository.SetArchiveDate(DateTime.UtcNow, course);
                Assert.True(uow.CourseRepository.GetBy(course.Id).IsArchived);

                uow.CourseRepository.SetArchiveDate(null, course);
                Assert.False(uow.CourseRepository.GetBy(course.Id).IsArchived);
            }
        }

        // The settings' default start month 8 starts a new course's school year on 1 August.
        [Fact]
        public void SchoolYearStartsOnTheFirstOfTheConfiguredMonth()
        {
            Assert.Equal(new DateTime(2024, 8, 1), ZenmezoService.Instance.GetStartOfSchoolYear(2024));
            Assert.Equal(1, ZenmezoOptions.Instance.BeginOfSchoolYear.Day);
        }

        [Fact]
        public void DeletingACourse_DeletesItsPupils_AndLeavesOtherCoursesPupils()
        {
            using (var uow = new UnitOfWork())
            {
                var course = Create(uow, "5a");
                var other = Create(uow, "5b");
                Pupil mine = new Pupil { Name = "Ada" }, theirs = new Pupil { Name = "Bob" };
                uow.PupilRepository.Save(mine);
                uow.PupilRepository.Save(theirs);
                uow.CourseToPupilRepository.Save(new CourseToPupil(course, mine));
                uow.CourseToPupilRepository.Save(new CourseToPupil(other, theirs));

                // As DeleteCourseContext.DeletePupils: the course's pupils first, then the course.
                foreach (var pupil in uow.PupilRepository.GetPupilsOfCourse(course.Id).ToList())
                    uow.PupilRepository.DeletePupil(pupil, course);
                uow.CourseRepository.DeleteCourse(course);

                Assert.Null(uow.CourseRepository.GetBy(course.Id));
                Assert.Equal(new[] { "Bob" }, uow.PupilRepository.GetAll().Select(p => p.Name));
            }
        }

        // The refresh the main window sends when the notes open: the bound note list gets new criteria and loads again.
        [Fact]
        public void GlobalNotesRefresh_ReloadsTheNoteList()
        {
            var notes = new GlobalNotesViewModel();
            var before = notes.NoteFilterCriteria;
            notes.RefreshDataCommand.Execute(null);
            Assert.NotSame(before, notes.NoteFilterCriteria);
        }

        [Fact]
        public void CockpitCalendarDay_IsTheTaskListsDay_AndTheCockpitsRefreshReloadsIt()
        {
            var cockpit = new CockpitViewModel();
            var day = new DateTime(2025, 3, 3);
            cockpit.SelectedDate = day;
            Assert.Equal(day, cockpit.Filter.FromDate);
            Assert.Equal(day.AddDays(1).AddMinutes(-1), cockpit.Filter.ToDate);

            var before = cockpit.Filter;
            Messenger.Default.Send(new RefreshMessage(cockpit));
            Assert.NotSame(before, cockpit.Filter);
            Assert.Equal(day, cockpit.Filter.FromDate);
        }
    }
}
