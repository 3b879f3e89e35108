/*
 * Sizes the scrollable columns of a DevExpress TableView to share the width that the left-fixed
 * columns leave free. Setting the attached flag to true subscribes OnColumnsWidthChanged to
 * changes of the view's visible columns and actual width, and setting it to false removes both
 * handlers. Each change then reruns the width split, so a resize or a column being shown or hidden
 * keeps the columns filling the view.
 */
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Zenmezo.Utils
{
  /// <summary>
  /// Helper to calculate custom AutoWidth for columns in GridControl
  /// </summary>
  public class ColumnsWidthHelper
  {
    #region DataDependencyProperty

    public static readonly DependencyProperty UseCustomAutoWidthProperty =
        DependencyProperty.RegisterAttached(
            "UseCustomAutoWidth",
            typeof(bool),
            typeof(ColumnsWidthHelper),
            new UIPropertyMetadata(false, UseCustomAutoWidthChangedCallBack));

    public static bool GetUseCustomAutoWidth(DependencyObject obj)
    {
      return (bool)obj.GetValue(UseCustomAutoWidthProperty);
    }

    public static void SetUseCustomAutoWidth(DependencyObject obj, bool value)
    {
      obj.SetValue(UseCustomAutoWidthProperty, value);
    }

    /// <summary>
    /// Attaches or detaches width recalculation when the attached value flips; the default is false,
    /// but the callback only fires on an actual change.
    /// </summary>
    private static void UseCustomAutoWidthChangedCallBack(
        DependencyObject target,
        DependencyPropertyChangedEventArgs args)
    {
      // Both properties are looked up through TableView, and the handler casts the target to
      // TableView, so the flag only works when set on a TableView.
      if ((bool)args.NewValue)
      {
        DependencyPropertyDescriptor
            .FromProperty(GridViewBase.VisibleColumnsProperty,
                          typeof(TableView))
            .AddValueChanged(target, OnColumnsWidthChanged);
        DependencyPropertyDescriptor
            .FromProperty(FrameworkElement.ActualWidthProperty, typeof(TableView))
            .AddValueChanged(target, OnColumnsWidthChanged);
      }
      else
      {
        DependencyPropertyDescriptor
            .FromProperty(GridViewBase.VisibleColumnsProperty,
                          typeof(TableView))
            .RemoveValueChanged(target, OnColumnsWidthChanged);
        DependencyPropertyDescriptor
            .FromProperty(FrameworkElement.ActualWidthProperty, typeof(TableView))
            .RemoveValueChanged(target, OnColumnsWidthChanged);
      }
    }

    #endregion

    private static void OnColumnsWidthChanged(object dependencyidob, EventArgs e)
    {
      var view = (TableView)dependencyidob;

      // With no unfixed columns, there is nothing to share out, and returning here also avoids
      // dividing by zero below.
      if (view.FixedNoneVisibleColumns.Count == 0)
        return;

      // Example: left-fixed columns of 120 and 80, a FixedLineWidth of 2, plus the constant 4 give
      // 206; in a view 1000 wide, 794 remains, so two unfixed columns get 397 each.
      double fixedWidth = view.FixedLeftVisibleColumns.Sum(column => column.ActualWidth) +
                          view.FixedLineWidth + 4;
      var gridNonFixedWidth = view.ActualWidth - fixedWidth;
      var unFixedWidth = gridNonFixedWidth / view.FixedNoneVisibleColumns.Count;

      foreach (var column in view.FixedNoneVisibleColumns)
      {
        // A column never goes below its MinWidth, so when the view is narrow the columns can
        // together be wider than the free space.
        column.Width = unFixedWidth > column.MinWidth
            ? unFixedWidth
            : column.MinWidth;
      }
    }
  }
}
