/*
 * Course workspace operations are checked by calling the repositories and view models directly
 * against a fresh database. The constructor resets the database and the shared service's sync
 * data, then stores one course that every test works in. Each test writes in one unit of work and
 * reads back in a new one, so the asserted values come from the stored data and not from entities
 * still held in memory. Pupils are added through the AddPupil helper, which mirrors the view
 * model's two saves.
 */
using System;
using System.Linq;
using Xunit;
using Zenmezo.Configuration.Services;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.ViewModels;
using Task = Zenmezo.DataAccess.Entities.Task;
using TaskStatus = Zenmezo.DataAccess.Entities.TaskStatus;

namespace Zenmezo.Tests
{
    /// <summary>
    /// The course workspace's jobs through the calls its view models and dialogs make.
    /// CourseViewModel and ImportPupilsWindow work on PupilViewModels, whose default pictures are
    /// WPF images, so the pupil side is followed through the repository calls they make;
    /// guardians and teachers go through their own view models.
    /// </summary>
    [Collection("Data")]
    public class CourseWorkspaceTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own Course
        /// object, saved into that test's new database by the constructor.
        /// </summary>
        readonly Course course = new Course { Name = "5a", FirstDayOfSchoolYear = new DateTime(2024, 8, 1), LastDayOfSchoolYear = new DateTime(2025, 7, 31) };

        public CourseWorkspaceTests()
        {
            // The database must be recreated before the course is saved, or the save would land in
            // the previous test's data.
            DataAccessTests.NewDatabase();
            // ZenmezoService.Instance is a shared singleton, so its sync data is cleared to keep
            // state from an earlier test out of this one.
            ZenmezoService.Instance.ClearSyncData();
            using (var uow = new UnitOfWork())
                uow.CourseRepository.Save(course);
        }

        /// <summary>As CourseViewModel.AddPupil: the pupil, then its link to the course.</summary>
        static Pupil AddPupil(UnitOfWork uow, Course course, string name, string lastName, GenderItem gender)
        {
            // The gender comes from the GenderItem's Gender, the same value the gender list offers
            // in the view.
            var pupil = new Pupil { Name = name, LastName = lastName, Gender = gender.Gender };
            uow.PupilRepository.Save(pupil);
            uow.CourseToPupilRepository.Save(new CourseToPupil(course, pupil));
            return pupil;
        }

        [Fact]
        public void PupilAddedByNameAndGender_IsInTheCoursesPupilList()
        {
            // Single throws if the service's list has no Female item or more than one, so the test
            // also fails if that list changes shape.
            var female = ZenmezoService.Instance.GenderItemList.Single(g => g.Gender == Gender.Female);
            using (var uow = new UnitOfWork())
            {
                AddPupil(uow, course, "Anna", "Berg", female);

                // CourseViewModel.Pupils loads the list with this query.
                var pupil = uow.PupilRepository.GetPupilsOfCourse(course.Id).Single();
                // Gender is cast to Gender? so both tuples have the same element types;
                // Pupil.Gender can be null, as the import test shows.
                Assert.Equal(("Anna", "Berg", (Gender?)Gender.Female), (pupil.Name, pupil.LastName, pupil.Gender));
            }
        }

        [Fact]
        public void PupilAndGuardianEdits_AreReadBack()
        {
            Pupil pupil;
            using (var uow = new UnitOfWork())
                pupil = AddPupil(uow, course, "Anna", "Berg", ZenmezoService.Instance.GenderItemList.First());

            // PupilViewModel's setters write the entity's contact and address; its Save updates it.
            pupil.Contact.EMail = "anna@example.org";
            // Contact and Address are edited on the entity itself, then written with Update in a
            // separate unit of work.
            pupil.Address.City = "Bern";
            using (var uow = new UnitOfWork())
                uow.PupilRepository.Update(pupil);

            // Only PupilId is set here; the view model's setters fill the remaining fields.
            var guardian = new GuardianViewModel(new Guardian { PupilId = pupil.Id });
            guardian.Name = "Eva";
            guardian.LastName = "Berg";
            guardian.Role = "Mother";
            guardian.EMail = "eva@example.org";
            // The setters mark the view model as modified, and Save clears the mark.
            Assert.True(guardian.IsModified);
            guardian.Save();
            Assert.False(guardian.IsModified);

            using (var uow = new UnitOfWork())
            {
                var stored = uow.PupilRepository.GetPupilsOfCourse(course.Id).Single();
                Assert.Equal(("anna@example.org", "Bern"), (stored.Contact.EMail, stored.Address.City));
                // PupilViewModel.Guardians reads the pupil's guardians this way.
                var read = new GuardianViewModel(uow.GuardianRepository.GetAll().Single(g => g.PupilId == pupil.Id));
                Assert.Equal(("Eva", "Berg", "Mother", "eva@example.org"), (read.Name, read.LastName, read.Role, read.EMail));
            }
        }

