// Stand-in for the DevExpress.Xpf.Core controls and helpers (DevExpress WPF Core): each control is the matching
// WPF class, with only the members the program uses.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public enum BestFitMode
    {
        Default,
        AllRows,
        VisibleRows,
        DistinctValues,
        Smart
    }

    public class DXWindow : Window
    {
    }

    public class DXExpander : Expander
    {
    }

    public class DXTabItem : TabItem
    {
    }

    public class TabControlSelectionChangingEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangingEventArgs(object oldSelectedItem, object newSelectedItem)
        {
            OldSelectedItem = oldSelectedItem;
            NewSelectedItem = newSelectedItem;
        }

        public object OldSelectedItem { get; }

        public object NewSelectedItem { get; }

        public bool Cancel { get; set; }
    }

    public class DXTabControl : TabControl
    {
        bool reverting;

        public event EventHandler<TabControlSelectionChangingEventArgs> SelectionChanging;

        public DXTabItem SelectedContainer
        {
            get { return ItemContainerGenerator.ContainerFromIndex(SelectedIndex) as DXTabItem ?? SelectedItem as DXTabItem; }
            set { SelectedItem = Items.Contains(value) ? value : ItemContainerGenerator.ItemFromContainer(value); }
        }

        public DXTabItem GetTabItem(int index)
        {
            return ItemContainerGenerator.ContainerFromIndex(index) as DXTabItem ?? Items[index] as DXTabItem;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Here SelectionChanging is raised only after WPF has already changed the selection,
            // and only when both an old and a new item exist. A Cancel puts the old item back and
            // skips the base call for the cancelled change. DevExpress raises it before the
            // selection changes.
            if (!reverting && e.RemovedItems.Count > 0 && e.AddedItems.Count > 0)
            {
                var args = new TabControlSelectionChangingEventArgs(e.RemovedItems[0], e.AddedItems[0]);
                SelectionChanging?.Invoke(this, args);
                if (args.Cancel)
                {
                    reverting = true;
                    SelectedItem = e.RemovedItems[0];
                    reverting = false;
                    return;
                }
            }
            base.OnSelectionChanged(e);
        }
    }

    public class PopupBorderControl : ContentControl
    {
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public enum ButtonParts
    {
        SystemButtonMinimize,
        SystemButtonMaximize,
        SystemButtonClose
    }

    public static class LayoutHelper
    {
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            while (child != null && !(child is T))
                child = child is Visual || child is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(child)
                    : LogicalTreeHelper.GetParent(child);
            return child as T;
        }

        public static FrameworkElement FindElementByName(FrameworkElement root, string name)
        {
            if (root == null)
                return null;
            if (root.Name == name)
                return root;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var found = FindElementByName(VisualTreeHelper.GetChild(root, i) as FrameworkElement, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
