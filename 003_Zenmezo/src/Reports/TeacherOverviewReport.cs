/*
 * Builds the XML input for a teachers overview report: a root element with a page header and
 * footer, then one Course element per course item, each listing its teachers' contact details. All
 * teachers are loaded once from the data layer and filtered in memory per course. The finished
 * document is saved to InputXmlFilePath, where the rest of the report pipeline in ReportBase picks
 * it up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Teacher overview report: one node per course item with the teachers of that course.
    /// </summary>
    public sealed class TeacherOverviewReport : ReportBase
    {
        private IEnumerable<Teacher> _teachers;
        private IEnumerable<CourseItemViewModel> _courseItemViewModels;
        private PageOrientation defaultPageOrientation = PageOrientation.Portrait;

        public TeacherOverviewReport(IEnumerable<CourseItemViewModel> courseItemViewModels)
        {
            _courseItemViewModels = courseItemViewModels;
        }

        public override PageOrientation DefaultPageOrientation
        {
            get => defaultPageOrientation;
            set => defaultPageOrientation = value;
        }

        public override void CreateXml()
        {
            XmlElement root = MainDocument.CreateElement("TeacherOverview");
            // The header is built with no filter criteria, only the localized title.
            root.AppendChild(CreatePageheaderNode(null, Properties.Resources.TeachersOverview));
            root.AppendChild(CreatePagefooterNode());
            using (var unitOfWork = new UnitOfWork())
            {
                // ToList runs the query while the unit of work is still open. It also keeps the
                // full teacher list in memory, so each course's filter below scans that list
                // rather than querying again.
                _teachers = unitOfWork.TeacherRepository.GetAll().ToList();
            }
            foreach (var courseItem in _courseItemViewModels)
            {
                XmlElement courseNode = AppendNode(root, "Course");
                AppendNodeCData(courseNode, "Name", courseItem.Description);
                AppendNodeCData(courseNode, "Notes", courseItem.Notes);
                // A course's teachers are the teacher rows that carry its id.
                foreach (var teacher in _teachers.Where(t => t.CourseId == courseItem.Course.Id))
                {
                    XmlElement teacherNode = AppendNode(courseNode, "Teacher");
                    AppendNodeCData(teacherNode, "LastName", teacher.LastName);
                    AppendNodeCData(teacherNode, "FirstName", teacher.Name);
                    AppendNodeCData(teacherNode, "EMail", teacher.EMail);
                    AppendNodeCData(teacherNode, "PhoneNumber", teacher.PhoneNumber);
                }
            }
            // The root is attached only after it is fully built, and the document is then written
            // to the input file path.
            MainDocument.AppendChild(root);
            MainDocument.Save(InputXmlFilePath);
        }
    }
}
