/*
 * Builds an XML data file describing one pupil's marks in one course, nested by subject, area
 * group and subject area, for the report layer to render. The constructor captures the course, the
 * pupil, the mark system and the filter criteria. CreateXml filters the pupil's test items by the
 * selected year-filter period, then walks the subjects in order. For each subject the helper
 * methods append its average, certifications, ungrouped marks, area-group marks and subject-area
 * marks, and each scope's total comes from a MarkManager built on just that scope's marks. The
 * mark system sits in a static field that the static StyleChart also reads, so chart styling uses
 * whichever mark system the most recently constructed report stored.
 */
using Zenmezo.DataAccess.Entities;
using Zenmezo.Models;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Marks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using Charts = DevExpress.Xpf.Charts;

namespace Zenmezo.Reports
{
    /// <summary>
    /// Output is produced by CreateXml, which builds its nodes through the ReportBase helpers such
    /// as AppendNode, AppendNodeText, AppendNodeCData and AppendNodeDate.
    /// </summary>
    public sealed class MarksPupilReport : ReportBase
    {
        /// <summary>
        /// Backing store for DefaultPageOrientation. Nothing here assigns it, so it keeps the
        /// enum's default value until a caller sets the property.
        /// </summary>
        private PageOrientation defaultPageOrientation;
        /// <summary>
        /// Holds only the pupil and course ids. CreateXml passes it to CreatePageheaderNode.
        /// </summary>
        private readonly FilterCriteriaBase _filterCriteria;

        private CourseViewModel _courseViewModel;

        /// <summary>
        /// Being static, this one value is shared by every instance. Each constructor overwrites
        /// it, and StyleChart, which has no instance, reads it for the Y axis range and labels.
        /// </summary>
        private static MarkSystemBase _markSystem;
        private MarkSystemConfig _markSystemConfig;

        private PupilViewModel _pupil;
        /// <summary>
        /// Written into the XML as the "ShowPupilAndCourse" node. No code in this class changes it,
        /// so that node's text is "False".
        /// </summary>
        private bool showPupilAndCourse = false;

        public MarksPupilReport(CourseViewModel course, PupilViewModel pupil)
        {
            _courseViewModel = course;
            _pupil           = pupil;

            // The config is taken from the course, while the mark system used for every average
            // comes from the pupil's marks view model.
            _markSystemConfig = _courseViewModel.MarkSystemConfig;
            _markSystem       = _pupil.PupilMarksViewModel.MarkSystem;

            _filterCriteria = new FilterCriteriaBase
                              {
                                PupilId  = pupil.Pupil.Id,
                                CourseId = _courseViewModel.Course.Id
                              };
        }

        public override PageOrientation DefaultPageOrientation
        {
            set { defaultPageOrientation = value; }
            get { return defaultPageOrientation; }
        }

