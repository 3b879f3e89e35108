// Stand-in for DevExpress.Xpf.Grid.GridControl and its data control base (DevExpress WPF Grid): a plain Control
// that holds the columns, the view and the rows of its ItemsSource (a row handle is the row's index); it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew,
        KeepOld,
        RemoveOld
    }

    /// <summary>Moves keyboard focus to the given control.</summary>
    public static class DataControlFocusHelper
    {
        public static void Focus(UIElement control)
        {
            control?.Focus();
        }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
    }

    public abstract class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            "CurrentItem", typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DataControlBase)d).CurrentItemChanged?.Invoke(d, new CurrentItemChangedEventArgs(e.OldValue, e.NewValue))));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ShowLoadingPanelProperty = DependencyProperty.Register(
            "ShowLoadingPanel", typeof(bool), typeof(DataControlBase), new PropertyMetadata(false));

        readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();

        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Nothing in this stub adds to this collection, whereas the DevExpress grid fills it with
        /// the selected rows.
        /// </summary>
        public IList SelectedItems
        {
            get { return selectedItems; }
        }

        public bool ShowLoadingPanel
        {
            get { return (bool)GetValue(ShowLoadingPanelProperty); }
            set { SetValue(ShowLoadingPanelProperty, value); }
        }

        public ColumnBase CurrentColumn { get; set; }

        /// <summary>The field the rows are sorted by (ascending), if any.</summary>
        public string DefaultSorting { get; set; }

        /// <summary>The rows of ItemsSource in list order, or sorted by DefaultSorting; a row handle is an index into it.</summary>
        protected internal IList<object> Rows
        {
            // Rows are rebuilt from ItemsSource on every read and ordered by reflection on
            // DefaultSorting. A handle is just an index here, whereas DevExpress keeps handles
            // apart from list and visible indexes.
            get
            {
                var rows = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
                return string.IsNullOrEmpty(DefaultSorting) ? rows
                    : rows.OrderBy(row => row.GetType().GetProperty(DefaultSorting)?.GetValue(row, null)).ToList();
            }
        }

        public int VisibleRowCount
        {
            get { return Rows.Count; }
        }

        public object GetRow(int rowHandle)
        {
            var rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        /// <summary>
        /// This indexes the sorted rows, unlike DevExpress, where a list index points into the
        /// source list whatever the sorting.
        /// </summary>
        public object GetRowByListIndex(int listSourceRowIndex)
        {
            return GetRow(listSourceRowIndex);
        }

        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            return visibleIndex;
        }

        public IList<T> GetDataItems<T>()
        {
            return Rows.OfType<T>().ToList();
        }

        /// <summary>
        /// Does nothing here, while DevExpress reloads the data from the source.
        /// </summary>
        public virtual void RefreshData()
        {
        }

        protected virtual void OnItemsSourceChanged(object oldValue, object newValue)
        {
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(oldValue, newValue));
        }
    }

    [ContentProperty("Columns")]
    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            "View", typeof(DataViewBase), typeof(GridControl),
            new PropertyMetadata(null, (d, e) =>
            {
                if (e.NewValue is DataViewBase view)
                    view.DataControl = (GridControl)d;
            }));

        readonly GridColumnCollection columns = new GridColumnCollection();

        /// <summary>
        /// Never raised here, whereas DevExpress raises it for columns with a custom sort mode.
        /// </summary>
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public event EventHandler<GridColumnDataEventArgs> CustomUnboundColumnData;

        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }

        public GridColumnCollection Columns
        {
            get { return columns; }
        }

        public DataViewBase View
        {
            get { return (DataViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public object GetFocusedRow()
        {
            return View == null ? CurrentItem : GetRow(View.FocusedRowHandle);
        }

        public object GetCellValue(int rowHandle, GridColumn column)
        {
            if (column.UnboundType != Data.UnboundColumnType.Bound)
            {
                // Only the get side is raised, and the row handle is passed in the list source
                // index slot.
                var args = new GridColumnDataEventArgs(column, rowHandle, true, null);
                CustomUnboundColumnData?.Invoke(this, args);
                return args.Value;
            }
            return GetCellValue(rowHandle, column.FieldName);
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            object value = GetRow(rowHandle);
            foreach (var name in (fieldName ?? string.Empty).Split('.'))
            {
                if (value == null)
                    return null;
                value = value.GetType().GetProperty(name)?.GetValue(value, null);
            }
            return value;
        }

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            var row = GetRow(rowHandle);
            var property = row?.GetType().GetProperty(fieldName);
            property?.SetValue(row, value, null);
        }
    }
}
