// Stand-in for the event arguments of DevExpress.Xpf.Grid (DevExpress WPF Grid), with the members handlers read.
using System;
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public CurrentItemChangedEventArgs(object oldItem, object newItem)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; }

        public object NewItem { get; }
    }

    public class ItemsSourceChangedEventArgs : RoutedEventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public object OldItemsSource { get; }

        public object NewItemsSource { get; }
    }

    public class CustomColumnSortEventArgs : RoutedEventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2)
        {
            Column = column;
            Value1 = value1;
            Value2 = value2;
        }

        public GridColumn Column { get; }

        public object Value1 { get; }

        public object Value2 { get; }

        public int Result { get; set; }
    }

    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumnDataEventArgs(GridColumn column, int listSourceRowIndex, bool isGetData, object value)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            IsGetData = isGetData;
            Value = value;
        }

        public GridColumn Column { get; }

        public int ListSourceRowIndex { get; }

        public bool IsGetData { get; }

        public bool IsSetData
        {
            get { return !IsGetData; }
        }

        public object Value { get; set; }
    }

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }
    }

    public class InitNewRowEventArgs : RowEventArgs
    {
        public InitNewRowEventArgs(int rowHandle)
            : base(rowHandle, null)
        {
        }
    }

    public class CellValueChangedEventArgs : RowEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, object row, GridColumn column, object value, object oldValue)
            : base(rowHandle, row)
        {
            Column = column;
            Value = value;
            OldValue = oldValue;
        }

        public GridColumn Column { get; }

        public object Value { get; }

        public object OldValue { get; }
    }

    public class EditorEventArgs : RowEventArgs
    {
        public EditorEventArgs(int rowHandle, object row, GridColumn column, FrameworkElement editor)
            : base(rowHandle, row)
        {
            Column = column;
            Editor = editor;
        }

        public GridColumn Column { get; }

        public FrameworkElement Editor { get; }
    }

    public class ShowingEditorEventArgs : RowEventArgs
    {
        public ShowingEditorEventArgs(int rowHandle, object row, GridColumn column)
            : base(rowHandle, row)
        {
            Column = column;
        }

        public GridColumn Column { get; }

        public bool Cancel { get; set; }
    }

    public class GridRowValidationEventArgs : RowEventArgs
    {
        public GridRowValidationEventArgs(int rowHandle, object row, object value)
            : base(rowHandle, row)
        {
            Value = value;
        }

        public object Value { get; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }
    }

    public class GridCellValidationEventArgs : GridRowValidationEventArgs
    {
        public GridCellValidationEventArgs(int rowHandle, object row, GridColumn column, object value)
            : base(rowHandle, row, value)
        {
            Column = column;
        }

        public GridColumn Column { get; }
    }

    public class FocusedRowChangedEventArgs : RoutedEventArgs
    {
        public FocusedRowChangedEventArgs(object oldRow, object newRow)
        {
            OldRow = oldRow;
            NewRow = newRow;
        }

        public object OldRow { get; }

        public object NewRow { get; }
    }

    public class FocusedColumnChangedEventArgs : RoutedEventArgs
    {
        public FocusedColumnChangedEventArgs(ColumnBase oldColumn, ColumnBase newColumn)
        {
            OldColumn = oldColumn;
            NewColumn = newColumn;
        }

        public ColumnBase OldColumn { get; }

        public ColumnBase NewColumn { get; }
    }

    public class RowAllowEventArgs : RowEventArgs
    {
        public RowAllowEventArgs(int rowHandle, object row)
            : base(rowHandle, row)
        {
        }

        public bool Allow { get; set; } = true;
    }

    public enum GridMenuType
    {
        Column,
        RowCell,
        GroupPanel,
        TotalSummary
    }

    public class RowHandle
    {
        public RowHandle(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    public class RowData : DependencyObject
    {
        public RowData(DataViewBase view, object row, int rowHandle)
        {
            View = view;
            Row = row;
            RowHandle = new RowHandle(rowHandle);
        }

        public DataViewBase View { get; }

        public object Row { get; }

        public RowHandle RowHandle { get; }
    }

    public class GridCellMenuInfo
    {
        public GridCellMenuInfo(RowData row, ColumnBase column)
        {
            Row = row;
            Column = column;
        }

        public RowData Row { get; }

        public ColumnBase Column { get; }
    }

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, object menuInfo, FrameworkElement targetElement)
        {
            MenuType = menuType;
            MenuInfo = menuInfo;
            TargetElement = targetElement;
        }

        public GridMenuType MenuType { get; }

        public object MenuInfo { get; }

        public FrameworkElement TargetElement { get; }
    }

    public enum TableViewHitTest
    {
        None,
        Row,
        RowCell,
        ColumnHeader,
        ColumnHeaderPanel
    }

    public class TableViewHitInfo
    {
        public TableViewHitInfo(TableViewHitTest hitTest, int rowHandle, GridColumn column)
        {
            HitTest = hitTest;
            RowHandle = rowHandle;
            Column = column;
        }

        public TableViewHitTest HitTest { get; }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public bool InRow
        {
            get { return HitTest == TableViewHitTest.Row || HitTest == TableViewHitTest.RowCell; }
        }
    }
}
