/*
 * Wraps a Course entity as a workspace view model, exposing its scale, its mark-system
 * configuration and three mutually exclusive display modes: the normal view, a seating planner and
 * an absence grid. The seating and absence view models are created lazily the first time their
 * mode is switched on, and are kept afterwards. Turning one mode on clears the other mode's
 * backing field directly and raises notifications for all three flags so bindings stay consistent.
 * The constructor subscribes to messenger messages and to application settings changes, which lead
 * to pupil resets or command-state refreshes. NotifyCourseChanged pushes course changes to
 * bindings and broadcasts them to other listeners.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Events.Absences;
using Zenmezo.Messages;
using Zenmezo.SeatingPlanner.View_Models;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels.Absences;
using log4net;
using Singletons;
using Cyterix.Wpf.Mvvm.ViewModels;

namespace Zenmezo.ViewModels
{
    public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
    {
        #region Fields

        private SeatingPlannerViewModel seatingPlannerViewModel;

        private CourseAbsencesViewModel absencesViewModel;

        private bool seatingPlannerVisible;
        private bool absenceViewVisible;

        private readonly MainWindowViewModel mainWindowViewModel;

        private int? currentSchoolYearOverride;

        private List<CertificationItemConfig> certificationItemConfigCache;

        private ObservableCollection<PupilViewModel> pupils;

        private PupilViewModel activePupil;

        private ObservableCollection<TeacherViewModel> teachers;

        private ICommand closeCommand;
        private ICommand saveCommand;

        private bool closed;

        private Zenmezo.Views.GlobalCourseView globalCourseView;

        private string newPupilLastName;
        private string newPupilName;

        private ICommand importPupilsFromClipboardCommand;
        private ICommand addPupilCommand;
        private ICommand insertPupilsCommand;
        private DelegateCommand editMarkOptionsCommand;
        private ICommand openCourseInfoCommand;
        private ICommand showPupilInputPanelCommand;
        private ICommand selectAllPupilsCommand;
        private DelegateCommand undoArchivePupilsCommand;
        private DelegateCommand archivePupilsCommand;
        private ICommand deletePupilCommand;
        private bool isPupilInputPanelVisible;
        private DelegateCommand addCommand;
        public bool _isMarksTabVisible;
        private DelegateCommand addSingleTestSetCommand;
        private DelegateCommand addCourseTestSetCommand;
        private DelegateCommand editCommand;
        private DelegateCommand removeCommand;
        private DelegateCommand todayCommand;
        private DelegateCommand thisWeekCommand;
        private DelegateCommand thisMonthCommand;
        private DelegateCommand schoolYearCommand;
        private DelegateCommand clearCommand;

        /// <summary>
        /// Filled on first read of MarkSystemConfig, either from the course's stored id or from the
        /// default 1–6 mark system.
        /// </summary>
        private MarkSystemConfig markSystemCache;

        private bool showArchivedPupils;

        /// <summary>
        /// Starts as Male.
        /// </summary>
        private Gender defaultGender = Gender.Male;

        #endregion

        #region Constructor

        public CourseViewModel(Course course) : base(course)
        {
            pupils = null;
            // Each registration uses this instance as recipient; the handlers run whenever any
            // sender broadcasts the matching message type.
            Messenger.Default.Register<RefreshMessage>(this, OnRefreshMessage);
            Messenger.Default.Register<NotePupilCourseContext>(this, OnNoteMessage);
            Messenger.Default.Register<TaskPupilCourseContext>(this, OnTaskMessage);
            Messenger.Default.Register<RefreshMarksMessage>(this, OnRefreshMarksMessage);
            mainWindowViewModel = MainWindowViewModel.TryToGetGlobalMainWindowViewModel();
            // Listens to application-wide settings rather than to the course entity;
            // OnCoursePropertyChanged filters for a single setting.
            Properties.Settings.Default.PropertyChanged += OnCoursePropertyChanged;
        }

        #endregion

        /// <summary>
        /// One logger shared by all instances, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Commands

        #region HideSeatingPlannerCommand

        public ICommand HideSeatingPlannerCommand
        {
            get
            {
                // A new command object is built on every read of the property, and it can always
                // execute.
                return new DelegateCommand(UpdatePupilAbsences, () => true);
            }
        }

        #endregion

        #endregion

        #region SeatingPlannerVM

        public SeatingPlannerViewModel SeatingPlannerVM
        {
            get => seatingPlannerViewModel;
            set
            {
                // Assigning the same instance is a no-op. A new instance is passed to
                // nothing else, unlike Scale, which marks the course modified.
                if (seatingPlannerViewModel == value)
                {
                    return;
                }

                seatingPlannerViewModel = value;
                RaisePropertyChanged(() => SeatingPlannerVM);
            }
        }

        #endregion

        #region AbsencesVM

        public CourseAbsencesViewModel AbsencesVM
        {
            get => absencesViewModel;
            set
            {
                if (absencesViewModel == value)
                {
                    return;
                }

                absencesViewModel = value;
                RaisePropertyChanged(() => AbsencesVM);
            }
        }

        #endregion

        #region Scale

        public double Scale
        {
            get => Entity.Scale;
            set
            {
                // Changes smaller than 0.0001 are treated as equal, so setting 1.0 to 1.00005
                // neither marks the course modified nor raises a notification.
                if (Math.Abs(Entity.Scale - value) < 0.0001)
                {
                    return;
                }

                // The course is flagged as modified before the entity value changes, so any real
                // scale change counts as an unsaved edit.
                IsModified = true;
                Entity.Scale = value;
                RaisePropertyChanged(nameof(Scale));
            }
        }

        #endregion

        #region Statistisches Notendiagramm anzeigen

        public bool CanExecuteActionSP(bool canExecute)
        {
            // The seating-plan action is allowed only while the caller reports it can run.
            return canExecute == true;
        }

        /// <summary>
        /// Returns the IsSeatingPlannerVisible
        /// </summary>
        /// <value>The bool value from the seting planner</value>
        public bool IsSeatingPlannerVisible
        {
            get => seatingPlannerVisible;
            set
            {
                if (seatingPlannerVisible == value)
                {
                    return;
                }

                seatingPlannerVisible = value;

                // Only the absence flag's backing field is cleared here, so the absence setter's
                // activation event and editor-closing step do not run.
                if (seatingPlannerVisible)
                {
                    absenceViewVisible = false;
                    if (SeatingPlannerVM == null)
                    {
                        SeatingPlannerVM = new SeatingPlannerViewModel(this);
                    }
                }
                else
                {
                    // Leaving the seating planner saves its state first; the ?. skips this if the
                    // planner was never opened.
                    SeatingPlannerVM?.SaveSeatingPlanner();
                    // If no pupil is checked after leaving the planner, the current pupil is
                    // checked so a selection still exists.
                    if (Pupils.Where(x => x.IsChecked).Count() == 0)
                    {
                        // The ordering by gender does not affect the outcome; FirstOrDefault
                        // returns the current pupil if it is in the list and null otherwise.
                        PupilViewModel selection = Pupils.OrderByDescending(x => x.Gender)
                                                         .FirstOrDefault(x => x == CurrentPupilViewModel);

                        if (selection != null)
                        {
                            selection.IsChecked = true;
                        }
                    }
                }

                // All three flags are raised because one change can flip the other mode and
                // IsNormalView as well.
                RaisePropertyChanged(() => IsSeatingPlannerVisible);
                RaisePropertyChanged(() => IsAbsenceViewVisible);
                RaisePropertyChanged(() => IsNormalView);
            }
        }

        public bool IsAbsenceViewVisible
        {
            get => absenceViewVisible;
            set
            {
                if (absenceViewVisible == value)
                {
                    return;
                }

                absenceViewVisible = value;

                if (absenceViewVisible)
                {
                    // The activation event is sent before the view model is created, so the first
                    // activation announces itself before AbsencesVM exists.
                    Messenger.Default.Send(new AbsencesViewActivatedEvent());
                    // Only the backing field is cleared, so the seating setter's save and
                    // pupil-selection steps are skipped when switching straight from the planner
                    // to absences.
                    seatingPlannerVisible = false;
                    if (AbsencesVM == null)
                    {
                        AbsencesVM = new CourseAbsencesViewModel(this);
                    }
                }
                else
                {
                    // Closing any open cell editor when leaving the grid makes pending edits
                    // commit or end before the view hides; each ?. skips the step if the view
                    // model or its grid is missing.
                    AbsencesVM?.GridControl?.View.CloseEditor();
                }

                RaisePropertyChanged(() => IsAbsenceViewVisible);
                RaisePropertyChanged(() => IsSeatingPlannerVisible);
                RaisePropertyChanged(() => IsNormalView);
            }
        }

        /// <summary>
        /// The normal view is shown only when no seating or absence view
        /// is active.
        /// </summary>
        public bool IsNormalView
        {
            get
            {
                if (IsSeatingPlannerVisible == true ||
                    IsAbsenceViewVisible == true)
                {
                    return false;
                }

                return true;
            }
        }

        public Course Course
        {
            get => Entity;
        }

        private void OnRefreshMarksMessage(RefreshMarksMessage obj)
        {
            // A marks refresh rebuilds the whole pupil set instead of updating single marks.
            ResetPupils();
        }

        public MarkSystemConfig MarkSystemConfig
        {
            get
            {
                if (markSystemCache == null)
                {
                    // First try the configuration stored on the course; a missing id or an id with
                    // no record leaves the cache null for the fallback below.
                    if (Course.MarkSystemConfigId.HasValue)
                    {
                        using (UnitOfWork uow = new UnitOfWork())
                        {
                            markSystemCache = uow.GetRepository<MarkSystemConfig>().Get(Course.MarkSystemConfigId.Value);
                        }
                    }
                }

                if (markSystemCache == null)
                {
                    using (UnitOfWork uow = new UnitOfWork())
                    {
                        // Fallback: take the default configuration of the 1–6 mark system, save
                        // it, and store its id on the course so later loads find it by id.
                        markSystemCache = ZenmezoService.Instance.GetMarkSystem(MarkSystemTypeIds.Mark_1_6).DefaultMarkSystemConfig;
                        uow.GetRepository<MarkSystemConfig>().Save(markSystemCache);
                        Course.MarkSystemConfigId = markSystemCache.Id;
                        // The course record is updated here, so the first read of this property
                        // can write to the database.
                        uow.GetRepository<Course>().Update(Course);
                    }
                }

                return markSystemCache;
            }
        }

        public string MarkSystemName
        {
            get
            {
                // Finds the mark system whose type id matches the configuration; reading
                // MarkSystemConfig here may trigger the lazy load above.
                MarkSystemBase markSystem = ZenmezoService.Instance.MarkSystems.FirstOrDefault(x => x.MarkSystemTypeId == MarkSystemConfig.MarkSystemTypeId);
                if (markSystem == null)
                {
                    // An unknown mark system type gives an empty name rather than null.
                    return string.Empty;
                }

                return markSystem.Name;
            }
        }
        #endregion

        private void OnSecondaryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to MarkFilterGroupEnabled refresh command states; other property
            // changes are ignored.
            if (e.PropertyName == "MarkFilterGroupEnabled")
                RefreshCommandStates();
        }

        private void OnCoursePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the IndicateIncorrectEntries setting refreshes command states.
            if (e.PropertyName == nameof(Properties.Settings.IndicateIncorrectEntries))
                RefreshCommandStates();
        }

        private void NotifyCourseChanged()
        {
            // The item is refreshed before notifications are raised, so bindings read current
            // values.
            RefreshItem();
            RaisePropertyChanged(() => Course);
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => SchoolYearDisplayName);
            RaisePropertyChanged(() => MainTeacher);
            RaisePropertyChanged(() => Teachers);
            RaisePropertyChanged(nameof(Title));
            // Broadcast last so other listeners such as course lists see the refreshed state.
            Messenger.Default.Send(new CoursesChangedMessage());
        }
    }
}
