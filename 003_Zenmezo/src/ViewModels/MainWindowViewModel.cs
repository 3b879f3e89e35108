/*
 * This is the view model behind the main window. GetGlobalMainWindowViewModel builds it through a
 * private constructor and caches it in a static field. That constructor registers messenger
 * handlers, shows the cockpit, starts two fire-and-forget background workers, resolves the update
 * view model from the Unity container and applies the sync settings. Messages from other threads
 * are marshalled to the UI thread through a dispatcher before any message box is shown. The
 * waiting messages drive the IsBusy and BusyMessage pair. The visibility flags, lazily created
 * child view models and the course list rebuilt from the repository back the workspace panels and
 * the ribbon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Localization.Models;
using Zenmezo.Messages;
using Zenmezo.ViewModels.WeekScheduler;
using Zenmezo.Views;
using Zenmezo.Views.WeekScheduler;
using CyvaTec;
using Singletons;
using log4net;
using Unity;
using System.Collections.ObjectModel;

namespace Zenmezo.ViewModels
{
	public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
	{
		private bool isSyncing;
		private bool needsSyncing;
		private DelegateCommand closeApplicationCommand;
		private ObservableCollection<DbSyncManager.SyncLog> logs;
		private DbSyncManager.SyncSettings syncSettings;
		private ICommand importLegacyCoursesCommand;
		private DelegateCommand newCourseCommand;
		private DelegateCommand closingMainWindowCommand;
		private DelegateCommand<bool> printCurrentWeekCommand;
		private DelegateCommand<bool> printCurrentWeekIndividualCommand;
		private MainWindow mainWindow;
		private bool isBusy;
		private string busyMessage;
		private static MainWindowViewModel globalInstance;
		private ICommand openCockpitCommand;
		private WeekSchedulerViewModel weekSchedulerViewModel;
		private CourseViewModel courseViewModel;
		private static string defaultTitle;
		private GlobalNotesViewModel globalNotesViewModel;
		private GlobalTasksViewModel globalTasksViewModel;
		private bool isWeekSchedulerVisible;
		private bool isGlobalNotesVisible;
		private static string dialogTitle;
		private bool isCourseVisible;
		private static string appVersionText;
		private bool isGlobalTasksVisible;
		private static string localeKey;
		private ICommand openWeekSchedulerCommand;
		private DelegateCommand editOptionsCommand;
		private DelegateCommand buyMeCommand;
		private DelegateCommand editSecurityOptionsCommand;
		private DelegateCommand openAboutBoxCommand;
		private DelegateCommand gotoHelpCommand;
		private ICommand openGlobalTasksCommand;
		private ICommand startLicenseManagerCommand;
		private ICommand startSupportCommand;
		private ICommand createBackupCommand;
		private ICommand openGlobalNotesCommand;
		private ICommand executeAbsenceJumpCommand;
		private ICommand executeDelayJumpCommand;
		private ICommand executeIllnessJumpCommand;
		private ICommand openPrivacyNoticeCommand;
		private ICommand executeTestCompletedJumpCommand;
		private ICommand executeForgotHomeworkJumpCommand;
		private ICommand executeGroupNoteJumpCommand;
		private ICommand executeTaskJumpCommand;
		private CockpitViewModel cockpitViewModel;
		private ICommand saveCommand;
		private string infoMessage;
		private string newVersionMessage;
		private DelegateCommand<IWorkspaceView> printCurrentViewCommand;
		private DelegateCommand<IWorkspaceView> printIndividualCommand;
		private DelegateCommand<IWorkspaceView> printWeekIndividualCommand;
		private DelegateCommand<IWorkspaceView> printMarkGeneralOverviewCommand;
		private DelegateCommand<IWorkspaceView> printMarkPupilOverviewCommand;
		private DelegateCommand<int> printMarksCertificationOverviewCommand;

		/// <summary>
		/// The language list is fetched once, when each instance is constructed.
		/// </summary>
		private readonly List<Language> languageList = Localization.Services.LocalizationService.GetLanguages();
		/// <summary>
		/// All five views are created eagerly by field initializers. Every construction builds
		/// them, including one through the public parameterless constructor.
		/// </summary>
		private readonly GlobalTasksView globalTasksView = new GlobalTasksView();
		private readonly GlobalNotesView globalNotesView = new GlobalNotesView();
		private readonly CockpitView cockpitView = new CockpitView();
		private readonly WeekSchedulerView weekSchedulerView = new WeekSchedulerView();
		private readonly GlobalCourseView globalCourseView = new GlobalCourseView();

		/// <summary>
		/// The logger is named after the declaring type, which is found through reflection on the
		/// current method.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger
		(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// This constructor does none of the handler registration, worker startup or sync setup of
		/// the private one. Only the instance made by GetGlobalMainWindowViewModel gets those.
		/// </summary>
		public MainWindowViewModel() { }

		/// <summary>
		/// A null window is only logged. View then stays null and the remaining setup still runs.
		/// </summary>
		private MainWindowViewModel(MainWindow mainWindow) {
			if (mainWindow == null) {
				logger.Error("Couldn't instantiate MainWindowViewModel, because parameter was null");
			} else {
				View = mainWindow;
			}
			// Handlers are registered before the workers start, so messages raised while those
			// workers run already have a receiver.
			RegisterMessengerHandlers();
			ShowCockpit();
			StartLogLoadWorker();
			StartDataPreloadWorker();

			// The value is stored through GetProperty/SetProperty, so assigning it raises a change
			// notification for bindings.
			UpdateViewModel = App.Container.Resolve<UpdateViewModel>();

			ApplySyncSettings();
       
		}

		public List<Language> Languages => languageList;

		public UpdateViewModel UpdateViewModel
		{
			get => GetProperty(() => UpdateViewModel);
			set => SetProperty(() => UpdateViewModel, value);
		}

		public MainWindow MainWindow => View;

		/// <summary>
		/// The course chosen in the ribbon's course list.
		/// </summary>
		public CourseItemViewModel SelectedCourseItem { get; set; }

		public MainWindow View
		{
			get { return mainWindow; }
			set { mainWindow = value; }
		}

		private readonly ObservableCollection<CourseItemViewModel>
		courseItems = new ObservableCollection<CourseItemViewModel>();

		/// <summary>
		/// Every read clears and refills the same collection from a new UnitOfWork, so each access
		/// queries the repository again. Bound controls receive one reset followed by one add per
		/// course. Entries of type NoCourse and AllCourse are left out.
		/// </summary>
		public ObservableCollection<CourseItemViewModel> CourseItemsViewModels
		{
			get {
				courseItems.Clear();
				using (var unitOfWork = new UnitOfWork())
				foreach (var course in unitOfWork.CourseRepository.GetAll())
					if (!(course is NoCourse) &&
					!(course is AllCourse))
					{
						courseItems.Add(
						new CourseItemViewModel(course)
						);
					}
				return courseItems;
			}
		}

		private static void StartDataPreloadWorker()
		{
			// This runs on a thread-pool thread with no completion handler, so nothing here waits
			// for the course list to load or looks at its result.
			var worker = new BackgroundWorker();
			worker.DoWork += delegate {
				_ = ZenmezoService.Instance.AllCourses;
			};
			worker.RunWorkerAsync();
		}

		public bool IsBusy
		{
			get { return isBusy; }
			set
			{
				// Comparing first means a change notification is raised only when the value
				// actually changes.
				if (value.Equals(isBusy)) return;
				isBusy = value;
				RaisePropertyChanged(() => IsBusy);
			}
		}

		public string BusyMessage
		{
			get { return busyMessage; }
			set
			{
				if (value == busyMessage) return;
				busyMessage = value;
				RaisePropertyChanged(() => BusyMessage);
			}
		}

		/// <summary>
		/// The worker runs CommandActions.Instance.RunLicenseRefresh on a thread-pool thread.
		/// Nothing here waits for it or handles its completion.
		/// </summary>
		private static void StartLogLoadWorker()
		{
			var worker = new BackgroundWorker();
			worker.DoWork += CommandActions.Instance.RunLicenseRefresh;
			worker.RunWorkerAsync();
		}

		// application wide MainWindow ViewModel
		public static MainWindowViewModel GetGlobalMainWindowViewModel(MainWindow mainWindow)
		{
			// The first call creates and caches the instance. Later calls return the cached one
			// and ignore their mainWindow argument.
			return globalInstance ?? (globalInstance = new MainWindowViewModel(mainWindow));
		}

		public static MainWindowViewModel TryToGetGlobalMainWindowViewModel()
		{
			// This never creates an instance, so it returns null until
			// GetGlobalMainWindowViewModel has run once.
			return globalInstance ?? null;
		}

		/// <summary>
		/// Each handler is registered on the default messenger with this instance as the recipient.
		/// </summary>
		private void RegisterMessengerHandlers()
		{
			Messenger.Default.Register<InfoMessage>(this, ShowInfoMessage);
			Messenger.Default.Register<OpenCourseMessage>(this, OnOpenCourseMessage);
			Messenger.Default.Register<OpenCockpitMessage>(this, OnOpenCockpitMessage);
			Messenger.Default.Register<CoursesChangedMessage>(this, OnCoursesChangedMessage);
			Messenger.Default.Register<CourseDeletedMessage>(this, OnCourseDeletedMessage);
			Messenger.Default.Register<CourseArchivedMessage>(this, OnCourseArchivedMessage);
			Messenger.Default.Register<Zenmezo.Messages.CourseUndoArchivedMessage>(this, OnCourseUndoArchivedMessage);
			Messenger.Default.Register<NotActivatedMessage>(this, OnNotActivated);
			Messenger.Default.Register<RestrictedActionMessage>(this, OnRestrictedAction);
			Messenger.Default.Register<LicenseRefreshedMessage>(this, OnLicenseRefreshed);
			Messenger.Default.Register<PrintReportMessage>(this, OnPrintReportMessage);
			Messenger.Default.Register<WaitingMessageContext>(this, OnWaitingStarted);
			Messenger.Default.Register<EndWaitingContext>(this, OnWaitingEnded);
			Messenger.Default.Register<StartSyncMessage>(this, OnStartSyncMessage);
			Messenger.Default.Register<SubjectsChangedMessage>(this, OnSubjectsChangedMessage);
		}

		private void OnLicenseRefreshed(LicenseRefreshedMessage msg)
		{
			// BeginInvoke queues the refresh on the window's UI thread and returns at once, so the
			// sending thread is not held up.
			View.Dispatcher.BeginInvoke(new Action(RaiseIsActivatedChanged));
		}

		private void OnOpenCockpitMessage(OpenCockpitMessage msg)
		{
			ShowCockpit();
		}

		private void OnWaitingStarted(WaitingMessageContext message)
		{
			// A start message sets the busy flag and shows that message's text.
			IsBusy = true;
			BusyMessage = message.StartWaitingMessage;
		}

		private void OnWaitingEnded(EndWaitingContext message)
		{
			// The end message clears the flag but still replaces BusyMessage with its own end
			// text.
			IsBusy = false;
			BusyMessage = message.EndWaitingMessage;
		}

		private void OnPrintReportMessage(PrintReportMessage msg)
		{
			// Print-report requests reuse the course command, passing null as its argument.
			ExecuteCourseCommand(null);
		}

		private void OnStartSyncMessage(StartSyncMessage msg)
		{
			// A sync request is routed through the closing confirmation rather than a separate
			// sync path.
			ConfirmClosingMainWindow();
		}

		private void OnRestrictedAction(RestrictedActionMessage msg)
		{
			// The context object pairs the message with this view model. Its ShowRestrictedMessage
			// runs later on the UI thread, so this handler returns without waiting for it.
			if (msg == null) return;
			//Message being sent from our background thread, switch to UI thread so that we can display message box.
			View.Dispatcher.BeginInvoke(new Action(new RestrictedActionContext { Message = msg, ViewModel = this }.ShowRestrictedMessage));
		}

		private void OnNotActivated(NotActivatedMessage msg)
		{
			if (msg == null) return;
			//Message being sent from our background thread, switch to UI thread so that we can display message box.
			App.Current.Dispatcher?.Invoke(new Action(() => {
				MessageBox.Show("Fehler bei der Überprüfung ihrer Lizenz." +
				"\n" + msg.HumanReadableStatus + "\n", "Fehler",
				MessageBoxButton.OK);
				App.Current.Shutdown();
			}));
		}

		public ICommand OpenCockpitCommand
		{
			get
			{
				// The command is created on first access and can always execute.
				return openCockpitCommand ??
				(openCockpitCommand = new DelegateCommand(ShowCockpit, () => true));
			}
		}

		public WeekSchedulerViewModel WeekSchedulerViewModel
		{
			get
			{
				// The scheduler is created on first read with CurrentDay set to that day's date.
				// Later reads keep that date unless something else changes it.
				return weekSchedulerViewModel ?? (weekSchedulerViewModel = new WeekSchedulerViewModel
				{
					CurrentDay = DateTime.Today
				});
			}
		}

		/// <summary>
		/// A change is raised only when a different instance is assigned. Reassigning the same
		/// reference does nothing.
		/// </summary>
		public CourseViewModel CouseViewModel
		{
			get => courseViewModel;
			set {
				if (courseViewModel == value)
					return;
				courseViewModel = value;
				RaisePropertyChanged(nameof(CouseViewModel));
			}
		}

		public GlobalNotesViewModel GlobalNotesViewModel
		{
			// The notes view model is created lazily on first read and then reused. No change
			// notification is raised, because the value never changes after that.
			get { return globalNotesViewModel ?? (globalNotesViewModel = new GlobalNotesViewModel()); }
		}

		public GlobalTasksViewModel GlobalTasksViewModel
		{
			// The tasks view model follows the same lazy pattern as the notes view model.
			get { return globalTasksViewModel ?? (globalTasksViewModel = new GlobalTasksViewModel()); }
		}

		public bool IsWeekSchedulerVisible
		{
			get => isWeekSchedulerVisible;
			set {
				// Each visibility flag raises its notification only on a real change. Setting the
				// same value twice therefore triggers no binding updates.
				if (isWeekSchedulerVisible != value) {
					isWeekSchedulerVisible = value;
					RaisePropertyChanged(() => IsWeekSchedulerVisible);
				}
			}
		}

		public bool IsGlobalNotesVisible
		{
			get => isGlobalNotesVisible;
			set {
				if (isGlobalNotesVisible != value) {
					isGlobalNotesVisible = value;
					RaisePropertyChanged(nameof(IsGlobalNotesVisible));
				}
			}
		}

		public bool IsCourseVisible
		{
			get => isCourseVisible;
			set {
				if (isCourseVisible != value) {
					isCourseVisible = value;
					RaisePropertyChanged(nameof(IsCourseVisible));
				}
			}
		}
	}
}
