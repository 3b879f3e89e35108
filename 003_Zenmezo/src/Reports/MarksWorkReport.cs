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
        /// This field is static because the static StyleChart reads it. Each new report overwrites
        /// it, so charts are styled with the mark system of the most recently constructed report.
        /// </summary>
        static MarkSystemBase _markSystem;
        MarkSystemConfig _markSystemConfig;
        TestSetWindowViewModel _test;
        bool showPupilAndCourse;
        
        public MarksWorkReport(CourseViewModel course, TestSetWindowViewModel test)
        {
            _courseViewModel = course;
            _test = test;
            _markSystemConfig = _courseViewModel.GetMarkSystemConfig();
            // The mark system is built from a new MarkSystemConfig made from the course config,
            // not from the course's own instance.
            _markSystem = MarkSystemFactory.CreateMarkSystem(ViewModelLocator.Resolve<InstallationSettings>(), new MarkSystemConfig(_markSystemConfig));
            _filterCriteria = new FilterCriteriaBase();
            _filterCriteria.SetCourse(_courseViewModel.GetId());
            Title = Properties.Resources.MarksWorkReportHeader;
        }
        public override PageOrientation DefaultPageOrientation
        {
            get { return defaultPageOrientation; }
            set { defaultPageOrientation = value; }
        }

       
        static void StyleChart(ChartControl chart)
        {
            var diagram = (XYDiagram2D) chart.Diagram;
            var transparent = Brushes.Transparent;

            // Bar labels and both axis labels use a font two units larger than the default X-axis
            // label size.
            var fontSize = diagram.AxisX.Label.FontSize + 2;

            // This handler replaces each point label with the raw value plus "%". A value of 42
            // shows as "42%".
            chart.CustomDrawSeriesPoint += chart_CustomDrawSeriesPoint;
            chart.AutoLayout = false;
            chart.BorderBrush = transparent;
            chart.Background = transparent;
            chart.Palette = new CustomPalette { Colors = { (Color) ColorConverter.ConvertFromString("#2A7BC3") } };

            // fontSize is spliced into the XAML as text. StyleSeries parses this template with
            // XamlReader, so the result must stay valid XAML.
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
            // Grid lines fall every MinMark units. For a scale running from 1 to 5, that gives
            // lines at 1, 2, 3, 4 and 5.
            axisX.NumericScaleOptions = new ManualNumericScaleOptions { AutoGrid = false, GridSpacing = _markSystem.WorstMark };
            axisX.CustomLabels.AddRange(_markSystem.GetAxisLabels());
            // The X range is fixed to the mark bounds with no side margins, so the custom labels
            // line up with the range ends.
            axisX.WholeRange = new Range {AutoSideMargins = false, MinValue = _markSystem.WorstMark, MaxValue = _markSystem.BestMark};
            var resolveOverlappingOptions = new AxisLabelResolveOverlappingOptions
            {
                AllowHide = false,
                AllowRotate = false,
                AllowStagger = false
            };
            // Labels must not be hidden, rotated or staggered, so every mark label from
            // GetAxisLabels stays visible.
            Axis2D.SetResolveOverlappingOptions(axisX.Label, resolveOverlappingOptions);

            axisX.Label.SetValue(Control.ForegroundProperty, new BrushConverter().ConvertFromString("#007AC2"));
            axisX.Label.FontSize = fontSize;
            axisX.SetValue(AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("#2A7BC3"));
            axisX.SetValue(Axis2D.BrushProperty, new BrushConverter().ConvertFromString("#007AC2"));
            axisX.MinorCount = 4;
            axisX.Interlaced = false;
            axisX.TickmarksMinorVisible = false;
            axisX.TickmarksVisible = false;
            axisX.LabelVisibilityMode = AxisLabelVisibilityMode.OutsideDataArea;

            // The cast requires the first series to be a BarSideBySideSeries2D. Any other series
            // type throws InvalidCastException.
            StyleSeries((BarSideBySideSeries2D) diagram.Series.First(), template);

        }
       
        static void StyleSeries(BarSideBySideSeries2D series, string seriesPointLabelTemplate)
        {
            series.Label = new SeriesLabel { ElementTemplate = (DataTemplate) XamlReader.Parse(seriesPointLabelTemplate) };
            series.ArgumentScaleType = ScaleType.Numerical;
            series.Model = new OutsetBar2DModel();
            series.LabelsVisibility = false;
            BarSideBySideSeries2D.SetLabelPosition(series.Label, Bar2DLabelPosition.Inside);
        }
        static void chart_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            var originalValue = e.SeriesPoint.Value;
            e.LabelText = originalValue + "%";

        }
        void AppendNodeChart(XmlElement parent, string name, List<SeriesPoint> points)
        {
            // When there are no points, no image is rendered and no node is added, so the report
            // has no element under this name.
            if (points.Any())
            {
                // The image is always named after the report. A second call for the same report
                // overwrites the earlier image.
                string imageFile = ReportName + ".png";
                var chart = new Charting(Charting.ChartingTypes.Horizontal);
                chart.ImageFile = System.IO.Path.Combine(TempDir, imageFile);
                chart.Width = 1000;
                chart.Height = 1000;
                chart.RelativeImagePath = "images/";
                chart.Title = "";
                chart.AddPoints(points);
                chart.AddStyling(new Charting.ChartingStyle(StyleChart));
                chart.RenderToImage();
                // Dispose is reached only if RenderToImage returns without throwing.
                chart.Dispose();
                // The stored path uses the same "images/" prefix as RelativeImagePath, so the
                // report links to the rendered file.
                AppendNodeText(parent, name, "images/" + imageFile);
            }
        }
        public override void CreateXml()
        {
            XmlElement report;
            // These pairs map each report field key to its localized caption for the report
            // template.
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
            XmlElement report_marks = XmlDocument.CreateElement("report");
            report_marks.SetAttribute("type", GetType().ToString());
            // The filter caption is the report header, then ": ", then the test date, for example
            // "Header: 5.3.2024".
            XmlNode xmlFilter = report_marks.AppendChild(CreateXmlFilterNode(_filterCriteria, Properties.Resources.MarksWorkReportHeader + ": " + _test.Date));
            report_marks.AppendChild(CreateMappingXmlNode(mapping));
            AppendNodeText(report_marks, "ShowPupilAndCourse", showPupilAndCourse.ToString());
            report = AppendNode(report_marks, "Subject");
            AppendNodeText(report, "Name", _test.CourseName);
            AppendNodeText(report, "NameNxtis", _test.CourseName);
            AppendNodeText(report, "CourseNameOverriden", _test.CourseName);
            AppendNodeText(report, "Year", _test.Year);
            AppendNodeText(report, "Sequence", Convert.ToString(_test.Sequence));
            // These flags are written as lowercase "true" or "false". The Synchronized attribute
            // below uses bool.ToString instead, which gives "True" or "False".
            AppendNodeText(report, "Aggregate", _test.Aggregate ? "true" : "false");
            AppendNodeText(report, "WithAssessment", _test.WithAssessment ? "true" : "false");
            // Null optional values are written as empty strings, so these nodes always exist.
            AppendNodeText(report, "PrihlaskaLimit", _test.PrihlaskaLimit != null? _test.PrihlaskaLimit.ToString(): string.Empty);           
            AppendNodeText(report, "PayMonth",_test.PayMonth != null? _test.PayMonth.ToString(): string.Empty);
            AppendNodeText(report, "ETeacherReference",_test.ETeacherReference != null? _test.ETeacherReference: string.Empty);
            AppendNodeText(report, "ScheduleGroup",_test.ScheduleGroup != null? _test.ScheduleGroup: string.Empty);
            report = AppendNode(report_marks, "Tests");
            foreach (var test in _test.TestItems)
            {
                var testNode = AppendNode(report, "Item");
                AppendNodeText(testNode, "TestName", test.TestName);
                // The "d" format is the short date pattern of the current culture, so the output
                // depends on that culture.
                AppendNodeText(testNode, "TestDate", test.TestDate.ToString("d"));
                AppendNodeText(testNode, "Comments", test.Comments != null ? test.Comments : string.Empty);
                AppendNodeText(testNode, "Completed", test.Completed.ToString("d"));
                // An item counts as synchronized only when Sysn is both non-null and non-empty.
                if (test.Sysn != null && test.Sysn != string.Empty)
                    testNode.SetAttribute("Synchronized", true.ToString());
                else
                    testNode.SetAttribute("Synchronized", false.ToString());
            }
            var markScaleManagerViewModel = _test.MarksScaleManagerViewModel;
            // CoCasScale is used only when Scale is null. An empty but non-null Scale is kept.
            var markScaleItemViewModels = markScaleManagerViewModel.Scale ?? markScaleManagerViewModel.CoCasScale;
            // The Grades section is written only when the test is assessed and the chosen scale
            // has at least one item.
            if (_test.WithAssessment && markScaleItemViewModels.Any())
            {
                var grades = AppendNode(report_marks, "Grades");
                // The invariant culture keeps the mark system value independent of the user's
                // locale.
                AppendNodeText(grades, "MarkSystem", markScaleManagerViewModel.MarkSystem.ToString(CultureInfo.InvariantCulture));
                AppendNodeText(grades, "Description", markScaleManagerViewModel.Name);
                AppendNodeText(grades, "XtrsCode", markScaleManagerViewModel.XtrsCode);
                
                foreach (var markScaleItemViewModel in  markScaleItemViewModels)
                {
                    var item = AppendNode(grades, "Item");
                    AppendNodeText(item, "Name", markScaleItemViewModel.Name);
                    AppendNodeText(item, "Description", markScaleItemViewModel.Description);
                    AppendNodeText(item, "XtrsCode", markScaleItemViewModel.XtrsCode);
                    AppendNodeText(item, "XtrsDescription", markScaleItemViewModel.XtrsDescription);
                }
                
            }
            // The report element is attached to the document only after all its children are
            // built.
            XmlDocument.DocumentElement.AppendChild(report_marks);
           
            // Saving writes the whole document to FilePath, including anything added to it before
            // this call.
            XmlDocument.Save(FilePath);
        }
    }
}
