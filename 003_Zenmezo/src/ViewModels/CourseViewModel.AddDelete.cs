/*
 * Handles the course view's pupil actions: archiving or deleting the course's pupils after a
 * confirmation, adding an item on whichever pupil tab is active, printing two task report
 * templates for the course, and keeping command enablement in step with the current pupil and tab.
 * Archive and delete share one flow: the pupil count picks singular or plural resource texts, an
 * OK/Cancel dialog asks for consent, and then a WaitingMessageContext goes out through the default
 * messenger and a BackgroundWorker runs the work with its completion handler attached.
 * RefreshCommandStates re-raises CanExecuteChanged on the commands and recomputes
 * IsMarksTabVisible, which both test-set guards read, so their enabled state only moves once it
 * has run.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using Zenmezo.DataAccess.Entities;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using Zenmezo.Reports;
using Zenmezo.Views;
using Singletons;
using DXMB = DevExpress.Xpf.Core.DXMessageBox;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.Views;

namespace Zenmezo.ViewModels
{
  public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
  {
    #region Events

    /// <summary>
    /// A null or empty Pupils list returns before any dialog is shown. With 3 pupils, the
    /// many-pupil text is formatted with 3 as its argument; with 1 pupil, the fixed single-pupil
    /// text and title are used instead.
    /// </summary>
    private void ArchivePupils()
    {
      if (Pupils == null || Pupils.Count == 0)
        return;

      int pupCount = Pupils.Count;
      string text = (pupCount == 1) ? Properties.Resources.COURSE_ONE_PUPIL_CONFIRM_TEXT : String.Format(Properties.Resources.COURSE_MANY_PUPIL_CONFIRM_TEXT, pupCount);
      string title = (pupCount == 1) ? Properties.Resources.COURSE_ONE_PUPIL_CONFIRM_TITLE : Properties.Resources.COURSE_MANY_PUPIL_CONFIRM_TITLE;

      // Only an OK result starts the archiving, and the dialog is owned by the main window.
      // Cancel, or closing the dialog, leaves the pupils and all state unchanged.
      if (MessageBoxResult.OK == DXMB.Show(System.Windows.Application.Current.MainWindow, text, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window))
      {
        string waitMessage = (pupCount == 1) ? Properties.Resources.COURSE_ONE_PUPIL_PROCESS : Properties.Resources.COURSE_MANY_PUPIL_PROCESS;
        // The waiting message is sent before the worker starts, so the wait notice is already up
        // while archiving runs in the background. The completion handler is subscribed before
        // RunWorkerAsync, so it is in place when the work ends.
        Messenger.Default.Send(new WaitingMessageContext(waitMessage));
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += ArchivePupilsInBackground;
        worker.RunWorkerCompleted += OnArchivePupilsCompleted;
        worker.RunWorkerAsync();
      }
    }

    /// <summary>
    /// True only when there is a current pupil and IsTransient returns false for its entity. With
    /// no current pupil, it is false.
    /// </summary>
    private bool HasSelectedPupil()
    {
      if (CurrentPupilViewModel != null)
        return !CurrentPupilViewModel.Pupil.IsTransient();
      return false;
    }

    /// <summary>
    /// Follows the same confirm-then-background flow as ArchivePupils but uses the delete texts.
    /// The count covers the whole Pupils list, not only the current pupil.
    /// </summary>
    private void DeletePupils()
    {
      // Если нет группы - выходим
      if (Pupils == null || Pupils.Count == 0)
        return;

      // Готовим тексты сообщения
      int pupCount = Pupils.Count();
      string title = (pupCount == 1) ? Properties.Resources.PUPIL_ONE_PUPIL_DELETE_CONFIRM_TITLE : Properties.Resources.PUPIL_MANY_PUPIL_DELETE_CONFIRM_TITLE;

      // Проверяем, нет ли учеников, которым выданы билеты-справки
      var deletePupilsFound = false;
      string notDeletePupilTextMessage = String.Empty;
      if (deletePupilsFound)
      {
        notDeletePupilTextMessage = Properties.Resources.PUPIL_ONE_OR_MORE_PUPIL_NO_DELETE_PLEEASE_TICKET_EXISTS;
      }

      // The dialog text is the notice prefix followed by the singular or plural confirm text. When
      // the prefix is an empty string, only the confirm text is shown.
      string text = notDeletePupilTextMessage + ((pupCount == 1) ? Properties.Resources.PUPIL_ONE_PUPIL_DELETE_CONFIRM_TEXT : String.Format(Properties.Resources.PUPIL_MANY_PUPIL_DELETE_CONFIRM_TEXT, pupCount));

      if (MessageBoxResult.OK == DXMB.Show(System.Windows.Application.Current.MainWindow, text, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window))
      {
        // Удаляем
        // Начало стадии обработки
        string waitMessage = (pupCount == 1) ? Properties.Resources.PUPIL_ONE_PUPIL_DELETE_PROCESS : Properties.Resources.PUPIL_MANY_PUPIL_DELETE_PROCESS;
        Messenger.Default.Send(new WaitingMessageContext(waitMessage));
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += DeletePupilsInBackground;
        worker.RunWorkerCompleted += OnDeletePupilsCompleted;
        worker.RunWorkerAsync();
      }
    }

    /// <summary>
    /// The enabled state depends only on a current pupil existing, not on Pupils having entries.
    /// DeletePupils still returns early when the list is null or empty.
    /// </summary>
    private bool CanDeletePupil()
    {
      return CurrentPupilViewModel != null;
    }
    #endregion Events

    #region AddCommand

    /// <summary>
    /// Dispatches the add to the current pupil's active tab. A tab index that no case matches does
    /// nothing.
    /// </summary>
    private void AddItemForActiveTab()
    {
      // CurrentPupilViewModel must be non-null, because its tab is read without a check.
      {
        switch (CurrentPupilViewModel.CurrentTabIndexAsEnum)
        {
          case PupilViewModel.PupilTabIndex.TaskTab:
            {
              CurrentPupilViewModel.SelectedTask = null;
              // The first add on the task tab only shows the new row for input. A later add,
              // with the new row shown, commits the new row through the first row control
              // whose window allows adding. First throws if no such control exists.
              if (!globalCourseView.PupilViewControl.TaskPanel.IsNewItemRowVisible)
              {
                globalCourseView.PupilViewControl.TaskPanel.SetNewItemRowVisibility(true);
              }
              else
              {
                (from a in NewTaskRowViewModel.RowControls.Keys where a.CanAddTask() select a).First().AddTask(true);
              }
              break;
            }
          case PupilViewModel.PupilTabIndex.NoteTab:
            {
              CurrentPupilViewModel.SelectedNote = null;
              // The note tab works like the task tab but shows the new row by setting
              // ShowNewItemRow and then returns at once. A second add commits through the first
              // NewNoteRowViewModel instance whose CanAddNote holds, and First throws if no
              // instance qualifies.
              if (!globalCourseView.PupilViewControl.NotePanel.IsNewItemRowVisible)
              {
                globalCourseView.PupilViewControl.NotePanel.ShowNewItemRow = true;
                return;
              }

              (from a in NewNoteRowViewModel.Instances.Keys where a.CanAddNote() select a).First().AddNote(true);
              break;
            }
          case PupilViewModel.PupilTabIndex.AbsenceTab:
            {
              // On the absence tab, AddCommand runs only if the absences view model exists and its
              // CanExecute allows it. Otherwise the add is silently skipped.
              if (CurrentPupilViewModel.AbsencesViewModel != null && CurrentPupilViewModel.AbsencesViewModel.AddCommand.CanExecute(null))
              {
                CurrentPupilViewModel.AbsencesViewModel.AddCommand.Execute(null);
              }
              break;
            }
          case PupilViewModel.PupilTabIndex.MarksTab:
            {
              // PupilMarksViewModel must be non-null here, because it is read without a check. The
              // add runs only if the inner command's CanExecute allows it.
              if (CurrentPupilViewModel.PupilMarksViewModel.AddSingleCourseTestSetCommand.CanExecute(null))
              {
                CurrentPupilViewModel.PupilMarksViewModel.AddSingleCourseTestSetCommand.Execute(null);
              }
              break;
            }
        }
      }
    }

    /// <summary>
    /// The command is built once, on first read. Its guard is CanAddPupil, while the action it runs
    /// depends on the current pupil's active tab.
    /// </summary>
    public DelegateCommand AddCommand => addCommand ?? (addCommand = new DelegateCommand(AddItemForActiveTab, CanAddPupil));
    #endregion AddCommand

    #region TaskTab++
    public bool IsPupilInputPanelVisible
    {
      // This property reads and writes the isPupilInputPanelVisible field.
      get { return isPupilInputPanelVisible; }
      set
      {
        if (isPupilInputPanelVisible == value)
          return;

        isPupilInputPanelVisible = value;
        RaisePropertyChanged("IsPupilInputPanelVisible");
      }
    }
    #region DeletePupilCommand

    /// <summary>
    /// The command is created lazily, on first read. CanDeletePupil decides its enabled state, and
    /// IsDeleteCommandVisible uses the same check.
    /// </summary>
    public ICommand DeletePupilCommand => deletePupilCommand ?? (deletePupilCommand = new DelegateCommand(DeletePupils, CanDeletePupil));
    #endregion DeletePupilCommand
    #endregion TaskTab

    #region ToString
    public override string ToString()
    {
      return Entity.ToString();
    }
    #endregion ToString
    #region PrintGeneralCheckListCommand
    /// <summary>
    /// Limits the task filter to this course's Id and hands the general checklist template to a new
    /// ReportEngine for printing. printImages is passed through to the report, and the start and
    /// end are logged.
    /// </summary>
    public void PrintTemplateGeneralCheckList(bool printImages = false)
    {
      log.Info("Start generating general CheckList report");
      // создаем объект критериев фильтров по заданием
      TaskFilterCriteria taskFilterCriteria = new TaskFilterCriteria();
      // заполняем его
      taskFilterCriteria.CourseId = Entity.Id;

      var engine = new ReportEngine();
      var checkListReport = new TemplateGeneralChecklistReport(this, taskFilterCriteria, true, printImages);
      engine.Print(checkListReport, true);
      log.Info("Complete generating general CheckList report");
    }
    #endregion PrintGeneralCheckListCommand
    #region PrintMultiFunctionColumnCommand

    /// <summary>
    /// Prints the multi-function column template with the given column count. The page orientation
    /// is set through the initializer before Print is called. The filter is built as in the
    /// checklist print, and the log lines reuse the same checklist texts.
    /// </summary>
    public void PrintTemplateMultiFunctionColumn(int columns, Zenmezo.Reports.PageOrientation pageOrientation)
    {
      log.Info("Start generating general CheckList report");
      // создаем объект критериев фильтров по заданием
      TaskFilterCriteria taskFilterCriteria = new TaskFilterCriteria();
      // заполняем его
      taskFilterCriteria.CourseId = Entity.Id;

      var engine = new ReportEngine();
      var checkListReport = new TemplateMultiFunctionColumnReport(this, taskFilterCriteria, false, columns) { DefaultPageOrientation = pageOrientation};
      engine.Print(checkListReport, true);
      log.Info("Complete generating general CheckList report");
    }
    #endregion PrintMultiFunctionColumnCommand

    /// <summary>
    /// Re-raises CanExecuteChanged on each command so bound controls query their guards again. It
    /// then updates the derived visibility properties.
    /// </summary>
    private void RefreshCommandStates()
    {
      RemoveCommand.RaiseCanExecuteChanged();
      AddSingleTestSetCommand.RaiseCanExecuteChanged();
      AddCourseTestSetCommand.RaiseCanExecuteChanged();
      ArchivePupilsCommand.RaiseCanExecuteChanged();
      UndoArchivePupilsCommand.RaiseCanExecuteChanged();
      TodayCommand.RaiseCanExecuteChanged();
      EditCommand.RaiseCanExecuteChanged();
      AddCommand.RaiseCanExecuteChanged();
      // True only with a current pupil whose active tab is MarksTab. This value is assigned after
      // the CanExecuteChanged events above are raised, and CanAddSingleTestSet and
      // CanAddCourseTestSet both read it.
      IsMarksTabVisible = CurrentPupilViewModel != null && CurrentPupilViewModel.CurrentTabIndexAsEnum == PupilViewModel.PupilTabIndex.MarksTab;
      // IsDeleteCommandVisible has no backing field. This notification is what makes bindings read
      // it again.
      RaisePropertyChanged(nameof(IsDeleteCommandVisible));
    }

    public bool IsDeleteCommandVisible => CanDeletePupil();

    public bool IsMarksTabVisible
    {
      get { return _isMarksTabVisible; }
      set
      {
        // Assigning the current value returns early, so no change notification is raised.
        if (_isMarksTabVisible == value) return;
        _isMarksTabVisible = value;
        RaisePropertyChanged("IsMarksTabVisible");
      }
    }

    #region AddSingleTestSetCommand

    public DelegateCommand AddSingleTestSetCommand
    {
      get
      {
        return addSingleTestSetCommand ?? (addSingleTestSetCommand = new DelegateCommand(AddSingleTestSet, CanAddSingleTestSet));
      }
    }

    /// <summary>
    /// Forwards to the current pupil's marks view model. It depends on CanAddSingleTestSet having
    /// confirmed that the pupil and its marks view model exist.
    /// </summary>
    private void AddSingleTestSet()
    {
      CurrentPupilViewModel.PupilMarksViewModel.AddSingleCourseTestSetCommand.Execute(null);
    }

    /// <summary>
    /// Enabled only when the marks tab is visible, at least one entry in AllSubjects satisfies
    /// IsSubjectOfCourse, a current pupil with a marks view model exists, and the inner command can
    /// run. Because the checks short-circuit in order, the subject scan runs before the null
    /// checks.
    /// </summary>
    private bool CanAddSingleTestSet()
    {
      if (!IsMarksTabVisible || !ZenmezoService.Instance.AllSubjects.Where(IsSubjectOfCourse).Any() || CurrentPupilViewModel == null || CurrentPupilViewModel.PupilMarksViewModel == null)
        return false;
      return CurrentPupilViewModel.PupilMarksViewModel.AddSingleCourseTestSetCommand.CanExecute(null);
    }

    #endregion AddSingleTestSetCommand
    #region AddCourseTestSetCommand

    public DelegateCommand AddCourseTestSetCommand
    {
      get
      {
        return addCourseTestSetCommand ?? (addCourseTestSetCommand =
            new DelegateCommand(
                AddCourseTestSet,
                CanAddCourseTestSet));
      }
    }

    /// <summary>
    /// Forwards to the course test set command of the current pupil's marks view model. It relies
    /// on CanAddCourseTestSet for the null checks.
    /// </summary>
    private void AddCourseTestSet()
    {
      CurrentPupilViewModel.PupilMarksViewModel.AddCourseTestSetCommand.Execute(null);
    }

    private bool CanAddCourseTestSet()
    {
      // This mirrors CanAddSingleTestSet: it also needs at least one subject for which
      // IsSubjectOfCourse holds, so both test set commands depend on this course's subjects.
      if (!IsMarksTabVisible || !ZenmezoService.Instance.AllSubjects.Where(IsSubjectOfCourse).Any() || CurrentPupilViewModel == null || CurrentPupilViewModel.PupilMarksViewModel == null)
        return false;
      return CurrentPupilViewModel.PupilMarksViewModel.AddCourseTestSetCommand.CanExecute(null);
    }
    #endregion AddCourseTestSetCommand
  }
}
