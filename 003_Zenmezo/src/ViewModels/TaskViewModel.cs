/*
 * Wraps a Task entity for editing in a workspace view, passing most properties straight through to
 * the entity. Course and Pupil are not stored separately: each getter looks up the entity's
 * CourseId or PupilId in a list built once from ZenmezoService, and each setter writes back only
 * the Id. Save writes the entity through a short-lived UnitOfWork only when IsModified is set.
 * RefreshItem reloads the entity by Id with a new UnitOfWork.
 */
using DevExpress.Mvvm.Native;
using Zenmezo.Extensions;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Services;
using Zenmezo.Views;
using Cyterix.Wpf.Mvvm.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Zenmezo.ViewModels
{
    public class TaskViewModel : EntityViewModelBase<Task>, IWorkspaceViewModel
    {
        private ObservableCollection<Pupil> _allPupils;
        private ObservableCollection<Course> _allCourses;

        private Course _course;
        private Pupil _pupil;

        private string _title;
        private Uri _icon;
        private ICommand _closeCommand;
        private ICommand _saveCommand;
        private bool _Closed;
        private IWorkspaceView _currentView;

        public TaskViewModel() : this(new Task())
        {
        }

        public TaskViewModel(Task task) : base(task)
        {
        }

        public Task Task => Entity;

        public DateTime? StartTime => Entity.StartTime;

        public int Status => Entity.Status;

        public DateTime? FinishTime => Entity.FinishTime;

        /// <summary>
        /// Among the setters here, only this one sets IsModified, so a change made only through
        /// Pupil, Course or CourseId is not written by Save unless IsModified is set elsewhere.
        /// </summary>
        public string Description
        {
            get => Entity.Description;
            set
            {
                if (Entity.Description == value)
                    return;

                IsModified = true;
                Entity.Description = value;
                RaisePropertyChanged();
            }
        }

        public List<CourseToPupil> AllCoursesToPupils => ZenmezoService.Instance.AllCoursesToPupils;

        /// <summary>
        /// The list is copied from the service on first access and kept, so later changes to the
        /// service's pupil list do not appear here.
        /// </summary>
        public ObservableCollection<Pupil> AllPupils =>
            _allPupils ?? (_allPupils = new ObservableCollection<Pupil>(ZenmezoService.Instance.AllPupils));

        public ObservableCollection<Pupil> Pupils
        {
            get
            {
                // With no course, or when Course.Id.IsNotEmpty() is false, every cached pupil is
                // offered; otherwise a new collection is built from the service on each read.
                if (Course == null || !Course.Id.IsNotEmpty())
                    return AllPupils;

                return new ObservableCollection<Pupil>(
                    ZenmezoService.Instance.PupilsFromCourse(Course)
                );
            }
        }

        public Pupil Pupil
        {
            get
            {
                // Returns null when PupilId is null or matches no cached pupil.
                Pupil p = AllPupils.FirstOrDefault(c => c.Id == Entity.PupilId);
                if (p != null)
                {
                    _pupil = p;
                    return p;
                }

                return null;
            }
            // Assigning null clears PupilId.
            set => Entity.PupilId = value?.Id;
        }

        public string PupilDisplayName => Pupil != null ? Pupil.ToString() : string.Empty;

        public ObservableCollection<Course> AllCourses
        {
            get
            {
                return _allCourses ??
                       (_allCourses =
                           new ObservableCollection<Course>(ZenmezoService.Instance.AllCourses));
            }
        }

        public Course Course
        {
            get
            {
                // Lookup is against the AllCourses snapshot, so a course added to the service
                // after first access resolves to null here.
                Course c = AllCourses.FirstOrDefault(x => x.Id == Entity.CourseId);
                if (c != null)
                {
                    _course = c;
                    return c;
                }

                return null;
            }
            set => Entity.CourseId = value?.Id;
        }

        public Guid? CourseId
        {
            get => Entity.CourseId;
            set => Entity.CourseId = value;
        }

        public string CourseDisplayName => Course != null ? Course.Name : string.Empty;

        public Guid? OriginalCourseId => Entity.OriginalCourseId;

        public bool IsOverdue
        {
            get
            {
                // A task with no FinishTime always counts as overdue.
                if (!FinishTime.HasValue)
                    return true;

                // Only the date part is compared: a FinishTime of yesterday with Status 1 gives
                // true, the same date with Status 2 gives false, and a FinishTime of today is
                // never overdue by this rule.
                if (FinishTime.Value.Date < DateTime.Today && (Status == 0 || Status == 1))
                    return true;

                return false;
            }
        }

        public string Title
        {
            get => _title;
            private set => _title = value;
        }

        public Uri Icon
        {
            get => _icon;
            private set => _icon = value;
        }

        public ICommand CloseCommand
        {
            get => _closeCommand;
            private set => _closeCommand = value;
        }

        public ICommand SaveCommand
        {
            get => _saveCommand;
            private set => _saveCommand = value;
        }

        public DevExpress.Mvvm.DelegateCommand<IWorkspaceView> PrintCommand => null;

        public bool Closed
        {
            get => _Closed;
            set => _Closed = value;
        }

        public IWorkspaceView CurrentView
        {
            get => _currentView;
            set => _currentView = value;
        }

        public Guid Id => Entity.Id;

        public override void Save()
        {
            if (IsModified)
            {
                // A new UnitOfWork is created and disposed for each save.
                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    var repository = unitOfWork.TaskRepository;
                    repository.Save(Entity);
                }

                // Cleared only after repository.Save returns, so if it throws, the flag stays set
                // and a later Save tries again.
                IsModified = false;
            }
        }

        public override void RefreshItem()
        {
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                var repository = unitOfWork.TaskRepository;
                // Task.Id is read before Entity is replaced; if no stored task has that Id,
                // FirstOrDefault returns null and Entity becomes null.
                Entity = repository.GetAll().FirstOrDefault(x => x.Id == Task.Id);
            }
        }
    }
}
