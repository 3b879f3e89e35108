/*
 * Records a note for one or more pupils. The constructor takes a name for the title, a course id
 * with pupils to preselect, and optionally an existing note whose values fill the form on load.
 * The add button saves a separate new note for each selected pupil through one unit of work,
 * copying the date, text, tag and evaluation from the form. It closes the dialog only when at
 * least one pupil was selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Wrappers;

namespace Zenmezo.Dialogs
{
  /// <summary>
  /// Interaktionslogik für NoteJumpWindow.xaml
  /// </summary>
  public partial class NoteJumpWindow
  {

    public NoteJumpWindow()
    {
      InitializeComponent();
    }

    private readonly string jumpName;

    private readonly Guid? courseId;
    private readonly List<PupilViewModel> pupils;

    private readonly Note note;

    public NoteJumpWindow(string jumpName, MainWindowViewModel.CourseIdPupilSelection courseIdPupilSelection, Note note = null)
      : this()
    {
      this.jumpName = jumpName;
      this.courseId = courseIdPupilSelection.CourseId;
      pupils = courseIdPupilSelection.Pupils;
      // The given note is only used to fill the form; saving creates new notes and never changes
      // this one.
      this.note = note;
      Title = "Notiz " + jumpName;
    }

    private void NoteJumpWindow_OnLoaded(object sender, RoutedEventArgs e)
    {

      pupilsSelector.Init(courseId, pupils, null, null);
      evaluationComboBox.ItemsSource = ZenmezoService.Instance.AllEvaluationItems;
      itemComboBox.ItemsSource = ZenmezoService.Instance.AllNoteTags;

      if (note != null)
      {
        if (note.Date != null)
        {
          dateEdit.DateTime = note.Date.Value;
        }
        var evaluationItem =
          ZenmezoService.Instance.AllEvaluationItems
            .FirstOrDefault(item => item.Evaluation == note.Evaluation);
        evaluationComboBox.SelectedItem = evaluationItem;
        itemComboBox.EditValue = note.Tag;
        contentTextEdit.EditValue = note.Comment;

        // With exactly one preset pupil, the list scrolls to the first selected pupil so that it
        // is visible.
        if (pupils != null && pupils.Count == 1)
        {
          pupilsSelector.pupilsListBox.ScrollIntoView(
            pupilsSelector.CurrentSelectedPupils.First());
        }
      }
    }

    private void CancelButton_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }

    private void AddButton_OnClick(object sender, RoutedEventArgs e)
    {
      // In restricted mode, saving is refused before any database work, and the dialog stays open.
      if (ZenmezoService.Instance.IsRestricted)
      {
        Messenger.Default.Send(new RestrictedActionMessage(Properties.Resources.RestrictionMessage_AddNote_You_are_not_allowed_to_insert_additional_notes_));
        return;
      }
      var course = pupilsSelector.CurrentCourse;

      var selectedPupils = pupilsSelector.CurrentSelectedPupils;

      if (selectedPupils?.Any() == true)
      {
        using (var uow = new UnitOfWork())
        {
          foreach (var pupil in selectedPupils)
          {
            var note = new Note();

            // For AllCourse or NoCourse, the note gets no course id or original course id.
            if (!(course is AllCourse) && !(course is NoCourse))
            {
              note.CourseId = course.Id;
              note.OriginalCourseId = course.Id;
            }

            note.PupilId = pupil.Pupil.Id;

            // DateTime.MinValue is treated as an empty date editor, so the note is then saved
            // without a date.
            if (dateEdit.DateTime != DateTime.MinValue)
            {
              note.Date = dateEdit.DateTime;
            }
            else
            {
              note.Date = null;
            }

            note.Comment = contentTextEdit.Text;

            // The tag is stored as the text the combo box shows, not as a selected item.
            note.Tag = itemComboBox.DisplayText;

            var evaluationItem = evaluationComboBox.SelectedItem as EvaluationItem;

            // With no selection, or with an item that has no evaluation, the note's evaluation
            // keeps its default value.
            if (evaluationItem?.Evaluation != null)
            {
              note.Evaluation = (Evaluation)evaluationItem?.Evaluation;
            }

            uow.NoteRepository.Save(note);
          }
        }

        DialogResult = true;
      }
      else
      {
        // Without a selected pupil nothing is saved and the dialog stays open.
        DXMessageBox.Show(this, "Kein Schüler ausgewählt", "Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
  }
}
