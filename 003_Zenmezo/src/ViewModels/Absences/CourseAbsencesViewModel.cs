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
        }

        private readonly bool isSinglePupil = false;

        public override bool IsSinglePupil => isSinglePupil;

        public List<Pupil> FilterPupils
        {
            get { return Get<List<Pupil>>(); }
            set { Set(value, dependExpressions: () => IsFilterVisible); }
        }

        public ICommand PrintCommand => GetCommand(PrintAbsences);

        public List<Pupil> CoursePupils =>
        UnitOfWork.PupilRepository.GetByCourseId(CourseId)
                .Where(p => p.IsActive == true).ToList();
        /// <summary>
        /// The filter counts as visible unless every criterion is in its default state: no start
        /// date, no day count, no pupil, and non-empty excused, unit and type lists. Any one
        /// deviation makes it visible.
        /// </summary>
        public override bool IsFilterVisible => Filter != null &&
                (!Filter.DateFrom.HasValue &&
                 Filter.ExcusedList != null && Filter.ExcusedList.Any() &&
                 !Filter.DaysToShow.HasValue &&
                 !Filter.PupilId.HasValue &&
                 Filter.AbsenceUnitList != null && Filter.AbsenceUnitList.Any() &&
                 Filter.AbsenceType != null && Filter.AbsenceType.Any()) == false;

        public Pupil CurrentFilterPupil
        {
            get
            {
                var pupils = FilterPupils;
                if (pupils == null)
                {
                    return null;
                }

                return pupils.FirstOrDefault(p => p.Id == Filter.PupilId);
            }
            set
            {
                // A pupil without an Id, such as the blank first entry, clears the pupil filter.
                if (!(value is null) && value.Id is Guid id)
                {
                    Filter.PupilId = id;
                }
                else
                {
                    Filter.PupilId = null;
                }

                RaisePropertyChanged(nameof(CurrentFilterPupil));
            }
        }

        protected override void AddIllnessAbsence()
        {
            var absence = new Absence();

            absence.AbsenceDate = DateTime.Today;
            absence.IsExcused = defaultExcusedValue;
            absence.AbsenceUnit = defaultAbsenceUnit;
            absence.MinutesCount = defaultMinutesCount;
            absence.Comment = context.Responses
                .FirstOrDefault(r => r == illnessExcuseText);

            ShowAddAbsenceRow(absence);
        }

        protected override void AddDelayAbsence()
        {
            var absence = new Absence();

            absence.AbsenceDate = DateTime.Today;
            absence.IsExcused = defaultExcusedValue;
            absence.AbsenceUnit = defaultAbsenceUnit;
            absence.MinutesCount = defaultMinutesCount;
            absence.Comment = context.Responses
                .FirstOrDefault(r => r == delayExcuseText);

            ShowAddAbsenceRow(absence);
        }

        protected override void LoadAbsences()
        {
            Absences = new ObservableCollection<AbsenceItemViewModel>();

            var pupilIds = Course.Pupils
                .Select(p => p.Pupil.Id)
                .ToList();

            // A course without pupils leaves Absences empty and skips the database query.
            if (!pupilIds.Any())
                return;
            using var unitOfWork = DataAccessFactory.CreateUnitOfWork();
            // Both bounds use whole dates, so the range includes DateTo itself only for absences
            // stored at midnight.
            unitOfWork.AbsenceRepository.GetAll()
                .Where(a => pupilIds.Contains(a.PupilId.Value)
                            && a.AbsenceDate >= DateFrom.Date
                            && a.AbsenceDate <= DateTo.Date)
                .ToList()
                .ForEach(a => Absences.Add(
                    GetAbsenceItemViewModel(a)));
        }

        protected override void RemoveAbsence(AbsenceItemViewModel absence)
        {
            // A null argument falls back to the selected row; with no selection nothing is
            // removed.
            absence = absence ?? CurrentAbsence;

            if (absence is null)
                return;
            try
            {
                AbsenceDataService.Remove(absence.Entity);
                // The local list is not changed here; it is removed when this view receives its
                // own AbsenceRemovedEvent.
                Messenger.Default.Send(new AbsenceRemovedEvent(absence.Entity, this));
            }
            catch (Exception e)
            {
                var result = DXMessageBox.Show(Loc.ErrorRemoveAbsence + Environment.NewLine + e.Message, Loc.ErrorCaptionPrint, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnAbsenceRemoved(AbsenceRemovedEvent @event)
        {
            var relevantAbsenceViewmodel = Absences
                .FirstOrDefault(a => a.Id == @event.Absence.Id);
            if (relevantAbsenceViewmodel is null)
                return;

            // Selection is cleared before removal so the grid does not keep pointing at a missing
            // item.
            if (relevantAbsenceViewmodel.Equals(CurrentAbsence))
                CurrentAbsence = null;

            Absences.Remove(relevantAbsenceViewmodel);
            OnFilterCriteriaChanged();
        }

        public override void UpdateAbsence(AbsenceItemViewModel absenceItemViewModel)
        {
            try
            {
                UpdateCourseReason(absenceItemViewModel);
                AbsenceDataService.Update(absenceItemViewModel.Entity);
                Messenger.Default.Send(new AbsenceUpdatedEvent(absenceItemViewModel, this));
                // Icons are refreshed only after the save and the broadcast succeed.
                absenceItemViewModel.UpdateDataLayerIcons();
            }
            catch (Exception e)
            {
                DXMessageBox.Show(Loc.ErrorSaveAbsence + Environment.NewLine + e.Message, Loc.ErrorCaptionPrint, MessageBoxButton.OK, MessageBoxImage.Error);
                // The error is shown and then rethrown, so callers still see the failure, unlike
                // removal, which swallows it.
                throw;
            }
        }

        protected override void OnAbsenceUpdated(AbsenceUpdatedEvent @event)
        {
            // For an event raised by this view the item already holds the new values, so only the
            // filtering is redone.
            if (@event.IsOwnEvent(this) == false)
            {
                var relevantAbsenceViewmodel = Absences?
                        .FirstOrDefault(a => a.Id == @event.AbsenceItemViewModel.Id)
                    ;

                if (relevantAbsenceViewmodel is null)
                    return;

                // Other views share the same Id but their own item instance, so the entity is
                // copied in rather than the item replaced.
                relevantAbsenceViewmodel.RefreshEntity(@event.AbsenceItemViewModel.Entity);
            }

            OnFilterCriteriaChanged();
        }

        protected override void ShowAddAbsenceRow(Absence absence)
        {
            NewAbsence = GetNewAbsenceItemViewModel(CourseId, DateFrom, DateTo, absence);
        }

        protected override bool CanAddAbsence()
        {
            // Adding needs at least one non-deleted entry in the filter pupils; the blank first
            // entry is not marked deleted, so it counts.
            return !(FilterPupils is null) && FilterPupils.Any(p => !p.IsDeleted);
        }

        protected override void OnAbsenceCreated(AbsenceCreatedEvent @event)
        {
            var newAbsenceViewModel = GetAbsenceItemViewModel(@event.Absence);

            Absences.Add(newAbsenceViewModel);
            // Clearing NewAbsence closes the add row once the created absence is in the list and
            // selected.
            NewAbsence = null;
            CurrentAbsence = newAbsenceViewModel;
            OnFilterCriteriaChanged();
        }

        protected override void OnFilterCriteriaChanged()
        {
            MakeFilterPupils();
            if (!IsFilterVisible)
            {
                // Without active filtering the whole list is copied, so Filtered never shares the
                // Absences instance.
                Filtered = new ObservableCollection<AbsenceItemViewModel>(
                        Absences);
                return;
            }

            var filtered =
            Absences.Where(FilterCriteria);
            Filtered = new ObservableCollection<AbsenceItemViewModel>(filtered);
        }

        private void MakeFilterPupils()
        {
            // Filter pupils come only from loaded absences, not from the course roster, so a pupil
            // without absences in the range cannot be picked.
            FilterPupils = Absences.Select(a => a.Pupil).Distinct().OrderBy(a => a.Lastname).ToList();
            // A blank pupil goes first so the pupil picker has an empty choice; selecting it sets
            // its Id as PupilId or clears it, depending on whether Id has a value.
            FilterPupils.Insert(0, new Pupil());
        }

        protected void PrintAbsences()
        {
            // Printing uses the grid's current items, so grid sorting and grouping carry into the
            // printout.
            AbsencesPrintingService.PrintAbsences(GridControl.GetDataItems<AbsenceItemViewModel>(), Filter, this);
        }
    }
}
