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
    /// <summary>
    /// Builds the XML for the general marks overview: one row per pupil with a whole mark per
    /// subject and their average, then a closing row of class averages per subject and overall.
    /// </summary>
    public sealed class MarksGeneralReport : ReportBase
    {
        private PageOrientation _defaultPageOrientation;
        private readonly FilterCriteriaBase _filterCriteria;
        private readonly CourseViewModel _courseViewModel;
        private readonly List<PupilViewModel> _pupils;
        private readonly Zenmezo.Utils.Marks.MarkSystemBase _markSystem;
        private readonly List<PupilTestItemViewModel> _testItems;
        private readonly List<Subject> _subjects;
        /// <summary>
        /// Keyed by subject id as text, plus the WholeMark resource key for the pupils' overall
        /// averages; filled per pupil and read when the class row is written.
        /// </summary>
        private readonly Dictionary<string, List<Zenmezo.ViewModels.Marks.Mark>> _subjectAverages = new Dictionary<string, List<Zenmezo.ViewModels.Marks.Mark>>();
        private static bool ShowPupilAndCourse;
        private static int MaxDigits;
        private readonly int _maxDigitsDisplay;
        public MarksGeneralReport(Zenmezo.ViewModels.CourseViewModel course)
        {
            this._courseViewModel = course;
            this._pupils = course.Pupils.OfType<PupilViewModel>().ToList();
            var markSystemConfig = this._courseViewModel.MarkSystemConfig;
            this._markSystem = ZenmezoService.Instance.GetMarkSystem(markSystemConfig.MarkSystemTypeId);
            this._testItems = this.GetTestItems();
            // Subjects are sorted by Position, then Name, which fixes the column order of every
            // row and of the average row.
            this._subjects = new Zenmezo.DataAccess.UnitOfWork().SubjectRepository.GetAll()
                 .Where(this.IsSubjectOfCourse)
                 .OrderBy(x => x.Position)
                 .ThenBy(x => x.Name)
                 .ToList();
            // MaxDigits is a static field that is never assigned here, so it holds zero and this
            // clamp makes _maxDigitsDisplay the smaller of zero and the configured value.
            this._maxDigitsDisplay = ((markSystemConfig.Digits > MarksGeneralReport.MaxDigits) ? MarksGeneralReport.MaxDigits : markSystemConfig.Digits);
            this._filterCriteria = new FilterCriteriaBase
            {
                CourseId = this._courseViewModel.Course.Id
            };
            // Six or fewer subjects fit in portrait; seven or more switch the page to landscape.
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
        /// Creates the list for a key on first use, then appends the mark.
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
        /// Flattens every pupil's tests into one list; the per-pupil filter in CreateXml picks them
        /// apart again.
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
            XmlElement xmlElement1 = this.MainDocument.CreateElement(Strings.MarksGeneralReport_XRT);
            xmlElement1.SetAttribute(Strings.MgrTypeAttr, this.GetType().ToString());
            string str = Strings.MarksGeneralReport_Title;
            xmlElement1.AppendChild(this.CreateVariablesNode());
            // The report covers the whole school year; no period is selected.
            int? period = null;
            int num1 = 1;
            // Period 1 and 2 add a term suffix to the title; any other value, or none, leaves the
            // plain title.
            if (period.GetValueOrDefault() == num1 & period.HasValue)
            {
                str += Strings.Course_FirstTerm_Suffix;
            }
            else
            {
                int num2 = 2;
                if (period.GetValueOrDefault() == num2 & period.HasValue)
                {
                    str += Strings.Course_SecondTerm_Suffix;
                }
            }
            xmlElement1.AppendChild(this.CreatePageheaderNode(this._filterCriteria, str));
            Dictionary<string, string> columnWidths = new Dictionary<string, string>()
      {
        {
          Strings.MarksGeneralReport_HeaderWidths,
          Strings.MarksGeneralReport_ColumnWidths
        }
      };
            xmlElement1.AppendChild(this.CreateVariablesNode(columnWidths));
            AppendNodeText(xmlElement1, Strings.Query_EntityType, this._markSystem.GetType().ToString());
            AppendNodeText(xmlElement1, Strings.MarksGeneralReport_ShowPupilAndCourse, ShowPupilAndCourse.ToString());
            XmlElement xmlElement2 = AppendNode(xmlElement1, Strings.ReportElement_BODY);
            if (this._pupils.Any<PupilViewModel>())
            {
                XmlElement pupilListElement = AppendNode(xmlElement2, Strings.MarksGeneralReport_PupilList);
                int num3 = 1;
                foreach (PupilViewModel pupil in this._pupils)
                {
                    XmlElement xmlElement3 = AppendNode(pupilListElement, Strings.MarksGeneralReport_PupilNode);
                    // A test item with no PupilId passes this filter for no pupil, so it counts
                    // toward nobody's marks.
                    List<Zenmezo.ViewModels.Marks.Mark> pupilMarks = this._testItems.Where(p =>
                    {
                        Guid? pupilId = p.TestItem.PupilId;
                        Guid id = pupil.Pupil.Id;
                        if (!pupilId.HasValue)
                        {
                            return false;
                        }
                        return pupilId.GetValueOrDefault() == id;
                    })
                          .Where(i => i.Period == period || !period.HasValue)
                          .ToList()
                          .Select(m => m.Mark)
                          .ToList();
                    List<Zenmezo.ViewModels.Marks.Mark> marksList = new List<Zenmezo.ViewModels.Marks.Mark>();
                    Zenmezo.Utils.Marks.MarkManager currentMarkManager = new Zenmezo.Utils.Marks.MarkManager(pupilMarks, this._markSystem);
                    if (this._subjects.Any<Subject>())
                    {
                        XmlElement markListElement = AppendNode(xmlElement3, Strings.MgrMarkList);
                        // The width count starts from the length of the header-widths resource
                        // string; CalcHeaderHeight then grows it to the longest subject name.
                        int num = columnWidths[Strings.MarksGeneralReport_HeaderWidths].Length;
                        foreach (Subject subject in this._subjects)
                        {
                            XmlElement xmlElement4 = AppendNode(markListElement, Strings.MgrMark);
                            xmlElement4.SetAttribute(Strings.MgrType, subject.Id.ToString());
                            num = this.CalcHeaderHeight(subject.Name, num);
                            Zenmezo.ViewModels.Marks.Mark currentWholeMark = currentMarkManager.CalculateSubjectAverage(subject, this._maxDigitsDisplay);
                            // A subject with no whole mark leaves its cell empty and adds nothing
                            // to the averages, so class averages cover only pupils who have a mark
                            // there.
                            if (currentWholeMark != null)
                            {
                                xmlElement4.InnerText = currentWholeMark.ToString();
                                // Only marks that print as non-empty text feed the subject average
                                // and the pupil's own average, so blank marks never pull an
                                // average down.
                                if (currentWholeMark.ToString() != string.Empty)
                                {
                                    this.AddAverage(subject.Id.ToString(), currentWholeMark);
                                    marksList.Add(currentWholeMark);
                                }
                            }
                        }
                        XmlElement xmlElement6 = AppendNode(markListElement, Strings.MgrMark);
                        xmlElement6.SetAttribute(Strings.MgrType, Strings.MarksGeneralReport_WholeMark);
                        // The pupil's overall average is taken over the per-subject whole marks
                        // collected above, not over the raw test marks.
                        Zenmezo.ViewModels.Marks.Mark avgMark = currentMarkManager.CalculateMarksAverage(marksList, this._maxDigitsDisplay);
                        if (avgMark != null)
                        {
                            xmlElement6.InnerText = avgMark.ToString();
                            if (avgMark.ToString() != string.Empty)
                            {
                                // Each pupil's overall average is stored under the WholeMark key,
                                // so the class-wide overall average is an average of pupil
                                // averages.
                                this.AddAverage(Strings.MarksGeneralReport_WholeMark, avgMark);
                            }
                        }
                        XmlElement element = xmlElement2;
                        string localName = Strings.MgrWidth;
                        // The width element is written once per pupil into the body, each time
                        // with 14 units per counted character.
                        string innerText = (num * 14).ToString(CultureInfo.InvariantCulture);
                        AppendNodeText(element, localName, innerText);
                    }
                    AppendNodeText(xmlElement3, Strings.MgrGeneralInfo, pupil.GetFullName(num3));
                    num3++;
                }
                // The class-average row is written only when there are pupils and subjects,
                // matching the per-pupil mark lists.
                if (this._subjects.Any<Subject>())
                {
                    XmlElement markListElement = AppendNode(xmlElement2, Strings.MgrMarkList);
                    using (List<Subject>.Enumerator enumerator = this._subjects.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            Subject current = enumerator.Current;
                            string subjectId = current.Id.ToString();
                            XmlElement xmlElement3 = AppendNode(markListElement, Strings.MgrMark);
                            AppendNodeText(xmlElement3, Strings.MgrGeneralInfo, current.Name);
                            xmlElement3.SetAttribute(Strings.MgrType, subjectId);
                            // A subject with no recorded marks gets its name but no WholeMark
                            // child.
                            if (this._subjectAverages.ContainsKey(subjectId))
                            {
                                Zenmezo.ViewModels.Marks.Mark avgMark = new Zenmezo.Utils.Marks.MarkManager(this._subjectAverages[subjectId], this._markSystem).CalculateMarksAverage(this._subjectAverages[subjectId], this._maxDigitsDisplay);
                                AppendNodeText(xmlElement3, Strings.MarksGeneralReport_WholeMark, avgMark != null ? avgMark.ToString() : string.Empty);
                            }
                        }
                    }
                    XmlElement xmlElement5 = AppendNode(markListElement, Strings.MgrMark);
                    string wholeAverage = string.Empty;
                    // The overall class average stays empty when no pupil produced an overall
                    // average.
                    if (this._subjectAverages.Any(x => x.Key == Strings.MarksGeneralReport_WholeMark))
                    {
                        wholeAverage = new Zenmezo.Utils.Marks.MarkManager(this._subjectAverages[Strings.MarksGeneralReport_WholeMark], this._markSystem).CalculateMarksAverage(this._subjectAverages[Strings.MarksGeneralReport_WholeMark], this._maxDigitsDisplay).ToString();
                    }
                    AppendNodeText(xmlElement5, Strings.MarksGeneralReport_WholeMark, wholeAverage);
                    xmlElement5.SetAttribute(Strings.MgrType, Strings.MarksGeneralReport_WholeMark);
                }
            }
            // The root is attached to the document only after its whole tree is built, then saved
            // to the report file path.
            this.MainDocument.AppendChild(xmlElement1);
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
