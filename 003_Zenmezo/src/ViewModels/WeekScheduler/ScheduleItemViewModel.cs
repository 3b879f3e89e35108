/*
 * Wraps one ScheduleItem entity for showing and editing in the week scheduler. Most properties
 * read and write straight through to the entity and raise change notifications for the display
 * texts derived from them. The item shows either a free-text Caption or a course with an optional
 * subject, and two commands switch between these modes through the _DisplayCaption override. Each
 * save or delete opens its own short-lived UnitOfWork. Note and colour changes are then copied
 * onto the item with the same Id in the main window's week view, and the owning
 * WeekSchedulerViewModel's list loses this item when it is accepted empty or cancelled while new.
 */
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Zenmezo.Properties;
using Zenmezo.Utils;

namespace Zenmezo.ViewModels.WeekScheduler
{
    public partial class ScheduleItemViewModel : ViewModelBase
    {
        #region Public

        /// <summary>
        /// Keeps a reference to the entity, so every setter below changes that entity directly and
        /// a later Save writes those changes. _isSelected already starts false, so the IsSelected
        /// assignment raises no notification.
        /// </summary>
        public ScheduleItemViewModel(ScheduleItem scheduleItem, WeekSchedulerViewModel weekSchedulerViewModel)
        {
            ScheduleItem = scheduleItem;
            WeekSchedulerViewModel = weekSchedulerViewModel;
            IsSelected = false;
        }

        #endregion // Public

        #region Schedule Item

        private bool _isSelected;

        /// <summary>
        /// Starts true, so an item counts as passing the filter until IsFiltered is set otherwise.
        /// </summary>
        private bool _isFiltered = true;

        private ScheduleItem scheduleItem;

        /// <summary>
        /// Cache of the brush parsed from the entity's colour text; null means it is rebuilt on the
        /// next read.
        /// </summary>
        private Brush _Background;

        /// <summary>
        /// Explicit choice of whether to show the caption; null means DisplayCaption derives it
        /// from DisplayText instead.
        /// </summary>
        private bool? _DisplayCaption;


        /// <summary>
        /// Sets and gets the ScheduleItem property.
        /// </summary>
        public ScheduleItem ScheduleItem
        {
            get { return 
              scheduleItem; }
            set
            {
                 
                scheduleItem = value;
                // An empty property name tells bindings that every property may have changed,
                // since all of them read from the replaced entity.
                RaisePropertyChanged("");
            }
        }

        public int Hour
        {
            get { return ScheduleItem.Hour;}
            set 
            { 
                ScheduleItem.Hour = value;
                RaisePropertyChanged("ScheduleItem");
                // DisplayHour is derived from Hour, so it is re-announced here.
                RaisePropertyChanged("DisplayHour");
            }
        }

        public Brush Background
        {
            get 
            {
                // A blank stored colour falls back to the first palette brush without filling the
                // cache, so every read repeats this check until a colour is stored.
                if (_Background == null)
                {
                    if (String.IsNullOrWhiteSpace(ScheduleItem.Background))
                    {
                        return Backgrounds[0];
                    }
                    
                    // ColorConverter accepts text such as a named colour or a #AARRGGBB value;
                    // text it cannot parse makes this getter throw.
                    _Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(ScheduleItem.Background));
                }

                return _Background; 
            }
            set
            {
                // Clearing the cache first makes the next read parse the new text. For a
                // SolidColorBrush, ToString gives its colour as #AARRGGBB text, which the getter
                // can parse back.
                _Background = null;
                ScheduleItem.Background = value.ToString();
                RaisePropertyChanged("ScheduleItem");
                RaisePropertyChanged("Background");
            }
        }

        public int DisplayHour
        {
            // Hour is stored as an offset: Hour 0 shows as 8 and Hour 2 shows as 10.
            get { return ScheduleItem.Hour + 8; }
        }

