/*
 * Applies the absence category filter chosen in a popup. The filter button closes the popup,
 * copies the selected categories into the view model's filter criteria and broadcasts a
 * RefreshAbsencesFilterMessage carrying the view model and those criteria.
 */
namespace Zenmezo.Views.FilterControls
{
    #region

    using System.Collections.Generic;

    using GalaSoft.MvvmLight.Messaging;

    using System.Windows.Controls;
    using System.Windows;

    using DevExpress.Xpf.Editors;

    using Zenmezo.Helpers;
    using Zenmezo.ViewModels;
    using Zenmezo.Messages;
    using Zenmezo.ViewModels.Absences;

    #endregion

    /// <summary>
    /// Interaction logic for AbsenceCategorySelectionControl.xaml
    /// </summary>
    public partial class AbsenceCategorySelectionControl : UserControl
    {
        public AbsenceCategorySelectionControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The DataContext must be an AbsencesViewModel whose SelectedCategories is a
        /// List&lt;object&gt; of FilterCategoryViewModel items; null criteria categories mean no
        /// category restriction.
        /// </summary>
        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            PopupHelper.CloseFilterPopup(this);

            // apply selected categories
            var absenceViewModel = (this.DataContext as AbsencesViewModel);
            var lb = (absenceViewModel.SelectedCategories as List<object>);
            if (lb.Count == 0 || lb.Count == 4) // no selection or all selected
            {
                absenceViewModel.FilterCriteria.AbsenceCategories = null;
            }
            else
            {
                // Copying into a new list keeps later changes to the selection list from altering
                // the criteria that were sent.
                absenceViewModel.FilterCriteria.AbsenceCategories = new List<FilterCategoryViewModel>();
                foreach(FilterCategoryViewModel li in lb)
                {
                    absenceViewModel.FilterCriteria.AbsenceCategories.Add(li);
                }
            }
            Messenger.Default.Send(new RefreshAbsencesFilterMessage(absenceViewModel, absenceViewModel.FilterCriteria));
        }
    }
}
