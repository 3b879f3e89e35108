/*
 * Shows tasks in a DevExpress grid, reloads them from the repository whenever the
 * TaskFilterCriteria dependency property is assigned, and writes edits and deletions back through
 * UnitOfWork instances. A filter change runs OnTaskFilterCriteriaChanged, which loads entities on
 * the calling thread or on a pool thread, wraps each in a TaskViewModel and replaces FilteredTasks
 * wholesale. When the grid's items source changes, a CollectionChanged subscription moves to the
 * new collection so that removing a row deletes its entity. ShowPupilAndCourse switches between a
 * general mode, with pupil and course columns, and a per-pupil mode. The new-item row follows
 * ShowNewItemRow and works with NewTaskRowViewModel and with other views through Messenger
 * messages.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Extensions;
using Zenmezo.Reports;
using Zenmezo.ViewModels;
using log4net;
using Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TaskStatus = Zenmezo.DataAccess.Entities.TaskStatus;
using Task = System.Threading.Tasks.Task;
using TaskViewModel = Zenmezo.ViewModels.TaskViewModel;

namespace Zenmezo.Views
{
    /// <summary>
    /// Interaction logic for TaskControl.xaml
    /// </summary>
    public partial class TaskControl : UserControl
    {
        public TaskControl()
        {
            InitializeComponent();
            // LoadTasksAsync is static, so this resets the loading mode for every TaskControl each
            // time one is constructed; a host that wants asynchronous loading must set it after
            // construction.
            LoadTasksAsync = false;
            // The column set-up runs for the default value too, not only when it changes.
            OnShowPupilAndCourse(this, new DependencyPropertyChangedEventArgs(ShowPupilAndCourseProperty, false, ShowPupilAndCourse));

            // In general mode a fresh default criteria object is tested instead of the bound
            // property, so the check sees an unfiltered state; in per-pupil mode the property
            // value is used, and it may still be null here.
            var filterCriteria = ShowPupilAndCourse
                ? new Zenmezo.ViewModels.TaskFilterCriteria()
                : this.TaskFilterCriteria;

            // The null test comes first because IsInitialFilter reads members of the criteria;
            // with no filter, or an initial one, the grid spans two rows of its parent Grid.
            if (filterCriteria == null || IsInitialFilter(filterCriteria))
            {
                TasksGrid.SetValue(Grid.RowSpanProperty, 2);
            }

            // Only GeneralPanelState messages whose InGeneral matches this control's mode apply;
            // for example, a general-mode control ignores messages with InGeneral false. ShowPanel
            // true shrinks the grid to one row, and false restores two.
            Messenger.Default.Register<GeneralPanelState>(this, message =>
            {
                if (message.InGeneral != ShowPupilAndCourse) return;
                TasksGrid.SetValue(Grid.RowSpanProperty, message.ShowPanel ? 1 : 2);
            });

            DataContextChanged += OnDataContextChanged;
        }

        void OnDataContextChanged(object sender,
            DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The date filter keeps its button hidden until a host shows it; a changed range shows
        /// it, and a click hides it again.
        /// </summary>
        void DateRange_OnDateRangeChanged(object sender, RoutedEventArgs e)
        {
            ((FilterControls.DateRangeSelectionControl)sender).IsDisplayed = Visibility.Visible;
        }

        /// <summary>
        /// Binds two-way by default and pushes to the source on LostFocus; the callback reloads the
        /// task list. It fires only when a new value is set, so changing members of the current
        /// criteria object does not reload by itself.
        /// </summary>
        public static readonly DependencyProperty TaskFilterCriteriaProperty = DependencyProperty.Register(
            nameof(TaskFilterCriteria),
            typeof(Zenmezo.ViewModels.TaskFilterCriteria),
            typeof(TaskControl),
            new FrameworkPropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: OnTaskFilterCriteriaChanged)
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus
            }
        );

        /// <summary>
        /// The logger is named after the declaring type, found through reflection on the current
        /// method.
        /// </summary>
        private static readonly ILog Logger =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()
                .DeclaringType);

        /// <summary>
        /// A single switch shared by all instances: true loads on a pool thread, false loads on the
        /// thread that raised the change.
        /// </summary>
        public static bool LoadTasksAsync { get; set; }

        /// <summary>
        /// Declared async void so it can serve as a property callback; callers cannot await it, and
        /// in async mode it returns to them while the query is still running. Every exception is
        /// caught inside, because an async void method has no caller that could observe one.
        /// </summary>
        private static async void OnTaskFilterCriteriaChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TaskControl control)) return;
            try
            {
                // The loading panel is shown before any other check, and the finally block hides
                // it again on every path, including the design-mode return.
                control.TasksGrid.ShowLoadingPanel = true;
                control.ThrowIfWrongControl();
                // In the designer, no lookup lists are read and no database query runs.
                if (DesignerProperties.GetIsInDesignMode(control)) return;

                // The current row is remembered so it can be selected again by Id, since reloading
                // creates new TaskViewModel instances.
                var selectedItem = control.TasksGrid.CurrentItem as TaskViewModel;
                var value = e.NewValue;
                Zenmezo.ViewModels.TaskFilterCriteria filterCriteria = value as Zenmezo.ViewModels.TaskFilterCriteria;
                // With null criteria nothing is queried and FilteredTasks keeps whatever it held
                // before.
                var tasks = new List<DataAccess.Entities.Task>();
                if (filterCriteria != null)
                {
                    // General mode includes subtasks and leaves out archived tasks; per-pupil mode
                    // does the reverse. For example, ShowPupilAndCourse false gives
                    // includeSubtasks false and includeArchived true.
                    var includeSubtasks = control.ShowPupilAndCourse;
                    var includeArchived = !control.ShowPupilAndCourse;
                    // The lookup lists are refreshed from the service singleton on every load; the
                    // custom pupil sort depends on AllPupils.
                    control.AllCourses = ZenmezoService.Instance.AllCourses;
                    control.AllPupils = ZenmezoService.Instance.AllPupils;
                    control.AllCoursesToPupils = ZenmezoService.Instance.AllCoursesToPupils;
                    if (LoadTasksAsync)
                    {
                        // Do the work in another thread to keep the UI thread responsive
                        tasks = await GetTasksAsync(filterCriteria, includeSubtasks, includeArchived)
                            .ConfigureAwait(true);
                        // ConfigureAwait(true) resumes on the captured context. The assignment is
                        // also marshalled through the application dispatcher, and that operation
                        // is awaited, so the selection is restored only after FilteredTasks holds
                        // the new list.
                        await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            control.FilteredTasks = new ObservableCollection<TaskViewModel>(
                                tasks.Select(task => new TaskViewModel(task)).ToList())));
                    }
                    else
                    {
                        // Runs the query on the current thread, which blocks the UI until the
                        // entities are loaded.
                        tasks = GetTasks(filterCriteria, includeSubtasks, includeArchived);
                        control.FilteredTasks = new ObservableCollection<TaskViewModel>(
                            tasks.Select(task => new TaskViewModel(task)).ToList());
                    }
                }

                // If the previously current task is no longer in the result, FirstOrDefault gives
                // null and the grid ends up with no current item.
                if (selectedItem != null)
                {
                    control.TasksGrid.CurrentItem =
                        control.FilteredTasks.FirstOrDefault(c => c.Id == selectedItem.Id);
                }

                // Keeps the status menu checks in line with the criteria that was just applied.
                SetMenuItemFilterSelection(control, filterCriteria);
            }
            catch (Exception exception)
            {
                // Only the message is logged; the stack trace is dropped and the grid keeps its
                // previous data.
                Logger.Error(exception.Message);
            }
            finally
            {
                if (control.TasksGrid != null)
                {
                    control.TasksGrid.ShowLoadingPanel = false;
                }
            }
        }

        /// <summary>
        /// Task.Run moves the query to a pool thread, so the UnitOfWork inside GetTasks is created
        /// and disposed on that thread.
        /// </summary>
        static async System.Threading.Tasks.Task<List<DataAccess.Entities.Task>> GetTasksAsync(
            Zenmezo.ViewModels.TaskFilterCriteria filterCriteria,
            bool includeSubtasks,
            bool includeArchived)
        {
            return await Task.Run(() =>
                GetTasks(filterCriteria, includeSubtasks, includeArchived));
        }

        /// <summary>
        /// Each call opens its own UnitOfWork. ToList forces the query to run before the using
        /// block disposes it, so callers get materialised entities.
        /// </summary>
        static List<DataAccess.Entities.Task> GetTasks(Zenmezo.ViewModels.TaskFilterCriteria filterCriteria,
            bool includeSubtasks,
            bool includeArchived)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                return unitOfWork.TaskRepository.LoadTasks(filterCriteria.PupilId,
                    filterCriteria.CourseId,
                    includeSubtasks,
                    filterCriteria.Status,
                    filterCriteria.FromDate,
                    filterCriteria.ToDate,
                    includeArchived).ToList();
            }
        }

        /// <summary>
        /// All three items are cleared before one is checked, so exactly one stays checked. Any
        /// status other than Open or Finished, Undefined included, checks the all-statuses item.
        /// Null criteria leave the checks as they were.
        /// </summary>
        static void SetMenuItemFilterSelection(TaskControl control, Zenmezo.ViewModels.TaskFilterCriteria filterCriteria)
        {
            if (control != null && filterCriteria != null)
            {
                control.OpenStatusMenuItem.IsChecked = false;
                control.FinishedStatusMenuItem.IsChecked = false;
                control.AllStatusesMenuItem.IsChecked = false;
                if (filterCriteria.Status == TaskStatus.Open)
                {
                    control.OpenStatusMenuItem.IsChecked = true;
                }
                else if (filterCriteria.Status == TaskStatus.Finished)
                {
                    control.FinishedStatusMenuItem.IsChecked = true;
                }
                else
                {
                    control.AllStatusesMenuItem.IsChecked = true;
                }
            }
        }

        public Zenmezo.ViewModels.TaskFilterCriteria TaskFilterCriteria
        {
            get { return (Zenmezo.ViewModels.TaskFilterCriteria) GetValue(TaskFilterCriteriaProperty); }
            set { SetValue(TaskFilterCriteriaProperty, value); }
        }

        /// <summary>
        /// The default is true, the general mode. The callback sets up columns only, and the
        /// constructor calls it once for the default value.
        /// </summary>
        public static readonly DependencyProperty ShowPupilAndCourseProperty = DependencyProperty.Register(
            nameof(ShowPupilAndCourse),
            typeof(bool),
            typeof(TaskControl),
            new UIPropertyMetadata(
                defaultValue: true,
                propertyChangedCallback: OnShowPupilAndCourse));

        public bool ShowPupilAndCourse
        {
            get { return(bool)GetValue(ShowPupilAndCourseProperty); }
            set { SetValue(ShowPupilAndCourseProperty, value); }
        }

        static void OnShowPupilAndCourse(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TaskControl control))
            {
                return;
            }

            // General mode shows the pupil and course columns and makes them editable; per-pupil
            // mode hides them and makes them read-only.
            control.PupilColumn.ReadOnly = !(bool) e.NewValue;
            control.CourseColumn.ReadOnly = !(bool) e.NewValue;
            control.PupilColumn.Visible = (bool) e.NewValue;
            control.CourseColumn.Visible = (bool) e.NewValue;
            // The deadline column is hidden in both modes.
            control.DeadlineColumn.Visible = false;
        }

        /// <summary>
        /// Replaced with a new collection on each load rather than edited in place, which is what
        /// moves the CollectionChanged subscription to the new list.
        /// </summary>
        public static readonly DependencyProperty FilteredTasksProperty = DependencyProperty.Register(
            "FilteredTasks",
            typeof(ObservableCollection<TaskViewModel>),
            typeof(TaskControl), new PropertyMetadata(null));

        public ObservableCollection<TaskViewModel> FilteredTasks
        {
            get { return (ObservableCollection<TaskViewModel>) GetValue(FilteredTasksProperty); }
            set { SetValue(FilteredTasksProperty, value); }
        }

        /// <summary>
        /// The criteria must not be null. In per-pupil mode the pupil and course ids are ignored.
        /// Example: general mode with PupilId set gives false; per-pupil mode with PupilId set, no
        /// dates and status Undefined gives true.
        /// </summary>
        bool IsInitialFilter(Zenmezo.ViewModels.TaskFilterCriteria filterCriteria)
        {
            var isNull =
                !ShowPupilAndCourse ? true :
                filterCriteria.PupilId != null ? false :
                filterCriteria.CourseId != null ? false :
                true;

            var noDates = filterCriteria.FromDate == null
                          && filterCriteria.ToDate == null;
            // True only when both dates are null and the status is Undefined.
            var taskStatus = noDates && filterCriteria.Status == TaskStatus.Undefined;
            return isNull && taskStatus;
        }

        void TaskDataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Menu states are only adjusted for a TableView; other views leave them unchanged.
            if (!(TasksGrid.View is TableView))
            {
                return;
            }
            
            // Enabled whenever SelectedItems is non-null, whether or not anything is selected.
            RemoveTaskMenuItem.IsEnabled = TasksGrid.SelectedItems != null;
            // While the new-item row is shown, Add is disabled unless at least one registered row
            // control can add a task. AddTask_OnClick depends on this, because its First call
            // throws when none can.
            if (ShowNewItemRow)
            {
                if (!NewTaskRowViewModel.RowControls.Keys.Any(k => k.CanAddTask()))
                {
                    AddTaskMenuItem.IsEnabled = false;
                    return;
                }
            }

            AddTaskMenuItem.IsEnabled = true;
        }

        /// <summary>
        /// Only the single SelectedItem is removed. Removing it from the source collection raises
        /// CollectionChanged, and TaskViewModelsCollectionChanged then deletes the entity from the
        /// database.
        /// </summary>
        void RemoveTask_OnClick(object sender, RoutedEventArgs e)
        {
            var task = TasksGrid.SelectedItem as TaskViewModel;
            if (task == null)
            {
                return;
            }

            var source = TasksGrid.ItemsSource as ObservableCollection<TaskViewModel>;
            if (source != null)
            {
                source.Remove(task);
            }
        }

        /// <summary>
        /// The handler is moved from the old collection to the new one, so removals from a replaced
        /// list no longer reach the database and each list gets a single subscription.
        /// </summary>
        void TasksGridControl_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            if (e.OldItemsSource != null)
            {
                var oldCollection = e.OldItemsSource as ObservableCollection<TaskViewModel>;
                if (oldCollection != null)
                {
                    oldCollection.CollectionChanged -= TaskViewModelsCollectionChanged;
                }
            }

            if (e.NewItemsSource != null)
            {
                var newCollection = e.NewItemsSource as ObservableCollection<TaskViewModel>;
                if (newCollection != null)
                {
                    newCollection.CollectionChanged += TaskViewModelsCollectionChanged;
                }
            }
        }

        void TaskViewModelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions delete anything; Reset, Replace and Move touch no data. Each
            // removed task is deleted in a UnitOfWork of its own.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var toRemove = e.OldItems.OfType<TaskViewModel>().ToList();
                if (toRemove.Any())
                {
                    foreach (var taskViewModel in toRemove)
                    {
                        using (var unitOfWork = new UnitOfWork())
                        {
                            unitOfWork.TaskRepository.Delete(taskViewModel.Task);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the status of the bound criteria object in place, then passes the same object
        /// back through SetCurrentValue. It sends a TaskFilterContext carrying the DataContext so
        /// that listeners can act on the new filter.
        /// </summary>
        void TasksFilterMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            ThrowIfWrongControl();
            // Status starts as Undefined, so a sender that is not a MenuItem, or an item with a
            // different name, ends up with all statuses.
            TaskFilterCriteria.Status = TaskStatus.Undefined;
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                AllStatusesMenuItem.IsChecked = false;
                OpenStatusMenuItem.IsChecked = false;
                FinishedStatusMenuItem.IsChecked = false;
                menuItem.IsChecked = true;
                // Items are matched by Name, so the three status items need distinct names.
                if (menuItem.Name == this.AllStatusesMenuItem.Name)
                {
                    TaskFilterCriteria.Status = TaskStatus.Undefined;
                }

                if (menuItem.Name == this.OpenStatusMenuItem.Name)
                {
                    TaskFilterCriteria.Status = TaskStatus.Open;
                }

                if (menuItem.Name == this.FinishedStatusMenuItem.Name)
                {
                    TaskFilterCriteria.Status = TaskStatus.Finished;
                }
            }

            SetCurrentValue(TaskFilterCriteriaProperty, TaskFilterCriteria);
            Messenger.Default.Send(new TaskFilterContext(this.DataContext, TaskFilterCriteria));
        }

        void DeleteAllFinishedTasksMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            ThrowIfWrongControl();
            // Nothing is deleted unless the user answers Yes.
            if (MessageBoxResult.Yes !=
                DevExpress.Xpf.Core.DXMessageBox.Show(Properties.Resources.TaskControl_Do_you_really_want_to_delete_all_finished_tasks,
                    Properties.Resources.Warning,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning)) return;
            int numDeleted;
            using (var unitOfWork = new UnitOfWork())
            {
                // Deletion is limited to the criteria's pupil and course ids; the status and date
                // filters have no effect on it.
                numDeleted = unitOfWork.TaskRepository.DeleteFinishedTasks(
                    TaskFilterCriteria.PupilId,
                    TaskFilterCriteria.CourseId);
            }

            // Status is reset to all, and the callback is called directly because changing the
            // object in place does not raise it. In async mode the result box below may appear
            // before the reload has finished.
            TaskFilterCriteria.Status = TaskStatus.Undefined;
            OnTaskFilterCriteriaChanged(this,
                new DependencyPropertyChangedEventArgs(TaskFilterCriteriaProperty, null, TaskFilterCriteria));

            string message;
            // The text depends on the count: 0 gives the none message, 1 the singular one, and for
            // example 5 gives the formatted message with 5 filled in.
            if (numDeleted == 0)
            {
                message = Properties.Resources.TaskControl_No_tasks_were_deleted;
            }
            else if (numDeleted == 1)
            {
                message = Properties.Resources.TaskControl_One_tasks_was_deleted;
            }
            else
            {
                message = string.Format(Properties.Resources.TaskControl__0__tasks_were_deleted, numDeleted);
            }

            DevExpress.Xpf.Core.DXMessageBox.Show(message,
                Properties.Resources.Warning,
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }

        /// <summary>
        /// Only view models with IsModified set are saved. The UnitOfWork wraps the loop but is not
        /// passed to the Save calls, and nothing is opened when no task was modified.
        /// </summary>
        public void Save()
        {
            if (FilteredTasks == null)
            {
                return;
            }

            var toBeSaved = FilteredTasks
                .Where(viewModel => viewModel.IsModified).ToList();
            if (toBeSaved.Any())
            {
                using (new UnitOfWork())
                {
                    foreach (var task in toBeSaved)
                    {
                        task.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Lookup lists are filled by each load from ZenmezoService, not by bindings.
        /// </summary>
        public static readonly DependencyProperty AllCoursesProperty = DependencyProperty.Register(
            nameof(AllCourses),
            typeof(List<Course>),
            typeof(TaskControl), new PropertyMetadata(null));

        public List<Course> AllCourses
        {
            get => (List<Course>)GetValue(AllCoursesProperty);
            set => SetValue(AllCoursesProperty, value);
        }

        public static readonly DependencyProperty AllPupilsProperty = DependencyProperty.Register(
            nameof(AllPupils),
            typeof(List<Pupil>),
            typeof(TaskControl),
            new PropertyMetadata(null));

        public List<Pupil> AllPupils
        {
            get => (List<Pupil>)GetValue(AllPupilsProperty);
            set => SetValue(AllPupilsProperty, value);
        }

        public static readonly DependencyProperty AllCoursesToPupilsProperty = DependencyProperty.Register(
            nameof(AllCoursesToPupils),
            typeof(List<CourseToPupil>),
            typeof(TaskControl), new PropertyMetadata(null));

        public List<CourseToPupil> AllCoursesToPupils
        {
            get => (List<CourseToPupil>)GetValue(AllCoursesToPupilsProperty);
            set => SetValue(AllCoursesToPupilsProperty, value);
        }

        /// <summary>
        /// Defaults to false; the callback reacts only when the row is shown.
        /// </summary>
        public static readonly DependencyProperty ShowNewItemRowProperty =
            DependencyProperty.Register(nameof(ShowNewItemRow),
                typeof(bool),
                typeof(TaskControl), new UIPropertyMetadata(false, OnShowNewItemRowChanged));

        static void OnShowNewItemRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Showing the row clears the grid's current item and announces the control's mode
            // through a PupilCourseState message; hiding the row does neither.
            if ((bool) e.NewValue)
            {
                // close any other edit mode
                var taskControl = (TaskControl) d;
                taskControl.TasksGrid.CurrentItem = null;

                Messenger.Default.Send(new PupilCourseState
                {
                    ShowPupilAndCourse = taskControl.ShowPupilAndCourse
                });
            }
        }

        public bool ShowNewItemRow
        {
            get => (bool) GetValue(ShowNewItemRowProperty);
            set => SetValue(ShowNewItemRowProperty, value);
        }

        void TasksTableView_OnValidateRow(object sender, GridRowValidationEventArgs e)
        {
            // Only rows whose view model has no Task entity yet are saved on validation, which
            // creates new tasks at once; edits to existing rows wait for Save.
            var task = e.Row as TaskViewModel;
            if (task != null)
            {
                var empty = task.Task == null;
                if (empty)
                {
                    using (new UnitOfWork())
                    {
                        task.Save();
                    }
                }
            }
        }


        /// <summary>The grid must have been built from the XAML before filtering or deleting.</summary>
        void ThrowIfWrongControl()
        {
            if (TasksGrid == null) throw new InvalidOperationException(nameof(TasksGrid));
        }

        /// <summary>
        /// These members are aliases for ShowNewItemRow, so they all read and write the same
        /// dependency property.
        /// </summary>
        public bool IsNewItemRowVisible => ShowNewItemRow;

        public void SetNewItemRowVisibility(bool visible) => ShowNewItemRow = visible;

        public void HideVisibleNewRow() => ShowNewItemRow = false;

        /// <summary>
        /// The inverse view of the same flag: setting it to true hides the new-item row.
        /// </summary>
        public bool CloseGridNewItemRow
        {
            get => !ShowNewItemRow;
            set => ShowNewItemRow = !value;
        }

        public ObservableCollection<TaskViewModel> ItemsSource => FilteredTasks;

        /// <summary>
        /// Yields null when the grid has no SelectedItems collection; items that are not
        /// TaskViewModel are skipped.
        /// </summary>
        public IEnumerable<TaskViewModel> SelectedTasks => TasksGrid.SelectedItems?.OfType<TaskViewModel>();

        public void CommitEdit()
        {
            // Posting the active editor first puts a value still being typed into its view model,
            // so Save's IsModified filter includes it.
            TasksTableView.PostEditor();
            Save();
        }

        public void SaveTasks() => Save();

        /// <summary>
        /// Both entry points print directly; neither shows a preview first.
        /// </summary>
        public void GetTaskPrint() => Print();

        public void ShowPrintPreview() => Print();

        void PrintTasks_OnClick(object sender, RoutedEventArgs e)
        {
            this.Print();
        }

        public void Print()
        {
            Logger.Info("TaskControl.Print()");
            var reportEngine = new ReportEngine();
            // The report is built from the items the grid returns from GetDataItems, together with
            // the current criteria and mode.
            var report = new TasksReport(
                TasksGrid.GetDataItems<TaskViewModel>().ToList(),
                TaskFilterCriteria,
                ShowPupilAndCourse
            );
            reportEngine.Print(report, false);
            Logger.Info("TaskControl.Print() done");
        }

        void GoToTask(object o)
        {
            // The argument must be a boxed int, or the cast throws InvalidCastException.
            TasksTableView.MoveFocusedRow((int) o);
        }

        void AddTask_OnClick(object sender, RoutedEventArgs e)
        {
            // The first click only shows the new-item row; later clicks add a task through the
            // first row control that can add one.
            if (!ShowNewItemRow)
            {
                ShowNewItemRow = true;
                return;
            }

            NewTaskRowViewModel.RowControls.Keys.First(k => k.CanAddTask()).AddTask(true);
        }

        void TasksTableView_OnInitNewRow(object sender, InitNewRowEventArgs e)
        {
            var g = TasksGrid;
            // StartTime defaults to now for every new row. The pupil is filled in only when
            // the data context is a PupilViewModel.
            g.SetCellValue(e.RowHandle, nameof(TaskViewModel.StartTime), DateTime.Now);
            var viewModel = this.DataContext as PupilViewModel;
            if (viewModel == null)
            {
                return;
            }

            g.SetCellValue(e.RowHandle, nameof(TaskViewModel.Pupil), viewModel.Pupil);
        }

        void TaskControl_OnDataContextChanged()
        {
            // Reloads with the current criteria by calling the callback directly with a null old
            // value; it does not match the event-handler signature.
            OnTaskFilterCriteriaChanged(this,
                new DependencyPropertyChangedEventArgs(
                    TaskFilterCriteriaProperty,
                    null,
                    TaskFilterCriteria)
            );
        }

        void GridViewBase_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            var tableView = sender as TableView;
            if (tableView != null)
            {
                // Posting the editor on every change writes each edit into the view model at once
                // rather than when the cell is left.
                tableView.PostEditor();
            }
        }

        void TasksGridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the pupil column is sorted here; setting Handled to false leaves every other
            // column to the grid's default sort.
            if (object.Equals(e.Column, PupilColumn))
            {
                var pupil1 = e.Value1 as Pupil;
                var pupil2 = e.Value2 as Pupil;
                // A value that is not a Pupil falls back to Guids.OneMinus as its id for the
                // lookup in AllPupils.
                var id1 = pupil1 != null ? pupil1.Id : Guids.OneMinus;
                var id2 = pupil2 != null ? pupil2.Id : Guids.OneMinus;
                var pupil1Viewmodel = AllPupils.FirstOrDefault(p => p.Id == id1);
                var pupil2Viewmodel = AllPupils.FirstOrDefault(p => p.Id == id2);
                // Pupils not found in AllPupils sort before found ones: both missing gives 0, only
                // the second missing gives 1, and only the first missing gives -1. Otherwise the
                // pupils' ToString texts are compared.
                if (pupil1Viewmodel == null && pupil2Viewmodel == null)
                {
                    e.Result = 0;
                }
                else if (pupil2Viewmodel == null)
                {
                    e.Result = 1;
                }
                else if (pupil1Viewmodel == null)
                {
                    e.Result = -1;
                }
                else
                {
                    e.Result = Comparer<string>.Default.Compare(pupil1Viewmodel.ToString(), pupil2Viewmodel.ToString());
                }

                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        void TasksGridControl_OnCurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            var tableView = TasksGrid.View as TableView;
            // Returns early for views that are not tables and for rows that are not tasks, such as
            // a null new item.
            if (tableView is null)
            {
                return;
            }

            var selectedTask = e.NewItem as TaskViewModel;
            if (selectedTask == null)
            {
                return;
            }


            // After a save, a cancel or with nothing to add the new-item row is hidden. Otherwise
            // clearing the current item is deferred at Background priority so it runs after the
            // grid finishes moving focus.
            if (ShowNewItemRow)
            {
                // A save, a cancel or nothing to add hides the row at once; any other result keeps
                // the row and defers clearing the current item.
                var request = NewTaskRowViewModel.FindAddableRow();
                if (request == HidingNewRow.Save ||
                    request == HidingNewRow.Cancel ||
                    request == HidingNewRow.Null)
                {
                    ShowNewItemRow = false;
                }
                else
                {
                    this.Dispatcher.BeginInvoke(
                        (Action) (() =>
                        {
                            // close any auto edit mode when we moved away from the new item row
                            tableView.Grid.CurrentItem = null;
                        }),
                        DispatcherPriority.Background);
                }
            }

            // Hands the grid's collection and the selected task to the host view model.
            // GlobalTasksViewModel is tried first, then PupilViewModel, and any other DataContext
            // gets nothing.
            var taskViewModels = TasksGrid.ItemsSource as ObservableCollection<TaskViewModel>;
            var globalTasksViewModel = DataContext as GlobalTasksViewModel;
            if (globalTasksViewModel != null)
            {
                globalTasksViewModel.CurrentTasks = taskViewModels;
                globalTasksViewModel.SelectedTask = selectedTask;
            }
            else
            {
                var pupilsViewModel = DataContext as PupilViewModel;
                if (pupilsViewModel != null)
                {
                    pupilsViewModel.CurrentTasks = taskViewModels;
                    pupilsViewModel.SelectedTask = selectedTask;
                }
            }
        }
    }
}
