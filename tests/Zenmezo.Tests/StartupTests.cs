using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;
using Zenmezo.Configuration;
using Zenmezo.Configuration.Services;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.Localization.Enums;
using Zenmezo.Localization.Models;
using Zenmezo.Localization.Services;

namespace Zenmezo.Tests
{
    /// <summary>
    /// The database steps of App.OnStartup (CheckDatabaseFile, MigrateDatabase) and the lists
    /// ZenmezoService serves; the WPF parts of the start are not run here.
    /// </summary>
    [Collection("Data")]
    public class StartupTests
    {
        [Fact]
        public void NewDatabaseIsMigrated_AndKeepsItsRowsOverASecondStart()
        {
            var path = DataAccessTests.NewDatabase(migrate: false);
            using (var migrator = new Migrator(DatabaseType.Local))
                migrator.Perform();
            using (var uow = new UnitOfWork())
                uow.CourseRepository.CreateCourse("5a", DateTime.Today, DateTime.Today.AddMonths(10), new MarkSystemConfig());

            // Second start: the same file is configured again and the migration finds nothing to do.
            UnitOfWork.ConfigureDatabaseConnection(path, "secret");
            using (var migrator = new Migrator(DatabaseType.Local))
            {
                Assert.False(migrator.HasMigrations);
                migrator.Perform();
            }
            using (var uow = new UnitOfWork())
                Assert.Contains(uow.CourseRepository.GetAll(), c => c.Name == "5a");
        }

        // As App.CheckVersion: a database the start's password can't open fails the connection test, so the
        // start offers the login window; with the password entered there it opens.
        [Fact]
        public void RefusedPasswordAtStart_TakesTheLoginPath()
        {
            var path = DataAccessTests.NewDatabase();
            UnitOfWork.ConfigureDatabaseConnection(path, null);
            using (var uow = UowFactory.CreateNoValidation())
                Assert.False(uow.TestLocalConnection());

            UnitOfWork.ConfigureDatabaseConnection(path, "secret");
            using (var uow = UowFactory.CreateNoValidation())
                Assert.True(uow.TestLocalConnection());
        }

        [Fact]
        public void ZenmezoService_ReadsItsListsFromTheEmbeddedFiles()
        {
            Assert.NotEmpty(ZenmezoService.Instance.GuardianRoles);
            Assert.NotEmpty(ZenmezoService.Instance.Countries);
            Assert.NotEmpty(ZenmezoService.Instance.DefaultNoteTags);
        }

        [Fact]
        public void ZenmezoService_PupilsFromCourse_GivesOnlyThatCoursesPupils()
        {
            DataAccessTests.NewDatabase();
            Course course, other;
            Pupil pupil = new Pupil { Name = "Ada" }, stranger = new Pupil { Name = "Bob" };
            using (var uow = new UnitOfWork())
            {
                course = uow.CourseRepository.CreateCourse("5a", DateTime.Today, DateTime.Today.AddMonths(10), new MarkSystemConfig());
                other = uow.CourseRepository.CreateCourse("5b", DateTime.Today, DateTime.Today.AddMonths(10), new MarkSystemConfig());
                uow.PupilRepository.Save(pupil);
                uow.PupilRepository.Save(stranger);
                uow.CourseToPupilRepository.Save(new CourseToPupil(course, pupil));
                uow.CourseToPupilRepository.Save(new CourseToPupil(other, stranger));
            }

            Assert.Equal(new[] { "Ada" }, ZenmezoService.Instance.PupilsFromCourse(course).Select(p => p.Name));
        }

        // A settings change is saved, then taken back and saved again.
        [Fact]
        public void UserSettingsChangedAndRevertedAfterLoading_AreStoredAsReverted()
        {
            DataAccessTests.NewDatabase();
            UserSettingsService.SaveUserSettings(new UserSettings { StartMonthIndex = 8 });
            SettingsService.Load();

            UserSettings.Default.StartMonthIndex = 9;
            UserSettings.Save();
            UserSettings.Default.StartMonthIndex = 8;
            UserSettings.Save();

            SettingsService.Load();
            Assert.Equal(8, UserSettings.Default.StartMonthIndex);
        }

        // ChangeApplicationLanguage stores the choice, then restarts through WinForms and WPF; the
        // restart's start (LoadSettings) applies the stored language to the thread the resources read.
        [Fact]
        public void SwitchingTheLanguage_ChangesTheCultureTheResourcesAnswerIn()
        {
            DataAccessTests.NewDatabase();
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                typeof(LocalizationService).GetMethod("SaveLanguageToDatabase", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { new Language(LanguageType.German) });
                LocalizationService.SetInitialApplicationLanguage();

                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Null(Zenmezo.Properties.Resources.Culture);
                Assert.Equal(LanguageType.German, LocalizationService.GetLanguages().Single(l => l.IsSelected).Type);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
