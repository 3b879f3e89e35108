/*
 * Base class for Excel reports. CreateExcelReport asks the user for a target .xlsx path. Only when
 * a non-blank path was confirmed does it hand that path to the subclass's GenerateExcelReport,
 * which writes the file.
 */
using Microsoft.Win32;

namespace Zenmezo.Reports.ExcelReports {
    public abstract class ExcelReportBase {
        public abstract string ReportName { get; }
        public static double SmallColumnWidth;
        public static double MiddleColumnWidth;
        public static double Middle2ColumnWidth;
        public static double LargeColumnWidth;

        protected abstract void GenerateExcelReport(string filename);

        protected ExcelReportBase() {
        }

        public void CreateExcelReport() {
            var saveFileDialog = new SaveFileDialog {
                FileName = ReportName,
                DefaultExt = ".xlsx",
                Filter = "Excel-Dateien (.xlsx)|*.xlsx"
            };

            // Show save file dialog box
            var result = saveFileDialog.ShowDialog();

            // Process save file dialog box results
            if (result != true) {
                // ShowDialog returns bool?, so a cancelled or closed dialog (false or null) leaves
                // here without ever calling the subclass.
                return;
            }
            var filename = saveFileDialog.FileName;
            if (string.IsNullOrWhiteSpace(filename)) {
                return;
            }
            GenerateExcelReport(filename);
        }
    }
}
