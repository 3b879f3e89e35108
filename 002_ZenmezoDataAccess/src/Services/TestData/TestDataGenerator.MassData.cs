/*
 * Fills storage with bulk sample data: for each numbered class it creates a course spanning the
 * school year and one teacher, then the requested number of pupils. Each pupil is linked to the
 * course and gets one guardian, several notes and about fifty tasks dated around the current UTC
 * time. Names, genders, cities and texts are drawn from the shared word lists through
 * PickRandomItem and the shared random instance. After all classes, a few schedule items are
 * created that are not tied to any class.
 */
using System;
using System.Globalization;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.DataAccess.Services.TestData
{
    public partial class TestDataGenerator
    {
        /// <summary>
        /// Creates the given number of classes, numbered from 1, each with pupilsPerClass pupils.
        /// </summary>
        public void GenerateMassTestData(int classes, int pupilsPerClass, DateTime firstDayOfSchoolYear, DateTime lastDayOfSchoolYear)
        {
            for (int i = 1; i <= classes; i++)
            {
                Console.WriteLine($"class {i}/{classes}");

                Course clazz = CreateCourse("Class " + i.ToString(), firstDayOfSchoolYear, lastDayOfSchoolYear);
                CreateTeacher(PickRandomItem(femaleFirstNames), PickRandomItem(lastNames), clazz.Id, "Street ", PickRandomItem(sampleTextsF), PickRandomItem(cities));

                for (int j = 1; j <= pupilsPerClass; j++)
                {
                    string firstName;
                    Gender gender;

                    // random.Next(1, 3) returns 1 or 2, so male and female pupils are equally
                    // likely.
                    if (random.Next(1, 3) == 1)
                    {
                        firstName = PickRandomItem(maleFirstNames);
                        gender = Gender.Male;
                    }
                    else
                    {
                        firstName = PickRandomItem(femaleFirstNames);
                        gender = Gender.Female;
                    }

                    Pupil pupil = CreatePupil(firstName, PickRandomItem(lastNames), gender, PickRandomItem(sampleTextsF), PickRandomItem(cities));

                    // The unit of work is opened and disposed for each pupil's course link.
                    using (UnitOfWork unitOfWork = InternalStorage.CreateUnitOfWork())
                    {
                        _ = unitOfWork.CourseToPupilRepository.Insert(pupil, clazz);
                    }

                    // This loop runs exactly once, because k starts at 1 and the next value, 4,
                    // fails k < 2, so each pupil gets one guardian.
                    for (int k = 1; k < 2; k += 3)
                    {
                        if (random.Next(1, 3) == 1)
                        {
                            CreateGuardian(PickRandomItem(maleFirstNames), PickRandomItem(lastNames), PickRandomItem(emailDomains), pupil.Id);
                        }
                        else
                        {
                            CreateGuardian(PickRandomItem(femaleFirstNames), PickRandomItem(lastNames), PickRandomItem(emailDomains), pupil.Id);
                        }
                    }

                    // The upper bound is drawn again on each check, so the note count varies and
                    // is not uniform over 4 to 10. Dates start two days before now: k = 1 gives -2
                    // days.
                    for (int k = 1; k < random.Next(5, 12); k++)
                    {
                        string title = PickRandomItem(comments);
                        string message = "Message " + k;
                        Guid pupilId = pupil.Id;
                        Guid teacherId = clazz.Id;
                        DateTime dateTime = DateTime.UtcNow;
                        CreateNote(title, message, pupilId, teacherId, dateTime.AddDays(k - 3), Evaluation.Green);
                    }

                    // The bound is redrawn on each check (50 to 54). Task dates start one day
                    // before now, and the last argument ranges from 1 to 9.
                    for (int k = 0; k < random.Next(50, 55); k++)
                    {
                        DateTime dateTime = DateTime.UtcNow;

                        CreateTask(dateTime.AddDays(k - 1), "Reason " + k, pupil.Id, clazz.Id, random.Next(1, 10));
                    }
                }
            }

            // The bound is redrawn on each check as 5 or 6, and i starts at 1, so four or five
            // items are created. This happens even when classes is zero or less.
            for (int i = 1; i < random.Next(5, 7); i++)
            {
                string name = i.ToString(CultureInfo.InvariantCulture);
                DateTime dateTime = DateTime.UtcNow;

                CreateScheduleItem(name, dateTime.AddDays(i - 1), "Subject ", 50, random.Next(10, 50));
            }
        }
    }
}
