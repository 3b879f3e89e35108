using DevExpress.Mvvm;

using Zenmezo.DataAccess.Entities;
using Zenmezo.Events.Absences;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Absences.Base;

using Singletons;

using System.Windows;
using System.Windows.Controls;

namespace Zenmezo.Views.FilterControls
{
  /// <summary>
  /// Interaction logic for PupilSelectionControl.xaml
  /// Defines the <see cref="PupilSelectionControl" />
  /// </summary>
  public partial class PupilSelectionControl
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="PupilSelectionControl" /> class.
    /// </summary>
    public PupilSelectionControl()
    {
      InitializeComponent();
    }

    /// <summary>
    ///   Handles the Click event of the DoFilter control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
    private void DoFilter_Click(object sender, RoutedEventArgs e)
    {
      // Layout is forced first, so pending bindings in the list settle before the filter is read.
      UpdateLayout();

      // The order of the checks matters. A DataContext matching several types sends only the first
      // matching message.
      if (DataContext is IAbsencesViewModel)
      {
        var context = DataContext as IAbsencesViewModel;
        Messenger.Default.Send(new AbsencesFilterUpdatedEvent(context.FilterCriteria, context));
        return;
      }

      var viewModel = DataContext as GlobalNotesViewModel;
      if (viewModel != null)
      {
        Messenger.Default.Send(new NoteFilterContext(viewModel, viewModel.Filter));
        return;
      }

      var data = DataContext as GlobalTasksViewModel;
      if (data != null)
      {
        Messenger.Default.Send(new TaskFilterContext(data, data.TaskFilterCriteria));
        return;
      }

      // The cockpit sends task filter messages, the same as the tasks view. Any other DataContext
      // sends nothing.
      var cockpitViewModel = DataContext as CockpitViewModel;
      if (cockpitViewModel != null)
      {
        Messenger.Default.Send(new TaskFilterContext(cockpitViewModel, cockpitViewModel.Filter));
      }
    }
  }
}
