/*
 * Code-behind for a pupil editing view that keeps its tab strip in step with the PupilViewModel
 * set as its DataContext. When the DataContext changes, the view attaches itself to the new model
 * as CurrentView, resets tab visibility, selection and focus, and detaches the old model. Adding
 * or removing a guardian runs the model's command, then recomputes which guardian tabs and remove
 * menu items are enabled, then selects a guardian tab. Outer tab changes are written back to the
 * model as CurrentTabIndex, and the task and note panels' new-item rows are reported and closed
 * for the workspace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Zenmezo.Controls;
using Zenmezo.ViewModels;
using Microsoft.Expression.Interactivity.Core;
using Singletons;

namespace Zenmezo.Views
{
	/// <summary>
	/// Interaction logic for PupilView.xaml
	/// </summary>
	public partial class PupilView : UserControl, IWorkspaceView
	{
		/// <summary>
		/// True when either the task panel or the note panel has its new-item row open.
		/// </summary>
		public bool IsNewItemRowVisible
		{
			get
			{
				if (TaskPanel.IsNewItemRowVisible)
					return true;
				return NotePanel.IsNewItemRowVisible;
			}
		}

		/// <summary>
		/// Only the task panel is checked. When it has no open new-item row, the note row's answer
		/// is returned, even if the note panel has none open either.
		/// </summary>
		public HidingNewRow HidingNewRow()
		{
			if (!TaskPanel.IsNewItemRowVisible)
				return NewNoteRowViewModel.HidingNewNoteRow();
			return NewTaskRowViewModel.FindAddableRow();
		}

		/// <summary>
		/// Each panel is checked on its own, so when both have an open row, both are asked to
		/// close.
		/// </summary>
		public void HideVisibleNewRow()
		{
			if (TaskPanel.IsNewItemRowVisible)
				TaskPanel.CloseGridNewItemRow = true;
			if (NotePanel.IsNewItemRowVisible)
				NotePanel.CloseGridNewItemRow = true;
		}

		/// <summary>
		/// Explicit interface member that reads and writes the control's own DataContext property,
		/// so setting it through IWorkspaceView behaves like setting it directly.
		/// </summary>
		object IWorkspaceView.DataContext
		{
			get { return DataContext; }
			set { DataContext = value; }
		}

		/// <summary>
		/// Starts collapsed so an empty view is never shown; the course view's IsNormalView binding
		/// then shows the view, and the DataContextChanged handler shows its tabs once a model arrives.
		/// </summary>
		public PupilView()
		{
			if (DataContext == null)
			{
				Visibility = Visibility.Collapsed;
			}
			InitializeComponent();
		}

		/// <summary>
		/// Behandelt das PreviewMouseDown-Ereignis des AddItem-Controls.
		/// </summary>
		private void AddItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// The guardian is added on mouse down, before the tab selection runs. Handled stays
			// false so the event keeps routing.
			TriggerNewClickCommand();
			e.Handled = false;
		}

		private void GeneralTabControl_OnSelectionChanging(object sender, TabControlSelectionChangingEventArgs e)
		{
			// Selecting the add tab is cancelled, so the tab works only as a button and the tab
			// chosen by SetTabFocus stays selected.
			if (Equals(e.NewSelectedItem, AddItemTabItem))
			{
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Records the shown outer tab in the model. The outer tabs start with the general tab,
		/// PupilTabIndex with the task tab, so the general tab is recorded as -1.
		/// </summary>
		private void OuterTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			PupilViewModel pupilViewModel = DataContext as PupilViewModel;
			// The Source check ignores SelectionChanged events that bubble up from nested
			// selectors. For example, outer index 2 is stored as 1.
			if (e.Source == OuterTabControl && pupilViewModel != null)
				pupilViewModel.CurrentTabIndex = OuterTabControl.SelectedIndex - 1;
		}

		private void RefreshTabVisibilities()
		{
			// Both guardian tabs start hidden and adding starts enabled, so a view without a
			// PupilViewModel keeps this state.
			PrimaryTabItem.Visibility = Visibility.Collapsed;
			SecondaryTabItem.Visibility = Visibility.Collapsed;
			AddItemTabItem.IsEnabled = true;
			PupilViewModel pupilViewModel = (DataContext as PupilViewModel);
			if (pupilViewModel == null)
			{
				return;
			}
			// With 0 or 1 guardian, no extra tab is shown and removal is disabled. With 2, the
			// primary tab shows and removal is enabled. With 3 or more, the secondary tab also
			// shows and adding is disabled.
			int count = pupilViewModel.Guardians.Count;
			if (count >= 2)
			{
				PrimaryTabItem.Visibility = Visibility.Visible;
				ActivateRemoveGuardianTool(true);
			}
			else
			{
				ActivateRemoveGuardianTool(false);
			}
			if (count >= 3)
			{
				SecondaryTabItem.Visibility = Visibility.Visible;
				AddItemTabItem.IsEnabled = false;
			}
		}

		private void ActivateRemoveGuardianTool(bool bEnable)
		{
			FirstGuardianMenuItem.IsEnabled = bEnable;
			SecondGuardianMenuItem.IsEnabled = bEnable;
			ThirdGuardianMenuItem.IsEnabled = bEnable;
		}

		private void TriggerNewClickCommand()
		{
			if (DataContext == null)
				return;
			PupilViewModel pupilViewModel = DataContext as PupilViewModel;

			if (pupilViewModel != null)
			{
				// The command runs only when CanExecute allows it, but the tabs are refreshed and
				// refocused either way.
				if (pupilViewModel.AddNewGuardianCommand.CanExecute(null))
				{
					pupilViewModel.AddNewGuardianCommand.Execute(null);
				}
			}
			RefreshTabVisibilities();
			SetTabFocus();
		}

		/// <summary>
		/// Picks the first guardian tab whose DataContext is set, trying secondary, then primary,
		/// then contacts, and falls back to the first tab.
		/// </summary>
		private void SetTabFocus()
		{
			if (SecondaryTabItem.DataContext != null)
			{
				GeneralTabControl.SelectedContainer = SecondaryTabItem;
				return;
			}
			if (PrimaryTabItem.DataContext != null)
			{
				GeneralTabControl.SelectedContainer = PrimaryTabItem;
				return;
			}
			if (ContactsTabItem.DataContext != null)
			{
				GeneralTabControl.SelectedContainer = ContactsTabItem;
				return;
			}
			GeneralTabControl.SelectedContainer = GeneralTabControl.GetTabItem(0);
		}

		private void TriggerRemoveGuardianCommand(GuardianViewModel c)
		{
			if (DataContext == null)
				return;
			PupilViewModel pupilViewModel = DataContext as PupilViewModel;

			if (pupilViewModel != null)
			{
				if (pupilViewModel.RemoveGuardianCommand.CanExecute(c))
				{
					pupilViewModel.RemoveGuardianCommand.Execute(c);
				}
			}
			RefreshTabVisibilities();
			SetTabFocus();
		}

		private void RemoveGuardianClick(object sender, RoutedEventArgs e)
		{
			var mi = sender as MenuItem;
			if (mi == null)
			{
				return;
			}

			// The menu item's DataContext is the guardian to remove. Any other context is ignored.
			var g = mi.DataContext as GuardianViewModel;
			if (g != null)
			{
				TriggerRemoveGuardianCommand(g);
			}
		}

		private void PupilContactDataTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			TextBlock tbx = sender as TextBlock;
			if (tbx != null)
			{
				if (tbx.ContextMenu != null)
				{
					// Opens the text block's context menu above it on a left click.
					tbx.ContextMenu.PlacementTarget = tbx;
					tbx.ContextMenu.Placement = PlacementMode.Top;
					tbx.ContextMenu.IsOpen = true;
				}
			}
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			e.Handled = false;
			base.OnLostFocus(e);
		}

		private void GenderEditKeyDown(object sender, KeyEventArgs e)
		{
			// M selects 0, D or F selects 1, X selects 2. O or plus steps back: from 0, (0-1+3)%3
			// gives 2. U or minus steps forward: from 2, (2+1)%3 gives 0; with no selection (-1)
			// it gives 0.
			if (e.Key == Key.M)
				GenderComboBox.SelectedIndex = 0;
			else if (e.Key == Key.D || e.Key == Key.F)
				GenderComboBox.SelectedIndex = 1;
			else if (e.Key == Key.X)
				GenderComboBox.SelectedIndex = 2;
			else if (e.Key == Key.O || e.Key == Key.Add)
				GenderComboBox.SelectedIndex = (GenderComboBox.SelectedIndex - 1 + 3) % 3;
			else if (e.Key == Key.U || e.Key == Key.Subtract)
				GenderComboBox.SelectedIndex = (GenderComboBox.SelectedIndex + 1) % 3;
		}

		private void PupilView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The tabs stay hidden until a model is present.
			OuterTabControl.Visibility = DataContext == null ? Visibility.Collapsed : Visibility.Visible;
			RefreshTabVisibilities();
			GeneralTabControl.SelectedIndex = 0;
			NameEdit.Focus();
			// The old model drops its reference to this view before the new model is attached.
			if (e.OldValue != null)
			{
				((PupilViewModel)e.OldValue).CurrentView = null;
			}
			if (e.NewValue != null)
			{
				((PupilViewModel)e.NewValue).CurrentView = this;
				// The tab this view shows is recorded for the new model too, not what an earlier view left.
				((PupilViewModel)e.NewValue).CurrentTabIndex = OuterTabControl.SelectedIndex - 1;
			}
		}
	}
}
