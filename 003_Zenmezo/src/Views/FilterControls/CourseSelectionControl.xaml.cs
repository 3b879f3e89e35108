/*
 * Sends a filter message when the filter button is clicked. The message type depends on the
 * runtime type of the DataContext, and the message is published through the default DevExpress
 * Messenger, so receivers apply the criteria the view model already holds.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using Zenmezo.ViewModels;
using Zenmezo.Views.FilterControls;
using Singletons;

namespace Zenmezo.Views.FilterControls
{
	/// <summary>
	/// Interaction logic for CourseSelectionControl.xaml
	/// </summary>
	public partial class CourseSelectionControl : UserControl
	{
        public CourseSelectionControl()
        {
            InitializeComponent();
        }

        private void DoFilter_Click(object sender, RoutedEventArgs e)
        {
            // Types are checked in order: notes, then tasks, then cockpit. A DataContext of any
            // other type, or null, sends nothing.
            if (DataContext is GlobalNotesViewModel globalNotesViewModel)
            {
                Messenger.Default.Send(new NoteFilterContext(globalNotesViewModel, globalNotesViewModel.NoteFilterCriteria));
            }
            else if (DataContext is GlobalTasksViewModel globalTasksViewModel)
            {
                Messenger.Default.Send(new TaskFilterContext(globalTasksViewModel, globalTasksViewModel.TaskFilterCriteria));
            }
            else if (DataContext is CockpitViewModel cockpitViewModel)
            {
                Messenger.Default.Send(new TaskFilterContext(cockpitViewModel, cockpitViewModel.Filter));
            }
        }
    }
}
