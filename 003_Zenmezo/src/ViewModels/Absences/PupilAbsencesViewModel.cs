/*
 * Manages one pupil's absences within a course. LoadAbsences reads them from the pupil repository,
 * starting at the course start date, and OnFilterCriteriaChanged copies them into
 * FilteredAbsences. Adds, updates and deletes go through AbsenceDataService and are then announced
 * with Messenger.Default events. The handlers for created and removed events ignore other pupils'
 * absences and then change Absences, the selection and FilteredAbsences. So even this view's own
 * inserts and deletes reach its list only through those handlers. RefreshAbsences runs whenever an
 * AbsencesViewActivatedEvent arrives.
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
        /// <summary>
        /// Always true for this view model, and IsSinglePupil reports it.
        /// </summary>
        private readonly bool isSinglePupil = true;

        #region Constructors

        public PupilAbsencesViewModel(CourseViewModel course, Pupil pupil) : base(course)
        {
            // Pupil is set before Initialize, because the overrides below read Pupil.Id.
            Pupil = pupil;

            Initialize();
        }

        public override bool IsSinglePupil => isSinglePupil;

        #endregion

        #region Commands

        /// <summary>
        ///     A command that prints the absences of the pupil
        /// </summary>
        public ICommand PrintPupilAbsenceDetailsCommand => GetCommand(() =>
        {
            AbsencesPrintingService.PrintPupilAbsences(this);
        });

        /// <summary>
        ///     A command that prints the absences of the pupil
        /// </summary>
        public ICommand PrintCommand => GetCommand(PrintAbsences, () => Absences != null && Absences.Any());

        #endregion

        protected override void RemoveAbsence(AbsenceItemViewModel absence)
        {
            // Falls back to the current selection when no item is passed; if both are null,
            // nothing is deleted.
            var selectedAbsence = absence ?? SelectedAbsence;

            if (selectedAbsence == null)
            {
                return;
            }

            try
            {
                AbsenceDataService.DeleteAbsence(selectedAbsence.Entity);
                // The event is sent only after the delete succeeds, and OnAbsenceRemoved then
                // takes the item out of the list. If the delete throws, the error is shown and
                // swallowed, and no event is sent.
                Messenger.Default.Send(new AbsenceRemovedEvent(selectedAbsence.Entity, this));
            }
            catch (Exception exception)
            {
                DXMessageBox.Show(AbsenceResources.AbsenceRemoveFailedErrorMessage + Environment.NewLine + exception.Message, AbsenceResources.AbsenceRemoveFailedErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void ShowAddAbsenceRow(Absence absence = null)
        {
            if (absence == null)
            {
                // Defaults for a blank edit row: today, not excused, one session, empty reason.
                absence = new Absence
                {
                    Date = DateTime.Today,
                    PupilId = Pupil.Id,
                    IsExcused = false,
                    Unit = AbsenceUnit.Session,
                    Duration = 1,
                    Reason = string.Empty
                };
            }

            // The row gets the course id and date range along with the absence to edit.
            NewAbsenceRowViewModel = new NewAbsenceRowViewModel(CourseId, CourseStartDate, CourseEndDate, absence);
        }

        protected override void AddIllnessAbsence()
        {
            Absence absence = new Absence
            {
                Date = DateTime.Today,
                PupilId = Pupil.Id,
                IsExcused = true,
                Unit = AbsenceUnit.Session,
                Duration = 1
            };
            // Reason becomes the matching stored reason, or null when the illness text is not
            // among AbsenceReasons.
            absence.Reason = AbsenceReasons?.FirstOrDefault(i => i == AbsenceResources.Illness);

            AddAbsence(absence);
        }

        protected override void AddDelayAbsence()
        {
            // Delay preset: not excused and measured in time units with a duration of 20, unlike
            // the session-based illness preset.
            Absence absence = new Absence
            {
                Date = DateTime.Today,
                PupilId = Pupil.Id,
                IsExcused = false,
                Unit = AbsenceUnit.Time,
                Duration = 20
            };
            // Null when the delay text is not among AbsenceReasons.
            absence.Reason = AbsenceReasons?.FirstOrDefault(i => i == AbsenceResources.Delay);

            AddAbsence(absence);
        }

        protected override void LoadAbsences()
        {
            Absences = new ObservableCollection<AbsenceItemViewModel>();

            using (var unitOfWork = new UnitOfWork())
            {
                // ToList runs the query while the unit of work is still open. The year runs from
                // the course's start day.
                unitOfWork.PupilRepository.LoadPupilAbsences(Pupil.Id, CourseStartDate)
                    .ToList()
                    .ForEach(absence => Absences.Add(new AbsenceItemViewModel(absence)));
            }
        }

        protected override void OnFilterCriteriaChanged()
        {
            if (IsFilterVisible)
            {
                // Only applied while the filter is visible; otherwise every absence is shown.
                IEnumerable<AbsenceItemViewModel> filteredAbsences = Absences.Where(FilterCriteria.Matches);

                FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(filteredAbsences);
            }
            else
            {
                // Builds a new collection on each call, so FilteredAbsences is a snapshot and must
                // be rebuilt after Absences changes.
                FilteredAbsences = new ObservableCollection<AbsenceItemViewModel>(Absences);
            }
        }

        protected override void OnAbsenceCreated(AbsenceCreatedEvent @event)
        {
            // Every view model receives the event, so absences of other pupils are ignored here.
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

        /// <summary>
        /// Re-filters in every case, because edited values can change which items match the filter.
        /// </summary>
        protected override void OnAbsenceUpdated(AbsenceUpdatedEvent @event)
        {
            // Another view's item is a separate instance, so its entity is copied into this one.
            if (!@event.IsOwnEvent(this))
                Absences?.FirstOrDefault(a => a.Id == @event.AbsenceItemViewModel.Id)?.RefreshEntity(@event.AbsenceItemViewModel.Entity);

            OnFilterCriteriaChanged();
        }

        public override void UpdateAbsence(AbsenceItemViewModel absenceItemViewModel)
        {
            try
            {
                AbsenceDataService.UpdateAbsence(absenceItemViewModel.Entity);
                // AbsenceUpdatedEvent carries this view model as its sender, so OnAbsenceUpdated
                // can tell its own event apart and skip copying the entity.
                Messenger.Default.Send(new AbsenceUpdatedEvent(absenceItemViewModel, this));

                // Runs only after both the update and the event succeed.
                absenceItemViewModel.OnSaved();
            }
            catch (Exception exception)
            {
                // The shown title is the remove-failed title. Unlike RemoveAbsence, this method
                // rethrows after the message, so the caller also sees the failure.
                DXMessageBox.Show(AbsenceResources.AbsenceUpdateFailedErrorMessage + Environment.NewLine + exception.Message, AbsenceResources.AbsenceRemoveFailedErrorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                throw;
            }
        }

        /// <summary>
        /// Stores a preset absence at once; the list is updated through OnAbsenceCreated.
        /// </summary>
        private void AddAbsence(Absence absence)
        {
            AbsenceDataService.Insert(absence);
            Messenger.Default.Send(new AbsenceCreatedEvent(absence));
        }

        /// <summary>
        /// True when the item belongs to this view's pupil, comparing by pupil id.
        /// </summary>
        private bool IsAbsenceOfPupil(AbsenceItemViewModel absence)
        {
            return absence.PupilId == Pupil.Id;
        }

        private void AddAbsenceToPupilCollection(Absence absence)
        {
            var absenceItemViewModel = new AbsenceItemViewModel(absence);
            // The new item is added to the unfiltered list; the call below then rebuilds
            // FilteredAbsences so the item appears in the view.
            Absences.Add(absenceItemViewModel);

            // close the edit box
            NewAbsenceRowViewModel = null;

            // select created absence
            SelectedAbsence = absenceItemViewModel;

            OnFilterCriteriaChanged();
        }

        private void RemoveAbsenceFromPupilCollection(Absence absence)
        {
            // Matches by reference on the entity, so only the item holding the same Absence
            // instance as the event is found. A different instance with the same data is not
            // matched and the method returns.
            var absenceToRemove = Absences.FirstOrDefault(item => item.Entity == absence);

            if (absenceToRemove == null)
            {
                return;
            }

            // deselect the absence, if it is the removed one
            if (Equals(absenceToRemove, SelectedAbsence))
            {
                // Clears the selection before removal so it never points at an item that is no
                // longer in the list.
                SelectedAbsence = null;
            }


            Absences.Remove(absenceToRemove);

            OnFilterCriteriaChanged();
        }

        #region EventHandling

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // Each activation of the absences view triggers RefreshAbsences for this pupil.
            Messenger.Default.Register<AbsencesViewActivatedEvent>(this, e => RefreshAbsences());
        }

        public override void UnregisterEvents()
        {
            base.UnregisterEvents();

            // Drops this view model's activation registration alongside the base registrations, so
            // a discarded instance no longer refreshes.
            Messenger.Default.Unregister<AbsencesViewActivatedEvent>(this);
        }

        /// <summary>
        /// Prints all absences
        /// </summary>
        protected override void PrintAbsences()
        {
            // Same call as PrintPupilAbsenceDetailsCommand; it prints the whole pupil view, not
            // FilteredAbsences.
            AbsencesPrintingService.PrintPupilAbsences(this);
        }

        #endregion

    }
}
