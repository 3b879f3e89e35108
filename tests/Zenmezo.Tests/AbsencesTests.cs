using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Services.Absences;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences;

namespace Zenmezo.Tests
{
    /// <summary>
    /// Absences are written through AbsenceDataService and read back with the pupil repository's
    /// queries, as the absence view models do; their rows are AbsenceItemViewModels and the
    /// statistics an AbsenceStatsViewModel over the rows the filter lets through
    /// (UpdateStatisticsAsync). The view models themselves (PupilAbsencesViewModel,
    /// NewAbsenceRowViewModel, AbsencesJumpViewModel) take their services from App.Container, a
    /// WPF Application type, and are not built here.
    /// </summary>
    [Collection("Data")]
    public class AbsencesTests
    {
        static readonly DateTime StartOfYear = new DateTime(2024, 8, 1);

        public AbsencesTests()
        {
            DataAccessTests.NewDatabase();
            // The absence rows look their pupil up in the service's lists.
            ZenmezoService.Instance.ClearSyncData();
        }

        static Pupil NewPupil(UnitOfWork uow, Course course, string name)
        {
            var pupil = new Pupil { Name = name };
            uow.PupilRepository.Save(pupil);
            uow.CourseToPupilRepository.Save(new CourseToPupil(course, pupil));
            return pupil;
        }

        static List<AbsenceItemViewModel> LoadPupilAbsences(Guid pupilId)
        {
            // As PupilAbsencesViewModel.LoadAbsences.
            using (var uow = new UnitOfWork())
                return uow.PupilRepository.LoadPupilAbsences(pupilId, StartOfYear).Select(a => new AbsenceItemViewModel(a)).ToList();
        }

        static AbsenceStatsViewModel Stats(IEnumerable<AbsenceItemViewModel> absences, AbsenceFilterCriteria criteria) =>
            new AbsenceStatsViewModel(absences.Where(criteria.Matches).ToList());

        [Fact]
        public void AbsenceIsRecordedEditedAndRemoved_AndTheStatisticsFollow()
        {
            var service = new AbsenceDataService();
            var course = new Course { Name = "5a", FirstDayOfSchoolYear = StartOfYear, LastDayOfSchoolYear = StartOfYear.AddYears(1).AddDays(-1) };
            Pupil anna;
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                anna = NewPupil(uow, course, "Anna");
            }

            // The new row, and the illness and delay presets, insert one absence each.
            service.Insert(new Absence { PupilId = anna.Id, Date = new DateTime(2024, 9, 2), Unit = AbsenceUnit.Session, Duration = 2, IsExcused = true, Reason = "Ill" });
            service.Insert(new Absence { PupilId = anna.Id, Date = new DateTime(2024, 9, 3), Unit = AbsenceUnit.Time, Duration = 20, IsExcused = false, Reason = "Late" });
            service.Insert(new Absence { PupilId = anna.Id, Date = new DateTime(2024, 9, 4), Unit = AbsenceUnit.Day, Duration = 1, IsExcused = false, Reason = "Unknown" });
            // Before the school year: not in the pupil's list.
            service.Insert(new Absence { PupilId = anna.Id, Date = new DateTime(2024, 7, 1), Unit = AbsenceUnit.Day, Duration = 1, IsExcused = false });

            var absences = LoadPupilAbsences(anna.Id);
            Assert.Equal(3, absences.Count);
            Assert.All(absences, a => Assert.Equal(anna.Id, a.PupilId));
            var stats = Stats(absences, new AbsenceFilterCriteria());
            Assert.Equal((2, 0, 2), (stats.SessionExcused, stats.SessionNotExcused, stats.TotalSession));
            Assert.Equal((0, 20, 20), (stats.TimeExcused, stats.TimeNotExcused, stats.TotalTime));
            Assert.Equal((0, 1, 1), (stats.DayExcused, stats.DayNotExcused, stats.TotalDay));

            // Edited in the grid, saved as PupilAbsencesViewModel.UpdateAbsence does.
            var delay = absences.Single(a => a.Unit == AbsenceUnit.Time);
            delay.IsExcused = true;
            delay.Duration = 35;
            Assert.True(delay.IsModified);
            service.UpdateAbsence(delay.Entity);
            delay.OnSaved();

            var day = absences.Single(a => a.Unit == AbsenceUnit.Day);
            service.DeleteAbsence(day.Entity);

            absences = LoadPupilAbsences(anna.Id);
            Assert.Equal(2, absences.Count);
            stats = Stats(absences, new AbsenceFilterCriteria());
            Assert.Equal((35, 0, 35), (stats.TimeExcused, stats.TimeNotExcused, stats.TotalTime));
            Assert.Equal(0, stats.TotalDay);

            // The filter panel's excused choice narrows the statistics to the unexcused rows.
            var unexcused = new AbsenceFilterCriteria { ExcusedTypes = new List<ExcusedModel> { new ExcusedModel(false) } };
            Assert.Equal(0, Stats(absences, unexcused).TotalSession + Stats(absences, unexcused).TotalTime);
        }

        [Fact]
        public void AbsenceJumpForThreePupils_AddsOneAbsenceEach_ToTheCourse()
        {
            var course = new Course { Name = "5a", FirstDayOfSchoolYear = StartOfYear, LastDayOfSchoolYear = StartOfYear.AddYears(1).AddDays(-1) };
            List<Pupil> pupils;
            Pupil other;
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                pupils = new[] { "Anna", "Ben", "Cleo" }.Select(n => NewPupil(uow, course, n)).ToList();
                var otherCourse = new Course { Name = "5b", FirstDayOfSchoolYear = StartOfYear, LastDayOfSchoolYear = course.LastDayOfSchoolYear };
                uow.CourseRepository.Save(otherCourse);
                other = NewPupil(uow, otherCourse, "Dora");
            }

            // As AbsencesJumpViewModel.CreateAbsencesFromInputs for a single day: one absence per
            // selected pupil, all stored in one transaction.
            var day = new DateTime(2024, 10, 7);
            new AbsenceDataService().AddAbsences(pupils.Select(p => new Absence
            {
                PupilId = p.Id, Date = day, IsExcused = true, Unit = AbsenceUnit.Session, Duration = 90, Reason = "Ill"
            }).ToList());
            new AbsenceDataService().Insert(new Absence { PupilId = other.Id, Date = day, Unit = AbsenceUnit.Day, Duration = 1 });

            using (var uow = new UnitOfWork())
            {
                var absences = uow.PupilRepository.LoadCourseAbsences(course, course.FirstDayOfSchoolYear).ToList();
                Assert.Equal(pupils.Select(p => p.Id).OrderBy(id => id), absences.Select(a => a.PupilId).OrderBy(id => id));
                Assert.All(absences, a => Assert.Equal(("Ill", 90, day), (a.Reason, a.Duration, a.Date)));
            }
        }
    }
}
