// Stand-in for DevExpress.Xpf.Grid.TableView and its view bases (DevExpress WPF Grid): a plain Control holding the
// view's settings, focus and events; ExportToXlsx writes the grid's columns and rows to a real xlsx file (ClosedXML).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ClosedXML.Excel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(
            "AllowEditing", typeof(bool), typeof(DataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register(
            "FocusedRowHandle", typeof(int), typeof(DataViewBase), new PropertyMetadata(0, (d, e) =>
            {
                var view = (DataViewBase)d;
                view.FocusedRowChanged?.Invoke(view, new FocusedRowChangedEventArgs(
                    view.DataControl?.GetRow((int)e.OldValue), view.DataControl?.GetRow((int)e.NewValue)));
            }));

        ColumnBase focusedColumn;

        public event EventHandler<FocusedRowChangedEventArgs> FocusedRowChanged;

        public event EventHandler<FocusedColumnChangedEventArgs> FocusedColumnChanged;

        public event EventHandler<EditorEventArgs> ShownEditor;

        public event EventHandler<EditorEventArgs> HiddenEditor;

        public event EventHandler<GridMenuEventArgs> ShowGridMenu;

        public DataControlBase DataControl { get; internal set; }

        public bool AllowEditing
        {
            get { return (bool)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        public int FocusedRowHandle
        {
            get { return (int)GetValue(FocusedRowHandleProperty); }
            set { SetValue(FocusedRowHandleProperty, value); }
        }

        public ColumnBase FocusedColumn
        {
            get { return focusedColumn; }
            set
            {
                var oldColumn = focusedColumn;
                focusedColumn = value;
                if (oldColumn != value)
                    FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(oldColumn, value));
            }
        }

        public BaseEdit ActiveEditor { get; protected set; }

        /// <summary>
        /// Opens no editor, so ActiveEditor stays null, whereas DevExpress activates the focused
        /// cell's editor.
        /// </summary>
        public void ShowEditor()
        {
        }

        /// <summary>
        /// HideEditor and CloseEditor both just clear ActiveEditor; in DevExpress only CloseEditor
        /// saves the edited value.
        /// </summary>
        public void HideEditor()
        {
            ActiveEditor = null;
        }

        public void CloseEditor()
        {
            ActiveEditor = null;
        }

        /// <summary>
        /// Always reports success, whereas DevExpress returns false when the edited value fails
        /// validation.
        /// </summary>
        public bool PostEditor()
        {
            return true;
        }

        public void MoveNextRow()
        {
            MoveFocusedRow(FocusedRowHandle + 1);
        }

        public void MoveFocusedRow(int visibleIndex)
        {
            if (DataControl != null && visibleIndex >= 0 && visibleIndex < DataControl.VisibleRowCount)
                FocusedRowHandle = visibleIndex;
        }

        /// <summary>
        /// Scrolls nothing, unlike DevExpress, which brings the row into view.
        /// </summary>
        public void ScrollIntoView(object row)
        {
        }

        public void ExportToXlsx(string filePath)
        {
            ExportToXlsx(filePath, new XlsxExportOptions());
        }

        /// <summary>
        /// This uses ClosedXML instead of the DevExpress export engine: one header row, then one
        /// row per grid row over the visible columns. Only SheetName, ShowGridLines and
        /// TextExportMode are read.
        /// </summary>
        public void ExportToXlsx(string filePath, XlsxExportOptions options)
        {
            var grid = (GridControl)DataControl;
            var columns = grid.Columns.Where(column => column.Visible).ToList();
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add(string.IsNullOrEmpty(options.SheetName) ? "Sheet1" : options.SheetName);
                sheet.ShowGridLines = options.ShowGridLines;
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = Convert.ToString(columns[c].Header ?? columns[c].FieldName);
                    // Pixel widths become Excel character widths at 7 px each, so 140 becomes 20.
                    if (columns[c].Width.Value > 0)
                        sheet.Column(c + 1).Width = columns[c].Width.Value / 7d;
                }
                for (int r = 0; r < grid.VisibleRowCount; r++)
                {
                    for (int c = 0; c < columns.Count; c++)
                        sheet.Cell(r + 2, c + 1).Value = ToCellValue(grid.GetCellValue(r, columns[c]), options.TextExportMode);
                }
                workbook.SaveAs(filePath);
            }
        }

        static XLCellValue ToCellValue(object value, TextExportMode mode)
        {
            if (value == null)
                return Blank.Value;
            if (mode == TextExportMode.Text)
                return Convert.ToString(value);
            switch (value)
            {
                case bool boolean:
                    return boolean;
                case DateTime date:
                    return date;
                case TimeSpan time:
                    return time;
                case string text:
                    return text;
                case Enum _:
                    return value.ToString();
                case IConvertible number when number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal:
                    return Convert.ToDouble(value);
                default:
                    return Convert.ToString(value);
            }
        }
    }

    public abstract class GridViewBase : DataViewBase
    {
        static readonly DependencyPropertyKey VisibleColumnsPropertyKey = DependencyProperty.RegisterReadOnly(
            "VisibleColumns", typeof(IList<GridColumn>), typeof(GridViewBase), new PropertyMetadata(null));

        public static readonly DependencyProperty VisibleColumnsProperty = VisibleColumnsPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(
            "ShowGroupPanel", typeof(bool), typeof(GridViewBase), new PropertyMetadata(true));

        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;

        public event EventHandler<InitNewRowEventArgs> InitNewRow;

        public event EventHandler<ShowingEditorEventArgs> ShowingEditor;

        public event EventHandler<GridRowValidationEventArgs> ValidateRow;

        public GridControl Grid
        {
            get { return (GridControl)DataControl; }
        }

        public IList<GridColumn> VisibleColumns
        {
            get { return Grid?.Columns.Where(column => column.Visible).ToList() ?? new List<GridColumn>(); }
        }

        public bool ShowGroupPanel
        {
            get { return (bool)GetValue(ShowGroupPanelProperty); }
            set { SetValue(ShowGroupPanelProperty, value); }
        }

        public ReadOnlyObservableCollection<GridColumn> GroupedColumns { get; } =
            new ReadOnlyObservableCollection<GridColumn>(new ObservableCollection<GridColumn>());
    }

    public class TableView : GridViewBase
    {
        /// <summary>Declared for handlers bound to it; the stand-in groups no rows, so it is never raised.</summary>
        public event EventHandler<RowAllowEventArgs> GroupRowExpanding;

        public bool AutoWidth { get; set; }

        public bool AllowBestFit { get; set; }

        public BestFitMode BestFitMode { get; set; }

        public bool PrintAutoWidth { get; set; }

        public double RowMinHeight { get; set; }

        public double HeaderPanelMinHeight { get; set; }

        public double FixedLineWidth { get; set; }

        public NewItemRowPosition NewItemRowPosition { get; set; }

        public IList<GridColumn> FixedNoneVisibleColumns
        {
            get { return VisibleColumns; }
        }

        public IList<GridColumn> FixedLeftVisibleColumns
        {
            // Always empty, because the stub fixes no columns to the left.
            get { return new List<GridColumn>(); }
        }

        /// <summary>
        /// Resizes nothing, unlike DevExpress.
        /// </summary>
        public void BestFitColumns()
        {
        }

        /// <summary>
        /// Ignores its argument and reports the focused row and column with HitTest None, whereas
        /// DevExpress works out what the element lies over.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject d)
        {
            return new TableViewHitInfo(TableViewHitTest.None, FocusedRowHandle, FocusedColumn as GridColumn);
        }
    }
}
