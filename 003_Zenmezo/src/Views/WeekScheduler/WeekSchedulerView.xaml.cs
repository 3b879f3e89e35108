/*
 * VisualTreeHelperUtil walks the visual tree upward to find an element that matches a predicate.
 * WeekSchedulerView keeps three ScrollViewers in step: vertical scrolling of the content is copied
 * to the side, side scrolling is copied back to the content, and horizontal content scrolling is
 * applied to the header. The mouse wheel over the left side scrolls the content. On Unloaded the
 * view calls OnClosed on a WeekSchedulerViewModel DataContext, and the print menu item sends a
 * PrintReportMessage through the DevExpress Messenger.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.WeekScheduler;

namespace Zenmezo.Views.WeekScheduler
{
	public static class VisualTreeHelperUtil
	{
		/// <summary>
		/// Tests only ancestors, never o itself, and returns null if o is not a Visual or the root
		/// is passed without a match.
		/// </summary>
		public static DependencyObject GetParent(DependencyObject o, Func<DependencyObject,bool> matchFunction)
		{
			DependencyObject parent = o;

			if (!(parent is Visual))
			{
				return null;
			}

			bool Match;
			do
			{
				parent = VisualTreeHelper.GetParent(parent);

				if (parent == null)
				{
					return null;
				}

				Match = matchFunction(parent);
			}
			while (!Match);

			return parent;
		}

		/// <summary>
		/// Gets the element itself or the nearest parent in the visual tree that
		/// matches the predicate. Once a ComboBox or TextBox is encountered, the
		/// search stops and null will be returned.
		/// </summary>
		public static DependencyObject GetParentOrItem(DependencyObject o, Func<DependencyObject,bool> matchFunction)
		{
			DependencyObject parent = o;

			if (!(parent is Visual) || parent is TextBox || parent is ComboBox)
				return null;

			// Reaching the root also returns null, because a null parent fails the Visual test.
			while (true)
			{
				if (parent != null)
					if (matchFunction(parent))
						break;

				parent = VisualTreeHelper.GetParent(parent);

				if (!(parent is Visual) || parent is TextBox || parent is ComboBox)
					return null;
			}

			return parent;
		}
	}

	/// <summary>
	/// Interaction logic for WeekSchedulerView.xaml
	/// </summary>
	public partial class WeekSchedulerView : UserControl, IWorkspaceView
	{
		public WeekSchedulerView()
		{
			this.InitializeComponent();
			this.Unloaded += OnWeekSchedulerViewUnloaded;
		}

		void OnWeekSchedulerViewUnloaded(object sender, RoutedEventArgs e)
		{
			if (DataContext is WeekSchedulerViewModel)
			{
				var viewModel = DataContext as WeekSchedulerViewModel;
				viewModel.OnClosed();
			}

		}

		private void listbox_MouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void ListBox_KeyDown(object sender, KeyEventArgs e)
		{
			return;
		}

		private void ContentScrollScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// ScrollChanged bubbles up from ScrollViewers nested in the content, so only events
			// raised by contentScroll itself are handled.
			if (!Equals(e.OriginalSource, contentScroll))
			{
				return;
			}

			if (Math.Abs(e.VerticalChange) > EpsilonScroll)
			{
				// The echo through SideScrollScrollChanged sets contentScroll to the offset it
				// already has, so the two handlers stop after one round.
				sideScroll.ScrollToVerticalOffset(contentScroll.VerticalOffset);
			}

			if (Math.Abs(e.HorizontalChange) > EpsilonScroll)
			{
				// Moves the header by the same delta from its own offset: if the content moves 40
				// right, the header moves 40 from wherever it is.
				headerScroll.ScrollToHorizontalOffset(headerScroll.HorizontalOffset + e.HorizontalChange);
			}
		}

		private void SideScrollScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			if (!Equals(e.OriginalSource, sideScroll))
			{
				return;
			}

			if (Math.Abs(e.VerticalChange) > EpsilonScroll)
			{
				contentScroll.ScrollToVerticalOffset(sideScroll.VerticalOffset);
			}
		}

		private void LeftSideMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Only the sign of Delta counts: each wheel event moves three lines, whatever its
			// size, and a Delta of 0 does nothing.
			if (e.Delta > 0)
			{
				contentScroll.LineUp();
				contentScroll.LineUp();
				contentScroll.LineUp();
			}

			if (e.Delta < 0)
			{
				contentScroll.LineDown();
				contentScroll.LineDown();
				contentScroll.LineDown();
			}
		}

		/// <summary>
		/// Always false; HidingNewRow returns default and HideVisibleNewRow does nothing, so this
		/// view reports no new-item row.
		/// </summary>
		public bool IsNewItemRowVisible
		{
			get { return false; }
		}

		public HidingNewRow HidingNewRow()
		{
			return default(HidingNewRow);
		}

		public void HideVisibleNewRow()
		{
		}


		/// <summary>
		/// Left at its default of 0, so any nonzero change passes the checks in the scroll
		/// handlers.
		/// </summary>
		private static double EpsilonScroll;

		private void PrintMenuItem_OnClick(object sender, RoutedEventArgs e)
		{
			Messenger.Default.Send(new PrintReportMessage());
		}

		/// <summary>
		/// Forwards to the element's own DataContext, so setting it through the interface rebinds
		/// the view.
		/// </summary>
		object IWorkspaceView.DataContext
		{
			get { return this.DataContext; }
			set { this.DataContext = value; }
		}
	}
}
