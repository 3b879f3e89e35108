/*
 * Builds and saves the XML input for one course's marks report: a row per pupil with an average
 * mark per subject plus an overall mark, followed by a row of class averages. The constructor
 * collects the course's pupils, their test items, the mark system and the course's subjects, and
 * picks the page orientation from how many subjects there are. CreateXml goes through the pupils
 * in list order and gets each subject average from a MarkManager. It stores every non-empty result
 * in _subjectAverages, keyed by subject id or by the whole-mark key. After the last pupil, those
 * stored lists are averaged again to build the final row, and the document is written to
 * InputXmlFilePath.
 */
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Extensions;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Marks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Xps.Packaging;
using System.Xml;

namespace Zenmezo.Reports
{
    public sealed class MarksGeneralReport : ReportBase
    {
        /// <summary>
        /// Set by the constructor from the subject count; the DefaultPageOrientation setter can
        /// replace it.
        /// </summary>
        private PageOrientation _defaultPageOrientation;
        private readonly FilterCriteriaBase _filterCriteria;
        private readonly CourseViewModel _courseViewModel;
        private readonly List<PupilViewModel> _pupils;
        private readonly Zenmezo.Utils.Marks.MarkSystemBase _markSystem;
        private readonly List<PupilTestItemViewModel> _testItems;
        private readonly List<Subject> _subjects;
        /// <summary>
        /// Keys are subject ids as strings, plus the whole-mark resource string for pupils' overall
        /// marks. Each list gets one mark per pupil whose average had non-empty text, and the final
        /// average row is computed from these lists.
        /// </summary>
        private readonly Dictionary<string, List<Zenmezo.ViewModels.Marks.Mark>> _subjectAverages = new Dictionary<string, List<Zenmezo.ViewModels.Marks.Mark>>();
        /// <summary>
        /// Written into the XML as text through ToString, so the report receives "True" or "False".
        /// </summary>
        private static bool ShowPupilAndCourse;
        private static int MaxDigits = 4;
        /// <summary>
        /// Digit count passed to every average calculation in this report.
        /// </summary>
        private readonly int _maxDigitsDisplay;
        /// <summary>
        /// _pupils must be assigned before GetTestItems runs, and _courseViewModel before
        /// IsSubjectOfCourse runs, because both read those fields.
        /// </summary>
        public MarksGeneralReport(Zenmezo.ViewModels.CourseViewModel course)
        {
            this._courseViewModel = course;
            this._pupils = course.Pupils.OfType<PupilViewModel>().ToList();
            var markSystemConfig = this._courseViewModel.MarkSystemConfig;
            // The mark system is looked up from the course configuration's type id and is shared
            // by every MarkManager the report creates.
            this._markSystem = ZenmezoService.Instance.GetMarkSystem(markSystemConfig.MarkSystemTypeId);
            this._testItems = this.GetTestItems();
            // Subjects are sorted by Position, then Name, which fixes the column order of every
            // row and of the average row.
            this._subjects = new Zenmezo.DataAccess.UnitOfWork().SubjectRepository.GetAll()
                 .Where(this.IsSubjectOfCourse)
                 .OrderBy(x => x.Position)
                 .ThenBy(x => x.Name)
                 .ToList();
            // The configured display digits, at most MaxDigits (4).
            this._maxDigitsDisplay = ((markSystemConfig.Digits > MarksGeneralReport.MaxDigits) ? MarksGeneralReport.MaxDigits : markSystemConfig.Digits);
            // Carries only the course id and is handed to the page header node.
            this._filterCriteria = new FilterCriteriaBase
            {
                CourseId = this._courseViewModel.Course.Id
            };
            // Fewer than 7 subjects gives portrait, 7 or more gives landscape: for example, 6
            // subjects print portrait and 7 print landscape.
            if (this._subjects.Count < 7)
            {
                this._defaultPageOrientation = PageOrientation.Portrait;
            }
            else
            {
                this._defaultPageOrientation = PageOrientation.Landscape;
            }
            this.SetFilePaths(Strings.MarksGeneralReport);
        }
        public override PageOrientation DefaultPageOrientation
        {
            get
            {
                return this._defaultPageOrientation;
            }
            set
            {
                this._defaultPageOrientation = value;
            }
        }
        /// <summary>
        /// Creates the list for a key on its first use and then appends, so each key holds marks in
        /// pupil order.
        /// </summary>
        private void AddAverage(string subjectId, Zenmezo.ViewModels.Marks.Mark mark)
        {
            if (!this._subjectAverages.ContainsKey(subjectId))
            {
                this._subjectAverages[subjectId] = new List<Zenmezo.ViewModels.Marks.Mark>();
            }
            this._subjectAverages[subjectId].Add(mark);
        }
        /// <summary>
        /// Puts every pupil's test items into one list, in pupil order; CreateXml later filters it
        /// by pupil id.
        /// </summary>
        private List<PupilTestItemViewModel> GetTestItems()
        {
            List<PupilTestItemViewModel> pupilTestItemViewModelList = new List<PupilTestItemViewModel>();
            foreach (PupilViewModel pupil in this._pupils)
            {
                pupilTestItemViewModelList.AddRange(pupil.PupilMarksViewModel.PupilTestItemViewModels);
            }
            return pupilTestItemViewModelList;
        }
        public override void CreateXml()
        {
            XmlElement rootElement = this.MainDocument.CreateElement(Strings.MarksGeneralReport_XRT);
            rootElement.SetAttribute(Strings.MgrTypeAttr, this.GetType().ToString());
            string title = Strings.MarksGeneralReport_Title;
            rootElement.AppendChild(this.CreateVariablesNode());
            // The report covers the whole school year; no period is selected.
            int? period = null;
            // Because period is null, neither branch matches and the title stays the plain report
            // title; `&` evaluates both operands, and HasValue makes the test false.
            int firstTermPeriod = 1;
            if (period.GetValueOrDefault() == firstTermPeriod & period.HasValue)
            {
                title += Strings.Course_FirstTerm_Suffix;
            }
            else
            {
                int secondTermPeriod = 2;
                if (period.GetValueOrDefault() == secondTermPeriod & period.HasValue)
                {
                    title += Strings.Course_SecondTerm_Suffix;
                }
            }
            rootElement.AppendChild(this.CreatePageheaderNode(this._filterCriteria, title));
            // One entry, mapping the header-widths name to the column-widths value; it is emitted
            // as a variables node and its value's length seeds the width count below.
            Dictionary<string, string> columnWidths = new Dictionary<string, string>()
      {
        {
          Strings.MarksGeneralReport_HeaderWidths,
          Strings.MarksGeneralReport_ColumnWidths
        }
      };
            rootElement.AppendChild(this.CreateVariablesNode(columnWidths));
            // Records the mark system's runtime type name in the XML.
            AppendNodeText(rootElement, Strings.Query_EntityType, this._markSystem.GetType().ToString());
            AppendNodeText(rootElement, Strings.MarksGeneralReport_ShowPupilAndCourse, ShowPupilAndCourse.ToString());
            XmlElement bodyElement = AppendNode(rootElement, Strings.ReportElement_BODY);
            // With no pupils, the body element is left empty and no average row is written.
            if (this._pupils.Any<PupilViewModel>())
            {
                XmlElement pupilListElement = AppendNode(bodyElement, Strings.MarksGeneralReport_PupilList);
                // A 1-based running number, passed to GetFullName for each pupil.
                int pupilNumber = 1;
                foreach (PupilViewModel pupil in this._pupils)
                {
                    XmlElement pupilElement = AppendNode(pupilListElement, Strings.MarksGeneralReport_PupilNode);
                    // A test item with no PupilId passes this filter for no pupil, so it counts
                    // toward nobody's marks.
                    List<Zenmezo.ViewModels.Marks.Mark> pupilMarks = this._testItems.Where(p => p.TestItem.PupilId == pupil.Pupil.Id)
                          .Where(i => i.Period == period || !period.HasValue)
                          .Select(m => m.Mark)
                          .ToList();
                    List<Zenmezo.ViewModels.Marks.Mark> marksList = new List<Zenmezo.ViewModels.Marks.Mark>();
                    // A new manager is built for each pupil from that pupil's marks alone.
                    Zenmezo.Utils.Marks.MarkManager currentMarkManager = new Zenmezo.Utils.Marks.MarkManager(pupilMarks, this._markSystem);
                    if (this._subjects.Any<Subject>())
                    {
                        XmlElement markListElement = AppendNode(pupilElement, Strings.MgrMarkList);
                        // The width count starts from the length of the header-widths resource
                        // string; CalcHeaderHeight then grows it to the longest subject name.
                        int maxNameLength = columnWidths[Strings.MarksGeneralReport_HeaderWidths].Length;
                        foreach (Subject subject in this._subjects)
                        {
                            XmlElement markElement = AppendNode(markListElement, Strings.MgrMark);
                            markElement.SetAttribute(Strings.MgrType, subject.Id.ToString());
                            maxNameLength = this.CalcHeaderHeight(subject.Name, maxNameLength);
                            // A null result leaves the subject's element without text, and nothing
                            // is recorded for the class average.
                            Zenmezo.ViewModels.Marks.Mark currentWholeMark = currentMarkManager.CalculateSubjectAverage(subject, this._maxDigitsDisplay);
                            if (currentWholeMark != null)
                            {
                                markElement.InnerText = currentWholeMark.ToString();
                                // A mark whose text is empty still appears in the XML, but it is
                                // left out of both the class list and this pupil's marksList.
                                if (currentWholeMark.ToString() != string.Empty)
                                {
                                    this.AddAverage(subject.Id.ToString(), currentWholeMark);
                                    marksList.Add(currentWholeMark);
                                }
                            }
                        }
                        XmlElement wholeMarkElement = AppendNode(markListElement, Strings.MgrMark);
                        wholeMarkElement.SetAttribute(Strings.MgrType, Strings.MarksGeneralReport_WholeMark);
                        // The overall mark is averaged over the subject averages collected in
                        // marksList, not over the raw test marks.
                        Zenmezo.ViewModels.Marks.Mark avgMark = currentMarkManager.CalculateMarksAverage(marksList, this._maxDigitsDisplay);
                        if (avgMark != null)
                        {
                            wholeMarkElement.InnerText = avgMark.ToString();
                            if (avgMark.ToString() != string.Empty)
                            {
                                this.AddAverage(Strings.MarksGeneralReport_WholeMark, avgMark);
                            }
                        }
                        // Width is the final count times 14, formatted invariantly: a count of 10
                        // gives "140". It is appended to the body once for each pupil, so the body
                        // gets one width node per pupil.
                        string innerText = (maxNameLength * 14).ToString(CultureInfo.InvariantCulture);
                        AppendNodeText(bodyElement, Strings.MgrWidth, innerText);
                    }
                    // Added after the mark list, so within each pupil node the marks come before
                    // the name.
                    AppendNodeText(pupilElement, Strings.MgrGeneralInfo, pupil.GetFullName(pupilNumber));
                    pupilNumber++;
                }
                // The class average row uses the same subject order as the pupil rows.
                if (this._subjects.Any<Subject>())
                {
                    XmlElement markListElement = AppendNode(bodyElement, Strings.MgrMarkList);
                    using (List<Subject>.Enumerator enumerator = this._subjects.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            Subject current = enumerator.Current;
                            string subjectId = current.Id.ToString();
                            XmlElement subjectAverageElement = AppendNode(markListElement, Strings.MgrMark);
                            AppendNodeText(subjectAverageElement, Strings.MgrGeneralInfo, current.Name);
                            subjectAverageElement.SetAttribute(Strings.MgrType, subjectId);
                            // A subject for which no pupil had a non-empty average gets its name
                            // but no whole-mark child.
                            if (this._subjectAverages.ContainsKey(subjectId))
                            {
                                // Averages the stored per-pupil subject marks, one per pupil that
                                // had a value, with the same digit limit.
                                Zenmezo.ViewModels.Marks.Mark avgMark = new Zenmezo.Utils.Marks.MarkManager(this._subjectAverages[subjectId], this._markSystem).CalculateMarksAverage(this._subjectAverages[subjectId], this._maxDigitsDisplay);
                                AppendNodeText(subjectAverageElement, Strings.MarksGeneralReport_WholeMark, avgMark != null ? avgMark.ToString() : string.Empty);
                            }
                        }
                    }
                    XmlElement wholeAverageElement = AppendNode(markListElement, Strings.MgrMark);
                    string wholeAverage = string.Empty;
                    // The key exists only if at least one pupil's overall mark had text; otherwise
                    // the overall average is written as an empty string.
                    if (this._subjectAverages.Any(x => x.Key == Strings.MarksGeneralReport_WholeMark))
                    {
                        wholeAverage = new Zenmezo.Utils.Marks.MarkManager(this._subjectAverages[Strings.MarksGeneralReport_WholeMark], this._markSystem).CalculateMarksAverage(this._subjectAverages[Strings.MarksGeneralReport_WholeMark], this._maxDigitsDisplay).ToString();
                    }
                    AppendNodeText(wholeAverageElement, Strings.MarksGeneralReport_WholeMark, wholeAverage);
                    wholeAverageElement.SetAttribute(Strings.MgrType, Strings.MarksGeneralReport_WholeMark);
                }
            }
            // The root is attached only after all content is built, then the whole document is
            // saved to the input file path.
            this.MainDocument.AppendChild(rootElement);
            this.MainDocument.Save(this.InputXmlFilePath);
        }
        /// <summary>
        /// Subjects without a CourseId belong to every course; otherwise the course id must equal
        /// this course's id.
        /// </summary>
        private bool IsSubjectOfCourse(Subject s)
        {
            Guid? courseTemplateId = s.CourseId;
            Guid id = this._courseViewModel.Course.Id;
            if (!courseTemplateId.HasValue)
            {
                return true;
            }

            return courseTemplateId.GetValueOrDefault() == id;
        }
    }
}
