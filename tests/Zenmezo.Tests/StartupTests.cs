using System;
using System.Linq;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Components;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;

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
    }
}
