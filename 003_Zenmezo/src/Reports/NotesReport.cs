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
    /// <summary>
    /// Writes the notes report as XML: filter, ruler, footer, the pupil/course flag, then one Note
    /// element per filtered note.
    /// </summary>
    public sealed class NotesReport : ReportBase
    {
        private readonly List<NoteViewModel> filteredNotes;
        private readonly NoteFilterCriteria noteFilterCriteria;
        private readonly bool showPupilAndCourse;
        private PageOrientation defaultPageOrientation;

        public NotesReport(List<NoteViewModel> filteredNotes, NoteFilterCriteria noteFilterCriteria, bool showPupilAndCourse)
        {
            this.filteredNotes = filteredNotes;
            this.noteFilterCriteria = noteFilterCriteria;
            this.showPupilAndCourse = showPupilAndCourse;
            PageTitle = "Notes";
        }

        public override PageOrientation DefaultPageOrientation
        {
            get => defaultPageOrientation;
            set => defaultPageOrientation = value;
        }

        public override void CreateXml()
        {
            var reportElement = XmlDocument.CreateElement("Report");
            // The report's full type name, so the output can be tied to the class that produced
            // it.
            reportElement.SetAttribute("Type", GetType().ToString());

            var reportFilterElement = CreateReportFilterXmlElement(noteFilterCriteria);
            reportElement.AppendChild(reportFilterElement);

            var rulerElement = CreateRulerXmlElement();
            reportElement.AppendChild(rulerElement);

            var footerElement = CreateFooterXmlElement(new Dictionary<string, string>
            {
                {"NoteSubject", AAExplorerCode.apt_GlobalConfigFooterFieldSubject()}
            });
            reportElement.AppendChild(footerElement);

            var showPupilAndCourseElement = XmlDocument.CreateElement("ShowPupilAndCourse");
            // Invariant culture gives "True" or "False" in every locale.
            showPupilAndCourseElement.InnerText = showPupilAndCourse.ToString(System.Globalization.CultureInfo.InvariantCulture);
            reportElement.AppendChild(showPupilAndCourseElement);

            var notesElement = XmlDocument.CreateElement("Notes");

            StartProgress(@"Adding notes info");
            // A null list still produces an empty Notes element, so the report keeps its shape.
            if (filteredNotes != null)
            {
                foreach (var noteViewModel in filteredNotes)
                {
                    var noteElement = XmlDocument.CreateElement("Note");

                    if (noteViewModel.EventDateTime != null)
                    {
                        var eventDateTimeElement = XmlDocument.CreateElement("EventDateTime");
                        // A fixed 24-hour pattern with seconds, so the text does not depend on the
                        // UI culture. A note without a date gets no EventDateTime element at all.
                        eventDateTimeElement.InnerText = noteViewModel.EventDateTime.Value.ToString(@"yyyy-MM-dd HH:mm:ss");
                        noteElement.AppendChild(eventDateTimeElement);
                    }

                    var noteMemoElement = XmlDocument.CreateElement("NoteMemo");
                    // The memo and type name go in CDATA, so markup characters in user text are
                    // kept as they are rather than escaped.
                    var noteMemoCDataSection = XmlDocument.CreateCDataSection(noteViewModel.NoteMemo);
                    noteMemoElement.AppendChild(noteMemoCDataSection);
                    noteElement.AppendChild(noteMemoElement);

                    var typeNameElement = XmlDocument.CreateElement("TypeName");
                    var typeNameCDataSection = XmlDocument.CreateCDataSection(noteViewModel.NoteTypeName);
                    typeNameElement.AppendChild(typeNameCDataSection);
                    noteElement.AppendChild(typeNameElement);

                    var sharingElement = XmlDocument.CreateElement("Sharing");
                    // Sharing is written as the enum's underlying integer, not its name, so
                    // reading code must map the number back.
                    sharingElement.InnerText = ((int)noteViewModel.Sharing).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    noteElement.AppendChild(sharingElement);

                    // SingleOrDefault returns null when no course matches, and CourseName is then
                    // left out; it throws if two courses share the note's CourseId.
                    var course = noteViewModel.Courses.SingleOrDefault(c => c.Id == noteViewModel.CourseId);

                    if (course != null)
                    {
                        var courseNameElement = XmlDocument.CreateElement("CourseName");
                        var courseNameCDataSection = XmlDocument.CreateCDataSection(course.Name);
                        noteElement.AppendChild(courseNameElement).AppendChild(courseNameCDataSection);
                    }

                    // Same rule as for the course: no match leaves out PupilName, and duplicate
                    // pupil Ids throw. The name written is whatever the pupil's ToString returns.
                    var pupil = noteViewModel.Pupils.SingleOrDefault(p => p.Id == noteViewModel.PupilId);

                    // ReSharper disable once PossibleUnintendedReferenceComparison
                    if (pupil != null)
                    {
                        var pupilNameElement = XmlDocument.CreateElement("PupilName");
                        var pupilNameCDataSection = XmlDocument.CreateCDataSection(pupil.ToString());
                        noteElement.AppendChild(pupilNameElement).AppendChild(pupilNameCDataSection);
                    }

                    notesElement.AppendChild(noteElement);
                }
            }

            reportElement.AppendChild(notesElement);
            // The root is attached only after every child is built. An XmlDocument holds a single
            // root element, so this runs once per document.
            XmlDocument.AppendChild(reportElement);

            XmlDocument.Save(FullXmlDocumentFilePath);
        }

        public override void LoadResources()
        {
            SetEncryptionDecryptionKeys();

            LogoResources = new List<string>
            {
                '\u00e2' + new string(new[] { '\u0080', '\u008b' } ),
                '\u00e2' + new string(new[] { '\u0080', '\u00a8' } ),
                '\u00c5' + new string(new[] { '\u00b8' } ),
                '\u00e2' + new string(new[] { '\u0080', '\u00ab' } ),
                '\u00c3' + new string(new[] { '\u0081' } )
            };
        }
    }
}
