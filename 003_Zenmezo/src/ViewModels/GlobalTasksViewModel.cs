/*
 * Backs the workspace that lists tasks across courses and pupils. It holds the task filter, the
 * commands for filtering, refreshing, adding, removing, printing and saving tasks, and the link to
 * the attached GlobalTasksView. The criteria being edited live in
 * Settings.Default.CurrentTaskFilterCriteria and are read through TaskFilterCriteria. A refresh
 * copies them into ActiveTaskFilterCriteria and raises its change notification, which is all
 * RefreshTasks itself does. The course and pupil pickers write their ids into the edited criteria,
 * and the pupil list narrows to the chosen course. Most view-related members do nothing or report
 * false until CurrentView is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using log4net;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.Properties;
using Zenmezo.Views;
using DevExpress.Mvvm.Native;
using Zenmezo.Helpers;
using Singletons;

namespace Zenmezo.ViewModels {
    public class GlobalTasksViewModel : ViewModelBase, IWorkspaceViewModel {
        private string title;
        private ICommand closeCommand;
        private ICommand saveCommand;
        private DelegateCommand<Views.IWorkspaceView> printCommand;
        private bool isClosed;
        private ICommand refreshCommand;
        private ICommand clearTaskFilterCommand;
        private TaskFilterCriteria activeTaskFilterCriteria;
        private GlobalTasksView currentView;
        private ICommand removeFromCollectionCommand;
        private ICommand filterTodayCommand;
        private ICommand filterThisWeekCommand;
        private ICommand filterThisMonthCommand;
        private ICommand filterSchoolYearCommand;
        private ICommand tasksOpenedCommand;
        private ICommand tasksClosedCommand;
        private ICommand allTasksCommand;
        private ObservableCollection<TaskViewModel> currentTasks;
        private TaskViewModel selectedTask;
        private DelegateCommand addTaskCommand;
        private ICommand removeTaskCommand;
        private ICommand hideNewItemRow;

        /// <summary>
        /// The Undefined entry with an empty label is the "no status" choice. ShowAllTasks sets
        /// Status to the same Undefined value, so choosing this entry and running AllTasksCommand
        /// give the same filter.
        /// </summary>
        private readonly List<TaskStatusItem> allTaskStatusItems = new List<TaskStatusItem>
        {
            new TaskStatusItem(TaskStatus.Undefined, string.Empty),
            new TaskStatusItem(TaskStatus.Open, Strings.TaskStatusOpened),
            new TaskStatusItem(TaskStatus.Finished, Strings.TaskStatusClosed)
        };

        /// <summary>
        /// RefreshMessage and TaskFilterContext are acted on only when addressed to this instance,
        /// while an EmptySettingsContext from any sender triggers a refresh.
        /// </summary>
        public GlobalTasksViewModel() {
            Messenger.Default.Register<RefreshMessage>(this, Handle);
            Messenger.Default.Register<TaskFilterContext>(this, HandleTaskFilter);
            Messenger.Default.Register<EmptySettingsContext>(this, HandleSettings);
        }

        private void Handle(RefreshMessage message) {
            if (message.Sender == this) {
                RefreshTasks();
            }
        }

        public List<TaskStatusItem> AllTaskStatusItems {
            get { return allTaskStatusItems; }
        }

        /// <summary>
        /// These are the edited criteria, which are not yet applied. The getter creates and stores
        /// an empty TaskFilterCriteria when the setting is null, so callers never get null and may
        /// change the returned object directly.
        /// </summary>
        public TaskFilterCriteria TaskFilterCriteria {
            get {
                if (Settings.Default.CurrentTaskFilterCriteria == null) {
                    Settings.Default.CurrentTaskFilterCriteria = new TaskFilterCriteria();
                }

                return Settings.Default.CurrentTaskFilterCriteria;
            }
            // Replacing the criteria changes what the course and pupil pickers resolve to, so both
            // are announced again. ActiveTaskFilterCriteria is announced even though its field is
            // left unchanged here.
            set {
                Settings.Default.CurrentTaskFilterCriteria = value;
                RaisePropertyChanged(nameof(CurrentCourse));
                RaisePropertyChanged(nameof(ActiveTaskFilterCriteria));
                RaisePropertyChanged(nameof(CurrentPupil));
            }
        }

        /// <summary>
        /// These are the applied criteria. The setter also stores the value in settings, so after a
        /// refresh the edited and the applied criteria are the same object until TaskFilterCriteria
        /// is assigned again. The field stays null until the first refresh or clear.
        /// </summary>
        public TaskFilterCriteria ActiveTaskFilterCriteria {
            get { return this.activeTaskFilterCriteria; }
            set {
                this.activeTaskFilterCriteria = value;
                Settings.Default.CurrentTaskFilterCriteria = value;
                RaisePropertyChanged(nameof(this.ActiveTaskFilterCriteria));
            }
        }

        public Course CurrentCourse {
            // The predicate is false for every course when no course id is set. For example, a
            // null CourseId gives null here, and AllPupils then returns every pupil.
            get => AllCourses.FirstOrDefault(c => this.TaskFilterCriteria.CourseId.HasValue && c.Id == this.TaskFilterCriteria.CourseId);
            set {
                // A null course, one whose Id is Guid.Empty and the "all courses" entry all clear
                // the course filter, so a placeholder entry behaves like choosing "no course".
                if (value != null && DataAccess.Guids.HigherThanZero(value.Id)) {
                    // The course id is written before the pupil check below, so that check already
                    // searches the new course's pupils.
                    this.TaskFilterCriteria.CourseId = value.Id;
                }
                else {
                    this.TaskFilterCriteria.CourseId = null;
                }

                // Changing the course changes which pupils AllPupils returns, so the pupil list
                // and the current pupil binding must be re-read. The pupil id is cleared when
                // that pupil is not in the chosen course.
                if (this.CurrentPupil == null) {
                    this.TaskFilterCriteria.PupilId = null;
                }

                RaisePropertyChanged(nameof(CurrentPupil));
                RaisePropertyChanged(nameof(AllPupils));
                RaisePropertyChanged(nameof(ActiveTaskFilterCriteria));
            }
        }

        public Pupil CurrentPupil {
            // The pupil is looked up in AllPupils, not in every pupil, so a stored pupil id
            // outside the current course resolves to null.
            get => AllPupils.FirstOrDefault(c => this.TaskFilterCriteria.PupilId.HasValue && c.Id == this.TaskFilterCriteria.PupilId);
            set {
                // Same rule as the course setter: a null pupil, or one whose id fails
                // HigherThanZero, clears the pupil filter.
                if (value != null && DataAccess.Guids.HigherThanZero(value.Id)) {
                    this.TaskFilterCriteria.PupilId = value.Id;
                }
                else {
                    this.TaskFilterCriteria.PupilId = null;
                }

                RaisePropertyChanged(nameof(ActiveTaskFilterCriteria));
            }
        }

        public List<Course> AllCourses {
            get { return ZenmezoService.Instance.AllCourses; }
        }

        public List<Pupil> AllPupils {
            get {
                // When a course is chosen, only that course's pupils are offered. Both
                // CurrentCourse and the service list are read again on each access.
                if (this.CurrentCourse == null) {
                    return ZenmezoService.Instance.AllPupils;
                }
                else {
                    return ZenmezoService.Instance.PupilsFromCourse(this.CurrentCourse);
                }
            }
        }

        public string Title {
            get { return title ?? Strings.PupilTasks; }
            private set {
                title = value;
                RaisePropertyChanged((nameof(Title)));
            }
        }

        public Uri Icon {
            // A new Uri is built on every read.
            get { return new Uri("pack://application:,,,/Images/tasks.png", UriKind.RelativeOrAbsolute); }
        }

        public ICommand CloseCommand {
            get { return closeCommand; }
            private set {
                closeCommand = value;
                RaisePropertyChanged(nameof(CloseCommand));
            }
        }

        public ICommand SaveCommand {
            get { return this.saveCommand; }
            private set { this.saveCommand = value; }
        }

        public void Save() {
            // Like Print, nothing is saved before a view is set.
            this.currentView?.TaskPanel.SaveTasks();
        }

        public DelegateCommand<Views.IWorkspaceView> PrintCommand {
            get {
                if (printCommand == null) {
                    printCommand = new DelegateCommand<Views.IWorkspaceView>(
                        Print,
                        workspaceView => true);
                }
                return printCommand;
            }
        }

        /// <summary>
        /// The parameter is ignored. The preview comes from the attached view's task panel, and
        /// nothing happens when no view is set.
        /// </summary>
        private void Print(IWorkspaceView workspaceView) {
            if (this.currentView != null) {
                this.currentView.TaskPanel.ShowPrintPreview();
            }
        }

        public bool Closed {
            get { return isClosed; }
            set {
                isClosed = value;
                RaisePropertyChanged(nameof(Closed));
            }
        }

        public IWorkspaceView CurrentView {
            get { return currentView; }
            // Only a GlobalTasksView is kept. Any other IWorkspaceView, or null, leaves
            // currentView null, which disables saving, printing and adding.
            set { currentView = value as GlobalTasksView; }
        }

        public bool IsNewItemRowVisible {
            // Reports false when no view is attached.
            get => this.currentView != null
                   && this.currentView.TaskPanel.IsNewItemRowVisible;
        }

        public ICommand RefreshCommand {
            get {
                if (refreshCommand == null) {
                    refreshCommand = new DelegateCommand(RefreshTasks,
                        () => true);
                }
                return refreshCommand;
            }
            set { this.refreshCommand = value; }
        }

        public void RefreshTasks() {
            // A new TaskFilterCriteria is built from the edited one and assigned as the applied
            // criteria. The ActiveTaskFilterCriteria setter then writes this new instance back to
            // settings, so later edits through TaskFilterCriteria go to it.
            this.ActiveTaskFilterCriteria = new TaskFilterCriteria(this.TaskFilterCriteria);
        }

        public ICommand ClearTaskFilterCommand {
            get {
                return this.clearTaskFilterCommand ?? (this.clearTaskFilterCommand = new DelegateCommand(
                           this.ClearTaskFilterCriteria,
                           this.ClearTaskFilterCanExecute));
            }
            set { this.clearTaskFilterCommand = value; }
        }

        private void ClearTaskFilterCriteria() {
            // The first new instance passes through the TaskFilterCriteria setter so the pickers
            // are announced. The second instance, assigned as applied, then replaces it in
            // settings, so the edited and applied criteria end up as one empty object.
            this.TaskFilterCriteria = new TaskFilterCriteria();
            this.ActiveTaskFilterCriteria = new TaskFilterCriteria();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        private bool ClearTaskFilterCanExecute() {
            // Returns false only before the first refresh or clear, while the applied criteria
            // field is still null.
            return this.ActiveTaskFilterCriteria != null;
        }

        public ICommand RemoveFromCollectionCommand {
            get { return removeFromCollectionCommand; }
            private set { removeFromCollectionCommand = value; }
        }

        public ICommand FilterTodayCommand {
            get {
                return this.filterTodayCommand ?? (this.filterTodayCommand = new DelegateCommand(
                           this.FilterToday));
            }
        }

        private void FilterToday() {
            // Each period filter starts from a new criteria object rather than the edited one, and
            // is applied at once instead of waiting for a refresh.
            TaskFilterCriteria currentFilter = new TaskFilterCriteria();

            currentFilter.SetTodayFilter();
            this.TaskFilterCriteria = currentFilter;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand FilterThisWeekCommand {
            get {
                return this.filterThisWeekCommand ?? (this.filterThisWeekCommand = new DelegateCommand(
                           this.FilterThisWeek));
            }
        }

        private void FilterThisWeek() {
            TaskFilterCriteria currentFilter = new TaskFilterCriteria();
            currentFilter.SetWeekFilter();
            this.TaskFilterCriteria = currentFilter;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand FilterThisMonthCommand {
            get {
                return this.filterThisMonthCommand ?? (this.filterThisMonthCommand = new DelegateCommand(
                           this.FilterThisMonth));
            }
        }

        private void FilterThisMonth() {
            TaskFilterCriteria currentFilter = new TaskFilterCriteria();
            currentFilter.SetMonthFilter();
            this.TaskFilterCriteria = currentFilter;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand FilterSchoolYearCommand {
            get {
                return this.filterSchoolYearCommand ?? (this.filterSchoolYearCommand = new DelegateCommand(
                           FilterSchoolYear));
            }
        }

        private void FilterSchoolYear() {
            TaskFilterCriteria currentFilter = new TaskFilterCriteria();
            // CurrentCourse is read here, before the assignment below, so the school year follows
            // the course chosen in the criteria being replaced.
            currentFilter.SetSchoolYearFilter(this.CurrentCourse);
            this.TaskFilterCriteria = currentFilter;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand TasksOpenedCommand {
            get {
                return this.tasksOpenedCommand ?? (this.tasksOpenedCommand = new DelegateCommand(
                           this.ShowOnlyTasksOpened));
            }
        }

        private void ShowOnlyTasksOpened() {
            // Unlike the period filters, the status commands change only Status on the existing
            // edited criteria. Course, pupil and any period stay as they were, and the result is
            // applied at once.
            this.TaskFilterCriteria.Status = Zenmezo.DataAccess.Entities.TaskStatus.Open;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand TasksClosedCommand {
            get {
                return this.tasksClosedCommand ?? (this.tasksClosedCommand = new DelegateCommand(
                           this.ShowOnlyTasksClosed));
            }
        }

        private void ShowOnlyTasksClosed() {
            this.TaskFilterCriteria.Status = Zenmezo.DataAccess.Entities.TaskStatus.Finished;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand AllTasksCommand {
            get {
                return this.allTasksCommand ?? (this.allTasksCommand = new DelegateCommand(
                           this.ShowAllTasks));
            }
        }

        private void ShowAllTasks() {
            this.TaskFilterCriteria.Status = Zenmezo.DataAccess.Entities.TaskStatus.Undefined;
            this.RefreshTasks();
            this.RaiseAllCommandsCanExecuteChanged();
        }

        public ICommand RemoveTaskCommand {
            get {
                return this.removeTaskCommand ?? (this.removeTaskCommand = new DelegateCommand(this.RemoveTask,
                           this.RemoveTaskCanExecute));
            }
        }

        private bool RemoveTaskCanExecute() {
            GlobalTasksView view = this.CurrentView as GlobalTasksView;

            // The command is enabled only when a GlobalTasksView is attached whose task panel has
            // a table view, a non-empty SelectedTasks list and at least one selected grid row.
            return view?.TaskPanel?.TasksTableView != null
                   && view.TaskPanel.SelectedTasks != null
                   && view.TaskPanel.SelectedTasks.Any()
                   && view.TaskPanel.TasksGrid.SelectedItems.Count > 0;
        }

        private void RemoveTask() {
            // Removes the view model held in SelectedTask from CurrentTasks. If that item is not
            // in the collection, Remove returns false and nothing changes.
            this.CurrentTasks.Remove(this.SelectedTask);
        }

        public ObservableCollection<TaskViewModel> CurrentTasks {
            // The collection is created empty on first read. The setter ignores an assignment of
            // the same reference, so no change notification is raised for it.
            get { return this.currentTasks ?? (this.currentTasks = new ObservableCollection<TaskViewModel>()); }
            set {
                if (this.currentTasks == value)
                    return;

                this.currentTasks = value;
                RaisePropertyChanged(nameof(this.CurrentTasks));
            }
        }

        public TaskViewModel SelectedTask {
            get => this.selectedTask;
            set {
                if (this.selectedTask == value)
                    return;

                this.selectedTask = value;
                RaisePropertyChanged(nameof(this.SelectedTask));
            }
        }

        /// <summary>
        /// Called after every filter change and after clearing. It evaluates each command's
        /// CanExecute with a null parameter.
        /// </summary>
        private void RaiseAllCommandsCanExecuteChanged() {
            this.PrintCommand.CanExecute(null);
            this.RefreshCommand.CanExecute(null);
            this.ClearTaskFilterCommand.CanExecute(null);
            this.FilterTodayCommand.CanExecute(null);
            this.FilterThisWeekCommand.CanExecute(null);
            this.FilterThisMonthCommand.CanExecute(null);
            this.FilterSchoolYearCommand.CanExecute(null);
            this.AddTaskCommand.CanExecute(null);
            this.RemoveTaskCommand.CanExecute(null);
            this.HideNewItemRow.CanExecute(null);
        }

        public ICommand AddTaskCommand {
            get {
                return this.addTaskCommand
                       ?? (this.addTaskCommand = new DelegateCommand(this.AddTask, this.AddTaskCanExecute));
            }
        }

        private void AddTask() {
            // Adding works in two steps. The first call only shows the new-item row and clears the
            // selection. Once the row is visible, a call passes the work to the first row control
            // whose CanAddTask is true. currentView is used without a null check, relying on
            // AddTaskCanExecute, which is false without a view.
            if (!this.currentView.TaskPanel.IsNewItemRowVisible) {
                this.currentView.TaskPanel.SetNewItemRowVisibility(true);
                this.SelectedTask = null;
            }
            else {
                // First throws InvalidOperationException when no row control can add, and
                // AddTaskCanExecute returns false in exactly that case.
                NewTaskRowViewModel.RowControls.Keys.First(row => row.CanAddTask()).AddTask(true);
            }
        }

        private bool AddTaskCanExecute() {
            if (this.currentView != null) {
                if (this.currentView.TaskPanel.IsNewItemRowVisible) {
                    return NewTaskRowViewModel.RowControls.Keys.Any(row => row.CanAddTask());
                }

                // While the row is hidden, adding is always allowed, so the first step can show
                // the row.
                return true;
            }

            return false;
        }

        public ICommand HideNewItemRow {
            get {
                return this.hideNewItemRow
                       ?? (this.hideNewItemRow = new DelegateCommand(hideNewItemRow_OnExecute,
                           hideNewItemRow_CanExecute));
            }
        }

        private bool hideNewItemRow_CanExecute() {
            if (this.currentView != null) {
                // The hide command is enabled only while the new-item row is shown.
                return this.currentView.TaskPanel.IsNewItemRowVisible;
            }

            return false;
        }

        private void hideNewItemRow_OnExecute() {
            // The row is hidden only when FindAddableRow returns Cancel, Save or Null. For any
            // other HidingNewRow value, it stays visible.
            HidingNewRow executedFromWay = NewTaskRowViewModel.FindAddableRow();

            if (executedFromWay == HidingNewRow.Cancel || executedFromWay == HidingNewRow.Save ||
                executedFromWay == HidingNewRow.Null) {
                this.currentView.TaskPanel.SetNewItemRowVisibility(false);
            }
        }

        private void HandleTaskFilter(TaskFilterContext obj) {
            // Criteria sent for other view models are ignored. Otherwise the received criteria
            // replace the edited ones and are applied at once.
            if (obj.Source != this) {
                return;
            }

            this.TaskFilterCriteria = obj.Criteria;
            this.RefreshTasks();
        }
        
        private void HandleSettings(EmptySettingsContext obj) {
            // Reapplies the edited criteria. The message itself carries nothing that is used.
            this.RefreshTasks();
        }
    }
}
