using DevExpress.Mvvm;

using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Wrappers;

using Singletons;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Zenmezo.Views.FilterControls
{
  /// <summary>
  /// Interaction logic for EvaluationSelectionControl.xaml
  /// Defines the <see cref="EvaluationSelectionControl" />
  /// </summary>
  public partial class EvaluationSelectionControl
  {
    /// <summary>
    /// Defines the ShowPupilAndCourseProperty
    /// </summary>
    public static readonly DependencyProperty ShowPupilAndCourseProperty = DependencyProperty.Register(
      "ShowPupilAndCourse", typeof(bool),
      typeof(EvaluationSelectionControl),
      new UIPropertyMetadata(false));

    /// <summary>
    /// Defines the CurrentFilterCriteriaProperty
    /// </summary>
    public static readonly DependencyProperty CurrentFilterCriteriaProperty = DependencyProperty.Register(
      "CurrentFilterCriteria", typeof(Zenmezo.ViewModels.NoteFilterCriteria),
      typeof(EvaluationSelectionControl),
      new UIPropertyMetadata(null, OnFilterCriteriaChanged));

    /// <summary>
    ///   Initializes a new instance of the <see cref="EvaluationSelectionControl" /> class.
    /// </summary>
    public EvaluationSelectionControl()
    {
      InitializeComponent();
    }

    /// <summary>
    ///   Lists the evaluations and preselects those the new criteria already contain.
    /// </summary>
    private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (EvaluationSelectionControl)d;
      control.EvaluationListBox.ItemsSource = ZenmezoService.Instance.AllEvaluationItems;
      control.EvaluationListBox.SelectedItems.Clear();
      foreach (var item in ZenmezoService.Instance.AllEvaluationItems.Where(item => control.CurrentFilterCriteria?.Evaluations.Contains(item.Evaluation.Value) == true))
        control.EvaluationListBox.SelectedItems.Add(item);
    }

    /// <summary>
    ///   Handles the Click event of the DoFilter control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
    private void DoFilter_Click(object sender, RoutedEventArgs e)
    {
      // The criteria list is rebuilt from scratch, so grades deselected since the last click are
      // dropped. This fails when CurrentFilterCriteria has not been bound, because its default is
      // null.
      CurrentFilterCriteria.Evaluations.Clear();
      // SelectedItems keeps the list's selection order, so the criteria list takes that order too.
      // With nothing selected, the criteria list ends up empty.
      foreach (EvaluationItem item in EvaluationListBox.SelectedItems)
      {
        CurrentFilterCriteria.Evaluations.Add(item.Evaluation.Value);
      }
      // The message carries DataContext as the sender's context, so views can tell whether the
      // filter change belongs to them. The message is sent only after the list is complete.
      Messenger.Default.Send(new NoteFilterContext(DataContext, CurrentFilterCriteria));
    }

    /// <summary>
    /// Gets or sets the ShowPupilAndCourse
    /// </summary>
    public bool ShowPupilAndCourse
    {
      get
      {
        return (bool)GetValue(ShowPupilAndCourseProperty);
      }

      set
      {
        SetValue(ShowPupilAndCourseProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the CurrentFilterCriteria
    /// </summary>
    public NoteFilterCriteria CurrentFilterCriteria
    {
      get
      {
        // The property defaults to null until a binding supplies criteria.
        return (NoteFilterCriteria)GetValue(CurrentFilterCriteriaProperty);
      }

      set
      {
        SetValue(CurrentFilterCriteriaProperty, value);
      }
    }
  }
}
