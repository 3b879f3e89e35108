/*
 * Lets the user choose a task status filter from a three-entry list box and publish it. The list
 * entries and the Statuses array are parallel, so a selected index maps straight to a status value
 * and back. Replacing CurrentFilterCriteria moves the selection to the matching entry. The filter
 * button writes the chosen status into that criteria object and sends it, with the DataContext,
 * through the default messenger.
 */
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
            // Entry order matters: entry i stands for Statuses[i]; entry 0 (Undefined) means no status.
            StatusListBox.ItemsSource = new List<string> { string.Empty, Strings.TaskStatusOpened, Strings.TaskStatusClosed };
        }

        /// <summary>
        /// Parallel to the list box entries set in the constructor; reordering one without the
        /// other maps selections to the wrong status.
        /// </summary>
        private static readonly int[] Statuses = { DataAccess.Entities.TaskStatus.Undefined, DataAccess.Entities.TaskStatus.Open, DataAccess.Entities.TaskStatus.Finished };

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as TaskStatusSelectionControl;
            if (control == null) return;

            // A status value selects its entry; with no status the empty entry is chosen.
            var index = (control.CurrentFilterCriteria?.Status != null) ? System.Array.IndexOf(Statuses, control.CurrentFilterCriteria.Status.Value) : 0;
            // Null criteria clear the selection entirely. For example, Status Finished gives index
            // 2, the closed entry, while a status missing from Statuses gives -1 and also clears
            // the selection.
            if (control.CurrentFilterCriteria == null)
            {
                control.StatusListBox.SelectedIndex = -1;
            }
            else
            {
                control.StatusListBox.SelectedIndex = index;
            }
        }

        /// <summary>
        /// With nothing selected SelectedIndex is -1, which Math.Max raises to 0, so no selection
        /// also stores Undefined; CurrentFilterCriteria must be set.
        /// </summary>
        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            // The empty entry stores Undefined, which the repository and the filter panel treat as no status.
            CurrentFilterCriteria.Status = Statuses[System.Math.Max(StatusListBox.SelectedIndex, 0)];

            // Receivers get the same criteria instance that was just changed, paired with this
            // control's DataContext.
            Messenger.Default.Send(new TaskFilterContext(DataContext, CurrentFilterCriteria));
        }
    }
} 
