/*
 * Seeds one course and one pupil with a maths-style subject and a reading subject, their subject
 * areas, and a run of dated assessment results. SeedPupilTests builds the rows top-down: subject,
 * then its area groups, then its subject areas, then test sets with one test item each. Each child
 * row is given its parent's Guid, read after the parent has been inserted, so the blocks must keep
 * this order. Every insert runs in its own short-lived UnitOfWork rather than one shared unit. The
 * method ends by calling TestSetRepository.CreateTestSet four more times.
 */
using System;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Repositories;
using Zenmezo.Theme.Core;

namespace Zenmezo.DataAccess.Services.TestData {

    /// <summary>
    /// Generates test data.
    /// </summary>
    public partial class TestDataGenerator {

        /// <summary>
        /// Seeds subjects, subject areas and test results for a pupil of a course.
        /// </summary>
        /// <param name="course">The course.</param>
        /// <param name="pupil">The pupil.</param>
        private void SeedPupilTests(Course course, Pupil pupil) {
            // Caches the course Guid because every subject and every hand-built test set below is
            // tied to this one course.
            Guid courseGuid = course.Guid;

            // First subject, marked Internal = true; its name comes from the string table.
            // GenerationMode and TestCount are plain values that this method passes through
            // without reading them.
            Subject subject = new Subject() {
                CourseGuid = courseGuid,
                Name = StringTable.GetString("GENERIC_ENTRANCE_ASSESSMENT"),
                GenerationMode = "N+1",
                TestCount = 4,
                Internal = true,
            };

            // The subject is inserted before anything reads subject.Guid. Its unit of work is
            // disposed as soon as the block closes, so nothing stays open across the later
            // inserts.
            using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.SubjectRepository.Insert(subject); }

            // Three area groups split the first subject, with Order 1, 2 and 3. Each records the
            // subject's Guid so it is attached to that subject.
            AreaGroup numberAreaGroup = new AreaGroup() {
                SubjectGuid = subject.Guid,
                Name = StringTable.GetString("GENERIC_NUMBER_PLURAL"),
                Type = "Number",
                Order = 1,
            };
            AreaGroup shapeSpaceMeasureAreaGroup = new AreaGroup() {
                SubjectGuid = subject.Guid,
                Name = StringTable.GetString("GENERIC_SHAPE_SPACE_MEASURE"),
                Type = "ShapeSpaceMeasure",
                Order = 2,
            };
            AreaGroup statisticsAreaGroup = new AreaGroup() {
                SubjectGuid = subject.Guid,
                Name = StringTable.GetString("GENERIC_STATISTICS"),
                Type = "Statistics",
                Order = 3,
            };

            // All three groups go through one unit of work. The group Guids must be read after
            // this block, because the subject areas below reference them.
            using (UnitOfWork unitOfWork = new UnitOfWork()) {
                unitOfWork.AreaGroupRepository.Insert(numberAreaGroup);
                unitOfWork.AreaGroupRepository.Insert(shapeSpaceMeasureAreaGroup);
                unitOfWork.AreaGroupRepository.Insert(statisticsAreaGroup);
            }

