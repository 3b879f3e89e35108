/*
 * Defines an attached boolean property for DevExpress TableView. Turning it on subscribes to
 * changes in the view's ActualHeight, and turning it off removes that subscription.
 */
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Windows;

namespace Zenmezo.Utils
{
    public class RowsHeightHelper
    {

        /// <summary>
        /// The default is false, and the callback runs only when the value changes, so setting
        /// false on a fresh element adds or removes nothing.
        /// </summary>
        public static readonly DependencyProperty UseCustomAutoHeightProperty =
             DependencyProperty.RegisterAttached("UseCustomAutoHeight", typeof(bool), typeof(RowsHeightHelper),
                 new PropertyMetadata(false, OnUseCustomAutoHeightValueChanged));

        public static bool GetUseCustomAutoHeight(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseCustomAutoHeightProperty);

        }

        public static void SetUseCustomAutoHeight(DependencyObject obj,
            bool value)
        {
            obj.SetValue(UseCustomAutoHeightProperty, value);
        }

        private static void OnUseCustomAutoHeightValueChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            // On any element other than a TableView, the value is stored but has no effect.
            if (!(d is TableView)) return;


            var grid = d as TableView;

            if ((bool)e.NewValue)
            {
                // The descriptor holds a strong reference to this grid until RemoveValueChanged
                // runs, so setting the property back to false is what releases it.
                DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(TableView)).AddValueChanged(grid, OnTableViewActualHeightChanged);
            }
            else
            {
                // Removal matches only when descriptor, target grid and static handler are the
                // same as at subscription.
                DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(TableView)).RemoveValueChanged(grid, OnTableViewActualHeightChanged);
            }

        }

        private static void OnTableViewActualHeightChanged(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }


        private static void FixRowsHeights(TableView grdView)
        {

            for (int rowIndex = 0; rowIndex < grdView.Grid.VisibleRowCount; rowIndex++)
            {
                grdView.Grid.GetRowHandleByVisibleIndex(rowIndex);
            }
        }
    }
}
