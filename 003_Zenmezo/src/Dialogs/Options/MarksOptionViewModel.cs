/*
 * Backs the options page where a course's subjects, subject areas, area groups and mark-system
 * configuration are edited, loaded from the database and written back. Choosing a course first
 * saves pending edits of the previous course, then BuildUp reloads three observable collections
 * and the mark-system settings for the new one. Commands add, delete, reorder and import rows,
 * mostly by changing flags and positions on the item view models. Save writes everything in one
 * unit of work and clears the dirty flags. Deleted subjects wait in a separate list until then,
 * and deleted areas stay in their collection with a flag. The per-subject averaging switches are
 * mirrored through fields that are refreshed from the selected subject whenever they are read.
 */
namespace Zenmezo.Dialogs.Options
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using Zenmezo.DataAccess;
    using Zenmezo.DataAccess.Entities;
    using Zenmezo.Extensions;
    using Zenmezo.Messages;
    using Zenmezo.Utils.Marks;
    using Zenmezo.ViewModels;

    public partial class MarksOptionViewModel : BindableBase
    {
        /// <summary>
        /// This view model's own change flag; the IsDirty getter also looks at the dirty flags of
        /// every item view model.
        /// </summary>
        private bool isDirty;
        private ObservableCollection<AreaGroupItemViewModel> allAreaGroupItemViewModels = new ObservableCollection<AreaGroupItemViewModel>();
        private ObservableCollection<SubjectAreaItemViewModel> allSubjectAreaItemViewModels = new ObservableCollection<SubjectAreaItemViewModel>();
        private ObservableCollection<SubjectItemViewModel> allSubjectItemViewModels = new ObservableCollection<SubjectItemViewModel>();
        /// <summary>
        /// Subjects taken out of AllSubjectItemViewModels by the delete command, kept so Save can
        /// delete them, then cleared.
        /// </summary>
        private readonly List<SubjectItemViewModel> deletedSubjectItemViewModels = new List<SubjectItemViewModel>();
        private DelegateCommand importSubjectsCommand;
        private DelegateCommand<DevExpress.Xpf.Grid.TableView> deleteSubjectAreaCommand;
        private DelegateCommand<DevExpress.Xpf.Grid.TableView> deleteSubjectCommand;
        private DelegateCommand addSubjectCommand;
        private DelegateCommand addSubjectAreaCommand;
        private DelegateCommand<DevExpress.Xpf.Grid.RowData> moveSubjectUpCommand;
        private DelegateCommand<DevExpress.Xpf.Grid.RowData> moveSubjectDownCommand;
        private List<Course> courses;
        /// <summary>
        /// Stays null until a course is chosen; Save and BuildUp work on whatever course is stored
        /// here.
        /// </summary>
        private Course currentCourse = null;
        /// <summary>
        /// Set by BuildUp from the shared mark systems; every command's can-execute check needs it
        /// non-null and of a defined type.
        /// </summary>
        private MarkSystemBase currentMarkSystem;
        private DelegateCommand editMarkSystemConfigCommand;

        private DelegateCommand switchGroupAvgCommand;
        private DelegateCommand switchAreaGroupCommand;
        /// <summary>
        /// Cache of the selected subject's setting, refreshed in the getter but only while area
        /// groups are on.
        /// </summary>
        private bool useGroupAvg;
        /// <summary>
        /// Recomputed from the selected subject each time the selection changes; see
        /// SelectedSubject.
        /// </summary>
        private bool hasAreaGroups = false;
        private DelegateCommand switchWeightingByAreaCommand;
        /// <summary>
        /// Cache refreshed from the selected subject whenever UseWeightingByArea is read.
        /// </summary>
        private bool useWeightingByArea;
        /// <summary>
        /// Configuration of the current course's mark system, loaded in BuildUp and written by Save
        /// when it is not null.
        /// </summary>
        private MarkSystemConfig markSystemConfig;
        private DelegateCommand switchSubjectAreaAvgCommand;
        /// <summary>
        /// Cache refreshed from the selected subject whenever UseSubjectAreaAvg is read.
        /// </summary>
        private bool useSubjectAreaAvg;
        private SubjectItemViewModel selectedSubject;
        private SubjectAreaItemViewModel selectedSubjectArea;
        /// <summary>
        /// Overwritten by each read of CurrentCourseHasTestSets, which always asks the database
        /// again.
        /// </summary>
        private bool currentCourseHasTestSets;
        private DelegateCommand gotoHelpCommand;

        public MarksOptionViewModel()
        {
            // Preselects the course chosen in the main window. Reading Courses loads the list from
            // the database on first use, and the property setter then runs Save, which does
            // nothing with no course set yet, and BuildUp.
            if (this.currentCourse == null && CurrentCourseId != Guid.Empty)
                this.CurrentCourse = this.Courses.FirstOrDefault(t => t.Id == CurrentCourseId);
        }

        /// <summary>
        /// The id of the course selected in the main window, or an empty id without one.
        /// </summary>
        private static Guid CurrentCourseId => MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.SelectedCourseItem?.Course.Id ?? Guid.Empty;

        /// <summary>
        /// True when this view model or any subject, subject area or area group item reports a
        /// change. Example: own flag false but one subject area dirty gives true.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // The child flags are checked only when the own flag is false; an own flag of true
                // short-circuits to true.
                if (!this.isDirty && (this.AllAreaGroupItemViewModels.Any<AreaGroupItemViewModel>(t => t.IsDirty) || this.AllSubjectAreaItemViewModels.Any<SubjectAreaItemViewModel>(t => t.IsDirty) || this.AllSubjectItemViewModels.Any<SubjectItemViewModel>(t => t.IsDirty)))
                    return true;

                return this.isDirty;
            }

            // Sets only the own flag; child flags are not touched, which is why Save clears them
            // one by one before resetting this.
            set => this.isDirty = value;
        }

        public bool HasAreaGroups
        {
            get => this.hasAreaGroups;

            // Turning area groups off for a subject that owns groups asks first; on Yes the groups
            // are unlinked, on No the switch stays on.
            set
            {
                if (this.hasAreaGroups == value)
                    return;

                if (!value)
                {
                    if (this.selectedSubject != null)
                    {
                        // Area groups whose subject is the selected subject, the ones that would
                        // be left without a use.
                        var list = this.AllAreaGroupItemViewModels.Where(t =>
                                t.Item.SubjectId == this.selectedSubject.Item.Id).ToList();

                        if (list.Any())
                        {
                            // Only an explicit Yes detaches the groups; any other answer keeps
                            // area groups enabled.
                            if (DXMessageBox.Show(this.View, "Eine Area-Gruppe darf in einem Fach nicht verwendet werden, wenn keine Area-Gruppen aktiv sind.\r\nSoll die Zuordnung zu diesem Fach entfernt werden?", "Area-Gruppen nicht aktiv", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                            {
                                // The groups are unlinked from the subject by clearing their
                                // subject id, not deleted.
                                foreach (var areaGroupItemViewModel in list)
                                    areaGroupItemViewModel.Item.SubjectId = null;

                                // Clears the group choice of every subject area, including those
                                // of other subjects, and empties their choice lists before telling
                                // them to refresh.
                                foreach (var allSubjectAreaItemViewModel in this.AllSubjectAreaItemViewModels.ToList<SubjectAreaItemViewModel>())
                                {
                                    allSubjectAreaItemViewModel.AreaGroup = null;
                                    allSubjectAreaItemViewModel.AllAreaGroups = null;
                                    allSubjectAreaItemViewModel.RaiseAreaGroupsChanged();
                                }
                            }
                            else
                                value = true;
                        }
                    }
                }

                // After a refusal value is true again and equals the field, yet the steps below
                // still run, so the page is marked dirty and both notifications fire, which lets a
                // bound toggle snap back to on.
                this.hasAreaGroups = value;
                // Group averaging follows the area-group switch, so switching groups off also
                // turns group averaging off for the selected subject.
                this.UseGroupAvg = this.hasAreaGroups;
                this.IsDirty = true;

                this.RaisePropertyChanged(() => HasAreaGroups);
                this.RaisePropertyChanged(() => UseGroupAvg);
            }
        }

        public bool UseWeightingByArea
        {
            get
            {
                // With a subject selected the subject's value wins; without one the last cached
                // value is returned.
                if (this.SelectedSubject != null)
                    this.useWeightingByArea = this.SelectedSubject.UseWeightingByArea;

                return this.useWeightingByArea;
            }

            set
            {
                if (this.useWeightingByArea == value)
                    return;

                // The value is stored on the selected subject; with no subject selected the change
                // has nowhere to go besides the dirty flag.
                if (this.SelectedSubject != null)
                    this.SelectedSubject.UseWeightingByArea = value;

                this.IsDirty = true;

                // Raising SelectedSubject as well makes controls bound to the subject's own
                // properties read them again.
                this.RaisePropertyChanged(() => SelectedSubject);
                this.RaisePropertyChanged(() => UseWeightingByArea);
            }
        }

        public bool UseSubjectAreaAvg
        {
            get
            {
                // With a subject selected the subject's value wins; without one the last cached
                // value is returned.
                if (this.SelectedSubject != null)
                    this.useSubjectAreaAvg = this.SelectedSubject.UseSubjectAreaAvg;

                return this.useSubjectAreaAvg;
            }

            set
            {
                if (this.useSubjectAreaAvg == value)
                    return;

                // Field and subject are both updated, so the cache and the subject agree until the
                // selection changes.
                this.useSubjectAreaAvg = value;

                if (this.SelectedSubject != null)
                    this.SelectedSubject.UseSubjectAreaAvg = value;

                this.IsDirty = true;

                this.RaisePropertyChanged(() => SelectedSubject);
                this.RaisePropertyChanged(() => UseSubjectAreaAvg);
            }
        }

        public bool UseGroupAvg
        {
            get
            {
                // The subject's setting is read only while area groups are on; otherwise the
                // cached field is returned unchanged.
                if (this.SelectedSubject != null)
                    if (this.hasAreaGroups)
                        this.useGroupAvg = this.SelectedSubject.UseGroupAvg;
                return this.useGroupAvg;
            }

            set
            {
                if (this.useGroupAvg == value)
                    return;

                // Field and subject are both updated; with no subject selected only the cache
                // changes.
                this.useGroupAvg = value;

                if (this.SelectedSubject != null)
                    this.SelectedSubject.UseGroupAvg = value;

                this.IsDirty = true;

                this.RaisePropertyChanged(() => SelectedSubject);
                this.RaisePropertyChanged(() => UseGroupAvg);
            }
        }

        public bool IsSubjectSelected => this.SelectedSubject != null;

        /// <summary>
        /// Loaded once on first access and cached; later database changes to courses are not seen
        /// by this view model.
        /// </summary>
        public List<Course> Courses => this.courses ?? (this.courses = LoadCourses());

        private static List<Course> LoadCourses()
        {
            // The unit of work is disposed after ToList has materialized the courses.
            using (var unitOfWork = new UnitOfWork())
                return unitOfWork.CourseRepository.GetAll().ToList();
        }

        public Course CurrentCourse
        {
            get => this.currentCourse;

            set
            {
                if (this.currentCourse == value)
                    return;

                // Save must run before the field changes, because Save writes to the course stored
                // in currentCourse; the edits of the old course are stored first.
                this.Save();
                this.currentCourse = value;
                this.IsDirty = true;
                this.RaisePropertyChanged(() => CurrentCourse);

                // Setting the course to null leaves the previous collections in place, since only
                // a non-null course is rebuilt.
                if (this.currentCourse != null)
                    this.BuildUp();
            }
        }

        public bool CurrentCourseHasTestSets
        {
            get
            {
                // Asks the database on every read and reads members of currentCourse, so it may
                // only be read while a course is set, as the edit command's check ensures.
                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    var list = unitOfWork.TestSetRepository.GetTestSets(this.currentCourse, this.currentCourse.FirstDayOfSchoolYear).ToList();
                    this.currentCourseHasTestSets = list.Any<TestSet>();
                }
                return this.currentCourseHasTestSets;
            }
        }

        /// <summary>
        /// The list of mark systems comes from the application's shared service instance, not from
        /// this page's database loads.
        /// </summary>
        public List<MarkSystemBase> MarkSystems =>
            ZenmezoService.Instance.MarkSystems;

        public MarkSystemBase CurrentMarkSystem => this.currentMarkSystem;

        public SubjectItemViewModel SelectedSubject
        {
            get => this.selectedSubject;

            // No equality check: assigning the same subject still refreshes every dependent
            // binding and recomputes hasAreaGroups.
            set
            {
                this.selectedSubject = value;
                this.RaisePropertyChanged(() => SelectedSubject);
                this.RaisePropertyChanged(() => FilteredSubjectAreaItemViewModels);
                this.RaisePropertyChanged(() => UseWeightingByArea);
                this.RaisePropertyChanged(() => UseSubjectAreaAvg);
                this.RaisePropertyChanged(() => UseGroupAvg);

                // Area groups count as on only when the subject uses group averaging and owns at
                // least one area group. Example: UseGroupAvg true but no group with its id gives
                // false.
                if (this.selectedSubject != null)
                {
                    if (this.selectedSubject.UseGroupAvg)
                    {
                        var list =
                            this.AllAreaGroupItemViewModels.Where(t => t.Item.SubjectId == this.selectedSubject.Item.Id)
                                .ToList<AreaGroupItemViewModel>();
                        // The field is set directly rather than through HasAreaGroups, so a
                        // selection change neither prompts nor marks the page dirty.
                        this.hasAreaGroups = list.Any<AreaGroupItemViewModel>();
                        this.RaisePropertyChanged(() => HasAreaGroups);
                    }
                    else
                    {
                        this.hasAreaGroups = false;
                        this.RaisePropertyChanged(() => HasAreaGroups);
                    }
                }
                else
                {
                    this.hasAreaGroups = false;
                    this.RaisePropertyChanged(() => HasAreaGroups);
                }

                this.RaisePropertyChanged(() => OptionsHeader);
                this.RaisePropertyChanged(() => SubjectAreaColumnHeader);
                this.RaisePropertyChanged(() => IsSubjectSelected);
            }
        }

        public SubjectAreaItemViewModel SelectedSubjectArea
        {
            get => this.selectedSubjectArea;

            set
            {
                this.selectedSubjectArea = value;
                this.RaisePropertyChanged(() => SelectedSubjectArea);
            }
        }

        /// <summary>
        /// Toggles weighting by area for the selected subject through the property setter, which
        /// stores it on the subject.
        /// </summary>
        public DelegateCommand SwitchWeightingByAreaCommand => this.switchWeightingByAreaCommand ?? (this.switchWeightingByAreaCommand = new DelegateCommand(() =>
                                                                   {
                                                                       this.UseWeightingByArea =
                                                                           this.useWeightingByArea == false;
                                                                   }, () => true));

        /// <summary>
        /// Toggles area groups through the HasAreaGroups setter, so turning them off can still be
        /// refused in its prompt.
        /// </summary>
        public DelegateCommand SwitchAreaGroupCommand => this.switchAreaGroupCommand ?? (this.switchAreaGroupCommand = new DelegateCommand(() =>
                                                            {
                                                                this.HasAreaGroups = this.hasAreaGroups == false;
                                                            }, () => true));

        /// <summary>
        /// Toggling group averaging needs a confirmed warning first, then may be copied to every
        /// subject.
        /// </summary>
        public DelegateCommand SwitchGroupAvgCommand => this.switchGroupAvgCommand ?? (this.switchGroupAvgCommand = new DelegateCommand(() =>
                                                            {
                                                                if (!BeforeChangeUseGAverage())
                                                                    return;

                                                                // Negates the cached field, so the value toggled is
                                                                // the one last read through the getter.
                                                                this.UseGroupAvg = this.useGroupAvg == false;

                                                                UpdateUseGAverage();
                                                            }, () => true));

        /// <summary>
        /// Offers to copy the selected subject's group-averaging value to all subjects; with zero
        /// or one subject there is nothing to ask.
        /// </summary>
        private void UpdateUseGAverage()
        {
            if (this.AllSubjectItemViewModels.Count <= 1)
                return;

            // Only Yes copies the value; No leaves the other subjects as they were.
            if (DXMessageBox.Show(this.View, "Soll die Einstellung für alle Fächer übernommen werden?", "Einstellung für alle Fächer übernehmen?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window) !=
                MessageBoxResult.Yes)
                return;

            // Copies the cached field, which the toggle just set, onto every subject in the list,
            // including the selected one.
            foreach (var subjectItemViewModel in this.AllSubjectItemViewModels)
                subjectItemViewModel.UseGroupAvg = this.useGroupAvg;
        }

        /// <summary>
        /// Same flow as group averaging: warning, toggle, then an offer to copy the value to every
        /// subject.
        /// </summary>
        public DelegateCommand SwitchSubjectAreaAvgCommand => this.switchSubjectAreaAvgCommand ?? (this.switchSubjectAreaAvgCommand = new DelegateCommand(() =>
                                                                     {
                                                                         if (!BeforeChangeUseGAverage())
                                                                             return;

                                                                         this.UseSubjectAreaAvg =
                                                                             this.useSubjectAreaAvg == false;

                                                                         UpdateUseSubjectAreaAvg();
                                                                     }, () => true));

        /// <summary>
        /// Offers to copy the subject-area averaging value to all subjects; skipped when there are
        /// fewer than two subjects.
        /// </summary>
        private void UpdateUseSubjectAreaAvg()
        {
            if (this.AllSubjectItemViewModels.Count <= 1)
                return;

            if (DXMessageBox.Show(this.View, "Soll die Einstellung für alle Fächer übernommen werden?", "Einstellung für alle Fächer übernehmen?",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window) !=
                MessageBoxResult.Yes)
                return;

            foreach (var subjectItemViewModel in this.AllSubjectItemViewModels)
                subjectItemViewModel.UseSubjectAreaAvg = this.useSubjectAreaAvg;
        }

        /// <summary>
        /// Shows a warning that each subject has its own averaging settings and returns true only
        /// when the user answers Yes.
        /// </summary>
        private bool BeforeChangeUseGAverage()
        {
            var msg = new StringBuilder();

            msg.AppendLine("Achtung:");
            msg.AppendLine("In der aktuellen Version (30.05.2016) hat jedes Fach eigene Einstellungen für die Durchschnittsbildung.");
            msg.AppendLine();
            msg.AppendLine("Eingabe zurücksetzen?");

            if (DXMessageBox.Show(this.View, msg.ToString(), "Voreinstellungen überschreiben", MessageBoxButton.YesNo,
                    MessageBoxImage.Warning, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window) !=
                MessageBoxResult.Yes)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the current instance; BuildUp replaces it with a new collection, so bindings
        /// depend on the change notification it raises.
        /// </summary>
        public ObservableCollection<SubjectItemViewModel> AllSubjectItemViewModels => this.allSubjectItemViewModels;

        public ObservableCollection<AreaGroupItemViewModel> AllAreaGroupItemViewModels => this.allAreaGroupItemViewModels;

        public ObservableCollection<SubjectAreaItemViewModel> AllSubjectAreaItemViewModels => this.allSubjectAreaItemViewModels;

        /// <summary>
        /// Builds a new list on every read with the selected subject's areas that are not flagged
        /// as deleted; without a selected subject it is empty. Callers raise its change
        /// notification after edits.
        /// </summary>
        public List<SubjectAreaItemViewModel> FilteredSubjectAreaItemViewModels
        {
            get => this.AllSubjectAreaItemViewModels != null && this.selectedSubject != null ? this.AllSubjectAreaItemViewModels.Where(t => t.Item.SubjectId == this.selectedSubject.Item.Id && !t.IsDeleted).ToList() : new List<SubjectAreaItemViewModel>();
        }

        /// <summary>
        /// Opens the mark-system configuration as a modal child window with the current system, its
        /// configuration and whether the course already has test sets.
        /// </summary>
        public DelegateCommand EditMarkSystemConfigCommand => this.editMarkSystemConfigCommand
                                                                ?? (this.editMarkSystemConfigCommand = new DelegateCommand(() =>
                                                                    {
                                                                        MarkSystemConfigWindow markSystemConfigWindow = new MarkSystemConfigWindow();
                                                                        markSystemConfigWindow.Owner = this.View;
                                                                        MarkSystemConfigWindow window = markSystemConfigWindow;

                                                                        var systemConfigWindowViewModel =
                                                                            new MarkSystemConfigWindowViewModel(
                                                                                this.currentMarkSystem,
                                                                                this.markSystemConfig,
                                                                                this.CurrentCourseHasTestSets
                                                                            ) {View = window};

                                                                        window.DataContext =
                                                                            systemConfigWindowViewModel;

                                                                        // ShowDialog returns a nullable result; only true
                                                                        // marks the page changed, while false or null leaves
                                                                        // everything as it was.
                                                                        if (window.ShowDialog().GetValueOrDefault())
                                                                        {
                                                                            this.IsDirty = true;
                                                                            this.IsMarksOptionChanged = true;
                                                                        }
                                                                    }, () => this.CanEditMarkSystemConfig()));

        /// <summary>
        /// Deletes the grid's selected subject unless test sets refer to it, after the user
        /// confirms.
        /// </summary>
        public DelegateCommand<DevExpress.Xpf.Grid.TableView> DeleteSubjectCommand => this.deleteSubjectCommand ?? (this.deleteSubjectCommand = new DelegateCommand<DevExpress.Xpf.Grid.TableView>(t =>
                                                                                         {
                                                                                             // A missing view, a missing selection or a selected
                                                                                             // row of another type all end the command quietly.
                                                                                             SubjectItemViewModel viewModel = t?.Grid.SelectedItem as SubjectItemViewModel;
                                                                                             if (viewModel == null)
                                                                                                 return;

                                                                                             bool atLeastOneMarkPerSubject;
                                                                                             // Any stored test set with this subject's id blocks
                                                                                             // the delete; the check runs against the database,
                                                                                             // not against this page's unsaved state.
                                                                                             using (UnitOfWork unitOfWork = new UnitOfWork())
                                                                                                 atLeastOneMarkPerSubject = unitOfWork.TestSetRepository.GetAll().Any(testSet => testSet.SubjectId == viewModel.Item.Id);

                                                                                            if (atLeastOneMarkPerSubject)
                                                                                            {
                                                                                                DXMessageBox.Show(this.View, $"Das Fach \"{viewModel.Name}\" kann nicht gelöscht werden, da mindestens eine Markierung in diesem Fach vorhanden ist.", null, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Window);
                                                                                                 return;
                                                                                            }

                                                                                            // The confirmation defaults to Yes; only a Yes
                                                                                            // answer deletes.
                                                                                            if (DXMessageBox.Show(this.View, $"Soll das Fach \"{viewModel.Name}\" gelöscht werden?", null, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) ==
                                                                                                 MessageBoxResult.Yes)
                                                                                             {
                                                                                                 // A deleted subject is flagged and taken out of the
                                                                                                 // list, kept for Save together with its flagged
                                                                                                 // areas. Its position is set to zero and it is no
                                                                                                 // longer groupable. Other listeners learn of it
                                                                                                 // through the message.
                                                                                                 viewModel.IsDeleted = true;
                                                                                                 viewModel.Position = 0;
                                                                                                 viewModel.UseGroupAvg = false;
                                                                                                 this.AllSubjectItemViewModels.Remove(viewModel);
                                                                                                 this.deletedSubjectItemViewModels.Add(viewModel);
                                                                                                 foreach (var area in this.AllSubjectAreaItemViewModels.Where(area => area.Item.SubjectId == viewModel.Item.Id))
                                                                                                     area.IsDeleted = true;
                                                                                                 Messenger.Default.Send(new MarksOptionItemDeletedMessage(viewModel));
                                                                                                 // Renumbers the remaining subjects from zero in
                                                                                                 // Position, then Name order, closing the gap.
                                                                                                 // Example: positions 0, 2, 3 become 0, 1, 2.
                                                                                                 int num = 0;
                                                                                                 foreach (SubjectItemViewModel itemViewModel in this.AllSubjectItemViewModels.OrderBy<SubjectItemViewModel, int>(item => item.Position).ThenBy<SubjectItemViewModel, string>(item => item.Name))
                                                                                                     itemViewModel.Position = num++;
                                                                                                 this.IsDirty = true;
                                                                                             }
                                                                                         }, t => this.CanDeleteItems()));

        /// <summary>
        /// Moves a subject one row up by swapping its position with the row shown above it in the
        /// grid.
        /// </summary>
        public DelegateCommand<DevExpress.Xpf.Grid.RowData> MoveSubjectUpCommand => this.moveSubjectUpCommand ?? (this.moveSubjectUpCommand = new DelegateCommand<DevExpress.Xpf.Grid.RowData>(t =>
                                                                                        {
                                                                                            if (t == null)
                                                                                                return;

                                                                                            SubjectItemViewModel row = t.Row as SubjectItemViewModel;
                                                                                            if (row == null)
                                                                                                return;

                                                                                            // Only works when the row belongs to a grid control;
                                                                                            // other data controls end the command.
                                                                                            if (!(t.View.DataControl is GridControl gridControl))
                                                                                                return;

                                                                                            // The rows in the order the grid currently shows
                                                                                            // them, which is what "above" refers to.
                                                                                            var dataItems = gridControl.GetDataItems<SubjectItemViewModel>();

                                                                                            // Starts at index 1, since the first row has nothing
                                                                                            // above it; moving it up does nothing.
                                                                                            for (int index = 1; index < dataItems.Count; ++index)
                                                                                            {
                                                                                                if (dataItems[index] == row)
                                                                                                {
                                                                                                    var r1 = dataItems[index];
                                                                                                    var position = r1.Position;
                                                                                                    // Relies on neighbouring rows having consecutive
                                                                                                    // positions. Example: rows with positions 1 and 2,
                                                                                                    // moving the second up, give it 1 and the first 2.
                                                                                                    r1.Position = position - 1;
                                                                                                    var r2 = dataItems[index - 1];
                                                                                                    position = r2.Position;
                                                                                                    r2.Position = position + 1;
                                                                                                }
                                                                                            }
                                                                                            // The grid is refreshed so its sorting picks up the
                                                                                            // changed positions.
                                                                                            gridControl.RefreshData();
                                                                                        }, dataItems => this.CanDeleteItems()));

        /// <summary>
        /// Moves a subject one row down by swapping its position with the row shown below it in the
        /// grid.
        /// </summary>
        public DelegateCommand<DevExpress.Xpf.Grid.RowData> MoveSubjectDownCommand => this.moveSubjectDownCommand ?? (this.moveSubjectDownCommand = new DelegateCommand<DevExpress.Xpf.Grid.RowData>(t =>
                                                                                          {
                                                                                              if (t == null)
                                                                                                  return;

                                                                                              SubjectItemViewModel row = t.Row as SubjectItemViewModel;
                                                                                              if (row == null)
                                                                                                  return;

                                                                                              if (!(t.View.DataControl is GridControl gridControl))
                                                                                                  return;

                                                                                              var dataItems = gridControl.GetDataItems<SubjectItemViewModel>();

                                                                                              // Stops before the last row, since that row has
                                                                                              // nothing below it; moving it down does nothing.
                                                                                              for (int index = 0; index < dataItems.Count - 1; ++index)
                                                                                              {
                                                                                                  if (dataItems[index] == row)
                                                                                                  {
                                                                                                      var r1 = dataItems[index];
                                                                                                      var position = r1.Position;
                                                                                                      // Example: rows with positions 3 and 4, moving the
                                                                                                      // first down, give it 4 and the second 3.
                                                                                                      r1.Position = position + 1;
                                                                                                      var r2 = dataItems[index + 1];
                                                                                                      position = r2.Position;
                                                                                                      r2.Position = position - 1;
                                                                                                  }
                                                                                              }
                                                                                              // The grid is refreshed so the new positions take
                                                                                              // effect in its order.
                                                                                              gridControl.RefreshData();
                                                                                          }, dataItems => this.CanDeleteItems()));

        /// <summary>
        /// Adds a new subject to the current course with a placeholder name, subject-area averaging
        /// on and group averaging off.
        /// </summary>
        public DelegateCommand AddSubjectCommand => this.addSubjectCommand ?? (this.addSubjectCommand = new DelegateCommand(() =>
        {
            SubjectItemViewModel subjectViewModel = SubjectItemViewModel.CreateInstance(new Subject()
                                                            {
                                                                Name = "Fachname"
                                                            });

            subjectViewModel.Course = this.currentCourse;
            // A high position places the new subject after the renumbered ones when rows are
            // sorted by position.
            subjectViewModel.Position = 999;
            subjectViewModel.UseSubjectAreaAvg = true;
            subjectViewModel.UseGroupAvg = false;

            var items = this.AllSubjectItemViewModels.Where(item =>
            {
                bool? isDeleted = item.IsDeleted;
                return !(isDeleted.GetValueOrDefault() == false & isDeleted.HasValue);
            }).OrderBy<SubjectItemViewModel, int>(item => item.Position).ThenBy<SubjectItemViewModel, string>(item => item.Name);

            var num = 0;

            foreach (SubjectItemViewModel itemViewModel in items)
                itemViewModel.Position = num++;

            // The new subject is only in memory; Save stores it with the rest.
            this.AllSubjectItemViewModels.Add(subjectViewModel);

            // Listeners are told that a subject was added; the message carries the item and the
            // Subject category.
            Messenger.Default.Send(new MarksOptionItemAddedMessage(subjectViewModel, AddCategory.Subject));
            this.IsDirty = true;
        }, () => this.CanAddItems()));

        public DelegateCommand AddSubjectAreaCommand => this.addSubjectAreaCommand ?? (this.addSubjectAreaCommand = new DelegateCommand(() =>
        {
            SubjectAreaItemViewModel subjectAreaItemViewModel = SubjectAreaItemViewModel.CreateInstance(new SubjectArea()
            {
                Name = "Fachgebiet"
            });

            // Needs a selected subject, because the new area is attached to it. CanAddItems does
            // not check the selection, so the command's predicate adds that check.
            subjectAreaItemViewModel.Item.SubjectId = this.SelectedSubject.Item.Id;
            subjectAreaItemViewModel.Subject = this.SelectedSubject.Item;
            // The area gets this view model and the shared area-group collection, so it can offer
            // every group as a choice.
            subjectAreaItemViewModel.MarksOptionViewModel = this;
            subjectAreaItemViewModel.AllAreaGroups = this.allAreaGroupItemViewModels;

            this.AllSubjectAreaItemViewModels.Add(subjectAreaItemViewModel);
            // The grid is bound to the filtered list, which is rebuilt on each read, so the new
            // area shows only after this notification.
            this.RaisePropertyChanged(() => FilteredSubjectAreaItemViewModels);

            Messenger.Default.Send(new MarksOptionItemAddedMessage(subjectAreaItemViewModel, AddCategory.SubjectArea));
            this.IsDirty = true;
        }, () => this.CanAddItems() && this.IsSubjectSelected));

        /// <summary>
        /// Passes the request on to the main window's help command; without a main window view
        /// model nothing happens.
        /// </summary>
        public DelegateCommand GotoHelpCommand => this.gotoHelpCommand ?? (this.gotoHelpCommand = new DelegateCommand(() =>
        {
            MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.GotoHelpCommand.Execute(null);
        }, () => true));

        /// <summary>
        /// Opens the import window for the current course and adds the subjects chosen there as new
        /// subjects of this course.
        /// </summary>
        public DelegateCommand ImportSubjectsCommand => this.importSubjectsCommand ?? (this.importSubjectsCommand = new DelegateCommand(() =>
        {
            // Pending edits are saved first, since both outcomes below rebuild the page from the
            // database and would otherwise drop them.
            this.Save();
            ImportSubjectsWindow importSubjectsWindow = new ImportSubjectsWindow(this.currentCourse)
            {
                Owner = this.View
            };
            // Cancelling the import reloads subjects, subject areas and area groups from the
            // database and rebuilds the page. Anything the import window changed before closing is
            // then picked up.
            if (!importSubjectsWindow.ShowDialog().GetValueOrDefault())
            {
                this.BuildUp();
                return;
            }

            // A dialog result of true with a null selection ends the command without a rebuild.
            List<SubjectItemViewModel> subjectItemViewModelList = importSubjectsWindow.SelectedSubjects;

            if (subjectItemViewModelList == null)
                return;

            if (subjectItemViewModelList.Any())
            {
                foreach (var subject in subjectItemViewModelList)
                {
                    // Subjects whose id already occurs in this course are skipped, so importing
                    // the same subject twice adds it once.
                    if (!this.AllSubjectItemViewModels.Any(t => t.Item.Id == subject.Item.Id))
                    {
                        subject.Course = this.currentCourse;
                        // Added as a new subject (an empty id gets a fresh one on save), so the chosen one stays in its course.
                        subject.Item.Id = Guid.Empty;
                        // Each imported subject is written at once in its own unit of work, not
                        // saved later with the rest.
                        using (var unitOfWork = new UnitOfWork())
                            unitOfWork.SubjectRepository.Save(subject.Item);

                        this.IsDirty = true;
                        this.IsMarksOptionChanged = true;
                    }
                }

                // Reloads everything, so the imported subjects appear with their stored ids; with
                // an empty selection no rebuild runs.
                this.BuildUp();
            }
        }, () => this.CanAddItems()));

        public DelegateCommand<DevExpress.Xpf.Grid.TableView> DeleteSubjectAreaCommand => this.deleteSubjectAreaCommand ?? (this.deleteSubjectAreaCommand = new DelegateCommand<DevExpress.Xpf.Grid.TableView>(t =>
        {
            // Uses the grid's selected row; a missing view, a missing selection or a row of
            // another type ends the command.
            SubjectAreaItemViewModel viewModel = t?.Grid.SelectedItem as SubjectAreaItemViewModel;
            if (viewModel == null)
                return;

            if (DXMessageBox.Show(this.View, "Soll das Fachgebiet \"" + viewModel.Name + "\" gelöscht werden?", "Fachgebiet löschen", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) ==
                MessageBoxResult.Yes)
            {
                viewModel.IsDeleted = true;
                // The area is only flagged as deleted, not removed from the collection. Raising the
                // filtered list gives the grid a new list without the row.
                this.RaisePropertyChanged(() => FilteredSubjectAreaItemViewModels);
                this.IsDirty = true;
            }
        }, t => this.CanDeleteSubjectArea(t)));

        /// <summary>
        /// The options window, used as owner of every message box and child window opened here.
        /// </summary>
        public OptionsWindow View { get; set; }

        /// <summary>
        /// Falls back to a generic header without a selected subject; otherwise the header includes
        /// the subject's name.
        /// </summary>
        public string SubjectAreaColumnHeader
        {
            get => this.SelectedSubject == null ? "Zuordnung Subject-Areas" : string.Format("Subject-Areas\r\nzu {0} zuordnen", this.SelectedSubject.Name);
        }

        /// <summary>
        /// Falls back to a generic header without a selected subject; otherwise the header includes
        /// the subject's name.
        /// </summary>
        public string OptionsHeader
        {
            get => this.SelectedSubject == null ? "Leistungsberechnung wählen" : string.Format("Leistungsberechnung für {0}", this.SelectedSubject.Name);
        }

        /// <summary>
        /// Lets a caller refresh both headers after a subject's name changes, since neither header
        /// tracks the name by itself.
        /// </summary>
        public void RaiseSubjectNameChanged()
        {
            this.RaisePropertyChanged(() => SubjectAreaColumnHeader);
            this.RaisePropertyChanged(() => OptionsHeader);
        }

        /// <summary>
        /// Reloads subjects, area groups, subject areas and the mark system of the current course
        /// from the database. This replaces all three collections with new instances, so their
        /// change notifications are raised afterwards.
        /// </summary>
        /// <summary>
        /// Writes the course's subjects, area groups, subject areas (deleted rows are removed) and its
        /// mark system configuration when anything changed.
        /// </summary>
        public void Save()
        {
            // Nothing is written when nothing changed or no course is set.
            if (!this.IsDirty || this.currentCourse == null)
                return;

            // All writes of one save go through a single unit of work.
            using (var unitOfWork = UnitOfWorkFactory.CreateUnitOfWork())
            {
                // Removed subjects are not in the main list any more, so the kept list is
                // appended; each flagged item is deleted, the rest saved.
                foreach (var item in this.allSubjectItemViewModels.Concat(this.deletedSubjectItemViewModels))
                    if (item.IsDeleted) unitOfWork.SubjectRepository.Delete(item.Model); else unitOfWork.SubjectRepository.Save(item.Model);
                foreach (var item in this.allAreaGroupItemViewModels)
                    if (item.IsDeleted) unitOfWork.AreaGroupRepository.Delete(item.Model); else unitOfWork.AreaGroupRepository.Save(item.Model);
                foreach (var item in this.allSubjectAreaItemViewModels)
                    if (item.IsDeleted) unitOfWork.SubjectAreaRepository.Delete(item.Model); else unitOfWork.SubjectAreaRepository.Save(item.Model);
                // Without a loaded configuration the course keeps its stored configuration link.
                if (this.markSystemConfig != null)
                {
                    unitOfWork.MarkSystemConfigRepository.Save(this.markSystemConfig);
                    // Links the course to the saved configuration, which matters when BuildUp
                    // picked a fallback configuration.
                    this.currentCourse.MarkSystemConfigId = this.markSystemConfig.Id;
                    unitOfWork.CourseRepository.Update(this.currentCourse);
                }
            }

            // The child flags are cleared first, because the IsDirty getter would otherwise keep
            // reporting a change.
            foreach (var item in this.allSubjectItemViewModels) item.IsDirty = false;
            foreach (var item in this.allAreaGroupItemViewModels) item.IsDirty = false;
            foreach (var item in this.allSubjectAreaItemViewModels) item.IsDirty = false;
            // Emptying the list keeps the same subjects from being deleted again on the next save.
            this.deletedSubjectItemViewModels.Clear();
            this.IsDirty = false;
            // The service reloads its subjects, areas and area groups, so the ribbon sees the saved ones.
            Messenger.Default.Send(new MarksOptionChangedMessage());
        }

        private void BuildUp()
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                // Loads the current course's subjects; the course must be set, which the
                // CurrentCourse setter ensures before calling.
                var courseSubjects = unitOfWork.SubjectRepository.GetBy(this.CurrentCourse).ToList();

                var subjectsSorted = courseSubjects
                    .OrderBy(s => s.Position)
                    .ThenBy(s => s.Name);

                var subjectViewModels = subjectsSorted.Select(SubjectItemViewModel.CreateInstance).ToList();

                // Renumbers positions from zero in stored Position, then Name order. Example: B at
                // 5, A at 5, C at 9 become A 0, B 1, C 2.
                var num = 0;
                    foreach (SubjectItemViewModel subjectViewModel in subjectViewModels)
                        subjectViewModel.Position = num++;

                // The fields are replaced directly rather than through the properties, so the
                // change notifications are raised together after loading.
                this.allSubjectItemViewModels = new ObservableCollection<SubjectItemViewModel>(subjectViewModels);

                // Area groups are collected subject by subject, so only groups attached to a
                // subject of this course are loaded.
                var areaGroups = courseSubjects.SelectMany(subject => unitOfWork.AreaGroupRepository.GetBy(subject)).ToList();

                var areaGroupViewModels = areaGroups.Select(AreaGroupItemViewModel.CreateInstance).ToList();

                // Links each group to its subject entity; a group whose subject id matches none of
                // the loaded subjects gets null.
                foreach (AreaGroupItemViewModel areaGroupViewModel in areaGroupViewModels)
                    areaGroupViewModel.Subject = courseSubjects.FirstOrDefault(s => s.Id == areaGroupViewModel.Item.SubjectId);

                this.allAreaGroupItemViewModels = new ObservableCollection<AreaGroupItemViewModel>(areaGroupViewModels);
                // Subject areas are likewise loaded per subject of the course, with null as second
                // argument.
                var subjectAreas = courseSubjects.SelectMany(subject => unitOfWork.SubjectAreaRepository.GetBy(subject, null)).ToList();

                var subjectAreaViewModels =
                    subjectAreas.Select(SubjectAreaItemViewModel.CreateInstance).ToList();

                foreach (SubjectAreaItemViewModel areaItemViewModel in subjectAreaViewModels)
                {
                    areaItemViewModel.MarksOptionViewModel = this;
                    areaItemViewModel.Subject =
                        courseSubjects
                        .FirstOrDefault(s =>
                            s.Id == areaItemViewModel.Item.SubjectId);
                    // The area's group is taken from the loaded group entities by id; null when it
                    // has no group or the group is not among them.
                    areaItemViewModel.AreaGroup =
                        areaGroups.FirstOrDefault(a =>
                            a.Id == areaItemViewModel.Item.AreaGroupId);
                    // Every area shares the same group collection, so a group added later appears
                    // in all their choice lists.
                    areaItemViewModel.AllAreaGroups = this.allAreaGroupItemViewModels;
                }
                this.allSubjectAreaItemViewModels = new ObservableCollection<SubjectAreaItemViewModel>(subjectAreaViewModels);

                // The configuration is reset, so a course without a matching configuration does
                // not keep the previous course's one.
                this.markSystemConfig = null;
                if (this.CurrentCourse != null)
                {
                    // When the repository holds no configuration at all, the configuration stays
                    // null and no mark system is looked up.
                    if (unitOfWork.MarkSystemConfigRepository.GetAll().Any())
                    {
                        // A course with a stored configuration id uses that configuration when it
                        // still exists.
                        if (CurrentCourse.MarkSystemConfigId != null && CurrentCourse.MarkSystemConfigId.HasValue)
                        {
                            if (CurrentCourse.MarkSystemConfigId != null && CurrentCourse.MarkSystemConfigId.HasValue)
                                this.markSystemConfig = unitOfWork.MarkSystemConfigRepository.GetAll().FirstOrDefault(t => t.Id == CurrentCourse.MarkSystemConfigId.Value);
                        }

                        // Falls back to a configuration of the Mark_1_6 type and marks the page
                        // dirty, so the next save links it to the course.
                        if (this.markSystemConfig == null)
                        {
                            this.markSystemConfig = unitOfWork.MarkSystemConfigRepository.GetAll().FirstOrDefault(t => t.MarkSystemTypeId == MarkSystemTypeIds.Mark_1_6);
                            this.IsDirty = true;
                        }

                        // The mark system is the shared one whose type id equals the
                        // configuration's type id; it gates every command.
                        this.currentMarkSystem =
                            this.MarkSystems.FirstOrDefault(t => t.MarkSystemTypeId == this.markSystemConfig.MarkSystemTypeId);
                    }
                }
            }

            // The page counts as changed after each rebuild, so the next course switch or save
            // writes all rows back.
            this.IsDirty = true;
            this.RaisePropertyChanged(() => AllSubjectItemViewModels);
            this.RaisePropertyChanged(() => AllAreaGroupItemViewModels);
            this.RaisePropertyChanged(() => AllSubjectAreaItemViewModels);

            // Selecting the first subject, or null for a course without subjects, refreshes the
            // headers, the filtered areas and hasAreaGroups.
            this.SelectedSubject = this.AllSubjectItemViewModels.FirstOrDefault();
        }

        /// <summary>
        /// Set when the mark-system configuration is confirmed or subjects are imported; nothing in
        /// this class resets it.
        /// </summary>
        public bool IsMarksOptionChanged { get; set; }

        /// <summary>
        /// Adding needs a course and a mark system of a defined type; the area command adds a
        /// selected-subject check on top.
        /// </summary>
        private bool CanAddItems() => this.CurrentCourse != null
                                      && this.currentMarkSystem != null
                                      && this.currentMarkSystem.MarkSystemTypeId !=
                                      MarkSystemTypeIds.NotDefined;

        /// <summary>
        /// The same condition as adding; the delete and both move commands use it.
        /// </summary>
        private bool CanDeleteItems() => this.CurrentCourse != null
                                         && this.currentMarkSystem != null
                                         && this.currentMarkSystem.MarkSystemTypeId !=
                                         MarkSystemTypeIds.NotDefined;

        /// <summary>
        /// The same condition as adding; it also ensures a course is set before
        /// CurrentCourseHasTestSets is read.
        /// </summary>
        private bool CanEditMarkSystemConfig() => this.CurrentCourse != null
                                                  && this.currentMarkSystem != null
                                                  && this.currentMarkSystem.MarkSystemTypeId !=
                                                  MarkSystemTypeIds.NotDefined;

        /// <summary>
        /// The same condition as adding; the table view passed in is not used.
        /// </summary>
        private bool CanDeleteSubjectArea(TableView tableView) => this.CurrentCourse != null
                                                          && this.currentMarkSystem != null
                                                          && this.currentMarkSystem.MarkSystemTypeId !=
                                                          MarkSystemTypeIds.NotDefined;

        /// <summary>
        /// Creates an area group with the given name for the selected subject and offers it to
        /// every subject area.
        /// </summary>
        public void AddNewAreaGroup(string newAreaGroupName)
        {
            var selectedSubject = this.SelectedSubject;

            // Without a selected subject there is no subject to attach the group to, so nothing
            // happens.
            if (selectedSubject == null)
                return;

            // A group with exactly the same name anywhere in the collection, under any subject,
            // stops the add; the comparison is case-sensitive.
            if (this.AllAreaGroupItemViewModels.Any(t => t.Name == newAreaGroupName))
                return;

            Zenmezo.DataAccess.Entities.AreaGroup areaGroupItem = new Zenmezo.DataAccess.Entities.AreaGroup();
            areaGroupItem.Name = newAreaGroupName;
            areaGroupItem.SubjectId = selectedSubject.Item.Id;
            // The id is given now, so an area that picks the group before the save stores it.
            areaGroupItem.Id = Guid.NewGuid();

            // The group is only kept in memory; Save stores it with the other groups.
            AreaGroupItemViewModel viewModel = AreaGroupItemViewModel.CreateInstance(areaGroupItem);
            viewModel.Subject = selectedSubject.Item;
            this.AllAreaGroupItemViewModels.Add(viewModel);

            this.RaisePropertyChanged(() => AllAreaGroupItemViewModels);

            // The visible areas get the collection reassigned, so their choice lists point at the
            // current instance.
            foreach (var subjectAreaViewModel in this.FilteredSubjectAreaItemViewModels)
                subjectAreaViewModel.AllAreaGroups = this.AllAreaGroupItemViewModels;

            // Tells every area, not only the visible ones, to refresh its group choices.
            this.RefreshAreaGroups();

            this.IsDirty = true;
        }

        /// <summary>
        /// Makes every subject area, including flagged-deleted ones and those of other subjects,
        /// raise its group-list change.
        /// </summary>
        public void RefreshAreaGroups()
        {
            foreach (var subjectAreaItemViewModel in this.AllSubjectAreaItemViewModels)
            {
                // Each area's choice list is refreshed so the new group appears.
                subjectAreaItemViewModel.RaiseAreaGroupsChanged();
            }
        }
    }
}
