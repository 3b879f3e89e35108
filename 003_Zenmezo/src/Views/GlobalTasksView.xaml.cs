/*
 * Task panel view that serves IWorkspaceView, passing new-row questions to TaskPanel and
 * DataContext straight to the control.
 */
using Zenmezo.ViewModels;
using Singletons;
using DevExpress.Mvvm;
using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views
{
    public partial class GlobalTasksView : UserControl, IWorkspaceView
    {
        public GlobalTasksView()
        {
            InitializeComponent();

        }

        public bool IsNewItemRowVisible
        {
            get
            {
                return this.TaskPanel.IsNewItemRowVisible;
            }
        }

        public HidingNewRow HidingNewRow()
        {
            // Unlike the visibility check, this row comes from the static
            // NewTaskRowViewModel.FindAddableRow, not from TaskPanel.
            return NewTaskRowViewModel.FindAddableRow();
        }

        public void HideVisibleNewRow()
        {
            // The hide request is passed on only while a new row is visible.
            if (this.TaskPanel.IsNewItemRowVisible)
            {
                this.TaskPanel.HideVisibleNewRow();
            }
        }

        object IWorkspaceView.DataContext
        {
            get
            {
                return this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
