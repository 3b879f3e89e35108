using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs.Options;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels.Marks;

namespace Zenmezo.Tests
{
    /// <summary>
    /// Mark systems, a pupil's averages from stored test items, and the certification proposal.
    /// The mark systems whose numbers are hidden (10-1, 1-10) are left out: their stand-in constants are 0.
    /// The score -> mark lookup (MarksScaleManagerViewModel.CalculateMark over the items its services
    /// build from the view model) is not tested: the view model's constructor reads App.Current.
    /// </summary>
    [Collection("Data")]
    public class MarksTests
    {
        public MarksTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        static MarkSystemBase NewMarkSystem(Type type)
        {
            // The program hands the course's configuration to the shared mark system before use.
            var markSystem = (MarkSystemBase)Activator.CreateInstance(type);
            markSystem.MarkSystemConfig = markSystem.DefaultMarkSystemConfig;
            return markSystem;
        }

        [Theory]
        [InlineData(typeof(MarkSystem_100_0), 30, "70", "35.3", 64.5)]
        [InlineData(typeof(MarkSystem_10_0), 3, "7", "7.3", 2.5)]
        [InlineData(typeof(MarkSystem_1_5), 3, "3", "7", 6)]
        [InlineData(typeof(MarkSystem_1_6), 2, "2", "1", 1.6)]
        [InlineData(typeof(MarkSystem_1_8), 3, "CS3", "CS2.345", 2.345)]
        [InlineData(typeof(MarkSystem_20_0), 5, "25", "35", 0)]
        [InlineData(typeof(MarkSystem_6_1), 2, "5", "2.555", 4.44)]
        [InlineData(typeof(MarkSystem_A_E), 12, "12", "12.5", 12)]
        [InlineData(typeof(MarkSystem_A_F), 3, "3", "2.5", 2)]
        [InlineData(typeof(MarkSystem_E1_E4G1_G6), 12, "R2", "R2.4", 12.4)]
        [InlineData(typeof(MarkSystem_L1_G6), 7, "07", "07.456", 7.46)]
        [InlineData(typeof(MarkSystem_Sek2), 5, "10", "20", 0)]
        [InlineData(typeof(MarkSystem_E1_E4G1_G6), 12.5, "R2.5", "R2.25", 12.25)]
        [InlineData(typeof(MarkSystem_L1_G6), 7.05, "07.05", "03.1*", 3.1)]
        [InlineData(typeof(MarkSystem_V1_V5G3_G5), 10, " IV", "3.1 V*", 3.1)]
        public void MarkValueAndDisplayRoundTripAndInputIsRoundedOrBounded(Type type, double value, string display, string input, double stored)
        {
            var markSystem = NewMarkSystem(type);

            Assert.Equal(display, markSystem.MarkValueToString(value, false));
            Assert.Equal(value, markSystem.GetMarkValue(display), 6);
            Assert.Equal(stored, markSystem.GetMarkValue(input), 6);
        }

        /// <summary>
        /// 6-1 stores 7 minus the shown mark. Math: 2 (weight 1), 4 (weight 3) in the first half-year,
        /// 1 (weight 1) in the second; Art: 5 (weight 1).
        /// </summary>
        static (Course course, Subject math, List<PupilTestItemViewModel> items) StoreMarks()
        {
            DataAccessTests.NewDatabase();
            var course = new Course { Name = "7a", FirstDayOfSchoolYear = new DateTime(2023, 8, 1), LastDateOfPeriod1 = new DateTime(2024, 1, 31) };
            var pupil = new Pupil { Name = "Anna" };
            var math = new Subject { Name = "Math", Weight = 1 };
            var art = new Subject { Name = "Art", Weight = 1 };
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                uow.PupilRepository.Save(pupil);
                math.CourseId = art.CourseId = course.Id;
                uow.SubjectRepository.Save(math);
                uow.SubjectRepository.Save(art);

                void Test(Subject subject, DateTime date, int weight, double value, string display)
                {
                    var testSet = new TestSet { CourseId = course.Id, SubjectId = subject.Id, Date = date, Weight = weight, Name = subject.Name, TestSetType = TestSetType.Course };
                    uow.TestSetRepository.Save(testSet);
                    uow.TestItemRepository.Save(new TestItem { TestSetId = testSet.Id, PupilId = pupil.Id, Value = value, DisplayValue = display });
                }

                Test(math, new DateTime(2023, 9, 10), 1, 5, "2");
                Test(math, new DateTime(2023, 11, 5), 3, 3, "4");
                Test(math, new DateTime(2024, 3, 1), 1, 6, "1");
                Test(art, new DateTime(2023, 10, 1), 1, 2, "5");
            }

