/*
 * Builds a demo data set for one course that spans the given school-year dates: twelve pupils
 * enrolled in it, their guardians, notes, absences, tasks, a teacher and a list of schedule items.
 * Names, cities and texts are picked by index from shared lists such as maleFirstNames, lastNames
 * and cities, and most other inputs come from EmbeddedResourceReader and EmbeddedStringReader. The
 * course and pupils are created first because every later step uses their Id values. Dates are
 * offsets from one creationDate, so the whole set moves with the current week. The steps run in a
 * fixed order with no error handling.
 */
using System;
using DevExpress.Mvvm;
using Zenmezo.DataAccess.Entities;
using LinqToDB;
using LinqToDB.Common;
using LinqToDB.Data;
using Singletons;
using Exception = System.Exception;
using Task = Zenmezo.DataAccess.Entities.Task;

namespace Zenmezo.DataAccess.Services.TestData
{
    public partial class TestDataGenerator
    {
        /// <summary>
        /// Forwards to GenerateDemoData with the same two dates unchanged, so both entry points
        /// produce identical data.
        /// </summary>
        public void Generate(DateTime firstDayOfSchoolYear, DateTime lastDayOfSchoolYear) => GenerateDemoData(firstDayOfSchoolYear, lastDayOfSchoolYear);

