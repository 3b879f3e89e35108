// Stand-in for DevExpress.Xpf.Grid.GridColumn / ColumnBase and GridColumnWidth (DevExpress WPF Grid):
// the column's settings, kept as plain properties.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Only plain numbers parse here, read with the invariant culture, so "*" throws
    /// FormatException, though DevExpress column widths also accept star sizing.
    /// </summary>
    [TypeConverter(typeof(GridColumnWidthConverter))]
    public struct GridColumnWidth
    {
        public GridColumnWidth(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static implicit operator GridColumnWidth(double value)
        {
            return new GridColumnWidth(value);
        }

        public static implicit operator double(GridColumnWidth width)
        {
            return width.Value;
        }
    }

    public class GridColumnWidthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string text
                ? new GridColumnWidth(double.Parse(text, CultureInfo.InvariantCulture))
                : base.ConvertFrom(context, culture, value);
        }
    }

    public abstract class ColumnBase : FrameworkContentElement
    {
        public string FieldName { get; set; }

        public object Header { get; set; }

        public double MinWidth { get; set; }

        /// <summary>
        /// This just echoes Width, unlike DevExpress, which reports the rendered width.
        /// </summary>
        public double ActualWidth
        {
            get { return Width.Value; }
        }

        public bool ReadOnly { get; set; }

        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public BindingBase DisplayMemberBinding { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        public HorizontalAlignment HorizontalHeaderContentAlignment { get; set; }

        public UnboundColumnType UnboundType { get; set; }

        public ColumnSortMode SortMode { get; set; }

        public GridColumnWidth Width { get; set; }
    }

    public class GridColumn : ColumnBase
    {
        public DefaultBoolean ShowGroupedColumn { get; set; }
    }

    public class GridColumnHeader : System.Windows.Controls.ContentControl
    {
    }
}
