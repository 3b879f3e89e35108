using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zenmezo.ViewModels;
using DevExpress.Mvvm;
using Singletons;


namespace Zenmezo.Views.FilterControls
{
    /// <summary>
    /// Interaction logic for TaskStatusSelectionControl.xaml
    /// </summary>
    public partial class TaskStatusSelectionControl : UserControl
    {

        #region Dependency property

        public static readonly DependencyProperty ShowPupilAndCourseProperty =
            DependencyProperty.Register("ShowPupilAndCourse", typeof(bool), typeof(TaskStatusSelectionControl), new UIPropertyMetadata(false));

        public static readonly DependencyProperty CurrentFilterCriteriaProperty = DependencyProperty.Register(
            "CurrentFilterCriteria",
            typeof(TaskFilterCriteria),
            typeof(TaskStatusSelectionControl),
            new UIPropertyMetadata(null, OnFilterCriteriaChanged));

        public bool ShowPupilAndCourse
        {
            get { return (bool)GetValue(ShowPupilAndCourseProperty); }
            set { SetValue(ShowPupilAndCourseProperty, value); }
        }

        public TaskFilterCriteria CurrentFilterCriteria
        {
            get => (TaskFilterCriteria)GetValue(CurrentFilterCriteriaProperty);
            set => SetValue(CurrentFilterCriteriaProperty, value);
        }

        #endregion

        public TaskStatusSelectionControl()
        {
            InitializeComponent();
            // Entry order matters: entry 0 means no status, and every other entry sits one above
            // its status value.
            StatusListBox.ItemsSource = new List<string> { string.Empty, DataAccess.Constants.UntaskTaskDescr, DataAccess.Constants.UntilTimeTaskDescr };
        }

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TaskStatusSelectionControl;
            if (control == null) return;

            // A status value maps to status + 1, so 1 selects entry 2; with no status the Untask
            // entry at index 1 is chosen.
            var index = (control.CurrentFilterCriteria?.Status != null) ? control.CurrentFilterCriteria.Status.Value + 1 : 1;
            if (control.CurrentFilterCriteria == null)
            {
                // With no criteria object the list shows nothing selected.
                control.StatusListBox.SelectedIndex = -1;
            }
            else
            {
                control.StatusListBox.SelectedIndex = index;
            }
        }

        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            if (StatusListBox.SelectedIndex == 0)
            {
                // The empty entry stores -1, which the filter panel then shows as no status.
                CurrentFilterCriteria.Status = -1;
            }
            else
            {
                // Reverses the offset used when selecting: entry 2 stores status 1.
                CurrentFilterCriteria.Status = StatusListBox.SelectedIndex - 1;
            }

            Messenger.Default.Send(new TaskFilterContext(DataContext, CurrentFilterCriteria));
        }
    }
} 