        public string DisplayDuration
        {
            get
            {
                // Only durations above one get a text: Duration 3 gives the prefix, "3" formatted
                // with the invariant culture, and the suffix; Duration 1 or less gives an empty
                // string.
                if (ScheduleItem.Duration > 1)
                {
                    return "до " + ( ScheduleItem.Duration).ToString(
                                System.Globalization.CultureInfo.InvariantCulture) + " часа";
                }

                return String.Empty;
            }
        }

        public System.DateTime Day
        {
            get { return ScheduleItem.Day; }
            set 
            { 
                ScheduleItem.Day = value;
                RaisePropertyChanged("ScheduleItem");
                RaisePropertyChanged("DayDisplayText");
            }
        }

        public string DayDisplayText
        {
            get
            {
                // DayOfWeek numbers Sunday as 0, matching the order of DayNames, so the day name
                // follows the current thread's culture.
                return Thread.CurrentThread.CurrentCulture.DateTimeFormat.DayNames[(int)ScheduleItem.Day.DayOfWeek].ToString();
            }
        }

        public string DateDisplayText
        {
            get
            {
                DateTime dateTime = ScheduleItem.Day;

                // Zero-padded day.month.year: day 5 of month 3 gives "05.03." followed by the
                // four-digit year.
                return string.Format("{0:00}.{1:00}.{2:0000}", dateTime.Day, dateTime.Month, dateTime.Year);
            }
        }

        public int Duration
        {
            get { return ScheduleItem.Duration; }
            set { 
                ScheduleItem.Duration = value;
                RaisePropertyChanged("ScheduleItem");
                RaisePropertyChanged("Duration");
                RaisePropertyChanged("DisplayDuration");
            }
        }

        public string Caption 
        {
            get { return ScheduleItem.Caption; }
            set
            {
                // Changing is raised before the entity is written; DisplayText is re-announced
                // because it returns Caption when the item uses free text.
                RaisePropertyChanging("Caption");
                ScheduleItem.Caption = value; 
                RaisePropertyChanged("ScheduleItem");
                RaisePropertyChanged("DisplayText");
            }
        }

        public bool NoteChanged { get; set; }

        public string Note
        {
            get { return ScheduleItem.Note; }
            set 
            {
                // Assigning the same text does nothing, so HasChanges is only set by a real
                // change.
                if (ScheduleItem.Note == value)
                    return;

                RaisePropertyChanging("Note");
                ScheduleItem.Note = value;
                RaisePropertyChanged("ScheduleItem");
                RaisePropertyChanged("NotePreview");
                RaisePropertyChanged("HasNote");
                HasChanges = true;
            }
        }

        public string NotePreview
        {
            get 
            {
                if (String.IsNullOrWhiteSpace(Note))
                {
                    return null;
                }

                // Only the first non-empty line is previewed; breaks are matched as
                // Environment.NewLine, so other break styles stay inside that first line.
                string previewText = Note.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault().Trim();

                // A first line of 30 characters becomes its first 25 characters plus "..."; one of
                // 25 or fewer is returned whole.
                if (previewText.Length > 25)
                {
                    previewText = previewText.Remove(25) + "...";
                }

                return previewText;
            }
        }

        public bool HasNote
        {
            get { return !String.IsNullOrWhiteSpace(Note) == true; }
        }

        public string Description 
        {
            get { return ScheduleItem.Description; }
            set
            {
                RaisePropertyChanging("ScheduleItem");
                ScheduleItem.Description = value;
                RaisePropertyChanged("ScheduleItem");
            }
        }

        #endregion // Schedule Item

        #region ComboBox datasources

        public ObservableCollection<Course> Courses
        {
            get
            {
                // Each read builds a new collection from the service's course list, so callers
                // such as SelectedCourse get a fresh copy every time.
                return new ObservableCollection<Course>(ZenmezoService.Instance.AllCourses);
            }
        }

        public ObservableCollection<Course> ActiveCourses
        {
            get
            {
                return new ObservableCollection<Course>(ZenmezoService.Instance.AllActiveCourses);
            }
        }

