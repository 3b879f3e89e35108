// Stand-in for DevExpress.Xpf.Bars and DevExpress.Xpf.Ribbon (DevExpress WPF Bars/Ribbon): bar items, links and
// containers as plain WPF elements holding their settings and events; no menus or ribbons are drawn.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public BarItemLink Link { get; }
    }

    public class BarItemLinkControl : Control
    {
    }

    public class BarCheckItemLinkControl : BarItemLinkControl
    {
    }

    public class BarItemLinkControlLoadedEventArgs : RoutedEventArgs
    {
        public BarItemLinkControlLoadedEventArgs(BarItemLinkControl linkControl)
        {
            LinkControl = linkControl;
        }

        public BarItemLinkControl LinkControl { get; }
    }

    public class BarItemLink : FrameworkContentElement
    {
        /// <summary>
        /// Never raised in this stub, as no link controls are created; DevExpress raises it once a
        /// link's control has loaded.
        /// </summary>
        public event EventHandler<BarItemLinkControlLoadedEventArgs> LinkControlLoaded;

        public string BarItemName { get; set; }

        public BarItem Item { get; internal set; }
    }

    public class BarStaticItemLink : BarItemLink
    {
    }

    public class BarEditItemLink : BarItemLink
    {
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public class BarSubItemLink : BarItemLink
    {
    }

    public class BarSplitButtonItemLink : BarItemLink
    {
    }

    public class BarItemLinkCollection : ObservableCollection<BarItemLink>
    {
    }

    public class BarItemCollection : ObservableCollection<BarItem>
    {
    }

    public abstract class BarItem : FrameworkContentElement
    {
        public BarItem()
        {
            Links.Add(new BarItemLink { Item = this });
        }

        /// <summary>
        /// Never raised in this stub, and Command is never executed, since no item is drawn to be
        /// clicked; in DevExpress a click raises ItemClick and runs Command with CommandParameter.
        /// </summary>
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(BarItem), new PropertyMetadata(null));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public BarItemLinkCollection Links { get; } = new BarItemLinkCollection();

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(System.Windows.Input.ICommand), typeof(BarItem), new PropertyMetadata(null));

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(BarItem), new PropertyMetadata(null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(BarEditItem), new PropertyMetadata(null));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }
    }

    public class BarStaticItem : BarItem
    {
    }

    public class BarLinkContainerItem : BarItem
    {
    }

    public class ToolbarListItem : BarItem
    {
    }

    public class BarSubItem : BarItem
    {
        public static readonly DependencyProperty ItemLinksSourceProperty = DependencyProperty.Register(
            "ItemLinksSource", typeof(System.Collections.IEnumerable), typeof(BarSubItem), new PropertyMetadata(null));

        public System.Collections.IEnumerable ItemLinksSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemLinksSourceProperty); }
            set { SetValue(ItemLinksSourceProperty, value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        public DataTemplateSelector ItemTemplateSelector { get; set; }
    }

    public class BarSplitButtonItem : BarItem
    {
        public object PopupControl { get; set; }
    }

    public class PopupControlContainer : ContentControl
    {
        /// <summary>
        /// Does nothing in this stub; in DevExpress it closes the popup that holds the container.
        /// </summary>
        public void ClosePopup()
        {
        }
    }

    [ContentProperty("Items")]
    public class PopupMenu : FrameworkContentElement
    {
        public BarItemCollection Items { get; } = new BarItemCollection();
    }

    [ContentProperty("Items")]
    public class ToolBarControl : Control
    {
        public BarItemCollection Items { get; } = new BarItemCollection();

        public bool AllowCustomizationMenu { get; set; } = true;

        public bool AllowQuickCustomization { get; set; } = true;

        public bool ShowDragWidget { get; set; } = true;
    }

    public class BarManager : ContentControl
    {
        /// <summary>
        /// Only stored here, so right-clicking the element opens nothing; in DevExpress the
        /// attached PopupMenu is shown as the element's context menu.
        /// </summary>
        public static readonly DependencyProperty DXContextMenuProperty = DependencyProperty.RegisterAttached(
            "DXContextMenu", typeof(PopupMenu), typeof(BarManager), new PropertyMetadata(null));

        public static PopupMenu GetDXContextMenu(UIElement element)
        {
            return (PopupMenu)element.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(UIElement element, PopupMenu value)
        {
            element.SetValue(DXContextMenuProperty, value);
        }

        public BarItemCollection Items { get; } = new BarItemCollection();
    }
}

namespace DevExpress.Xpf.Ribbon
{
    using DevExpress.Xpf.Bars;

    public class DXRibbonWindow : Window
    {
    }

    [ContentProperty("Pages")]
    public class RibbonPageCategory : FrameworkContentElement
    {
        public ObservableCollection<RibbonPage> Pages { get; } = new ObservableCollection<RibbonPage>();
    }

    [ContentProperty("Groups")]
    public class RibbonPage : FrameworkContentElement
    {
        public string Caption { get; set; }

        public ObservableCollection<RibbonPageGroup> Groups { get; } = new ObservableCollection<RibbonPageGroup>();
    }

    [ContentProperty("ItemLinks")]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public string Caption { get; set; }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    [ContentProperty("Categories")]
    public class RibbonControl : Control
    {
        public ObservableCollection<RibbonPageCategory> Categories { get; } = new ObservableCollection<RibbonPageCategory>();
    }

    public class RibbonStatusBarControl : Control
    {
        public BarItemLinkCollection LeftItemLinks { get; } = new BarItemLinkCollection();

        public BarItemLinkCollection RightItemLinks { get; } = new BarItemLinkCollection();
    }
}
