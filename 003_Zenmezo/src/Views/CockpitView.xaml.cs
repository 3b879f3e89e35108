/*
 * Hosts the cockpit workspace. It reports and hides the task control's new-item row for
 * IWorkspaceView callers, keeps the side scrollers in step with the main content scroller, and
 * trims the context menus of schedule items. A mouse wheel turn on the left side drives
 * contentScroller, and its ScrollChanged handler then mirrors each change onto verticalScroller
 * and contentHorizontalScroller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zenmezo.ViewModels;
using System.Windows.Input;
using Zenmezo.DataAccess;
using Zenmezo.Views.WeekScheduler;
using Singletons;

namespace Zenmezo.Views
{
    /// <summary>
    /// Interaktionslogik für CockpitView.xaml
    /// </summary>
    public partial class CockpitView : UserControl, IWorkspaceView
    {
        /// <summary>
        /// Reads the live state of taskControl; the view keeps no copy of its own.
        /// </summary>
        public bool IsNewItemRowVisible
        {
            get { return taskControl.IsNewItemRowVisible; }
        }
        /// <summary>
        /// Delegates to a static lookup on NewTaskRowViewModel and uses no state of this view.
        /// </summary>
        public HidingNewRow HidingNewRow()
        {
            return NewTaskRowViewModel.FindAddableRow();
        }

        public void HideVisibleNewRow()
        {
            // Checks first, so the row is switched off only while it is showing.
            if (taskControl.IsNewItemRowVisible)
                taskControl.SetNewItemRowVisibility(false);
        }

        /// <summary>
        /// Scroll changes of zero are not mirrored to the side scrollers.
        /// </summary>
        static double EpsilonScroll = 0;

        public CockpitView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the content three lines per wheel event in the wheel's direction, whatever the
        /// size of Delta; a Delta of 0 scrolls nothing.
        /// </summary>
        private void LeftSideMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                contentScroller.LineUp();
                contentScroller.LineUp();
                contentScroller.LineUp();
            }
            if (e.Delta < 0)
            {
                contentScroller.LineDown();
                contentScroller.LineDown();
                contentScroller.LineDown();
            }
        }

        private void ContentScrollScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // ScrollChanged bubbles up from nested scroll viewers, so only changes raised by
            // contentScroller itself are mirrored.
            if (!Equals(e.OriginalSource, contentScroller)) return;
            // A vertical change of 60 moves verticalScroller by 60 too; a change of 40 moves it by
            // 40.
            if (Math.Abs(e.VerticalChange) > EpsilonScroll)
                verticalScroller.ScrollToVerticalOffset(
                    verticalScroller.VerticalOffset + e.VerticalChange);
            // Horizontal changes are added the same way: a change of -25 moves
            // contentHorizontalScroller 25 to the left.
            if (Math.Abs(e.HorizontalChange) > EpsilonScroll)
                contentHorizontalScroller.ScrollToHorizontalOffset(
                    contentHorizontalScroller.HorizontalOffset + e.HorizontalChange);
        }

        /// <summary>
        /// Rebuilds visibility on each opening. Items whose header text equals
        /// Properties.Resources.snippet_error_internal_error are shown, and every other item is
        /// collapsed. Any sender that is not a ScheduleItemView with a menu gets Handled set, which
        /// stops the menu from opening.
        /// </summary>
        private void FrameworkElement_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var view = sender as ScheduleItemView;
            if (view != null && view.ContextMenu != null && view.ContextMenu.Items != null)
            {
                foreach (var item in view.ContextMenu.Items.Cast<UIElement>())
                {
                    var menuItem = item as MenuItem;
                    if (menuItem != null && menuItem.Header != null)
                    {
                        if (menuItem.Header.ToString() == Properties.Resources.snippet_error_internal_error)
                            menuItem.Visibility = Visibility.Visible;
                        else
                            item.Visibility = Visibility.Collapsed;
                    }
                    else
                        item.Visibility = Visibility.Collapsed;
                }
            }
            else
                e.Handled = true;
        }
    }
}
