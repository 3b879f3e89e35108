/*
 * Holds one pupil's entry in a test set as an editable view model. Mark text, mark value, score
 * and comment are copied from a TestItem entity at construction, and GetTestItem writes them back.
 * A typed score flows from ScoreDisplayValue to Score, then to UpdateMark, which can set MarkValue
 * and MarkDisplayValue through the marks scale manager. Changing MarkDisplayValue recomputes
 * MarkValue through the mark system and asks the window view model to refresh statistics. Each
 * real edit sets IsDirty.
 */
using System;
using System.Globalization;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Interfaces;
using DevExpress.Mvvm;

namespace Zenmezo.ViewModels.Marks
{
    public class TestItemViewModel : BindableBase {
        private readonly MarksScaleManagerViewModel _marksScaleManager;
        private readonly TestSetWindowViewModel _testSetWindowViewModel;
        private string _markDisplayValue;
        private double _markValue;
        private TestItem _testItem;
        private TestSet _testSet;
        private Course _course;
        private bool _isMarksScaleManagerUsed;
        private bool _isDirty;
        private Gender? _pupilGender;
        private string _pupilFullName;
        private string _comment;
        private double? _score;
        private string _scoreDisplayValue;
        private PupilViewModel _pupilViewModel;
        /// <summary>
        /// The constructor sets this true; while it is false, IsDirty keeps its current value
        /// whatever is assigned.
        /// </summary>
        bool isWriterAvailable;
        private bool _isSelected;

        public TestItemViewModel(TestSetWindowViewModel testSetWindowViewModel, TestItem testItem, MarksScaleManagerViewModel marksScaleManager, bool isMarksScaleManagerUsed)
        {
            _testSetWindowViewModel = testSetWindowViewModel;
            _marksScaleManager = marksScaleManager;
            TestItem = testItem;
            // Fields are assigned directly instead of through the property setters, so loading
            // raises no notifications and leaves IsDirty false.
            _markDisplayValue = TestItem.DisplayValue;
            _markValue = TestItem.Value;
            _score = TestItem.Score;
            // A null score becomes an empty string; under a culture using a comma separator, 2.5
            // becomes "2,5".
            _scoreDisplayValue = System.Convert.ToString(_score, CultureInfo.CurrentCulture);
            _comment = TestItem.Comment;
            IsMarksScaleManagerUsed = isMarksScaleManagerUsed;
            isWriterAvailable = true;
        }

        public TestItem TestItem
        {
            get { return _testItem; }
            set { _testItem = value; }
        }

        /// <summary>
        /// The pupil of the test item; an item without one gives Guid.Empty.
        /// </summary>
        public Guid PupilId => TestItem.PupilId ?? Guid.Empty;

        /// <summary>
        /// An item with neither a mark nor a score is not written.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(MarkDisplayValue) && !_score.HasValue;

        /// <summary>
        /// Writes the edited values back into the test item entity and returns it.
        /// </summary>
        public TestItem GetTestItem()
        {
            TestItem.Value = MarkValue;
            TestItem.DisplayValue = MarkDisplayValue;
            TestItem.Score = _score;
            TestItem.Comment = Comment;
            // PupilFullName is only refreshed when a PupilViewModel has been assigned, so the
            // entity may receive the name that was set earlier.
            TestItem.PupilFullname = PupilFullName;
            return TestItem;
        }

        public TestSet TestSet
        {
            get { return _testSet; }
            set { _testSet = value; }
        }

