/*
 * Builds the XML input for a report on one test set of a course, and holds the styling for an
 * optional bar chart image. The constructor must run first: it resolves the course's mark system
 * into a static field and sets the file paths and the course filter. CreateXml then assembles a
 * single "report" element with a page header, a label mapping, the subject, one item per pupil
 * with the mark, and, when a mark scale is used, its grades, and saves the document.
 * AppendNodeChart renders series points to a PNG through the Charting helper, which applies
 * StyleChart to the chart; the chart's X axis spans the mark system's worst to best mark.
 */
using DevExpress.Xpf.Charts;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Marks;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace Zenmezo.Reports
{
    public sealed class MarksWorkReport : ReportBase
    {
        PageOrientation defaultPageOrientation;
        FilterCriteriaBase _filterCriteria;
        CourseViewModel _courseViewModel;
        /// <summary>
        /// Static, so it is shared by all instances; the static StyleChart reads it, so a chart is
        /// styled with the mark system of the most recently constructed report.
        /// </summary>
        static MarkSystemBase _markSystem;
        MarkSystemConfig _markSystemConfig;
        TestSetWindowViewModel _test;
        /// <summary>
        /// Written into the XML as "True" or "False" by bool.ToString.
        /// </summary>
        bool showPupilAndCourse;
        
        /// <summary>
        /// The filter criteria carry only the course id and are later passed to the page header
        /// node.
        /// </summary>
        public MarksWorkReport(CourseViewModel course, TestSetWindowViewModel test)
        {
            _courseViewModel = course;
            _test = test;
            _markSystemConfig = _courseViewModel.MarkSystemConfig;
            // The mark system is looked up by the type id in the course's mark system
            // configuration.
            _markSystem = ZenmezoService.Instance.GetMarkSystem(_markSystemConfig.MarkSystemTypeId);
            _filterCriteria = new FilterCriteriaBase();
            _filterCriteria.CourseId = _courseViewModel.Course.Id;
            SetFilePaths(Properties.Resources.MarksWorkReportHeader);
        }
        /// <summary>
        /// The constructor does not set this, so it returns whatever was last assigned, or the
        /// enum's default.
        /// </summary>
        public override PageOrientation DefaultPageOrientation
        {
            get { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }

       
        /// <summary>
        /// Casts the diagram to XYDiagram2D and the first series to BarSideBySideSeries2D; a
        /// different diagram or series type throws InvalidCastException, and a diagram with no
        /// series makes First throw.
        /// </summary>
        static void StyleChart(ChartControl chart)
        {
            var diagram = (XYDiagram2D) chart.Diagram;
            var transparent = Brushes.Transparent;

            // Labels and point text are drawn two points larger than the X axis label's current
            // size, for example 12 becomes 14.
            var fontSize = diagram.AxisX.Label.FontSize + 2;

            // The handler is attached again on every call, so styling the same chart twice would
            // run it twice per point.
            chart.CustomDrawSeriesPoint += chart_CustomDrawSeriesPoint;
            chart.AutoLayout = false;
            chart.BorderBrush = transparent;
            chart.Background = transparent;
            chart.Palette = new CustomPalette { Colors = { (Color) ColorConverter.ConvertFromString("#2A7BC3") } };

            // The font size is concatenated into the XAML text, and the binding formats the point
            // value with n0, that is, with no decimals.
            var template = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">
                                <TextBlock VerticalAlignment=""Center"" Foreground=""#2A7BC3"" FontFamily=""Arial"" FontSize=""" + fontSize + @""" Text=""{Binding Path=Point.Value,StringFormat='n0'}""/>
                         </DataTemplate>";
            diagram.BarDistance = 0;
            diagram.DefaultPane = new Pane {MirrorHeight = 0, DomainBrush = transparent, DomainBorderBrush = transparent};

            var axisY = diagram.AxisY;
            axisY.Label.SetValue(Control.ForegroundProperty, new BrushConverter().ConvertFromString("#007AC2"));
            axisY.SetValue(AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("#2A7BC3"));
            axisY.SetValue(Axis2D.BrushProperty, new BrushConverter().ConvertFromString("#007AC2"));
            axisY.Label.FontSize = fontSize;
            axisY.Interlaced = false;
            axisY.TickmarksMinorVisible = false;
            axisY.GridLinesVisible = false;
            axisY.Visible = null;

            var axisX = diagram.AxisX;
            // The grid spacing equals the worst mark and the range runs from the worst to the best
            // mark; with a worst mark of 1 and a best mark of 5 the axis covers 1 to 5 with grid
            // lines one unit apart.
            axisX.NumericScaleOptions = new ManualNumericScaleOptions { AutoGrid = false, GridSpacing = _markSystem.WorstMark };
            // The mark system's own X labels are added to the axis's existing custom labels.
            axisX.CustomLabels.AddRange(_markSystem.MarkSystemChartConfig.CustomAxisXLabelCollection);
            axisX.WholeRange = new Range {AutoSideMargins = false, MinValue = _markSystem.WorstMark, MaxValue = _markSystem.BestMark};
            var resolveOverlappingOptions = new AxisLabelResolveOverlappingOptions
            {
                AllowHide = false,
                AllowRotate = false,
                AllowStagger = false
            };
            // Hiding, rotating and staggering are all turned off, so every custom label stays
            // upright and in place even when labels collide.
            Axis2D.SetResolveOverlappingOptions(axisX.Label, resolveOverlappingOptions);

            axisX.Label.SetValue(Control.ForegroundProperty, new BrushConverter().ConvertFromString("#007AC2"));
            axisX.Label.FontSize = fontSize;
            axisX.SetValue(AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("#2A7BC3"));
            axisX.SetValue(Axis2D.BrushProperty, new BrushConverter().ConvertFromString("#007AC2"));
            // Four minor divisions are set, but minor tickmarks are hidden below, so they are not
            // drawn.
            axisX.MinorCount = 4;
            axisX.Interlaced = false;
            axisX.TickmarksMinorVisible = false;
            axisX.TickmarksVisible = false;
            axisX.LabelVisibilityMode = AxisLabelVisibilityMode.OutsideDataArea;

            StyleSeries((BarSideBySideSeries2D) diagram.Series.First(), template);

        }
       
        /// <summary>
        /// XamlReader.Parse throws if the template text is not valid XAML. Labels are switched off
        /// here, so the template and the inside position take effect only if label visibility is
        /// turned on elsewhere.
        /// </summary>
        static void StyleSeries(BarSideBySideSeries2D series, string seriesPointLabelTemplate)
        {
            series.Label = new SeriesLabel { ElementTemplate = (DataTemplate) XamlReader.Parse(seriesPointLabelTemplate) };
            // A numerical argument scale places each bar on the numeric X range set in StyleChart
            // rather than on categories.
            series.ArgumentScaleType = ScaleType.Numerical;
            series.Model = new OutsetBar2DModel();
            series.LabelsVisibility = false;
            BarSideBySideSeries2D.SetLabelPosition(series.Label, Bar2DLabelPosition.Inside);
        }
        /// <summary>
        /// Replaces each point's label text with its value followed by a percent sign; a value of
        /// 42 gives "42%", and the number is formatted with the current culture.
        /// </summary>
        static void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            var originalValue = e.SeriesPoint.Value;
            e.LabelText = originalValue + "%";

        }
        /// <summary>
        /// Does nothing for an empty list, so no node is added and no image is written.
        /// </summary>
        void AppendNodeChart(XmlElement parent, string name, List<SeriesPoint> points)
        {
            if (points.Any())
            {
                // The file name depends only on the class name, so each call writes the same
                // "MarksWorkReport.png" and replaces any earlier image.
                string imageFile = GetType().Name + ".png";
                var chart = new Charting(Charting.ChartingTypes.BarSideBySide2D);
                chart.OutputPath = System.IO.Path.Combine(ReportTmpImagesPath, imageFile);
                chart.Width = 1000;
                chart.Height = 1000;
                chart.SeriesPoints(points);
                chart.Style(new Charting.ChartingStyle(StyleChart));
                chart.Create();
                // Save is reached only if Create returns without throwing.
                chart.Save();
                // The stored path is relative to the report's HTML, in its images folder.
                AppendNodeText(parent, name, "images/" + imageFile);
            }
        }
        /// <summary>
        /// Every child is built under the "report" element before it is attached to MainDocument.
        /// </summary>
        public override void CreateXml()
        {
            XmlElement section;
            // Keys are the variable names written by CreateVariablesNode; values are the localized
            // labels shown in the report.
            Dictionary<string,string> mapping = new Dictionary<string, string>
                {
                    {"PupilFirstName", Properties.Resources.PupilFirstName},
                    {"PupilLastName", Properties.Resources.PupilLastName},
                    {"Section",Properties.Resources.PupilSection},
                    {"Courses",Properties.Resources.Courses},
                    {"FilterDate",Properties.Resources.FilterDateHeader},
                    {"Subject",Properties.Resources.POE_SubjectHeader},
                    {"XtrsJobPosition",Properties.Resources.XT_RSCSORHeader.Replace(":","")},
                    {"XtrsAverageIndex",Properties.Resources.XT_RSAHHeader},
                    {"XtrsJobForm",Properties.Resources.XT_RSJFHeader},
                    {"XtrsWorkplace",Properties.Resources.XT_RSWPHeader},
                    {"XtrsJobDescription",Properties.Resources.XT_RSJDHeader},
                    {"XtrsMarkSystem",Properties.Resources.XT_RSMTHeader},
                    {"IsValid",Properties.Resources.ByState},
                    {"AllocatedHours", Properties.Resources.AllocatedUnits},
                    {"MotorHours", Properties.Resources.CreditsAuto},
                    {"PracticalWork", Properties.Resources.CreditsPractical},
                    {"Tests", Properties.Resources.Tests},
                    {"TestName", Properties.Resources.TestName},
                    {"TestDate", Properties.Resources.Date},
                    {"Sequence", Properties.Resources.Sequence},
                    {"Aggregate", Properties.Resources.Taught},
                    {"Year", Properties.Resources.Year},
                    {"WithAssessment", Properties.Resources.WithAssessment},
                    {"PrihlaskaLimit", Properties.Resources.PrihlaskaLimitHeader},
                    {"PayMonth", Properties.Resources.PayMonthHeader},
                    {"ETeacherReference", Properties.Resources.ETeacherReference},
                    {"ScheduleGroup", Properties.Resources.ScheduleGroup},
                    {"Diploma", Properties.Resources.DiplomaHeader},
                    {"EnrollmentOffer", Properties.Resources.EnrollmentOfferLabel},
                    {"Result", Properties.Resources.Result},
                    {"Comments", Properties.Resources.Comments},
                    {"MarksWorkReportHeader", Properties.Resources.MarksWorkReportHeader},  
                    {"FilterYear", Properties.Resources.FilterYear},  
                    {"FilterHalfYear", Properties.Resources.FilterHalfYear},  
                    {"FilterLastQuarter", Properties.Resources.FilterLastQuarter},  
                    {"FilterPeriod", Properties.Resources.FilterPeriod},  
                    {"FilterAll", Properties.Resources.FilterAll},  
                    {"FilterDateFilter", Properties.Resources.FilterDateFilter},  
                    {"XtrsMarkScale", Properties.Resources.MarkScale},  
                    {"XtrsExEd", Properties.Resources.XtrsExEd},  
                    {"XtrsOrg", Properties.Resources.XtrsOrg},  
                    {"XtrsCode", Properties.Resources.XtrsCode},  
                    {"XtrsSpec", Properties.Resources.XtrsSpec},  
                    {"XtrsUnit", Properties.Resources.XtrsUnit},
                };
            XmlElement report_marks = MainDocument.CreateElement("report");
            report_marks.SetAttribute("type", GetType().ToString());
            // The page title is the report header, a colon and the test set date in the current
            // culture's short date format.
            report_marks.AppendChild(CreatePageheaderNode(_filterCriteria, Properties.Resources.MarksWorkReportHeader + ": " + _test.TestSetDate.ToShortDateString()));
            report_marks.AppendChild(CreateVariablesNode(mapping));
            AppendNodeText(report_marks, "ShowPupilAndCourse", showPupilAndCourse.ToString());
            section = AppendNode(report_marks, "Subject");
            // Name, NameNxtis and CourseNameOverriden all receive the same course name from the
            // test set.
            AppendNodeText(section, "Name", _test.CourseName);
            AppendNodeText(section, "NameNxtis", _test.CourseName);
            AppendNodeText(section, "CourseNameOverriden", _test.CourseName);
            AppendNodeText(section, "Year", _courseViewModel.Course.SchoolYearDisplayName);
            // The flag is written as lowercase "true" or "false". The Synchronized attribute
            // below uses bool.ToString instead, which gives "True" or "False".
            AppendNodeText(section, "WithAssessment", _test.IsMarksScaleManagerUsed ? "true" : "false");
            section = AppendNode(report_marks, "Tests");
            // One item per pupil of the test set, with the pupil's mark.
            foreach (var test in _test.TestItemViewModels)
            {
                var testNode = AppendNode(section, "Item");
                AppendNodeText(testNode, "TestName", test.PupilFullName);
                // "d" is the short date pattern, so every item repeats the same test set date
                // shown in the title.
                AppendNodeText(testNode, "TestDate", _test.TestSetDate.ToString("d"));
                // A null comment is written as an empty string.
                AppendNodeText(testNode, "Comments", test.Comment != null ? test.Comment : string.Empty);
                // The mark appears under the "Completed" element as its display text.
                AppendNodeText(testNode, "Completed", test.MarkDisplayValue);
                // An item counts as synchronized when it has no unsaved change.
                if (!test.IsDirty)
                    testNode.SetAttribute("Synchronized", true.ToString());
                else
                    testNode.SetAttribute("Synchronized", false.ToString());
            }
            var markScaleManagerViewModel = _test.MarksScaleManagerViewModel;
            // The scale manager is read before the IsMarksScaleManagerUsed check, so it must be
            // non-null even for tests without a scale; only its visible mark items are listed.
            var markScaleItemViewModels = markScaleManagerViewModel.MarkItems.Visible;
            // The Grades section is written only when the test is assessed with a scale and the
            // scale has at least one row; each row gives its mark and its score.
            if (_test.IsMarksScaleManagerUsed && markScaleItemViewModels.Any())
            {
                var grades = AppendNode(report_marks, "Grades");
                AppendNodeText(grades, "MarkSystem", markScaleManagerViewModel.MarkSystem.Name);
                // With no mark scale selected, null is passed as the description.
                AppendNodeText(grades, "Description", markScaleManagerViewModel.MarkScale?.Name);
                
                foreach (var markScaleItemViewModel in  markScaleItemViewModels)
                {
                    var item = AppendNode(grades, "Item");
                    // A scale row without a mark passes null as its name.
                    AppendNodeText(item, "Name", markScaleItemViewModel.Mark?.DisplayValue);
                    AppendNodeText(item, "Description", markScaleItemViewModel.ScoreDisplayValue);
                }
                
            }
            // The report becomes a child of MainDocument only after all its content is complete.
            MainDocument.AppendChild(report_marks);
           
            // Saving writes the whole document to InputXmlFilePath.
            MainDocument.Save(InputXmlFilePath);
        }
    }
}