        /// <summary>
        /// Runs straight through with no branches or loops: course, pupils, enrolment, guardians,
        /// notes, absences, tasks, teacher, then schedule items. Each step reads the Id values
        /// produced by the course and pupil steps, so those two must stay first. Nothing is rolled
        /// back here, so an exception partway leaves the later steps unrun.
        /// </summary>
        public void GenerateDemoData(DateTime firstDayOfSchoolYear, DateTime lastDayOfSchoolYear)
        {
            // creationDate is the base for every note, task, absence and schedule date below.
            // DateTime.Today is local midnight, and ToUniversalTime shifts it by the local offset,
            // so at UTC+2 it becomes 22:00 UTC on the previous day before FirstDayOfWeek is
            // applied. That can move the week start back by one day, and the time of day is
            // carried into every date added below.
            var creationDate = DateTime.Today.ToUniversalTime().FirstDayOfWeek(EmbeddedResourceReader.ReadInt32(1328) != 0);

            // create a course
            var course = CreateCourse(EmbeddedStringReader.ReadString(8565), firstDayOfSchoolYear, lastDayOfSchoolYear);

            // create some pupils and add them to the course
            var pupil1 = CreatePupil(maleFirstNames[EmbeddedResourceReader.ReadInt32(1332)], lastNames[EmbeddedResourceReader.ReadInt32(1336)], (Gender)EmbeddedResourceReader.ReadInt32(1340), sampleTextsF[EmbeddedResourceReader.ReadInt32(1344)], cities[EmbeddedResourceReader.ReadInt32(1348)]);
            // Each pupil takes a first name, last name, sample text and city by index from the
            // shared lists, plus a Gender cast from a read integer. An index outside a list's
            // bounds throws, and equal indexes give pupils the same value. The Gender cast does no
            // range check, so an undefined integer becomes an enum value without any exception.
            var pupil2 = CreatePupil(maleFirstNames[EmbeddedResourceReader.ReadInt32(1352)], lastNames[EmbeddedResourceReader.ReadInt32(1356)], (Gender)EmbeddedResourceReader.ReadInt32(1360), sampleTextsF[EmbeddedResourceReader.ReadInt32(1364)], cities[EmbeddedResourceReader.ReadInt32(1368)]);
            var pupil3 = CreatePupil(maleFirstNames[EmbeddedResourceReader.ReadInt32(1372)], lastNames[EmbeddedResourceReader.ReadInt32(1376)], (Gender)EmbeddedResourceReader.ReadInt32(1380), sampleTextsF[EmbeddedResourceReader.ReadInt32(1384)], cities[EmbeddedResourceReader.ReadInt32(1388)]);
            var pupil4 = CreatePupil(maleFirstNames[EmbeddedResourceReader.ReadInt32(1392)], lastNames[EmbeddedResourceReader.ReadInt32(1396)], (Gender)EmbeddedResourceReader.ReadInt32(1400), sampleTextsF[EmbeddedResourceReader.ReadInt32(1404)], cities[EmbeddedResourceReader.ReadInt32(1408)]);
            var pupil5 = CreatePupil(maleFirstNames[EmbeddedResourceReader.ReadInt32(1412)], lastNames[EmbeddedResourceReader.ReadInt32(1416)], (Gender)EmbeddedResourceReader.ReadInt32(1420), sampleTextsF[EmbeddedResourceReader.ReadInt32(1424)], cities[EmbeddedResourceReader.ReadInt32(1428)]);
            var pupil6 = CreatePupil(maleFirstNames[EmbeddedResourceReader.ReadInt32(1432)], lastNames[EmbeddedResourceReader.ReadInt32(1436)], (Gender)EmbeddedResourceReader.ReadInt32(1440), sampleTextsF[EmbeddedResourceReader.ReadInt32(1444)], cities[EmbeddedResourceReader.ReadInt32(1448)]);
            // From here the first names come from femaleFirstNames instead of maleFirstNames. The
            // Gender value is still read on its own, so the name list and the stored gender are
            // not tied together in code. The sample text still comes from sampleTextsF for every
            // pupil.
            var pupil7 = CreatePupil(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1452)], lastNames[EmbeddedResourceReader.ReadInt32(1456)], (Gender)EmbeddedResourceReader.ReadInt32(1460), sampleTextsF[EmbeddedResourceReader.ReadInt32(1464)], cities[EmbeddedResourceReader.ReadInt32(1468)]);
            var pupil8 = CreatePupil(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1472)], lastNames[EmbeddedResourceReader.ReadInt32(1476)], (Gender)EmbeddedResourceReader.ReadInt32(1480), sampleTextsF[EmbeddedResourceReader.ReadInt32(1484)], cities[EmbeddedResourceReader.ReadInt32(1488)]);
            var pupil9 = CreatePupil(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1492)], lastNames[EmbeddedResourceReader.ReadInt32(1496)], (Gender)EmbeddedResourceReader.ReadInt32(1500), sampleTextsF[EmbeddedResourceReader.ReadInt32(1504)], cities[EmbeddedResourceReader.ReadInt32(1508)]);
            var pupil10 = CreatePupil(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1512)], lastNames[EmbeddedResourceReader.ReadInt32(1516)], (Gender)EmbeddedResourceReader.ReadInt32(1520), sampleTextsF[EmbeddedResourceReader.ReadInt32(1524)], cities[EmbeddedResourceReader.ReadInt32(1528)]);
            var pupil11 = CreatePupil(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1532)], lastNames[EmbeddedResourceReader.ReadInt32(1536)], (Gender)EmbeddedResourceReader.ReadInt32(1540), sampleTextsF[EmbeddedResourceReader.ReadInt32(1544)], cities[EmbeddedResourceReader.ReadInt32(1548)]);
            // All twelve pupil objects must exist before the enrolment block below, since
            // AddPupilToCourse takes the objects themselves and the later steps take their Id
            // values.
            var pupil12 = CreatePupil(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1552)], lastNames[EmbeddedResourceReader.ReadInt32(1556)], (Gender)EmbeddedResourceReader.ReadInt32(1560), sampleTextsF[EmbeddedResourceReader.ReadInt32(1564)], cities[EmbeddedResourceReader.ReadInt32(1568)]);

            // A single UnitOfWork is used for the twelve enrolments. The using block disposes it
            // when the block ends, including when an AddPupilToCourse call throws, so a failure
            // partway stops the remaining enrolments.
            using (var unitOfWork = new UnitOfWork())
            {
                // Pupils are enrolled in the same order they were created. Each call passes the
                // same course object.
                unitOfWork.PupilRepository.AddPupilToCourse(pupil1, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil2, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil3, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil4, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil5, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil6, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil7, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil8, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil9, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil10, course);
                unitOfWork.PupilRepository.AddPupilToCourse(pupil11, course);
                // Enrolment ends here and the unit of work is disposed. Guardians, notes and tasks
                // below are created through separate calls, not through this unitOfWork.
                unitOfWork.PupilRepository.AddPupilToCourse(pupil12, course);
            }

            // create guardians for the pupils
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1572)], lastNames[EmbeddedResourceReader.ReadInt32(1576)], emailDomains[EmbeddedResourceReader.ReadInt32(1580)], pupil1.Id);
            // Guardians link to a pupil only through pupil.Id, which each pupil object must carry
            // once CreatePupil has returned. Most pupils get two guardians, one name from each
            // first-name list, and each guardian gets an email domain picked by index from
            // emailDomains.
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1584)], lastNames[EmbeddedResourceReader.ReadInt32(1588)], emailDomains[EmbeddedResourceReader.ReadInt32(1592)], pupil1.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1596)], lastNames[EmbeddedResourceReader.ReadInt32(1600)], emailDomains[EmbeddedResourceReader.ReadInt32(1604)], pupil2.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1608)], lastNames[EmbeddedResourceReader.ReadInt32(1612)], emailDomains[EmbeddedResourceReader.ReadInt32(1616)], pupil2.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1620)], lastNames[EmbeddedResourceReader.ReadInt32(1624)], emailDomains[EmbeddedResourceReader.ReadInt32(1628)], pupil3.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1632)], lastNames[EmbeddedResourceReader.ReadInt32(1636)], emailDomains[EmbeddedResourceReader.ReadInt32(1640)], pupil3.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1644)], lastNames[EmbeddedResourceReader.ReadInt32(1648)], emailDomains[EmbeddedResourceReader.ReadInt32(1652)], pupil4.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1656)], lastNames[EmbeddedResourceReader.ReadInt32(1660)], emailDomains[EmbeddedResourceReader.ReadInt32(1664)], pupil4.Id);
            // pupil5 gets a single guardian from the female list, while every other pupil gets
            // two. That makes 23 guardians in total.
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1668)], lastNames[EmbeddedResourceReader.ReadInt32(1672)], emailDomains[EmbeddedResourceReader.ReadInt32(1676)], pupil5.Id);
            // From pupil6 on, the pattern of two guardians per pupil, male-list name first,
            // continues through pupil12.
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1680)], lastNames[EmbeddedResourceReader.ReadInt32(1684)], emailDomains[EmbeddedResourceReader.ReadInt32(1688)], pupil6.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1692)], lastNames[EmbeddedResourceReader.ReadInt32(1696)], emailDomains[EmbeddedResourceReader.ReadInt32(1700)], pupil6.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1704)], lastNames[EmbeddedResourceReader.ReadInt32(1708)], emailDomains[EmbeddedResourceReader.ReadInt32(1712)], pupil7.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1716)], lastNames[EmbeddedResourceReader.ReadInt32(1720)], emailDomains[EmbeddedResourceReader.ReadInt32(1724)], pupil7.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1728)], lastNames[EmbeddedResourceReader.ReadInt32(1732)], emailDomains[EmbeddedResourceReader.ReadInt32(1736)], pupil8.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1740)], lastNames[EmbeddedResourceReader.ReadInt32(1744)], emailDomains[EmbeddedResourceReader.ReadInt32(1748)], pupil8.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1752)], lastNames[EmbeddedResourceReader.ReadInt32(1756)], emailDomains[EmbeddedResourceReader.ReadInt32(1760)], pupil9.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1764)], lastNames[EmbeddedResourceReader.ReadInt32(1768)], emailDomains[EmbeddedResourceReader.ReadInt32(1772)], pupil9.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1776)], lastNames[EmbeddedResourceReader.ReadInt32(1780)], emailDomains[EmbeddedResourceReader.ReadInt32(1784)], pupil10.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1788)], lastNames[EmbeddedResourceReader.ReadInt32(1792)], emailDomains[EmbeddedResourceReader.ReadInt32(1796)], pupil10.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1800)], lastNames[EmbeddedResourceReader.ReadInt32(1804)], emailDomains[EmbeddedResourceReader.ReadInt32(1808)], pupil11.Id);
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1812)], lastNames[EmbeddedResourceReader.ReadInt32(1816)], emailDomains[EmbeddedResourceReader.ReadInt32(1820)], pupil11.Id);
            CreateGuardian(maleFirstNames[EmbeddedResourceReader.ReadInt32(1824)], lastNames[EmbeddedResourceReader.ReadInt32(1828)], emailDomains[EmbeddedResourceReader.ReadInt32(1832)], pupil12.Id);
            // This is the last guardian call. Pupil references below continue to use only Id
            // values.
            CreateGuardian(femaleFirstNames[EmbeddedResourceReader.ReadInt32(1836)], lastNames[EmbeddedResourceReader.ReadInt32(1840)], emailDomains[EmbeddedResourceReader.ReadInt32(1844)], pupil12.Id);

            // create notes
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1848)], EmbeddedStringReader.ReadString(8580), pupil1.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1852)), (Evaluation)EmbeddedResourceReader.ReadInt32(1860));
            // Each note takes a comment chosen by index from comments, a text string, the pupil
            // and course Ids, a date and an Evaluation. The date is creationDate plus a read
            // number of days as a double. For example, 1.5 adds 36 hours, and a negative number
            // puts the note before creationDate. The Evaluation cast, like the Gender cast,
            // accepts any integer.
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1864)], EmbeddedStringReader.ReadString(8613), pupil2.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1868)), (Evaluation)EmbeddedResourceReader.ReadInt32(1876));
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1880)], EmbeddedStringReader.ReadString(8670), pupil3.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1884)), (Evaluation)EmbeddedResourceReader.ReadInt32(1892));
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1896)], EmbeddedStringReader.ReadString(8685), pupil4.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1900)), (Evaluation)EmbeddedResourceReader.ReadInt32(1908));
            // The notes are not in pupil order. This one and the ones after it target pupil12,
            // pupil11, pupil9, pupil10, pupil8 and pupil5, and several pupils get no note at all.
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1912)], EmbeddedStringReader.ReadString(8726), pupil12.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1916)), (Evaluation)EmbeddedResourceReader.ReadInt32(1924));
            // This note uses creationDate directly with no day offset, so it falls exactly on the
            // week start computed above.
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1928)], EmbeddedStringReader.ReadString(8825), pupil11.Id, course.Id, creationDate, (Evaluation)EmbeddedResourceReader.ReadInt32(1932));
            // The text argument here is the same read as the pupil1 note, so these two notes share
            // a text. The pupil3, pupil10 and pupil5 notes likewise share one read.
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1936)], EmbeddedStringReader.ReadString(8580), pupil9.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1940)), (Evaluation)EmbeddedResourceReader.ReadInt32(1948));
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1952)], EmbeddedStringReader.ReadString(8670), pupil10.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1956)), (Evaluation)EmbeddedResourceReader.ReadInt32(1964));
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1968)], EmbeddedStringReader.ReadString(8846), pupil8.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1972)), (Evaluation)EmbeddedResourceReader.ReadInt32(1980));
            // This is the last of ten notes. Only pupils 1 to 5 and 8 to 12 receive one, so pupil6
            // and pupil7 have none.
            CreateNote(comments[EmbeddedResourceReader.ReadInt32(1984)], EmbeddedStringReader.ReadString(8670), pupil5.Id, course.Id, creationDate.AddDays(EmbeddedResourceReader.ReadDouble(1988)), (Evaluation)EmbeddedResourceReader.ReadInt32(1996));

            // The array length comes from the resources, at least the ten slots GenerateAbsences
            // reads, and only five slots are filled below. The remaining slots stay Guid.Empty and
            // get no absence. If an index read below is out of range, the assignment throws. If two
            // index reads are equal, the later assignment overwrites the earlier pupil.
            var absentPupilIds = new Guid[Math.Max(EmbeddedResourceReader.ReadInt32(2000), 10)];
            // The five assignments run in order, so with a repeated index the pupil assigned last
            // wins.
            absentPupilIds[EmbeddedResourceReader.ReadInt32(2004)] = pupil5.Id;
            absentPupilIds[EmbeddedResourceReader.ReadInt32(2008)] = pupil2.Id;
            absentPupilIds[EmbeddedResourceReader.ReadInt32(2012)] = pupil10.Id;
            absentPupilIds[EmbeddedResourceReader.ReadInt32(2016)] = pupil1.Id;
            absentPupilIds[EmbeddedResourceReader.ReadInt32(2020)] = pupil7.Id;

            // absenceGenerator receives the same creationDate used by the notes and tasks, plus
            // the whole array, including slots that were never assigned.
            absenceGenerator.GenerateAbsences(creationDate, absentPupilIds);

            // create tasks
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2024)), EmbeddedStringReader.ReadString(8879), pupil1.Id, course.Id, EmbeddedResourceReader.ReadInt32(2032));
            // Each task takes a due date offset from creationDate, a text, the pupil and course
            // Ids, and a read integer. The double offset works as in the notes, where fractional
            // days add hours.
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2036)), EmbeddedStringReader.ReadString(8920), pupil2.Id, course.Id, EmbeddedResourceReader.ReadInt32(2044));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2048)), EmbeddedStringReader.ReadString(8993), pupil3.Id, course.Id, EmbeddedResourceReader.ReadInt32(2056));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2060)), EmbeddedStringReader.ReadString(9036), pupil4.Id, course.Id, EmbeddedResourceReader.ReadInt32(2068));
            // pupil1 to pupil4 each get a second task here, which reuses a text read already used
            // by an earlier task. That gives 16 tasks, with two each for the first four pupils and
            // one each for the rest.
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2072)), EmbeddedStringReader.ReadString(8993), pupil1.Id, course.Id, EmbeddedResourceReader.ReadInt32(2080));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2084)), EmbeddedStringReader.ReadString(9036), pupil2.Id, course.Id, EmbeddedResourceReader.ReadInt32(2092));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2096)), EmbeddedStringReader.ReadString(9087), pupil3.Id, course.Id, EmbeddedResourceReader.ReadInt32(2104));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2108)), EmbeddedStringReader.ReadString(9087), pupil4.Id, course.Id, EmbeddedResourceReader.ReadInt32(2116));
            // pupil5 and pupil6 share one text read, and the calls that follow reuse texts from
            // the first tasks. Repeated calls with the same read give identical task texts that
            // differ only by pupil, date and integer.
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2120)), EmbeddedStringReader.ReadString(9146), pupil5.Id, course.Id, EmbeddedResourceReader.ReadInt32(2128));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2132)), EmbeddedStringReader.ReadString(9146), pupil6.Id, course.Id, EmbeddedResourceReader.ReadInt32(2140));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2144)), EmbeddedStringReader.ReadString(8879), pupil7.Id, course.Id, EmbeddedResourceReader.ReadInt32(2152));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2156)), EmbeddedStringReader.ReadString(8879), pupil8.Id, course.Id, EmbeddedResourceReader.ReadInt32(2164));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2168)), EmbeddedStringReader.ReadString(8993), pupil9.Id, course.Id, EmbeddedResourceReader.ReadInt32(2176));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2180)), EmbeddedStringReader.ReadString(8993), pupil10.Id, course.Id, EmbeddedResourceReader.ReadInt32(2188));
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2192)), EmbeddedStringReader.ReadString(8993), pupil11.Id, course.Id, EmbeddedResourceReader.ReadInt32(2200));
            // This is the last task, and every pupil now has at least one. The teacher comes next.
            CreateTask(creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2204)), EmbeddedStringReader.ReadString(8993), pupil12.Id, course.Id, EmbeddedResourceReader.ReadInt32(2212));

            // create teacher
            CreateTeacher(femaleFirstNames[EmbeddedResourceReader.ReadInt32(2216)], lastNames[EmbeddedResourceReader.ReadInt32(2220)], course.Id, EmbeddedStringReader.ReadString(8427), sampleTextsF[EmbeddedResourceReader.ReadInt32(2224)], cities[EmbeddedResourceReader.ReadInt32(2228)]);

            // create schedule
            CreateScheduleItem(EmbeddedStringReader.ReadString(9183), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2232)), EmbeddedStringReader.ReadString(9208), EmbeddedResourceReader.ReadInt32(2240), EmbeddedResourceReader.ReadInt32(2244));
            // Schedule items take no course or pupil Id, so this block does not depend on the
            // entities above, only on creationDate. Each call passes a title read, a date offset
            // from creationDate, a second text and two read integers. Title reads repeat across
            // many calls, so items with the same title differ only in date, text and integers.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2248)), EmbeddedStringReader.ReadString(9292), EmbeddedResourceReader.ReadInt32(2256), EmbeddedResourceReader.ReadInt32(2260));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9353), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2264)), EmbeddedStringReader.ReadString(9384), EmbeddedResourceReader.ReadInt32(2272), EmbeddedResourceReader.ReadInt32(2276));
            // Some calls pass a literal as the third argument instead of a read string. Those
            // items differ from their neighbours only in that argument.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9433), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2280)), "", EmbeddedResourceReader.ReadInt32(2288), EmbeddedResourceReader.ReadInt32(2292));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2296)), EmbeddedStringReader.ReadString(9497), EmbeddedResourceReader.ReadInt32(2304), EmbeddedResourceReader.ReadInt32(2308));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2312)), EmbeddedStringReader.ReadString(9588), EmbeddedResourceReader.ReadInt32(2320), EmbeddedResourceReader.ReadInt32(2324));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2328)), EmbeddedStringReader.ReadString(9676), EmbeddedResourceReader.ReadInt32(2336), EmbeddedResourceReader.ReadInt32(2340));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9725), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2344)), EmbeddedStringReader.ReadString(9754), EmbeddedResourceReader.ReadInt32(2352), EmbeddedResourceReader.ReadInt32(2356));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9799), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2360)), "", EmbeddedResourceReader.ReadInt32(2368), EmbeddedResourceReader.ReadInt32(2372));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2376)), EmbeddedStringReader.ReadString(9834), EmbeddedResourceReader.ReadInt32(2384), EmbeddedResourceReader.ReadInt32(2388));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2392)), EmbeddedStringReader.ReadString(9865), EmbeddedResourceReader.ReadInt32(2400), EmbeddedResourceReader.ReadInt32(2404));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2408)), EmbeddedStringReader.ReadString(9914), EmbeddedResourceReader.ReadInt32(2416), EmbeddedResourceReader.ReadInt32(2420));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10003), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2424)), EmbeddedStringReader.ReadString(10034), EmbeddedResourceReader.ReadInt32(2432), EmbeddedResourceReader.ReadInt32(2436));
            // The same text read is used both here and in a later call with the same title, so the
            // schedule contains pairs of items that match except for their date offset and
            // integers.
            CreateScheduleItem(EmbeddedStringReader.ReadString(10095), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2440)), EmbeddedStringReader.ReadString(10126), EmbeddedResourceReader.ReadInt32(2448), EmbeddedResourceReader.ReadInt32(2452));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9353), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2456)), EmbeddedStringReader.ReadString(10185), EmbeddedResourceReader.ReadInt32(2464), EmbeddedResourceReader.ReadInt32(2468));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2472)), EmbeddedStringReader.ReadString(10268), EmbeddedResourceReader.ReadInt32(2480), EmbeddedResourceReader.ReadInt32(2484));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2488)), EmbeddedStringReader.ReadString(10361), EmbeddedResourceReader.ReadInt32(2496), EmbeddedResourceReader.ReadInt32(2500));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2504)), EmbeddedStringReader.ReadString(10388), EmbeddedResourceReader.ReadInt32(2512), EmbeddedResourceReader.ReadInt32(2516));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2520)), EmbeddedStringReader.ReadString(10427), EmbeddedResourceReader.ReadInt32(2528), EmbeddedResourceReader.ReadInt32(2532));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10452), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2536)), EmbeddedStringReader.ReadString(10481), EmbeddedResourceReader.ReadInt32(2544), EmbeddedResourceReader.ReadInt32(2548));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2552)), EmbeddedStringReader.ReadString(10568), EmbeddedResourceReader.ReadInt32(2560), EmbeddedResourceReader.ReadInt32(2564));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10095), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2568)), EmbeddedStringReader.ReadString(10617), EmbeddedResourceReader.ReadInt32(2576), EmbeddedResourceReader.ReadInt32(2580));
            // The next four items use creationDate with no offset, so they all fall on the
            // computed week start itself, like the pupil11 note.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9183), creationDate, EmbeddedStringReader.ReadString(10688), EmbeddedResourceReader.ReadInt32(2584), EmbeddedResourceReader.ReadInt32(2588));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate, EmbeddedStringReader.ReadString(10735), EmbeddedResourceReader.ReadInt32(2592), EmbeddedResourceReader.ReadInt32(2596));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9353), creationDate, EmbeddedStringReader.ReadString(10774), EmbeddedResourceReader.ReadInt32(2600), EmbeddedResourceReader.ReadInt32(2604));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9433), creationDate, "", EmbeddedResourceReader.ReadInt32(2608), EmbeddedResourceReader.ReadInt32(2612));
            // Offsets resume here. A read of zero days would also place an item on creationDate,
            // so items can share that date beyond these four.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2616)), EmbeddedStringReader.ReadString(10855), EmbeddedResourceReader.ReadInt32(2624), EmbeddedResourceReader.ReadInt32(2628));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2632)), EmbeddedStringReader.ReadString(10908), EmbeddedResourceReader.ReadInt32(2640), EmbeddedResourceReader.ReadInt32(2644));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2648)), EmbeddedStringReader.ReadString(9676), EmbeddedResourceReader.ReadInt32(2656), EmbeddedResourceReader.ReadInt32(2660));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9725), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2664)), EmbeddedStringReader.ReadString(10955), EmbeddedResourceReader.ReadInt32(2672), EmbeddedResourceReader.ReadInt32(2676));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9799), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2680)), "", EmbeddedResourceReader.ReadInt32(2688), EmbeddedResourceReader.ReadInt32(2692));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2696)), EmbeddedStringReader.ReadString(11044), EmbeddedResourceReader.ReadInt32(2704), EmbeddedResourceReader.ReadInt32(2708));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2712)), EmbeddedStringReader.ReadString(11071), EmbeddedResourceReader.ReadInt32(2720), EmbeddedResourceReader.ReadInt32(2724));
            // This run follows the title sequence of the earlier calls. Several texts, such as the
            // pair in the next three calls, repeat reads used earlier, so those items are
            // duplicates apart from their dates and integers.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2728)), EmbeddedStringReader.ReadString(11241), EmbeddedResourceReader.ReadInt32(2736), EmbeddedResourceReader.ReadInt32(2740));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10003), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2744)), EmbeddedStringReader.ReadString(10034), EmbeddedResourceReader.ReadInt32(2752), EmbeddedResourceReader.ReadInt32(2756));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10095), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2760)), EmbeddedStringReader.ReadString(10126), EmbeddedResourceReader.ReadInt32(2768), EmbeddedResourceReader.ReadInt32(2772));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9353), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2776)), EmbeddedStringReader.ReadString(10185), EmbeddedResourceReader.ReadInt32(2784), EmbeddedResourceReader.ReadInt32(2788));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2792)), EmbeddedStringReader.ReadString(11364), EmbeddedResourceReader.ReadInt32(2800), EmbeddedResourceReader.ReadInt32(2804));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2808)), EmbeddedStringReader.ReadString(11401), EmbeddedResourceReader.ReadInt32(2816), EmbeddedResourceReader.ReadInt32(2820));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2824)), EmbeddedStringReader.ReadString(11458), EmbeddedResourceReader.ReadInt32(2832), EmbeddedResourceReader.ReadInt32(2836));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2840)), EmbeddedStringReader.ReadString(11549), EmbeddedResourceReader.ReadInt32(2848), EmbeddedResourceReader.ReadInt32(2852));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10452), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2856)), EmbeddedStringReader.ReadString(11606), EmbeddedResourceReader.ReadInt32(2864), EmbeddedResourceReader.ReadInt32(2868));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2872)), EmbeddedStringReader.ReadString(9914), EmbeddedResourceReader.ReadInt32(2880), EmbeddedResourceReader.ReadInt32(2884));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10095), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2888)), EmbeddedStringReader.ReadString(11760), EmbeddedResourceReader.ReadInt32(2896), EmbeddedResourceReader.ReadInt32(2900));
            // From this call to the end of the method, every schedule item passes the literal
            // third argument and varies only by title, date offset and the two integers.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9183), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2904)), "", EmbeddedResourceReader.ReadInt32(2912), EmbeddedResourceReader.ReadInt32(2916));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2920)), "", EmbeddedResourceReader.ReadInt32(2928), EmbeddedResourceReader.ReadInt32(2932));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9353), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2936)), "", EmbeddedResourceReader.ReadInt32(2944), EmbeddedResourceReader.ReadInt32(2948));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9433), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2952)), "", EmbeddedResourceReader.ReadInt32(2960), EmbeddedResourceReader.ReadInt32(2964));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2968)), "", EmbeddedResourceReader.ReadInt32(2976), EmbeddedResourceReader.ReadInt32(2980));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(2984)), "", EmbeddedResourceReader.ReadInt32(2992), EmbeddedResourceReader.ReadInt32(2996));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3000)), "", EmbeddedResourceReader.ReadInt32(3008), EmbeddedResourceReader.ReadInt32(3012));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9725), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3016)), "", EmbeddedResourceReader.ReadInt32(3024), EmbeddedResourceReader.ReadInt32(3028));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9799), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3032)), "", EmbeddedResourceReader.ReadInt32(3040), EmbeddedResourceReader.ReadInt32(3044));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3048)), "", EmbeddedResourceReader.ReadInt32(3056), EmbeddedResourceReader.ReadInt32(3060));
            // Consecutive calls here repeat the same title read. Each still creates a separate
            // item, because nothing in this method checks for duplicates.
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3064)), "", EmbeddedResourceReader.ReadInt32(3072), EmbeddedResourceReader.ReadInt32(3076));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3080)), "", EmbeddedResourceReader.ReadInt32(3088), EmbeddedResourceReader.ReadInt32(3092));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10003), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3096)), "", EmbeddedResourceReader.ReadInt32(3104), EmbeddedResourceReader.ReadInt32(3108));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10095), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3112)), "", EmbeddedResourceReader.ReadInt32(3120), EmbeddedResourceReader.ReadInt32(3124));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9353), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3128)), "", EmbeddedResourceReader.ReadInt32(3136), EmbeddedResourceReader.ReadInt32(3140));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3144)), "", EmbeddedResourceReader.ReadInt32(3152), EmbeddedResourceReader.ReadInt32(3156));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3160)), "", EmbeddedResourceReader.ReadInt32(3168), EmbeddedResourceReader.ReadInt32(3172));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9470), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3176)), "", EmbeddedResourceReader.ReadInt32(3184), EmbeddedResourceReader.ReadInt32(3188));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9649), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3192)), "", EmbeddedResourceReader.ReadInt32(3200), EmbeddedResourceReader.ReadInt32(3204));
            CreateScheduleItem(EmbeddedStringReader.ReadString(10452), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3208)), "", EmbeddedResourceReader.ReadInt32(3216), EmbeddedResourceReader.ReadInt32(3220));
            CreateScheduleItem(EmbeddedStringReader.ReadString(9265), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3224)), "", EmbeddedResourceReader.ReadInt32(3232), EmbeddedResourceReader.ReadInt32(3236));
            // This is the final item and the last step of the generation. Any exception thrown
            // before it leaves the remaining schedule items uncreated, while entities created by
            // earlier calls are not removed here.
            CreateScheduleItem(EmbeddedStringReader.ReadString(10095), creationDate.AddDays(EmbeddedResourceReader.ReadDouble(3240)), "", EmbeddedResourceReader.ReadInt32(3248), EmbeddedResourceReader.ReadInt32(3252));

            // Test results for pupil5 (SeedPupilTests) are written against another product's model
            // and are not part of this program; TestDataGenerator.6.cs is left out of the build.
        }
    }
}
