/*
 * Turns the user's choice in the excused-status filter into the absences view model's filter
 * criteria, then broadcasts that the filter changed. The view model comes from the control's
 * DataContext. A null ExcusedTypes stands for no restriction. Otherwise it holds the chosen items
 * as ExcusedModel values.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using Zenmezo.Events.Absences;
using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Absences.Base;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views.FilterControls
{
    /// <summary>
    /// Interaction logic for AbsenceExcusedSelectionControl.xaml
    /// </summary>
    public partial class AbsenceExcusedSelectionControl : UserControl
    {
        public AbsenceExcusedSelectionControl()
        {
            InitializeComponent();
        }

        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            IAbsencesViewModel ViewModel = this.DataContext as IAbsencesViewModel;
            // If the selection is not held as a List<object>, this gives null, and the code below
            // clears the filter.
            List<object> selectedItems = ViewModel.SelectedExcusedFilterItems as List<object>;

            // No selection, or exactly three selected items, clears the filter; for example two
            // selected items produce a two-element ExcusedTypes list.
            if (selectedItems == null || selectedItems.Count == 0 || selectedItems.Count == 3)
            {
                ViewModel.FilterCriteria.ExcusedTypes = null;
            }
            else
            {
                ViewModel.FilterCriteria.ExcusedTypes = new List<ExcusedModel>();
                foreach (object item in selectedItems)
                {
                    // Any selected item that is not an ExcusedModel makes this cast throw.
                    ViewModel.FilterCriteria.ExcusedTypes.Add((ExcusedModel)item);
                }

            }
            // The criteria are updated before the event is sent, so receivers read the new
            // ExcusedTypes.
            Messenger.Default.Send(new AbsencesFilterUpdatedEvent(ViewModel));
        }
    }
}
