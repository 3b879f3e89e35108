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

        // The cockpit's task list shows today's tasks; its task list's filter controls name the
        // cockpit as the source of their criteria, and a new criteria object reloads the list.
        public CockpitViewModel()
        {
            Filter.SetTodayFilter();
            Messenger.Default.Register<Singletons.TaskFilterContext>(this, message => { if (message.Source == this) { Filter = new TaskFilterCriteria(message.Criteria); RaisePropertyChanged(nameof(Filter)); } });
        }

        public DateTime SelectedDate { get; set; } = DateTime.Today;

        public System.Collections.Generic.IEnumerable<DataAccess.Entities.Pupil> UpcomingBirthdays =>
            ZenmezoService.Instance.GetPupilsWithUpcomingBirthday(Configuration.UserSettings.Default.BirthdayReminderPreviousDays, Configuration.UserSettings.Default.BirthdayReminderNextDays);

        public string Title => Properties.Resources.ResourceManager.GetString("Cockpit") ?? nameof(CockpitView);

        public Uri Icon => new Uri("pack://application:,,,/Images/Logo.png", UriKind.RelativeOrAbsolute);

        public ICommand CloseCommand => null;

        public ICommand SaveCommand => null;

        public DelegateCommand<IWorkspaceView> PrintCommand => null;

        public void Save()
        {
        }

        public bool Closed
        {
            get => closed;
            set { closed = value; RaisePropertyChanged(nameof(Closed)); }
        }

        public IWorkspaceView CurrentView { get; set; }
    }
}
