/*
 * Backs a single row for entering a new note. It holds the row's inputs, keeps the chosen pupil
 * consistent with the chosen course, and re-raises its list properties when the service broadcasts
 * tag or active-item changes. SaveNote builds a NoteViewModel from the inputs. When no pupil or
 * course is chosen outside the student view, it hands the note off through a
 * NotePupilCourseContext message; otherwise it adds the note directly under a lock. It then resets
 * the inputs. Every constructed instance is recorded in a static dictionary, which SaveActiveRow
 * scans to save a pending row.
 */
using Zenmezo;
using Zenmezo.Common;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Wrappers;
using Zenmezo.Views;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Singletons
{
    internal class NewNoteRowViewModel : ViewModelBase
    {
        private readonly NewNoteRowControl _control;
        public NewNoteRowControl Control => _control;

        public NewNoteRowViewModel(NewNoteRowControl control)
        {
            _control = control;
            // Bound tag suggestions read AllNoteTags live from the service, so a change
            // notification is enough to refresh them.
            Messenger.Default.Register<ZenmezoServiceNoteTagsChanged>(this, _ => RaisePropertyChanged(() => AllNoteTags));
            Comment = string.Empty;
            Messenger.Default.Register<ZenmezoServiceActiveItemsChanged>(this, m =>
            {
                RaisePropertyChanged(() => CourseList);
                RaisePropertyChanged(() => PupilList);
            });
            // This registration is what lets the static SaveActiveRow find this row later.
            instances.Add(this, control);
        }

        public static readonly Dictionary<NewNoteRowViewModel, NewNoteRowControl> instances = new Dictionary<NewNoteRowViewModel, NewNoteRowControl>();

        private DateTime? _date;
        public DateTime? Date
        {
            // The first read fixes the note date. After that, only ResetInput changes it, by
            // writing the backing field.
            get => _date ?? (_date = DateTime.UtcNow);
        }
        private List<string> _tags;
        public List<string> Tags
        {
            get => _tags; set
            {
                if (_tags == value)
                {
                    return;
                }
                _tags = value;
                RaisePropertyChanged(nameof(Tags));
            }
        }
        private string _tag;
        public string Tag
        {
            get => _tag ?? (_tag = ""); set
            {
                if (_tag == value)
                {
                    return;
                }
                _tag = value;
                RaisePropertyChanged(nameof(Tag));
            }
        }
        private string _comment;
        public string Comment
        {
            get => _comment ?? (_comment = ""); set
            {
                if (_comment == value)
                {
                    return;
                }
                _comment = value;
                RaisePropertyChanged(nameof(Comment));
            }
        }
        private EvaluationItem _evaluation;
        public EvaluationItem Evaluation
        {
            // The default is the item whose Evaluation is Good. After ResetInput sets null, the
            // next read picks Good again; it stays null only if no such item exists.
            get => _evaluation ?? (_evaluation = AllEvaluationItems.FirstOrDefault(ei => ei.Evaluation == Zenmezo.DataAccess.Entities.Evaluation.Good));
            set
            {
                if (_evaluation == value)
                {
                    return;
                }
                _evaluation = value;
                RaisePropertyChanged(nameof(Evaluation));
            }
        }
        private Course _course;
        public Course Course
        {
            get => _course; 
            set
            {
                if (Equals(_course, value))
                {
                    return;
                }
                _course = value;
                // A pupil who is not enrolled in the newly chosen course is dropped. For example,
                // if pupil 7 is selected and the new course has links only to pupils 3 and 5,
                // Pupil becomes null.
                if(!Equals(_pupil,null) && !Equals(_course,null) && !_course.CourseToPupils.Any(ctp=>ctp.PupilID == _pupil.ID))
                {
                    Pupil = null;
                }
                RaisePropertyChanged(nameof(Course));
                // Both are raised so that bindings for the pupil selection and for the
                // course-filtered PupilList re-read after the course changes.
                RaisePropertyChanged(nameof(Pupil));
            }
        }
        private Pupil _pupil;
        public Pupil Pupil
        {
            get => _pupil; 
            set
            {
                if (Equals(_pupil, value))
                {
                    return;
                }
                _pupil = value;
                RaisePropertyChanged(nameof(Pupil));
                RaisePropertyChanged(nameof(Course));
            }
        }
        public List<Course> CourseList => CurrentUserHolder.JumpService.ActiveCourses;

        /// <summary>
        /// AllCourse, NoCourse or no course shows every active pupil. Any real course narrows the
        /// list to pupils that have a CourseToPupils entry for it.
        /// </summary>
        public List<Pupil> PupilList => (Course == null || Course is AllCourse || Course is NoCourse) ? CurrentUserHolder.JumpService.ActivePupils : CurrentUserHolder.JumpService.ActivePupils.Where(p => Course.CourseToPupils.Any(ctp => ctp.PupilID == p.ID)).ToList();

        public List<string> AllNoteTags => CurrentUserHolder.JumpService.AllNoteTags;

        public List<EvaluationItem> AllEvaluationItems => CurrentUserHolder.JumpService.EvaluationItems;

        DelegateCommand _addNoteCommand;

        /// <summary>
        /// The Add button is enabled only while CanAddNote holds, that is, while the comment has
        /// non-whitespace text.
        /// </summary>
        public ICommand AddNoteCommand => _addNoteCommand ?? (_addNoteCommand = new DelegateCommand(() => SaveNote(), () => CanAddNote()));

        public bool CanAddNote()
        {
            return String.IsNullOrWhiteSpace(Comment) == false;
        }

        public void SaveNote(bool clearNoteControlAfterSave = true)
        {
            // In demo mode nothing is saved or reset, so the user's input stays in the row.
            if (CurrentUserHolder.JumpService.IsDemo)
            {
                Messenger.Default.Send(new RestrictedActionMessage(Zenmezo.Properties.Resources.NoDemoFromTeacherView));
                return;
            }
            // The service's returned tag replaces the typed one before the note is built.
            Tag = CurrentUserHolder.JumpService.AddTag(Tag);
            var note = new Note();
            note.SetTagsFromList(Tags);
            note.Date = Date;
            note.Comment = Comment;
            // Good is a baseline that the row's Evaluation below overrides whenever one is set.
            note.Evaluation = Zenmezo.DataAccess.Entities.Evaluation.Good;
            var newNoteViewModel = new NoteViewModel(note);
            if (Evaluation != null)
            {
                newNoteViewModel.Evaluation = Evaluation.Evaluation;
            }
            if (Course != null)
            {
                // The AllCourse and NoCourse pseudo-courses leave the note without a course ID.
                if (!(Course is AllCourse) && !(Course is NoCourse))
                {
                    newNoteViewModel.CourseID = Course.ID;
                    newNoteViewModel.SelectedCourse = Course.ID;
                }
            }
            if (Pupil != null)
            {
                newNoteViewModel.SelectedPupil = Pupil.ID;
            }

            var openedInWindow = false;
            // The hand-off path requires all three: no pupil, no course, and not in the student
            // view. In every other case the note is added directly below.
            if (Pupil == null)
            {
                if (Course == null)
                {
                    if (!_control.IsInStudentView)
                    {
                        var teacherView = App.Current.MainWindow.Content as TeacherView;
                        CourseViewModel courseViewModel = null;
                        PupilViewModel pupilViewModel = null;
                        if (teacherView != null)
                        {
                            courseViewModel = teacherView.CourseSelectionControl.DataContext as CourseViewModel;
                            if (courseViewModel != null)
                            {
                                pupilViewModel = courseViewModel.SelfPupil;
                                // With no self pupil, or when the selected course is the self
                                // course, the note's date becomes today's date without a time
                                // part.
                                if (pupilViewModel == null || courseViewModel.IsSelfCourse)
                                {
                                    newNoteViewModel.Note.Date = DateTime.Today;
                                }
                            }
                        }
                        Messenger.Default.Send(new NotePupilCourseContext
                        {
                            NoteViewModel = newNoteViewModel,
                            VocabularyPupil = pupilViewModel,
                            Course = courseViewModel
                        });
                        openedInWindow = true;
                    }
                }
            }

            if (!openedInWindow)
            {
                // The service add is wrapped in the control's new-note lock, which is disposed
                // when the add completes or throws.
                using (NewNoteRowControl.AddNewNoteLock())
                {
                    CurrentUserHolder.JumpService.AddNoteAndNotifyClients(newNoteViewModel);
                }
            }
            // The inputs are reset after both the hand-off and the direct add.
            ResetInput();
            if (clearNoteControlAfterSave)
            {
                _control.ClearOnNextRender();
            }
            Messenger.Default.Send(new EmptyFilterContext());
        }

        //Clear all fields after saving a note sucessfully.
        public void ResetInput()
        {
            this.Comment = String.Empty;
            // Date has no setter, so the backing field is written directly to start a fresh date
            // for the next note.
            this._date = DateTime.Now;
            this.Tags = null;
            this.Evaluation = null;
            this.Course = null;
            this.Pupil = null;
            // Setting null is safe for readers, because the Tag getter turns null back into an
            // empty string.
            this.Tag = null;
        }

        public static HidingNewRow SaveActiveRow()
        {
            // This picks the first registered row that has a non-blank comment. If none does,
            // nothing is saved and Closed is returned.
            var noteControl = instances.Keys.FirstOrDefault(nvm => nvm.CanAddNote());
            if (object.Equals(noteControl, null))
            {
                return HidingNewRow.Closed;
            }
            // Passing false keeps the control from being cleared on its next render, while the
            // inputs are still reset.
            noteControl.SaveNote(false);
            noteControl.ResetInput();
            return HidingNewRow.ClosedAndSaved;
        }
    }
}
