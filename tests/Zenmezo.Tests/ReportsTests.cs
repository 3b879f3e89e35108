using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.Reports;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Absences.Base;
using Task = Zenmezo.DataAccess.Entities.Task;
using TaskStatus = Zenmezo.DataAccess.Entities.TaskStatus;

namespace Zenmezo.Tests
{
    /// <summary>
    /// Reports go through ReportEngine.Print as the print commands start them: the report's XML,
    /// the embedded XSLT and the HTML the engine writes. The PDF step is the EO.Pdf stand-in, which
    /// produces no PDF, so nothing is shown or printed. Reports built from WPF view models (pupil
    /// marks: CourseViewModel/PupilViewModel and a DevExpress chart; absences: the absence view models
    /// resolve App.Container and AbsenceReport reads a GridControl), the week schedule (its week is set
    /// only through CurrentDay, whose setter refreshes a GridControl) and the xlsx exports (a
    /// SaveFileDialog and a GridControl) are not printed here; the absence list's XML is read from a
    /// course absence view model made without its constructor.
    /// </summary>
    [Collection("Data")]
    public class ReportsTests
    {
        static string PrintAndReadHtml(ReportBase report)
        {
            new ReportEngine().Print(report, true);
            return File.ReadAllText(report.PrintPreviewHtmlFilePath);
        }

        [Fact]
        public void NotesReport_HtmlListsEachNoteOfThePupil()
        {
            DataAccessTests.NewDatabase();
            var anna = new Pupil { Name = "Anna", LastName = "Berg" };
            using (var uow = new UnitOfWork())
                uow.PupilRepository.Save(anna);

            var notes = new List<NoteViewModel>();
            foreach (var comment in new[] { "Forgot homework", "Excellent talk" })
            {
                var note = new NoteViewModel(new Note { Date = DateTime.Today, Comment = comment, Tag = "Oral" }) { PupilId = anna.Id };
                note.Save();
                notes.Add(note);
            }

            var html = PrintAndReadHtml(new NotesReport(notes, new NoteFilterCriteria { PupilId = anna.Id }, false));

            Assert.Contains("Forgot homework", html);
            Assert.Contains("Excellent talk", html);
            Assert.Contains("Oral", html);
            // The page header names the filtered pupil, read from the database.
            Assert.Contains("Berg", html);
        }

        [Fact]
        public void TasksReport_ShowsCourseAndPupilColumnsOnlyWhenAsked()
        {
            DataAccessTests.NewDatabase();
            var anna = new Pupil { Name = "Anna", LastName = "Berg" };
            using (var uow = new UnitOfWork())
                uow.PupilRepository.Save(anna);
            var task = new TaskViewModel(new Task { StartTime = DateTime.Today, Status = TaskStatus.Open, Description = "Collect forms" }) { IsModified = true, Pupil = anna };
            task.Save();

            var withPupil = PrintAndReadHtml(new TasksReport(new List<TaskViewModel> { task }, new TaskFilterCriteria(), true));
            var withoutPupil = PrintAndReadHtml(new TasksReport(new List<TaskViewModel> { task }, new TaskFilterCriteria(), false));

            Assert.Contains("Collect forms", withPupil);
            Assert.Contains(anna.ToString(), withPupil);
            Assert.Contains("Collect forms", withoutPupil);
            Assert.DoesNotContain(anna.ToString(), withoutPupil);
        }

        [Fact]
        public void TeacherOverview_ListsTheTeachersOfTheCoursesPrinted()
        {
            DataAccessTests.NewDatabase();
            var course = new Course { Name = "7a", Comment = "Room 12" };
            var otherCourse = new Course { Name = "8b" };
            using (var uow = new UnitOfWork())
            {
                uow.CourseRepository.Save(course);
                uow.CourseRepository.Save(otherCourse);
                uow.TeacherRepository.Save(new Teacher { Name = "Eva", LastName = "Kraus", CourseId = course.Id });
                uow.TeacherRepository.Save(new Teacher { Name = "Ole", LastName = "Lund", CourseId = otherCourse.Id });
            }

            // As PrintTeacherOverview hands over the course items that pass the ribbon's filter.
            var html = PrintAndReadHtml(new TeacherOverviewReport(new[] { new CourseItemViewModel(course) }));

            Assert.Contains("7a", html);
            Assert.Contains("Room 12", html);
            Assert.Contains("Kraus", html);
            // A teacher is listed only under the course whose id it carries.
            Assert.DoesNotContain("Lund", html);
        }

        [Fact]
        public void AbsencesReport_MarksThatItHasRecords()
        {
            DataAccessTests.NewDatabase();
            // The absence view model's constructor resolves App.Container, so it and its course view
            // model are made without constructors; the report reads only the course and the statistics.
            var courseVm = (CourseViewModel)RuntimeHelpers.GetUninitializedObject(typeof(CourseViewModel));
            typeof(CourseViewModel).GetProperty("Entity").SetValue(courseVm, new Course { Name = "7a" });
            var absencesVm = (CourseAbsencesViewModel)RuntimeHelpers.GetUninitializedObject(typeof(CourseAbsencesViewModel));
            typeof(AbsencesViewModelBase).GetField("Course").SetValue(absencesVm, courseVm);
            typeof(Cyterix.Wpf.Mvvm.BindableBase).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(absencesVm, new Dictionary<string, object>());
            var absence = new AbsenceItemViewModel(new Absence { Date = new DateTime(2024, 9, 2), Unit = AbsenceUnit.Day, Duration = 1, Reason = "Ill" });

            var report = new AllAbsencesReport(new List<AbsenceItemViewModel> { absence }, new FilterCriteriaBase(), absencesVm);
            report.CreateXml();

            Assert.Equal("True", report.MainDocument.SelectSingleNode("//HasRecords").InnerText);
        }
    }
}
