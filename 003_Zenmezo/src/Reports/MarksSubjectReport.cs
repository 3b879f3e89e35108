/*
 * Builds the XML data file for a marks report of one subject across all pupils of a course. For
 * each pupil it writes the test marks, the subject-area and area-group averages and the subject
 * average. The plain subject report also gets half-year averages and certificate marks. It then
 * lays out header columns for the areas, the groups and the certificate block across pages, with a
 * fixed number of test slots per page, and stamps page numbers onto the headers and pupil cells.
 * The constructor gathers pupils, test items, areas and groups, and may attach a placeholder area
 * to test items. CreateXml must run after that, and at its end it detaches the placeholder again.
 * Class-wide averages come from marks that are gathered per pupil into lists keyed by test set id,
 * area name or group id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Zenmezo.Common;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Marks;
using Guids = Zenmezo.DataAccess.Guids;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Produces one report for one course and one subject. MainDocument, InputXmlFilePath and the
    /// AppendNode helpers are called without a receiver and are not declared here, so they come
    /// through ReportBase.
    /// </summary>
    public sealed class MarksSubjectReport : ReportBase
    {
        #region Private fields

        /// <summary>
        /// The constructor sets landscape again, and callers can change it through
        /// DefaultPageOrientation before rendering.
        /// </summary>
        private PageOrientation _defaultPageOrientation = PageOrientation.Landscape;

        private readonly FilterCriteriaBase _filterCriteria;
        private readonly CourseViewModel _courseViewModel;
        private readonly List<PupilViewModel> _pupils;
        private readonly MarkSystemBase _markSystem;
        private readonly List<PupilTestItemViewModel> _testItems;
        private readonly Subject _subject;
        private readonly List<SubjectArea> _subjectareas;
        private readonly List<AreaGroup> _subjectgroups;
        /// <summary>
        /// This field is static, so it is shared by every instance. Here it stays false, so the
        /// flag node is written as "False" and the certificate view model is built with false.
        /// </summary>
        private static bool ShowPupilAndCourse = false;
        private static int MaxDigits = 4;
        private readonly bool _showGroupAvgs = false;
        /// <summary>
        /// This is the number of digits passed to every average calculation in the report.
        /// </summary>
        private readonly int _maxDigitsDisplay;
        /// <summary>
        /// This is false when the subject has no areas of its own. In that case the constructor
        /// adds a placeholder area so the subject's tests still get a column block.
        /// </summary>
        private readonly bool _hasSubjectAreas;
        private bool _shrinkToFitX = false;
        /// <summary>
        /// CalculatePageNumber uses this value twice. A block with fewer than 4 * 2 = 8 headers is
        /// moved whole to the next page when it does not fit. A larger block is moved only when 2
        /// or fewer slots remain on the page and exactly 2 headers remain to be written.
        /// </summary>
        private int _tolerancePage = 2;
        /// <summary>
        /// This is set once by SetTestsPerPage, and every page-break calculation divides or
        /// compares by it.
        /// </summary>
        private int _testsPerPage;
        private readonly ReportTypes _reportType;

        #endregion Private fields

        /// <summary>
        /// The order of assignments matters. _pupils must be filled before GetTestItems reads it,
        /// and _markSystem must exist before SetTestsPerPage checks its type id.
        /// </summary>
        public MarksSubjectReport(CourseViewModel course, Subject subject, bool showGroupAvgs,
                                  ReportTypes reportType)
        {
            _courseViewModel = course;
            // Only entries that really are PupilViewModel instances are kept. Other items in
            // course.Pupils are skipped.
            _pupils = course.Pupils.OfType<PupilViewModel>().ToList();
            _reportType = reportType;
            var markSystemConfiguration = _courseViewModel.MarkSystemConfig;
            _markSystem = ZenmezoService.Instance.GetMarkSystem(markSystemConfiguration.MarkSystemTypeId);
            // This holds the items of every pupil for all subjects and periods. CreateXml filters
            // them by pupil, period and subject later.
            _testItems = GetTestItems();
            _subject = subject;
            _showGroupAvgs = showGroupAvgs;
            _showGroupAvgs = true;
            // Areas are sorted by name. Later steps match areas by name (maxItems, header
            // dictionaries), so two areas with the same name share one header block, and
            // the first of them gives the PK and weight.
            _subjectareas = MarkSystemBase.GetSubjectAreas().Where(c => c.SubjectId == _subject.Id).OrderBy(x => x.Name).ToList();
            _hasSubjectAreas = _subjectareas.Any() ? true : false;

            // The placeholder area is added only when the subject has no real areas. When real
            // areas exist, items of this subject with no area do not appear in any area block.
            if (!_hasSubjectAreas)
            {
                SubjectArea c = new SubjectArea();
                // The fixed id Guids.OneMinus is what CreateXml uses at its end to find these
                // items and detach them again.
                c.Id = Guids.OneMinus;
                c.SubjectId = _subject.Id;
                c.Name = "";
                // A weight of 1 keeps GetShortenedName from adding a weight suffix to the empty
                // area name.
                c.Weight = 1;
                _subjectareas.Add(c);

                // This assigns the shared placeholder object to every item of this subject that
                // has no area. It changes the view models that the pupils own.
                foreach (PupilTestItemViewModel testItem in _testItems.Where(i => i.SubjectId == _subject.Id && i.SubjectArea == null))
                    testItem.SubjectArea = c;
            }

            SetTestsPerPage();
            // Area groups are sorted by name, and only those of this subject are kept. They drive
            // the group-average cells and headers.
            _subjectgroups = MarkSystemBase.GetAreaGroups().Where(c => c.SubjectId == _subject.Id).OrderBy(x => x.Name).ToList();
            // The configured display digits, at most MaxDigits (4).
            _maxDigitsDisplay = markSystemConfiguration.Digits > MaxDigits ? MaxDigits : markSystemConfiguration.Digits;
            // Only the course id is set. CreatePageheaderNode receives this object for the page
            // header.
            _filterCriteria = new FilterCriteriaBase { CourseId = _courseViewModel.Course.Id };
            _defaultPageOrientation = PageOrientation.Landscape;
            // The file paths are named after the enum name of the report type, for example
            // "MarksSubjectReport".
            SetFilePaths(Enum.GetName(typeof(ReportTypes), reportType));
        }

        /// <summary>
        /// Two mark systems get 10 slots per page and every other system gets 8. The page-break
        /// checks in CreateXml leave one slot unused, so 8 slots give at most 7 header columns on a
        /// page.
        /// </summary>
        private void SetTestsPerPage()
        {
            if (_markSystem.MarkSystemTypeId == MarkSystemTypeIds.Mark_E1_E4G1_G6
                || _markSystem.MarkSystemTypeId == MarkSystemTypeIds.Mark_V1_V5G3_V5)
            {
                _testsPerPage = 10;
            }
            else
            {
                _testsPerPage = 8;
            }
        }

        public override bool ShrinkToFitX
        {
            get { return _shrinkToFitX; }
            set { _shrinkToFitX = value; }
        }

        public override PageOrientation DefaultPageOrientation
        {
            get { return _defaultPageOrientation; }
            set { _defaultPageOrientation = value; }
        }

        #region Private methods

        /// <summary>
        /// The list follows the order of _pupils, and within a pupil the order of that pupil's
        /// PupilTestItemViewModels.
        /// </summary>
        private List<PupilTestItemViewModel> GetTestItems()
        {
            List<PupilTestItemViewModel> list = new List<PupilTestItemViewModel>();

            foreach (PupilViewModel pupilViewModel in _pupils)
                list.AddRange(pupilViewModel.PupilMarksViewModel.PupilTestItemViewModels);

            return list;
        }

        /// <summary>
        /// Writes the whole report in one pass. It first collects marks per pupil into the
        /// dictionaries below, then lays out the header columns page by page. After that it appends
        /// the class-wide averages and the page count, saves to InputXmlFilePath, and finally undoes the
        /// placeholder subject area.
        /// </summary>
        public override void CreateXml()
        {
            // The root element is appended to MainDocument only after every child has been built,
            // just before saving.
            XmlElement reportNode = MainDocument.CreateElement("Report");
            reportNode.SetAttribute("ReportType", Enum.GetName(typeof(ReportTypes), _reportType));
            string file = string.Empty;
            // The period is the selected pupil's half-year filter and applies to every pupil.
            // Null means all periods (see the filter below). The half-years 0 and 1 add "_1" or
            // "_2" to the report title; any other value adds nothing.
            int? period = _courseViewModel.CurrentPupilViewModel.PupilMarksViewModel.SelectedYearFilterItem.Period;

            // Because period is a nullable int, a null value matches neither case, so the title
            // gets no suffix.
            if (period == 0)
            {
                file = "_1";
            }
            else if (period == 1)
            {
                file = "_2";
            }

            // The report title is the subject name plus the suffix. For example, period 1 turns a
            // subject named "History" into "History_2".
            reportNode.AppendChild(CreatePageheaderNode(_filterCriteria, _subject.Name + file));

            AppendNodeText(reportNode, "MarkSystem", _markSystem.MarkSystemTypeId.ToString());

            // This writes the text of the static flag, which is "False" here.
            AppendNodeText(reportNode, "MarkGeneralPupilsNodeIsFromPreviousSchoolYear", (ShowPupilAndCourse ? true : false).ToString());
            XmlElement mainsubjectareapupilsgroupsNode = null;

            // The element name depends on the report type. All pupil rows and class summary values
            // go under this node.
            mainsubjectareapupilsgroupsNode = AppendPupilsNode(reportNode);

            // These header skeleton nodes are created even when the course has no pupils. The
            // certificate ones get page numbers only in the plain subject report, at the call to
            // CalculateCertificationAndAveragesPage.
            XmlElement mainsubjectareapupilgroupNode =
                AppendNode(mainsubjectareapupilsgroupsNode, "mainsubjectareapupilgroup");

            XmlElement mainsubjectareapupilNode =
                AppendNode(mainsubjectareapupilgroupNode, "mainsubjectareapupilnode");

            XmlElement subjectareapupilsgroupsNode =
                AppendNode(mainsubjectareapupilNode, "subjectareapupilsgroup");

            XmlElement subjectareapupilgroupNode =
                AppendNode(mainsubjectareapupilNode, "subjectareapupilgroup");

            XmlElement subjectareapupilNode =
                AppendNode(mainsubjectareapupilNode, "subjectareapupilnode");

            XmlElement certSecondHalfYearHeaderNode =
                AppendNode(mainsubjectareapupilNode, "certsecondhalfyear");

            XmlElement certTotalAverageNode =
                AppendNode(mainsubjectareapupilNode, "certtotalaverage");

            // The renderer receives the slot count per page, 8 or 10, as text.
            AppendNodeText(reportNode, "TestsPerPage", _testsPerPage.ToString());
            #region AddingData
            // When there are no pupils, nothing below runs. The saved XML then has no page count,
            // no averages and no ReportConfiguration.
            if (_pupils.Any())
            {
                // count is a running width measure. It starts at 0, is passed through
                // CalcHeaderHeight for every test name written, and sets the ReportConfiguration
                // value at the end.
                int count = 0;
                XmlElement testitemsNode = AppendNode(mainsubjectareapupilsgroupsNode, "testitems");
                // This map is keyed by area name and records only areas in which at least one
                // pupil had items. Its keys drive the header loop below. The stored value is the
                // item count of the first pupil seen.
                Dictionary<string, int> maxItems = new Dictionary<string, int>();
                List<ReportHeader> averagesHeaders = new List<ReportHeader>();
                Dictionary<string, List<ReportHeader>> subjecttestHeaders = new Dictionary<string, List<ReportHeader>>();
                Dictionary<string, List<string>> avgsTestHeaders = new Dictionary<string, List<string>>();
                // This map is keyed by test set id, so the same test taken by several pupils
                // collects one list of marks.
                Dictionary<Guid, List<Mark>> subjectareasTestMarks = new Dictionary<Guid, List<Mark>>();
                Dictionary<string, List<Mark>> subjectareasAvgMarks = new Dictionary<string, List<Mark>>();
                Dictionary<Guid, List<Mark>> averageMarks = new Dictionary<Guid, List<Mark>>();
                List<Mark> averageAveragesFirstHalfYearPupilMarks = new List<Mark>();
                List<Mark> averageAveragesSecondHalfYearPupilMarks = new List<Mark>();
                List<Mark> averageCertsFirstHalfYearPupilMarks = new List<Mark>();
                List<Mark> averageCertsSecondHalfYearPupilMarks = new List<Mark>();
                List<Mark> averageTotalCertsPupilMarks = new List<Mark>();
                List<Mark> markGeneralOfAllPupils = new List<Mark>();
                // This is a 1-based running number per pupil, passed to GetFullName.
                int columnIndex = 1;

                foreach (PupilViewModel pupil in _pupils)
                {
                    XmlElement mainpupilmarkNode = AppendNode(testitemsNode, "mainpupilmark");
                    // Items in the selected period are kept, or all items when period is null.
                    // Items of other subjects still remain here, and the area and group filters
                    // below exclude them.
                    List<PupilTestItemViewModel> testitemsfromsubject = _testItems
                                        .Where(p => p.TestItem.PupilId == pupil.Pupil.Id)
                                        .Where(i => i.Period == period || !period.HasValue)
                                        .ToList();

                    // One manager holds all of the pupil's marks in the period. The area, group
                    // and subject averages each ask it for the entity they need.
                    MarkManager pupilGeneralMarkManager = new MarkManager(testitemsfromsubject.ToList().Select(m => m.Mark).ToList(), _markSystem);
                    XmlElement subjectareapupilmarkNode = AppendNode(mainpupilmarkNode, "subjectareapupilmark");

                    // Areas are visited in name order, so pupil cells and header blocks follow the
                    // same sequence.
                    foreach (SubjectArea subjectarea in _subjectareas)
                    {
                        // Items are ordered by test date, so tests appear chronologically within
                        // an area.
                        List<PupilTestItemViewModel> items = testitemsfromsubject
                            .Where(s => s.SubjectId == _subject.Id && s.SubjectArea != null && s.SubjectArea.Id == subjectarea.Id)
                            .OrderBy(x => x.TestDate).ToList();

                        // An area with no items for this pupil gets no pupilmark node, so that
                        // pupil has a gap there.
                        if (items.Any())
                        {
                            XmlElement pupilmarkNode = AppendNode(subjectareapupilmarkNode, "pupilmark");
                            // This is the first attribute set on the node. The page-number
                            // stamping loop later matches pupil cells by Attributes[0].
                            pupilmarkNode.SetAttribute(Constants.SubjectArea, subjectarea.Id.ToString());
                            // Every test set counts as a test; the program has no entered average items.
                            List<PupilTestItemViewModel> tests = items.ToList();

                            Mark subjectareaMark;

                            if (tests.Any())
                            {
                                var testsNode = AppendNode(pupilmarkNode, "tests");
                                foreach (PupilTestItemViewModel testItem in tests)
                                {
                                    // The running width value is threaded through every test item
                                    // of every pupil and is used only for ReportConfiguration at
                                    // the end.
                                    count = AddSubjectTestItems(count, testsNode, testItem);

                                    // Marks are collected per test across all pupils. They feed
                                    // the per-test class average written on the header below.
                                    if (!subjectareasTestMarks.ContainsKey(testItem.TestSet.Id))
                                    {
                                        subjectareasTestMarks.Add(
                                            testItem.TestSet.Id, new List<Mark>());
                                    }

                                    subjectareasTestMarks[testItem.TestSet.Id].Add(testItem.Mark);

                                    if (!subjecttestHeaders.ContainsKey(subjectarea.Name))
                                    {
                                        subjecttestHeaders.Add(subjectarea.Name, new List<ReportHeader>());
                                    }

                                    // Each test set gets one header per area name, however many
                                    // pupils took it.
                                    if (!subjecttestHeaders[subjectarea.Name].Any(x => x.Id == testItem.TestSet.Id))
                                    {
                                        subjecttestHeaders[subjectarea.Name].Add(
                                            new ReportHeader(
                                                testItem.TestSet.Id, testItem.TestName, testItem.TestDate,
                                                testItem.TestSet.Weight));
                                    }
                                }
                            }

                            AppendNodeText(pupilmarkNode, "avgtestresult", subjectarea.Name);

                            if (!maxItems.ContainsKey(subjectarea.Name))
                            {
                                maxItems.Add(subjectarea.Name, tests.Count());
                            }

                            // A null result means the area has no average for this pupil. No
                            // markSubjectarea node is written, and the area's class average is not
                            // affected.
                            subjectareaMark = pupilGeneralMarkManager.CalculateSubjectAreaAverage(subjectarea, _maxDigitsDisplay);

                            if (subjectareaMark != null)
                            {
                                AppendNodeText(pupilmarkNode, "markSubjectarea", subjectareaMark.ToString());
                                if (!subjectareasAvgMarks.ContainsKey(subjectarea.Name))
                                {
                                    subjectareasAvgMarks.Add(subjectarea.Name, new List<Mark>());
                                }

                                subjectareasAvgMarks[subjectarea.Name].Add(subjectareaMark);
                            }
                        }
                    }

                    if (_showGroupAvgs)
                    {
                        // Group averages go under a sibling "subjectarea" node. Their elements
                        // carry the group id as their first attribute, so the area stamping loop
                        // leaves them alone.
                        XmlElement pupilmarkgroupNode = AppendNode(mainpupilmarkNode, "subjectarea");

                        foreach (AreaGroup areagroup in _subjectgroups)
                        {
                            var groupedItems = testitemsfromsubject
                                .Where(s => s.SubjectId == _subject.Id && s.AreaGroup != null && s.AreaGroup.Id == areagroup.Id)
                                .OrderBy(x => x.TestDate).ToList();

                            if (groupedItems.Any())
                            {
                                XmlElement pupilmarkareaNode = AppendNode(pupilmarkgroupNode, Constants.MarkNode);
                                pupilmarkareaNode.SetAttribute(Constants.SubjectArea, areagroup.Id.ToString());

                                AppendNodeText(pupilmarkareaNode, "avgtestresult", areagroup.Name);

                                // Group headers are kept in the order of first appearance across
                                // pupils, with no duplicates by id.
                                if (averagesHeaders.All(x => x.Id != areagroup.Id))
                                {
                                    averagesHeaders.Add(new ReportHeader(areagroup.Id, areagroup.Name, areagroup.Weight));
                                }

                                Mark subjectGroupMark = pupilGeneralMarkManager.CalculateAreaGroupAverage(areagroup, _maxDigitsDisplay);

                                if (subjectGroupMark != null)
                                {
                                    AppendNodeText(pupilmarkareaNode, "avgMarkSubjectarea", subjectGroupMark.ToString());

                                    if (!averageMarks.ContainsKey(areagroup.Id))
                                    {
                                        averageMarks.Add(areagroup.Id, new List<Mark>());
                                    }

                                    averageMarks[areagroup.Id].Add(subjectGroupMark);
                                }
                            }
                        }
                    }

                    // The subject average is computed from all of the pupil's marks in the period.
                    // Only non-null results feed the overall class average.
                    Mark subjectGeneralMark = pupilGeneralMarkManager.CalculateSubjectAverage(_subject, _maxDigitsDisplay);

                    if (subjectGeneralMark != null)
                    {
                        AppendNodeText(mainpupilmarkNode, "markgeneralresult",
                                    subjectGeneralMark.ToString());

                        markGeneralOfAllPupils.Add(subjectGeneralMark);
                    }

                    if (_reportType == ReportTypes.MarksSubjectReport)
                    {
                        // Adding averages and certifications
                        CalculateAndSetAveragesAndCertifications(averageAveragesFirstHalfYearPupilMarks, averageAveragesSecondHalfYearPupilMarks, averageCertsFirstHalfYearPupilMarks, averageCertsSecondHalfYearPupilMarks, averageTotalCertsPupilMarks, pupil, mainpupilmarkNode);
                    }

                    // The running number keeps counting across pupils even when a pupil has no
                    // items.
                    AppendNodeText(mainpupilmarkNode, "pupilDisplayName",
                        pupil.GetFullName(columnIndex));
                    columnIndex = columnIndex + 1;
                }

                // pageColumnIndex is the absolute slot position across all pages and feeds
                // CalculatePageNumber's fit checks. columnIndexPerPage is the slot on the current
                // page and decides when pageNr grows. pageNr starts at 0, so the first header
                // opens page 1.
                int pageColumnIndex = 0;
                int columnIndexPerPage = 0;
                int pageNr = 0;

                foreach (string subjectAreaKey in maxItems.Keys)
                {
                    XmlElement subjectAreaHeaderNode = AppendNode(mainsubjectareapupilgroupNode, "pupilmark");
                    // The first area with this name supplies the id and the weight. With the
                    // placeholder, the empty name finds the placeholder itself.
                    SubjectArea subjectArea = _subjectareas.FirstOrDefault(x => x.Name == subjectAreaKey);
                    subjectAreaHeaderNode.SetAttribute(Constants.SubjectArea, subjectArea.Id.ToString());
                    // headerCount counts the test headers of this area plus any average headers.
                    // It decides the name length and is written to the count node.
                    int headerCount = 0;
                    int testsWritten = 0;

                    if (subjecttestHeaders.ContainsKey(subjectAreaKey))
                    {
                        headerCount += subjecttestHeaders[subjectAreaKey].Count();
                    }

                    if (avgsTestHeaders.ContainsKey(subjectAreaKey))
                    {
                        headerCount += avgsTestHeaders[subjectAreaKey].Count();
                    }

                    string shortenedName;
                    XmlElement subjectAreaNameNode;
                    XmlElement subjectAreaAverageNode;

                    if (subjecttestHeaders.ContainsKey(subjectAreaKey))
                    {
                        // The +1 reserves room for the area's own average column in the fit check.
                        // For example, 5 tests become 6 slots.
                        int testHeaderCount = subjecttestHeaders[subjectAreaKey].Count + 1;

                        // Headers are sorted by the test date given to ReportHeader, not by
                        // first appearance.
                        foreach (ReportHeader subjecttest in subjecttestHeaders[subjectAreaKey].OrderBy(x => x.TestDate))
                        {
                            if (avgsTestHeaders.ContainsKey(subjectAreaKey))
                            {
                                // The fit check runs before each header. It uses testsWritten, so
                                // it considers only the headers still left in this block.
                                CalculatePageNumber(ref pageColumnIndex, testsWritten, testHeaderCount + avgsTestHeaders[subjectAreaKey].Count);
                            }
                            else
                            {
                                CalculatePageNumber(ref pageColumnIndex, testsWritten, testHeaderCount);
                            }

                            XmlElement testHeaderNode = AppendNodeText(subjectAreaHeaderNode, "testitem", GetShortenedName(subjecttest.TestName, 20));
                            testHeaderNode.SetAttribute(Constants.SubjectArea, subjecttest.Id.ToString());
                            testHeaderNode.SetAttribute("ReportType", "tests");

                            // A new page opens in three cases. The first is the report's very
                            // first header. The second is when the next slot would reach
                            // _testsPerPage. The third is when an area's first test would land in
                            // the second-to-last slot. With 8 slots, the check after slot 6 gives
                            // 7 + 1 >= 8, so a new page opens and the header goes to column 0. If
                            // an area starts when columnIndexPerPage is 6, it also moves to a new
                            // page.
                            if (columnIndexPerPage == 0
                                || columnIndexPerPage + 1 >= _testsPerPage
                                || (subjecttestHeaders[subjectAreaKey].First() == subjecttest && columnIndexPerPage + 1 == _testsPerPage - 1))
                            {
                                columnIndexPerPage = 0;
                                pageNr += 1;
                            }

                            // column is the header's 0-based slot on its page, and numberOfPages
                            // is the 1-based page it is printed on.
                            testHeaderNode.SetAttribute("column", columnIndexPerPage.ToString());
                            testHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
                            pageColumnIndex += 1;
                            columnIndexPerPage += 1;
                            // This lookup always succeeds, because a header is added only
                            // alongside its mark list in the pupil loop.
                            List<Mark> testMarks = subjectareasTestMarks[subjecttest.Id];

                            if (testMarks.Any())
                            {
                                // This is the class average of one test, built from every pupil's
                                // mark for that test set.
                                Mark testAverage = new MarkManager(testMarks, _markSystem).CalculateMarksAverage(_maxDigitsDisplay);

                                if (testAverage != null)
                                {
                                    testHeaderNode.SetAttribute("average", testAverage.ToString());
                                }
                            }

                            testsWritten += 1;
                        }
                    }

                    if (avgsTestHeaders.ContainsKey(subjectAreaKey))
                    {
                        int avgIndex = 0;
                        int avgHeaderCount = avgsTestHeaders[subjectAreaKey].Count + 1;

                        // Average headers are ordered alphabetically and numbered from 1 through
                        // the index attribute.
                        foreach (string avgTest in avgsTestHeaders[subjectAreaKey].OrderBy(x => x))
                        {
                            CalculatePageNumber(ref pageColumnIndex, avgIndex + testsWritten, avgHeaderCount);
                            XmlElement avgHeaderNode = AppendNodeText(subjectAreaHeaderNode, "testitem", avgTest);
                            avgHeaderNode.SetAttribute("ReportType", "avgresult");

                            if (columnIndexPerPage == 0
                                || columnIndexPerPage + 1 >= _testsPerPage
                                || (avgsTestHeaders[subjectAreaKey].First() == avgTest && columnIndexPerPage + 1 == _testsPerPage - 1))
                            {
                                columnIndexPerPage = 0;
                                pageNr += 1;
                            }

                            avgHeaderNode.SetAttribute("column", columnIndexPerPage.ToString());
                            avgHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
                            pageColumnIndex += 1;
                            columnIndexPerPage += 1;
                            avgIndex += 1;
                            avgHeaderNode.SetAttribute("index", avgIndex.ToString());
                        }
                    }

                    // The name is cut to 30 characters before the weight suffix is added. An area
                    // with two or fewer headers has a narrow block, so its name is cut to 12
                    // characters instead. For example, a 15-character name in a one-test area
                    // becomes 11 characters plus ".".
                    shortenedName = GetShortenedName(subjectAreaKey, subjectArea.Weight, 30);

                    if (headerCount <= 2)
                    {
                        shortenedName = GetShortenedName(subjectAreaKey, subjectArea.Weight, 12);
                    }

                    subjectAreaNameNode = AppendNodeText(subjectAreaHeaderNode, "avgtestresult", shortenedName);

                    // The weight attribute appears only for weights other than 1, which matches
                    // when GetShortenedName adds a suffix.
                    if (subjectArea.Weight != 1)
                    {
                        subjectAreaNameNode.SetAttribute("weight", subjectArea.Weight.ToString());
                    }

                    subjectAreaNameNode.SetAttribute("numberOfPages", pageNr.ToString());
                    AppendNodeText(subjectAreaHeaderNode, "count", headerCount.ToString());
                    // The area-average column takes one slot, but no page-break check runs for it.
                    subjectAreaAverageNode = AppendNodeText(subjectAreaHeaderNode, "testitem", GetShortenedName(subjectAreaKey, 20));
                    subjectAreaAverageNode.SetAttribute("outPutType", "header_item");
                    subjectAreaAverageNode.SetAttribute("numberOfPages", pageNr.ToString());
                    pageColumnIndex += 1;
                    columnIndexPerPage += 1;

                    if (subjectareasAvgMarks.ContainsKey(subjectAreaKey))
                    {
                        // This is the average of the pupils' area averages. Only pupils whose area
                        // mark was not null are included.
                        Mark subjectAreaAverage = new MarkManager(subjectareasAvgMarks[subjectAreaKey], _markSystem).CalculateMarksAverage(_maxDigitsDisplay);
                        subjectAreaAverageNode.SetAttribute("average", subjectAreaAverage.ToString());
                    }

                    subjectAreaHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());

                    // Copies the area's final page number onto every pupil cell of this area. It
                    // matches on the first attribute, which SetAttribute leaves as the SubjectArea
                    // id for pupilmark nodes. Group nodes under "subjectarea"
                    // carry group keys, so they are not touched here.
                    foreach (XmlNode pupilMarkNode in testitemsNode)
                    {
                        foreach (XmlNode markGroupNode in pupilMarkNode)
                        {
                            foreach (XmlNode markNode in markGroupNode)
                            {
                                // Text nodes under leaf elements have no attribute collection, so
                                // they are skipped here.
                                if (markNode.Attributes != null)
                                {
                                    if (markNode.Attributes.Count > 0)
                                    {
                                        if (markNode.Attributes[0].Value == subjectArea.Id.ToString())
                                        {
                                            foreach (XmlElement element in markNode)
                                            {
                                                element.SetAttribute("numberOfPages", pageNr.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Each area block advances both counters once more after its average column.
                    // An area with 3 tests that starts a page therefore leaves columnIndexPerPage
                    // at 5.
                    pageColumnIndex += 1;
                    columnIndexPerPage += 1;
                }

                if (averagesHeaders.Any())
                {
                    int averagesWritten = 0;
                    int averagesHeaderCount = 0;

                    // Only the subject certificate report reserves an extra column in the
                    // group-average block's fit check.
                    if (_reportType == ReportTypes.MarksSubjectCertReport)
                    {
                        averagesHeaderCount = averagesHeaders.Count + 1;
                    }

                    if (_reportType == ReportTypes.MarksSubjectReport)
                    {
                        averagesHeaderCount = averagesHeaders.Count;
                    }

                    foreach (ReportHeader averageHeader in averagesHeaders)
                    {
                        CalculatePageNumber(ref pageColumnIndex, averagesWritten, averagesHeaderCount);
                        // Here pageColumnIndex grows before the page check. In the test loop it
                        // grows after the check.
                        pageColumnIndex += 1;
                        XmlElement averageHeaderNode = AppendNode(mainsubjectareapupilgroupNode, Constants.MarkNode);
                        averageHeaderNode.SetAttribute(Constants.SubjectArea, averageHeader.Id.ToString());

                        if (columnIndexPerPage == 0
                            || columnIndexPerPage + 1 >= _testsPerPage
                            || (averagesHeaders.First() == averageHeader && columnIndexPerPage + 1 == _testsPerPage - 1))
                        {
                            columnIndexPerPage = 0;
                            pageNr += 1;
                        }

                        averageHeaderNode.SetAttribute("column", columnIndexPerPage.ToString());
                        averageHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
                        XmlElement averageNameNode = AppendNodeText(averageHeaderNode, "avgtestresult", GetShortenedName(averageHeader.TestName, averageHeader.TestWeight, 20));

                        // The groupAverage attribute and its page number are written only when
                        // some pupil had a non-null mark for the group.
                        if (averageMarks.ContainsKey(averageHeader.Id))
                        {
                            Mark groupAverage = new MarkManager(averageMarks[averageHeader.Id], _markSystem).CalculateMarksAverage(_maxDigitsDisplay);
                            averageNameNode.SetAttribute("groupAverage", groupAverage.ToString());
                            averageNameNode.SetAttribute("numberOfPages", pageNr.ToString());
                        }

                        averagesWritten += 1;
                    }
                }

                // The half-year and certificate columns follow the group averages and exist only
                // for the subject overview. The pupils' values for them were filled in per pupil above.
                if (_reportType == ReportTypes.MarksSubjectReport)
                {
                    // The skeleton nodes are passed in parameter order. subjectareapupilsgroup
                    // takes the first half-year average, subjectareapupilgroup the second
                    // half-year average, and subjectareapupilnode the first half-year certificate.
                    // The helper adds to pageNr and columnIndexPerPage through ref.
                    pageColumnIndex = CalculateCertificationAndAveragesPage(mainsubjectareapupilsgroupsNode, subjectareapupilsgroupsNode, subjectareapupilgroupNode, subjectareapupilNode, certSecondHalfYearHeaderNode, certTotalAverageNode, averageAveragesFirstHalfYearPupilMarks, averageAveragesSecondHalfYearPupilMarks, averageCertsFirstHalfYearPupilMarks, averageCertsSecondHalfYearPupilMarks, averageTotalCertsPupilMarks, pageColumnIndex, ref columnIndexPerPage, ref pageNr);
                }

                // Generate average for marks
                Mark globalPartialAverage;
                // This is the class average of every pupil's non-null subject average.
                globalPartialAverage = new MarkManager(markGeneralOfAllPupils, _markSystem).CalculateMarksAverage(_maxDigitsDisplay);
                AppendNodeText(mainsubjectareapupilsgroupsNode, Constants.MarkGeneral, globalPartialAverage.ToString());

                // Count of required pages
                AppendNodeText(mainsubjectareapupilsgroupsNode, "numberOfPages", pageNr.ToString());

                // ReportName and TotalPages both receive the final page count.
                AppendNodeText(reportNode, "ReportName", pageNr.ToString());
                AppendNodeText(reportNode, "TotalPages", pageNr.ToString());

                // The value is six times the running width value, capped at 150. For example, 20
                // gives 120 and 30 gives 150.
                int value = count * 6 >= 150
                              ? 150
                              : count * 6;

                AppendNodeText(mainsubjectareapupilsgroupsNode, "ReportConfiguration", value.ToString(CultureInfo.InvariantCulture));
            }
            #endregion AddingData
            XmlNode node = MainDocument.AppendChild(reportNode);
            // The file is written to InputXmlFilePath. The placeholder is detached only after the
            // save.
            MainDocument.Save(InputXmlFilePath);

            // This finds the items that the constructor attached to the placeholder by their
            // OneMinus area id and gives them a null area again. The shared view models then
            // return to their state from before the report.
            foreach (PupilTestItemViewModel pupilTestItemViewModel in _testItems.Where(i => i.SubjectArea != null && i.SubjectAreaId == Guids.OneMinus))
                pupilTestItemViewModel.SubjectArea = null;
        }

        /// <summary>
        /// The certificate report uses "mainpupilsgroups" and every other type uses "pupilsgroups".
        /// </summary>
        private XmlElement AppendPupilsNode(XmlElement reportNode)
        {
            if (_reportType == ReportTypes.MarksSubjectCertReport)
            {
                return AppendNode(reportNode, "mainpupilsgroups");
            }
            else
            {
                return AppendNode(reportNode, "pupilsgroups");
            }
        }

        /// <summary>
        /// This changes only the absolute column and never touches pageNr or columnIndexPerPage.
        /// With 8 slots per page, columnIndex 13, 6 headers and none written, the page has 8 - 5 =
        /// 3 free slots. The block does not fit, and because 6 &lt; 8, GetPageNumber(13) returns 2
        /// and columnIndex moves to 16. A block of 8 or more headers stays put and is split across
        /// pages, except in the case where 2 slots and 2 headers remain.
        /// </summary>
        private void CalculatePageNumber(ref int columnIndex, int testsWritten, int subjectAreaHeaderCount)
        {
            bool fitsOnPage = FitsOnPage(columnIndex, subjectAreaHeaderCount, testsWritten);
            // This is the number of free slots left on the current page. At an exact boundary such
            // as 16 it is a full 8.
            int testsOnCurrentPage = (_testsPerPage - (columnIndex % _testsPerPage));
            int remainingTests = subjectAreaHeaderCount - testsWritten;

            if (fitsOnPage)
            {
                return;
            }

            if (subjectAreaHeaderCount < 4 * _tolerancePage
                || (testsOnCurrentPage <= _tolerancePage && remainingTests == _tolerancePage))
            {
                columnIndex = GetPageNumber(columnIndex) * _testsPerPage;
            }
        }

        private bool FitsOnPage(int columnIndex, int subjectAreaHeaderCount, int testCount)
        {
            // A position on a page boundary counts as a fresh page, because the modulo is 0 there.
            int testsOnCurrentPage = (_testsPerPage - (columnIndex % _testsPerPage));
            int testsToBeWritten = subjectAreaHeaderCount - testCount;

            // The remaining headers fit when they are no more than the free slots. For example, 3
            // free slots hold 3 headers but not 4.
            if (testsOnCurrentPage >= testsToBeWritten)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private string GetShortenedName(string name, int maxlength)
        {
            // A long name keeps maxlength - 1 characters plus ".", so the result is exactly
            // maxlength long. For example, a 25-character name with maxlength 20 becomes 19
            // characters plus ".". A name no longer than maxlength is returned unchanged.
            if (name.Length > maxlength)
            {
                name = name.Substring(0, maxlength - 1) + ".";
            }

            return name;
        }

        /// <summary>
        /// This returns the 1-based number of the first page boundary at or after columnIndex, and
        /// never less than 1. With 8 slots, 0 and 8 give 1, while 13 and 16 give 2. Multiplied by
        /// _testsPerPage, it leaves a column that is already on a boundary where it is, and moves
        /// any other column to the next boundary.
        /// </summary>
        private int GetPageNumber(int columnIndex)
        {
            int minColumnIndex = columnIndex / _testsPerPage == 0 ? 1 : columnIndex / _testsPerPage;
            int boundaryColumnIndex = minColumnIndex * _testsPerPage;

            if (columnIndex == boundaryColumnIndex)
            {
                return minColumnIndex;
            }
            else
            {
                return (columnIndex / _testsPerPage) + 1;
            }
        }

        private string GetShortenedName(string name, int weight, int maxlength)
        {
            // The weight suffix is wrapped in the bracket constants and added after shortening, so
            // it is not counted within maxlength.
            string weightString = weight == 1 ? string.Empty : Constants.BOpen + weight.ToString() + Constants.BClose;
            return GetShortenedName(name, maxlength) + weightString;
        }

        /// <summary>
        /// index 0 means "no index". Only average items, numbered from 1, get the index attribute.
        /// The return value is the running width measure after CalcHeaderHeight has seen this item's
        /// name.
        /// </summary>
        private int AddSubjectTestItems(int len, XmlElement node, PupilTestItemViewModel testItem, int index = 0)
        {
            var testitemNode = AppendNode(node, "testitem");
            // For pupil test cells, the SubjectArea attribute holds the test set id rather than an
            // area id.
            testitemNode.SetAttribute(Constants.SubjectArea, testItem.TestSet.Id.ToString());
            AppendNodeText(testitemNode, "courseDate", testItem.TestName);
            AppendNodeDate(testitemNode, "createdOn", testItem.TestDate);
            AppendNodeText(testitemNode, "weighted", testItem.TestSet.Weight.ToString());
            // The pupil's own mark of this test (average columns carry none).
            AppendNodeText(testitemNode, "mark", testItem.MarkDisplayValue);

            if (index != 0)
            {
                testitemNode.SetAttribute("index", index.ToString());
            }

            // CalcHeaderHeight receives the test name and the running value, and its result
            // becomes the value passed on for the next item.
            return CalcHeaderHeight(testItem.TestName, len);
        }

        private int CalculateCertificationAndAveragesPage(XmlElement markGeneralPupilsNode, XmlElement averageFirstHalfYearHeaderNode, XmlElement averageSecondHalfYearHeaderNode, XmlElement certFirstHalfYearHeaderNode, XmlElement certSecondHalfYearHeaderNode, XmlElement certTotalAverageNode, List<Mark> averageAveragesFirstHalfYearPupilMarks, List<Mark> averageAveragesSecondHalfYearPupilMarks, List<Mark> averageCertsFirstHalfYearPupilMarks, List<Mark> averageCertsSecondHalfYearPupilMarks, List<Mark> averageTotalCertsPupilMarks, int columnIndex, ref int columnIndexPerPage, ref int pageNr)
        {
            // The first summary column opens a new page when no slot has been used on the current
            // page or the page is full.
            if (columnIndexPerPage == 0 || columnIndexPerPage >= _testsPerPage)
            {
                columnIndexPerPage = 0;
                pageNr = pageNr + 1;
            }

            MarkManager averageAveragesFirstHalfYearMarkManager = new MarkManager(averageAveragesFirstHalfYearPupilMarks, _markSystem);
            AppendNodeText(markGeneralPupilsNode, "averageaveragesfirsthalfyear", averageAveragesFirstHalfYearMarkManager.CalculateMarksAverage(_maxDigitsDisplay).ToString());
            // Each half-year average and the total certificate take 3 absolute slots. Since 3 < 8,
            // the block moves to the next page when fewer than 3 slots remain. For example, with 8
            // slots, column 30 has 2 free slots, so it moves to 32 and then advances to 35.
            CalculatePageNumber(ref columnIndex, 0, 3);

            averageFirstHalfYearHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
            columnIndex += 3;

            // Second Half Year Average
            columnIndexPerPage = columnIndexPerPage + 1;

            // After the increment, a new page opens only when the slot count equals _testsPerPage
            // exactly.
            if ((columnIndexPerPage == 0 ? 1 : columnIndexPerPage == _testsPerPage ? 1 : 0) == 1)
            {
                columnIndexPerPage = 0;
                pageNr = pageNr + 1;
            }

            MarkManager averageAveragesSecondHalfYearMarkManager = new MarkManager(averageAveragesSecondHalfYearPupilMarks, _markSystem);
            AppendNodeText(markGeneralPupilsNode, "averageaveragessecondhalfyear", averageAveragesSecondHalfYearMarkManager.CalculateMarksAverage(_maxDigitsDisplay).ToString());
            CalculatePageNumber(ref columnIndex, 0, 3);
            averageSecondHalfYearHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
            columnIndex += 3;

            // Total Average
            columnIndexPerPage = columnIndexPerPage + 1;

            if ((columnIndexPerPage == 0 ? 1 : columnIndexPerPage == _testsPerPage ? 1 : 0) == 1)
            {
                columnIndexPerPage = 0;
                pageNr = pageNr + 1;
            }

            var averageTotalCertMarkManager = new MarkManager(averageTotalCertsPupilMarks, _markSystem);
            AppendNodeText(markGeneralPupilsNode, "averagetotalcert", averageTotalCertMarkManager.CalculateMarksAverage(_maxDigitsDisplay).ToString());
            CalculatePageNumber(ref columnIndex, 0, 3);
            certTotalAverageNode.SetAttribute("numberOfPages", pageNr.ToString());
            columnIndex += 3;

            // Certifications first half year
            columnIndexPerPage = columnIndexPerPage + 1;

            if ((columnIndexPerPage == 0 ? 1 : columnIndexPerPage == _testsPerPage ? 1 : 0) == 1)
            {
                columnIndexPerPage = 0;
                pageNr = pageNr + 1;
            }

            certFirstHalfYearHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
            MarkManager averageCertsFirstHalfYearMarkManager = new MarkManager(averageCertsFirstHalfYearPupilMarks, _markSystem);
            AppendNodeText(markGeneralPupilsNode, "averagecertfirsthalfyear", averageCertsFirstHalfYearMarkManager.CalculateMarksAverage(_maxDigitsDisplay).ToString());
            // Each certificate column takes 4 absolute slots in the fit check, compared with 3 for
            // the averages.
            CalculatePageNumber(ref columnIndex, 0, 4);
            certFirstHalfYearHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
            columnIndex += 4;

            // Certifications second half year
            columnIndexPerPage = columnIndexPerPage + 1;

            if ((columnIndexPerPage == 0 ? 1 : columnIndexPerPage == _testsPerPage ? 1 : 0) == 1)
            {
                columnIndexPerPage = 0;
                pageNr = pageNr + 1;
            }

            certSecondHalfYearHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
            MarkManager averageCertsSecondHalfYearMarkManager = new MarkManager(averageCertsSecondHalfYearPupilMarks, _markSystem);
            AppendNodeText(markGeneralPupilsNode, "averagecertsecondhalfyear", averageCertsSecondHalfYearMarkManager.CalculateMarksAverage(_maxDigitsDisplay).ToString());
            CalculatePageNumber(ref columnIndex, 0, 4);
            certSecondHalfYearHeaderNode.SetAttribute("numberOfPages", pageNr.ToString());
            columnIndex += 4;
            columnIndexPerPage = columnIndexPerPage + 1;
            // The returned absolute column replaces pageColumnIndex in CreateXml. The page slot
            // and page number come back through ref.
            return columnIndex;
        }

        /// <summary>
        /// Needs the pupil's two certification entries of the subject (ordered by period): period 0
        /// is the half-year certificate, period 1 the year certificate. The half-year averages come
        /// from the pupil's marks of the subject in each half-year. Pupils with fewer entries write
        /// none of these nodes and add nothing to the class averages.
        /// </summary>
        private void CalculateAndSetAveragesAndCertifications(List<Mark> averageAveragesFirstHalfYearPupilMarks, List<Mark> averageAveragesSecondHalfYearPupilMarks, List<Mark> averageCertsFirstHalfYearPupilMarks, List<Mark> averageCertsSecondHalfYearPupilMarks, List<Mark> averageTotalCertsPupilMarks, PupilViewModel pupil, XmlElement pupilNode)
        {
            var certificationItems = pupil.PupilMarksViewModel.AllCertificationItemViewModels.Where(c => c.SubjectId == _subject.Id).OrderBy(c => c.Period).ToList();
            // This reads all of the pupil's items for the subject, ignoring the period filter
            // applied elsewhere in the report, so the half-year averages are based on periods 0
            // and 1 directly.
            var subjectMarks = pupil.PupilMarksViewModel.PupilTestItemViewModels.Where(i => i.SubjectId == _subject.Id).ToList();
            if (certificationItems != null)
            {
                if (certificationItems.Count > 1)
                {
                    Mark averageAveragesFirstHalfYearMark = new MarkManager(subjectMarks.Where(i => i.Period == 0).Select(i => i.Mark), _markSystem).CalculateSubjectAverage(_subject, _maxDigitsDisplay);
                    Mark averageAveragesSecondHalfYearMark = new MarkManager(subjectMarks.Where(i => i.Period == 1).Select(i => i.Mark), _markSystem).CalculateSubjectAverage(_subject, _maxDigitsDisplay);
                    // The second certification entry is passed as the current item. Both entries
                    // are passed as the full list.
                    CertificationDetailsWindowViewModel certificationDetailsWindowViewModel = new CertificationDetailsWindowViewModel(certificationItems, certificationItems[1], pupil.Pupil, _subject, _markSystem, ShowPupilAndCourse ? true : false);

                    // An empty string is written when there is no average, and AddMarkToList then
                    // skips it. The pupil's cell is therefore blank and leaves the class average
                    // unchanged.
                    string averageAveragesFirstHalfYearMarkValueToString = string.Empty;

                    // Average averages first half year
                    if (averageAveragesFirstHalfYearMark != null)
                    {
                        var averageMarkForPrint = averageAveragesFirstHalfYearMark.DisplayValue;
                        averageAveragesFirstHalfYearMarkValueToString = averageMarkForPrint;
                    }

                    AppendNodeText(pupilNode, "markaveragesfirsthalfyear", averageAveragesFirstHalfYearMarkValueToString);
                    AddMarkToList(averageAveragesFirstHalfYearPupilMarks, averageAveragesFirstHalfYearMarkValueToString);
                    string averageAveragesSecondHalfYearMarkValueToString = string.Empty;

                    // Average averages second half year
                    if (averageAveragesSecondHalfYearMark != null)
                    {
                        var averageMarkForPrint = averageAveragesSecondHalfYearMark.DisplayValue;
                        averageAveragesSecondHalfYearMarkValueToString = averageMarkForPrint;
                    }

                    AppendNodeText(pupilNode, "markaveragessecondhalfyear", averageAveragesSecondHalfYearMarkValueToString);
                    AddMarkToList(averageAveragesSecondHalfYearPupilMarks, averageAveragesSecondHalfYearMarkValueToString);

                    // The year total is computed from the certificate details.
                    string markTotalCertsValueToString = certificationDetailsWindowViewModel.GetTotalAverage(_subject, certificationItems, _maxDigitsDisplay);

                    AppendNodeText(pupilNode, "marktotalcert", markTotalCertsValueToString);
                    AddMarkToList(averageTotalCertsPupilMarks, markTotalCertsValueToString);

                    // The certificate marks are taken from their display values as stored. An
                    // empty value gives an empty node and is not counted.
                    string certFirstHalfYearMarkValueToString = certificationItems[0].DisplayValue;
                    AppendNodeText(pupilNode, "markcertfirsthalf", certFirstHalfYearMarkValueToString);
                    AddMarkToList(averageCertsFirstHalfYearPupilMarks, certFirstHalfYearMarkValueToString);

                    string certSecondHalfYearMarkValueToString = certificationItems[1].DisplayValue;
                    AppendNodeText(pupilNode, "marksecondcerticificationhalf", certSecondHalfYearMarkValueToString);
                    AddMarkToList(averageCertsSecondHalfYearPupilMarks, certSecondHalfYearMarkValueToString);
                }
            }
        }

        /// <summary>
        /// Each value is rebuilt from its displayed, rounded string through the mark system, with
        /// weight 1. Every pupil therefore counts equally in these class averages.
        /// </summary>
        private void AddMarkToList(List<Mark> markList, string displayValue)
        {
            if (!string.IsNullOrEmpty(displayValue))
            {
                markList.Add(new Mark() { DisplayValue = displayValue, Value = _markSystem.GetMarkValue(displayValue), Weight = 1 });
            }
        }

        #endregion Private methods
    }
}
