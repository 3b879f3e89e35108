using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.Views;

namespace Zenmezo.ViewModels
{
    /// <summary>
    /// Workspace view model of the cockpit (today's overview with its task list).
    /// </summary>
    public class CockpitViewModel : ViewModelBase, IWorkspaceViewModel
    {
        private bool closed;

        public TaskFilterCriteria Filter { get; set; } = new TaskFilterCriteria();

        // The cockpit's task list shows today's tasks.
        public CockpitViewModel()
        {
            Filter.SetTodayFilter();
            // Like GlobalTasksViewModel: its own refresh, the task list's filter messages and a task added from a new
            // task row reload the list; a new criteria object makes the bound TaskControl load again.
            Messenger.Default.Register<Messages.RefreshMessage>(this, message => { if (message.Sender == this) ApplyTaskFilter(Filter); });
            Messenger.Default.Register<Singletons.TaskFilterContext>(this, message => { if (message.Source == this) ApplyTaskFilter(message.Criteria); });
            Messenger.Default.Register<Singletons.EmptySettingsContext>(this, message => ApplyTaskFilter(Filter));
        }

        private void ApplyTaskFilter(TaskFilterCriteria criteria)
        {
            // The list's edits are saved before it is loaded again, once the view is set.
            if (CurrentView != null) Save();
            Filter = new TaskFilterCriteria(criteria);
            RaisePropertyChanged(nameof(Filter));
            RaisePropertyChanged(nameof(UpcomingBirthdays));
        }

        private DateTime selectedDate = DateTime.Today;

        /// <summary>
        /// The calendar's day; the task list shows that day's tasks.
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                selectedDate = value;
                RaisePropertyChanged(nameof(SelectedDate));
                Filter.FromDate = value.Date;
                Filter.ToDate = value.Date.AddMinutes(24 * 60 - 1);
                ApplyTaskFilter(Filter);
            }
        }

        public System.Collections.Generic.IEnumerable<DataAccess.Entities.Pupil> UpcomingBirthdays =>
            ZenmezoService.Instance.GetPupilsWithUpcomingBirthday(Configuration.UserSettings.Default.BirthdayReminderPreviousDays, Configuration.UserSettings.Default.BirthdayReminderNextDays);

        public string Title => Properties.Resources.ResourceManager.GetString("Cockpit") ?? nameof(CockpitView);

        public Uri Icon => new Uri("pack://application:,,,/Images/Logo.png", UriKind.RelativeOrAbsolute);

        public ICommand CloseCommand => null;

        public ICommand SaveCommand => null;

        public DelegateCommand<IWorkspaceView> PrintCommand => null;

        public void Save()
        {
            (CurrentView as CockpitView)?.taskControl.SaveTasks();
        }

        public bool Closed
        {
            get => closed;
            set { closed = value; RaisePropertyChanged(nameof(Closed)); }
        }

        public IWorkspaceView CurrentView { get; set; }
    }
}