        public PupilViewModel PupilViewModel {
            get { return _pupilViewModel; }
            set {
                _pupilViewModel = value;
                // Assigning null keeps the previous gender and name.
                if (_pupilViewModel != null)
                {
                    PupilGender = (_pupilViewModel.Gender);
                    PupilFullName = (_pupilViewModel.FullName);
                }
            }
        }

        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                if (_isSelected == value) {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public Course Course
        {
            get { return _course; }
            set { _course = value; }
        }

        public bool IsMarksScaleManagerUsed
        {
            get { return _isMarksScaleManagerUsed; }
            set { _isMarksScaleManagerUsed = value; }
        }

        public bool IsDirty {
            get { return _isDirty; }
            set {
                // Assigning false clears the flag as well, subject to the same isWriterAvailable
                // condition.
                if (_isDirty != value && isWriterAvailable) {
                    _isDirty = value;
                }
            }
        }

        public Gender? PupilGender
        {
            get { return _pupilGender; }
            set { _pupilGender = value; }
        }

        public string PupilFullName
        {
            get { return _pupilFullName; }
            set { _pupilFullName = value; }
        }

        public double MarkValue {
            get { return _markValue; }
            set {
                // double.Epsilon is the smallest positive double, so only an exactly equal value
                // counts as unchanged: setting 4.0 over 4.0 returns early, while 4.5 goes on.
                if (Math.Abs(_markValue - value) < double.Epsilon) {
                    return;
                }

                _markValue = value;
                RaisePropertyChanged(() => MarkValue);
                // The display text itself is not changed here; the notification only prompts bound
                // views to re-read it.
                RaisePropertyChanged(() => MarkDisplayValue);
                IsDirty = true;
            }
        }

        public int IntegerMarkValue {
            // The stored text is parsed again through the mark system on each read rather than
            // reusing _markValue.
            get { return GetMarkValue(_markDisplayValue); }
        }

        private int GetMarkValue(string markDisplayValue) {
            var markLevel = _marksScaleManager.MarkSystem.GetMarkValue(markDisplayValue);
            // The mark value from the text is rounded to the nearest whole mark before being cast
            // to an integer.
            markLevel = Math.Round(markLevel);
            return (int)markLevel;
        }

        public int Weight {
            get { return 1; }
        }

        public Mark Mark {
            get {
                // A new Mark is built on every read, with weight 1 to match Weight.
                var mark = new Mark();
                mark.Value = MarkValue;
                mark.DisplayValue = MarkDisplayValue;
                mark.Weight = 1;

                return mark;
            }
        }

        public string MarkDisplayValue {
            get { return _markDisplayValue; }
            set {
                if (_markDisplayValue == value) {
                    return;
                }

                // The typed text is normalised before the unchanged check's stored value, so the
                // comparison above is against the raw input; "2,5" and "2.5" both become the local
                // form.
                _markDisplayValue = TransformDecimalSeparator(value);
                RaisePropertyChanged(() => MarkDisplayValue);
                RaisePropertyChanged(() => MarkValue);
                // Notifications above go out before MarkValue is recomputed; the MarkValue setter
                // raises them again only if the parsed value differs.
                MarkValue = _marksScaleManager.MarkSystem.GetMarkValue(MarkDisplayValue);
                
                _testSetWindowViewModel.RaiseStatisticChanged();
                IsDirty = true;
            }
        }

        public string Comment {
            get { return _comment; }
            set {
                if (_comment == value) {
                    return;
                }
                
                _comment = value;
                RaisePropertyChanged(() => Comment);
                IsDirty = true;
            }
        }

        public double? Score
        {
            get
            {
                if (_score.HasValue)
                {
                    ScoreDisplayValue = System.Convert.ToString(_score, CultureInfo.CurrentCulture);
                }
                return _score;
            }
            set {
                // Going from no score to no score is not a change, so clearing an empty score
                // neither marks the item dirty nor recalculates the mark.
                if (!_score.HasValue && !value.HasValue) {
                    return;
                }

                if (_score.HasValue && value.HasValue && Math.Abs(System.Convert.ToDouble(_score) - System.Convert.ToDouble(value)) < double.Epsilon)
                {
                    return;
                }

                _score = value;
                RaisePropertyChanged(() => Score);
                IsDirty = true;
                // The mark is calculated through the mark scale on every real score change,
                // including clearing it.
                UpdateMark();
            }
        }

        public string ScoreDisplayValue {
            get { return _scoreDisplayValue; }
            set {
                _scoreDisplayValue = TransformDecimalSeparator(value);
                if (String.IsNullOrWhiteSpace(_scoreDisplayValue)) {
                    Score = null;
                }
                else {
                    Score = Convert.ToDouble(_scoreDisplayValue, CultureInfo.CurrentCulture);
                }
                RaisePropertyChanged("ScoreDisplayValue");
            }
        }

        /// <summary>
        /// Maps whichever of comma or dot the user typed onto the current culture's separator. If
        /// that separator is a dot, commas are replaced; otherwise dots are replaced, so under
        /// de-DE "2.5" becomes "2,5".
        /// </summary>
        private string TransformDecimalSeparator(string value) {
            if (value == null) {
                return null;
            }
            var numberSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (String.Equals(numberSeparator, ".")) {
                value = value.Replace(",", numberSeparator);
            }
            else {
                value = value.Replace(".", numberSeparator);
            }
            return value;
        }

        public void UpdateMark() {
            // Without a manager, or when the scale is not used, the mark is left as typed.
            if (_marksScaleManager != null) {
                if (IsMarksScaleManagerUsed) {
                    var mark = _marksScaleManager.CalculateMark(Score);
                    if (mark != null)
                    {
                        // The display text is set after the value, and its setter recomputes
                        // MarkValue from that text through the mark system, so the final value is
                        // whatever the mark system gives for the calculated text.
                        MarkValue = mark.Value;
                        MarkDisplayValue = mark.DisplayValue;
                    }
                    else
                    {
                        // The text is cleared first, which triggers its own recomputation, and
                        // MarkValue is then forced to 0 so that no leftover value remains.
                        MarkDisplayValue = (string.Empty);
                        MarkValue = (0);
                    }
                }
            }
        }
    }
}
