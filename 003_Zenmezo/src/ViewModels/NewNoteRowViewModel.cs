/*
 * Backs one row for entering a new note. It holds the date, tag, comment, evaluation, course and
 * pupil being typed, and serves the selection lists from ZenmezoService.Instance. AddNote builds a
 * NoteViewModel from these values. It then either messages the note to the open course workspace
 * or saves it directly, and then clears the row. Each instance registers for service-change
 * messages and is added to the static Instances dictionary, which HidingNewNoteRow scans to save
 * pending input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenmezo.ViewModels
{
    using System.Windows.Input;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Messenger = DevExpress.Mvvm.Messenger;

    using Zenmezo.DataAccess;
    using Zenmezo.DataAccess.Entities;
    using Zenmezo.Messages;
    using Zenmezo.Properties;
    using Zenmezo.ViewModels.Wrappers;
    using Zenmezo.Views;

    internal class NewNoteRowViewModel : ViewModelBase
    {
        private readonly NewNoteRowControl _control;

        /// <summary>
        /// Every constructed row is added here with its control, so HidingNewNoteRow can find rows
        /// holding an unsaved comment.
        /// </summary>
        public static readonly Dictionary<NewNoteRowViewModel, NewNoteRowControl> Instances = new Dictionary<NewNoteRowViewModel, NewNoteRowControl>(); 
        
        public NewNoteRowControl Control
        {
            get { return this._control; }
        }

        private DateTime? _date;
        private List<string> _tags;
        private string _tag;
        private string _comment;
        private EvaluationItem _evaluation;
        private Course _course;
        private Pupil _pupil;

        /// <summary>
        /// Registers both messenger handlers and adds itself to Instances, so the row reacts to
        /// service changes as soon as it exists.
        /// </summary>
        public NewNoteRowViewModel(NewNoteRowControl control)
        {
            this._control = control;
            Messenger.Default.Register<ZenmezoServiceNoteTagsChanged>(
                this,
                message => this.RaisePropertyChanged(() => this.AllNoteTags));

            // Assigning through the setter turns the null field into an empty string and raises
            // Comment once, so bindings start in a defined state.
            this.Comment = string.Empty;

            // Active items changing can add or remove entries in both selection lists, so both
            // bindings are refreshed.
            Messenger.Default.Register<ZenmezoServiceActiveItemsChanged>(this, this.OnZenmezoServiceArchiveChanged);

            Instances.Add(this, control);
        }

        private void OnZenmezoServiceArchiveChanged(ZenmezoServiceActiveItemsChanged obj)
        {
            RaisePropertyChanged(() => CourseList);
            RaisePropertyChanged(() => PupilList);
        }

        public DateTime? Date
        {
            // The first read fills in the current time, so a row never shows an empty date;
            // assigning null just makes the next read use the time of that read.
            get { return this._date ?? (this._date = DateTime.Now); }
            set
            {
                if (this._date == value)
                {
                    return;
                }

                this._date = value;
                this.RaisePropertyChanged("Date");
            }
        }

        public List<string> Tags
        {
            // The null-coalescing assignment stores null again, so this and the other reference
            // getters simply return the field, which may be null.
            get { return this._tags ?? (this._tags = null); }
            set
            {
                if (this._tags == value)
                {
                    return;
                }

                this._tags = value;
                this.RaisePropertyChanged("Tags");
            }
        }

        public string Tag
        {
            // Null becomes an empty string on read, so ClearValues setting Tag to null still
            // leaves the binding showing "".
            get { return this._tag ?? (this._tag = ""); }
            set
            {
                if (this._tag == value)
                {
                    return;
                }

                this._tag = value;
                this.RaisePropertyChanged("Tag");
            }
        }

        public string Comment
        {
            get { return this._comment ?? (this._comment = ""); }
            set
            {
                if (this._comment == value)
                {
                    return;
                }

                this._comment = value;
                this.RaisePropertyChanged("Comment");
            }
        }

        public EvaluationItem Evaluation
        {
            get { return this._evaluation ?? (this._evaluation = null); }
            set
            {
                if (this._evaluation == value)
                {
                    return;
                }

                this._evaluation = value;
                this.RaisePropertyChanged("Evaluation");
            }
        }

        public Course Course
        {
            get { return this._course ?? (this._course = null); }
            set
            {
                if (this._course == value)
                {
                    return;
                }

                // Pupil was chosen first: if there is no entry in AllCoursesToPupils with CourseId
                // equal to the new course's Id and PupilId equal to that pupil's Id, the pupil is
                // dropped. For example, course 3 with pupil 7 and no (3, 7) pair gives Pupil null.
                this._course = value;

                // if this is not allowed, reset pupil 
                if (!Equals(this._pupil, null) && !Equals(this._course, null)
                    && !ZenmezoService.Instance.AllCoursesToPupils.Any(
                        toPupil => toPupil.CourseId == this._course.Id && toPupil.PupilId == this._pupil.Id))
                {
                    // Going through the property rather than the field also raises Pupil and
                    // CourseList.
                    this.Pupil = null;
                }

                this.RaisePropertyChanged("Course");
                // PupilList is filtered by Course, so it must refresh whenever the course changes.
                this.RaisePropertyChanged("PupilList");
            }
        }

        public Pupil Pupil
        {
            get { return this._pupil ?? (this._pupil = null); }
            set
            {
                if (this._pupil == value)
                {
                    return;
                }

                this._pupil = value;
                this.RaisePropertyChanged("Pupil");
                this.RaisePropertyChanged("CourseList");
            }
        }

        public List<Course> CourseList
        {
            get { return ZenmezoService.Instance.AllActiveCourses; }
        }

        public List<Pupil> PupilList
        {
            get
            {
                // A missing course or the placeholder with IsNoCourse means no filter, so every
                // active pupil is offered.
                if (this.Course == null || this.Course.IsNoCourse)
                {
                    // all pupils
                    return ZenmezoService.Instance.AllActivePupils;
                }
                 
                // selected course
                return ZenmezoService.Instance.ActivePupilsFromCourse(this.Course.Id);
            }
        }

        public List<string> AllNoteTags
        {
            get { return ZenmezoService.Instance.AllNoteTags; }
        }

        public List<EvaluationItem> AllEvaluationItems
        {
            get { return ZenmezoService.Instance.AllEvaluationItems; }
        }

        private RelayCommand _addAddNoteCommand;

        public ICommand AddNoteCommand
        {
            get
            {
                // Created once on first read; it can run only while CanAddNote is true, and a run
                // from the UI keeps focus in the row.
                return _addAddNoteCommand
                       ?? (_addAddNoteCommand = new RelayCommand(() => this.AddNote(true), () => this.CanAddNote()));
            }
        }

        public void AddNote(bool retainFocus = true)
        {
            // Under restriction nothing is saved and the typed values remain in the row.
            if (ZenmezoService.Instance.IsRestricted)
            {
                Messenger.Default.Send(new RestrictedActionMessage(Resources.RestrictionMessage_AddNote_You_are_not_allowed_to_insert_additional_notes_));
                return;
            }

            // The tag goes through ProcessNewCategories before it is copied into the note, so the
            // stored note and the row carry the same value.
            Tag = ZenmezoService.Instance.ProcessNewCategories(Tag);

            var note = new NoteViewModel(new Note { Date = this.Date, Tag = this.Tag, Comment = this.Comment });
            if (this.Evaluation != null)
            {
                note.CurrentEvaluation = this.Evaluation.Evaluation;
            }

            // set course ... but only if we have a course (ignore all courses)
            if (this.Course != null && !(this.Course is AllCourse) && !(this.Course is NoCourse))
            {
                // Only a concrete course is recorded, and both the original and current course ids
                // get the same value.
                note.OriginalCourseId = note.CourseId = this.Course.Id;
            }

            // set pupil
            if (this.Pupil != null)
            {
                note.PupilId = this.Pupil.Id;
            }

            CourseViewModel courseViewModel = null;
            PupilViewModel pupilViewModel = null;

            // here options are limited and we will decide, what to save
            if (this.Pupil == null && this.Course == null && !_control.PupilAndCourse)
            {
                // here we need to decide where to save it

                var mainWindow = MainWindowViewModel.TryToGetGlobalMainWindowViewModel();
                // we are on a course
                courseViewModel = mainWindow.CurrentWorkspaceViewModel as CourseViewModel;

                // The current workspace may not be a course, in which case both view models stay
                // null and the note is saved directly below.
                if (courseViewModel != null)
                {
                    pupilViewModel = courseViewModel.CurrentPupilViewModel;

                    // if any of them is archived, we need to set the archive flag
                    if ((pupilViewModel != null && pupilViewModel.IsArchived) || courseViewModel.IsArchived)
                    {
                        // A note for an archived pupil or course is archived on creation with
                        // today's date.
                        note.Note.ArchiveDate = DateTime.Today;
                    }
                }
            }

            // A note for the open course's current pupil goes to that course; CourseViewModel.OnNoteMessage
            // drops a message without a pupil, so any other note is stored here.
            if (pupilViewModel != null)
            {
                Messenger.Default.Send(new Singletons.NotePupilCourseContext { Note = note, Pupil = pupilViewModel, Course = courseViewModel });
            }
            else
            {
                // The unit of work is disposed right after this single save.
                using (var db = new UnitOfWork())
                {
                    db.NoteRepository.Save(note.Note);
                }
            }
                
            // Clearing runs only after a successful send or save; the restricted path returned
            // before reaching it.
            this.ClearValues();

            if (retainFocus)
            {
                this._control.SetFocus();
            }

            // Sent after every added note, whichever route stored it.
            Messenger.Default.Send(new Singletons.EmptyFilterContext());
        }

        public bool CanAddNote()
        {
            // A comment made only of whitespace disables the command; the other fields are
            // optional.
            return !string.IsNullOrWhiteSpace(this.Comment);
        }

        public void ClearValues()
        {
            this.Comment = string.Empty;
            // Course is cleared before Pupil, so the course setter's pupil check is skipped
            // because the course is already null.
            this.Date = DateTime.Now;
            this.Tags = null;
            this.Evaluation = null;
            this.Course = null;
            this.Pupil = null;
            this.Tag = null;
        }

        public static HidingNewRow HidingNewNoteRow()
        {
            // Takes the first registered row with a non-blank comment; at most one row is saved
            // per call.
            var control = Instances.Keys.FirstOrDefault(model => model.CanAddNote());
            if (Equals(control, null))
            {
                return HidingNewRow.Null;
            }

            // Focus is not restored because the row is being hidden. ClearValues also empties the
            // row when AddNote returned early under restriction, and Save is still reported.
            control.AddNote(false);
            control.ClearValues();

            return HidingNewRow.Save;
        }

    }
}
