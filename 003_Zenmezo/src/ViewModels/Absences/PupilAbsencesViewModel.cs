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
using Zenmezo.Events.Absences;
using Zenmezo.ViewModels.Absences.Base;

namespace Zenmezo.ViewModels.Absences
{
    /// <summary>
    /// ViewModel for viewing the absences of a single pupil
    /// </summary>
    public class PupilAbsencesViewModel : AbsencesViewModelBase
    {
        public readonly Pupil Pupil;
        private readonly bool isSinglePupil = true;

        #region Constructors

        public PupilAbsencesViewModel(CourseViewModel course, Pupil pupil) : base(course)
        {
            Pupil = pupil;

            RegisterEvents();
        }

        public override bool IsSinglePupil => isSinglePupil;

        #endregion

        #region Commands

        /// <summary>
        ///     A command that prints the absences of the pupil
        /// </summary>
        public ICommand PrintPupilAbsenceDetailsCommand => GetCommand(() =>
        {
            AbsencesPrintingService.PrintIndividualAbsences(this);
        });

        /// <summary>
        ///     A command that prints the absences of the pupil
        /// </summary>
        public ICommand PrintCommand => GetCommand(PrintAbsences, () => Absences != null && Absences.Any());

        #endregion

        public override bool IsFilterVisible
        {
            get
            {
                var enumerable = ExcusedFilterItems;
                if (enumerable == null || !enumerable.Any() || FilterExcused.HasValue || FilterReceivedLetter.HasValue || AbsenceUnitFilterItems == null || !AbsenceUnitFilterItems.Any() || FilterClassName != null && FilterClassName.Any())
                {
                    return false;
                }

                return true;
            }
        }

