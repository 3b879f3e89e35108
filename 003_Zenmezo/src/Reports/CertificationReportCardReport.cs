#region using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels;

using Zenmezo.ViewModels.Marks;
using Zenmezo.Properties;

#endregion

namespace Zenmezo.Reports
{
    /// <summary>
    /// Report für eine Marks liste
    /// </summary>
    public sealed class CertificationReportCardReport : ReportBase
    {
        #region Constants - Fields - Properties

        private PageOrientation defaultPageOrientation;
        private readonly Dictionary<string, List<Mark>> _subjectAverages = new Dictionary<string, List<Mark>>();

        private FilterCriteriaBase _filterCriteria;

        private CourseViewModel _courseViewModel;

        private PupilViewModel _pupil;

        private MarkSystemBase _markSystem;

        private List<Subject> _subjects;

        private MarkSystemConfig _markSystemConfig;

        private List<CertificationItemViewModel> _certifications;

        private bool _showPupilAndCourse;

        #endregion
        public CertificationReportCardReport(CourseViewModel course, PupilViewModel pupil)
        {
            _courseViewModel = course;
            _pupil = pupil;
            _markSystemConfig = _courseViewModel.Entity.MarkSystem;
            _markSystem = TranslateCaptionsHelper.GetCatlogMarkSystem(JpGlobals.Language, _markSystemConfig.Identifier);
            _certifications = pupil.Certifications.ToList();
            // Keeps only the pupil's subjects that have a certification with a subject id, ordered
            // by school grade and then name; certifications without a subject id are left out.
            _subjects = pupil.Entity.Subjects.Where(em => _certifications.Select(s => s.SubjectId)
                .Where(n => n.HasValue).Contains(em.Id)).OrderBy(x => x.SchoolGrade).ThenBy(x => x.Name).ToList();
            _filterCriteria = new FilterCriteriaBase();
            _filterCriteria.SetCourseFilter(_courseViewModel.Entity.Id);
            _filterCriteria.SetPupilFilter(_pupil.Entity.Id);
            // Orientation depends only on how many subjects have at least one certification:
            // reaching the threshold switches to landscape, so one more subject can flip the page.
            if (_subjects.Count() >= SchoolGradeForLanscapeCount)
            {
                defaultPageOrientation = PageOrientation.Landscape;
            }
            else
            {
                defaultPageOrientation = PageOrientation.Portrait;
            }
            // Must come after the orientation and filter are set, because it builds the XML from
            // this state.
            CreateXml(Resources.ReportXmlMarksCertificationReportCard);
        }

        #region Methods

        public override PageOrientation DefaultPageOrientation
        {
            get { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }

        public override void CreateXml()
        {
            var xRoot = XmlTargetDoc.CreateElement(XmlTagGradingReportCard);
            xRoot.SetAttribute(XmlAttributeType, GetType().ToString());


            var xFilterNode = xRoot.AppendChild(_filterCriteria.CreateXmlNode(XmlTagFilters));
            // Runs between adding the filter node and the school info, so the filters are written
            // before the other root children.
            CreateXmlForTeacherFilterCriteria(this, _pupil.Entity);
            xRoot.AppendChild(CreateXmlSchoolInfo());

            var dictLabels = new Dictionary<string, string>
            {
                {XmlTagSchool,Resources.School},
                {XmlTagTeacher,Resources.Teacher},
                {XmlTagSchoolYear,Resources.Schoolyear},
                {XmlTagGradingReportCard,Resources.GradingReportCard},
                {XmlLastPage,Resources.LastPage}
            };
            xRoot.AppendChild(CreateXmlLabelCollection(dictLabels));
            AppendNodeText(xRoot, XmlMarkSystem, _markSystem.Identifier.ToString());
            // _showPupilAndCourse is never set here, so this writes the bool default, "False".
            AppendNodeText(xRoot, XmlPupilShowMarks, _showPupilAndCourse.ToString());
            var xSubjectsNode = AppendNode(xRoot, XmlTagSubjects);
            // With no subjects the Subjects element stays empty and no max-marks element is
            // written.
            if (_subjects.Any())
            {
                var xSubjectNodes = AppendNode(xSubjectsNode, XmlTagSubject);

                // The column count starts at the landscape threshold and only grows, so it is
                // never below that value even when every subject has fewer marks.
                var maxCount = SchoolGradeForLanscapeCount;
                foreach (var subject in _subjects)
                {
                    var xSubjectNode = AppendNode(xSubjectNodes, XmlTagCitation);
                    AppendNodeText(xSubjectNode, XmlAttributeCitationLabel, subject.Name);


                    var subCertifications = _certifications.Where(s => s.SubjectId.HasValue && s.SubjectId == subject.Id);
                    // Materialized once so the count and the loop below do not enumerate the query
                    // again.
                    var viewModels = subCertifications as CertificationItemViewModel[] ?? subCertifications.ToArray();
                    if (viewModels.Any())
                    {
                        if (viewModels.Count() > maxCount)
                        {
                            maxCount = viewModels.Count();
                        }
                        var xMarkNodes = AppendNode(xSubjectNode, XmlTagsMark);
                        foreach (var mark in viewModels)
                        {
                            var xMarkNode = AppendNode(xMarkNodes, XmlTagMark);
                            var xMarkCaption = AppendNodeText(xMarkNode, XmlMarkCaption,
                                (mark.Month + FirstMonth).ToString(CultureInfo.InvariantCulture));
                            var xMarkNote = AppendNodeText(xMarkNode, XmlMarkNote, mark.Note);
                            var xMarkFeedback = AppendNodeText(xMarkNode, XmlMarkFeedback, mark.Feedback);
                            // A missing symbol is written as an empty string.
                            var xNicknameShortKey = AppendNodeText(xMarkNode, XmlMarkSymbol, mark.Symbol == null ? string.Empty : mark.Symbol);
                        }
                    }
                }
                // Largest mark count of any subject, used to size the mark columns.
                var xMaxMarkCount = AppendNodeText(xSubjectNodes, XmlTagMaxMarks, maxCount.ToString(CultureInfo.InvariantCulture));
            }

            // The root is attached to the document only after all children are built, and the file
            // is saved right after.
            var xReports = XmlTargetDoc.AppendChild(xRoot);
            XmlTargetDoc.Save(XmlPathFile(this));
        }
        #endregion
    }
}
