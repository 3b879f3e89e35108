/*
 * Code-behind for the absences grid. It hands its grid control to whichever absences view model
 * becomes the DataContext and saves modified rows through that model when a cell editor closes. It
 * republishes the current filter when the excused column changes and closes or collapses the
 * new-absence row when the grid's current row moves. It also opens combo and date popups as soon
 * as those editors appear and turns Up/Down into spin steps inside a spin editor. A messenger
 * event closes any open editor when the view is activated.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using Zenmezo.Events.Absences;
using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Absences.Base;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Keyboard = System.Windows.Input.Keyboard;

namespace Zenmezo.Views.Absences
{
    public partial class AbsenceViewControl
    {
        public AbsenceViewControl()
        {
            InitializeComponent();

            // Registers with the default messenger using this control as recipient, so each
            // activation event closes whatever cell editor is open.
            Messenger.Default.Register<AbsencesViewActivatedEvent>(this, x => HandleAbsencesViewActivatedEvent());
            DataContextChanged += OnDataContextChanged;
        }

        private void HandleAbsencesViewActivatedEvent()
        {
            AbsencesTableView.HideEditor();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old model is detached before the new one is attached, so a replaced model no
            // longer refers to this control's grid.
            if (e.OldValue is IAbsencesViewModel oldViewModel)
                oldViewModel.GridControl = null;

            if (e.NewValue is IAbsencesViewModel newViewModel)
                newViewModel.GridControl = AbsencesGrid;
        }

        private void absencesTableView_HiddenEditor(object sender, EditorEventArgs e)
        {
            if (e.Row is AbsenceItemViewModel viewModel)
            {
                // Only rows flagged as modified are sent to UpdateAbsence; closing an editor
                // without changes saves nothing.
                if (viewModel.IsModified)
                {
                    if (DataContext is IAbsencesViewModel absencesViewModel)
                    {
                        absencesViewModel.UpdateAbsence(viewModel);
                    }
                }
            }
        }

        private void GridControl_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Posting commits the value being edited to the row before any filter event is sent.
            if (sender is TableView view)
                view.PostEditor();

            // Only the excused column triggers AbsencesFilterUpdatedEvent, carrying the model's
            // current criteria and the model itself.
            if (e.Column.FieldName == nameof(AbsenceItemViewModel.IsExcused))
            {
                if (DataContext is IAbsencesViewModel context)
                    Messenger.Default.Send(new AbsencesFilterUpdatedEvent(context.FilterCriteria, context));
            }
        }

        private void AbsencesGridControl_OnCurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            if (e.NewItem is AbsenceItemViewModel && DataContext is IAbsencesViewModel viewModel)
            {
                // When the new-absence row is open and the user moves to an existing row, the row
                // is closed through its command if allowed; otherwise a collapse request is
                // broadcast instead.
                if (viewModel.IsNewRowVisible)
                {
                    if (viewModel.NewAbsenceRowViewModel.CloseCommand.CanExecute(null))
                        viewModel.NewAbsenceRowViewModel.CloseCommand.Execute(null);

                    else
                        Messenger.Default.Send(new CollapseNewAbsenceRowRequest());
                }
            }
        }

        private void AbsencesTableView_OnShownEditor(object sender, EditorEventArgs e)
        {
            if (e.Editor is DevExpress.Xpf.Editors.ComboBoxEdit combo)
            {
                combo.ShowPopup();
                // Returns once the combo popup is shown, since no further editor type needs
                // checking.
                return;
            }

            if (e.Editor is DevExpress.Xpf.Editors.DateEdit datePicker)
            {
                datePicker.ShowPopup();
            }
        }

        private void AbsencesGridControl_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is not GridControl gridControl) return;
            if (gridControl.View is not TableView tableView) return;
            // Any key without an active spin editor goes to the base handling unchanged.
            if (tableView.ActiveEditor is not DevExpress.Xpf.Editors.SpinEdit spinEdit)
            {
                base.OnPreviewKeyDown(e);
                return;
            }

            // Up and Down step the spin value and are marked handled, so the key is not passed on
            // to the grid's own handling.
            if (e.Key == Key.Down)
            {
                spinEdit.SpinDown();
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                spinEdit.SpinUp();
                e.Handled = true;
            }
        }
    }
}