            // Eight subject areas belong to the first subject, numbered 1 to 8 across all groups
            // rather than restarting in each group. Two belong to the number group, three to
            // shape/space/measure and three to statistics.
            SubjectArea additionSubtractionSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = numberAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_ADDITION_AND_SUBTRACTION"),
                Type = "AdditionSubtraction",
                Order = 1,
            };
            SubjectArea multiplicationDivisionSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = numberAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_MULTIPLICATION_AND_DIVISION"),
                Type = "MultiplicationDivision",
                Order = 2,
            };
            // Order keeps counting from the number group's last area: shape is 3, length 4 and
            // mass 5.
            SubjectArea shapeSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = shapeSpaceMeasureAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_SHAPE_PLURAL"),
                Type = "Shape",
                Order = 3,
            };
            SubjectArea lengthSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = shapeSpaceMeasureAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_LENGTH"),
                Type = "Length",
                Order = 4,
            };
            // Mass gets none of the hand-built test sets below. It is used only by the two "Maths
            // Test Set" calls at the end.
            SubjectArea massSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = shapeSpaceMeasureAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_MASS"),
                Type = "Mass",
                Order = 5,
            };
            // The three statistics areas, Order 6 to 8, are inserted but no test set in this
            // method points at them. Length gets none either.
            SubjectArea organisingDataSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = statisticsAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_ORGANISING_DATA"),
                Type = "OrganisingData",
                Order = 6,
            };
            SubjectArea illustratingDataSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = statisticsAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_ILLUSTRATING_DATA"),
                Type = "IllustratingData",
                Order = 7,
            };
            SubjectArea interpretingDataSubjectArea = new SubjectArea() {
                SubjectGuid = subject.Guid,
                AreaGroupGuid = statisticsAreaGroup.Guid,
                Name = StringTable.GetString("GENERIC_INTERPRETING_DATA"),
                Type = "InterpretingData",
                Order = 8,
            };

            // Inserts all eight areas in one unit of work, after the group inserts. Each area
            // carries an AreaGroupGuid taken from a group that was already inserted.
            using (UnitOfWork unitOfWork = new UnitOfWork()) {
                unitOfWork.SubjectAreaRepository.Insert(additionSubtractionSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(multiplicationDivisionSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(shapeSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(lengthSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(massSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(organisingDataSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(illustratingDataSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(interpretingDataSubjectArea);
            }

            // Second subject, set up like the first except Internal = false. It also gets a
            // string-table name.
            Subject readingSubject = new Subject() {
                CourseGuid = courseGuid,
                Name = StringTable.GetString("GENERIC_READING"),
                GenerationMode = "N+1",
                TestCount = 4,
                Internal = false,
            };

            // The reading subject is inserted on its own so its Guid can be read by the three
            // areas that follow.
            using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.SubjectRepository.Insert(readingSubject); }

            // Reading areas leave AreaGroupGuid unset, so they belong to no group. Their names are
            // literal English strings rather than string-table lookups, and Order starts again at
            // 1.
            SubjectArea wordReadingSubjectArea = new SubjectArea() {
                SubjectGuid = readingSubject.Guid,
                Name = "Word Reading",
                Type = "WordReading",
                Order = 1,
            };
            SubjectArea comprehensionSubjectArea = new SubjectArea() {
                SubjectGuid = readingSubject.Guid,
                Name = "Comprehension",
                Type = "Comprehension",
                Order = 2,
            };
            SubjectArea fluencySubjectArea = new SubjectArea() {
                SubjectGuid = readingSubject.Guid,
                Name = "Fluency",
                Type = "Fluency",
                Order = 3,
            };

            // Inserts the three reading areas together; test sets 6 to 10 and the two reading
            // CreateTestSet calls refer to them.
            using (UnitOfWork unitOfWork = new UnitOfWork()) {
                unitOfWork.SubjectAreaRepository.Insert(wordReadingSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(comprehensionSubjectArea);
                unitOfWork.SubjectAreaRepository.Insert(fluencySubjectArea);
            }

            {
                // Each inner block builds one test set and one test item for the pupil. Maths sets
                // 1 to 5 use Term 1 to 5, and their start dates run 114, 102, 89, 77 and 60 days
                // before now, so numbering and dates rise together.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-114),
                    Name = "Test Set 1",
                    CourseGuid = courseGuid,
                    SubjectGuid = subject.Guid,
                    SubjectAreaGuid = additionSubtractionSubjectArea.Guid,
                    Term = 1,
                    Type = TestSetType.Assessment,
                };

                // The test set must be inserted before the item, because the item reads
                // testSet.Guid.
                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                // One result for this pupil. Score is a fraction, and the seeded values stay
                // between 0.35 and 0.72. Level is a free-form string.
                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.4,
                    Level = "1c",
                };

                // The item has its own unit of work, separate from the set's. Each of the ten
                // blocks therefore runs two units.
                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Sets 2 and 3 both target multiplication/division, giving that area two results
                // over time (0.55, then 0.62).
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-102),
                    Name = "Test Set 2",
                    CourseGuid = courseGuid,
                    SubjectGuid = subject.Guid,
                    SubjectAreaGuid = multiplicationDivisionSubjectArea.Guid,
                    Term = 2,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.55,
                    Level = "1b",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Starts 89 days back, 13 days after set 2. It keeps the same subject area and
                // moves to Term 3.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-89),
                    Name = "Test Set 3",
                    CourseGuid = courseGuid,
                    SubjectGuid = subject.Guid,
                    SubjectAreaGuid = multiplicationDivisionSubjectArea.Guid,
                    Term = 3,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.62,
                    Level = "1a",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Sets 4 and 5 both point at the shape area. Their scores rise from 0.48 to 0.7
                // across Terms 4 and 5.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-77),
                    Name = "Test Set 4",
                    CourseGuid = courseGuid,
                    SubjectGuid = subject.Guid,
                    SubjectAreaGuid = shapeSubjectArea.Guid,
                    Term = 4,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.48,
                    Level = "2c",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Latest maths result, dated 60 days back. It is the last set tied to the first
                // subject before the reading sets begin.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-60),
                    Name = "Test Set 5",
                    CourseGuid = courseGuid,
                    SubjectGuid = subject.Guid,
                    SubjectAreaGuid = shapeSubjectArea.Guid,
                    Term = 5,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.7,
                    Level = "1b",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Reading sets 6 to 10 start Term again at 1 and continue to 5. Their start dates
                // (48, 38, 30, 19 and 11 days back) are all more recent than every maths set.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-48),
                    Name = "Test Set 6",
                    CourseGuid = courseGuid,
                    SubjectGuid = readingSubject.Guid,
                    SubjectAreaGuid = wordReadingSubjectArea.Guid,
                    Term = 1,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.35,
                    Level = "1c",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Sets 7 and 8 both target comprehension. Their scores are 0.5 and then 0.66.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-38),
                    Name = "Test Set 7",
                    CourseGuid = courseGuid,
                    SubjectGuid = readingSubject.Guid,
                    SubjectAreaGuid = comprehensionSubjectArea.Guid,
                    Term = 2,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.5,
                    Level = "2b",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Dated 30 days back, eight days after set 7. It uses the same reading subject and
                // comprehension area, in Term 3.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-30),
                    Name = "Test Set 8",
                    CourseGuid = courseGuid,
                    SubjectGuid = readingSubject.Guid,
                    SubjectAreaGuid = comprehensionSubjectArea.Guid,
                    Term = 3,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.66,
                    Level = "2c",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Sets 9 and 10 both target fluency. Their scores are 0.58 and then 0.72, the
                // highest score seeded here.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-19),
                    Name = "Test Set 9",
                    CourseGuid = courseGuid,
                    SubjectGuid = readingSubject.Guid,
                    SubjectAreaGuid = fluencySubjectArea.Guid,
                    Term = 4,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.58,
                    Level = "1c",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            {
                // Most recent hand-built set, 11 days back. Its item uses the same pupil Guid as
                // every other item.
                TestSet testSet = new TestSet() {
                    StartDate = DateTime.UtcNow.AddDays(-11),
                    Name = "Test Set 10",
                    CourseGuid = courseGuid,
                    SubjectGuid = readingSubject.Guid,
                    SubjectAreaGuid = fluencySubjectArea.Guid,
                    Term = 5,
                    Type = TestSetType.Assessment,
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.Insert(testSet); }

                TestItem testItem = new TestItem() {
                    TestSetGuid = testSet.Guid,
                    PupilGuid = pupil.Guid,
                    Score = 0.72,
                    Level = "1b",
                };

                using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestItemRepository.Insert(testItem); }
            }

            // These four sets go through the repository's CreateTestSet rather than Insert. Each
            // call gets the course, a date, a name, a subject, a subject area, a TestSetType and
            // an integer (1 to 4 across the calls). No TestItem is built here for the pupil.
            using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.CreateTestSet(course, DateTime.UtcNow, "Reading Test Set A", readingSubject, wordReadingSubjectArea, TestSetType.Assessment, 1); }

            // Same reading subject and word-reading area as the call above, dated one day earlier.
            // The integer argument is 2.
            using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.CreateTestSet(course, DateTime.UtcNow.AddDays(-1), "Reading Test Set B", readingSubject, wordReadingSubjectArea, TestSetType.Assessment, 2); }

            // The first maths call uses the mass area, dated two days back, with 3 as the integer
            // argument.
            using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.CreateTestSet(course, DateTime.UtcNow.AddDays(-2), "Maths Test Set A", subject, massSubjectArea, TestSetType.Assessment, 3); }

            // Calls UtcNow again, so this date is a moment later than the one passed in the
            // "Reading Test Set A" call. The integer argument is 4.
            using (UnitOfWork unitOfWork = new UnitOfWork()) { unitOfWork.TestSetRepository.CreateTestSet(course, DateTime.UtcNow, "Maths Test Set B", subject, massSubjectArea, TestSetType.Assessment, 4); }
        }
    }
}
