/*
 * Runs the code-behind for an options page that edits subjects and subject areas in DevExpress
 * grids. While the page is loaded it listens through the Messenger for item-added messages,
 * selects the new row, scrolls to it and opens its name editor. It also checks that names are not
 * blank, turns new lookup text into area groups and renumbers subject positions by name when a
 * Remark cell is clicked. It opens a subjects options window that shares the same view model. On
 * unload it stops listening and detaches the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using Zenmezo.Extensions;
using Zenmezo.Messages;
using Zenmezo.ViewModels;

namespace Zenmezo.Dialogs.Options
{
    /// <summary>
    /// MarksOptionUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class MarksOptionUserControl : UserControl
    {
        public MarksOptionUserControl()
        {
            InitializeComponent();
            // Registered on each load, as the Unloaded handler unregisters whenever the options'
            // tab control takes the page away.
            Loaded += (sender, e) => Messenger.Default.Register<MarksOptionItemAddedMessage>(this, OnMessage);
        }

        /// <summary>
        /// Chooses the grid by the item's runtime type, so any other item type is ignored.
        /// </summary>
        private void OnMessage(MarksOptionItemAddedMessage obj)
        {
            if (obj.Item is SubjectItemViewModel subject)
            {
                ScrolIntoItemAndShowEditor(SubjectsTableView, subject, SubjectNameColumn);
            }
            else if (obj.Item is SubjectAreaItemViewModel subjectArea)
            {
                ScrolIntoItemAndShowEditor(DefaultAreasTableView, subjectArea, SubjectAreaNameColumn);
            }
        }

        /// <summary>
        /// The row is made current and scrolled into view at once, while choosing the column and
        /// opening the editor wait at Background priority. That way they run only after the
        /// higher-priority work queued by the scroll has been processed.
        /// </summary>
        private void ScrolIntoItemAndShowEditor(TableView tableView, object obj, GridColumn gridColumn)
        {
            var grid = tableView.Grid;
            grid.CurrentItem = obj;
            tableView.ScrollIntoView(obj);
            Dispatcher.BeginInvoke(new Action(() =>
            {
                grid.CurrentColumn = gridColumn;
                tableView.ShowEditor();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Text typed into the lookup is handed to the view model as a new area group. Blank or
        /// whitespace text, or a DataContext that is not a MarksOptionViewModel, adds nothing.
        /// </summary>
        private void LookUpEdit_ProcessNewValue(DependencyObject sender, DevExpress.Xpf.Editors.ProcessNewValueEventArgs e)
        {
            if (sender is LookUpEdit)
            {
                var newValue = e.DisplayText;
                if (string.IsNullOrWhiteSpace(newValue))
                    return;
                if (!(DataContext is MarksOptionViewModel vm))
                    return;
                vm.AddNewAreaGroup(newValue);
            }
        }
        /// <summary>
        /// This pairs with the registration in the Loaded handler, so messages stop arriving while
        /// the page is not loaded. Clearing DataContext detaches every binding from the view model.
        /// </summary>
        private void MarksOptionUserControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister<MarksOptionItemAddedMessage>(this);
            DataContext = null;
        }

        /// <summary>
        /// Posting the editor on each change writes the value to the row right away, instead of
        /// waiting for the editor to close.
        /// </summary>
        private void SubjectAreaTableView_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (sender is TableView tableView)
            {
                tableView.PostEditor();
            }
        }

        /// <summary>
        /// Empty or whitespace names are rejected with an error on the cell, and so is any value
        /// that is not a string.
        /// </summary>
        private void SubjectNameColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.Value as string))
            {
                e.ErrorContent = "信息完整合法";
                e.IsValid = false;
                e.Handled = true;

            }
            if (!(DataContext is MarksOptionViewModel vm))
                return;
            if (vm.SelectedSubjectArea == null)
                return;
            // Only the current area selects the group named like the edited subject; then every
            // area's group list is refreshed.
            vm.SelectedSubjectArea.SelectAreaGroup(e.Value as string);
            vm.RefreshAreaGroups();
        }
        /// <summary>
        /// Subject cells get the same select-all-on-edit behaviour as the default areas grid.
        /// </summary>
        private void SubjectsTableView_OnShownEditor(object sender, EditorEventArgs e)
        {
            DefaultAreasTableView_OnShownEditor(sender, e);
        }

        /// <summary>
        /// SelectAll waits at Background priority so it runs after the work queued while the editor
        /// is being shown, and typing then replaces the whole text.
        /// </summary>
        private void DefaultAreasTableView_OnShownEditor(object sender, EditorEventArgs e)
        {
            if (sender is TableView tableView)
            {
                if (tableView.ActiveEditor is DevExpress.Xpf.Editors.TextEdit textEdit)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        textEdit.SelectAll();
                    }), System.Windows.Threading.DispatcherPriority.Background);
                }
            }
        }

        private void SubjectAreaNameColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.Value as string))
            {
                e.ErrorContent = "信息完整合法";
                e.IsValid = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The hit test uses the original source because the sender is the view itself. Only a
        /// press on a data cell of the Remark column starts the renumbering.
        /// </summary>
        private void SubjectsTableView_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is TableView tableView)
            {
                var hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);
                if (hitInfo.HitTest == TableViewHitTest.RowCell)
                {
                    if (hitInfo.Column?.FieldName == "Remark")
                    {
                        // 按照名称重新排序
                        ReOrderBySortOrder();
                    }
                }
            }

        }

        /// <summary>
        /// Nothing is reordered unless the DataContext is a MarksOptionViewModel.
        /// </summary>
        private void ReOrderBySortOrder()
        {
            if (DataContext is MarksOptionViewModel vm)
            {
                var items = SubjectsGrid.GetDataItems<SubjectItemViewModel>();
                // Sorting uses the default comparer on Name, so equal names keep their grid order
                // and each subject gets a distinct Position starting at 1, e.g. three subjects
                // become 1, 2, 3.
                var orderItems = from item in items 
                       orderby item.Name
                          select item;
                int index = 1;
                foreach (var subjectItemViewModel in orderItems)
                {
                    subjectItemViewModel.Position = index++;
                }
                // The grid is refreshed after all Position values are set so it re-sorts once
                // instead of per item.
                SubjectsGrid.RefreshData();
            }
        }

        /// <summary>
        /// The modal window gets this page's view model, so edits made in it act on the same data;
        /// ShowDialog blocks until the window closes.
        /// </summary>
        private void CalculateOptionsButton_Click(object sender, RoutedEventArgs e)
        {
            var window = new SubjectsOptionsWindow();
            var vm = DataContext as MarksOptionViewModel;
            window.DataContext = vm;
            
            window.ShowDialog();
        }
    }
}