        [Fact]
        public void MotherGuardian_GreetsBothParentsWithSeparators()
        {
            var guardian = new GuardianViewModel(new Guardian()) { LastName = "Berg", Role = "Mother" };
            var greetings = guardian.LetterGreetingList;
            Assert.Contains("Sehr geehrter Herr Berg, sehr geehrte Frau Berg", greetings);
            // Guards against greetings where the last name runs straight into the next salutation
            // with no separator between them.
            Assert.DoesNotContain(greetings, g => g.Contains("BergSehr"));
        }

        [Fact]
        public void GuardianTabs_FollowAddingAndRemovingAGuardian()
        {
            SettingsService.Load();
            Pupil anna;
            using (var uow = new UnitOfWork())
                anna = AddPupil(uow, course, "Anna", "Berg", ZenmezoService.Instance.GenderItemList.First());
            // Guardian0 is taken before any change, so it can be passed to the remove command
            // later.
            var pupil = new PupilViewModel(anna);
            var first = pupil.Guardian0;
            var raised = new System.Collections.Generic.List<string>();
            pupil.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            // As the add tab and a tab's remove menu of PupilView.
            pupil.AddNewGuardianCommand.Execute(null);
            // Adding a guardian fills the second tab slot and raises its property.
            Assert.Contains("Guardian1", raised);
            raised.Clear();
            // Removing the first guardian raises Guardian0 and leaves Guardian1 empty: the
            // remaining guardian moves into the first slot.
            pupil.RemoveGuardianCommand.Execute(first);
            Assert.Contains("Guardian0", raised);
            Assert.Null(pupil.Guardian1);

            // A tab's remove menu shows the guardian's last name in its header.
            var headers = new System.Collections.Generic.List<string>();
            pupil.Guardian0.PropertyChanged += (sender, e) => headers.Add(e.PropertyName);
            pupil.Guardian0.LastName = "Meyer";
            // Changing the last name raises the header property, so the remove menu's text follows
            // the edit.
            Assert.Contains("ContextMenuGuardian0Header", headers);
            // Unsubscribing stops this view model from receiving messages sent in later tests.
            pupil.UnsubscribeMessages();
        }

        [Fact]
        public void PupilArchivedInOneOfTwoCourses_IsRestored_AndItsOtherCourseIsUntouched()
        {
            var other = new Course { Name = "Choir", FirstDayOfSchoolYear = course.FirstDayOfSchoolYear, LastDayOfSchoolYear = course.LastDayOfSchoolYear };
            Pupil pupil;
            Task mine, theirs;
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(other);
                pupil = AddPupil(uow, course, "Anna", "Berg", ZenmezoService.Instance.GenderItemList.First());
                // The pupil is linked to both courses, with one open task in each, so the archive
                // can be checked for staying inside one course.
                uow.CourseToPupilRepository.Save(new CourseToPupil(other, pupil));
                // Assigning inside the argument keeps the saved tasks, whose Ids are read back
                // below.
                uow.TaskRepository.Save(mine = new Task { PupilId = pupil.Id, CourseId = course.Id, Description = "5a", Status = TaskStatus.Open });
                uow.TaskRepository.Save(theirs = new Task { PupilId = pupil.Id, CourseId = other.Id, Description = "Choir", Status = TaskStatus.Open });
            }

