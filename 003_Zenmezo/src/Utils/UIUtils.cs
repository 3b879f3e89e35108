/*
 * Static WPF helpers that share no state and can be called in any order. One group walks up the
 * visual tree to test for, or return, an ancestor matching a predicate. Another searches down the
 * visual or logical tree, breadth-first, for the first matching descendant. Two date helpers pick
 * a year for a month around an April boundary and check a month, day and year triple, and one
 * method sets focus after a delay on the caller's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Zenmezo.Utils {
    public static class UIUtils {
        /// <summary>
        /// Tests the item itself first, then recurses through visual parents until the condition
        /// matches or a null parent above the root ends the walk.
        /// </summary>
        public static bool AnyParent(DependencyObject item, Func<DependencyObject, bool> condition) {
            if (item == null) {
                return false;
            }
            if (!condition(item)) {
                return AnyParent(VisualTreeHelper.GetParent(item), condition);
            }
            else {
                return true;
            }
        }
        /// <summary>
        /// Same upward walk as AnyParent, but returns the first match, which may be item itself, or
        /// null when none matches.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject item, Func<DependencyObject, bool> condition) {
            if (item == null) {
                return null;
            }
            if (!condition(item)) {
                return GetParent(VisualTreeHelper.GetParent(item), condition);
            }
            else {
                return item;
            }
        }
        /// <summary>
        /// The search is breadth-first, so all direct children are tested before any grandchild.
        /// Item itself is never tested, and the result is null when nothing matches.
        /// </summary>
        public static DependencyObject GetVisualChild(DependencyObject item, Func<DependencyObject, bool> condition) {
            if (item == null) {
                return null;
            }
            Queue<DependencyObject> branches = new Queue<DependencyObject>();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(item); i++) {
                var child = VisualTreeHelper.GetChild(item, i);

                if (condition(child)) {
                    return child;
                }
                else {
                    branches.Enqueue(child);
                }
            }

            while (branches.Count > 0) {
                var root = branches.Dequeue();

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                    var child = VisualTreeHelper.GetChild(root, i);

                    if (condition(child)) {
                        return child;
                    }
                    else {
                        branches.Enqueue(child);
                    }
                }
            }

            return null;
        }
        public static DependencyObject GetLogicalChild(DependencyObject item, Func<DependencyObject, bool> condition) {
            if (item == null) {
                return null;
            }
            Queue<DependencyObject> branches = new Queue<DependencyObject>();

            // Logical children that are not DependencyObjects reach the condition as null, so the
            // condition must accept null. Such children are never enqueued.
            foreach (var child in LogicalTreeHelper.GetChildren(item)) {
                var dependencyChild = child as DependencyObject;

                if (condition(dependencyChild)) {
                    return dependencyChild;
                }
                else if (dependencyChild != null) {
                    branches.Enqueue(dependencyChild);
                }
            }

            while (branches.Count > 0) {
                var root = branches.Dequeue();

                foreach (var child in LogicalTreeHelper.GetChildren(root)) {
                    var dependencyChild = child as DependencyObject;

                    if (condition(dependencyChild)) {
                        return dependencyChild;
                    }
                    else if (dependencyChild != null) {
                        branches.Enqueue(dependencyChild);
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Treats April to March as one span. In January to March, months 4 to 12 belong to the
        /// previous year; from April on, months 1 to 3 belong to the next year. For example, today
        /// in February of year Y with month 10 gives Y-1.
        /// </summary>
        public static int GetYearFromMonth(int month) {
            if (DateTime.Today.Month < 4) {
                if (month >= 4) {
                    return DateTime.Today.Year - 1;
                }
                return DateTime.Today.Year;
            }
            else {
                if (month < 4) {
                    return DateTime.Today.Year + 1;
                }
                return DateTime.Today.Year;
            }
        }
        public static bool IsValidDate(int month, int day, int year) {
            // Month is range-checked first because DaysInMonth throws for months outside 1 to 12.
            if (month <= 0 || month > 12) {
                return false;
            }
            if (day <= DateTime.DaysInMonth(year, month) && day > 0) {
                return true;
            }
            return false;
        }
        public static void SetFocusToItem(UIElement visualObject) {
            // Captured on the calling thread so the worker can send Focus back to that thread.
            var synchContext = SynchronizationContext.Current;

            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) => {
                // Waits two seconds off the calling thread; Send then blocks the worker until
                // Focus has run.
                System.Threading.Thread.Sleep(2000);

                synchContext.Send(x =>
                {
                    visualObject.Focus();
                }, null);
            };

            worker.RunWorkerAsync();
        }
    }
}