        public ObservableCollection<Subject> Subjects
        {
            get
            {
                // Without a selected course the result is null, not an empty list; SubjectsEnabled
                // checks the course first for that reason.
                if (SelectedCourse == null)
                {
                    return null;
                }

                // A new UnitOfWork is opened on each read and all subjects are loaded, then
                // filtered in memory by the item's CourseId.
                ObservableCollection<Subject> subjects = new ObservableCollection<Subject>(new UnitOfWork().SubjectRepository.GetAll().Where(delegate(Subject x) { return x.CourseId == CourseId; }));
                // A placeholder Subject with Id Guids.OneMinus is placed first in the list;
                // SubjectsEnabled leaves it out when counting.
                subjects.Insert(0, new Subject() { Id = Guids.OneMinus});

                return subjects;
            }
        }

        #endregion // ComboBox datasources

        #region Course

        /// <summary>
        /// The setter is private; the course is changed through SelectedCourse or cleared by
        /// UseFreeTextCommand.
        /// </summary>
        public Guid? CourseId
        {
            get { return ScheduleItem.CourseId; }
            private set { ScheduleItem.CourseId = value; }
        }

        public Course SelectedCourse
        {
            // Looks the course up in a freshly built Courses list on each read; an id with no
            // matching course yields null.
            get { return Courses.FirstOrDefault(x => x.Id == CourseId); }
            set { 
                // A null selection is ignored, so the course cannot be cleared here;
                // UseFreeTextCommand clears it instead.
                if (value == null )
                {
                    return;
                }

                RaisePropertyChanging("CourseId");
                ScheduleItem.CourseId = value.Id;
                // The subjects offered follow the chosen course.
                RaisePropertyChanged("Subjects");
            }
        }

        public Guid? SubjectId
        {
            get { return ScheduleItem.SubjectId; }
            private set { ScheduleItem.SubjectId = value; }
        }

        public Subject SelectedSubject
        {
            // Loads the subject through a new UnitOfWork on each read; a null SubjectId gives null
            // without a lookup.
            get { return SubjectId == null ? null : new UnitOfWork().SubjectRepository.Get(SubjectId.Value); }
            set { 
                // Null is ignored, as in SelectedCourse; any other subject's id is stored as
                // given, the placeholder's included.
                if (value == null)
                {
                    return;
                }

                RaisePropertyChanging("SubjectId");
                ScheduleItem.SubjectId = value.Id; 
            }
        }

        public bool SubjectsEnabled
        {
            get
            {
                if (this.SelectedCourse == null)
                    return false;

               // True only when the course has at least one real subject besides the placeholder:
               // a course with two subjects gives a list of three and a count of two.
               return this.Subjects.Where((Subject x) => { return x.Id != Guids.OneMinus; }).Count() > 0 ? true : false;
            }
        }

        public String DisplayText
        {
            get
            {
                var course = SelectedCourse;
                // Free text wins over course: with no CourseId the Caption is returned. Otherwise
                // the course name is joined to the subject's abbreviation, or its name when the
                // abbreviation is null, so course "Math" and abbreviation "Alg" give "Math - Alg".
                if (this.UseFreeText)
                {
                    return this.Caption;
                }
                else if (course != null)
                {
                    var fullName = SelectedSubject;
                    string text = course.Name;
                    if (fullName != null)
                    {
                        if (fullName.Abbreviation != null)
                        {
                            text += " - " + fullName.Abbreviation;
                        }
                        else
                        {
                            text += " - " + fullName.Name;
                        }
                    }

                    return text;
                }
                else
                {
                    // Reached when CourseId is set but no course in the list has that id.
                    return null;
                }
            }
        }

