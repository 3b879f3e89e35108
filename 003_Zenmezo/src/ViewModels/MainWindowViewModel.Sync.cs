/*
 * Handles syncing, the course ribbon and the absence dialogs for the main window view model.
 * PerformSync reads the sync settings from ZenmezoService. If sync is enabled, it starts
 * SyncViewModel.SyncAsync with a Progress callback into a modal progress window and holds
 * IsSyncing true until that window closes. The sync-state setters raise change notifications only
 * on a real change, and derived flags such as IsSyncEnabled are notified along with their source.
 * Ribbon handlers wrap ribbon items as CourseItemViewModel selections, and the nested
 * CommandActions class holds static delegate slots plus the shared Instance whose predicates gate
 * commands and pick dialog defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using Zenmezo.DbSyncManager;
using Zenmezo.Common;
using Zenmezo.Dialogs.Absences.Jump;
using Zenmezo.Dialogs.Options;
using Zenmezo.Messages;
using Zenmezo.Theme.ProgressWindow;
using Zenmezo.Utils;
using Zenmezo.Views;
using Zenmezo.ViewModels.Absences;
using Zenmezo.ViewModels.Absences.Jump;

namespace Zenmezo.ViewModels;

public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
{
    private void ReloadCurrentCourse()
    {
        // Only a CourseViewModel workspace has an item to refresh; any other workspace, or none,
        // makes this a no-op.
        var course = CurrentWorkspaceViewModel as CourseViewModel;
        if (course == null)
            return;

        course.RefreshItem();
    }

    public void RefreshCourseItems()
    {
        // Only change notifications are raised here, so bindings re-read both ribbon lists;
        // nothing is reloaded from storage.
        RaisePropertyChanged(() => RibbonCourseItems);
        RaisePropertyChanged(() => RibbonArchivedCourseItems);
    }

    public void RefreshAbsences()
    {
        var course = CurrentWorkspaceViewModel as CourseViewModel;
        if (course == null)
            return;

        // AbsencesVM may be null for a course, in which case nothing is refreshed.
        var vm = course.AbsencesVM;
        if (vm != null) vm.RefreshAbsences();
    }

    public bool IsSyncing
    {
        // Backed by isSyncing, so a change to that field made without this setter raises no
        // notification.
        get => isSyncing;
        set
        {
            if (isSyncing == value)
                return;
            isSyncing = value;
            RaisePropertyChanged(() => IsSyncing);
        }
    }

    public bool NeedsSyncing
    {
        // Backed by needsSyncing; the setter raises NeedsSyncing only when the value actually
        // changes.
        get => needsSyncing;
        set
        {
            if (needsSyncing == value)
                return;
            needsSyncing = value;
            RaisePropertyChanged(() => NeedsSyncing);
        }
    }

    public bool ShowGoToSyncSettingsPageButton { get; set; }

    /// <summary>
    /// Each read builds a new DelegateCommand whose can-execute check is a predicate on
    /// CommandActions.Instance; ShowSyncOptionsCommand below works the same way.
    /// </summary>
    public ICommand PerformSyncCommand => new DelegateCommand(PerformSync, CommandActions.Instance.IsLicenseFeature17);

    public ICommand ShowSyncOptionsCommand => new DelegateCommand(ShowSyncOptions, CommandActions.Instance.IsLicenseFeature18);

    private void PerformSync()
    {
        var settings = ZenmezoService.Instance.GetSyncSettings();
        // Null settings count as not set up: null != true, so the warning shows and no sync
        // starts.
        if (settings?.IsSyncEnabled != true)
        {
            _ = MessageBox.Show(Constants.SYNC_NOT_PROPERLY_SET, Constants.SYNCHRO, MessageBoxButton.OK,
                MessageBoxImage.Exclamation);
            return;
        }

        var vm = new SyncViewModel(this, settings);
        // ShowDialog below blocks until the progress window closes, so IsSyncing stays true while
        // it is open. The sync task itself is not awaited. The finally block clears both flags
        // once the dialog returns, and also if creating or showing the window throws.
        IsSyncing = true;
        try
        {
            var window = CreateProgressWindow();
            // Progress<T> posts each report to the synchronization context captured here, so
            // window.UpdateProgressWindow runs on the thread that built the window.
            var progress = new Progress<ProgressMessage>(window.UpdateProgressWindow);
            _ = vm.SyncAsync(progress);
            _ = window.ShowDialog();
        }
        finally
        {
            IsSyncing = false;
            NeedsSyncing = false;
        }
    }

    private void ShowSyncOptions()
    {
        var dlg = new OptionsWindow();
        dlg.Owner = Application.Current.MainWindow;
        // Opens the options window directly at the Sync category, modal over the main window.
        _ = dlg.ShowDialog(OptionsWindow.OptionCategory.Sync);
    }

    public ObservableCollection<SyncLog>? Logs
    {
        get => logs;
        set
        {
            // Comparison is by reference: assigning the same collection again raises nothing even
            // if its contents changed, while a new instance with equal contents does notify.
            if (ReferenceEquals(logs, value))
                return;
            logs = value;
            RaisePropertyChanged(() => Logs);
        }
    }

    public SyncSettings? SyncSettings
    {
        get => syncSettings;
        set
        {
            if (ReferenceEquals(syncSettings, value))
                return;
            syncSettings = value;
            RaisePropertyChanged(() => SyncSettings);
            // IsSyncEnabled is computed from SyncSettings, so it must be notified here or bound
            // controls keep the old value.
            RaisePropertyChanged(() => IsSyncEnabled);
        }
    }

    /// <summary>
    /// Unlike PerformSync, this treats a null SyncSettings as enabled: null gives true, and
    /// settings with IsSyncEnabled false give false.
    /// </summary>
    public bool IsSyncEnabled => SyncSettings == null || SyncSettings.IsSyncEnabled;

    private ProgressWindow CreateProgressWindow()
    {
        var window = new ProgressWindow(true, 0, 100)
        {
            Title = Constants.SYNCHRO,
            Header = Constants.SYNC_WITH_SERVER,
            Owner = Application.Current.MainWindow,
            DescriptionToolTip = Constants.SYNC_EXPLANATION
        };

        return window;
    }

    private void ApplySyncSettings()
    {
        // Replaces the cached settings with a fresh read; a new instance from the service triggers
        // both notifications in the setter.
        SyncSettings = ZenmezoService.Instance.GetSyncSettings();
    }

    private void ShowAbsencesJumpDialog()
    {
        // With no selection the tuple is null, and the view model gets null for both the course id
        // and the pupils.
        var tuple = CurrentCourseIdPupilSelection;
        var vm = new AbsencesJumpViewModel(tuple?.CourseId, tuple?.Pupils);
        var dlg = new AbsencesJumpDialog();
        dlg.DataContext = vm;
        dlg.Owner = Application.Current.MainWindow;
        // FirstOrDefault leaves the unit null when no unit matches the predicate; the same applies
        // to Reason below.
        vm.SelectedAbsenceUnit = vm.AbsenceUnits.FirstOrDefault(CommandActions.Instance.IsAbsenceUnitPrimary);
        // The plain dialog records absences; the filtered variant below preselects the secondary
        // unit and code, excused.
        vm.IsExcused = false;
        vm.Reason = vm.AbsenceReasons.FirstOrDefault(CommandActions.Instance.IsPrimaryAbsenceCode);
        _ = dlg.ShowDialog();
    }

    private void ShowAbsencesJumpDialogWithFilter()
    {
        var tuple = CurrentCourseIdPupilSelection;
        var vm = new AbsencesJumpViewModel(tuple?.CourseId, tuple?.Pupils);
        var dlg = new AbsencesJumpDialog();
        dlg.DataContext = vm;
        dlg.Owner = Application.Current.MainWindow;
        vm.SelectedAbsenceUnit = vm.AbsenceUnits.FirstOrDefault(CommandActions.Instance.IsAbsenceUnitSecondary);
        vm.IsExcused = true;
        vm.Reason = vm.AbsenceReasons.FirstOrDefault(CommandActions.Instance.IsSecondaryAbsenceCode);
        _ = dlg.ShowDialog();
    }

    private void RaiseIsActivatedChanged()
    {
        RaisePropertyChanged(() => IsActivated);
    }

    private void OnRibbonSelectCourse(RibbonCourseItemSelectCourse item)
    {
        // Only selects the course; OnSelectCourseItem below also opens it.
        SelectedCourseItem = CourseItemViewModel.WrapFrom(item);
    }

    private void OnCreateNewCourse(RibbonCourseItemCreateNew _)
    {
        CreateCourse();
    }

    private bool CanDeleteCourse()
    {
        // Deleting requires a selected course item.
        return SelectedCourseItem != null;
    }

    private void OnDeleteCourse(RibbonCourseItemDelete _)
    {
        DeleteCourse();
    }

    private void OnSelectCourseItem(RibbonCourseItemSelectCourse item)
    {
        SelectedCourseItem = CourseItemViewModel.WrapFrom(item);
        // The selection setter runs before OpenCourse, which is then given the newly wrapped item.
        OpenCourse(SelectedCourseItem);
    }

    private void PrintTemplateGeneralChecklist(IWorkspaceView view)
    {
        // The second argument is false here (the checklist without images) and true in
        // PrintTemplateGeneralChecklistWithImages (with images); the view itself is not used.
        PrintGeneralChecklist(view, false);
    }

    private void PrintTemplateGeneralChecklistWithImages()
    {
        PrintGeneralChecklist(null, true);
    }

    private void SendCloseWindowMessage()
    {
        // Sends through the default DevExpress messenger, so any registered CloseWindowMessage
        // receiver gets it.
        var messenger = Messenger.Default;
        var closeWindowMessage = new CloseWindowMessage();
        // The message carries this view model so a receiver can tell which view model asked to
        // close.
        closeWindowMessage.ViewModel = this;
        messenger.Send(closeWindowMessage);
    }

    [Serializable]
    internal sealed partial class CommandActions
    {
        /// <summary>
        /// Static nullable delegate slots shared by every user of the class. Each stays null until
        /// assigned, and invoking one that is still null throws NullReferenceException.
        /// </summary>
        public static DoWorkEventHandler? SyncWorkHandler;
        public static DoWorkEventHandler? SyncWorkCompletedHandler;
        public static Func<bool>? CanPerformSync;
        public static Func<bool>? CanShowSyncOptions;
        public static Func<bool>? IsSyncSettingsValid;
        public static Func<bool>? CanCloseWorkspace;
        public static Func<bool>? CanCreateCourse;
        public static Func<bool>? CanEditCourse;
        public static Action? RefreshAbsencesAction;
        public static Func<bool>? HasCourseItems;
        public static Func<bool>? HasArchivedCourseItems;
        public static Func<bool>? CanSelectCourse;
        public static Func<bool>? CanOpenAbsences;
        public static Func<bool>? CanSaveAbsences;
        public static Func<bool>? CanRefreshCourses;
        public static Func<bool>? CanExportAbsences;
        public static Func<bool>? IsPupilSelected;
        public static Func<bool>? IsCourseSelected;
        public static Func<CourseItemViewModel, bool>? IsCourseItemActive;
        public static Func<CourseItemViewModel, string>? GetCourseItemTitle;
        public static Func<CourseItemViewModel, string>? GetCourseItemHeader;
        public static Func<CourseItemViewModel, bool>? IsCourseItemVisible;
        public static Func<CourseItemViewModel, string>? GetCourseItemDescription2;
        public static Func<CourseItemViewModel, string>? GetCourseItemTooltip;
        public static Func<bool>? CanArchiveCourse;
        public static Func<CourseItemViewModel, bool>? IsCourseItemArchived;
        public static Func<CourseItemViewModel, string>? GetCourseItemName2;
        public static Func<CourseItemViewModel, string>? GetCourseItemCode;
        public static Action? ClearSyncLogAction;
        public static Action? ReloadCoursesAction;
        public static Func<bool>? CanPerformSyncCommand;
        public static Func<bool>? CanShowSyncOptionsCommand;
        public static Func<AbsenceUnitItem, bool>? IsAbsenceUnitMatch;
        public static Func<string, bool>? IsPupilNameMatch;
        public static Func<AbsenceUnitItem, bool>? IsAbsenceUnitSelected;
        public static Func<string, bool>? IsPupilNameFiltered;

        /// <summary>
        /// A single shared instance whose methods serve as command can-execute checks and as the
        /// FirstOrDefault filters for the absence dialogs.
        /// </summary>
        public static readonly CommandActions Instance = new CommandActions();
    }
}