        /// <summary>
        /// Passed to Charting.Style as a callback. The cast requires chart.Diagram to be an
        /// XYDiagram2D, otherwise an InvalidCastException is thrown. The first series is expected
        /// to be a LineSeries2D.
        /// </summary>
        private static void StyleChart(Charts.ChartControl chart)
        {
            var diagram = (Charts.XYDiagram2D) chart.Diagram;

            var borderThickness = new Thickness();
            Brush brush;

            brush = System.Windows.Media.Brushes.Transparent;

            //Add some space to set the size correctly
            var fontSizeY = diagram.AxisY.Label.FontSize;
            // Both axes use a label size 12 points larger than the Y axis label's current size.
            // For example, 11 becomes 23.
            fontSizeY += 12;

            chart.BorderBrush     = brush;
            chart.Background      = brush;
            chart.BorderThickness = borderThickness;

            var palette = new Charts.CustomPalette();
            palette.Colors.Add((Color)ColorConverter.ConvertFromString("#FF000000"));

            chart.Palette = palette;

            var lineSeries = diagram.Series.FirstOrDefault() as Charts.LineSeries2D;
            lineSeries.MarkerVisible = true;
            lineSeries.MarkerSize    = 4;
            lineSeries.LineStyle     = new Charts.LineStyle(2);

            diagram.BarDistance = 4;

            diagram.DefaultPane = new Charts.Pane
                                  {
                                    MirrorHeight   = 100,
                                    DomainBrush    = brush,
                                    DomainBorderBrush = brush
                                  };

            var axisY   = diagram.AxisY;

            axisY.WholeRange = new Charts.Range { AutoSideMargins = true };
            // The axis spans from the mark system's lowest mark value to its BestMark. Because
            // Reverse is set just below, that range is drawn in the opposite direction to the
            // default.
            axisY.WholeRange.SetMinMaxValues(_markSystem.GetMinMarkValue(), _markSystem.BestMark);

            axisY.CustomLabels.AddRange(MarkSystemChartConfigHelper.GetCustomAxisLabels(_markSystem.MarkSystemChartConfig));
            axisY.Reverse                            = true;
            axisY.Label.SetValue(System.Windows.Controls.Control.ForegroundProperty, new BrushConverter().ConvertFromString("#FF000000"));
            axisY.Label.FontSize                     = fontSizeY;
            axisY.SetValue(Charts.AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("#FFE5E5E5"));
            axisY.SetValue(Charts.Axis2D.BrushProperty, new BrushConverter().ConvertFromString("#FF000000"));
            axisY.Interlaced                         = false;
            axisY.TickmarksMinorVisible              = false;
            axisY.TickmarksVisible                   = false;
            //Font

            const string font = "Titillium Web";
            // Looks up an application resource keyed by the font name. If none exists,
            // TryFindResource yields null and the cast passes that null through to
            // ElementTemplate.
            axisY.Label.ElementTemplate = (DataTemplate) Application.Current.TryFindResource(font);

            // Hiding, rotating and staggering are all disabled, so overlapping Y labels are not
            // rearranged by the chart.
            var resolveOverlappingOptions = new Charts.AxisLabelResolveOverlappingOptions();

            resolveOverlappingOptions.AllowHide   = false;
            resolveOverlappingOptions.AllowRotate = false;
            resolveOverlappingOptions.AllowStagger = false;

            Charts.Axis2D.SetResolveOverlappingOptions(axisY.Label, resolveOverlappingOptions);

            var axisX = diagram.AxisX;

            // The X axis labels are hidden, but they get the same size, brushes and tickmark
            // settings as the Y axis.
            axisX.Label.Visible             = false;
            axisX.Label.FontSize                    = fontSizeY;
            axisX.Label.SetValue(System.Windows.Controls.Control.ForegroundProperty, new BrushConverter().ConvertFromString("#FF000000"));
            axisX.SetValue(Charts.AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("#FFE5E5E5"));
            axisX.SetValue(Charts.Axis2D.BrushProperty, new BrushConverter().ConvertFromString("#FF000000"));
            axisX.Interlaced                         = false;
            axisX.TickmarksMinorVisible              = false;
            axisX.TickmarksVisible                   = false;
        }

        /// <summary>
        /// An empty series returns before any image or node is written. Each item's Argument must
        /// be a DateTime and its Value must be convertible to double, or the point conversion
        /// throws.
        /// </summary>
        private void AppendNodeChart(XmlElement parent, string name, string subject, List<ChartSeriesItem> series)
        {
            if (!series.Any())
                return;
            // The file name is derived from the report plus the subject. The XML refers to it
            // relative to the images folder.
            string fileName = GetValidFileName(GetType().Name + "_" + subject) + ".png";

            Charting c = new Charting(Charting.ChartingTypes.Line2D);
            // The image goes into the report's temporary images folder, which the "images/" prefix
            // in the node text refers to.
            c.OutputPath = System.IO.Path.Combine(ReportTmpImagesPath, fileName);
            c.SeriesPoints(series.Select(s => new Charts.SeriesPoint((DateTime)s.Argument, Convert.ToDouble(s.Value))).ToList());
            c.Style(StyleChart);
            // The image is saved before the XML node is added, so the node points at a file that
            // already exists.
            c.Create();
            c.Save();
            AppendNodeText(parent, name, "images/" + fileName);
        }