        protected override void RemoveAbsence(AbsenceItemViewModel absence)
        {
            // Falls back to the current selection when no absence is passed in; with neither,
            // nothing happens.
            var selectedAbsence = absence ?? SelectedAbsence;

            if (selectedAbsence == null)
            {
                return;
            }

            try
            {
                AbsenceDataService.DeleteAbsence(selectedAbsence.Entity);
                // The removed event is sent only after the delete succeeds; the local list is
                // updated through OnAbsenceRemoved, not here.
                Messenger.Default.Send(new AbsenceRemovedEvent(selectedAbsence.Entity, this));
            }
            catch (Exception exception)
            {
                var result = DXMessageBox.Show(AbsenceResources.AbsenceRemoveFailedErrorMessage + Environment.NewLine + exception.Message, AbsenceResources.AbsenceRemoveFailedErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void ShowAddAbsenceRow(Absence absence = null)
        {
            if (absence == null)
            {
                // The default row starts with an empty class name rather than null, unlike the
                // illness and late presets.
                absence = new Absence
                {
                    Date = DateTime.Today,
                    PupilId = Pupil.Id,
                    IsValid = false,
                    Unit = AbsenceUnit.Hour,
                    Duration = 1,
                    ClassName = string.Empty
                };
            }

            // The edit row gets the current date range together with the absence to edit.
            CurrentEditBox = new AddAbsenceRowViewModel(CourseId, FilterDateFrom, FilterDateTo, absence);
        }

        protected override void AddIllnessAbsence()
        {
            // Illness preset: excused, one hour, today.
            Absence absence = new Absence
            {
                Date = DateTime.Today,
                PupilId = Pupil.Id,
                IsValid = true,
                Unit = AbsenceUnit.Hour,
                Duration = 1
            };
            // ClassName becomes the matching filter item, or null when the illness text is not
            // among ExcusedFilterItems.
            absence.ClassName = ExcusedFilterItems.FirstOrDefault(i => i == AbsenceResources.Illness);

            AddAbsence(absence);
        }

        protected override void AddDelayAbsence()
        {
            // Late preset: not excused, 20 minutes, today.
            Absence absence = new Absence
            {
                Date = DateTime.Today,
                PupilId = Pupil.Id,
                IsValid = false,
                Unit = AbsenceUnit.Minute,
                Duration = 20
            };
            // Null when the delay text is not among ExcusedFilterItems.
            absence.ClassName = ExcusedFilterItems.FirstOrDefault(i => i == AbsenceResources.Delay);

            AddAbsence(absence);
        }

        protected override void LoadAbsences()
        {
            // Each load replaces the collection instead of clearing it, so bindings receive a new
            // instance.
            Absences = new ObservableCollection<AbsenceItemViewModel>();

            using (var unitOfWork = new UnitOfWork())
            {
                // ToList runs the query while the unit of work is still open. Both bounds drop
                // their time of day and are inclusive, so FilterDateFrom 03.02 14:00 still
                // includes absences dated 03.02.
                unitOfWork.Context.Absences
                    .Where(p => p.PupilId == Pupil.Id && p.Date >= FilterDateFrom.Date && p.Date <= FilterDateTo.Date)
                    .ToList()
                    .ForEach(absence => Absences.Add(new AbsenceItemViewModel(absence)));
            }
        }

        protected override void OnFilterCriteriaChanged()
        {
            // The criteria below are applied only when IsFilterVisible is true; otherwise every
            // loaded absence is shown.
            if (IsFilterVisible)
            {
                // A criterion that is null or empty does not restrict the result.
                IEnumerable<AbsenceItemViewModel> filteredAbsences = Absences.Where(
                    absence => (!FilterExcused.HasValue || FilterExcused.Value == absence.Entity.IsValid)
                    && (!FilterReceivedLetter.HasValue || FilterReceivedLetter.Value == absence.Entity.ReceivedMark)
                    && (AbsenceUnitFilterItems == null || !AbsenceUnitFilterItems.Any() || AbsenceUnitFilterItems.Any(item => item.AbsenceUnit == absence.Entity.Unit))
                    && (FilterClassName == null || !FilterClassName.Any() || FilterClassName.Contains(absence.Entity.ClassName)));

                FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(filteredAbsences);
            }
            else
            {
                FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(Absences);
            }
        }

        protected override void OnAbsenceCreated(AbsenceCreatedEvent @event)
        {
            // Absence events reach every registered view model, so only those for this pupil are
            // handled.
            if (@event.Absence.PupilId != Pupil.Id)
            {
                return;
            }

            AddAbsenceToPupilCollection(@event.Absence);
        }

        protected override void OnAbsenceRemoved(AbsenceRemovedEvent @event)
        {
            if (@event.Absence.PupilId != Pupil.Id)
            {
                return;
            }

            RemoveAbsenceFromPupilCollection(@event.Absence);
        }

        public override void UpdateAbsence(AbsenceItemViewModel absenceItemViewModel)
        {
            try
            {
                // The added flag is set before saving, so it is stored with the update.
                SetAddedFlag(absenceItemViewModel);

                AbsenceDataService.UpdateAbsence(absenceItemViewModel.Entity);
                // Listeners are notified and editing ends only after the update has been stored.
                Messenger.Default.Send(new AbsenceUpdatedEvent(absenceItemViewModel, this));

                EndEditAbsenceItem(absenceItemViewModel);
            }
            catch (Exception exception)
            {
                var result = DXMessageBox.Show(AbsenceResources.AbsenceUpdateFailedErrorMessage + Environment.NewLine + exception.Message, AbsenceResources.AbsenceRemoveFailedErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                // After the message, the exception is rethrown so the caller can tell the update
                // failed.
                throw;
            }
        }

        private bool IsAbsenceOfPupil(AbsenceItemViewModel absence)
        {
            return absence.PupilId == Pupil.Id;
        }

        private void AddAbsenceToPupilCollection(Absence absence)
        {
            var absenceItemViewModel = new AbsenceItemViewModel(absence);
            Absences.Add(absenceItemViewModel);

            // close the edit box
            CurrentEditBox = null;

            // select created absence
            SelectedAbsence = absenceItemViewModel;

            // FilteredAbsences is a separate copy and must be rebuilt after Absences changes.
            OnFilterCriteriaChanged();
        }

        private void RemoveAbsenceFromPupilCollection(Absence absence)
        {
            // Matching uses == on the entity, so the event must carry the same Absence object that
            // this list holds, or nothing is removed.
            var absenceToRemove = Absences.FirstOrDefault(item => item.Entity == absence);

            if (absenceToRemove == null)
            {
                return;
            }

            // deselect the absence, if it is the removed one
            if (Equals(absenceToRemove, SelectedAbsence))
            {
                SelectedAbsence = null;
            }


            var isAbsenceRemoved = Absences.Remove(absenceToRemove);

            // Rebuild the filtered copy so the removed item disappears from the view.
            OnFilterCriteriaChanged();
        }

        #region EventHandling

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // Reload the absences whenever the absences view is activated.
            Messenger.Default.Register<AbsencesViewActivatedEvent>(this, e => EnsureAbsencesUpdated());
        }

        public override void UnregisterEvents()
        {
            base.UnregisterEvents();

            // Without this, the messenger keeps delivering activation events to this instance.
            Messenger.Default.Unregister<AbsencesViewActivatedEvent>(this);
        }

        /// <summary>
        /// Prints all absences
        /// </summary>
        protected void PrintAbsences()
        {
            AbsencesPrintingService.PrintIndividualAbsences(this);
        }

        #endregion

    }
}
