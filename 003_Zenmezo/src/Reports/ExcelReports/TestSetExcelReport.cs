/*
 * Exports the test items of a test set window to a single-sheet xlsx file, using the same
 * in-memory grid approach. The sheet has fixed columns for subject, pupil and date of birth, an
 * optional mark column, then the class column. The constructor reads the window once to capture
 * its item list and build the sheet name. GenerateExcelReport later checks the window again to
 * decide on the mark column, records the target path in FileName, binds the captured list and
 * exports it.
 */
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Zenmezo.ViewModels.Marks;
using System.Collections.Generic;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.Reports.ExcelReports
{
    public class TestSetExcelReport : ExcelReportBase
    {
        private readonly List<TestItemViewModel> _testItemViewModels;
        private readonly TestSetWindowViewModel _finalWindow;
        private readonly string _reportName;

        /// <summary>
        /// The sheet name combines day, month, year, test set type and name, e.g.
        /// 5-3-2024-Single-Name. Unpadded parts keep it short, but the result still has to satisfy
        /// Excel's sheet-name rules.
        /// </summary>
        public TestSetExcelReport(TestSetWindowViewModel testSetWindow)
        {
            // The list object is captured here. If the window later replaces its
            // TestItemViewModels, the rows still come from this list, while the check in
            // GenerateExcelReport sees the new one.
            _testItemViewModels = testSetWindow.TestItemViewModels;
            _finalWindow = testSetWindow;
            if (!string.IsNullOrEmpty(testSetWindow.TestSetName))
            {
                // The type part is the enum member name, so a course test set gives a name of the
                // form day-month-year-Course followed by the test set name.
                _reportName = testSetWindow.TestSetDate.Day + "-" + testSetWindow.TestSetDate.Month + "-" + testSetWindow.TestSetDate.Year
                              + "-" + testSetWindow.TestSetType.ToString() + "-" + testSetWindow.TestSetName;
            }
            else
            {
                // Used when the test set has no name, so the sheet name is never empty.
                _reportName = "Список пробного тестирования";
            }
        }

        public override string ReportName => _reportName;

        /// <summary>
        /// Stays null until the first export and then holds the path of the most recent one.
        /// </summary>
        public string FileName;

        protected override void GenerateExcelReport(string filename)
        {
            FileName = filename;
            var grid = new GridControl
            {
                AutoGenerateColumns = AutoGenerateColumnsMode.None,
                Columns =
                {
                    new GridColumn {FieldName = "TestSet.Name", Header = "Субъект", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = "PupilFullName", Header = "Ученик", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = "PupilViewModel.DateOfBirth", Header = "Дата рождения", Width = new GridColumnWidth(100) },
                }
            };
            // When the window's list is null or empty, the mark column is left out and Класс
            // follows date of birth directly.
            if (_finalWindow != null && _finalWindow.TestItemViewModels != null && _finalWindow.TestItemViewModels.Count > 0)
            {
                // Both branches bind the same mark field and differ only in the header; a test
                // set of the whole course counts as the final test.
                if (_finalWindow.TestSetType == TestSetType.Course)
                {
                    grid.Columns.Add(new GridColumn
                    {
                        FieldName = "MarkDisplayValue",
                        Header = "ЕГЭ итог",
                        Width = new GridColumnWidth(100)
                    });
                }
                else
                {
                    grid.Columns.Add(new GridColumn
                    {
                        FieldName = "MarkDisplayValue", 
                        Header = "ПТ Баллы",
                        Width = new GridColumnWidth(100)
                    });
                }
            }
            // This column is added after the optional mark column, so the class is always the last
            // column.
            grid.Columns.Add(
                new GridColumn { FieldName = "Course.Name", Header = "Класс", Width = new GridColumnWidth(100) });

            grid.View = new TableView
            {
                AutoWidth = true,
                AllowBestFit = true,
                BestFitMode = DevExpress.Xpf.Core.BestFitMode.AllRows,
                PrintAutoWidth = true
            };

            grid.ItemsSource = _testItemViewModels;
            grid.View.InvalidateVisual();
            // The grid is never shown, so layout runs here before best fit, as in the pupil list.
            // The export writes cell values and uses ReportName as the sheet name.
            grid.View.UpdateLayout();
            ((TableView)grid.View).BestFitColumns();

            grid.View.ExportToXlsx(filename, new XlsxExportOptions(TextExportMode.Value, true, false)
            {
                ExportMode = XlsxExportMode.SingleFile,
                SheetName = ReportName
            });
        }
    }
}
