/*
 * Builds the XML input for a grid of labels (etiquettes) about a course's test-set marks, plus a
 * bar-chart image of those marks. The constructor fixes the layout: 5 rows by 2 columns, 5-unit
 * margins and borders on. It also reads the mark count once from the mark-scale manager. CreateXml
 * then assembles a report element holding variable captions, the chart, the scale name and layout
 * constants computed by the small Get helpers. When a mark scale is in use and has fewer than 20
 * entries, it adds one markscale entry per scale row before saving to InputXmlFilePath.
 * AppendNodeChart renders the PNG through Charting, and StyleChart sets the look of the bars and
 * axes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml;

using DevExpress.Xpf.Charts;


using Zenmezo.Annotations;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Marks;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;

namespace Zenmezo.Reports
{
    public class EtiquettesReport : ReportBase
    {
        #region Fields

        private TestSetWindowViewModel _testSetWindowViewModel;
        private PageOrientation _defaultPageOrientation;
        private FilterCriteriaBase _filterCriteria;
        private CourseViewModel _courseViewModel;
        private MarkSystemBase _markSystem;

        private MarkSystemConfig _markSystemConfig;
        /// <summary>
        /// The row and column counts are divisors in GetChartHeight, GetRowScale, GetColumnScale
        /// and GetFontSize, so neither may be zero.
        /// </summary>
        private int _rowsConstant;
        private int _columnsConstant;
        /// <summary>
        /// The count is a double, so the sum inside GetFontSize is computed in floating point
        /// before it is rounded.
        /// </summary>
        private double _marksCount;
        private int _marginLeft;
        private int _marginRight;
        private int _marginTop;
        private int _marginBottom;
        private bool _useBorders;

        #endregion

        #region Constructors
        public EtiquettesReport(CourseViewModel course, TestSetWindowViewModel testSetWindowViewModel)
        {
            _testSetWindowViewModel = testSetWindowViewModel;
            _courseViewModel = course;
            _markSystemConfig = _courseViewModel.MarkSystemConfig;
            // The mark system comes from the type in the course's config. Its chart config later
            // supplies the axis grid spacing, the x range and the custom x labels in StyleChart.
            _markSystem = ZenmezoService.Instance.GetMarkSystem(_markSystemConfig.MarkSystemType);
            _filterCriteria = new FilterCriteriaBase { CourseId = _courseViewModel.Course.Id};

            _rowsConstant = 5;
            _columnsConstant = 2;

            _marginLeft = 5;
            _marginRight = 5;
            _marginTop = 5;
            _marginBottom = 5;
            // The count is taken once here. GetFontSize, GetColumnScale and the under-20 test in
            // CreateXml all use this value, even if the scale changes afterwards.
            _marksCount = _testSetWindowViewModel.MarksScaleManagerViewModel.MarkScaleDetailItemViewModels.Count;
            _useBorders = true;

            SetFilePaths("EtiquettesReport");
        }

        #endregion

        #region [ Charting ]
        private void StyleChart(DevExpress.Xpf.Charts.ChartControl chartControl)
        {
            // The cast throws InvalidCastException if the chart's diagram is not an XYDiagram2D.
            // The font size is the x-axis label size plus 12; for example, a 12-point label gives
            // 24.
            DevExpress.Xpf.Charts.XYDiagram2D universalDiagram = (DevExpress.Xpf.Charts.XYDiagram2D) chartControl.Diagram;
            SolidColorBrush transparentBrush = System.Windows.Media.Brushes.Transparent;
            double fontSizeConstant = universalDiagram.AxisX.Label.FontSize + 12.0;

            // init events
            chartControl.CustomDrawSeriesPoint += chart_CustomDrawSeriesPoint;


            chartControl.BorderBrush = transparentBrush;
            chartControl.Background = transparentBrush;

            CustomPalette customPallete = new CustomPalette();
            // A palette with only gray makes every bar the same colour.
            customPallete.Colors.Add(((Color)ColorConverter.ConvertFromString("Gray")));

            chartControl.Palette = customPallete;


            // The font size is written with the invariant culture so that XAML always receives a
            // dot decimal separator, for example "24.5" rather than "24,5".
            string defaultFontTemplate = @"<DataTemplate  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                                                                xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
                                                                xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' 
                                                                x:Key='SeriesPointLabelTemplate'> 
                                                    <Border>
                                                        <Border.Effect>
                                                            <DropShadowEffect ShadowDepth='2' BlurRadius='2' Color='White'/>
                                                        </Border.Effect>
                                                        <Label Content='{Binding Path=Text}' Background='White' Foreground='Black' FontSize='" + fontSizeConstant.ToString(CultureInfo.InvariantCulture) + @"' />
                                                    </Border>
                                                </DataTemplate>";


            string labelsFontTemplate = @"<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                                                        xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
                                                        xmlns:dxc='http://schemas.devexpress.com/winfx/2008/xaml/charts'
                                                        xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' 
                                                    x:Name='AxisXLabelTemplate'>
                                                <Border x:Name='customBorder' RenderTransformOrigin='0, 0'>
                                                    <ContentPresenter Content='{Binding Path=Content}' HorizontalAlignment='Stretch' />
                                                </Border>
                                        </DataTemplate>";


            // labels template 
            universalDiagram.Series.FirstOrDefault().LabelsVisibility = true;
            // FirstOrDefault assumes the diagram already holds at least one series; if it holds
            // none, these property accesses throw.
            universalDiagram.Series.FirstOrDefault().Label = new SeriesLabel();
            universalDiagram.Series.FirstOrDefault().Label.ElementTemplate = Charting.StringToDataTemplate(defaultFontTemplate);


            // bar distance and efects
            universalDiagram.BarDistance = 0;
            universalDiagram.DefaultPane = new Pane();
            universalDiagram.DefaultPane.MirrorHeight = 0;
            universalDiagram.DefaultPane.DomainBrush = transparentBrush;
            universalDiagram.DefaultPane.DomainBorderBrush = transparentBrush;


            // y axis styling
            AxisY2D yAxis = universalDiagram.AxisY;

            // The y axis gets its spacing, colours and font, but it is hidden a few lines below,
            // so only the bar labels show the values.
            yAxis.GridSpacing = _markSystem.MarkSystemChartConfig.ChartAxisGridSpacing;
            yAxis.Label.SetValue(System.Windows.Controls.Control.ForegroundProperty, new BrushConverter().ConvertFromString("Black"));
            yAxis.SetValue(AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("Gray"));
            yAxis.SetValue(Axis2D.BrushProperty, new BrushConverter().ConvertFromString("Black"));

            yAxis.Label.FontSize = fontSizeConstant;

            yAxis.Interlaced = false; // true for alternating backround color
            yAxis.TickmarksMinorVisible = false;
            yAxis.GridLinesVisible = false;
            yAxis.Visible = false;

            // x axis styling
            AxisX2D xAxis = universalDiagram.AxisX;

            // The x labels, grid spacing and fixed min/max range all come from the mark system, so
            // the axis spans the full mark range even when some marks have no bars.
            xAxis.CustomLabels.AddRange(_markSystem.MarkSystemChartConfig.CustomAxisXLabelCollection);
            xAxis.GridSpacing = _markSystem.MarkSystemChartConfig.ChartAxisGridSpacing;
            xAxis.Range = new AxisRange();
            xAxis.Range.SetMinMaxValues(_markSystem.MarkSystemChartConfig.ChartAxisMinValue, _markSystem.MarkSystemChartConfig.ChartAxisMaxValue);

            xAxis.Label.ElementTemplate = Charting.StringToDataTemplate(labelsFontTemplate);
            // All three overlap strategies are turned off, so every custom x label stays visible,
            // upright and in one line.
            AxisLabelResolveOverlappingOptions labelOverlappingOptions = new AxisLabelResolveOverlappingOptions();
            labelOverlappingOptions.AllowHide = false;
            labelOverlappingOptions.AllowRotate = false;
            labelOverlappingOptions.AllowStagger = false;
            
            Axis2D.SetResolveOverlappingOptions(xAxis.Label, labelOverlappingOptions);
            xAxis.Label.SetValue(System.Windows.Controls.Control.ForegroundProperty, new BrushConverter().ConvertFromString("Black"));

            xAxis.Label.FontSize = fontSizeConstant;
            xAxis.SetValue(AxisBase.GridLinesBrushProperty, new BrushConverter().ConvertFromString("Gray"));
            xAxis.SetValue(Axis2D.BrushProperty, new BrushConverter().ConvertFromString("Black"));

            xAxis.MinorCount = 2;
            xAxis.Interlaced = false; // true for alternating background color
            xAxis.TickmarksMinorVisible = false;
            xAxis.TickmarksVisible = false;

        }
        /// <summary>
        /// The label shows the point's value followed by "x"; for example, a value of 3 becomes
        /// "3x".
        /// </summary>
        static void chart_CustomDrawSeriesPoint(object sender, DevExpress.Xpf.Charts.CustomDrawSeriesPointEventArgs e)
        {
            // add 'x' in the labels
            e.LabelText = e.SeriesPoint.Value.ToString() + "x";
        }

        private void AppendNodeChart(XmlElement parent, string name, List<SeriesPoint> points)
        {
            // An empty point list produces no chart node and no image file.
            if (points.Any())
            {
                // The PNG goes to the temporary image folder under a unique name. The XML node
                // stores only the relative "Images/" path to it.
                string chartFileName = UniqueId() + "_Chart.png";
                Charting charting = new Charting(Charting.ChartingTypes.BarSideBySide2D)
                {
                    OutputPath = Path.Combine(ReportTmpImagesPath, chartFileName),
                    Height = 600,
                    Width = 900,
                    ArgumentDataMember = "Argument",
                    ValueDataMember = "Value",
                    Datasource = points
                };
                // Styling is applied first, then the chart is created and saved, so the referenced
                // image exists by the time the node is appended.
                charting.Style(StyleChart);
                charting.Create();
                charting.Save();
                AppendNodeText(parent, name, "Images/" + chartFileName);
            }
        }

        #endregion

        #region [ Xml building ]

        #region  [ Properties ]
        public override PageOrientation DefaultPageOrientation
        {
            get
            {
                // The constructor never assigns this field, so it holds PageOrientation's default
                // value until a caller sets it.
                return _defaultPageOrientation;
            }
            set 
            {
                this._defaultPageOrientation = value;
            }
        }
        #endregion

        #region [ CreateXml ]
        public override void CreateXml()
        {
            XmlElement topNode = MainDocument.CreateElement("report");
            topNode.SetAttribute("type", GetType().ToString());

            // These pairs become the captions for the "mark" and "points" variables in the output.
            Dictionary<string, string> variablesNameValueDict = new Dictionary<string, string>();
            variablesNameValueDict.Add("mark", "Note");
            variablesNameValueDict.Add("points", "Punkte");
            topNode.AppendChild(CreateVariablesNode(variablesNameValueDict));

            // process and append chart
            AppendNodeChart(topNode, "chart", _testSetWindowViewModel.TestItemViewModelsHavingMarksGrouped);

            // name
            AppendNodeText(topNode, "markscaletype", _testSetWindowViewModel.MarksScaleManagerViewModel.SelectedMarkScaleItem.Name);

            // constants
            XmlElement constantsTopNode = AppendNode(topNode, "constants");
            AppendNodeText(constantsTopNode, "rows", _rowsConstant.ToString());
            AppendNodeText(constantsTopNode, "columns", _columnsConstant.ToString());
            AppendNodeText(constantsTopNode, "columnScale", GetColumnScale());
            AppendNodeText(constantsTopNode, "rowScale", GetRowScale());
            AppendNodeText(constantsTopNode, "fontSize", GetFontSize());
            AppendNodeText(constantsTopNode, "chartWidth", GetChartWidth());
            AppendNodeText(constantsTopNode, "chartHeight", GetChartHeight());
            AppendNodeText(constantsTopNode, "marginLeft", _marginLeft.ToString());
            AppendNodeText(constantsTopNode, "marginRight", _marginRight.ToString());
            AppendNodeText(constantsTopNode, "marginBottom", _marginBottom.ToString());
            AppendNodeText(constantsTopNode, "marginTop", _marginTop.ToString());
            AppendNodeText(constantsTopNode, "useBorders", _useBorders.ToString());
            // Both branches write the same score column header. A scale type other than Points or
            // Percentage adds no marksScaleManagerType node.
            if (_testSetWindowViewModel.IsMarksScaleManagerUsed)
            {
                if(_testSetWindowViewModel.MarksScaleManagerViewModel.MarkScale.MarkScaleType == MarkScaleType.Points)
                {
                    AppendNodeText(constantsTopNode, "marksScaleManagerType",_testSetWindowViewModel.MarksScaleManagerViewModel.ScoreColumnHeader);
                } 
                else if(_testSetWindowViewModel.MarksScaleManagerViewModel.MarkScale.MarkScaleType == MarkScaleType.Percentage)
                {
                    AppendNodeText(constantsTopNode, "marksScaleManagerType",_testSetWindowViewModel.MarksScaleManagerViewModel.ScoreColumnHeader);
                }
            }

            // ETIQUETTES NODE
            XmlElement etiquettesNode = AppendNode(topNode, "etiquettes");

            // marks scale
            if (_testSetWindowViewModel.IsMarksScaleManagerUsed && _testSetWindowViewModel.MarksScaleManagerViewModel.MarkScaleDetailItemViewModels.Any() && _marksCount < 20)
            {
                XmlElement markscalesNode = AppendNode(etiquettesNode, "markscales");
                foreach (var markscale in _testSetWindowViewModel.MarksScaleManagerViewModel.MarkScaleDetailItemViewModels)
                {
                    XmlElement scaleTopNode = AppendNode(markscalesNode, "markscale");
                    AppendNodeText(scaleTopNode, "areatext", markscale.AreaText);
                    AppendNodeText(scaleTopNode, "marktext", markscale.InfoText);
                    AppendNodeText(scaleTopNode, "score", markscale.ScoreDisplayValue);
                    AppendNodeText(scaleTopNode, "percentage", markscale.PercentagteDisplayValue);
                }
            }


            // APPEND TOP NODE TO DOCUMENT
            MainDocument.AppendChild(topNode);
            // The file is saved only after the top node is attached to the document, so everything
            // built above is written out.
            MainDocument.Save(InputXmlFilePath);
        }

        string GetChartHeight()
        {
            // Integer division: 90 / 5 = 18, so this returns "18%".
            return Convert.ToInt32(90 / _rowsConstant).ToString() + "%";
        }
        string GetChartWidth()
        {
            return "90%";
        }
        string GetFontSize()
        {
            // With 10 marks, 2 + 10/5 = 4.0 rounds to 4, and 16 / 4 gives "4". With 7 marks, 2 +
            // 1.4 = 3.4 rounds to 3, and integer 16 / 3 gives "5".
            return (16 / Convert.ToInt32(_columnsConstant + (_marksCount / _rowsConstant))).ToString();
        }
        string GetColumnScale()
        {
            // Below 20 marks, integer 320 / 2 gives "160". At 20 or more, the scale falls back to
            // "1".
            if (_marksCount < 20)
            {
                return (320 / _columnsConstant).ToString();
            }

            return "1";
        }
        string GetRowScale()
        {
            // Integer division: 100 / 5 = 20, so this returns "20%".
            return (100/_rowsConstant).ToString() + "%";
        }
        #endregion
        #endregion
        #region  [ FooterHtmlFormat ]

        public override string FooterHtmlFormat
        {
            get
            {
                // Returns an empty string, so this report has no footer HTML.
                return string.Empty;
            }
        }

        #endregion
    }
}