        public override void CreateXml()
        {
            // The selected year filter's period. When it is null every test item is kept,
            // otherwise only items of that period are kept. The values 0 and 1 also pick the title
            // suffix.
            int? period = _pupil.PupilMarksViewModel.SelectedYearFilterItem.Period;

            XmlElement xmlData = MainDocument.CreateElement("zenmezo");
            xmlData.SetAttribute("reporttype", GetType().ToString());

            string reportTitle = Properties.Resources.Marks;

            // For example, period 0 gives the Marks resource text plus " Semester", and period 1
            // gives it plus " Final". A null or any other value leaves the title unchanged.
            if (period == 0)
                reportTitle += " Semester";
            else if (period == 1)
                reportTitle += " Final";

            xmlData.AppendChild(CreatePageheaderNode(_filterCriteria, reportTitle));

            // These area labels are fixed English strings, handed to CreateVariablesNode as
            // key/value pairs.
            XmlElement variablesElement = CreateVariablesNode(

                    new Dictionary<string, string>
                    {
                        ["area1"] = "Mark",
                        ["area2"] = "Certification",
                        ["area3"] = "Comment",
                        ["area4"] = "Subject",
                        ["area5"] = "Certificate Period",
                        ["area6"] = "Teacher",
                        ["area7"] = "Email",
                        ["area8"] = "Class",
                        ["area9"] = "Final",
                        ["area10"] = "Semester",
                        ["area11"] = "Certification Area",
                    });

            xmlData.AppendChild(variablesElement);

            AppendNodeText(xmlData, "ShowPupilAndCourse", showPupilAndCourse.ToString());

            XmlElement subjectsNode = AppendNode(xmlData, "Subjects");


            // When period is null the second condition admits every item. Otherwise only items
            // whose Period equals it pass.
            var testItems = new System.Collections.ObjectModel.ObservableCollection<PupilTestItemViewModel>(

                    _pupil.PupilMarksViewModel.PupilTestItemViewModels
                        .Where(i => i.Period == period || !period.HasValue)
                        .ToList()

                );


            // Unlike the test items, certifications are not filtered by period, so every
            // certification reaches AppendCertifications.
            var certificationItems = _pupil.PupilMarksViewModel.AllCertificationItemViewModels.ToList();

            // Subjects are collected from the tests themselves, so a subject with no tests in the
            // period gets no node. Nulls are dropped before sorting by Position, then by Name.
            foreach (var subject in testItems.Select(s => s.Subject).Distinct().Where(y => y != null).OrderBy(x => x.Position).ThenBy(x => x.Name).ToList())
            {
                // Holds the marks of all this subject's tests in the period, including tests in
                // area groups and subject areas. It drives the subject total and the discovery of
                // groups and areas.
                var subjectMarks = testItems.Where(p => p.SubjectId == subject.Id).Select(x => x.Mark).ToList();

                if (subjectMarks.Any())
                {
                    XmlElement subjectNode = AppendNode(subjectsNode, "Subject");
                    AppendNodeCData(subjectNode, "Name", subject.Name);
                    var markManager = new MarkManager(subjectMarks, _markSystem);
                    // A null average means no TotalMark element for the subject.
                    var markAndSubjectTotal  = markManager.CalculateSubjectAverage(subject, null);

                    if (markAndSubjectTotal != null)
                    {
                        AppendNodeText(subjectNode, "TotalMark", markAndSubjectTotal.DisplayValue);
                    }

                    AppendCertifications(subjectNode, subject, certificationItems);
                    // Only tests with neither an area group nor a subject area sit directly under
                    // the subject. The rest appear under their group or area nodes.
                    AppendMarks(subjectNode, testItems.Where(x => x.SubjectId == subject.Id && x.AreaGroup == null && x.SubjectArea == null));
                    AppendAreaGroupMarks(testItems, subject, subjectMarks, subjectNode);

                    var subjectAreas = subjectMarks.Select(s => s.SubjectArea).Distinct().Where(y => y != null).OrderBy(x => x.Name).ToList();

                    if (subjectAreas.Any())
                    {
                        XmlElement areasNode = AppendNode(subjectNode, "SubjectAreas");

                        foreach (var subjectArea in subjectAreas)
                        {
                            var tests = testItems.Where(p => p.SubjectId == subject.Id && p.SubjectArea != null && p.AreaGroup == null && p.SubjectArea.Id == subjectArea.Id);
                            AppendSubjectAreaMarks(areasNode, subjectArea,tests);
                        }
                    }

                    // The "Empty" node is written, with text "False", only when the subject has at
                    // least one subject area.
                    if (subjectAreas.Any() )
                    {
                        AppendNodeText(subjectNode, "Empty", false.ToString());
                    }
                }
            }

            // The root is attached only after all subjects are built. The document reaches disk
            // only at the Save call.
            MainDocument.AppendChild(xmlData);
            MainDocument.Save(InputXmlFilePath);
        }

