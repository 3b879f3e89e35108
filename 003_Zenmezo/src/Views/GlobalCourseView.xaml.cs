/*
 * Pupil list view for a course: it hands itself to the CourseViewModel set as its data context and
 * selects the first pupil when the sorted list has entries. Messenger broadcasts drive it. A
 * PupilContext message makes the list re-apply the current pupil through an edit and commit. An
 * EmptyReportContext message moves focus into the last-name box. The IWorkspaceView members pass
 * new-row queries on to PupilViewControl.
 */
using Zenmezo.ViewModels;
using DevExpress.Mvvm;
using Singletons;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace Zenmezo.Views
{
    public partial class GlobalCourseView : UserControl, IWorkspaceView
    {
        public GlobalCourseView()
        {
            InitializeComponent();

            // This is wired before any data context arrives, so the first assignment reaches
            // DataContextChangedMethod, including one made through IWorkspaceView.DataContext.
            DataContextChanged += DataContextChangedMethod;

            // CascadeListBoxIndex sends PupilContext itself, so this handler also runs on every
            // initial selection.
            Messenger.Default.Register<PupilContext>(this, m => RefreshSelectedPupil());
            Messenger.Default.Register<EmptyReportContext>(this, m => this.LastNameTextBox.Focus());

        }

        private void DataContextChangedMethod(object sender, DependencyPropertyChangedEventArgs e)
        {
            var listCollectionView = this.PupilList.ItemsSource as ListCollectionView;
            var viewModel = e.NewValue as CourseViewModel;
            if (viewModel != null)
            {
                viewModel.CurrentView = this;
                // When the current list holds any entry, the first row (index 0) is selected.
                if(viewModel.SortedPupils.Count > 0)
                {
                    CascadeListBoxIndex(listCollectionView, 0);
                }
            }
           
        }

        private void RefreshSelectedPupil()
        {
            var viewModel = this.DataContext as CourseViewModel;
            if (viewModel == null || viewModel.CurrentPupilViewModel == null)
            {
                return;
            }

            IEditableCollectionView items = this.PupilList.Items;
            if (items == null)
            {
                return;
            }

            // Editing and then committing the unchanged item makes the collection view re-evaluate
            // it, so sorting and filtering pick up changed values without rebuilding the list.
            items.EditItem(viewModel.CurrentPupilViewModel);
            items.CommitEdit();
        }
        
        private void CascadeListBoxIndex(ListCollectionView listCollectionView, int snIndex)
        {
            // The message goes out before the selection is set, and it is sent even when nothing
            // ends up selected.
            Messenger.Default.Send<PupilContext>(new PupilContext());

            if (listCollectionView != null)
            {
                if (listCollectionView.Count > 0)
                {
                    this.PupilList.SelectedIndex = snIndex;

                }
                
            }
        }

        private void PupilInputPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.LastNameTextBox.Visibility == System.Windows.Visibility.Visible)
            {
                this.LastNameTextBox.Focus();
            }

            // The storyboard plays only when the panel turns visible, not when it hides.
            if ((bool)e.NewValue == true)
            {
                var storyboard = (Storyboard) this.FindResource("PupilInputStoryBoard");
                storyboard.Begin(this);
            }
        }

        private void lastNameText_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                this.FirstNameTextBox.Focus();

                // Marking Enter as handled stops it from reaching other handlers once focus has
                // moved to the first-name box.
                e.Handled = true;
            }
        }

        public bool IsNewItemRowVisible
        {
            get { return this.PupilViewControl.IsNewItemRowVisible; }
        }

        public HidingNewRow HidingNewRow()
        {
            return this.PupilViewControl.HidingNewRow();
        }

        public void HideVisibleNewRow()
        {
            this.PupilViewControl.HideVisibleNewRow();
        }

        object IWorkspaceView.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