        public bool DisplayCaption
        {
            get
            {
                // An explicit choice from the commands or the setter overrides the derived value.
                if (_DisplayCaption != null)
                {
                    return (bool)_DisplayCaption;
                }

                // Without an override the caption is shown exactly when DisplayText is null or
                // blank.
                return !String.IsNullOrWhiteSpace(DisplayText) ? false : true;
            }
            set
            {
                _DisplayCaption = value;
                // Everything is re-announced because the view may show either the caption or the
                // course text depending on this value.
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// The owning week view model; AcceptCommand and CancelCommand remove this item from its
        /// list and read its NewScheduleItemCreated.
        /// </summary>
        public WeekSchedulerViewModel WeekSchedulerViewModel { get; private set; }

        #endregion Course

        #region Commands

        public ICommand UseFreeTextCommand {
            get
            {
                // A new command object is built on each read. The parameter must be the Popup to
                // close, as it is used without a null check.
                return new DelegateCommand<Popup>(delegate(Popup x)
                {
                    RaisePropertyChanging("CourseId");
                    // Forcing the caption on and clearing the course switches the item to free
                    // text, since UseFreeText depends only on CourseId being null.
                    _DisplayCaption = true;
                    ScheduleItem.CourseId = null;
                    RaisePropertyChanged("");
                    x.IsOpen = false;
                });
            }
        }

        public ICommand UseCourseSubjectCommand
        {
            get
            {
                return new DelegateCommand<Popup>(delegate(Popup x)
                {
                    // Turns the caption off and clears it through the Caption setter, which also
                    // re-announces DisplayText; the course itself is chosen afterwards through
                    // SelectedCourse.
                    _DisplayCaption = false;
                    Caption = null;
                    RaisePropertyChanged("");
                    x.IsOpen = false;
                });
            }
        }

        #endregion // Commands

        #region Colors

        public ICommand ShowBackgroundPopupCommand
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    // Only opens the colour popup; the colour is applied by
                    // ChangeBackgroundCommand.
                    IsColorPopupOpen = true;
                });
            }
        }
        #endregion // Colors

        #region Note

        public ICommand EditCommand
        {
            get
            {
                // Kept in _editCommand, so the same instance is returned on every read. When the
                // scheduler is locked the command runs but changes nothing.
                return _editCommand ?? (_editCommand = new DelegateCommand(delegate
                {
                    if (CanEdit())
                    {
                        NoteEditMode = true;
                    }
                }));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(delegate
                {
                    // CancelEdit runs first, before the edit flags and the popup are cleared.
                    CancelEdit();
                    NoteEditMode = false;
                    IsEditPopupOpen = false;
                    IsEditing = false;

                    // An item that was just created and then cancelled is not kept: its record is
                    // deleted and it is removed from the week's list. Other items stay in the
                    // list.
                    if (this == WeekSchedulerViewModel.NewScheduleItemCreated)
                    { 
                        using (var unitOfWork = new UnitOfWork())
                        {
                            unitOfWork.ScheduleItemRepository.Delete(ScheduleItem);
                        }

                        WeekSchedulerViewModel.ScheduleItemViewModels.Remove(this);
                    }
                }));
            }
        }

        public ICommand AcceptCommand
        {
            get
            {
                return _acceptCommand ?? (_acceptCommand = new DelegateCommand(delegate
                {
                    // When the scheduler is locked nothing happens and the edit popup stays open.
                    if (CanSave())
                    {
                        NoteEditMode = false;
                        // Editing ends before an empty entry leaves the week, so the week's dirty
                        // flag still sees the change.
                        IsEditing = false;
                        using (var unitOfWork = new UnitOfWork())
                        {
                            // An item with no caption, no course and no note is deleted instead of
                            // saved, and leaves the week's list.
                            if (IsEmpty)
                            {
                                unitOfWork.ScheduleItemRepository.Delete(this.ScheduleItem);
                                WeekSchedulerViewModel.ScheduleItemViewModels.Remove(this);
                            }
                            else
                            {
                                unitOfWork.ScheduleItemRepository.Save(this.ScheduleItem);
                            }
                        }

                        // After acceptance no item counts as newly created, so a later cancel on
                        // this item no longer deletes it.
                        WeekSchedulerViewModel.NewScheduleItemCreated = null;
                        IsEditPopupOpen = false;
                    }
                }));
            }
        }
        #endregion // Note

        #region Note editor

        public bool IsNotePopupOpen
        {
            get { return _IsNotePopupOpen; }
            set
            {
                // Unchanged values are ignored; a real change re-announces every property.
                if (_IsNotePopupOpen == value)
                    return;

                _IsNotePopupOpen = value;
                RaisePropertyChanged("");
            }
        }

        public ICommand ShowPopupCommand
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    IsNotePopupOpen = true;
                });
            }
        }

        public ICommand ClearNoteCommand
        {
            get
            {
                return new DelegateCommand(delegate{
                    // Goes through the Note setter, so a non-empty note is cleared and HasChanges
                    // becomes true; nothing is saved until SaveNoteCommand runs.
                    Note = null;
                });
            }
        }

        public ICommand SaveNoteCommand
        {
            get
            {
                return new DelegateCommand(delegate
                {
                    // The popup closes even when SaveNote returns early because the scheduler is
                    // locked, which leaves the note unsaved.
                    SaveNote();
                    IsNotePopupOpen = false;
                });
            }
        }

        private void SaveNote()
        {
            if (!CanSave())
            {
                return;
            }

            using (var unitOfWork = new UnitOfWork())
            {
                unitOfWork.ScheduleItemRepository.Save(this.ScheduleItem);
                // HasChanges is cleared only after the save has been issued.
                HasChanges = false;
            }

            var mainWindowViewModel = MainWindowViewModel.TryToGetGlobalMainWindowViewModel();

            if (mainWindowViewModel?.WeekSchedulerViewModel != null)
            {
                if (mainWindowViewModel.WeekSchedulerViewModel.ScheduleItemViewModels != null)
                {
                    // The same entry shown in the main week view is matched by Id, not
                    // by reference, because it is wrapped in a separate view model. Its note
                    // setter raises its own change notifications and marks it as changed.
                    var scheduleItem = mainWindowViewModel.WeekSchedulerViewModel.ScheduleItemViewModels.FirstOrDefault((ScheduleItemViewModel x) => x.ScheduleItem.Id == this.ScheduleItem.Id);
                    // When the match is this same instance, its Note setter sees an equal value
                    // and returns at once, so HasChanges stays false.
                    if (scheduleItem != null)
                    {
                        scheduleItem.Note = this.Note;
                    }
                }
            }
        }
        #endregion // Note editor

        #region Colors

        public bool IsColorPopupOpen
        {
            get { return _IsColorPopupOpen; }
            set
            {
                // Same change-only rule as IsNotePopupOpen.
                if (_IsColorPopupOpen == value)
                    return;

                _IsColorPopupOpen = value;
                RaisePropertyChanged("");
            }
        }

        private bool _IsNotePopupOpen;

        private bool _IsColorPopupOpen;
        #endregion // Colors

        private ICommand _editCommand;
        private ICommand _cancelCommand;
        private ICommand _acceptCommand;

        private ObservableCollection<Brush> _Backgrounds;

        public ObservableCollection<Brush> Backgrounds
        {
            get 
            {
                // Built once per view model on first read from twenty brushes looked up by key in
                // the application resources, in the order listed; index 0 is the fallback used by
                // Background.
                if (_Backgrounds == null)
                {
                    _Backgrounds = new ObservableCollection<Brush>();

                    _Backgrounds.Add((Brush)Application.Current.Resources["FirstBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["SecondBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["ThirdBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["FourthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["FifthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["SixthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["SeventhBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["EighthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["NinethBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["TenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["EleventhBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["TwelfthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["ThirteenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["FourteenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["FifteenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["SixteenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["SeventeenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["EighteenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["NineteenthBackground"]);
                    _Backgrounds.Add((Brush)Application.Current.Resources["TwentiethBackground"]);
                }

                return _Backgrounds;
            }
        }

        public ICommand ChangeBackgroundCommand
        {
            get
            {
                return new DelegateCommand<Brush>(delegate(Brush x)
                {
                    // The colour popup is set open rather than closed, so choosing a colour does
                    // not close it.
                    IsColorPopupOpen = true;
                    // The Background setter writes the colour text into the entity, which is then
                    // saved at once through a new UnitOfWork.
                    Background = x;
                    using (var uow = new UnitOfWork())
                    {
                        uow.ScheduleItemRepository.Save(this.ScheduleItem);
                    }

                    var mainWindowViewModel = MainWindowViewModel.TryToGetGlobalMainWindowViewModel();

                    if (mainWindowViewModel?.WeekSchedulerViewModel != null)
                    {
                        if (mainWindowViewModel.WeekSchedulerViewModel.ScheduleItemViewModels != null)
                        {
                            // The colour is mirrored to the matching entry in the main week view,
                            // if that view and its list exist. Both null checks are needed because
                            // either may be absent.
                            var scheduleItem = mainWindowViewModel.WeekSchedulerViewModel.ScheduleItemViewModels.FirstOrDefault((ScheduleItemViewModel y) => y.ScheduleItem.Id == this.ScheduleItem.Id);
                            if (scheduleItem != null)
                            {
                                // The other view model receives the brush through its own
                                // Background setter, which stores its text and drops its cached
                                // brush.
                                scheduleItem.Background = this.Background;
                            }
                        }
                    }
                });
            }
        }

        #region IListBoxViewModel

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Only a real change re-announces every property.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("");
                }
            }
        }

        #endregion

        public int DayRow
        {
            get 
            {
                // Counts whole days from the first day of Day's week: if that first day is two
                // days earlier, the result is 2. The int cast truncates any fraction of a day
                // toward zero.
                DateTime startOfWeek = Day.FirstDayOfWeek(false);

                TimeSpan spanForToday = new TimeSpan(Day.Ticks);
                TimeSpan toDateSpan = new TimeSpan(startOfWeek.Ticks);
                return (int)(spanForToday - toDateSpan).TotalDays;
            }
            set
            {
                // The reverse mapping: the first day of the current week plus value days, written
                // through the Day setter so DayDisplayText is re-announced.
                Day = Day.FirstDayOfWeek(false).AddDays(value);
            }
        }

        /// <summary>
        /// Set by the Note setter and cleared by SaveNote after saving.
        /// </summary>
        public bool HasChanges { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Dragging follows the same LockScheduler setting as CanEdit and CanSave.
        /// </summary>
        public bool CanBeDragged => !Settings.Default.LockScheduler;

        /// <summary>
        /// Clipboard formats of one copied item and of a copied week.
        /// </summary>
        public const string DataFormat = "Zenmezo.ScheduleItem";
        public const string DataFormats = "Zenmezo.ScheduleItems";

        /// <summary>
        /// An item without a course shows its free-text caption.
        /// </summary>
        public bool UseFreeText => CourseId == null;

        /// <summary>
        /// AcceptCommand deletes an item for which this is true instead of saving it.
        /// </summary>
        public bool IsEmpty => String.IsNullOrWhiteSpace(Caption) && CourseId == null && String.IsNullOrWhiteSpace(Note);

        public bool NoteEditMode { get; set; }

        public bool IsEditPopupOpen
        {
            get { return _isEditPopupOpen; }
            set
            {
                // The value is stored and announced even when it is unchanged.
                _isEditPopupOpen = value;
                RaisePropertyChanged("IsEditPopupOpen");
            }
        }

        private bool _isEditPopupOpen;

        private bool CanEdit() => !Settings.Default.LockScheduler;

        private bool CanSave() => !Settings.Default.LockScheduler;

        private void CancelEdit() => Cancel();

        public bool IsFiltered 
        {
            get
            {
                return _isFiltered;
            }
            set
            {
                _isFiltered = value;
                RaisePropertyChanged("IsFiltered");
            }
        }
    }
}
