/*
 * Backs a dialog for viewing and editing one certification mark of one pupil in one subject. The
 * two half-year items supply the averages and marks behind the year result. The constructor loads
 * the course's subjects and takes the pupils from the active course view model. It then selects
 * the output item that matches the item's CertificationItemConfig, which computes the first mark
 * proposal, and fills the display strings. GetTotalAverage and CalculateTotalAvg weigh the two
 * half-year values by the subject's weightings, and the selection setter passes GetTotalAverage's
 * text to MarkSystem.GetCertificationProposal. SaveCommand and every subject or pupil navigation
 * command call Save before leaving, while CancelCommand only closes the window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using Zenmezo.Common;
using Zenmezo.Dialogs;
using Zenmezo.Utils;
using Zenmezo.ViewModels;
using Zenmezo.ViewModels.Marks;

using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;

using Zenmezo.Utils.Marks;
using System.Windows.Threading;

namespace Zenmezo.Dialogs
{
    public class CertificationDetailsWindowViewModel : BindableBase
    {
        /// <summary>
        /// The item being edited. Save writes the mark, date, proposal, comment and dirty flag onto
        /// this shared object, and CertificationItemConfig is read from it.
        /// </summary>
        private readonly CertificationItemViewModel _CertificationItemViewModel;

        private readonly string _InitialCertificationMarkProposal;

        /// <summary>
        /// Subject passed at construction. The weighting, visibility and proposal members read this
        /// one, while Save and IsFirstHalfYearCertificationMarkDisplayValueVisible read the
        /// navigable Subject instead.
        /// </summary>
        private Subject _InitialSubject;

        /// <summary>
        /// Read only at indices 0 and 1, by the constructor, the averaging methods and the
        /// visibility properties.
        /// </summary>
        private readonly List<CertificationItemViewModel> _CertificationItemViewModels;

        /// <summary>
        /// Set by every output item selection, including the one made in the constructor, and
        /// cleared by Save once the config has been written, so the repository is written only
        /// after a selection.
        /// </summary>
        private bool _IsSelectedCertificationOutputItemChanged;

        /// <summary>
        /// Built lazily by CertificationOutputItems and kept for the life of this view model.
        /// </summary>
        private List<MarkScaleOutputItem> _CertificationOutputItems;

        private DevExpress.Mvvm.DelegateCommand<MarkScaleOutputItem> _SwitchCertificationOutputItemCommand;

        /// <summary>
        /// Tolerance below which a weighted half-year value counts as zero in the averaging
        /// methods.
        /// </summary>
        private double _Epsilon = 0.0001;

        #region Constructor

        /// <summary>
        /// Callers must pass at least two item view models: index 0 is read as the first half-year
        /// and index 1 as the second.
        /// </summary>
        public CertificationDetailsWindowViewModel(List<CertificationItemViewModel> certificationItemViewModels, CertificationItemViewModel certificationItemViewModel, Pupil pupil, Subject subject,MarkSystemBase markSystem, bool isFullYear)
        {
            _IsFullYear = isFullYear;
            CourseVM = MainWindowViewModel.TryToGetGlobalMainWindowViewModel()?.ActiveCourseViewModel;
            // Subjects must be filled before Subject is assigned, because the Subject setter looks
            // the value up in this list; it holds only the subject's course, ordered by
            // abbreviation, and the unit of work is disposed right after the query.
            using (var unitOfWork = new UnitOfWork())
            {
                Subjects = unitOfWork.SubjectRepository.GetAll().Where(x => x.CourseId == subject.CourseId).OrderBy(x => x.Abbreviation).ToList();
            }
            Subject = subject;
            // Pupils must exist before the Pupil setter computes neighbours; the wrapped Pupil is
            // matched with ==, and with no match Pupil stays null because the setter returns early
            // on an unchanged null.
            Pupils = CourseVM.Pupils.Cast<PupilViewModel>().ToList();
            Pupil = Pupils.FirstOrDefault(x => x.Pupil == pupil);
            MarkSystem = markSystem;
            _CertificationItemViewModels = certificationItemViewModels;
            _CertificationItemViewModel = certificationItemViewModel;
            _InitialCertificationMarkProposal = certificationItemViewModel.CertificationMarkProposal;
            _InitialSubject = subject;

            // Default text is the item's stored proposal; for subjects using certification marks
            // it is replaced by the weighted year average below.
            TotalAverage = Constants.OSlash + Constants.NbSp + certificationItemViewModel.CertificationMarkProposal;

            if (subject.UseCertificationMarks)
            {
                TotalAverage = Constants.OSlash + Constants.NbSp + GetTotalAverage(subject, certificationItemViewModels);

                // GetTotalAverage returns empty when both weightings are zero, but the prefix
                // would still leave a non-empty text, so the whole string is cleared.
                if (_InitialSubject.WeightingFirstHalfYear == 0 && _InitialSubject.WeightingSecondHalfYear == 0)
                {
                    TotalAverage = string.Empty;
                }
            }

            // The stored interval and trend flag pick the matching output item with a tolerance of
            // 0.0001. Assigning it runs the setter, which computes CertificationMarkProposal,
            // writes the same values back to the config and sets
            // _IsSelectedCertificationOutputItemChanged, so the first Save persists the config.
            // MarkSystem, _InitialSubject and both item fields must already be set at this point.
            // If nothing matches, the setter returns early and the proposal stays null.
            double certificationMarkValue = CertificationItemConfig.OutputInterval;
            bool isCertificationMarkManual = CertificationItemConfig.UseTrend;
            SelectedCertificationOutputItem = CertificationOutputItems.FirstOrDefault(x => (Math.Abs(x.Value - certificationMarkValue) < 0.0001) && x.IsTrend == isCertificationMarkManual);

            // Each period text is set only when its half-year has a non-blank average; otherwise
            // it stays null.
            if (!string.IsNullOrWhiteSpace(certificationItemViewModels[0].CurrentAverage))
            {
                AveragePeriod1 = Constants.OSlash +
                     Constants.NbSp +
                     certificationItemViewModels[0].CurrentAverage;
            }
            if (!string.IsNullOrWhiteSpace(certificationItemViewModels[1].CurrentAverage))
            {
                AveragePeriod2 = Constants.OSlash +
                     Constants.NbSp +
                     certificationItemViewModels[1].CurrentAverage;
            }

            // Going through the setter converts the decimal separator of the stored display value
            // to the current culture.
            CertificationMark = certificationItemViewModel.DisplayValue;
            // Reads the proposal computed by the output item selection above, so it is false when
            // no output item matched.
            HasCertificationMarkProposal = !string.IsNullOrWhiteSpace(CertificationMarkProposal);
            CertificationMarkInputMask = MarkSystem.CertificationMarkInputMask;
            CalculationMethodInfo = GetRelatedSubjectarea(subject);
            CertificationComment = certificationItemViewModel.Comment;
            HasComment = !string.IsNullOrWhiteSpace(CertificationComment);

            // With a date the info starts with the short date and the calculated value is
            // appended. Without a date, string.Concat treats the null start as empty, so the text
            // begins with the non-breaking space.
            if (_CertificationItemViewModel.Date.HasValue)
            {
                ResultCertificationInfo = _CertificationItemViewModel.Date.Value.ToShortDateString();
            }

            if (!string.IsNullOrEmpty(_CertificationItemViewModel.CalculatedValue))
            {
                ResultCertificationInfo = string.Concat(ResultCertificationInfo, Constants.NbSp, Constants.OSlash + Constants.NbSp + _CertificationItemViewModel.CalculatedValue);
            }

            if (certificationItemViewModel.CertificationType == CertificationType.HalfYear)
            {
                WindowTitle = "";
                CertificationName = "";
                ResultCertificationName = "";
                return;
            }

            WindowTitle = "";
            CertificationName = "";
            ResultCertificationName = "";
        }
        #endregion Constructor

        #region Properties

        public CourseViewModel CourseVM { get; set; }

        public List<Subject> Subjects { get; set; }

        public List<PupilViewModel> Pupils { get; set; }

        private bool _IsFullYear { get; set; }

        Subject _Subject;

        Subject _PreviousSubject;

        Subject _NextSubject;

        PupilViewModel _Pupil;

        PupilViewModel _PreviousPupil;

        PupilViewModel _NextPupil;

        /// <summary>
        /// Neighbours come from the position in Subjects: with three subjects and index 0,
        /// PreviousSubject is null and NextSubject is Subjects[1], and at index 2 NextSubject is
        /// null. The value is expected to be in Subjects. PreviousSubject and NextSubject have
        /// plain setters, so their change notifications are raised here.
        /// </summary>
        public Subject Subject
        {
            get => _Subject;
            set
            {
                if (_Subject == value)
                    return;
                _Subject = value;

                int index = Subjects.IndexOf(_Subject);

                PreviousSubject = index == 0 ? null : Subjects[Subjects.IndexOf(_Subject) - 1];
                NextSubject = index == Subjects.Count - 1 ? null : Subjects[Subjects.IndexOf(_Subject) + 1];

                RaisePropertyChanged(() => Subject);
                RaisePropertyChanged(() => PreviousSubject);
                RaisePropertyChanged(() => NextSubject);
            }
        }

        public Subject PreviousSubject
        {
            get => _PreviousSubject;
            set => _PreviousSubject = value;
        }

        public Subject NextSubject
        {
            get => _NextSubject;
            set => _NextSubject = value;
        }

        /// <summary>
        /// Same neighbour rule as Subject, over Pupils; the neighbour notifications are raised here
        /// because their own setters raise none.
        /// </summary>
        public PupilViewModel Pupil
        {
            get => _Pupil;
            set
            {
                if (_Pupil == value)
                    return;
                _Pupil = value;

                int index = Pupils.IndexOf(_Pupil);

                PreviousPupil = index == 0 ? null : Pupils[Pupils.IndexOf(_Pupil) - 1];
                NextPupil = index == Pupils.Count - 1 ? null : Pupils[Pupils.IndexOf(_Pupil) + 1];

                RaisePropertyChanged(() => Pupil);
                RaisePropertyChanged(() => PreviousPupil);
                RaisePropertyChanged(() => NextPupil);
            }
        }

        public PupilViewModel PreviousPupil
        {
            get => _PreviousPupil;
            set => _PreviousPupil = value;
        }

        public PupilViewModel NextPupil
        {
            get => _NextPupil;
            set => _NextPupil = value;
        }

        /// <summary>
        /// Every read of these command properties creates a new DelegateCommand. Save runs before
        /// Subject changes, so the edits are written under the subject and pupil they belong to.
        /// EditCertificationItem then receives the new subject and the current View. CanExecute
        /// reads the neighbour computed by the Subject setter.
        /// </summary>
        public ICommand PreviousSubjectCommand => new DevExpress.Mvvm.DelegateCommand(
            () =>
            {
                Save();
                Subject = Subjects[Subjects.IndexOf(_Subject) - 1];
                Pupil.PupilMarksViewModel.EditCertificationItem(_IsFullYear, Subject, View);
            }, () => PreviousSubject != null);

        public ICommand NextSubjectCommand => new DevExpress.Mvvm.DelegateCommand(
            () =>
            {
                Save();
                Subject = Subjects[Subjects.IndexOf(_Subject) + 1];
                Pupil.PupilMarksViewModel.EditCertificationItem(_IsFullYear, Subject, View);
            }, () => NextSubject != null);

        /// <summary>
        /// Same order as the subject commands: Save first, then move to the neighbouring pupil in
        /// Pupils and pass the current subject to that pupil's marks view model.
        /// </summary>
        public ICommand PreviousPupilCommand => new DevExpress.Mvvm.DelegateCommand(
            () =>
            {
                Save();
                Pupil = Pupils[Pupils.IndexOf(_Pupil) - 1];
                Pupil.PupilMarksViewModel.EditCertificationItem(_IsFullYear, Subject, View);
            }, () => PreviousPupil != null);

        public ICommand NextPupilCommand => new DevExpress.Mvvm.DelegateCommand(
            () =>
            {
                Save();
                Pupil = Pupils[Pupils.IndexOf(_Pupil) + 1];
                Pupil.PupilMarksViewModel.EditCertificationItem(_IsFullYear, Subject, View);
            }, () => NextPupil != null);

        /// <summary>
        /// The target arrives as the command parameter instead of being a neighbour, and with no
        /// CanExecute the command is always enabled.
        /// </summary>
        public ICommand SubjectChangedCommand => new DevExpress.Mvvm.DelegateCommand<Subject>(
            subject =>
            {
                Save();
                Subject = subject;
                Pupil.PupilMarksViewModel.EditCertificationItem(_IsFullYear, Subject, View);
            });

        public ICommand PupilChangedCommand => new DevExpress.Mvvm.DelegateCommand<PupilViewModel>(
            pupil =>
            {
                Save();
                Pupil = pupil;
                Pupil.PupilMarksViewModel.EditCertificationItem(_IsFullYear, Subject, View);
            });

        private string GetRelatedSubjectarea(Subject subject)
        {
            if (subject.UseStandardCertificationCalculation)
            {
                return "";
            }

            if (subject.UseAvgCertificationCalculation)
            {
                return "";
            }

            return "";
        }


        /// <summary>
        /// Shows the first half-year's entered mark after the "Vorschlag: " label, or an empty text
        /// when there is none.
        /// </summary>
        public string FirstHalfYearCertificationMarkDisplayValue =>
            !string.IsNullOrEmpty(CertificationItemViewModels[0].DisplayValue)
                ? "Vorschlag: " + CertificationItemViewModels[0].DisplayValue
                : string.Empty;

        /// <summary>
        /// Reads the current Subject rather than _InitialSubject; &amp;&amp; binds before ?:, and
        /// Hidden keeps the element's layout space, unlike Collapsed.
        /// </summary>
        public Visibility IsFirstHalfYearCertificationMarkDisplayValueVisible =>
            !string.IsNullOrEmpty(CertificationItemViewModels[0].DisplayValue) &&
            !Subject.UseAvgCertificationCalculation ? Visibility.Visible : Visibility.Hidden;

        /// <summary>
        /// The weighting is shown only for subjects using standard or average calculation, so a
        /// weighting of 1 becomes "1" and other subjects get an empty text.
        /// </summary>
        public string WeightingFirstHalfYearDisplayValue
        {
            get
            {
                if (_InitialSubject.UseStandardCertificationCalculation || _InitialSubject.UseAvgCertificationCalculation)
                    return _InitialSubject.WeightingFirstHalfYear.ToString();
                return string.Empty;
            }
        }

        public string WeightingSecondHalfYearDisplayValue
        {
            get
            {
                if (_InitialSubject.UseStandardCertificationCalculation || _InitialSubject.UseAvgCertificationCalculation)
                    return _InitialSubject.WeightingSecondHalfYear.ToString();
                return string.Empty;
            }
        }

        /// <summary>
        /// Visible for a main subject with a second half-year average plus either a first half-year
        /// average or a first half-year mark. It is also visible whenever both weightings are zero, or for
        /// any advanced course.
        /// </summary>
        public Visibility IsWeightingVisible =>
            _InitialSubject.UseStandardCertificationCalculation &&
            ((!string.IsNullOrEmpty(CertificationItemViewModels[0].CurrentAverage) &&
            !string.IsNullOrEmpty(CertificationItemViewModels[1].CurrentAverage) ||
            !string.IsNullOrEmpty(CertificationItemViewModels[0].DisplayValue)) &&
            !string.IsNullOrEmpty(CertificationItemViewModels[1].CurrentAverage))
            ||
            ((_InitialSubject.WeightingFirstHalfYear == 0 && _InitialSubject.WeightingSecondHalfYear == 0) || _InitialSubject.UseAvgCertificationCalculation)

            ? Visibility.Visible
            : Visibility.Hidden;

        /// <summary>
        /// Visible only when the first half-year has an entered mark and _InitialSubject uses the
        /// standard calculation.
        /// </summary>
        public Visibility IsToolTipVisible =>
            !string.IsNullOrEmpty(CertificationItemViewModels[0].DisplayValue) &&
            (_InitialSubject != null && _InitialSubject.UseStandardCertificationCalculation)
            ? Visibility.Visible
            : Visibility.Hidden;

        /// <summary>
        /// Hidden only for a known subject without standard calculation; a null _InitialSubject
        /// yields Visible.
        /// </summary>
        public Visibility IsCertificationMarkUsed => (_InitialSubject != null && !_InitialSubject.UseStandardCertificationCalculation)
            ? Visibility.Hidden
            : Visibility.Visible;

        /// <summary>
        /// GetTotalAverage gibt Jahresnote needned zu Übergang/Jahresergebnis
        /// </summary>
        public string GetTotalAverage(Subject subject, List<CertificationItemViewModel> certificationItemViewModels, int? digits = null)
        {
            // Returns empty only when the list or either half-year item is null, or when both
            // weightings are zero; otherwise it returns the text from
            // MarkSystem.GetMarkDisplayValue with the requested digits.
            string totalAverageString = string.Empty;

            double totalAverageFirstHalfYear = 0.0;
            double totalAverageSecondHalfYear = 0.0;
            double totalAverage = 0.0;

            // Only indices 0 and 1 are read.
            if (certificationItemViewModels is null || certificationItemViewModels[0] is null || certificationItemViewModels[1] is null)
            {
                return string.Empty;
            }

            // Average calculation takes both half-year averages; with neither calculation flag set
            // both values stay 0.0 and flow into the weighting below.
            if (subject.UseAvgCertificationCalculation)
            {
                totalAverageFirstHalfYear = MarkSystem.GetMarkValue(certificationItemViewModels[0].CurrentAverage);
                totalAverageSecondHalfYear = MarkSystem.GetMarkValue(certificationItemViewModels[1].CurrentAverage);
            }
            else if (subject.UseStandardCertificationCalculation)
            {
                // For main subjects a usable first half-year mark replaces its average.
                if (!string.IsNullOrEmpty(certificationItemViewModels[0].DisplayValue) &&
                    MarkSystem.IsDisplayValueValid(certificationItemViewModels[0].DisplayValue))
                {
                    totalAverageFirstHalfYear = MarkSystem.GetMarkValue(certificationItemViewModels[0].DisplayValue);
                }
                else
                {
                    totalAverageFirstHalfYear = MarkSystem.GetMarkValue(certificationItemViewModels[0].CurrentAverage);
                }

                totalAverageSecondHalfYear = MarkSystem.GetMarkValue(certificationItemViewModels[1].CurrentAverage);
            }

            // Example with weights 1 and 2, first 2.0 and second 3.0: the weighted values are 2.0
            // and 6.0, and (2.0 + 6.0) / 3 gives 2.666…, which MarkSystem.GetRoundedValue then
            // rounds before formatting.
            if (subject.WeightingFirstHalfYear != 0 && subject.WeightingSecondHalfYear != 0)
            {
                totalAverageFirstHalfYear *= subject.WeightingFirstHalfYear;
                totalAverageSecondHalfYear *= subject.WeightingSecondHalfYear;

                int weightingSum = subject.WeightingFirstHalfYear + subject.WeightingSecondHalfYear;

                if (Math.Abs(totalAverageFirstHalfYear) > _Epsilon &&
                    Math.Abs(totalAverageSecondHalfYear) > _Epsilon)
                {
                    totalAverage = (totalAverageFirstHalfYear + totalAverageSecondHalfYear) / weightingSum;
                }
                else
                {
                    // When either weighted value is within _Epsilon of zero, each is divided back
                    // by its weight and the two are added, so the result is the other half-year
                    // alone: first 0 and second 6.0 with weight 2 gives 0/1 + 6/2 = 3.0.
                    totalAverage = totalAverageFirstHalfYear / subject.WeightingFirstHalfYear +
                                   totalAverageSecondHalfYear / subject.WeightingSecondHalfYear;
                }

                totalAverage = MarkSystem.GetRoundedValue(totalAverage);

                totalAverageString = MarkSystem.GetMarkDisplayValue(
                    totalAverage,
                    false,
                    digits);
            }
            else
            {
                if (subject.WeightingFirstHalfYear == 0 && subject.WeightingSecondHalfYear == 0)
                {
                    return string.Empty;
                }

                // With exactly one weighting zero, only the other half-year's unweighted value is
                // rounded and formatted.
                if (subject.WeightingFirstHalfYear == 0)
                {
                    totalAverageString = MarkSystem.GetMarkDisplayValue(
                        MarkSystem.GetRoundedValue(totalAverageSecondHalfYear),
                        false,
                        digits);
                }
                else if (subject.WeightingSecondHalfYear == 0)
                {
                    totalAverageString = MarkSystem.GetMarkDisplayValue(
                        MarkSystem.GetRoundedValue(totalAverageFirstHalfYear),
                        false,
                        digits);
                }
            }

            return totalAverageString;
        }

        /// <summary>
        /// Berechnet die Jahresnote auf Grundlage von den gesetzten Halbjahresnoten.
        /// </summary>
        /// <param name="certificationItemViewModels">ViewModels eines zgl. Jahreszeugnisdatensatzes.</param>
        public double? CalculateTotalAvg(List<CertificationItemViewModel> certificationItemViewModels, Subject subject)
        {
            // Applies the same weighting rules as GetTotalAverage but returns an unrounded number.
            // The values are nullable: in average mode an empty average leaves its value null, and
            // with neither calculation flag set both stay null.
            double? average1 = null;
            double? average2 = null;
            double? tempCertificationDouble = null;

            if (certificationItemViewModels is null || certificationItemViewModels[0] is null || certificationItemViewModels[1] is null)
            {
                return null;
            }

            if (subject.UseAvgCertificationCalculation)
            {
                if (!string.IsNullOrEmpty(certificationItemViewModels[0].CurrentAverage))
                {
                    average1 = MarkSystem.GetMarkValue(certificationItemViewModels[0].CurrentAverage);
                }
                if (!string.IsNullOrEmpty(certificationItemViewModels[1].CurrentAverage))
                {
                    average2 = MarkSystem.GetMarkValue(certificationItemViewModels[1].CurrentAverage);
                }
            }
            else if (subject.UseStandardCertificationCalculation)
            {
                if (!string.IsNullOrEmpty(certificationItemViewModels[0].DisplayValue) &&
                    MarkSystem.IsDisplayValueValid(certificationItemViewModels[0].DisplayValue))
                {
                    average1 = MarkSystem.GetMarkValue(certificationItemViewModels[0].DisplayValue);
                }
                else
                {
                    average1 = MarkSystem.GetMarkValue(certificationItemViewModels[0].CurrentAverage);
                }
                average2 = MarkSystem.GetMarkValue(certificationItemViewModels[1].CurrentAverage);
            }

            if (subject.WeightingFirstHalfYear != 0 && subject.WeightingSecondHalfYear != 0)
            {
                // Lifted arithmetic keeps null, so a missing half-year value makes the result null
                // in both weighted branches.
                average1 *= subject.WeightingFirstHalfYear;
                average2 *= subject.WeightingSecondHalfYear;

                int weightingSum = subject.WeightingFirstHalfYear + subject.WeightingSecondHalfYear;

                // Example with weights 1 and 1, first 2.0 and second 4.0: (2.0 + 4.0) / 2 gives
                // 3.0; with the first value null or near zero the else branch yields null or the
                // second value alone.
                if (average1.HasValue && average2.HasValue && Math.Abs(average1.Value) > _Epsilon && Math.Abs(average2.Value) > _Epsilon)
                {
                    tempCertificationDouble = (average1 + average2) / weightingSum;
                }
                else
                {
                    tempCertificationDouble = average1 / subject.WeightingFirstHalfYear + average2 / subject.WeightingSecondHalfYear;
                }
            }
            else if (subject.WeightingFirstHalfYear == 0 && subject.WeightingSecondHalfYear == 0)
            {
                return null;
            }
            else
            {
                // Returns the other half-year's value unweighted and unrounded, which may be null.
                if (subject.WeightingFirstHalfYear == 0)
                {
                    tempCertificationDouble = average2;
                }
                else if (subject.WeightingSecondHalfYear == 0)
                {
                    tempCertificationDouble = average1;
                }
            }
            return tempCertificationDouble;
        }


        #endregion Properties

        /// <summary>
        /// Null when no item view model is set; the selection setter and Save write through this
        /// config.
        /// </summary>
        public CertificationItemConfig CertificationItemConfig => _CertificationItemViewModel == null ? null : _CertificationItemViewModel.CertificationItemConfig;

        #region Properties

        public MarkSystemBase MarkSystem { get; set; }

        /// <summary>
        /// Without a proposal this is true. Otherwise it is false when the mark equals the proposal
        /// or is empty, and true for any other mark. Example: proposal "2" with mark "2" gives
        /// false, and with mark "3" gives true.
        /// </summary>
        public bool IsProposalAccepted => !HasCertificationMarkProposal
                                        ? true
                                        : CertificationMarkProposal == CertificationMark ||
                                          string.IsNullOrEmpty(CertificationMark)
                                            ? false
                                            : true;

        /// <summary>
        /// Auto height when a proposal exists, otherwise a fixed 70 device-independent pixels.
        /// </summary>
        public GridLength ProposalRowHeight =>
            HasCertificationMarkProposal
            ? new GridLength(1, GridUnitType.Auto)
            : new GridLength(70);

        /// <summary>
        /// This and the following plain properties raise no change notification. They are filled in
        /// the constructor, and those that change later, such as CertificationMarkProposal, are
        /// announced by the setter that changes them.
        /// </summary>
        private string _CertificationMarkInputMask;
        public string CertificationMarkInputMask
        {
            get => _CertificationMarkInputMask;
            set => _CertificationMarkInputMask = value;
        }

        private bool _HasComment;

        public bool HasComment
        {
            get => _HasComment;
            set => _HasComment = value;
        }
        private bool _HasCertificationMarkProposal;
        public bool HasCertificationMarkProposal
        {
            get => _HasCertificationMarkProposal;
            set => _HasCertificationMarkProposal = value;
        }
        private string _ResultCertificationName;
        public string ResultCertificationName
        {
            get => _ResultCertificationName;
            set => _ResultCertificationName = value;
        }
        private string _CertificationComment;
        public string CertificationComment
        {
            get => _CertificationComment;
            set => _CertificationComment = value;
        }

        private string _CertificationName;
        public string CertificationName
        {
            get => _CertificationName;
            set => _CertificationName = value;

        }

        private string _ResultCertificationInfo;
        public string ResultCertificationInfo
        {
            get => _ResultCertificationInfo;
            set => _ResultCertificationInfo = value;
        }

        private string _WindowTitle;
        public string WindowTitle
        {
            get => _WindowTitle;
            set => _WindowTitle = value;
        }

        private string _CalculationMethodInfo;
        public string CalculationMethodInfo
        {
            get => _CalculationMethodInfo;
            set => _CalculationMethodInfo = value;
        }

        private string _CertificationMark;
        public string CertificationMark
        {
            get => _CertificationMark;
            // Equality is checked against the unconverted value before the converted text is
            // stored. IsProposalAccepted is raised as well, because it depends on this mark.
            set
            {
                if (_CertificationMark == value)
                {
                    return;
                }
                _CertificationMark = ConvertCertificationValueToDecimal(value);

                base.RaisePropertyChanged(() => CertificationMark);
                base.RaisePropertyChanged(() => IsProposalAccepted);
            }
        }

        /// <summary>
        /// Written by the output item selection setter, which raises its notification.
        /// </summary>
        private string _CertificationMarkProposal;

        public string CertificationMarkProposal
        {
            get => _CertificationMarkProposal;
            set => _CertificationMarkProposal = value;
        }

        private string _AveragePeriod1;
        public string AveragePeriod1
        {
            get => _AveragePeriod1;
            set => _AveragePeriod1 = value;
        }
        private string _AveragePeriod2;

        public string AveragePeriod2
        {
            get => _AveragePeriod2;
            set => _AveragePeriod2 = value;
        }

        private string _TotalAverage;

        public string TotalAverage
        {
            get => _TotalAverage;
            set => _TotalAverage = value;
        }

        MarkScaleOutputItem _SelectedCertificationOutputItem;

        public MarkScaleOutputItem SelectedCertificationOutputItem
        {
            get => _SelectedCertificationOutputItem;
            // Expects a non-null item, because it is marked checked right after all items are
            // unchecked, which leaves exactly one checked item.
            set
            {
                if (_SelectedCertificationOutputItem == value)
                {
                    return;
                }

                _SelectedCertificationOutputItem = value;

                CertificationOutputItems.ForEach(coi => coi.IsChecked = false);

                _SelectedCertificationOutputItem.IsChecked = true;

                // Source text for the proposal. Subjects without certification marks, and
                // half-year items of any subject, use GetCertificationInfoIfIsAdvancedCourse.
                // Other items of subjects with certification marks use the weighted year average.
                // The half-year check runs last, so it overrides the average.
                string certificationInfo = string.Empty;

                if (_InitialSubject.UseCertificationMarks == false)
                {
                    certificationInfo = GetCertificationInfoIfIsAdvancedCourse();
                }
                if (_InitialSubject.UseCertificationMarks)
                {
                    certificationInfo = GetTotalAverage(_InitialSubject, _CertificationItemViewModels);
                }
                if (_InitialSubject.UseCertificationMarks && _CertificationItemViewModel.CertificationType == CertificationType.HalfYear)
                {
                    certificationInfo = GetCertificationInfoIfIsAdvancedCourse();
                }

                CertificationMarkProposal = MarkSystem.GetCertificationProposal(certificationInfo, _SelectedCertificationOutputItem);

                // Writes the choice into the shared config in memory at once. It reaches the
                // repository only through Save, so after CancelCommand the in-memory config keeps
                // the change unsaved.
                CertificationItemConfig.OutputInterval = _SelectedCertificationOutputItem.Value;
                CertificationItemConfig.UseTrend = _SelectedCertificationOutputItem.IsTrend;
                _IsSelectedCertificationOutputItemChanged = true;

                RaisePropertyChanged(() => SelectedCertificationOutputItem);
                RaisePropertyChanged(() => CertificationMarkProposal);
                RaisePropertyChanged(() => CertificationOutputName);
                RaisePropertyChanged(() => IsProposalAccepted);
            }
        }
        private string GetCertificationInfoIfIsAdvancedCourse()
        {
            // Half-year items use their current average and other items their stored proposal;
            // without an item the result is empty.
            string certificationInfo = string.Empty;

            if (this._CertificationItemViewModel != null)
            {
                certificationInfo = this._CertificationItemViewModel.CertificationType == CertificationType.HalfYear ? this._CertificationItemViewModel.CurrentAverage : this._CertificationItemViewModel.CertificationMarkProposal;
            }

            return certificationInfo;
        }


        /// <summary>
        /// Raised by the selection setter whenever the selection changes.
        /// </summary>
        public string CertificationOutputName => _SelectedCertificationOutputItem != null ? _SelectedCertificationOutputItem.Name : string.Empty;

        #endregion

        #region Commands

        /// <summary>
        /// Must be set before SaveCommand runs, since that command sets DialogResult and closes it;
        /// CancelCommand skips the close when it is null.
        /// </summary>
        public CertificationDetailsWindow View { get; set; }

        #region Delegate Commands

        private DevExpress.Mvvm.DelegateCommand _SaveCommand;

        public DevExpress.Mvvm.DelegateCommand SaveCommand
        {
            get
            {
                // Created on first read and cached. WPF allows DialogResult to be set only on a
                // window opened with ShowDialog.
                return _SaveCommand ?? (_SaveCommand = new DevExpress.Mvvm.DelegateCommand(
                    () =>
                    {
                        Save();
                        View.DialogResult = true;
                        View.Close();
                    },
                    () => true));
            }
        }

        private DevExpress.Mvvm.DelegateCommand _AcceptProposalCommand;

        public DevExpress.Mvvm.DelegateCommand AcceptProposalCommand
        {
            get
            {
                return _AcceptProposalCommand ?? (_AcceptProposalCommand = new DevExpress.Mvvm.DelegateCommand(
                    AcceptProposalCommand_Execute,
                    () => true));
            }
        }

        private DevExpress.Mvvm.DelegateCommand _CancelCommand;

        public DevExpress.Mvvm.DelegateCommand CancelCommand
        {
            get
            {
                // Closes without calling Save, so edits made since the last Save are not written.
                return _CancelCommand ?? (_CancelCommand = new DevExpress.Mvvm.DelegateCommand(
                    () =>
                    {
                        if (View != null)
                        {
                            View.Close();
                        }

                    },
                    () => true));
            }
        }

        #endregion


        public List<CertificationItemViewModel> CertificationItemViewModels
        {
            get { return _CertificationItemViewModels; }
        }

        public List<MarkScaleOutputItem> CertificationOutputItems
        {
            get
            {
                // Copied into a new list so the inserted item does not change
                // MarkSystem.MarkScaleOutputItems; it is built once and later changes to the mark
                // system are not picked up.
                if (_CertificationOutputItems == null)
                {
                    _CertificationOutputItems = new List<MarkScaleOutputItem>(MarkSystem.MarkScaleOutputItems);

                    // With upgrading enabled and a mark system that uses decimal digits, a trend
                    // item valued ExpectMark is inserted at position 1, after the first item. It
                    // is labelled with that value in the current culture, and Insert needs the
                    // copied list to hold at least one item.
                    if (MarkSystem.MarkSystemConfig.IsCertificationMarkUpgradingEnabled)
                    {
                        if (MarkSystem.MarkSystemConfig.Digits > 0)
                        {
                            double weightedMeanValue = MarkSystem.MarkSystemConfig.ExpectMark;

                            _CertificationOutputItems.Insert(1, new MarkScaleOutputItem(" (" + weightedMeanValue.ToString(CultureInfo.CurrentCulture) + ")", weightedMeanValue, true));
                        }
                    }
                }
                return _CertificationOutputItems;
            }
        }
        private void AcceptProposalCommand_Execute()
        {
            // The setter returns without notification when the mark already equals the proposal,
            // so the explicit raise refreshes the view either way.
            CertificationMark = CertificationMarkProposal;
            RaisePropertyChanged(() => CertificationMark);
        }

        public DevExpress.Mvvm.DelegateCommand<MarkScaleOutputItem> SwitchCertificationOutputItemCommand
        {
            get
            {

                // Created once and always executable; the bound control passes the chosen item as
                // the parameter.
                return _SwitchCertificationOutputItemCommand ?? (_SwitchCertificationOutputItemCommand = new DevExpress.Mvvm.DelegateCommand<MarkScaleOutputItem>(this.SwitchCertificationOutputItemCommand_Execute, item => true));
            }
        }

        private void SwitchCertificationOutputItemCommand_Execute(MarkScaleOutputItem certificationItem)
        {
            SelectedCertificationOutputItem = certificationItem;
        }

        /// <summary>
        /// Makes the separator match the culture. If the culture separator equals Constants.Comma,
        /// each Constants.Dot becomes it; otherwise each Constants.Comma is replaced by the culture
        /// separator.
        /// </summary>
        private string ConvertCertificationValueToDecimal(string certificationString)
        {
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            if (String.Equals(decimalSeparator, Constants.Comma))
            {
                certificationString = certificationString.Replace(Constants.Dot, decimalSeparator);
            }
            else
            {
                certificationString = certificationString.Replace(Constants.Comma, decimalSeparator);
            }

            return certificationString;
        }

        #endregion  Commands

        #region Save

        /// <summary>
        /// Called by SaveCommand and before every navigation step, while Subject and Pupil are
        /// still the ones being edited.
        /// </summary>
        private void Save()
        {
            // The config is written only after a selection, and the flag is reset so repeated
            // saves skip the repository.
            if (_IsSelectedCertificationOutputItemChanged)
            {
                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    unitOfWork.CertificationItemConfigRepository.Save(CertificationItemConfig);
                }

                _IsSelectedCertificationOutputItemChanged = false;
            }

            // Only a changed mark updates the item. The date is set to today and the proposal is
            // recomputed from the same source text the selection setter uses. Here that text is
            // stored as it is, without going through GetCertificationProposal.
            if (_CertificationItemViewModel.DisplayValue != CertificationMark)
            {
                _CertificationItemViewModel.DisplayValue = CertificationMark;
                _CertificationItemViewModel.Date = DateTime.Today;

                if (_CertificationItemViewModel.CertificationType == CertificationType.HalfYear)
                {
                    _CertificationItemViewModel.CertificationMarkProposal = _CertificationItemViewModel.CurrentAverage;
                }
                else if (Subject.UseCertificationMarks == false)
                {
                    _CertificationItemViewModel.CertificationMarkProposal = GetCertificationInfoIfIsAdvancedCourse();
                }
                else
                {
                    _CertificationItemViewModel.CertificationMarkProposal = GetTotalAverage(Subject, CertificationItemViewModels);
                }

                // Marks are refreshed only for standard calculation, the one case where
                // GetTotalAverage reads the first half-year's entered mark.
                if (Subject.UseStandardCertificationCalculation)
                {
                    Pupil.PupilMarksViewModel.RefreshMarks();
                }
            }

            // The comment and the dirty flag (read by SaveCertificationItems) are written and the view refreshed on every save,
            // even without changes.
            _CertificationItemViewModel.Comment = CertificationComment;
            _CertificationItemViewModel.IsDirty = true;

            Pupil.PupilMarksViewModel.RefreshCertificationItemViewModels();
        }
        #endregion Save
    }
}