            // As PupilMarksViewModel.LoadPupilTestItemViewModels reads them.
            var items = new List<PupilTestItemViewModel>();
            using (var uow = UnitOfWorkFactory.CreateUnitOfWork())
            {
                var testSets = uow.TestSetRepository.GetTestSets(course, course.FirstDayOfSchoolYear).ToList();
                foreach (var testItem in uow.TestSetRepository.GetTestItems(course, pupil, course.FirstDayOfSchoolYear))
                {
                    var testSet = testSets.First(ts => ts.Id == testItem.TestSetId);
                    var item = new PupilTestItemViewModel(testItem, testSet) { Subject = MarkSystemBase.GetSubjects().FirstOrDefault(e => e.Id == testSet.SubjectId) };
                    item.Period = item.TestDate <= course.LastDateOfPeriod1.Value ? 0 : 1;
                    items.Add(item);
                }
            }
            return (course, math, items);
        }

        [Fact]
        public void SubjectAndOverallAveragesAreWeightedAndTheTrendFollowsTheTestDates()
        {
            var (_, math, items) = StoreMarks();
            var markSystem = NewMarkSystem(typeof(MarkSystem_6_1));
            var markManager = new MarkManager(items.Select(item => item.Mark), markSystem);

            // Math: (5 + 3 * 3 + 6) / 5 = 4, shown as 3; all: 22 / 6 = 3.666 cut to 3.66, shown as 3.34.
            var subjectAverage = markManager.CalculateSubjectAverage(math);
            Assert.Equal(4, subjectAverage.Value, 6);
            Assert.Equal("3", subjectAverage.DisplayValue);
            Assert.Equal("3.34", markManager.CalculateMarksAverage().DisplayValue);

            var mathMarks = items.Where(item => item.Subject.Id == math.Id).Select(item => item.Mark).ToList();
            var progress = markManager.GetMarksProgress(mathMarks);
            Assert.Equal(new[] { "2", "3.5", "3" }, progress.Select(mark => mark.DisplayValue));
            Assert.Equal(new DateTime(2023, 11, 5), progress[1].TestDate);
        }

        [Fact]
        public void CertificationProposalComesFromTheHalfYearAverage()
        {
            var (_, math, items) = StoreMarks();
            var markSystem = NewMarkSystem(typeof(MarkSystem_6_1));

            // First half-year only: (5 + 3 * 3) / 4 = 3.5, shown as 3.5; the second-half 1 does not count.
            var firstHalfYear = items.Where(item => item.Period == 0).Select(item => item.Mark);
            var average = new MarkManager(firstHalfYear, markSystem).CalculateSubjectAverage(math).DisplayValue;
            Assert.Equal("3.5", average);

            var wholeMarks = markSystem.MarkScaleOutputItems[0];
            var halfMarks = markSystem.MarkScaleOutputItems[1];
            // Outside the German configuration a half step goes one step down the stored scale: 3.5 becomes 4.
            Assert.Equal("4", markSystem.GetCertificationProposal(average, wholeMarks));
            Assert.Equal("3.5", markSystem.GetCertificationProposal(average, halfMarks));
        }
    

        [Fact]
        public void MarkOptionsStoreTheAveragingSwitchesAndANewAreaGroupOnTheSubject()
        {
            var (course, math) = StoreCourseWithMath();

            // The averaging switches of the options page belong to the selected subject.
            var options = new MarksOptionViewModel { CurrentCourse = course };
            options.UseWeightingByArea = true;
            options.UseSubjectAreaAvg = true;
            options.AddNewAreaGroup("Oral");
            options.Save();

            using (var uow = new UnitOfWork())
            {
                var stored = uow.SubjectRepository.Get(math.Id);
                Assert.True(stored.UseWeightingByArea);
                Assert.True(stored.UseSubjectAreaAvg);
                Assert.Equal("Oral", uow.AreaGroupRepository.GetBy(stored).Single().Name);
            }
        }