        /// <summary>
        /// Picks this subject's certifications by comparing each SubjectId with the subject's Id.
        /// Nothing is written when none match.
        /// </summary>
        private void AppendCertifications(XmlElement subjectNode, Subject subject, List<CertificationItemViewModel> certificationItems)
        {
            var items = certificationItems.Where(x => (x.SubjectId ?? Guid.Empty) == subject.Id);

            if (items.Any())
            {
                XmlElement certificationsNode = AppendNode(subjectNode, "Certifications");

                foreach (var certificationItem in items)
                {
                    // A certification without a mark is still listed, shown as "n.a.".
                    var value = (certificationItem.DisplayValue == null) ? "n.a." : certificationItem.DisplayValue;

                    // The Period element is 1-based, for example period 0 is written as "1".
                    AppendCertification(certificationsNode, value, certificationItem.Comment, (certificationItem.Period + 1).ToString(CultureInfo.InvariantCulture));
                }

                // Any certification with a mark leaves this false.
                bool empty = false;

                // Empty is true only when every certification lacks a mark, for example 3 of 3
                // unassigned. One given mark makes it false.
                if (items.Count(d => d.DisplayValue == null) == items.Count())
                    empty = true;

                AppendNodeText(certificationsNode, "Empty", empty.ToString());
            }
        }

        /// <summary>
        /// Writes one certification: the value as text, the comment as CDATA and the already
        /// converted 1-based period.
        /// </summary>
        private void AppendCertification(XmlElement certificationsNode, string value, string comment, string period)
        {
            XmlElement certificationNode = AppendNode(certificationsNode, "Certification");

            AppendNodeText(certificationNode, "Value", value);

            AppendNodeCData(certificationNode, "Comment", comment);

            AppendNodeText(certificationNode, "Period", period);
        }

