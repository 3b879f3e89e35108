/*
 * Presents one pupil record to WPF bindings and to seating-plan code by wrapping the Pupil entity.
 * Property setters write straight into the entity, set IsModified and raise change notifications;
 * Save later writes the entity and saves the guardians and any certification items. Guardians,
 * marks and absences are child view models built on first use or on activation, and ResetPupilData
 * drops them so they are rebuilt. Task and note filters live in shared UserSettings: each read
 * returns a copy scoped to this pupil, and messenger messages addressed to this instance replace
 * and reapply them. Printing hands report objects to a ReportEngine or passes the job to the
 * view's panels.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.ComponentModel;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.SeatingPlanner.Interfaces;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.ViewModels.Marks;
using Zenmezo.Configuration;
using Zenmezo.ViewModels.Wrappers;
using log4net;
using Unity;
using Zenmezo.Dialogs.Options;
using Zenmezo.Messages;
using Zenmezo.ViewModels.Absences;
using Zenmezo.Views;
using DevExpress.Mvvm;
using Zenmezo.Reports;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Singletons;


namespace Zenmezo.ViewModels
{

    public partial class PupilViewModel : EntityViewModelBase<Pupil>, IWorkspaceViewModel, ISeating
    {
        #region Logger
        /// <summary>
        /// One logger for the class, named after the declaring type; the print methods log their
        /// own method name when they start and when they finish.
        /// </summary>
        private static readonly ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Fields
        /// <summary>
        /// Fallback pictures, loaded once from the theme assembly and shared by all instances.
        /// Picture returns the male or female one by gender, and the neutral one when the gender is
        /// unset or has any other value.
        /// </summary>
        private static readonly BitmapImage defaultMalePicture = new BitmapImage(new Uri("pack://application:,,,/Zenmezo.Theme;component/Resources/Pics/male.png"));
        private static readonly BitmapImage defaultFemalePicture = new BitmapImage(new Uri("pack://application:,,,/Zenmezo.Theme;component/Resources/Pics/female.png"));
        private static readonly BitmapImage defaultNeutralPicture = new BitmapImage(new Uri("pack://application:,,,/Zenmezo.Theme;component/Resources/Pics/neutral.png"));
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Registering here means a pupil view model listens to filter messages from the moment it
        /// exists. The UserSettings handler refreshes IsArchived when the school year changes.
        /// </summary>
        public PupilViewModel(Pupil pupil) : base(pupil)
        {
            this.SubscribeMessages();
            UserSettings.Default.PropertyChanged += CurrentSchoolYear_PropertyChanged;
        }

        /// <summary>
        /// The filter messages; the course view model drops them while another pupil is current.
        /// </summary>
        public void SubscribeMessages()
        {
            // Unregistering first means a repeated call leaves one registration per message type,
            // rather than duplicate handlers that would apply each filter twice.
            this.UnsubscribeMessages();
            Messenger.Default.Register<TaskFilterContext>(this, this.taskFilterContextMessageAction);
            Messenger.Default.Register<NoteFilterContext>(this, this.noteFilterContextMessageAction);
            Messenger.Default.Register<EmptyFilterContext>(this, this.emptyFilterContextMessageAction);
            Messenger.Default.Register<EmptySettingsContext>(this, this.emptySettingsContextMessageAction);
        }

        /// <summary>
        /// Removes all four registrations for this instance; SubscribeMessages relies on it to
        /// start from none.
        /// </summary>
        public void UnsubscribeMessages()
        {
            Messenger.Default.Unregister<TaskFilterContext>(this);
            Messenger.Default.Unregister<NoteFilterContext>(this);
            Messenger.Default.Unregister<EmptyFilterContext>(this);
            Messenger.Default.Unregister<EmptySettingsContext>(this);
        }

        /// <summary>
        /// The absence tab's view model lives while this pupil is the current one of its course.
        /// </summary>
        public void OnActivated()
        {
            // Uses CurrentCourseViewModel as it stands at this moment, so the course has to be set
            // before activation.
            this.InitializeAbsences();
        }

        /// <summary>
        /// Pairs with OnActivated: the absences view model unregisters its events and is then
        /// released.
        /// </summary>
        public void OnDeactivated()
        {
            this.DeinitializeAbsences();
        }
        #endregion


        #region ISeating
        /// <summary>
        /// Seating-plan state is held only in this view model, not in the Pupil entity; every
        /// seating setter below except IsTeacher also sets IsModified.
        /// </summary>
        private bool isAssigned;

        public bool IsAssigned
        {
            get { return this.isAssigned; }
            set
            {
                // The equality guard means that reassigning the same value neither marks the pupil
                // modified nor raises a change.
                if (this.isAssigned == value) return;
                this.isAssigned = value;
                this.IsModified = true;
                this.RaisePropertyChanged(() => IsAssigned);
            }
        }

        private double posX;

        public double PosX
        {
            get { return this.posX; }
            set
            {
                // Doubles are compared exactly, so any movement, however small, counts as a change
                // and marks the pupil modified.
                if (posX == value) return;
                posX = value;
                this.IsModified = true;
                this.RaisePropertyChanged(() => PosX);
            }
        }

        private double posY;

        public double PosY
        {
            get { return this.posY; }
            set
            {
                if (posY == value) return;
                posY = value;
                this.IsModified = true;
                this.RaisePropertyChanged(() => PosY);
            }
        }


        /// <summary>
        /// Unlike the other seating setters, this one leaves IsModified untouched.
        /// </summary>
        private bool isTeacher;

        public bool IsTeacher
        {
            get { return this.isTeacher; }
            set
            {
                if (isTeacher == value) return;
                this.isTeacher = value;
                this.RaisePropertyChanged(() => IsTeacher);
            }
        }

        /// <summary>
        /// There is no equality check and no change notification: every assignment, even of the
        /// same Guid, sets IsModified.
        /// </summary>
        public Guid SeatingId
        {
            get { return this.seatingId; }
            set
            {
                this.seatingId = value;
                this.IsModified = true;
            }
        }

        /// <summary>
        /// Follows the same pattern as PosX and PosY.
        /// </summary>
        private double angle;

        public double Angle
        {
            get { return this.angle; }
            set
            {
                if (angle == value) return;
                angle = value;
                this.IsModified = true;
                this.RaisePropertyChanged(() => Angle);
            }
        }
        /// <summary>
        /// A plain auto-property: setting it raises no change and leaves IsModified alone.
        /// </summary>
        public bool IsRotating { get; set; }

        /// <summary>
        /// Whether the seating plan shows the pupil; nothing hides one yet, so every pupil is shown.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        #endregion

        #region Pupil-Eigenschaften
        private Guid seatingId;

        /// <summary>
        /// Only the CurrentSchoolYear setting matters here; other UserSettings changes are ignored.
        /// Because IsArchived is computed on each read, raising its change is enough to refresh
        /// bindings.
        /// </summary>
        void CurrentSchoolYear_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentSchoolYear")
            {
                this.RaiseIsArchivedChanged();
            }
        }
        public PupilMarksViewModel PupilMarksViewModel
        {
            get
            {
                // Created on first read with the course view model that is current at that moment.
                // A later change of course does not rebuild it until ResetPupilData clears the
                // field. The change notification is raised from inside the getter on that first
                // read.
                if (pupilMarksViewModel == null)
                {
                    this.pupilMarksViewModel = new PupilMarksViewModel(this.CurrentCourseViewModel, this.Pupil);
                    this.RaisePropertyChanged("PupilMarksViewModel");
                }
                return this.pupilMarksViewModel;
            }
        }

        PupilMarksViewModel pupilMarksViewModel;
        private bool currentCourse;

        /// <summary>
        /// An alias for the wrapped entity. RefreshItem can replace Entity, after which every
        /// entity-backed property reads the reloaded object.
        /// </summary>
        public Pupil Pupil
        {
            get { return this.Entity; }
        }

        /// <summary>
        /// A plain UI flag kept in the field currentCourse; it is not stored in the entity and does
        /// not set IsModified.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.currentCourse;
            }
            set
            {
                if (this.currentCourse == value) return;
                this.currentCourse = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// The property is true when the cached course-to-pupil link of this pupil and the current
        /// course is archived. Because the result depends on the school year, it is refreshed whenever UserSettings
        /// reports a new CurrentSchoolYear.
        /// </summary>
        public bool IsArchived
        {
            // With no current course the null-conditional yields null, which no CourseId equals,
            // so the result is false. The cached list is scanned on every read.
            get { return ZenmezoService.Instance.AllCoursesToPupils.Any(item => item.PupilId == this.Pupil.Id && item.CourseId == this.CurrentCourseViewModel?.Course.Id && item.IsArchived); }
        }
        public void RaiseIsArchivedChanged()
        {
            this.RaisePropertyChanged("IsArchived");
        }
        /// <summary>
        /// The full name, the selected gender item and the greeting list all depend on the first
        /// name, so their changes are raised as well. PupilContext tells other listeners that this
        /// pupil changed.
        /// </summary>
        public string Name
        {
            get { return this.Pupil.Name; }
            set
            {
                if (this.Pupil.Name == value) return;
                this.IsModified = true;
                this.Pupil.Name = value;
                this.RaisePropertyChanged("Name");
                this.RaisePropertyChanged("FullName");
                this.RaisePropertyChanged("GenderItem");
                this.RaisePropertyChanged("LetterGreetingList");
                Messenger.Default.Send(new PupilContext { Pupil = this });
            }
        }
        #region PrintPupilProfile

        /// <summary>
        /// The task filter passed to the report covers the course's school year, whatever filter
        /// the user has set; CurrentCourseViewModel must be non-null here.
        /// </summary>
        public void PrintPupilProfile()
        {
            Logger.Info(MethodBase.GetCurrentMethod().Name);

            TaskFilterCriteria tmpTaskFilterCriteria = new TaskFilterCriteria();
            tmpTaskFilterCriteria.SetSchoolYearFilter(this.CurrentCourseViewModel.Course);

            ReportEngine reportEngine = new ReportEngine();
            var tmpReport = new PupilProfileReport(this, tmpTaskFilterCriteria, true);
            reportEngine.Print(tmpReport, true);

            Logger.Info(MethodBase.GetCurrentMethod().Name);
        }
        
        #endregion

        #region PrintMarks
        /// <summary>
        /// Prints the marks overview of the whole current course; the report receives only the
        /// course, not this pupil.
        /// </summary>
        public void PrintMarksGeneral()
        {
            Logger.Info(MethodBase.GetCurrentMethod().Name);
            ReportEngine reportEngine = new ReportEngine();
            var tmpReport = new MarksGeneralReport(this.CurrentCourseViewModel);
            reportEngine.Print(tmpReport, true);
            Logger.Info(MethodBase.GetCurrentMethod().Name);
        
        }
        /// <summary>
        /// The period is passed unchanged to MarksCertificationReport, which decides what it
        /// selects.
        /// </summary>
        public void PrintMarksCertificationOverview(int period)
        {
            Logger.Info(MethodBase.GetCurrentMethod().Name);
            ReportEngine reportEngine = new ReportEngine();
            var tmpReport = new MarksCertificationReport(this.CurrentCourseViewModel, period);
            reportEngine.Print(tmpReport, true);
            Logger.Info(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Unlike PrintMarksGeneral, this report receives both the course and this pupil.
        /// </summary>
        public void PrintMarksPupil()
        {
            Logger.Info(MethodBase.GetCurrentMethod().Name);
            ReportEngine reportEngine = new ReportEngine();
            var tmpReport = new MarksPupilReport(this.CurrentCourseViewModel, this);
            reportEngine.Print(tmpReport, true);
            Logger.Info(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Same flow as the other marks reports: build the report for course and pupil, then print
        /// it through a new ReportEngine.
        /// </summary>
        public void PrintCertificationReportCard()
        {
            Logger.Info(MethodBase.GetCurrentMethod().Name);
            var reportEngine = new ReportEngine();
            var tmpReport = new CertificationReportCardReport(CurrentCourseViewModel, this);
            reportEngine.Print(tmpReport, true);
            Logger.Info(MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region Print Tasks /Notes / Absences / PupilDetails
        /// <summary>
        /// Task printing lives in the view's task panel, so nothing happens while no PupilView is
        /// attached.
        /// </summary>
        public void PrintTasks()
        {
            var tmpView = this.CurrentView as PupilView;
            if (tmpView != null)
            {
                tmpView.TaskPanel.GetTaskPrint();
            }
        }
        /// <summary>
        /// Returns quietly when the absences view model has not been built, for example before
        /// OnActivated.
        /// </summary>
        public void PrintAbsences()
        {
            var viewModel = this.AbsencesViewModel;
            if (viewModel == null)
                return;

            viewModel.PrintCommand?.Execute(null);
        }

        /// <summary>
        /// CanExecute is checked first, so the details are printed only when the absences view
        /// model allows it.
        /// </summary>
        public void PrintAbsencesDetails()
        {
            if (this.AbsencesViewModel != null)
            {
                if (this.AbsencesViewModel.PrintPupilAbsenceDetailsCommand.CanExecute(null))
                {
                    this.AbsencesViewModel.PrintPupilAbsenceDetailsCommand?.Execute(null);
                }
            }
        }

        /// <summary>
        /// Like PrintTasks, this needs an attached PupilView; the note panel produces the printout.
        /// </summary>
        public void PrintNotes()
        {
            var tmpView = this.CurrentView as PupilView;
            if (tmpView != null)
            {
                tmpView.NotePanel.GetNotePrint();
            }
        }
        #endregion PrintTasks / Notes / Absences/ PupilDetails
        /// <summary>
        /// Mirrors Name: the same dependent properties are raised and the same PupilContext message
        /// is sent.
        /// </summary>
        public string LastName
        {
            get { return this.Pupil.LastName; }
            set
            {
                if (this.Pupil.LastName == value) return;
                this.IsModified = true;
                this.Pupil.LastName = value;
                this.RaisePropertyChanged("LastName");
                this.RaisePropertyChanged("FullName");
                this.RaisePropertyChanged("GenderItem");
                this.RaisePropertyChanged("LetterGreetingList");
                Messenger.Default.Send(new PupilContext { Pupil = this });
            }
        }


        /// <summary>
        /// PupilFullNamePattern receives the first name as {0} and the last name as {1}. Trim
        /// removes spaces left by an empty part, so with a pattern like "{0} {1}" and no first name
        /// the result is just the last name, without a leading space.
        /// </summary>
        public string FullName
        {
            get { return string.Format(UserSettings.Default.PupilFullNamePattern, this.Name, this.LastName).Trim(); }
        }

        public DateTime? DateOfBirth
        {
            get { return this.Pupil.DateOfBirth; }
        }


        /// <summary>
        /// Formats only the date part in the current culture's short date form; returns null when
        /// the pupil or the date is missing.
        /// </summary>
        public string ImportWindowDateOfBirthDisplayValue
        {
            get
            {
                if (this.Pupil != null)
                {
                    if (this.Pupil.DateOfBirth.HasValue)
                        return this.Pupil.DateOfBirth.Value.Date.ToShortDateString();
                }
                return null;
            }
        }

        public Gender? Gender
        {
            get { return this.Pupil.Gender; }
        }

        /// <summary>
        /// Single throws unless exactly one entry of GenderItemList has a Gender equal to the
        /// pupil's.
        /// </summary>
        public GenderItem GenderItem
        {
            get { return this.GenderItemList.Single(ce => ce.Gender == this.Pupil.Gender); }
            set
            {
                // When no custom picture is stored, the picture follows the gender, so Picture is
                // raised along with Gender.
                if (this.Pupil.Gender == value.Gender) return;
                this.IsModified = true;
                this.Pupil.Gender = value.Gender;
                this.RaisePropertyChanged("Gender");
                this.RaisePropertyChanged("Picture");
                Messenger.Default.Send(new PupilContext { Pupil = this });
            }
        }

        /// <summary>
        /// Any gender other than male or female, or no gender, exports as an empty string.
        /// </summary>
        public string GenderExportValue
        {
            get
            {
                if (this.Pupil.Gender == global::Zenmezo.DataAccess.Entities.Gender.Male)
                    return Localization.Texts.Male;
                if (this.Pupil.Gender == global::Zenmezo.DataAccess.Entities.Gender.Female)
                    return Localization.Texts.Female;
                return string.Empty;
            }
        }
        public IEnumerable<GenderItem> GenderItemList
        {
            get { return ZenmezoService.Instance.GenderItemList; }
        }

        /// <summary>
        /// A new collection is generated on every read; the name setters raise this property so
        /// that bound lists regenerate.
        /// </summary>
        public ObservableCollection<string> LetterGreetingList
        {
            get { return Zenmezo.Common.LetterGreetingGenerator.GetLetterGreetings(this.Name, this.LastName, this.Gender); }
        }

        /// <summary>
        /// Reads fall back to an empty string when no Contact exists. The setter creates the
        /// Contact before comparing, so the first write attaches one to the entity even if the
        /// comparison then returns early.
        /// </summary>
        public string EMail
        {
            get { return this.Pupil.Contact != null ? this.Pupil.Contact.EMail : string.Empty; }
            set
            {
                if (this.Pupil.Contact == null)
                    this.Pupil.Contact = new Contact();
                if (object.Equals(this.Pupil.Contact.EMail, value)) return;
                this.IsModified = true;
                this.Pupil.Contact.EMail = value;
                this.RaisePropertyChanged("EMail");
            }
        }

        /// <summary>
        /// Same pattern as EMail: a missing Contact is created before the comparison.
        /// </summary>
        public string ReachableAt
        {
            get { return this.Pupil.Contact != null ? this.Pupil.Contact.ReachableAt : string.Empty; }
            set
            {
                if (this.Pupil.Contact == null)
                    this.Pupil.Contact = new Contact();
                if (object.Equals(this.Pupil.Contact.ReachableAt, value)) return;
                this.IsModified = true;
                this.Pupil.Contact.ReachableAt = value;
                this.RaisePropertyChanged("ReachableAt");
            }
        }

        /// <summary>
        /// Same pattern as EMail. GetGuardianPhone writes through this setter too.
        /// </summary>
        public string Phone
        {
            get { return this.Pupil.Contact != null ? this.Pupil.Contact.PhoneNumber : string.Empty; }
            set
            {
                if (this.Pupil.Contact == null)
                    this.Pupil.Contact = new Contact();
                if (object.Equals(this.Pupil.Contact.PhoneNumber, value)) return;
                this.IsModified = true;
                this.Pupil.Contact.PhoneNumber = value;
                this.RaisePropertyChanged("Phone");
            }
        }

        /// <summary>
        /// Address works like Contact: a missing Address is created on the first write to Street,
        /// Zip, City or Country.
        /// </summary>
        public string Street
        {
            get { return this.Pupil.Address != null ? this.Pupil.Address.Street : string.Empty; }
            set
            {
                if (this.Pupil.Address == null)
                    this.Pupil.Address = new Address();
                if (object.Equals(this.Pupil.Address.Street, value)) return;
                this.IsModified = true;
                this.Pupil.Address.Street = value;
                this.RaisePropertyChanged("Street");
            }
        }

        public string Zip
        {
            get { return this.Pupil.Address != null ? this.Pupil.Address.Zip : string.Empty; }
            set
            {
                if (this.Pupil.Address == null)
                    this.Pupil.Address = new Address();
                if (object.Equals(this.Pupil.Address.Zip, value)) return;
                this.IsModified = true;
                this.Pupil.Address.Zip = value;
                this.RaisePropertyChanged("Zip");
            }
        }

        public string City
        {
            get { return this.Pupil.Address != null ? this.Pupil.Address.City : string.Empty; }
            set
            {
                if (this.Pupil.Address == null)
                    this.Pupil.Address = new Address();
                if (object.Equals(this.Pupil.Address.City, value)) return;
                this.IsModified = true;
                this.Pupil.Address.City = value;
                this.RaisePropertyChanged("City");
            }
        }

        public string Country
        {
            get { return this.Pupil.Address != null ? this.Pupil.Address.Country : string.Empty; }
            set
            {
                if (this.Pupil.Address == null)
                    this.Pupil.Address = new Address();
                if (object.Equals(this.Pupil.Address.Country, value)) return;
                this.IsModified = true;
                this.Pupil.Address.Country = value;
                this.RaisePropertyChanged("Country");
            }
        }

        /// <summary>
        /// The getter turns null into an empty string, but the setter compares the raw value.
        /// Writing an empty string over null therefore counts as a change and sets IsModified.
        /// </summary>
        public string ReligiousDenomination
        {
            get { return this.Pupil.ReligiousDenomination ?? string.Empty; }
            set
            {
                if (this.Pupil.ReligiousDenomination == value) return;
                this.IsModified = true;
                this.Pupil.ReligiousDenomination = value;
                this.RaisePropertyChanged("ReligiousDenomination");
            }
        }

        /// <summary>
        /// Stored as given; nothing here checks it against the suggestions in LetterGreetingList.
        /// </summary>
        public string LetterGreeting
        {
            get { return this.Pupil.LetterGretting; }
            set
            {
                if (this.Pupil.LetterGretting == value) return;
                this.IsModified = true;
                this.Pupil.LetterGretting = value;
                this.RaisePropertyChanged("LetterGreeting");
            }
        }

        public string Comment
        {
            get { return this.Pupil.Comment; }
            set
            {
                if (this.Pupil.Comment == value) return;
                this.IsModified = true;
                this.Pupil.Comment = value;
                this.RaisePropertyChanged("Comment");
            }
        }
        #endregion

        #region Multiple Guardians
        /// <summary>
        /// Together with CanRemoveGuardian, this bounds the list to one to three guardians,
        /// matching the three slots Guardian0 to Guardian2; the command can-execute methods use the
        /// same limits.
        /// </summary>
        public bool CanAddGuardian
        {
            get { return Guardians.Count < 3; }
        }

        public bool CanRemoveGuardian
        {
            get { return Guardians.Count > 1; }
        }

        /// <summary>
        /// Evaluated on each read, so the upper bound for a birth date is the current moment.
        /// </summary>
        public DateTime MaxDateOfBirth
        {
            get { return DateTime.Now; }
        }

        public IEnumerable<string> Countries
        {
            get { return ZenmezoService.Instance.Countries; }
        }

        public IEnumerable<string> ReligiousDenominations
        {
            get { return ZenmezoService.Instance.ReligiousDenominations; }
        }
        #endregion

        #region Pupil-Details
        /// <summary>
        /// The setter raises no property change, so a course switch alone does not refresh bindings
        /// on this property, IsArchived or the filter criteria. Child view models built from the
        /// course keep the one they were given.
        /// </summary>
        public CourseViewModel CurrentCourseViewModel
        {
            get { return this.currentCourseViewModel; }
            set
            {
                if ((this.currentCourseViewModel != null) && this.currentCourseViewModel == value) return;
                this.currentCourseViewModel = value;
            }
        }
        private CourseViewModel currentCourseViewModel;

        // convert image used for e.g. saving to / restoring from database


        public BitmapImage Picture
        {
            get
            {
                // A stored picture takes precedence over the gender default. A stored but empty
                // byte array makes getImageSourceFromByteArray return null, so Picture is then
                // null instead of a default image.
                if (this.Pupil.Picture != null)
                    return (BitmapImage)this.getImageSourceFromByteArray(this.Pupil.Picture);
                if (this.Gender.HasValue)
                {
                    if (this.Gender.Value == global::Zenmezo.DataAccess.Entities.Gender.Male)
                    {
                        return defaultMalePicture;
                    }
                    else if (this.Gender.Value == global::Zenmezo.DataAccess.Entities.Gender.Female)
                    {
                        return defaultFemalePicture;
                    }
                }
                // Kein Geschlecht angegeben.
                return defaultNeutralPicture;
            }
            // Comparing against the getter means that setting the default gender picture counts as
            // no change. A chosen picture is stored as the PNG byte array that
            // convertImageToByteArray produces.
            set
            {
                if (this.Picture == value)
                    return;
                this.IsModified = true;

                if (value != null)
                {
                    this.Pupil.Picture = this.convertImageToByteArray(value);
                }
                else
                {
                    this.Pupil.Picture = null;
                }
                this.RaisePropertyChanged("Picture");
            }
        }
        /// <summary>
        /// Only BitmapImage and InteropBitmap sources are encoded. Any other ImageSource yields
        /// null, which the Picture setter stores, so the pupil falls back to the default picture.
        /// </summary>
        private byte[] convertImageToByteArray(ImageSource _imageSource)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();

            if (_imageSource is BitmapImage)
            {
                encoder.Frames.Add(BitmapFrame.Create((BitmapImage)_imageSource));
            }
            else if (_imageSource is InteropBitmap)
            {
                encoder.Frames.Add(BitmapFrame.Create((InteropBitmap)_imageSource));
            }
            else
            {
                return null;
            }

            // The PNG is written to memory and copied out with ToArray, which gives the byte array
            // kept in Pupil.Picture.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                encoder.Save(memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// A null or empty blob yields null.
        /// </summary>
        public ImageSource getImageSourceFromByteArray(byte[] blob)
        {
            if (blob == null || blob.Length == 0)
            {
                return null;
            }

            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // StreamSource is set between BeginInit and EndInit, the window in which BitmapImage
            // accepts its properties.
            image.StreamSource = new MemoryStream(blob);
            image.EndInit();

            return image;
        }



        /// <summary>
        /// Loaded from the database on first read. A pupil with no guardians gets one empty
        /// guardian that is saved right away, so a freshly loaded list holds at least one entry and
        /// Guardian0 is set.
        /// </summary>
        public ObservableCollection<GuardianViewModel> Guardians
        {
            get
            {
                if (object.Equals(guardians, null))
                {
                    // lazy load guardians
                    this.guardians = new ObservableCollection<GuardianViewModel> { };

                    List<Guardian> tmpGuardians = null;
                    using (var tmpUnitOfWork = new UnitOfWork())
                    {
                        // GetAll fetches the guardians and the PupilId filter runs in memory;
                        // ToList materializes the result before the unit of work is disposed.
                        tmpGuardians = tmpUnitOfWork.GuardianRepository.GetAll().Where(g => g.PupilId == this.Pupil.Id).ToList();
                    }
                    // This is the only place a guardian is created on a read; it happens once,
                    // because later reads find the saved row.
                    if (tmpGuardians.Any() == false)
                    {
                        using (var tmpUnitOfWork = new UnitOfWork())
                        {
                            Guardian guardian = new Guardian();
                            guardian.PupilId = this.Pupil.Id;
                            guardian.Comment = string.Empty;
                            tmpUnitOfWork.GuardianRepository.Save(guardian);

                            tmpGuardians.Add(guardian);
                        }
                    }
                    // Each wrapper gets the pupil's full name as it stands now; later name changes
                    // are not pushed to existing guardian wrappers here.
                    foreach (var item in tmpGuardians)
                    {
                        GuardianViewModel observableItem = new GuardianViewModel(item, this);
                        observableItem.PupilFullname = this.FullName;
                        guardians.Add(observableItem);
                    }
                    // The handler is attached after the initial adds, so loading raises no
                    // collection-changed notifications.
                    this.guardians.CollectionChanged += guardians_CollectionChanged;
                }
                return guardians;
            }
        }
        private ObservableCollection<GuardianViewModel> guardians = null;

        /// <summary>
        /// The slots are fixed for the UI tabs, and each returns null when the list is too short.
        /// For example, with two guardians Guardian2 is null and IsGuardian2Visible is false.
        /// </summary>
        public GuardianViewModel Guardian0
        {
            get
            {
                if (Guardians.Count <= 0)
                    return null;
                return this.Guardians[0];
            }
        }

        public GuardianViewModel Guardian1
        {
            get
            {
                if (Guardians.Count <= 1)
                    return null;
                return this.Guardians[1];
            }
        }

        public GuardianViewModel Guardian2
        {
            get
            {
                if (Guardians.Count <= 2)
                    return null;
                return this.Guardians[2];
            }
        }

        /// <summary>
        /// Adding or removing a guardian changes the add and remove limits, the guardian in each
        /// slot (the tabs' DataContext) and the per-slot menu headers, so all of them are
        /// refreshed here.
        /// </summary>
        private void guardians_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RemoveGuardianCommand.RaiseCanExecuteChanged();
            this.AddNewGuardianCommand.RaiseCanExecuteChanged();
            this.RaisePropertyChanged("CanRemoveGuardian");
            this.RaisePropertyChanged("CanAddGuardian");
            this.RaisePropertyChanged("Guardian0");
            this.RaisePropertyChanged("Guardian1");
            this.RaisePropertyChanged("Guardian2");
            this.RaisePropertyChanged("IsGuardian1Visible");
            this.RaisePropertyChanged("IsGuardian2Visible");
            this.RaisePropertyChanged("ContextMenuGuardian0Header");
            this.RaisePropertyChanged("ContextMenuGuardian1Header");
            this.RaisePropertyChanged("ContextMenuGuardian2Header");
        }

        #region addNewGuardianCommand
        /// <summary>
        /// Created once and cached, so that guardians_CollectionChanged raises CanExecuteChanged on
        /// the same instance the UI holds.
        /// </summary>
        public DelegateCommand AddNewGuardianCommand
        {
            get { return this._addNewGuardianCommand ?? (this._addNewGuardianCommand = new DelegateCommand(this.executeAddNewGuardianCommand, this.canExecuteAddNewGuardianCommand)); }
        }
        // das DelegateCommand ist generisch, wir brauchen hier aber kein Objekt als Parameter
        DelegateCommand _addNewGuardianCommand;

        private bool canExecuteAddNewGuardianCommand()
        {
            return this.Guardians.Count < 3;
        }

        /// <summary>
        /// The new guardian is saved to the database at once, not on Save. Adding it to the
        /// collection then fires guardians_CollectionChanged, which refreshes the slots and the
        /// limits.
        /// </summary>
        private void executeAddNewGuardianCommand()
        {
            Guardian newGuardian = new Guardian();
            newGuardian.PupilId = this.Pupil.Id;
            newGuardian.Comment = string.Empty;
            using (var tmpUnitOfWork = new UnitOfWork())
            {
                tmpUnitOfWork.GuardianRepository.Save(newGuardian);
            }
            var tmpGuardian = new GuardianViewModel(newGuardian, this);
            tmpGuardian.PupilFullname = this.FullName;
            this.Guardians.Add(tmpGuardian);
            this.RaisePropertyChanged("Guardians");
        }

        // Parts of the guardian slots' context-menu headers: prefix, last name, slot suffix.
        private static readonly string GuardianDisplayFormat = Properties.Resources.Entity_Guardian + " ";
        private static readonly string GuardianDisplayFormat1 = " (1)";
        private static readonly string GuardianDisplayFormat2 = " (2)";
        private static readonly string GuardianDisplayFormat3 = " (3)";

        /// <summary>
        /// The slot numbers shown to the user are one-based: Guardian0 gets " (1)", Guardian1 "
        /// (2)" and Guardian2 " (3)". A first guardian with last name X gets the Entity_Guardian
        /// resource text, a space, X and " (1)"; an empty slot gives an empty string.
        /// </summary>
        public string ContextMenuGuardian0Header
        {
            get
            {
                if (Guardian0 != null)
                {
                    return GuardianDisplayFormat + Guardian0.LastName + GuardianDisplayFormat1;
                }
                return string.Empty;
            }
        }
        public string ContextMenuGuardian1Header
        {
            get
            {
                if (Guardian1 != null)
                {
                    return GuardianDisplayFormat + Guardian1.LastName + GuardianDisplayFormat2;
                }
                return string.Empty;
            }
        }
        public string ContextMenuGuardian2Header
        {
            get
            {
                if (Guardian2 != null)
                {
                    return GuardianDisplayFormat + Guardian2.LastName + GuardianDisplayFormat3;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Visible once the list holds at least two guardians; IsGuardian2Visible needs three. Slot
        /// 0 has no such flag.
        /// </summary>
        public bool IsGuardian1Visible
        {
            get
            {
                if (Guardian1 == null)
                    return false;
                return true;
            }
        }

        public bool IsGuardian2Visible
        {
            get
            {
                if (Guardian2 == null)
                    return false;
                return true;
            }
        }
        #endregion

        #region GetGuardianMethods
        /// <summary>
        /// A new command object is created on each read. It copies the guardian's phone number into
        /// the pupil through the Phone setter, so IsModified is set only when the number differs.
        /// </summary>
        public DelegateCommand<object> GetGuardianPhoneCommand
        {
            get
            {
                return new DelegateCommand<object>(GetGuardianPhone);
            }
        }

        /// <summary>
        /// A parameter that is not a GuardianViewModel is ignored, as in the other copy methods
        /// below.
        /// </summary>
        public void GetGuardianPhone(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                this.Phone = guardian.Phone;
            }
        }

        public DelegateCommand<object> GetGuardianEmailCommand
        {
            get
            {
                return new DelegateCommand<object>(GetGuardianEmail);
            }
        }

        public void GetGuardianEmail(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                this.EMail = guardian.EMail;
            }
        }

        public DelegateCommand<object> GetGuardianLastNameCommand
        {
            get
            {
                return new DelegateCommand<object>(GetGuardianLastName);
            }
        }
        
        public void GetGuardianLastName(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                this.LastName = guardian.LastName;
            }
        }


        public DelegateCommand<object> GetGuardianAddressCommand
        {
            get
            {
                return new DelegateCommand<object>(GetGuardianAddress);
            }
        }

        /// <summary>
        /// Copies all four parts one by one through their setters, so each part raises its own
        /// change and any part that differs marks the pupil modified.
        /// </summary>
        public void GetGuardianAddress(object parameter)
        {
            var guardian = parameter as GuardianViewModel;
            if (guardian != null)
            {
                this.Street = guardian.Street;
                this.Zip = guardian.Zip;
                this.City = guardian.City;
                this.Country = guardian.Country;
            }
        }
        #endregion
        #region removeGuardianCommand
        /// <summary>
        /// Cached like AddNewGuardianCommand so the collection-changed handler can re-query it.
        /// canExecute ignores its parameter and only checks that more than one guardian remains.
        /// </summary>
        public DelegateCommand<GuardianViewModel> RemoveGuardianCommand
        {
            get
            {
                if (this._removeGuardianCommand == null)
                    this._removeGuardianCommand = new DelegateCommand<GuardianViewModel>(this.executeRemoveGuardianCommand, this.canExecuteRemoveGuardianCommand);
                return this._removeGuardianCommand;
            }
        }
        DelegateCommand<GuardianViewModel> _removeGuardianCommand;

        private bool canExecuteRemoveGuardianCommand(GuardianViewModel parameter)
        {
            return this.Guardians.Count > 1;
        }

        /// <summary>
        /// The guardian is deleted from the database at once and then removed from the list, which
        /// raises guardians_CollectionChanged; a null parameter does nothing.
        /// </summary>
        private void executeRemoveGuardianCommand(GuardianViewModel parameter)
        {
            if (parameter == null)
                return;
            Guardian g = parameter.Guardian;
            using (var tmpUnitOfWork = new UnitOfWork())
            {
                tmpUnitOfWork.GuardianRepository.Delete(g);
                bool r = this.Guardians.Remove(parameter);
            }
        }
        #endregion
        #endregion

        #region IWorkspaceViewModel Members

        /// <summary>
        /// Does nothing while no absences view model exists.
        /// </summary>
        public void RefreshAbsences()
        {
            var absenceViewModel = this.AbsencesViewModel;
            if (absenceViewModel == null)
                return;

            absenceViewModel.RefreshAbsences();
        }


        #region PrintAbsenceCommand
        /// <summary>
        /// Always executable; PrintAbsences itself returns when absences are not initialized.
        /// </summary>
        public DelegateCommand PrintAbsenceCommand
        {
            get
            {
                return _printAbsenceCommand ?? (_printAbsenceCommand =
                    new DelegateCommand(this.PrintAbsences, () => true));
            }
        }
        DelegateCommand _printAbsenceCommand;

        #endregion

        /// <summary>
        /// Indices outside 0 to 3 fall back to TaskTab. For example, an index of 5 reports TaskTab,
        /// while CurrentTabIndex itself still holds 5.
        /// </summary>
        public PupilTabIndex CurrentTabIndexAsEnum
        {
            get
            {
                if (_currentTabIndex >= (int)PupilTabIndex.TaskTab && _currentTabIndex <= (int)PupilTabIndex.MarksTab)
                    return (PupilTabIndex)_currentTabIndex;
                else
                    return PupilTabIndex.TaskTab;
            }
        }

        public enum PupilTabIndex
        {
            TaskTab = 0,
            NoteTab = 1,
            AbsenceTab = 2,
            MarksTab = 3
        }

        /// <summary>
        /// The index is static, so all pupil view models share one selected tab: moving to another
        /// pupil keeps the tab that was open.
        /// </summary>
        static int _currentTabIndex = (int)PupilTabIndex.TaskTab;
        public int CurrentTabIndex
        {
            get { return _currentTabIndex; }
            set
            {
                if (_currentTabIndex != value)
                {
                    _currentTabIndex = value;
                    // The change is raised before the subject check, so the tab switch takes
                    // effect even if a message box follows.
                    this.RaisePropertyChanged("CurrentTabIndex");

                    if (this.CurrentTabIndexAsEnum == PupilTabIndex.AbsenceTab && this.CurrentCourseViewModel != null)
                    {
                        // The subject check is skipped while the course is loading, so no message
                        // box appears during loading.
                        if (this.CurrentCourseViewModel.IsLoading)
                            return;

                        // Check if there are subjects for the current school year, if not there is no current course set
                        if (ZenmezoService.Instance.AllSubjects.Any(subject => subject.CourseId == this.CurrentCourseViewModel.Course.Id) == false)
                        {
                            // The check looks for any subject tied to the current course's Id. If
                            // there is none, a Yes/No box appears; Yes opens the options on the
                            // subjects category and any other answer leaves things as they are.
                            if (MessageBoxResult.Yes ==
                                DXMessageBox.Show(Application.Current.MainWindow, "Keine Fächer verfügbar. Es wird kein aktueller Kurs gesetzt. Drücken Sie Ja um die Jahreseinstellungen zu öffnen und verfügbare Fächer anzulegen.",
                                "Information", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None, FloatingMode.Previous))
                            {
                                this.ShowOptions();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, and only then is the RefreshMessage sent for
        /// the current course, so listeners see subjects created in the dialog.
        /// </summary>
        private void ShowOptions()
        {
            OptionsWindow optionsWindow = new OptionsWindow();
            optionsWindow.Owner = Application.Current.MainWindow;
            optionsWindow.ShowDialog(OptionsWindow.OptionCategory.Subjects);
            Messenger.Default.Send(new RefreshMessage(this.currentCourseViewModel));
        }

        #region Title
        private string title;

        /// <summary>
        /// Computed once on first read and then cached; later name changes do not update it unless
        /// Title is set.
        /// </summary>
        public string Title
        {
            get { return this.title ?? (this.title = this.GetFullName(null)); }
            set
            {
                if (this.title == value) return;
                this.title = value;
            }
        }
        #endregion
        
        #region -> GetFullName
        /// <summary>
        /// Without a count, this returns the plain full name. With a count, the numeration setting
        /// chooses the prefix; for example, a count of 3 under Point gives "3. " followed by the
        /// full name.
        /// </summary>
        public string GetFullName(int? count = null)
        {
            if (count == null)
                return (this.FullName);

            // PupilNumeration is stored as a number and cast to the enum; values outside the
            // listed cases fall to default and return the plain name. Minus produces the same "3.
            // " prefix as Point, and Colon with a count of 3 gives "3 " before the name.
            switch ((ZenmezoService.NumerationOption)UserSettings.Default.PupilNumeration)
            {
                case ZenmezoService.NumerationOption.NoNumeration:
                    return (this.FullName);
                case ZenmezoService.NumerationOption.Point:
                    return (count.ToString() + ". " + this.FullName);
                case ZenmezoService.NumerationOption.Minus:
                    return (count.ToString() + ". " + this.FullName);
                case ZenmezoService.NumerationOption.Colon:
                    return (count.ToString() + " " + this.FullName);
                case ZenmezoService.NumerationOption.Brackets:
                    // The fixed text is joined directly to the count, then a space and the name; a
                    // count of 3 gives that text, "3 " and the full name.
                    return ("Herrn/Frau" + count.ToString() + " " + this.FullName);
                default:
                    return (this.FullName);
            }
        }
        #endregion //GetFullName

        #region -> GetIcon
        public Uri Icon
        {
            get { return new Uri("/Zenmezo.Theme;component/Resources/Pics/pupil.png", UriKind.Relative); }


        }
        #endregion //GetIcon

        public ICommand CloseCommand { get; private set; }

        public ICommand SaveCommand { get; private set; }

        public DelegateCommand<IWorkspaceView> PrintCommand => null;

        /// <summary>
        /// Focus moves to the name editor first, so an editor that holds focus can hand its pending
        /// value to the bound property before IsModified is checked.
        /// </summary>
        public override void Save()
        {
            if (currentView != null)
            {
                currentView.NameEdit.Focus();
            }

            // Only the Pupil entity is written here, and only when a setter has marked it
            // modified. The ZenmezoServicePupilsChanged message then lets listeners react, and the
            // flag is cleared.
            if (this.IsModified)
            {
                using (var tmpUnitOfWork = new UnitOfWork())
                {
                    tmpUnitOfWork.PupilRepository.Update(this.Pupil);
                }
                Messenger.Default.Send(new ZenmezoServicePupilsChanged());
                this.IsModified = false;
            }

            // The task and note grids commit their in-progress rows whether or not IsModified was
            // set.
            if (currentView != null)
            {
                currentView.TaskPanel.CommitEdit();
                currentView.NotePanel.CommitEdit();
            }

            // Reading Guardians loads them if they are not loaded yet, which may create and save a
            // first guardian; each wrapper then saves itself.
            foreach (var item in Guardians)
            {
                item.Save();
            }
            // The field, not the property, is checked, so the marks view model is not created just
            // to be saved; certification items are saved only if it was built.
            if (this.pupilMarksViewModel != null) this.pupilMarksViewModel.SaveCertificationItems();
        }

        /// <summary>
        /// Replaces the wrapped entity with a fresh copy fetched by Id. View model state such as
        /// the seating values and the cached guardians is not reloaded.
        /// </summary>
        public override void RefreshItem()
        {
            using (var tmpUnitOfWork = new UnitOfWork())
            {
                this.Entity = tmpUnitOfWork.PupilRepository.Get(this.Entity.Id);
            }
        }

        #region Closed-Property
        private bool isClosed;

        /// <summary>
        /// A plain flag with no change notification.
        /// </summary>
        public bool Closed
        {
            get { return this.isClosed; }
            set
            {
                this.isClosed = value;
            }
        }
        #endregion
        #region CurrentView-Property
        private PupilView currentView;

        /// <summary>
        /// set this value with the TaskView if Interface m_Grid gets focus in the codebehind of TaskView/NotesView/AbsencesView
        /// </summary>
        public IWorkspaceView CurrentView
        {
            // Only a PupilView is kept. Passing null also drops the selections and the task and
            // note collections, so the next read of CurrentTasks or CurrentNotes starts empty. A
            // non-null view of another type stores null but keeps them.
            get { return this.currentView; }
            set
            {
                this.currentView = value as PupilView;
                if (object.Equals(value, null))
                {
                    this.selectedNote = null;
                    this.selectedTask = null;
                    this.currentNotes = null;
                    this.currentTasks = null;
                }
            }
        }

        #endregion

        #endregion

        #region CompareTo

        /// <summary>
        /// Orders by gender first, with Nullable.Compare placing an unset gender before any set
        /// one, and then by FullName within the same gender; other must not be null.
        /// </summary>
        public int CompareTo(PupilViewModel other)
        {
            if (this.Gender == other.Gender)
                return this.FullName.CompareTo(other.FullName);

            return Nullable.Compare(this.Gender, other.Gender);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Delegates to the entity, so lists and logs show the same text as the entity does.
        /// </summary>
        public override string ToString()
        {
            return this.Pupil.ToString();
        }

        #endregion



        #region ResetPupilData

        /// <summary>
        /// The Student has changed (Setting in OptionsView): Always Reset
        /// </summary>
        public void ResetPupilData()
        {
            // reset guardians
            if (this.guardians != null)
            {
                // Clear runs before the reference is dropped, so bound slots and limits update
                // through guardians_CollectionChanged; the next read of Guardians loads from the
                // database again.
                this.guardians.Clear();
                this.guardians = null;
            }

            // reset pupilMarksViewmodel
            if (this.pupilMarksViewModel != null)
            {
                // Only the field is cleared; the getter rebuilds the marks view model on the next
                // read.
                this.pupilMarksViewModel = null;
                this.RaisePropertyChanged("PupilMarksViewModel");
            }

            // reset absences
            this.DeinitializeAbsences();
            // Absences are rebuilt immediately, not lazily, and use the current course.
            this.InitializeAbsences();
        }

        #endregion


        #region FilterProperties

        #region TaskFilterCriteria

        /// <summary>
        /// The filter stored in UserSettings is shared by all pupils. The getter returns a fresh copy
        /// narrowed to this pupil and, when it names no dates, to the current school year, so the
        /// shared filter itself never holds one pupil's id.
        /// </summary>
        public TaskFilterCriteria TaskFilterCriteria
        {
            get
            {
                if (UserSettings.Default.PupilTaskFilterCriteria == null)
                {
                    // A read can write to UserSettings: a missing shared filter is first replaced
                    // with default criteria.
                    UserSettings.Default.PupilTaskFilterCriteria = new TaskFilterCriteria();
                }

                Guid? pupilId = null;
                if (this.Pupil != null)
                {
                    pupilId = this.Pupil.Id;
                }

                // check against current schoolyear
                Course schoolYear = null;
                // Without a course view model or a course, schoolYear stays null and is passed to
                // SetSchoolYearFilter as it is.
                if (this.CurrentCourseViewModel != null)
                {
                    if (this.CurrentCourseViewModel.Course != null)
                    {
                        schoolYear = this.CurrentCourseViewModel.Course;
                    }
                }

                TaskFilterCriteria crit =
                    new TaskFilterCriteria(UserSettings.Default.PupilTaskFilterCriteria);
                crit.PupilId = pupilId;
                if (crit.FromDate == null && crit.ToDate == null)
                    crit.SetSchoolYearFilter(schoolYear);
                return crit;
            }

            set
            {
                // The check compares references. Because ApplyTaskFilter always passes a new copy,
                // it always passes this check and raises a change.
                if (UserSettings.Default.PupilTaskFilterCriteria == value)
                    return;

                UserSettings.Default.PupilTaskFilterCriteria = value;
                this.RaisePropertyChanged("TaskFilterCriteria");
            }
        }
        #endregion

        #region NoteFilterCriteria

        /// <summary>
        /// This works like TaskFilterCriteria: the shared note filter is copied and scoped to this
        /// pupil, and to the school year when it names no dates, on every read.
        /// </summary>
        public NoteFilterCriteria NoteFilterCriteria
        {
            get
            {
                if (UserSettings.Default.PupilNoteFilterCriteria == null)
                {
                    UserSettings.Default.PupilNoteFilterCriteria = new NoteFilterCriteria();
                }

                Guid? pupilId = null;
                if (this.Pupil != null)
                {
                    pupilId = this.Pupil.Id;
                }

                // check against current schoolyear
                Course schoolYear = null;
                if (this.CurrentCourseViewModel != null)
                {
                    if (this.CurrentCourseViewModel.Course != null)
                    {
                        schoolYear = this.CurrentCourseViewModel.Course;
                    }
                }

                NoteFilterCriteria crit =
                    new NoteFilterCriteria(UserSettings.Default.PupilNoteFilterCriteria);
                crit.PupilId = pupilId;
                if (crit.FromDate == null && crit.ToDate == null)
                    crit.SetSchoolYearFilter(schoolYear);
                return crit;
            }

            set
            {
                // Same reference check as in TaskFilterCriteria; null can be stored and is
                // replaced on the next read.
                if (UserSettings.Default.PupilNoteFilterCriteria == value)
                    return;

                UserSettings.Default.PupilNoteFilterCriteria = value;
                this.RaisePropertyChanged("NoteFilterCriteria");
            }
        }
        #endregion

        /// <summary>
        /// As with tasks, a new copy of the shared filter forces bound note lists to filter again.
        /// </summary>
        internal void ApplyNoteFilter()
        {
            this.NoteFilterCriteria = new NoteFilterCriteria(UserSettings.Default.PupilNoteFilterCriteria ?? new NoteFilterCriteria());
        }

        /// <summary>
        /// Writing a copy of the shared criteria back forces a property change, which makes bound
        /// task lists filter again; the getter's pupil and school-year dates stay out of it.
        /// </summary>
        internal void ApplyTaskFilter()
        {
            // The ?? fallback covers a shared filter cleared to null, so the copy constructor
            // always receives an object.
            this.TaskFilterCriteria = new TaskFilterCriteria(UserSettings.Default.PupilTaskFilterCriteria ?? new TaskFilterCriteria());
        }

        #endregion


        #region SetFilterMethods

        #region tasks
        private ICommand _clearNoteFilterCommand;
        private ICommand _clearTaskFilterCommand;

        public ICommand ClearNoteFilterCommand
        {
            get
            {
                if (this._clearNoteFilterCommand == null)
                    this._clearNoteFilterCommand = new DelegateCommand(this.executeClearNoteFilterCommand, () => true);
                return this._clearNoteFilterCommand;
            }
            // Can be replaced from outside; the getter creates the default command only while the
            // field is null.
            set { this._clearNoteFilterCommand = value; }
        }

        /// <summary>
        /// Assigns empty criteria, not null, so UserSettings keeps a default filter object.
        /// </summary>
        void executeClearNoteFilterCommand()
        {
            NoteFilterCriteria crit = new NoteFilterCriteria();
            this.NoteFilterCriteria = crit;
        }

        public ICommand ClearTaskFilterCommand
        {
            get
            {
                if (this._clearTaskFilterCommand == null)
                    this._clearTaskFilterCommand = new DelegateCommand(this.executeClearTaskFilterCommand, () => true);
                return this._clearTaskFilterCommand;
            }
            set { this._clearTaskFilterCommand = value; }
        }

        /// <summary>
        /// Like the note version: new empty criteria replace the shared task filter, and no apply
        /// step follows.
        /// </summary>
        void executeClearTaskFilterCommand()
        {
            TaskFilterCriteria crit = new TaskFilterCriteria();
            this.TaskFilterCriteria = crit;
        }

        /// <summary>
        /// The filter is replaced and then applied again. The second step scopes the criteria to
        /// this pupil.
        /// </summary>
        public void SetTodayFilterForTasks()
        {
            var tmpCriteria = new TaskFilterCriteria();
            tmpCriteria.SetTodayFilter();
            this.TaskFilterCriteria = tmpCriteria;
            this.ApplyTaskFilter();
        }

        public void SetThisWeekFilterForTasks()
        {
            // Same steps as the today filter, with the week range.
            TaskFilterCriteria tmpCriteria = new TaskFilterCriteria();
            tmpCriteria.SetWeekFilter();
            this.TaskFilterCriteria = tmpCriteria;
            this.ApplyTaskFilter();
        }

        public void SetThisMonthFilterForTasks()
        {
            TaskFilterCriteria tmpCriteria = new TaskFilterCriteria();
            tmpCriteria.SetMonthFilter();
            this.TaskFilterCriteria = tmpCriteria;
            this.ApplyTaskFilter();
        }

        public void SetSchoolYearFilterForTasks()
        {
            TaskFilterCriteria tmpCriteria = new TaskFilterCriteria();
            // Requires CurrentCourseViewModel; its course defines the date range.
            tmpCriteria.SetSchoolYearFilter(this.CurrentCourseViewModel.Course);
            this.TaskFilterCriteria = tmpCriteria;
            this.ApplyTaskFilter();
        }

        /// <summary>
        /// Null is stored in UserSettings; the next read of TaskFilterCriteria replaces it with the
        /// default criteria.
        /// </summary>
        public void ClearFilterForTasks()
        {
            this.TaskFilterCriteria = null;
        }
        #endregion
        #region notes

        /// <summary>
        /// Note filters are only assigned. A new criteria object is a new reference, so the setter
        /// raises NoteFilterCriteria changed without an apply step.
        /// </summary>
        public void SetTodayFilterForNotes()
        {
            NoteFilterCriteria crit = new NoteFilterCriteria();
            crit.SetTodayFilter();
            this.NoteFilterCriteria = crit;
        }

        public void SetThisWeekFilterForNotes()
        {
            NoteFilterCriteria crit = new NoteFilterCriteria();
            crit.SetWeekFilter();
            this.NoteFilterCriteria = crit;
        }

        public void SetThisMonthFilterForNotes()
        {
            NoteFilterCriteria crit = new NoteFilterCriteria();
            crit.SetMonthFilter();
            this.NoteFilterCriteria = crit;
        }

        public void SetSchoolYearFilterForNotes()
        {
            NoteFilterCriteria crit = new NoteFilterCriteria();
            crit.SetSchoolYearFilter(this.CurrentCourseViewModel.Course);
            this.NoteFilterCriteria = crit;
        }

        public void ClearFilterForNotes()
        {
            // Stores null like ClearFilterForTasks; the next read recreates default criteria.
            this.NoteFilterCriteria = null;
        }

        #endregion

        #endregion

        #region removeCommands

        #region RemoveTaskCommand

        public ICommand RemoveTaskCommand
        {
            get { return this._removeTaskCommand ?? (this._removeTaskCommand = new DelegateCommand(this.executeRemoveTaskCommand, this.canExecuteRemoveTaskCommand)); }
        }
        // das DelegateCommand ist generisch, wir brauchen hier aber kein Objekt als Parameter
        ICommand _removeTaskCommand;

        /// <summary>
        /// Enabled only with a PupilView whose task panel has a table view, a non-empty item source
        /// and at least one selected grid row.
        /// </summary>
        private bool canExecuteRemoveTaskCommand()
        {
            var view = this.CurrentView as PupilView;
            if (view != null)
            {
                if (view.TaskPanel?.TasksTableView != null && view.TaskPanel.ItemsSource != null)
                {
                    if (view.TaskPanel.ItemsSource.Any())
                    {
                        return view.TaskPanel.TasksGrid.SelectedItems.Count > 0;
                    }
                }
            }
            return false;
        }

        private void executeRemoveTaskCommand()
        {
            // Removes only SelectedTask, even when several grid rows are selected; removing null
            // or an item that is not in the list leaves the collection unchanged.
            this.CurrentTasks.Remove(this.SelectedTask);
        }
        #endregion

        #region CurrentTasks
        private ObservableCollection<TaskViewModel> currentTasks;

        /// <summary>
        /// Created empty on first read. The lazy creation raises no change; assigning a different
        /// collection does.
        /// </summary>
        public ObservableCollection<TaskViewModel> CurrentTasks
        {
            get
            {
                return this.currentTasks ?? (this.currentTasks = new ObservableCollection<TaskViewModel>());
            }
            set
            {
                if (this.currentTasks == value)
                    return;
                this.currentTasks = value;
                this.RaisePropertyChanged("CurrentTasks");
            }
        }
        #endregion

        #region SelectedTask
        private TaskViewModel selectedTask;

        public TaskViewModel SelectedTask
        {
            get { return this.selectedTask; }
            set
            {
                if (this.selectedTask == value) return;
                this.selectedTask = value;
                this.RaisePropertyChanged("SelectedTask");
            }
        }
        #endregion

        #region RemoveNoteCommand

        public ICommand RemoveNoteCommand
        {
            get { return this._removeNoteCommand ?? (this._removeNoteCommand = new DelegateCommand(this.executeRemoveNoteCommand, this.canExecuteRemoveNoteCommand)); }
        }
        // das DelegateCommand ist generisch, wir brauchen hier aber kein Objekt als Parameter
        ICommand _removeNoteCommand;

        /// <summary>
        /// The same conditions as for tasks, checked on the note panel.
        /// </summary>
        private bool canExecuteRemoveNoteCommand()
        {
            var view = this.CurrentView as PupilView;
            if (view != null)
            {
                NoteControl tmpNoteControl = view.NotePanel;
                TableView tblView = tmpNoteControl != null ? tmpNoteControl.NotesTableView : null;
                if (tblView != null && view.NotePanel.ItemsSource != null)
                {
                    if (view.NotePanel.ItemsSource.Any())
                    {
                        return view.NotePanel.NotesGrid.SelectedItems.Count > 0;
                    }
                }
            }
            return false;
        }

        private void executeRemoveNoteCommand()
        {
            this.CurrentNotes.Remove(this.SelectedNote);
        }

        #endregion

        #region CurrentNotes
        private ObservableCollection<NoteViewModel> currentNotes;

        /// <summary>
        /// get the current notes from a selected pupil
        /// </summary>
        public ObservableCollection<NoteViewModel> CurrentNotes
        {
            get
            {
                return this.currentNotes ?? (this.currentNotes = new ObservableCollection<NoteViewModel>());
            }
            set
            {
                if (value == this.currentNotes)
                    return;
                this.currentNotes = value;
                this.RaisePropertyChanged("CurrentNotes");
            }
        }

        #endregion

        #region SelectedNote
        private NoteViewModel selectedNote;

        public NoteViewModel SelectedNote
        {
            get { return this.selectedNote; }
            set
            {
                if (this.selectedNote == value) return;
                this.selectedNote = value;
                this.RaisePropertyChanged("SelectedNote");
            }
        }
        #endregion

        #endregion

        #region absences
        /// <summary>
        /// The value is kept under the name AbsencesViewModel and stays null until
        /// InitializeAbsences runs.
        /// </summary>
        public PupilAbsencesViewModel AbsencesViewModel
        {
            get { return this.Get<PupilAbsencesViewModel>("AbsencesViewModel"); }
            set { this.Set(value, "AbsencesViewModel"); }
        }

        public void InitializeAbsences()
        {
            // Builds a new instance on each call; ResetPupilData calls DeinitializeAbsences before
            // it.
            this.AbsencesViewModel = new PupilAbsencesViewModel(this.CurrentCourseViewModel, this.Pupil);
        }

        public void DeinitializeAbsences()
        {
            var absenceViewModel = this.AbsencesViewModel;
            // Events are unregistered before the reference is dropped, so the old instance stops
            // receiving them.
            if (absenceViewModel != null)
                absenceViewModel.UnregisterEvents();
            this.AbsencesViewModel = null;
        }
        #endregion

        #region event-handler

        void taskFilterContextMessageAction(TaskFilterContext msg)
        {
            // Every registered pupil view model receives the message, and only the one named as
            // Source acts. The criteria are stored and then reapplied, which scopes them to this
            // pupil.
            if (msg.Source != this)
                return;

            this.TaskFilterCriteria = msg.Criteria;
            this.ApplyTaskFilter();
        }

        void noteFilterContextMessageAction(NoteFilterContext msg)
        {
            if (msg.Source != this)
                return;

            this.NoteFilterCriteria = msg.Criteria;
            this.ApplyNoteFilter();
        }

        void emptyFilterContextMessageAction(EmptyFilterContext msg)
        {
            // This message carries no Source, so every registered pupil view model reapplies its
            // note filter.
            this.ApplyNoteFilter();
        }

        void emptySettingsContextMessageAction(EmptySettingsContext msg)
        {
            // Likewise, every registered pupil view model reapplies its task filter.
            this.ApplyTaskFilter();
        }

        #endregion

    }
}
