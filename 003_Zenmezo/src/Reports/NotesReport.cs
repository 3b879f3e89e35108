/*
 * Builds the XML input for a notes report and saves it to InputXmlFilePath. The constructor stores
 * the filtered notes, the filter criteria and the pupil-and-course flag, then passes "Notes" to
 * SetFilePaths. CreateXml fills MainDocument, which comes from ReportBase, with a Report element.
 * That element holds a page header made from the criteria and a localized title, a page footer,
 * the ShowPupilAndCourse flag, and a Notes element with one Note per view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;
using Zenmezo.ViewModels;
using log4net;

namespace Zenmezo.Reports
{
    public sealed class NotesReport : ReportBase
    {
        /// <summary>
        /// May be null, in which case CreateXml writes an empty Notes element.
        /// </summary>
        private readonly List<NoteViewModel> filteredNotes;
        private readonly NoteFilterCriteria noteFilterCriteria;
        private readonly bool showPupilAndCourse;
        /// <summary>
        /// Not set by the constructor, so it holds the enum's default value until the setter runs.
        /// </summary>
        private PageOrientation defaultPageOrientation;

        public NotesReport(List<NoteViewModel> filteredNotes, NoteFilterCriteria noteFilterCriteria, bool showPupilAndCourse)
        {
            this.filteredNotes = filteredNotes;
            this.noteFilterCriteria = noteFilterCriteria;
            this.showPupilAndCourse = showPupilAndCourse;
            SetFilePaths("Notes");
        }

        public override PageOrientation DefaultPageOrientation
        {
            get => defaultPageOrientation;
            set => defaultPageOrientation = value;
        }

        public override void CreateXml()
        {
            var reportElement = MainDocument.CreateElement("Report");
            // Holds the full runtime type name, here "Zenmezo.Reports.NotesReport".
            reportElement.SetAttribute("Type", GetType().ToString());

            var reportFilterElement = CreatePageheaderNode(noteFilterCriteria, Properties.Resources.NotesReport_Title_Notes);
            reportElement.AppendChild(reportFilterElement);

            var footerElement = CreatePagefooterNode();
            reportElement.AppendChild(footerElement);

            var showPupilAndCourseElement = MainDocument.CreateElement("ShowPupilAndCourse");
            // With the invariant culture the flag is written as "True" or "False" whatever the UI
            // culture is.
            showPupilAndCourseElement.InnerText = showPupilAndCourse.ToString(System.Globalization.CultureInfo.InvariantCulture);
            reportElement.AppendChild(showPupilAndCourseElement);

            var notesElement = MainDocument.CreateElement("Notes");

            if (filteredNotes != null)
            {
                foreach (var noteViewModel in filteredNotes)
                {
                    var noteElement = MainDocument.CreateElement("Note");

                    // EventDateTime is left out entirely for notes without a date; HH gives a
                    // 24-hour clock.
                    if (noteViewModel.Date != null)
                    {
                        var eventDateTimeElement = MainDocument.CreateElement("EventDateTime");
                        eventDateTimeElement.InnerText = noteViewModel.Date.Value.ToString(@"yyyy-MM-dd HH:mm:ss");
                        noteElement.AppendChild(eventDateTimeElement);
                    }

                    var noteMemoElement = MainDocument.CreateElement("NoteMemo");
                    // CDATA keeps markup characters in the note text literal instead of escaping
                    // them.
                    var noteMemoCDataSection = MainDocument.CreateCDataSection(noteViewModel.Comment);
                    noteMemoElement.AppendChild(noteMemoCDataSection);
                    noteElement.AppendChild(noteMemoElement);

                    var typeNameElement = MainDocument.CreateElement("TypeName");
                    var typeNameCDataSection = MainDocument.CreateCDataSection(noteViewModel.Tag);
                    typeNameElement.AppendChild(typeNameCDataSection);
                    noteElement.AppendChild(typeNameElement);

                    var sharingElement = MainDocument.CreateElement("Sharing");
                    sharingElement.InnerText = noteViewModel.CurrentEvaluationItemId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    noteElement.AppendChild(sharingElement);

                    // SingleOrDefault yields null when no course has this id, so CourseName is
                    // omitted, and it throws if two courses share the id.
                    var course = noteViewModel.AllCourses.SingleOrDefault(c => c.Id == noteViewModel.CourseId);

                    if (course != null)
                    {
                        var courseNameElement = MainDocument.CreateElement("CourseName");
                        var courseNameCDataSection = MainDocument.CreateCDataSection(course.Name);
                        // AppendChild returns the appended node, so the chained call puts the
                        // CDATA inside CourseName.
                        noteElement.AppendChild(courseNameElement).AppendChild(courseNameCDataSection);
                    }

                    // The same lookup applies to pupils, with the pupil's ToString text as the
                    // name.
                    var pupil = noteViewModel.Pupils.SingleOrDefault(p => p.Id == noteViewModel.PupilId);

                    // ReSharper disable once PossibleUnintendedReferenceComparison
                    if (pupil != null)
                    {
                        var pupilNameElement = MainDocument.CreateElement("PupilName");
                        var pupilNameCDataSection = MainDocument.CreateCDataSection(pupil.ToString());
                        noteElement.AppendChild(pupilNameElement).AppendChild(pupilNameCDataSection);
                    }

                    notesElement.AppendChild(noteElement);
                }
            }

            reportElement.AppendChild(notesElement);
            // Report becomes the document element; since an XmlDocument allows only one, a second
            // call on the same MainDocument would throw.
            MainDocument.AppendChild(reportElement);

            MainDocument.Save(InputXmlFilePath);

        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();
        }
    }
}