        /// <summary>
        ///     Divide marks against groups in this method
        /// </summary>
        private void AppendAreaGroupMarks(System.Collections.ObjectModel.ObservableCollection<PupilTestItemViewModel> testItems, Subject subject, List<Mark> subjectMarks,
            XmlElement subjectNode)
        {
            // Groups come from the subject's marks, with nulls removed, duplicates removed by
            // Distinct, and sorted by name. A subject with no grouped marks gets no AreaGroups
            // node.
            var areaGroups        = subjectMarks.Select(x => x.AreaGroup).Distinct().Where(y => y != null).OrderBy(a => a.Name).ToList();

            if (areaGroups.Any())
            {
                XmlElement areaGroupsNode = AppendNode(subjectNode, "AreaGroups");

                foreach (var areaGroup in areaGroups)
                {
                    var areaGroupNode = AppendNode(areaGroupsNode, "AreaGroup");

                    // Group membership is matched by Id, not by object reference.
                    var areaGroupMarks = subjectMarks.Where(x => x.AreaGroup != null && x.AreaGroup.Id == areaGroup.Id).ToList();

                    var text = areaGroup.Name;

                    AppendNodeCData(areaGroupNode, "Name", text);

                    // The total covers only this group's marks. It is omitted when the average
                    // is null.
                    var areaGroupAverage = new MarkManager(areaGroupMarks, _markSystem).CalculateAreaGroupAverage(areaGroup, null);

                    if (areaGroupAverage != null)
                        AppendNodeText(areaGroupNode, "TotalMark", areaGroupAverage.DisplayValue);

                    // Only areas that occur within this group's marks are listed under the group.
                    var areas = areaGroupMarks.Select(s => s.SubjectArea).Distinct().Where(y => y != null).OrderBy(x => x.Name).ToList();

                    if (areas.Any())
                    {
                        XmlElement areasNode = AppendNode(areaGroupNode, "SubjectAreas");

                        foreach (var area in areas)
                        {
                            // A test must match the subject, this group and this area all at once.
                            // That keeps marks from another group in the same area out of this
                            // node.
                            var tests = testItems.Where(p => p.SubjectId == subject.Id && p.AreaGroup != null && p.AreaGroup.Id == areaGroup.Id && p.SubjectArea != null && p.SubjectArea.Id == area.Id);
                            AppendSubjectAreaMarks(areasNode, area, tests);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by subject-level and group-level areas, and callers pass lazily filtered tests.
        /// The enumerable is evaluated up to three times here (Any, Select, AppendMarks), each time
        /// re-running the caller's filter. An empty set writes no node.
        /// </summary>
        private void AppendSubjectAreaMarks(XmlElement parent, SubjectArea subjectArea, IEnumerable<PupilTestItemViewModel> tests)
        {
            if (!tests.Any())
                return;

            XmlElement subjectAreaNode = AppendNode(parent, "SubjectArea");

            var subjectAreaMarks = tests.Select(x => x.Mark).ToList();

            var text = subjectArea.Name;

            AppendNodeCData(subjectAreaNode, "Name", text);

            // The area total is computed only over the marks of the tests passed in, not the whole
            // subject.
            var subjectAreaMarkManager = new MarkManager(subjectAreaMarks, _markSystem);
            var subjectAreaAverage = subjectAreaMarkManager.CalculateSubjectAreaAverage(subjectArea, null);

            if (subjectAreaAverage != null)
                AppendNodeText(subjectAreaNode, "TotalMark", subjectAreaAverage.DisplayValue);

            AppendMarks(subjectAreaNode, tests);
        }

        /// <summary>
        /// Writes one Mark node per test under a Marks node. Name and comment go in as CDATA, and
        /// the date is written through AppendNodeDate.
        /// </summary>
        private void AppendMarks(XmlElement parent,  IEnumerable<PupilTestItemViewModel> tests)
        {
            // The Marks node is always created, even with no tests.
            XmlElement marksNode = AppendNode(parent, "Marks");

            // Marks are listed with the newest test first.
            foreach (var testItem in tests.OrderByDescending(x => x.TestDate))
            {
                XmlElement markNode = AppendNode(marksNode, "Mark");

                AppendNodeCData(markNode, "TestName", testItem.TestName);
                AppendNodeCData(markNode, "Comment", testItem.MarkComment);
                AppendNodeDate(markNode, "Date", testItem.TestDate);
                // Invariant culture keeps the weight's number format independent of the machine's
                // current culture.
                AppendNodeText(markNode, "Weight", testItem.Mark.Weight.ToString(CultureInfo.InvariantCulture));
                AppendNodeText(markNode, "Value", testItem.Mark.DisplayValue);
            }
        }
    }
}
