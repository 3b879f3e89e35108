/*
 * Backs a course details dialog. The constructor loads the course by id in its own unit of work
 * and looks up the display name of its mark system. The bound properties then read and write the
 * loaded Course entity directly. Setters raise mSomethingChanged, which Save checks after
 * validating the name and the date range, so the course is written only when something changed.
 * Validation is reachable both through the IDataErrorInfo indexer for bound fields and through
 * Save, which shows a warning box and keeps the dialog open on the first failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using DevExpress.Mvvm;

using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Dialogs.Options;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using Zenmezo.ViewModels;

namespace Zenmezo.Dialogs
{
    public partial class CourseInfoViewModel : ViewModelBase, IDataErrorInfo
    {
        #region private fields

        /// <summary>
        /// Entity loaded in the constructor. Every course property reads and writes it directly, so
        /// edits exist only in memory until Save calls Update.
        /// </summary>
        private readonly Course mCourse;
        private readonly List<PupilViewModel> mPupils;

        /// <summary>
        /// Set by the date, name and comment setters and cleared by Save. Save writes the course
        /// only while this is true.
        /// </summary>
        private bool mSomethingChanged;
        /// <summary>
        /// Null until Teachers is first read, then holds the cached list.
        /// </summary>
        private ObservableCollection<TeacherViewModel> mTeachers;

        /// <summary>
        /// Copied once from the course in the constructor. Later date edits don't recompute it,
        /// even though their setters raise LastPeriodDate.
        /// </summary>
        private DateTime? mLastPeriodDate;
        private bool mIsMarkOptionsChanged;

        private DelegateCommand mCancelCommand;
        private DelegateCommand mSaveCommand;

        private string mMarkSystemName;
        private CourseInfoWindow mCourseInfoWindow;
        private DelegateCommand mEditMarkSystemCommand;
        private bool mShowMarkSystem;

        #endregion // private fields


        #region constructor

        public CourseInfoViewModel(Guid courseId, List<PupilViewModel> pupils)
        {
            mPupils = pupils;

            using (var unitOfWork = new UnitOfWork())
            {
                mCourse = unitOfWork.CourseRepository.GetBy(courseId);

                RaisePropertyChanged(() => SchoolYear);

                mLastPeriodDate = mCourse.LastDateOfPeriod1;

                // Two lookups run in turn: first the config row whose id matches the course, then
                // the registered mark system with the same type id. If either is missing, the name
                // stays null and ShowMarkSystem stays false.
                MarkSystemConfig markSystemConfig = unitOfWork.MarkSystemConfigRepository.GetAll().FirstOrDefault(config => config.Id == mCourse.MarkSystemConfigId);
                if (markSystemConfig != null)
                {
                    MarkSystemBase markSystem = ZenmezoService.Instance.MarkSystems.FirstOrDefault(ms => markSystemConfig.MarkSystemTypeId == ms.MarkSystemTypeId);
                    if (markSystem != null)
                    {
                        mMarkSystemName = markSystem.Name;
                        ShowMarkSystem = true;
                    }
                }
            }
        }
        #endregion // constructor


        #region properties

        public DateTime StartOfSchoolYear
        {
            get { return FirstDayOfSchoolYear; }
        }

        public DateTime EndOfSchoolYear
        {
            // One day past the last day. For example, a last day of 30 June gives 1 July, so the
            // end works as an exclusive bound.
            get { return LastDayOfSchoolYear.AddDays(1); }
        }

        /// <summary>
        /// The setter raises no change notification, and the constructor sets it before the view
        /// model is handed out.
        /// </summary>
        public bool ShowMarkSystem
        {
            get { return mShowMarkSystem; }
            set { mShowMarkSystem = value; }
        }

        public string MarkSystemName
        {
            get { return mMarkSystemName; }
        }

        public Course Course
        {
            get { return mCourse; }
        }

        public bool IsNewCourse { get; set; }

        #region date

        /// <summary>
        /// Returns null when the name has text and a localized message when it is null, empty or
        /// whitespace. Callers test the result with IsNullOrWhiteSpace or IsNullOrEmpty, so null
        /// and empty both mean valid.
        /// </summary>
        public string CheckIfCourseNameIsValid()
        {
            string message = null;
            if (string.IsNullOrWhiteSpace(CourseName))
            {
                message = Localize.Dialogs.CourseInfoWindow_ErrorCourseNameEmpty;
            }

            return message;
        }

        /// <summary>
        /// Returns an empty string when valid. Equal first and last days fail because the
        /// comparison is &lt;=, so a school year must span at least two days.
        /// </summary>
        public string CheckIfLastDayOfSchoolYearIsValid()
        {
            string message = string.Empty;
            if (LastDayOfSchoolYear <= FirstDayOfSchoolYear)
            {
                message = Localize.Dialogs.CourseInfoWindow_ErrorBadSchoolYears;
            }
            return message;
        }

        public DateTime FirstDayOfSchoolYear
        {
            get { return mCourse.FirstDayOfSchoolYear; }
            // Unlike CourseName, assigning an equal date still marks the course as changed.
            set
            {
                mCourse.FirstDayOfSchoolYear = value;
                RaisePropertyChanged(() => FirstDayOfSchoolYear);
                // SchoolYear is read from the course's display name, and it is raised again
                // whenever a boundary date moves.
                RaisePropertyChanged(() => SchoolYear);
                RaisePropertyChanged(() => LastPeriodDate);
                mSomethingChanged = true;
            }
        }
        public DateTime LastDayOfSchoolYear
        {
            get { return mCourse.LastDayOfSchoolYear; }
            set
            {
                mCourse.LastDayOfSchoolYear = value;
                RaisePropertyChanged(() => LastDayOfSchoolYear);
                RaisePropertyChanged(() => SchoolYear);
                RaisePropertyChanged(() => LastPeriodDate);
                mSomethingChanged = true;
            }
        }

        #endregion // date

        public string SchoolYear
        {
            get { return mCourse.SchoolYearDisplayName; }
        }

        public DateTime? LastPeriodDate
        {
            get { return mLastPeriodDate; }
        }

        public string CourseName
        {
            get { return mCourse.Name; }
            set
            {
                // Equal values return early, so rebinding the same text leaves mSomethingChanged
                // untouched.
                if (mCourse.Name == value)
                {
                    return;
                }
                mCourse.Name = value;
                mSomethingChanged = true;
                RaisePropertyChanged(() => CourseName);
            }
        }

        public string CourseComment
        {
            get { return mCourse.Comment; }
            set
            {
                if (mCourse.Comment == value)
                {
                    return;
                }
                mCourse.Comment = value;
                mSomethingChanged = true;
                RaisePropertyChanged(() => CourseComment);
            }
        }

        public int TotalPupils
        {
            // A null pupil list counts as zero, and the gender totals below handle null the same
            // way.
            get { return mPupils != null ? mPupils.Count : 0; }
        }

        public int TotalMale
        {
            // Pupils with a gender other than male or female count only toward TotalPupils, so the male
            // and female totals may sum to less.
            get { return mPupils != null ? mPupils.Count(p => p.Gender == Gender.Male) : 0; }
        }

        public int TotalFemale
        {
            get { return mPupils != null ? mPupils.Count(p => p.Gender == Gender.Female) : 0; }
        }

        public ObservableCollection<TeacherViewModel> Teachers
        {
            get
            {
                // Loaded from the repository once, filtered to this course's id and cached.
                // Teacher changes made elsewhere afterwards are not picked up by this instance.
                if (mTeachers == null)
                {
                    using (var unitOfWork = new UnitOfWork())
                    {
                        var list = from t in unitOfWork.TeacherRepository.GetAll()
                                   where t.CourseId == mCourse.Id
                                   select new TeacherViewModel(t);

                        mTeachers = new ObservableCollection<TeacherViewModel>(list);
                    }
                }
                return mTeachers;
            }
        }

        public TeacherViewModel MainTeacher
        {
            // First teacher in repository order, or null when the course has none.
            get { return Teachers.FirstOrDefault(); }
        }

        #endregion // properties


        #region public methods

        public void Save()
        {
            bool somethingChanged = false;

            // Checks run in the order name, first day, last day. The first failure shows a warning
            // and returns, which leaves the dialog open and saves nothing. Both date keys run the
            // same range check, so a bad range is caught at the first of them.
            string errorInfo = CheckIfCourseNameIsValid();
            if (!string.IsNullOrWhiteSpace(errorInfo))
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(errorInfo, Localize.Dialogs.CourseInfoWindow_Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }
            errorInfo = ((IDataErrorInfo)this)["FirstDayOfSchoolYear"];
            if (!string.IsNullOrWhiteSpace(errorInfo))
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(errorInfo, Localize.Dialogs.CourseInfoWindow_Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }
            errorInfo = ((IDataErrorInfo)this)["LastDayOfSchoolYear"];
            if (!string.IsNullOrWhiteSpace(errorInfo))
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(errorInfo, Localize.Dialogs.CourseInfoWindow_Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            // Only a flagged edit reaches the database, so an unchanged dialog skips the write.
            if (mSomethingChanged)
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    // The unit of work is disposed straight after the call; the course row is
                    // written inside Update.
                    unitOfWork.CourseRepository.Update(mCourse);
                }
                somethingChanged = true;
            }

            // Reset internal state
            mSomethingChanged = false;
            
            // DialogResult is true when the course changed or is new, which tells the caller
            // whether to refresh or to keep the new course.
            View.DialogResult = somethingChanged || IsNewCourse;
            View.Close();
        }

        /// <summary>
        /// Bindings with data-error validation query this per property. Both date names map to the
        /// same range check, so the error appears on both date fields. Any other name returns
        /// empty.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                var result = string.Empty;
                if (propertyName == "FirstDayOfSchoolYear")
                {
                    result = CheckIfLastDayOfSchoolYearIsValid();
                }
                if (propertyName == "LastDayOfSchoolYear")
                {
                    result = CheckIfLastDayOfSchoolYearIsValid();
                }
                if (propertyName == "CourseName")
                {
                    result = CheckIfCourseNameIsValid();
                }
                return result;
            }
        }

        /// <summary>
        /// Null means there is no object-level error; all errors are reported per property through
        /// the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// True only when the name has text and the last day is strictly after the first.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(CheckIfLastDayOfSchoolYearIsValid()))
                {
                    if (string.IsNullOrWhiteSpace(CheckIfCourseNameIsValid()))
                    {
                         return string.IsNullOrWhiteSpace(CheckIfLastDayOfSchoolYearIsValid());
                    }
                }
                return false;
            }
        }

        #endregion // public methods


        #region commands

        public DelegateCommand SaveCommand
        {
            // Created once and cached. Because it can always execute, invalid input is caught
            // inside Save rather than by disabling the command.
            get { return mSaveCommand ?? (mSaveCommand = new DelegateCommand(Save, () => true)); }
        }

        public DelegateCommand CancelCommand
        {
            // Closes without calling Update. Edits already written into mCourse stay in that
            // in-memory entity, but they are not saved.
            get { return mCancelCommand ?? (mCancelCommand = new DelegateCommand(() => { if (View != null) View.Close(); }, () => true)); }
        }

        #endregion // commands


        #region view

        /// <summary>
        /// Assigned from outside the class. Save and EditMarkOptions use it without a null check,
        /// while Cancel checks it first.
        /// </summary>
        public CourseInfoWindow View
        {
            get { return mCourseInfoWindow; }
            set { mCourseInfoWindow = value; }
        }

        #endregion // view


        public DelegateCommand EditMarkOptionsCommand
        {
            get { return mEditMarkSystemCommand ?? (mEditMarkSystemCommand = new DelegateCommand(EditMarkOptions)); }
        }

        /// <summary>
        /// Opens the options window modally on the mark options category, with this dialog as
        /// owner. It then sets IsMarkOptionsChanged to true whatever was done there.
        /// </summary>
        private void EditMarkOptions()
        {
            OptionsWindow optionsWindow = new Options.OptionsWindow();
            optionsWindow.Owner = View;
            optionsWindow.ShowDialog(OptionsWindow.OptionCategory.MarkOptions);

            IsMarkOptionsChanged = true;
        }

        /// <summary>
        /// Only EditMarkOptions sets it in this class, and the setter raises no change
        /// notification.
        /// </summary>
        public bool IsMarkOptionsChanged
        {
            get { return mIsMarkOptionsChanged; }
            set { mIsMarkOptionsChanged = value; }
        }
    }
}
