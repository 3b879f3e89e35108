/*
 * Writes a list of pupil view models to an xlsx file by building a DevExpress GridControl in
 * memory with hand-picked columns, binding it to the list, fitting column widths to the data and
 * exporting its table view. The base class calls GenerateExcelReport with the target file name.
 * The constructor keeps a reference to the list and reads it only at that point, so changes made
 * to the list before export appear in the file.
 */
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Zenmezo.ViewModels;
using System.Collections.Generic;

namespace Zenmezo.Reports.ExcelReports
{
    /// <summary>
    /// Builds a one-sheet xlsx listing pupils, one row per view model, with a fixed set of nine
    /// columns.
    /// </summary>
    public class ListOfPupilsExcelReport : ExcelReportBase
    {
        private readonly List<PupilViewModel> _pupilViewModels;

        public ListOfPupilsExcelReport(List<PupilViewModel> pupilViewModels)
        {
            _pupilViewModels = pupilViewModels;
        }

        public override string ReportName => "Список учеников";

        protected override void GenerateExcelReport(string filename)
        {
            // With auto-generation off, only the columns listed here reach the sheet, in this
            // order.
            var grid = new GridControl
            {
                AutoGenerateColumns = AutoGenerateColumnsMode.None,
                Columns =
                {
                    new GridColumn {FieldName = nameof(PupilViewModel.Pupil) + ".Id", Header = "ID", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.LastName), Header = "Фамилия", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.Name), Header = "Имя", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.Gender), Header = "Gender", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.DateOfBirth), Header = "Дата рождения", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.Country), Header = "Регион", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.City), Header = "Место проживания", Width = new GridColumnWidth(100) },
                    new GridColumn {FieldName = nameof(PupilViewModel.Comment), Header = "Информация", Width = new GridColumnWidth(100) },
                }
            };

            grid.View = new TableView
            {
                AutoWidth = true,
                AllowBestFit = true,
                BestFitMode = DevExpress.Xpf.Core.BestFitMode.AllRows,
                PrintAutoWidth = true
            };

            grid.ItemsSource = _pupilViewModels;
            // The grid is never placed on screen, so layout is run here before BestFitColumns
            // measures all bound rows.
            grid.View.InvalidateVisual();
            grid.View.UpdateLayout();
            ((TableView)grid.View).BestFitColumns();

            // TextExportMode.Value writes cell values rather than formatted text, and the sheet
            // takes ReportName as its title.
            grid.View.ExportToXlsx(filename, new XlsxExportOptions(TextExportMode.Value, true, false)
            {
                ExportMode = XlsxExportMode.SingleFile,
                SheetName = ReportName
            });
        }

        public static string NameOfReport;
    }
}
