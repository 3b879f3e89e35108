/*
 * Contract for a workspace view bound to a data context that can manage a new-item row.
 */
using System.Windows;
using Zenmezo.ViewModels;

namespace Zenmezo.Views
{
    public interface IWorkspaceView
    {
        object DataContext { get; set; }

        bool IsNewItemRowVisible { get; }

        /// <summary>
        /// Reports the outcome of hiding the new row as a HidingNewRow value.
        /// </summary>
        HidingNewRow HidingNewRow();
        void HideVisibleNewRow();
    }
}
