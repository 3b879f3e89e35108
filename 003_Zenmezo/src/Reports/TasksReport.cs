using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports
{
    public sealed class TasksReport : ReportBase
    {
        private readonly List<TaskViewModel> filteredTasks;
        private readonly TaskFilterCriteria taskFilterCriteria;
        private readonly bool showPupilAndCourse;
        public TasksReport(List<TaskViewModel> filteredTasks, TaskFilterCriteria taskFilterCriteria, bool showPupilAndCourse)
        {
            this.filteredTasks = filteredTasks;
            this.taskFilterCriteria = taskFilterCriteria;
            this.showPupilAndCourse = showPupilAndCourse;
            Name = "Crea Lavori";
        }

        private PageOrientation defaultPageOrientation;
        public override PageOrientation DefaultPageOrientation { get => defaultPageOrientation; set => defaultPageOrientation = value; }

        /// <summary>
        /// Child order is filter, visualization, columns, ShowPupilCourse, then entries.
        /// </summary>
        public override void CreateXml()
        {
            XmlElement root = XmlDocument.CreateElement("EsportaLavori");
            root.SetAttribute("type", this.GetType().ToString());
            XmlNode filterNode = root.AppendChild(RootFilter(taskFilterCriteria));
            XmlNode visualizationsNode = root.AppendChild(RootVisualization());
            XmlNode columnsNode = root.AppendChild(RootColumns(new Dictionary<string, string> { { "Color", ColourHelper.DefaultColor.ToString() }, { "Status", "Aperto" } }));
          
            XmlElement showPupilCourseNode = XmlDocument.CreateElement("ShowPupilCourse");
            // Invariant culture keeps the flag as "True" or "False" whatever the machine's
            // language.
            showPupilCourseNode.InnerText = showPupilAndCourse.ToString(CultureInfo.InvariantCulture);
            XmlNode showPupilCourseEntryNode = root.AppendChild(showPupilCourseNode);

            XmlElement entriesNode = XmlDocument.CreateElement("LavoriEntries");
            SubjectName = Name;
            // A null task list still yields an empty LavoriEntries element, so the file keeps the
            // same shape.
            if (filteredTasks != null)
            {
                foreach (TaskViewModel task in filteredTasks)
                {
                    XmlElement entryNode = XmlDocument.CreateElement("LavoroEntry");

                    XmlElement idNode = XmlDocument.CreateElement("Id");
                    idNode.InnerText = task.Id.ToString(CultureInfo.InvariantCulture);
                    entryNode.AppendChild(idNode);

                    // An entry with no scheduled date gets no DataProgrammazione element at all,
                    // not an empty one, so layouts must treat it as optional.
                    if (task.ScheduleDate.HasValue)
                    {
                        XmlElement scheduleDateNode = XmlDocument.CreateElement("DataProgrammazione");
                        // Fixed "dd/MM/yy" pattern with the current culture, so the date separator
                        // follows the machine's culture; 5 March 2024 gives "05/03/24" where the
                        // separator is "/".
                        scheduleDateNode.InnerText = task.ScheduleDate.Value.ToString("dd/MM/yy");
                        entryNode.AppendChild(scheduleDateNode);
                    }

                    XmlElement noteTaskNode = XmlDocument.CreateElement("NoteLavoro");
                    // Note, course and pupil go into CDATA so their text needs no escaping; a note
                    // containing "]]>" would still end the section early.
                    XmlCDataSection noteTaskSection = XmlDocument.CreateCDataSection(task.Note);
                    entryNode.AppendChild(noteTaskNode).AppendChild(noteTaskSection);

                    Course course = null;
                    if (task.Course != null)
                    {
                        course = task.Course;
                    }
                    // Corso and Alunno are likewise written only when present; an entry may hold
                    // just Id and NoteLavoro.
                    if (course != null)
                    {
                        XmlElement courseNode = XmlDocument.CreateElement("Corso");
                        XmlCDataSection courseSection = XmlDocument.CreateCDataSection(course.ShortDescription);
                        entryNode.AppendChild(courseNode).AppendChild(courseSection);
                    }

                    Pupil pupil = null;
                    if (task.Pupil != null)
                    {
                        pupil = task.Pupil;
                    }
                    if (pupil != null)
                    {
                        XmlElement pupilNode = XmlDocument.CreateElement("Alunno");
                        XmlCDataSection pupilSection = XmlDocument.CreateCDataSection(pupil.ToString());
                        entryNode.AppendChild(pupilNode).AppendChild(pupilSection);
                    }

                    entriesNode.AppendChild(entryNode);
                }
            }
            XmlNode entriesEntriesNode = root.AppendChild(entriesNode);

            // The root is attached to the document only after all children are built, and the file
            // is written to OutputDataPath in one save.
            XmlDocument.AppendChild(root);
            XmlDocument.Save(OutputDataPath);
        }

        public override void LoadResources()
        {
            base.LoadResources();
            // Sheet names must match the spreadsheet layouts exactly; they are set after the base
            // load so they replace any list it sets.
            Sheets = new List<string> { "Lavori-Tabella", "Lavori-No Note" };
        }
    }
}
