using System;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;

namespace Zenmezo.DataAccess.Services.TestData
{
    // Each holder stands for the one call GenerateDemoData makes through it.

    internal static class Sentinel115
    {
        public static DateTime Call(DateTime dayInWeek, bool onlyWorkingDays) => dayInWeek.FirstDayOfWeek(onlyWorkingDays);
    }

    internal static class Sentinel096
    {
        public static UnitOfWork Call() => new UnitOfWork();
    }

    internal static class InstanceHolder0782
    {
        public static PupilRepository Invoke(UnitOfWork unitOfWork) => unitOfWork.PupilRepository;
    }

    internal static class Sentinel111
    {
        public static CourseToPupil Invoke(PupilRepository repository, Pupil pupil, Course course) => repository.AddPupilToCourse(pupil, course);
    }

    internal static class InstanceHolder1332
    {
        public static Guid Invoke(Pupil pupil) => pupil.Id;
    }

    internal static class InstanceHolder095
    {
        public static Guid Invoke(Course course) => course.Id;
    }

    internal static class InstanceHolder1432
    {
        public static void Invoke(AbsenceGenerator generator, DateTime currentDate, Guid[] pupils) => generator.GenerateAbsences(currentDate, pupils);
    }
}
