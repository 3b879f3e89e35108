/*
 * Builds a DevExpress 2D chart off-screen and writes it as a PNG file. The constructor picks the
 * series type. Callers then supply data through Datasource and the member names or, for line
 * charts, through SeriesPoints, and may register a Style callback. They call Create, which builds
 * the ChartControl and renders it into a PngBitmapEncoder kept in a field, and finally Save, which
 * writes only that buffered encoder.
 */
using DevExpress.Xpf.Charts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zenmezo.Utils {
    /// <summary>
    /// Chart creator for simple native charts based on Devexpress xaml
    /// https://www.devexpress.com/Support/Center/Example/Details/Q557281
    /// </summary>
    public class Charting {
        private ChartingStyle _chartingStyle;
        private string _outputPath;
        private ChartingTypes _type;
        /// <summary>
        /// Set by Render; Save writes nothing while this is still null.
        /// </summary>
        private PngBitmapEncoder _bitmap = null;
        private ChartControl _chart;
        private double _height;
        private double _width;
        private List<SeriesPoint> _points;
        private bool _processing = false;
        /// <summary>
        /// A single series instance, chosen in the constructor, receives the data-source settings
        /// and the manual points and is added to the diagram in CreateChart.
        /// </summary>
        private XYSeries _series;

        public enum ChartingTypes {
            Line2D,
            BarSideBySide2D,
            BarStackedSeries2D
        }

        public delegate void ChartingStyle(ChartControl chart);

        public Charting(ChartingTypes type) {
            Type = type;
            switch (Type) {
                case ChartingTypes.Line2D: {
                    _series = new LineSeries2D();
                    break;
                }
                case ChartingTypes.BarSideBySide2D: {
                    _series = new BarSideBySideSeries2D();
                    break;
                }
                case ChartingTypes.BarStackedSeries2D: {
                    _series = new BarStackedSeries2D();
                    break;
                }
            }
            Width = 400;
            Height = 400;
        }

        public string OutputPath {
            get {
                return _outputPath;
            }
            set {
                _outputPath = value;
            }
        }
        public ChartingTypes Type {
            get {
                return _type;
            }
            set {
                _type = value;
            }
        }
        public ChartControl Chart {
            get {
                return _chart;
            }
        }
        public double Height {
            get {
                return _height;
            }
            set {
                _height = value;
            }
        }
        public double Width {
            get {
                return _width;
            }
            set {
                _width = value;
            }
        }
        /// <summary>
        /// Read only by ApplyData, and only for line charts.
        /// </summary>
        private List<SeriesPoint> _chartPoints {
            get => _points;
            set => _points = value;
        }

        public bool IsProcessing { get => _processing;}

        public object Datasource {
            get => _series.DataSource;
            set => _series.DataSource = value;
        }
        public string ArgumentDataMember {
            get => _series.ArgumentDataMember;
            set => _series.ArgumentDataMember = value;
        }
        public string ValueDataMember {
            get => _series.ValueDataMember;
            set => _series.ValueDataMember = value;
        }
        /// <summary>
        /// The style callback runs between BeginInit and EndInit, after the default axes and series
        /// exist, so it can change or replace them before initialization finishes.
        /// </summary>
        private void CreateChart() {
            _processing = true;
            var chart = new ChartControl();

            chart.BeginInit();
            var diagram = new XYDiagram2D();
            chart.Diagram = diagram;
            diagram.AxisY = new AxisY2D();
            diagram.AxisY.Label = new AxisLabel();
            diagram.AxisX = new AxisX2D();
            diagram.AxisX.Label = new AxisLabel();
            diagram.Series.Add(_series);

            if (_chartingStyle != null) {
                _chartingStyle(chart);
            }
            ApplyData();
            chart.EndInit();

            _chart = chart;
        }

        private void ApplyData() {
            // Bar charts take their data only from Datasource. Manual points reach the series only
            // for Line2D, and a null or empty list adds nothing.
            if (Type == ChartingTypes.Line2D) {
                if (_chartPoints != null) {
                    if (_chartPoints.Any()) {
                        ((LineSeries2D) _series).Points.AddRange(_chartPoints.AsEnumerable());
                    }
                }
            }
        }

        private void Render() {
            var grid = new Grid();
            grid.Height = Height;
            grid.Width = Width;
            grid.Children.Add(_chart);
            var viewbox = new Viewbox() { Child = grid };
            viewbox.Stretch = Stretch.Uniform;
            // The chart has no window, so measuring, arranging and updating the layout by hand is
            // what gives it a non-zero ActualWidth and ActualHeight before it is drawn.
            viewbox.Measure(new Size(Width, Height));
            viewbox.Arrange(new Rect(viewbox.DesiredSize));
            viewbox.UpdateLayout();

            // At 96 DPI one device-independent unit equals one pixel, so the default 400x400 size
            // gives a 400x400 pixel PNG; the int casts drop any fractional part.
            var renderTargetBitmap = new RenderTargetBitmap(
                (int) _chart.ActualWidth,
                (int) _chart.ActualHeight,
                96,
                96,
                PixelFormats.Pbgra32);
            renderTargetBitmap.Render(viewbox);

            var pngImage = new PngBitmapEncoder();
            pngImage.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
            _bitmap = pngImage;
        }

        /// <summary>
        /// The callback only takes effect if it is set before Create, since it is invoked while the
        /// chart is built.
        /// </summary>
        public void Style(ChartingStyle stylechart) {
            _chartingStyle = stylechart;
        }
        /// <summary>
        /// Create chart
        /// </summary>
        public void Create() {
            // CreateChart must run first because Render lays out and draws the _chart that it
            // produces.
            CreateChart();
            Render();
        }

        /// <summary>
        /// Saves the buffered image or bitmap
        /// </summary>
        public void Save() {
            // A missing path throws even when nothing has been rendered yet.
            if (string.IsNullOrEmpty(_outputPath)) {
                throw new ArgumentException("Outputpath is not set for charting", nameof(OutputPath));
            }
            if (_bitmap != null) {
                // FileMode.Create replaces any existing file at the path.
                var fs = new FileStream(_outputPath, System.IO.FileMode.Create);
                _bitmap.Save(fs);
                fs.Close();
            }
        }
        /// <summary>
        /// Datasource of points to render
        /// </summary>
        public void SeriesPoints(List<SeriesPoint> points) {
            // A null or empty list is ignored and leaves earlier points in place. A non-empty list
            // is kept by reference, so changes made to it before Create are still drawn.
            if (points != null) {
                if (points.Any()) {
                    _chartPoints = points;
                }
            }
        }
        /// <summary>
        /// Generate a  DataTemplate from a given string.
        /// </summary>
        public static DataTemplate StringToDataTemplate(string str) {
            // The markup is encoded as ASCII, so characters outside that range become question
            // marks before parsing, and the cast throws if the root element is not a DataTemplate.
            return (DataTemplate) XamlReader.Load(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(str)));
        }
    }
}
