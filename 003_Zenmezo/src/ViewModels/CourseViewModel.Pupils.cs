/*
 * Loads and presents the pupils and teachers of a course, along with the course's name,
 * school-year dates, certification item configs and pupil counts. Pupil and teacher lists and
 * certification configs are queried once through a UnitOfWork and cached. A RefreshMessage from
 * this view model clears the caches and rebuilds the list. The pupils are shown through a sorted,
 * filtered ListCollectionView. Switching the current pupil saves and deactivates the old one
 * before the new one is activated and subscribed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.Utils;
using Zenmezo.Utils.Marks;
using log4net;

namespace Zenmezo.ViewModels;

public partial class CourseViewModel : EntityViewModelBase<Course>, IWorkspaceViewModel
{
    private void OnRefreshMessage(RefreshMessage refreshMessage)
    {
        // Refresh messages sent by other instances are ignored, so only this course's caches are
        // cleared.
        if (refreshMessage.Sender != this) return;

        markSystemCache = null;
        certificationItemConfigCache = null;
        ResetPupils();

        RaisePropertyChanged(nameof(IsArchived));

        // A MarkSystemChangedMessage is sent only when a mark system is found and its type is
        // defined.
        var markSystemBase = ZenmezoService.Instance.GetMarkSystem(MarkSystemConfig.MarkSystemTypeId);
        if (markSystemBase == null) return;
        if (markSystemBase.MarkSystemTypeId != MarkSystemTypeIds.NotDefined)
            Messenger.Default.Send(new MarkSystemChangedMessage(markSystemBase.MarkSystemTypeId));
    }

    public string Name
    {
        get => Entity.Name;
        set
        {
            if (Equals(Entity.Name, value)) return;

            IsModified = true;
            Entity.Name = value;
            RaisePropertyChanged();

            // These dependent properties are re-raised together with Name so that bindings reading
            // them update.
            RaisePropertyChanged(nameof(SchoolYearDisplayName));
            RaisePropertyChanged(nameof(CourseStartDate));
            RaisePropertyChanged(nameof(CourseEndDate));
        }
    }

    public string SchoolYearDisplayName
    {
        get
        {
            if (Entity != null) return Entity.SchoolYearDisplayName;
            return string.Empty;
        }
    }

    public int CurrentSchoolYear
    {
        get
        {
            // The result comes from the override if one is set, otherwise from the year of the
            // school year's first day, otherwise from today's year. For example, a first day in
            // year N gives N.
            if (currentSchoolYearOverride.HasValue) return currentSchoolYearOverride.Value;
            if (Entity.FirstDayOfSchoolYear != DateTime.MinValue) return Entity.FirstDayOfSchoolYear.Year;
            return DateTime.Today.Year;
        }
        set
        {
            if (currentSchoolYearOverride == value) return;
            currentSchoolYearOverride = value;
            RaisePropertyChanged(nameof(CurrentSchoolYear));
        }
    }

    public DateTime CourseStartDate => Entity.FirstDayOfSchoolYear;

    public DateTime CourseEndDate => Entity.LastDayOfSchoolYear;

    public List<CertificationItemConfig> CertificationItemConfigs
    {
        get
        {
            // The list stays cached until OnRefreshMessage sets it to null. It is queried with the
            // mark system type id current at that first read.
            if (certificationItemConfigCache != null) return certificationItemConfigCache;

            using var unitOfWork = new UnitOfWork();
            certificationItemConfigCache = unitOfWork.CourseRepository.GetCertificationItemConfigs(Entity, MarkSystemConfig.MarkSystemTypeId).ToList();

            return certificationItemConfigCache;
        }
    }

    public ObservableCollection<PupilViewModel> Pupils
    {
        get
        {
            // The list is loaded on first read and again on the next read after ResetPupils sets
            // the field to null. Each entity is wrapped by CreatePupilViewModel.
            if (pupils == null)
            {
                var list = new UnitOfWork().PupilRepository.GetPupilsOfCourse(Entity.Id);
                pupils = new ObservableCollection<PupilViewModel>(
                    list.Select(CreatePupilViewModel));
            }

            return pupils;
        }
    }

    /// <summary>
    /// True until the pupil list has been loaded.
    /// </summary>
    public bool IsLoading => pupils == null;

    /// <summary>
    /// Every read builds a new list of the checked pupils. Archived pupils are included because no
    /// filter applies here.
    /// </summary>
    public List<PupilViewModel> SelectedPupils => Pupils.Where(p => p.IsChecked).ToList();

    public bool ShowArchivedPupils
    {
        // This value is stored in showArchivedPupils. Changing it rebuilds the pupil list and its
        // sorted view.
        get => showArchivedPupils;
        set
        {
            if (showArchivedPupils == value) return;

            showArchivedPupils = value;
            RaisePropertyChanged(nameof(ShowArchivedPupils));
            ResetPupils();
        }
    }

    /// <summary>
    /// Reading this loads the pupil list if it is not loaded yet.
    /// </summary>
    public bool HasArchivedPupils => Pupils.Any(p => p.IsArchived);

    private void ResetPupils()
    {
        // The current pupil is kept before the list is dropped and assigned back afterwards; the
        // rebuilt list holds a new instance of it, so it is matched by its entity's id when left.
        var selectedPupil = CurrentPupilViewModel;

        pupils = null;
        RaisePropertyChanged(nameof(HasArchivedPupils));
        RaisePropertyChanged(nameof(Pupils));

        // When the kept instance is still the current one, the setter returns at its equality
        // check.
        CurrentPupilViewModel = selectedPupil;

        RaisePropertyChanged(nameof(SortedPupils));

        // SortedPupils builds a new view on every read, so this check and this call each act on a
        // separate instance.
        if (SortedPupils != null)
            SortedPupils.Refresh();
    }

    public void SelectPupil(PupilViewModel? currentItem = null)
    {
        // The passed pupil is replaced by the instance in the current list with the same entity
        // id, or by null if that id is gone.
        if (currentItem != null)
            currentItem = Pupils.FirstOrDefault(v => v.Entity.Id == currentItem.Entity.Id);

        // If no match was found, the first pupil in sorted and filtered order is chosen. With an
        // empty view the current pupil becomes null.
        if (currentItem == null)
            if (SortedPupils.Count > 0)
                currentItem = SortedPupils.GetItemAt(0) as PupilViewModel;

        CurrentPupilViewModel = currentItem;
    }

    public ListCollectionView SortedPupils
    {
        get
        {
            // Each read builds a new view over Pupils, so sort and filter settings are applied
            // again each time.
            var sortedPupilList = new ListCollectionView(Pupils);

            // Each setting must parse as a ListSortDirection name. If it doesn't, that key is
            // skipped. If only the second one parses, Name becomes the sole sort key.
            if (Enum.TryParse(Properties.Settings.Default.SortPupilsBy, out ListSortDirection result))
                sortedPupilList.SortDescriptions.Add(new SortDescription(nameof(PupilViewModel.LastName), result));

            if (Enum.TryParse(Properties.Settings.Default.SegundoSortPupilsBy, out ListSortDirection result2))
                sortedPupilList.SortDescriptions.Add(new SortDescription(nameof(PupilViewModel.Name), result2));

            // Archived pupils are hidden from the view only. Pupils and the totals still hold
            // them.
            if (ShowArchivedPupils == false)
                sortedPupilList.Filter = IsPupilVisible;

            return sortedPupilList;
        }
    }

    private bool IsPupilVisible(object item)
    {
        // Items that are not PupilViewModel pass the filter.
        if (item is PupilViewModel pupilVm)
            if (pupilVm.IsArchived)
                return false;

        return true;
    }

    /// <summary>
    /// The first teacher is taken in the order the repository returns them. A "no course" entity
    /// has no main teacher.
    /// </summary>
    public TeacherViewModel? MainTeacher => Entity.IsNoCourse ? null : Teachers.FirstOrDefault();

    public PupilViewModel? CurrentPupilViewModel
    {
        get => activePupil;
        set
        {
            if (activePupil == value) return;

            // The pupil left is saved with its absences before its absence view model is dropped,
            // unless it has left the list (a deleted pupil).
            if (activePupil != null)
            {
                // When the list has been dropped (pupils is null), the null-conditional yields
                // null, which is not false, so the pupil is still saved.
                if (pupils?.Any(p => p.Entity.Id == activePupil.Entity.Id) != false)
                {
                    activePupil.AbsencesViewModel?.SaveModifiedAbsences();
                    activePupil.Save();
                }
                // The old pupil is unhooked so that its messages and property changes no longer
                // reach this view model.
                activePupil.OnDeactivated();
                activePupil.UnsubscribeMessages();
                activePupil.PropertyChanged -= OnCurrentPupilPropertyChanged;
            }

            activePupil = value;
            if (activePupil != null) activePupil.OnActivated();
            if (activePupil != null)
            {
                activePupil.SubscribeMessages();
                activePupil.PropertyChanged += OnCurrentPupilPropertyChanged;
            }
            RaisePropertyChanged(nameof(CurrentPupilViewModel));
            RaisePropertyChanged(nameof(SelectedPupils));
            RefreshCommandStates();
        }
    }

    internal void OnCurrentPupilPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only changes to the check state or the tab index can alter command availability. Other
        // property changes are ignored.
        if (e.PropertyName == nameof(PupilViewModel.IsChecked) || e.PropertyName == nameof(PupilViewModel.CurrentTabIndex))
            RefreshCommandStates();
    }

    public ObservableCollection<TeacherViewModel> Teachers
    {
        // Teachers are queried on the first read and kept, so the cards' edits stay in the list
        // that Save writes; RefreshData clears it.
        get
        {
            if (teachers != null) return teachers;

            using (var uow = new UnitOfWork())
            {
                // All teachers are loaded and then filtered in memory by IsCourseTeacher.
                var repo = uow.TeacherRepository.GetAll()
                    .Where(IsCourseTeacher).Select(t => new TeacherViewModel(t));

                teachers = new ObservableCollection<TeacherViewModel>(repo);
            }

            return teachers;
        }
    }

    public int TotalPupils
    {
        get
        {
            // Archived pupils are excluded. Pupils never returns null, so the 0 branch is not
            // reached.
            if (Pupils != null)
                return Pupils.Count(p => p.IsArchived == false);
            return 0;
        }
    }

    public int TotalMale
    {
        get
        {
            // Pupils whose gender is neither Male nor Female are counted in neither total, so the
            // two totals can add up to less than TotalPupils.
            if (Pupils != null)
                return Pupils.Count(p => p.Entity.Gender == Gender.Male && p.IsArchived == false);
            return 0;
        }
    }

    public int TotalFemale
    {
        get
        {
            if (Pupils != null)
                return Pupils.Count(p => p.Entity.Gender == Gender.Female && p.IsArchived == false);
            return 0;
        }
    }

    /// <summary>
    /// Only a value of true counts as archived.
    /// </summary>
    public bool IsArchived => Entity.IsArchived == true;

    /// <summary>
    /// The two visibilities are complementary: exactly one of them is Visible for any entity.
    /// </summary>
    public Visibility NoCourseVisibility => Entity.IsNoCourse ? Visibility.Visible : Visibility.Collapsed;
    public Visibility NormalCourseVisibility => !Entity.IsNoCourse ? Visibility.Visible : Visibility.Collapsed;
}
