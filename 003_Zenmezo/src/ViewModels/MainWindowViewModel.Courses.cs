/*
 * Handles the course commands of the main window view model: archiving, restoring, creating,
 * deleting and opening courses, plus the options, legacy import and about dialogs. Archive,
 * restore and delete first ask the user to confirm. They then send a waiting message and hand the
 * work to a context object whose handlers run on a BackgroundWorker. Creation stores a blank
 * course first and deletes it again if the modal edit dialog is not confirmed. A course is opened
 * either directly or through an OpenCourseMessage. Opening records the current course id, shows
 * the course in the shared GlobalCourseView and announces its mark system.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Dialogs;
using Zenmezo.Dialogs.Options;
using Zenmezo.Messages;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using Zenmezo.Views;
using Singletons;

#endregion

namespace Zenmezo.ViewModels;

public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
{
    /// <summary>
    /// Every opened course is shown through this same view instance, which OpenCourse passes to
    /// ShowWorkspace.
    /// </summary>
    public GlobalCourseView GlobalCourseView => globalCourseView;

    #region Commands

    #region IsCockpitActive

    /// <summary>
    /// This is a runtime type test, so a workspace of a type derived from CockpitViewModel also
    /// counts as the cockpit.
    /// </summary>
    private bool IsCockpitActive()
    {
        return CurrentWorkspaceViewModel is CockpitViewModel;
    }

    #endregion

    #region ArchiveCourse

    /// <summary>
    /// Does nothing unless the current workspace is a course view model whose course is not yet
    /// archived.
    /// </summary>
    private void ArchiveCourse()
    {
        var context = new ArchiveCourseContext();
        context.Course = CurrentWorkspaceViewModel as CourseViewModel;

        if (context.Course == null || context.Course.Course.IsArchived)
            return;

        if (DXMessageBox.Show(Application.Current.MainWindow,
                string.Format(
                    QueryResources.StrIdDatabase,
                    context.Course.Name), "Kurs", MessageBoxButton.YesNo, MessageBoxImage.Question)
            == MessageBoxResult.Yes)
        {
            // The archive date is stamped in UTC before SaveCurrentWorkspace runs, so the saved
            // state already carries it.
            context.Course.Course.ArchiveDate = DateTime.UtcNow;
            Messenger.Default.Send(new WaitingMessageContext(QueryResources.StrIdBackingUpDatabase));
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += context.ArchivePupils;
            backgroundWorker.RunWorkerCompleted += context.OnCourseArchived;
            // The save runs on the calling thread and finishes before RunWorkerAsync starts
            // ArchivePupils in the background.
            SaveCurrentWorkspace();
            backgroundWorker.RunWorkerAsync();
        }
    }

    #endregion

    #region RestoreCourse

    /// <summary>
    /// Mirrors ArchiveCourse and acts only on a course that is currently archived.
    /// </summary>
    private void RestoreCourse()
    {
        var context = new RestoreCourseState();
        context.Course = CurrentWorkspaceViewModel as CourseViewModel;

        if (context.Course == null || !context.Course.Course.IsArchived)
            return;

        if (DXMessageBox.Show(Application.Current.MainWindow,
                string.Format(
                    QueryResources.StrRestoreDatabase,
                    context.Course.Name), "Kurs",
                MessageBoxButton.YesNo, MessageBoxImage.Question)
            == MessageBoxResult.Yes)
        {
            // Clearing the date is saved by SaveCurrentWorkspace before UndoArchivePupils starts
            // on the worker.
            context.Course.Course.ArchiveDate = null;
            Messenger.Default.Send(new WaitingMessageContext(QueryResources.StrIdRestoringDatabaseStarted));
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += context.UndoArchivePupils;
            backgroundWorker.RunWorkerCompleted += context.OnCourseUndoArchived;
            SaveCurrentWorkspace();
            backgroundWorker.RunWorkerAsync();
        }
    }

    #endregion

    #region CreateCourse

    private void CreateCourse()
    {
        Course newCourse;

        // The course is stored at once with an empty name, the school-year bounds from the options
        // and the default config of the 1–6 mark system. The unit of work is disposed before the
        // dialog opens.
        using (var unitOfWork = new UnitOfWork())
        {
            var beginOfSchoolYear = Zenmezo.Options.ZenmezoOptions.Instance.BeginOfSchoolYear;
            var endOfSchoolYear = Zenmezo.Options.ZenmezoOptions.Instance.EndOfSchoolYear;
            var markSystemConfig = ZenmezoService.Instance.GetMarkSystem(MarkSystemTypeIds.Mark_1_6).DefaultMarkSystemConfig;

            newCourse = unitOfWork.CourseRepository.CreateCourse(string.Empty, beginOfSchoolYear, endOfSchoolYear,
                markSystemConfig);
        }

        var courseInfoWindow = new CourseInfoWindow();

        courseInfoWindow.Owner = View;

        // The dialog edits the course that was just stored, looked up by its id.
        var courseInfoViewModel = new CourseInfoViewModel(newCourse.Id, null);
        courseInfoViewModel.View = courseInfoWindow;
        courseInfoViewModel.IsNewCourse = true;

        courseInfoWindow.DataContext = courseInfoViewModel;

        // ShowDialog returns a nullable bool, so only an explicit true keeps the course; false or
        // null deletes the placeholder.
        if (courseInfoWindow.ShowDialog() == true)
        {
            var courseViewModel = new CourseViewModel(courseInfoViewModel.Course);

            // The course joins the shared course list only after the user confirms, and is then
            // opened through the message handler.
            ZenmezoService.Instance.AllCourses.Add(courseInfoViewModel.Course);

            Messenger.Default.Send(new OpenCourseMessage(courseViewModel));
        }
        else
        {
            using (var unitOfWork = new UnitOfWork())
            {
                unitOfWork.CourseRepository.DeleteCourse(newCourse);
            }
        }

        // Runs on both branches, so the scheduler also refreshes after a cancelled creation.
        RefreshWeekScheduler();
    }

    #endregion

    #region DeleteCourse

    /// <summary>
    /// An archived course cannot be deleted, and the user only gets a warning. Otherwise the user
    /// must confirm once, and a second time when the course has pupils.
    /// </summary>
    private void DeleteCourse()
    {
        var context = new DeleteCourseContext();
        context.Course = CurrentWorkspaceViewModel as CourseViewModel;

        if (context.Course == null)
            return;

        if (context.Course.IsArchived)
        {
            DXMessageBox.Show(Application.Current.MainWindow, StringResources.ErrDeleteCourseLocked,
                StringResources.StrDeleteCourse, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return;
        }

        if (DXMessageBox.Show(Application.Current.MainWindow,
                string.Format(
                    StringResources.MsgDeleteCourseItem,
                    context.Course.Name), StringResources.TitleDeleteCourseItem,
                MessageBoxButton.YesNo, MessageBoxImage.Question)
            != MessageBoxResult.Yes)
            return;

        // For example, with 12 pupils the second prompt is formatted with 12, and answering No
        // stops before any deletion starts.
        if (context.Course.Pupils.Count() > 0)
            if (DXMessageBox.Show(Application.Current.MainWindow,
                    string.Format(StringResources.MsgDeleteCoursePupils, context.Course.Pupils.Count()),
                    StringResources.TitleDeleteCoursePupils, MessageBoxButton.YesNo, MessageBoxImage.Question)
                != MessageBoxResult.Yes)
                return;

        // Unlike archive and restore, no workspace save runs before the background deletion
        // starts.
        Messenger.Default.Send(new WaitingMessageContext(StringResources.InfoIdDeletingCourse));
        var backgroundWorker = new BackgroundWorker();
        backgroundWorker.DoWork += context.DeletePupils;
        backgroundWorker.RunWorkerCompleted += context.OnCourseDeleted;
        backgroundWorker.RunWorkerAsync();
    }

    #endregion

    #region OpenCourseCommand

    /// <summary>
    ///     Opens a course.
    /// </summary>
    /// <param name="courseItemViewModel"> The course item to open. If this parameter is null then unload the current course.</param>
    public void OpenCourse(CourseItemViewModel courseItemViewModel)
    {
        // The loading info is sent even when the parameter is null; that branch later replaces it
        // with an empty InfoMessage.
        Messenger.Default.Send(new InfoMessage(StringResources.InfoIdLoading));

        if (courseItemViewModel != null)
        {
            // The id is stored before ShowWorkspace, so it stays set even when ShowWorkspace
            // returns false and the method returns early.
            Zenmezo.Options.ZenmezoOptions.Instance.CurrentCourseId = courseItemViewModel.Course.Id;

            var viewModel = new CourseViewModel(courseItemViewModel.Course);

            if (!ShowWorkspace(GlobalCourseView, viewModel))
                return;

            viewModel.SelectPupil();
            Messenger.Default.Send(
                new InfoMessage(string.Format(StringResources.InfoIdLoadedCourse, courseItemViewModel.Course.Name)));

            // The mark system message is sent only when a config exists, the mark system is found
            // and its type is not NotDefined.
            if (viewModel.MarkSystemConfig != null)
            {
                var markSystem =
                    ZenmezoService.Instance.GetMarkSystem(viewModel.MarkSystemConfig.MarkSystemTypeId);

                if (markSystem != null)
                    if (markSystem.MarkSystemTypeId != MarkSystemTypeIds.NotDefined)
                        Messenger.Default.Send(new MarkSystemChangedMessage(markSystem.MarkSystemTypeId));
            }

            // An archived course is opened read-only after warning the user.
            if (courseItemViewModel.Course.IsArchived)
                {
                    // The read-only flag is set after the user closes the warning.
                    DXMessageBox.Show(View, StringResources.StrReadOnlyCourse,
                        StringResources.TitleReadOnlyCourse, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    viewModel.IsReadOnly = true;
                }
        }
        else
        {
            // With a null item the content panel is emptied and the status info cleared.
            View.ContentPanel.Content = null;
            Messenger.Default.Send(new InfoMessage());
        }
    }

    private void OnOpenCourseMessage(OpenCourseMessage message)
    {
        // The ribbon course list is refreshed first, so a course added just before, as in
        // CreateCourse, appears in it.
        RaisePropertyChanged(() => RibbonCourseItems);

        var courseViewModel = message.CourseViewModel;

        if (courseViewModel != null)
        {
            // A new item view model wraps the course and becomes the selection before it is
            // opened.
            SelectedCourseItem = new CourseItemViewModel(courseViewModel.Course);
            OpenCourse(SelectedCourseItem);
            Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());
            return;
        }

        // A message without a course view model falls back to the cockpit.
        ShowCockpit();
    }

    #endregion

    #region OptionsCommand

    /// <summary>
    ///     Opens the general options window.
    /// </summary>
    private void ShowOptions()
    {
        var optionsWindow = new OptionsWindow();
        optionsWindow.Owner = Application.Current.MainWindow;
        // The window is shown modally, so the refresh message below is sent after the user closes it.
        optionsWindow.ShowDialog(OptionsWindow.OptionCategory.General);

        // The refresh carries the current workspace, so that workspace can reload any options the
        // user changed.
        Messenger.Default.Send(new RefreshMessage(CurrentWorkspaceViewModel));
    }

    private void ShowImportLegacyCoursesDialog()
    {
        // The import window receives this view model so that it can work with the main window's
        // state.
        var window = new ImportLegacyCoursesWindow(this);
        window.Owner = Application.Current.MainWindow;
        window.ShowDialog();
    }
    #endregion

    #region Information

    /// <summary>
    ///     Opens the about window.
    /// </summary>
    private void ShowAboutBox()
    {
        var aboutWindow = new AboutBox();
        aboutWindow.Owner = Application.Current.MainWindow;
        aboutWindow.ShowDialog();
    }

    #endregion

    #endregion
}