            // As the archive and undo-archive workers of CourseViewModel.
            using (var uow = new UnitOfWork())
                uow.PupilRepository.ArchivePupilFromCourse(pupil, course);
            using (var uow = new UnitOfWork())
            {
                Assert.True(uow.CourseToPupilRepository.GetBy(course, pupil).IsArchived);
                // The pupil's link to the other course and that course's task must stay
                // unarchived.
                Assert.False(uow.CourseToPupilRepository.GetBy(other, pupil).IsArchived);
                Assert.True(uow.TaskRepository.Get(mine.Id).IsArchived);
                Assert.False(uow.TaskRepository.Get(theirs.Id).IsArchived);
            }

            using (var uow = new UnitOfWork())
                uow.PupilRepository.UndoArchivePupilFromCourse(pupil, course);
            using (var uow = new UnitOfWork())
            {
                Assert.False(uow.CourseToPupilRepository.GetBy(course, pupil).IsArchived);
                // Undoing the archive clears the flag on both the course link and that course's
                // task.
                Assert.False(uow.TaskRepository.Get(mine.Id).IsArchived);
            }
        }

        /// <summary>
        /// ImportPupilsWindow reads the clipboard and matches its columns inside the window, which
        /// is not built here; this follows a parsed table without a gender column: the gender comes
        /// from the first name, and the rows are saved into the course as its insert does.
        /// </summary>
        [Fact]
        public void ImportedPupilsWithoutGenderColumn_TakeTheGenderOfTheirFirstName()
        {
            // The second row's last name is also a first name, so it checks that only the first
            // name decides the gender; the third row's first name is expected to give no gender.
            var rows = new[] { ("Anna", "Berg"), ("Ben", "Anna"), ("Quirin", "Zoll") };
            using (var uow = new UnitOfWork())
            {
                foreach (var (firstName, lastName) in rows)
                {
                    // GetGenderFromName is given only the first name, never the last name.
                    var pupil = new Pupil { Name = firstName, LastName = lastName, Gender = ZenmezoService.Instance.GetGenderFromName(firstName) };
                    uow.PupilRepository.Save(pupil);
                    uow.CourseToPupilRepository.Save(new CourseToPupil(course, pupil));
                }

                // ToDictionary would throw on duplicate first names; the three rows have distinct
                // ones.
                var pupils = uow.PupilRepository.GetPupilsOfCourse(course.Id).ToDictionary(p => p.Name, p => p.Gender);
                Assert.Equal(Gender.Female, pupils["Anna"]);
                Assert.Equal(Gender.Male, pupils["Ben"]);
                Assert.Null(pupils["Quirin"]);
            }
        }

        [Fact]
        public void TeacherCardEdits_KeepFirstAndLastNameApart()
        {
            var teacher = new Teacher { Name = "Eva", CourseId = course.Id };
            using (var uow = new UnitOfWork())
                uow.TeacherRepository.Save(teacher);

            // The initializer sets LastName and Title after the constructor, so they go through
            // the view model's setters before Save.
            var card = new TeacherViewModel(teacher) { LastName = "Meyer", Title = "Dr." };
            card.Save();

            using (var uow = new UnitOfWork())
            {
                var read = new TeacherViewModel(uow.TeacherRepository.Get(teacher.Id));
                // FullName is expected to be first and last name joined by one space, without the
                // title.
                Assert.Equal(("Eva", "Meyer", "Eva Meyer"), (read.Name, read.LastName, read.FullName));
            }
        }

        [Fact]
        public void TeacherCardEdit_IsSavedAfterTheTeachersAreReadAgain()
        {
            SettingsService.Load();
            var teacher = new Teacher { Name = "Eva", LastName = "Berg", CourseId = course.Id };
            using (var uow = new UnitOfWork())
                uow.TeacherRepository.Save(teacher);
            var courseViewModel = new CourseViewModel(course);

            // The course view's teacher card edits, the seating plan reads the teachers, then save.
            courseViewModel.Teachers.Single().LastName = "Meyer";
            // Teachers is read again between the edit and the save, as the seating plan does; the
            // assertion checks that this second read does not lose the edit.
            _ = courseViewModel.Teachers[0];
            courseViewModel.Save();

            using (var uow = new UnitOfWork())
                Assert.Equal("Meyer", uow.TeacherRepository.Get(teacher.Id).LastName);
        }
    }
}
