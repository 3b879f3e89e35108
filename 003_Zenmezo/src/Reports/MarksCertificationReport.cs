/*
 * Builds the XML input for a course's certification-mark report and saves it to the report's input
 * file. The constructor loads the course's pupils and its subjects, the mark system and the
 * display digit count, and picks page orientation from the subject count. CreateXml writes one row
 * per pupil with a mark per subject and that pupil's overall average. While doing so it collects
 * every mark into _subjectAverages. A second pass then turns those collected marks into a final
 * row of per-subject averages and an average of all pupil averages.
 */
namespace Zenmezo.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using DataAccess;
    using DataAccess.Entities;
    using DevExpress.Printing.Utils;
    using DevExpress.Xpf.Printing;
    using Utils.Marks;
    using ViewModels;
    using ViewModels.Marks;


    public sealed class MarksCertificationReport : ReportBase
    {
        private PageOrientation _defaultPageOrientation;
        private readonly FilterCriteriaBase _filterCriteria;
        private readonly CourseViewModel _courseViewModel;
        private readonly int _period;
        private readonly List<PupilViewModel> _pupils;
        private readonly MarkSystemBase _markSystem;

        /// <summary>
        /// Keyed by subject id as a string, plus the key "All" for pupil averages. It holds every
        /// pupil's marks so the final row can average each column.
        /// </summary>
        private readonly Dictionary<string, List<Mark>> _subjectAverages = new Dictionary<string, List<Mark>>();
        private readonly List<Subject> _subjects;
        /// <summary>
        /// Private, static and never assigned here, so the MarkWithDigits node written from it
        /// always reads False.
        /// </summary>
        private static bool ShowPupilAndCourse = false;
        private static int MaxDigits;

        /// <summary>
        /// Set once in the constructor and passed as the digit count to every average calculation.
        /// </summary>
        private readonly int _maxDigitsDisplay;

        public MarksCertificationReport(CourseViewModel course, int period)
        {
            _courseViewModel = course;
            _period = period;
            // Only entries that are PupilViewModel instances are kept; other items in the pupil
            // list are dropped.
            _pupils = course.Pupils.OfType<PupilViewModel>().ToList();
            var markSystemConfig = _courseViewModel.MarkSystemConfig;
            _markSystem = ZenmezoService.Instance.GetMarkSystem(markSystemConfig.MarkSystemTypeId);
            // Keeps only subjects whose CourseId matches this course, ordered by Position and then
            // by Name. That order is the column order in every row.
            _subjects = new UnitOfWork().SubjectRepository.GetAll().Where(IsCourseSubject).OrderBy(x => x.Position).ThenBy(x => x.Name)
                .ToList();
            // Digit counts above 5 are capped at 4, so 6 gives 4 while 5 stays 5 and 3 stays 3.
            _maxDigitsDisplay = markSystemConfig.Digits > 5 ? 4 : markSystemConfig.Digits;
            _filterCriteria = new FilterCriteriaBase()
            {
                CourseId = _courseViewModel.Course.Id
            };
            // Nine or fewer subjects print portrait; ten or more switch to landscape so the
            // columns fit.
            if (_subjects.Count() < 10)
            {
                _defaultPageOrientation = PageOrientation.Portrait;
            }
            else
            {
                _defaultPageOrientation = PageOrientation.Landscape;
            }
        }

        public override PageOrientation DefaultPageOrientation
        {
            get { return _defaultPageOrientation; }
            // Callers may override the orientation chosen in the constructor.
            set => _defaultPageOrientation = value;
        }

        /// <summary>
        /// Creates the list for a key on first use, so callers never need to check for the key
        /// themselves.
        /// </summary>
        private void AddAverage(string subjectId, Mark mark)
        {
            if (!_subjectAverages.ContainsKey(subjectId))
            {
                _subjectAverages[subjectId] = new List<Mark>();
            }

            _subjectAverages[subjectId].Add(mark);
        }

        public override void CreateXml()
        {
            XmlElement report = this.MainDocument.CreateElement(GetType().Name);
            report.SetAttribute("Report", GetType().ToString());
            // Period 0 gets a different header title from every other period.
            var title = _period == 0 ? "Фамилия" : "Marks";
            report.AppendChild(this.CreatePageheaderNode(_filterCriteria, title));

            report.AppendChild(this.CreatePagefooterNode());

            var attributes = new Dictionary<string, string>
        {
            { "FullName", "[FullName]" }
        };
            report.AppendChild(this.CreateVariablesNode(attributes));


            AppendNodeText(report, "MarkSystem", _markSystem.MarkSystemTypeId.ToString());
            AppendNodeText(report, "MarkWithDigits",
                ShowPupilAndCourse.ToString(CultureInfo.InvariantCulture));
            XmlElement items = AppendNode(report, "Items");
            if (_pupils.Any())
            {
                XmlElement pupilListElement = AppendNode(items, "Pupil1");
                // Numbers passed to GetFullName run 1, 11, 21 and so on, because order rises by 10
                // per pupil.
                int order = 1;
                foreach (var pupil in _pupils)
                {
                    XmlElement pupilElement = AppendNode(pupilListElement, "Pupil");
                    var marks = new List<Mark>();
                    // Built with no marks of its own; each average call passes the pupil's marks
                    // directly.
                    var markManager = new MarkManager(null, _markSystem);
                    if (_subjects.Any())
                    {
                        XmlElement subjects = AppendNode(pupilElement, "Subjects");
                        // Starts at the length of "[FullName]", which is 10. It is then refreshed
                        // by CalcHeaderHeight for each subject name.
                        int maxNameLength = attributes["FullName"].Length;
                        foreach (var subject in _subjects)
                        {
                            XmlElement subjectRoot = AppendNode(subjects, "Subject");
                            subjectRoot.SetAttribute("Id", subject.Id.ToString());
                            maxNameLength = CalcHeaderHeight(subject.Name, maxNameLength);
                            // Only the first certification item for a subject in the report's
                            // period is used, and any later duplicates are ignored.
                            var cert = pupil.PupilMarksViewModel.AllCertificationItemViewModels.FirstOrDefault(i => i.SubjectId == subject.Id && i.Period == _period);
                            if (cert != null)
                            {
                                string markValue = cert.DisplayValue;
                                if (!String.IsNullOrWhiteSpace(markValue))
                                {
                                    // The display text is kept as shown, and its numeric value
                                    // comes from the mark system. Each subject mark gets weight 1.
                                    double mv = _markSystem.GetMarkValue(markValue);
                                    subjectRoot.InnerText = markValue;
                                    Mark mark = new Mark();
                                    mark.DisplayValue = markValue;
                                    mark.Value = mv;
                                    mark.Weight = 1;
                                    marks.Add(mark);
                                    // Every accepted mark also goes into the per-subject list that
                                    // feeds the final averages row.
                                    AddAverage(subject.Id.ToString(), mark);
                                }
                            }
                        }

                        XmlElement allSubjectElement = AppendNode(subjects, "Subject");
                        allSubjectElement.SetAttribute("Id", "All");
                        // Averages this pupil's subject marks. The "All" cell is written only if a
                        // result comes back, and it joins the overall list only when its text is
                        // non-empty.
                        Mark allMark = markManager.CalculateMarksAverage(marks, _maxDigitsDisplay);
                        if (allMark != null)
                        {
                            allMark.Weight = 100;
                            allSubjectElement.InnerText = allMark.DisplayValue;
                            if (allMark.DisplayValue != string.Empty)
                            {
                                AddAverage("All", allMark);
                            }
                        }

                        // This element is written once for every pupil who has subjects. Its value
                        // is maxNameLength times 8, so a length of 12 gives 96.
                        AppendNodeText(items, "maxSubjectText",
                            (maxNameLength * 8).ToString(CultureInfo.InvariantCulture));
                    }

                    // The name node follows the Subjects node, so it comes after the marks inside
                    // each Pupil element.
                    AppendNodeText(pupilElement, "FullName", pupil.GetFullName(order));
                    order = order + 10;
                }

                // This pass must run after the pupil loop, because _subjectAverages is only
                // complete once every pupil has been processed.
                if (_subjects.Any())
                {
                    XmlElement averages = AppendNode(items, "Subjects");
                    foreach (var subject in _subjects)
                    {
                        var id = subject.Id.ToString();
                        XmlElement subjectRoot = AppendNode(averages, "Subject");
                        AppendNodeText(subjectRoot, "Title", subject.Name);
                        subjectRoot.SetAttribute("Id", id);
                        // A subject that no pupil has a mark for gets a Title but no All node.
                        if (_subjectAverages.ContainsKey(id))
                        {
                            var mark = new MarkManager(_subjectAverages[id], _markSystem)
                                .CalculateMarksAverage(_subjectAverages[id], _maxDigitsDisplay);
                            AppendNodeText(subjectRoot, "All",
                                mark != null ? mark.DisplayValue : string.Empty);
                        }
                    }

                    XmlElement allAverageElement = AppendNode(averages, "Subject");
                    var value = string.Empty;
                    // The overall cell averages the per-pupil averages, not the raw subject marks.
                    // With no pupil averages it stays an empty string.
                    if (_subjectAverages.Any(a => a.Key == "All"))
                    {
                        value = new MarkManager(_subjectAverages["All"], _markSystem)
                            .CalculateMarksAverage(_subjectAverages["All"], _maxDigitsDisplay)
                            .DisplayValue;
                    }

                    AppendNodeText(allAverageElement, "All", value);
                    allAverageElement.SetAttribute("Id", "All");
                }
            }

            // The report element is attached only after it is fully built, and then the whole
            // document is written to InputXmlFilePath.
            this.MainDocument.AppendChild(report);
            this.MainDocument.Save(this.InputXmlFilePath);
        }

        /// <summary>
        /// Used as the Where predicate in the constructor to keep only this course's subjects.
        /// </summary>
        private bool IsCourseSubject(Subject s)
        {
            return s.CourseId == _courseViewModel.Course.Id;
        }
    }
}
