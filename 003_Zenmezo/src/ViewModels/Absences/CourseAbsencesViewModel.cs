/*
 * Loads, filters, edits and prints the absences of one course's pupils. LoadAbsences fills
 * Absences from the repository, limited to the course's pupils and its date range.
 * OnFilterCriteriaChanged rebuilds FilterPupils from those rows and derives FilteredAbsences.
 * Removing and updating go through AbsenceDataService and then send an event on the default
 * messenger. The matching handlers change the local rows and re-run the filter. Adding builds a
 * preset Absence and hands it to a NewAbsenceRowViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Extensions;
using Zenmezo.Events.Absences;
using Zenmezo.Extensions;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.ViewModels.Absences
{
    public partial class CourseAbsencesViewModel : AbsencesViewModelBase
    {
        public CourseAbsencesViewModel(CourseViewModel course) : base(course)
        {
            Initialize();
        }

        /// <summary>
        /// Never changes, so IsSinglePupil always returns false for this view model.
        /// </summary>
        private readonly bool isSinglePupil = false;

        // Presets of the illness and delay rows; the pupil is picked in the new-absence row.
        private readonly bool defaultExcusedValue = false;
        private readonly AbsenceUnit defaultAbsenceUnit = AbsenceUnit.Session;
        private readonly int defaultMinutesCount = 1;
        private readonly string illnessExcuseText = AbsenceResources.Illness;
        private readonly string delayExcuseText = AbsenceResources.Delay;

        public override bool IsSinglePupil => isSinglePupil;

        public List<Pupil> FilterPupils
        {
            get { return Get<List<Pupil>>(); }
            // IsFilterVisible is notified here, so bindings re-read it whenever the pupil list is
            // replaced.
            set { Set(value); RaisePropertyChanged(nameof(IsFilterVisible)); }
        }

        public ICommand PrintCommand => GetCommand(PrintAbsences);

        /// <summary>
        /// Computed on every read, so each access queries the service again.
        /// </summary>
        public List<Pupil> CoursePupils =>
        ZenmezoService.Instance.ActivePupilsFromCourse(CourseId);

        public Pupil CurrentFilterPupil
        {
            get
            {
                var pupils = FilterPupils;
                if (pupils == null)
                {
                    return null;
                }

                // Null until FilterPupils has been built; otherwise the first pupil whose Id
                // equals FilterCriteria.PupilId, or null when none matches.
                return pupils.FirstOrDefault(p => p.Id == FilterCriteria.PupilId);
            }
            set
            {
                // A null pupil, or one whose Id is not a Guid, clears the pupil filter by setting
                // PupilId to null.
                if (!(value is null) && value.Id is Guid id)
                {
                    FilterCriteria.PupilId = id;
                }
                else
                {
                    FilterCriteria.PupilId = null;
                }

                RaisePropertyChanged(nameof(CurrentFilterPupil));
            }
        }

        protected override void AddIllnessAbsence()
        {
            var absence = new Absence();

            absence.Date = DateTime.Today;
            absence.IsExcused = defaultExcusedValue;
            absence.Unit = defaultAbsenceUnit;
            absence.Duration = defaultMinutesCount;
            // Takes the matching entry from AbsenceReasons; if the list has no illness text,
            // Reason stays null.
            absence.Reason = AbsenceReasons
                .FirstOrDefault(r => r == illnessExcuseText);

            ShowAddAbsenceRow(absence);
        }

        protected override void AddDelayAbsence()
        {
            var absence = new Absence();

            absence.Date = DateTime.Today;
            absence.IsExcused = defaultExcusedValue;
            absence.Unit = defaultAbsenceUnit;
            absence.Duration = defaultMinutesCount;
            // Same presets as AddIllnessAbsence; only the reason differs.
            absence.Reason = AbsenceReasons
                .FirstOrDefault(r => r == delayExcuseText);

            ShowAddAbsenceRow(absence);
        }

        protected override void LoadAbsences()
        {
            // Replaced before the early return, so a course without pupils ends with an empty list
            // rather than the previous rows.
            Absences = new ObservableCollection<AbsenceItemViewModel>();

            var pupilIds = Course.Pupils
                .Select(p => p.Pupil.Id)
                .ToList();

            if (!pupilIds.Any())
                return;
            // ToList runs inside this method, so the rows are read before the unit of work is
            // disposed at the method's end.
            using var unitOfWork = new UnitOfWork();
            // The upper bound is the last second of the course's end day.
            unitOfWork.PupilRepository.LoadCourseAbsences(Course.Course, CourseStartDate.Date)
                .Where(a => pupilIds.Contains(a.PupilId)
                            && a.Date >= CourseStartDate.Date
                            && a.Date <= CourseEndDate)
                .ToList()
                .ForEach(a => Absences.Add(
                    new AbsenceItemViewModel(a)));
        }

        protected override void RemoveAbsence(AbsenceItemViewModel absence)
        {
            // With a null argument the selected row is removed; if both are null, nothing happens.
            absence = absence ?? SelectedAbsence;

            if (absence is null)
                return;
            try
            {
                // Absences is not changed here; the row leaves the list in OnAbsenceRemoved.
                AbsenceDataService.Remove(absence.Entity);
                Messenger.Default.Send(new AbsenceRemovedEvent(absence.Entity, this));
            }
            catch (Exception e)
            {
                // The error is shown but not rethrown, unlike in UpdateAbsence.
                DXMessageBox.Show(AbsenceResources.AbsenceRemoveFailedErrorMessage + Environment.NewLine + e.Message, AbsenceResources.AbsenceRemoveFailedErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnAbsenceRemoved(AbsenceRemovedEvent @event)
        {
            var relevantAbsenceViewmodel = Absences
                .FirstOrDefault(a => a.Id == @event.Absence.Id);
            if (relevantAbsenceViewmodel is null)
                return;

            // The selection is cleared first, so SelectedAbsence never points at a row that is no
            // longer in Absences.
            if (relevantAbsenceViewmodel.Equals(SelectedAbsence))
                SelectedAbsence = null;

            Absences.Remove(relevantAbsenceViewmodel);
            // Rebuilds FilterPupils and FilteredAbsences, so the removed row also leaves the
            // filtered view and its pupil may drop out of the filter list.
            OnFilterCriteriaChanged();
        }

        public override void UpdateAbsence(AbsenceItemViewModel absenceItemViewModel)
        {
            try
            {
                UpdateAbsenceReason(absenceItemViewModel);
                AbsenceDataService.Update(absenceItemViewModel.Entity);
                Messenger.Default.Send(new AbsenceUpdatedEvent(absenceItemViewModel, this));
                // The row counts as saved only after the save and the broadcast succeed.
                absenceItemViewModel.OnSaved();
            }
            catch (Exception e)
            {
                DXMessageBox.Show(AbsenceResources.AbsenceUpdateFailedErrorMessage + Environment.NewLine + e.Message, AbsenceResources.AbsenceRemoveFailedErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                // Rethrown after the message, so callers see the failure and OnSaved is skipped.
                throw;
            }
        }

        protected override void OnAbsenceUpdated(AbsenceUpdatedEvent @event)
        {
            // A row edited in this instance already holds the new data, so only events from other
            // senders copy the entity into the matching row. The filter is re-applied in both
            // cases.
            if (@event.IsOwnEvent(this) == false)
            {
                var relevantAbsenceViewmodel = Absences?
                        .FirstOrDefault(a => a.Id == @event.AbsenceItemViewModel.Id)
                    ;

                if (relevantAbsenceViewmodel is null)
                    return;

                relevantAbsenceViewmodel.RefreshEntity(@event.AbsenceItemViewModel.Entity);
            }

            OnFilterCriteriaChanged();
        }

        protected override void ShowAddAbsenceRow(Absence absence)
        {
            // Replacing the property drops any row that is still being entered.
            NewAbsenceRowViewModel = new NewAbsenceRowViewModel(CourseId, CourseStartDate, CourseEndDate, absence);
        }

        protected override bool CanAddAbsence()
        {
            // Adding needs at least one entry in the filter pupils; the blank first entry counts.
            return !(FilterPupils is null) && FilterPupils.Any();
        }

        protected override void OnAbsenceCreated(AbsenceCreatedEvent @event)
        {
            // The new row is appended and selected, and the add row is closed.
            var newAbsenceViewModel = new AbsenceItemViewModel(@event.Absence);

            Absences.Add(newAbsenceViewModel);
            NewAbsenceRowViewModel = null;
            SelectedAbsence = newAbsenceViewModel;
            OnFilterCriteriaChanged();
        }

        protected override void OnFilterCriteriaChanged()
        {
            // This must run first: setting FilterPupils changes IsFilterVisible, which the next
            // check reads.
            MakeFilterPupils();
            if (!IsFilterVisible)
            {
                // With the filter hidden, the view is a copy of every loaded absence; otherwise
                // only rows that pass FilterCriteria.Matches are kept.
                FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(
                        Absences);
                return;
            }

            var filtered =
            Absences.Where(FilterCriteria.Matches);
            FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(filtered);
        }

        private void MakeFilterPupils()
        {
            // Takes each distinct pupil among the absences, ordered by last name, then inserts a
            // blank Pupil at index 0. For example, rows for pupils B, A, A give [blank, A, B].
            // After this runs, the list is never empty.
            FilterPupils = Absences.Select(a => a.Pupil).Distinct().OrderBy(a => a?.LastName).ToList();
            FilterPupils.Insert(0, new Pupil());
        }

        protected override void PrintAbsences()
        {
            // Prints the rows as the grid currently holds them, together with the active filter
            // criteria.
            AbsencesPrintingService.PrintAllAbsences(GridControl.GetDataItems<AbsenceItemViewModel>().ToList(), FilterCriteria, this);
        }
    }
}