        static (Course course, Subject math) StoreCourseWithMath()
        {
            DataAccessTests.NewDatabase();
            var course = new Course { Name = "7a", FirstDayOfSchoolYear = new DateTime(2023, 8, 1) };
            var math = new Subject { Name = "Math", Weight = 1 };
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                math.CourseId = course.Id;
                uow.SubjectRepository.Save(math);
                uow.SubjectAreaRepository.Save(new SubjectArea { Name = "Oral", SubjectId = math.Id });
                uow.SubjectAreaRepository.Save(new SubjectArea { Name = "Written", SubjectId = math.Id });
            }
            return (course, math);
        }

        [Fact]
        public void MarkOptionsHideAndDeleteAFlaggedSubjectArea()
        {
            var (course, math) = StoreCourseWithMath();
            var options = new MarksOptionViewModel { CurrentCourse = course };

            // As the delete command leaves the area: flagged, still in the page's list.
            options.FilteredSubjectAreaItemViewModels.Single(area => area.Name == "Oral").IsDeleted = true;
            Assert.Equal(new[] { "Written" }, options.FilteredSubjectAreaItemViewModels.Select(area => area.Name));

            options.Save();
            using (var uow = new UnitOfWork())
                Assert.Equal(new[] { "Written" }, uow.SubjectAreaRepository.GetBy(math, null).Select(area => area.Name));
        }

        [Fact]
        public void SavedMarkOptionsReachTheServiceSubjects()
        {
            var (course, math) = StoreCourseWithMath();
            Assert.Equal("Math", ZenmezoService.Instance.AllSubjects.Single(subject => subject.Id == math.Id).Name);

            // Adding a subject needs the mark-system registry, which scans WPF types; a rename
            // takes the same way from the page's save to the service.
            var options = new MarksOptionViewModel { CurrentCourse = course };
            options.AllSubjectItemViewModels.Single().Name = "Algebra";
            options.Save();

            // The ribbon's marks items ask the service for the course's subjects.
            Assert.Equal("Algebra", ZenmezoService.Instance.AllSubjects.Single(subject => subject.Id == math.Id).Name);
        }

        [Fact]
        public void AStoredScoreIsShownWhenTheTestSetIsReopened()
        {
            var (course, math) = StoreCourseWithMath();
            var testSet = new TestSet { CourseId = course.Id, SubjectId = math.Id, Name = "Quiz", Weight = 1 };
            using (var uow = new UnitOfWork())
            {
                uow.TestSetRepository.Save(testSet);
                uow.TestItemRepository.Save(new TestItem { TestSetId = testSet.Id, PupilId = Guid.NewGuid(), Score = 12.5 });
            }

            // As TestSetWindowViewModel.TestItemViewModels loads a stored test set's items (the window and its
            // mark-scale manager need WPF, so none is handed in here).
            using (var uow = UnitOfWorkFactory.Create())
            {
                var item = new TestItemViewModel(null, uow.TestItemRepository.GetBy(testSet).Single(), null, false);
                Assert.Equal("12.5", item.ScoreDisplayValue);
            }
        }

        [Fact]
        public void ATestSetWithoutCourseGetsTheFallbackMarkSystemConfig()
        {
            // The constructor reads App.Current, so the manager is made without it; the getter reads only the test set.
            var manager = (MarksScaleManagerViewModel)RuntimeHelpers.GetUninitializedObject(typeof(MarksScaleManagerViewModel));
            typeof(MarksScaleManagerViewModel).GetField("_testSet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, new TestSet { Name = "Quiz" });
            Assert.Equal(MarkSystemTypeIds.NotDefined, manager.MarkSystemConfig.MarkSystemTypeId);
        }

        [Fact]
        public void ANewAreaGroupPickedForAnAreaIsStoredOnIt()
        {
            var (course, math) = StoreCourseWithMath();
            var options = new MarksOptionViewModel { CurrentCourse = course };
            options.AddNewAreaGroup("Tests");

            // As the area-group column's lookup: the new group is picked for the area before saving.
            var oral = options.FilteredSubjectAreaItemViewModels.Single(area => area.Name == "Oral");
            oral.AreaGroup = oral.AreaGroups.Single().Item;
            options.Save();

            using (var uow = new UnitOfWork())
                Assert.Equal(uow.AreaGroupRepository.GetBy(math).Single().Id, uow.SubjectAreaRepository.Get(oral.Item.Id).AreaGroupId);
        }

        [Fact]
        public void AddingASubjectAreaWaitsForASelectedSubject()
        {
            DataAccessTests.NewDatabase();
            var course = new Course { Name = "7a", FirstDayOfSchoolYear = new DateTime(2023, 8, 1) };
            using (var uow = new UnitOfWork())
                uow.CourseRepository.Save(course);

            // A course without subjects selects none; the mark system comes from the registry, which needs WPF.
            var options = new MarksOptionViewModel { CurrentCourse = course };
            typeof(MarksOptionViewModel).GetField("currentMarkSystem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(options, NewMarkSystem(typeof(MarkSystem_1_6)));
            options.AddSubjectAreaCommand.Execute();
            Assert.Empty(options.AllSubjectAreaItemViewModels);
        }

        [Fact]
        public void ScoreInputsAndTheSek2DefaultScaleGiveEachStepItsOwnValue()
        {
            // Very good to Adequate score 1 to 4.
            Assert.Equal(new double[] { 1, 2, 3, 4 }, ZenmezoService.Instance.MarkScaleScoreInputItems.Select(item => item.Value));
            // Items run from 15 points down to 0; ModernState inverts against 16.
            var markSystem = NewMarkSystem(typeof(MarkSystem_Sek2));
            Assert.Equal(Enumerable.Range(0, 16).Reverse().Select(points => (double)points), markSystem.LoadDefaultMarksScale(MarkScaleType.Score).Select(item => item.Percentage));
            Assert.Equal(Enumerable.Range(1, 16).Select(rank => (double)rank), markSystem.LoadDefaultMarksScale(MarkScaleType.ModernState).Select(item => item.Percentage));
        }
    }
}
