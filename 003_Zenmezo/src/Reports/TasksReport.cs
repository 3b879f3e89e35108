/*
 * Builds an XML document describing a filtered list of tasks and saves it to disk for report
 * generation. The constructor keeps the task list, the filter criteria and a flag for showing
 * pupil and course, then sets the file paths under the "Tasks" name. CreateXml adds a root element
 * holding the page header, the footer, the variables, the flag and one entry per task. It then
 * attaches the root to MainDocument and saves the document to InputXmlFilePath.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports
{
    public sealed class TasksReport : ReportBase
    {
        /// <summary>
        /// May be null, in which case CreateXml still writes an empty LavoriEntries element.
        /// </summary>
        private readonly List<TaskViewModel> filteredTasks;
        private readonly TaskFilterCriteria taskFilterCriteria;
        /// <summary>
        /// Only written out as the ShowPupilCourse value; entries still get Corso and Alunno
        /// elements whenever a task has them.
        /// </summary>
        private readonly bool showPupilAndCourse;
        public TasksReport(List<TaskViewModel> filteredTasks, TaskFilterCriteria taskFilterCriteria, bool showPupilAndCourse)
        {
            this.filteredTasks = filteredTasks;
            this.taskFilterCriteria = taskFilterCriteria;
            this.showPupilAndCourse = showPupilAndCourse;
            SetFilePaths("Tasks");
        }

        private PageOrientation defaultPageOrientation;
        public override PageOrientation DefaultPageOrientation { get => defaultPageOrientation; set => defaultPageOrientation = value; }

        public override void CreateXml()
        {
            XmlElement root = MainDocument.CreateElement("EsportaLavori");
            root.SetAttribute("type", this.GetType().ToString());
            root.AppendChild(CreatePageheaderNode(taskFilterCriteria, Properties.Resources.TasksReport_Title_Tasks));
            root.AppendChild(CreatePagefooterNode());
            root.AppendChild(CreateVariablesNode(new Dictionary<string, string> { { "Status", "Aperto" } }));
          
            XmlElement showPupilCourseNode = MainDocument.CreateElement("ShowPupilCourse");
            // Writes "True" or "False", the same under every culture.
            showPupilCourseNode.InnerText = showPupilAndCourse.ToString(CultureInfo.InvariantCulture);
            root.AppendChild(showPupilCourseNode);

            XmlElement entriesNode = MainDocument.CreateElement("LavoriEntries");
            if (filteredTasks != null)
            {
                foreach (TaskViewModel task in filteredTasks)
                {
                    XmlElement entryNode = MainDocument.CreateElement("LavoroEntry");

                    XmlElement idNode = MainDocument.CreateElement("Id");
                    idNode.InnerText = task.Id.ToString();
                    entryNode.AppendChild(idNode);

                    // A task with no start time gets no DataProgrammazione element at all, rather
                    // than an empty one.
                    if (task.StartTime.HasValue)
                    {
                        XmlElement scheduleDateNode = MainDocument.CreateElement("DataProgrammazione");
                        // Two-digit day, month and year; the "/" in a custom format is replaced by
                        // the current culture's date separator.
                        scheduleDateNode.InnerText = task.StartTime.Value.ToString("dd/MM/yy");
                        entryNode.AppendChild(scheduleDateNode);
                    }

                    XmlElement noteTaskNode = MainDocument.CreateElement("NoteLavoro");
                    // CDATA keeps markup characters in the description unescaped in the output.
                    XmlCDataSection noteTaskSection = MainDocument.CreateCDataSection(task.Description);
                    // AppendChild returns the appended node, so the CDATA section ends up inside
                    // NoteLavoro rather than directly in the entry.
                    entryNode.AppendChild(noteTaskNode).AppendChild(noteTaskSection);

                    Course course = null;
                    if (task.Course != null)
                    {
                        course = task.Course;
                    }
                    // The Corso element is left out when the task has no course.
                    if (course != null)
                    {
                        XmlElement courseNode = MainDocument.CreateElement("Corso");
                        XmlCDataSection courseSection = MainDocument.CreateCDataSection(course.Name);
                        entryNode.AppendChild(courseNode).AppendChild(courseSection);
                    }

                    Pupil pupil = null;
                    if (task.Pupil != null)
                    {
                        pupil = task.Pupil;
                    }
                    if (pupil != null)
                    {
                        XmlElement pupilNode = MainDocument.CreateElement("Alunno");
                        // The pupil's text is whatever Pupil.ToString returns.
                        XmlCDataSection pupilSection = MainDocument.CreateCDataSection(pupil.ToString());
                        entryNode.AppendChild(pupilNode).AppendChild(pupilSection);
                    }

                    // Entries keep the order of the filtered list.
                    entriesNode.AppendChild(entryNode);
                }
            }
            root.AppendChild(entriesNode);

            // The root is attached to the document only after all children are built, and the file
            // is written to InputXmlFilePath in one save.
            MainDocument.AppendChild(root);
            MainDocument.Save(InputXmlFilePath);
        }

        /// <summary>
        /// Only calls the base loading; this report adds no resources of its own.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();
        }
    }
}
