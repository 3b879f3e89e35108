/*
 * Drives an inline row for entering a new absence in a course. The constructor wraps a given or
 * default Absence in an AbsenceItemViewModel, loads the course's active pupils and the known
 * reasons, then builds the unit choices and selects the one matching the absence. The create
 * command inserts the entity through AbsenceDataService, storing an unseen reason first, and
 * broadcasts events through the DevExpress Messenger. Closing only sends a collapse request.
 */
namespace Zenmezo.ViewModels.Absences {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Core;
    using Zenmezo.DataAccess.Entities;
    using Zenmezo.DataAccess.Enums;
    using Zenmezo.DataAccess.Services.Absences;
    using Zenmezo.Events.Absences;
    using Cyterix.Wpf.Mvvm.Extensions;
    using Cyterix.Wpf.Mvvm.ViewModels;
    using Unity;
    using ViewModelBase = Cyterix.Wpf.Mvvm.ViewModels.ViewModelBase;

    public class NewAbsenceRowViewModel : ViewModelBase {
        private readonly AbsenceDataService absenceDataService = App.Container.Resolve<AbsenceDataService>();
        private readonly AbsenceReasonDataService absenceReasonDataService = App.Container.Resolve<AbsenceReasonDataService>();
        /// <summary>
        /// Set only when the incoming absence already names a pupil; null means the user picks one,
        /// which IsSinglePupil reports.
        /// </summary>
        private readonly Guid? pupilId = null;
        private readonly DateTime minDate;
        private readonly DateTime maxDate;
        /// <summary>
        /// Exposed as-is for the excused choice, with false listed first.
        /// </summary>
        private readonly List<bool> excusedItems = new List<bool> { false, true };

        public DateTime CourseStartDate => minDate;

        public DateTime CourseEndDate => maxDate;

        public List<Pupil> Pupils {
            get => Get<List<Pupil>>();
            set => Set(value);
        }

        public bool IsSinglePupil => pupilId.HasValue;

        public ObservableCollection<AbsenceUnitItem> AbsenceUnits {
            get => Get<ObservableCollection<AbsenceUnitItem>>();
            set => Set(value);
        }

        public AbsenceUnitItem SelectedAbsenceUnit {
            get => Get<AbsenceUnitItem>();
            set {
                // Absence.Unit follows the selection only when Set reports a change and the new
                // item is not null, so clearing the selection keeps the last unit.
                if (Set(value)) {
                    if (value != null) {
                        Absence.Unit = value.Unit;
                    }
                }
            }
        }

        public AbsenceItemViewModel Absence {
            get => Get<AbsenceItemViewModel>();
            set => Set(value);
        }

        public List<bool> ExcusedItems => excusedItems;

        public ICommand CreateAbsenceCommand => GetCommand(CreateAbsence, CanCreateAbsence, nameof(CreateAbsenceCommand));

        public ICommand CloseCommand => GetCommand(Close);

        public ObservableCollection<string> AbsenceReasons {
            get => Get<ObservableCollection<string>>();
            set => Set(value);
        }

        public NewAbsenceRowViewModel(Guid courseId, DateTime minDate, DateTime maxDate, Absence absence) {
            if (absence is null) {
                absence = CreateDefaultAbsence();
            }
            // An empty id counts as no pupil: pupilId stays null and the course's first active
            // pupil is preselected, or none if the list is empty.
            if (absence.PupilId != Guid.Empty) {
                pupilId = absence.PupilId;
            }

            this.minDate = minDate;
            this.maxDate = maxDate;

            Absence = new AbsenceItemViewModel(absence);
            Pupils = ZenmezoService.Instance.ActivePupilsFromCourse(courseId);

            if (pupilId.HasValue) {
                Absence.PupilId = pupilId.Value;
            } else if (Pupils.Any()) {
                Absence.Pupil = Pupils.First();
            }

            LoadAbsenceReasons();

            // Units are built before the selection, which searches AbsenceUnits and writes back to
            // Absence; a default absence with Session selects the second item.
            InitAbsenceUnits();
            InitSelectedAbsenceUnit();
        }

        /// <summary>
        /// New absences default to today and two session units.
        /// </summary>
        private static Absence CreateDefaultAbsence() {
            var absence = new Absence();
            absence.Date = DateTime.Today;
            absence.Unit = AbsenceUnit.Session;
            absence.Duration = 2;
            return absence;
        }

        private void InitSelectedAbsenceUnit() {
            // If no item matches, FirstOrDefault gives null and the setter leaves Absence.Unit as
            // it was.
            SelectedAbsenceUnit = AbsenceUnits.FirstOrDefault(c => c.Unit == Absence.Unit);
        }

        private void InitAbsenceUnits() {
            AbsenceUnits = new ObservableCollection<AbsenceUnitItem>() {
                new AbsenceUnitItem(AbsenceUnit.Day),
                new AbsenceUnitItem(AbsenceUnit.Session),
                new AbsenceUnitItem(AbsenceUnit.Time),
            };
        }

        private void CreateAbsence() {
            // Repeats the command's check, so a direct call with no pupil or a blank reason does
            // nothing.
            if (!CanCreateAbsence()) {
                return;
            }
            try {
                // The reason step runs before the insert, so it has already happened if the insert
                // throws; then no AbsenceCreatedEvent is sent and the exception message appears in
                // an error box.
                AddAbsenceReason();
                absenceDataService.Insert(Absence.Entity);
                Messenger.Default.Send(new AbsenceCreatedEvent(Absence.Entity));
            } catch (Exception ex) {
                DXMessageBox.Show(Zenmezo.Properties.Resources.Absence_Creation_Failed + Environment.NewLine + ex.Message, Zenmezo.Properties.Resources.Absence_Creation_Failed, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private bool CanCreateAbsence() {
            // An absence cannot be created without a pupil and a non-blank reason.
            if (Absence.PupilId == Guid.Empty || string.IsNullOrWhiteSpace(Absence.Reason)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every set, changed or not, raises PropertyChanged for CreateAbsenceCommand so bindings
        /// fetch the command again; the base result still tells callers whether the value changed.
        /// </summary>
        protected override bool Set<T>(T value, [CallerMemberName] string propertyName = null, bool raisePropertyChanged = true) {
            var isChanged = base.Set(value, propertyName, raisePropertyChanged);
            RaisePropertyChanged(nameof(CreateAbsenceCommand));
            return isChanged;
        }

        private void Close() {
            Messenger.Default.Send(new CollapseNewAbsenceRowRequest());
        }

        public void LoadAbsenceReasons() {
            // Each call replaces the whole collection instead of editing it.
            AbsenceReasons = ZenmezoService.Instance.AllAbsenceReasons.ToObservableCollection();
        }

        private void AddAbsenceReason() {
            if (string.IsNullOrWhiteSpace(Absence.Reason)) {
                return;
            }
            // The comparison ignores case and trims only the new reason, so "Ill " matches a
            // stored "ill" and no reason is inserted or announced.
            if (!ZenmezoService.Instance.AllAbsenceReasons.Any((c) => c.ToLowerInvariant() == Absence.Reason.Trim().ToLowerInvariant())) {
                // The reason is inserted as typed, untrimmed, and AbsenceReasons here is not
                // refreshed; only AbsenceReasonsChangedEvent is sent.
                absenceReasonDataService.InsertOrIgnore(Absence.Reason);
                Messenger.Default.Send(new AbsenceReasonsChangedEvent());
            }
        }
    }
}
