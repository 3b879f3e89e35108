/*
 * Abstract base view model for one course's absence grid: it holds the loaded absences, the
 * filtered rows shown, the statistics, and the choice lists for units, excused state and reasons.
 * Derived classes supply loading, filtering, editing and the add and remove actions. Initialize
 * builds the lookup lists, loads absences and then assigns a default filter, and that filter
 * assignment drives the filtering and the statistics update. After that, messenger events about
 * filters, jumps, created, updated or removed absences and changed reasons keep the lists current
 * until OnClosing clears the filter and unregisters every handler.
 */
namespace Zenmezo.ViewModels.Absences.Base
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using Zenmezo.DataAccess.Entities;
    using Zenmezo.DataAccess.Enums;
    using Zenmezo.DataAccess.Services;
    using Zenmezo.DataAccess.Services.Absences;
    using Zenmezo.Events.Absences;
    using Zenmezo.Services.Absences;
    using Zenmezo.Views.Absences;
    using Cyterix.Wpf.Mvvm.Extensions;
    using Unity;
    using ViewModelBase = Cyterix.Wpf.Mvvm.ViewModels.ViewModelBase;

    public abstract class AbsencesViewModelBase : ViewModelBase, IAbsencesViewModel
    {
        /// <summary>
        /// Data services are resolved once from the application container in the constructor and
        /// shared with derived classes.
        /// </summary>
        protected readonly AbsenceDataService AbsenceDataService;
        protected readonly AbsenceReasonDataService AbsenceReasonDataService;
        protected readonly AbsencesPrintingService AbsencesPrintingService;

        /// <summary>
        /// CourseId is copied from the wrapped course at construction, so it does not follow later
        /// changes to Course.Course.
        /// </summary>
        public readonly CourseViewModel Course;
        protected readonly Guid CourseId;
        /// <summary>
        /// Fixed two-value list for choosing an absence's excused state; it is never rebuilt.
        /// </summary>
        readonly List<bool> excusedItems = new List<bool> { true, false };
        GridControl gridControl;

        /// <summary>
        /// The course must be non-null with a loaded Course, because its Id is read here.
        /// </summary>
        protected AbsencesViewModelBase(CourseViewModel course)
        {
            Course = course;
            CourseId = Course.Course.Id;
            AbsenceDataService = App.Container.Resolve<AbsenceDataService>();
            AbsenceReasonDataService = App.Container.Resolve<AbsenceReasonDataService>();
            AbsencesPrintingService = App.Container.Resolve<AbsencesPrintingService>();
        }

        public bool StatsExpanded
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// The filter counts as visible unless every criterion is in its default state: no date
        /// range, no pupil, and empty excused, unit and reason lists. Any one deviation makes it
        /// visible.
        /// </summary>
        public bool IsFilterVisible => FilterCriteria != null &&
                (!FilterCriteria.FromDate.HasValue && !FilterCriteria.ToDate.HasValue &&
                 !FilterCriteria.PupilId.HasValue &&
                 (FilterCriteria.ExcusedTypes == null || !FilterCriteria.ExcusedTypes.Any()) &&
                 (FilterCriteria.AbsenceUnits == null || !FilterCriteria.AbsenceUnits.Any()) &&
                 (FilterCriteria.AbsenceReasons == null || !FilterCriteria.AbsenceReasons.Any())) == false;

        public DateTime CourseStartDate => Course.CourseStartDate.Date;

        /// <summary>
        /// Extends the end to the last second of the course's final day, so absences at any time
        /// that day still fall inside the range, e.g. an end at 14:00 becomes 23:59:59 of the same
        /// day.
        /// </summary>
        public DateTime CourseEndDate => Course.CourseEndDate.Date.AddDays(1).AddSeconds(-1);

        public ObservableCollection<string> AbsenceReasons
        {
            get => Get<ObservableCollection<string>>();
            set => Set(value);
        }

        public ObservableCollection<AbsenceItemViewModel> FilteredAbsences
        {
            get => Get<ObservableCollection<AbsenceItemViewModel>>();
            set => Set(value);
        }

        public ObservableCollection<AbsenceUnitItem> AbsenceUnits
        {
            get => Get<ObservableCollection<AbsenceUnitItem>>();
            set => Set(value);
        }

        public AbsenceItemViewModel SelectedAbsence
        {
            get => Get<AbsenceItemViewModel>();
            set
            {
                // Notifies a change of RemoveCommand only when the selection really changed, so
                // bindings re-read the command whose can-execute depends on SelectedAbsence.
                if (Set(value)) RaisePropertyChanged(nameof(RemoveCommand));
            }
        }

        public ObservableCollection<AbsenceUnitFilterItem> AbsenceFilterUnits
        {
            get => Get<ObservableCollection<AbsenceUnitFilterItem>>();
            set => Set(value);
        }

        public List<bool> ExcusedItems => excusedItems;

        public ObservableCollection<ExcusedModel> ExcusedFilterItems
        {
            get => Get<ObservableCollection<ExcusedModel>>();
            set => Set(value);
        }

        public AbsenceStatsViewModel Stats
        {
            get => Get<AbsenceStatsViewModel>();
            set => Set(value);
        }

        /// <summary>
        /// Plain field-backed property with no change notification; the view sets it so
        /// grid-related extension methods can reach the control.
        /// </summary>
        public GridControl GridControl
        {
            get => gridControl;
            set => gridControl = value;
        }

        public ObservableCollection<AbsenceItemViewModel> Absences
        {
            get => Get<ObservableCollection<AbsenceItemViewModel>>();
            set => Set(value);
        }

        public AbsenceFilterCriteria FilterCriteria
        {
            get => Get<AbsenceFilterCriteria>();
            set
            {
                // The result of Set is not checked, so every assignment, even of the same
                // instance, reruns the whole filter, notification and statistics sequence below.
                Set(value);
                if (value != null)
                {
                    // A criteria object without a course is bound to this course; one that already
                    // names a course keeps it. The object is changed in place after it is stored.
                    if (!value.CourseId.HasValue)
                    {
                        value.CourseId = CourseId;
                    }
                }

                // Order matters: the derived hook runs first, then bindings hear of the new filter
                // and pupil mode, and only then are the shown rows and statistics recomputed.
                OnFilterCriteriaChanged();
                RaisePropertyChanged(nameof(FilterCriteria));
                RaisePropertyChanged(nameof(IsSinglePupil));
                UpdateFilteredAbsences();
                this.UpdateStatisticsAsync();
            }
        }

        public object SelectedAbsenceFilterUnits
        {
            get => Get<object>();
            set => Set(value);
        }

        public object SelectedExcusedFilterItems
        {
            get => Get<object>();
            set => Set(value);
        }

        public object SelectedAbsenceReasonsFilterItems
        {
            get => Get<object>();
            set => Set(value);
        }

        public NewAbsenceRowViewModel NewAbsenceRowViewModel
        {
            get => Get<NewAbsenceRowViewModel>();
            protected set
            {
                if (Set(value))
                {
                    RaisePropertyChanged(nameof(IsNewRowVisible));
                }
            }
        }

        public bool IsNewRowVisible => NewAbsenceRowViewModel != null;

        public abstract bool IsSinglePupil { get; }

        /// <summary>
        /// Can-execute checks the current selection, not the command parameter passed to
        /// RemoveAbsence.
        /// </summary>
        public ICommand RemoveCommand
            => GetCommand<AbsenceItemViewModel>(RemoveAbsence,
                _ => SelectedAbsence != null, nameof(RemoveCommand));

        public ICommand AddCommand
            => GetCommand(() => ShowAddAbsenceRow(null),
                CanAddAbsence, nameof(AddCommand));

        public ICommand PrintCommand => GetCommand(PrintAbsences, nameof(PrintCommand));

        public ICommand ClearFiltersCommand => GetCommand(ClearFilters, nameof(ClearFiltersCommand));

        public ICommand AddIllnessAbsenceCommand => GetCommand(AddIllnessAbsence, CanAddIllnessAbsence,
            nameof(AddIllnessAbsenceCommand));

        public ICommand AddDelayAbsenceCommand => GetCommand(AddDelayAbsence, CanAddDelayAbsence,
            nameof(AddDelayAbsenceCommand));

        /// <summary>
        /// Clearing the filter runs the full filter pipeline once more before the handlers are
        /// removed.
        /// </summary>
        public void OnClosing()
        {
            ClearFilters();
            UnregisterEvents();
        }

        /// <summary>
        /// Only rows flagged as modified are saved, in a single Save call with their entities. The
        /// rows are marked saved only after Save returns, so if Save throws none of them is marked.
        /// An empty list is still passed to Save.
        /// </summary>
        public void SaveModifiedAbsences()
        {
            if (Absences == null) return;
            var modifiedAbsences = Absences.Where(x => x.IsModified).ToList();
            var modifiedEntities =
                modifiedAbsences.Select(absence => absence.Entity).ToList();
            AbsenceDataService.Save(modifiedEntities);
            foreach (var absence in modifiedAbsences)
            {
                absence.OnSaved();
            }
        }

        public void RefreshAbsences()
        {
            LoadAbsences();
            // The shown rows are rebuilt from the reloaded absences, as after every change of Absences.
            OnFilterCriteriaChanged();
            this.UpdateStatisticsAsync();
        }

        public abstract void UpdateAbsence(AbsenceItemViewModel absence);

        protected abstract void RemoveAbsence(AbsenceItemViewModel absence);

        protected virtual bool CanAddAbsence()
        {
            return true;
        }

        protected virtual bool CanAddIllnessAbsence()
        {
            return true;
        }

        protected virtual bool CanAddDelayAbsence()
        {
            return true;
        }

        protected abstract void ShowAddAbsenceRow(Absence absence);

        protected abstract void AddIllnessAbsence();

        protected abstract void AddDelayAbsence();

        /// <summary>
        /// Called by derived classes; the lookup lists and absences must exist before the filter is
        /// assigned, since that assignment filters Absences and updates statistics. Events are
        /// registered last, so no message is handled during setup.
        /// </summary>
        protected void Initialize()
        {
            this.UpdateStatisticsAsync(true);
            CreateAbsenceUnits();
            LoadAbsences();
            CreateExcusedFilterItems();
            LoadAbsenceReasons();
            FilterCriteria = AbsenceFilterExtension.NewAbsenceFilterCriteria();
            RegisterEvents();
        }

        protected abstract void LoadAbsences();

        protected abstract void OnFilterCriteriaChanged();

        /// <summary>
        /// Each registration here has a matching Unregister in UnregisterEvents; an override that
        /// adds registrations needs the matching removal there.
        /// </summary>
        protected virtual void RegisterEvents()
        {
            Messenger.Default.Register<AbsencesFilterUpdatedEvent>(this, OnAbsenceFilterUpdated);
            Messenger.Default.Register<AbsencesJumpEvent>(this, m => this.ScrollIntoCurrentAbsenceRow());
            // The statistics are recomputed after each handler has updated the absence lists.
            Messenger.Default.Register<AbsenceUpdatedEvent>(this, m => { OnAbsenceUpdated(m); this.UpdateStatisticsAsync(); });
            Messenger.Default.Register<AbsenceCreatedEvent>(this, m => { OnAbsenceCreated(m); this.UpdateStatisticsAsync(); });
            Messenger.Default.Register<AbsenceRemovedEvent>(this, m => { OnAbsenceRemoved(m); this.UpdateStatisticsAsync(); });
            // Setting the row to null also raises IsNewRowVisible through the property setter,
            // which hides the new-row editor.
            Messenger.Default.Register<CollapseNewAbsenceRowRequest>(this, m => NewAbsenceRowViewModel = null);
            Messenger.Default.Register<AbsenceReasonsChangedEvent>(this,
                m => UpdateNewAbsenceReasonsList());
        }

        protected abstract void OnAbsenceUpdated(AbsenceUpdatedEvent @event);

        protected abstract void OnAbsenceCreated(AbsenceCreatedEvent @event);

        protected abstract void OnAbsenceRemoved(AbsenceRemovedEvent @event);

        /// <summary>
        /// Unregisters by message type for this recipient, removing all handlers this instance
        /// added for each type.
        /// </summary>
        public virtual void UnregisterEvents()
        {
            Messenger.Default.Unregister<AbsencesFilterUpdatedEvent>(this);
            Messenger.Default.Unregister<AbsencesJumpEvent>(this);
            Messenger.Default.Unregister<AbsenceUpdatedEvent>(this);
            Messenger.Default.Unregister<AbsenceCreatedEvent>(this);
            Messenger.Default.Unregister<AbsenceRemovedEvent>(this);
            Messenger.Default.Unregister<CollapseNewAbsenceRowRequest>(this);
            Messenger.Default.Unregister<AbsenceReasonsChangedEvent>(this);
        }

        void OnAbsenceFilterUpdated(AbsencesFilterUpdatedEvent absenceTruancyFilterUpdated)
        {
            // Filter updates from other courses are ignored, so only this course's list and
            // statistics are recalculated.
            if (!absenceTruancyFilterUpdated.IsSameCourse(this)) return;
            UpdateFilteredAbsences();
            this.UpdateStatisticsAsync();
        }

        void CreateAbsenceUnits()
        {
            // The three units are listed in a fixed order, and the filter items below are derived
            // from them in the same order.
            AbsenceUnits = new ObservableCollection<AbsenceUnitItem>
            {
                AbsenceUnitExtension.AbsenceUnitItem(AbsenceUnit.Day),
                AbsenceUnitExtension.AbsenceUnitItem(AbsenceUnit.Session),
                AbsenceUnitExtension.AbsenceUnitItem(AbsenceUnit.Time)
            };

            AbsenceFilterUnits = AbsenceUnits.Select(AbsenceUnitExtension.AbsenceUnitFilterItem)
                .ToObservableCollection();
        }

        void CreateExcusedFilterItems()
        {
            ExcusedFilterItems = new ObservableCollection<ExcusedModel>
            {
                ExcusedModelExtension.ExcusedModel(true),
                ExcusedModelExtension.ExcusedModel(false)
            };
        }

        /// <summary>
        /// Empty or whitespace reasons are skipped. Otherwise the reason is trimmed and compared
        /// case-insensitively with the stored reasons, e.g. " Flu " matches a stored "flu" and
        /// nothing is saved. A new reason is saved as entered, untrimmed, and the broadcast event
        /// reaches UpdateNewAbsenceReasonsList on every registered instance.
        /// </summary>
        protected void UpdateAbsenceReason(AbsenceItemViewModel absence)
        {
            if (string.IsNullOrWhiteSpace(absence.Reason)) return;
            if (AbsenceReasonDataService.GetAbsenceReasons().Any(x =>
                x.ToLowerInvariant() == absence.Reason.Trim().ToLowerInvariant()))
                return;
            AbsenceReasonDataService.Save(absence.Reason);
            Messenger.Default.Send(new AbsenceReasonsChangedEvent());
        }

        /// <summary>
        /// The view model's reason list is always reloaded; the open new-row editor, if any,
        /// reloads its own list too.
        /// </summary>
        void UpdateNewAbsenceReasonsList()
        {
            LoadAbsenceReasons();
            if (NewAbsenceRowViewModel == null)
            {
                return;
            }

            NewAbsenceRowViewModel.LoadAbsenceReasons();
        }

        void LoadAbsenceReasons()
        {
            AbsenceReasons =
                AbsenceReasonDataService.GetAbsenceReasons().ToObservableCollection();
        }

        /// <summary>
        /// Passes the current criteria through the helper and reassigns the result, which reruns
        /// the filter, notifications and statistics through the FilterCriteria setter.
        /// </summary>
        public void RefreshFilter()
        {
            FilterCriteria =
                AbsenceFilterExtension.UpdatedAbsenceFilterCriteria(
                    FilterCriteria);
        }

        void UpdateFilteredAbsences()
        {
            // The filtered sequence is materialized and a new collection is assigned, so bindings
            // see a property change rather than item changes.
            FilteredAbsences = this.GetFilteredAbsences().ToList().ToAbsenceCollection();
        }

        /// <summary>
        /// Each preset starts from fresh criteria, so pupil, unit, excused and reason selections
        /// are dropped and only the preset date range applies.
        /// </summary>
        public void SetTodayFilter()
        {
            var updatedFilter =
                AbsenceFilterExtension.NewAbsenceFilterCriteria();
            updatedFilter.SetTodayFilter();
            FilterCriteria = updatedFilter;
        }

        public void SetWeekFilter()
        {
            var updatedFilter =
                AbsenceFilterExtension.NewAbsenceFilterCriteria();
            updatedFilter.SetWeekFilter();
            FilterCriteria = updatedFilter;
        }

        public void SetMonthFilter()
        {
            var updatedFilter =
                AbsenceFilterExtension.NewAbsenceFilterCriteria();
            updatedFilter.SetMonthFilter();
            FilterCriteria = updatedFilter;
        }

        public void SetSchoolYearFilter()
        {
            var updatedFilter =
                AbsenceFilterExtension.NewAbsenceFilterCriteria();
            // The school-year range is taken from the course entity rather than from
            // CourseStartDate and CourseEndDate.
            updatedFilter.SetSchoolYearFilter(Course.Course);
            FilterCriteria = updatedFilter;
        }

        public void ClearFilters()
        {
            FilterCriteria = AbsenceFilterExtension.NewAbsenceFilterCriteria();
        }

        /// <summary>
        /// PrintCommand does nothing unless a derived class overrides this method.
        /// </summary>
        protected virtual void PrintAbsences()
        {
        }
    }
}
