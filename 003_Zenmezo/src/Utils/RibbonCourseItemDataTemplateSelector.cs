/*
 * Picks the popup template for each ribbon course entry from the entry's runtime type, looking it
 * up by resource key from the DevExpress BarSubItem hosting it. Outside a BarSubItem, and for
 * types with no branch, it returns no template.
 */
using DevExpress.Xpf.Bars;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Utils
{
    public class RibbonCourseItemDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any container other than a BarSubItem gets null, because the lookups below need its
            // resources.
            if (!(container is BarSubItem popupContainer))
            {
                return null;
            }
            if (item is RibbonCourseItemCreateNew)
            {
                // FindResource throws ResourceNotFoundException when no resource has the key,
                // while a resource that isn't a DataTemplate becomes null through the as cast.
                return popupContainer.FindResource("createNewCoursePopupContent") as DataTemplate;
            }
            if (item is RibbonCourseItemSelectCourse)
            {
                return popupContainer.FindResource("selectCoursePopupContent") as DataTemplate;
            }
            if (item is RibbonCourseItemSeparator)
            {
                return popupContainer.FindResource("separatorPopupContent") as DataTemplate;
            }
            if (item is RibbonCourseItemDelete)
            {
                return popupContainer.FindResource("deletePopupContent") as DataTemplate;
            }
            if (item is RibbonCourseItemDoArchive)
            {
                return popupContainer.FindResource("doArchivePopupContent") as DataTemplate;
            }
            if (item is RibbonCourseItemUndoArchive)
            {
                return popupContainer.FindResource("undoArchivePopupContent") as DataTemplate;
            }
            if (item is RibbonArchivedCourses)
            {
                return popupContainer.FindResource("archivedCoursesPopupContent") as DataTemplate;
            }
            // A plain RibbonCourseItem, or any object of another type, gets no template.
            return null;
        }
    }
}
