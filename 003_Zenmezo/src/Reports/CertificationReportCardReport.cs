/*
 * Writes the XML for one pupil's grading report card in a course. The constructor reads the
 * course's mark system config and fetches the matching mark system from ZenmezoService. It copies
 * the pupil's certification items and loads, from the subject repository, only the subjects those
 * items refer to; ten or more such subjects switch the page to landscape. CreateXml builds a
 * GradingReportCard root holding a page header, a footer, label variables, the mark system id and
 * a flag. It adds one Citation with marks per subject and saves the document to InputXmlFilePath.
 */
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

        // Element names of the XML and the subject count from which the card is landscape.
        private const int SchoolGradeForLanscapeCount = 10;
        private const string XmlTagGradingReportCard = "GradingReportCard";
        private const string XmlAttributeType = "type";
        private const string XmlTagSchool = "School";
        private const string XmlTagTeacher = "Teacher";
        private const string XmlTagSchoolYear = "SchoolYear";
        private const string XmlLastPage = "LastPage";
        private const string XmlMarkSystem = "MarkSystem";
        private const string XmlPupilShowMarks = "PupilShowMarks";
        private const string XmlTagSubjects = "Subjects";
        private const string XmlTagSubject = "Subject";
        private const string XmlTagCitation = "Citation";
        private const string XmlAttributeCitationLabel = "Label";
        private const string XmlTagsMark = "Marks";
        private const string XmlTagMark = "Mark";
        private const string XmlMarkCaption = "Caption";
        private const string XmlMarkNote = "Note";
        private const string XmlMarkFeedback = "Feedback";
        private const string XmlMarkSymbol = "Symbol";
        private const string XmlTagMaxMarks = "MaxMarks";

        #endregion
        public CertificationReportCardReport(CourseViewModel course, PupilViewModel pupil)
        {
            _courseViewModel = course;
            _pupil = pupil;
            _markSystemConfig = _courseViewModel.MarkSystemConfig;
            // The mark system is resolved once here from the config's type id, and CreateXml later
            // writes its MarkSystemTypeId.
            _markSystem = ZenmezoService.Instance.GetMarkSystem(_markSystemConfig.MarkSystemTypeId);
            _certifications = pupil.PupilMarksViewModel.CertificationItemViewModels.ToList();
            // Keeps only the pupil's subjects that have a certification with a subject id, ordered
            // by position and then name; certifications without a subject id are left out.
            _subjects = new Zenmezo.DataAccess.UnitOfWork().SubjectRepository.GetAll().Where(em => _certifications.Select(s => s.SubjectId)
                .Where(n => n.HasValue).Contains(em.Id)).OrderBy(x => x.Position).ThenBy(x => x.Name).ToList();
            _filterCriteria = new FilterCriteriaBase();
            _filterCriteria.CourseId = _courseViewModel.Entity.Id;
            _filterCriteria.PupilId = _pupil.Entity.Id;
            // For example, 9 subjects give portrait, while 10 or 11 give landscape; a caller can
            // still override this through DefaultPageOrientation.
            if (_subjects.Count() >= SchoolGradeForLanscapeCount)
            {
                defaultPageOrientation = PageOrientation.Landscape;
            }
            else
            {
                defaultPageOrientation = PageOrientation.Portrait;
            }
            // The scratch files are named here; LoadData builds the XML from the state above.
            SetFilePaths(Resources.ReportXmlMarksCertificationReportCard);
        }

        #region Methods

        public override PageOrientation DefaultPageOrientation
        {
            get { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }

        public override void CreateXml()
        {
            // The root's type attribute holds this report's full type name, as returned by
            // GetType().ToString().
            var xRoot = MainDocument.CreateElement(XmlTagGradingReportCard);
            xRoot.SetAttribute(XmlAttributeType, GetType().ToString());


            xRoot.AppendChild(CreatePageheaderNode(_filterCriteria, Resources.GradingReportCard));
            xRoot.AppendChild(CreatePagefooterNode());

            // Maps element names to localized labels for the template; the root tag's own name
            // also serves as the key for the card title.
            var dictLabels = new Dictionary<string, string>
            {
                {XmlTagSchool,Resources.School},
                {XmlTagTeacher,Resources.Teacher},
                {XmlTagSchoolYear,Resources.Schoolyear},
                {XmlTagGradingReportCard,Resources.GradingReportCard},
                {XmlLastPage,Resources.LastPage}
            };
            xRoot.AppendChild(CreateVariablesNode(dictLabels));
            AppendNodeText(xRoot, XmlMarkSystem, _markSystem.MarkSystemTypeId.ToString());
            AppendNodeText(xRoot, XmlPupilShowMarks, _showPupilAndCourse.ToString());
            // The Subjects element is always written; it stays empty when no subjects were found,
            // and then no MaxMarks element follows.
            var xSubjectsNode = AppendNode(xRoot, XmlTagSubjects);
            if (_subjects.Any())
            {
                // A single Subject element wraps every Citation, so the subjects sit side by side
                // under it rather than each getting its own Subject element.
                var xSubjectNodes = AppendNode(xSubjectsNode, XmlTagSubject);

                // MaxMarks starts at the landscape threshold and only grows: with at most 10
                // certifications per subject it stays 10, and a subject with 12 raises it to 12.
                var maxCount = SchoolGradeForLanscapeCount;
                foreach (var subject in _subjects)
                {
                    var xSubjectNode = AppendNode(xSubjectNodes, XmlTagCitation);
                    AppendNodeText(xSubjectNode, XmlAttributeCitationLabel, subject.Name);


                    // Matches certifications by subject id; a subject with no match still gets a
                    // Citation with its label but no Marks element.
                    var subCertifications = _certifications.Where(s => s.SubjectId.HasValue && s.SubjectId == subject.Id);
                    // Reuses the sequence if it is already an array, otherwise materializes it
                    // once, so Any, Count and the loop do not rerun the Where.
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
                            AppendNodeText(xMarkNode, XmlMarkCaption,
                                mark.Period.ToString(CultureInfo.InvariantCulture));
                            AppendNodeText(xMarkNode, XmlMarkNote, mark.Comment);
                            AppendNodeText(xMarkNode, XmlMarkFeedback, mark.CurrentAverage);
                            // A missing mark is written as an empty string.
                            AppendNodeText(xMarkNode, XmlMarkSymbol, mark.DisplayValue == null ? string.Empty : mark.DisplayValue);
                        }
                    }
                }
                AppendNodeText(xSubjectNodes, XmlTagMaxMarks, maxCount.ToString(CultureInfo.InvariantCulture));
            }

            // The root is attached only after all of its children are built, and Save then writes
            // the whole document to the input XML path.
            MainDocument.AppendChild(xRoot);
            MainDocument.Save(InputXmlFilePath);
        }
        #endregion
    }
}
