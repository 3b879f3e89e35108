// Stand-in for DevExpress.Data, DevExpress.XtraGrid, DevExpress.Utils and DevExpress.XtraPrinting types
// (DevExpress Data/Printing libraries) that the grid stand-in and its callers use.
using System;
using System.Reflection;

namespace DevExpress.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public static class AssemblyHelper
    {
        public static Uri GetResourceUri(Assembly assembly, string path)
        {
            return new Uri(string.Format("pack://application:,,,/{0};component/{1}", assembly.GetName().Name, path.TrimStart('/')));
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public enum TextExportMode
    {
        Value,
        Text
    }

    public enum XlsxExportMode
    {
        SingleFile,
        SingleFilePageByPage,
        DifferentFiles
    }

    public class XlsxExportOptions
    {
        public XlsxExportOptions()
        {
        }

        public XlsxExportOptions(TextExportMode textExportMode, bool showGridLines, bool exportHyperlinks)
        {
            TextExportMode = textExportMode;
            ShowGridLines = showGridLines;
            ExportHyperlinks = exportHyperlinks;
        }

        public TextExportMode TextExportMode { get; set; }

        public bool ShowGridLines { get; set; }

        public bool ExportHyperlinks { get; set; }

        public XlsxExportMode ExportMode { get; set; }

        public string SheetName { get; set; }
    }
}

namespace DevExpress.Printing.Utils
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Charts.ChartDebugUtils
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Mvvm.POCO
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Mvvm.DataAnnotations
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Mvvm.Native
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Mvvm.UI.Interactivity
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Xpf.NavBar
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Xpf.Printing
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Xpf.Grid.TreeList
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
namespace DevExpress.Xpf.Editors.Popups
{
    // Only the namespace is imported by the program; this marker makes it exist.
    public static class NamespaceMarker
    {
    }
}
