/*
 * Writes the guardians of a set of pupils to an xlsx file. It builds an off-screen DevExpress grid
 * with fixed columns, binds it to one flat list of every pupil's guardians, sizes the columns to
 * their content and exports the grid.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Zenmezo.ViewModels;

namespace Zenmezo.Reports.ExcelReports;

public class ListOfGuardiansExcelReport : ExcelReportBase
{
    public static string NameOfReport;

    /// <summary>
    /// Holds the caller's list by reference, so changes made to it before export appear in the
    /// report.
    /// </summary>
    private readonly List<PupilViewModel> _pupilViewModels;

    public ListOfGuardiansExcelReport(List<PupilViewModel> pupilViewModels)
    {
        _pupilViewModels = pupilViewModels;
    }

    public override string ReportName
    {
        get { return "List of guardians"; }
    }

    protected override void GenerateExcelReport(string filename)
    {
        var grid = new GridControl { AutoGenerateColumns = AutoGenerateColumnsMode.None };
        // Each FieldName must match a property name on GuardianViewModel, and each Header is the
        // column title shown in the sheet.
        grid.Columns.Add(new GridColumn { FieldName = "LastName", Header = "Surname", Width = new GridColumnWidth(200) });
        grid.Columns.Add(new GridColumn { FieldName = "Name", Header = "Other names", Width = new GridColumnWidth(250) });
        grid.Columns.Add(new GridColumn { FieldName = "Gender", Header = "Gender", Width = new GridColumnWidth(60) });
        grid.Columns.Add(new GridColumn { FieldName = "DateOfBirth", Header = "Date of Birth", Width = new GridColumnWidth(65) });
        grid.Columns.Add(new GridColumn { FieldName = "LetterGreeting", Header = "Title", Width = new GridColumnWidth(60) });
        grid.Columns.Add(new GridColumn { FieldName = "Phone", Header = "Mobile number", Width = new GridColumnWidth(100) });
        grid.Columns.Add(new GridColumn { FieldName = "EMail", Header = "Email", Width = new GridColumnWidth(150) });
        grid.Columns.Add(new GridColumn { FieldName = "Role", Header = "Relationship", Width = new GridColumnWidth(100) });
        grid.Columns.Add(new GridColumn { FieldName = "PupilFullname", Header = "Pupil name", Width = new GridColumnWidth(250) });
        var tableView = new TableView
        {
            AutoWidth = true,
            AllowBestFit = true,
            BestFitMode = BestFitMode.AllRows,
            PrintAutoWidth = true
        };
        // Pupils with no guardians add no rows, and a guardian listed under two pupils appears
        // once for each.
        var guardianViewModels = new List<GuardianViewModel>();
        foreach (var pupilViewModel in _pupilViewModels)
            guardianViewModels.AddRange(pupilViewModel.Guardians);
        grid.View = tableView;
        grid.ItemsSource = guardianViewModels;
        // The grid is never shown, so layout is forced here, letting BestFitColumns measure real
        // rows.
        tableView.InvalidateVisual();
        tableView.UpdateLayout();
        tableView.BestFitColumns();
        // TextExportMode.Value writes raw cell values rather than display text, and the sheet
        // takes the report's name.
        tableView.ExportToXlsx(filename, new XlsxExportOptions(TextExportMode.Value, false, true)
        {
            ExportMode = XlsxExportMode.SingleFilePageByPage,
            SheetName = ReportName
        });
    }
}
