/*
 * Wraps a Note entity for WPF binding inside a workspace, exposing its fields as properties and
 * reading pupil, course and evaluation lists from the shared ZenmezoService.Instance. Setters for
 * Comment, Tag and the two evaluation properties write into Entity, set IsModified and raise
 * change notification, while the id properties write through without either. Save persists Entity
 * through a fresh UnitOfWork and clears IsModified. RefreshItem swaps in a reloaded entity, so
 * edits not yet saved are dropped if it runs first. Evaluation can be set either as the enum or as
 * an item id, and both paths change the same Entity.Evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.ViewModels.Wrappers;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.Views;
using Zenmezo.Extensions;

namespace Zenmezo.ViewModels
{
    public class NoteViewModel :  EntityViewModelBase<Note>, IWorkspaceViewModel
    {
        #region Konstruktor
        public NoteViewModel(Note note) : base(note)
        {
        }

        #endregion

        #region Věci, co se tahají z modelu pro binding, např ID

        /// <summary>
        /// Exposes the wrapped entity itself, so changes made through it skip IsModified and
        /// change notification.
        /// </summary>
        public Note Note
        {
            get { return Entity; }
        }

        public DateTime? Date
        {
            get { return Entity.Date; }
        }

        public string Comment
        {
            get { return Entity.Comment; }
            set
            {
                // An equal value returns early, so rebinding the same text neither flags the note
                // as modified nor raises notification.
                if (Entity.Comment == value)
                    return;
                // IsModified marks pending edits; it is set before the change and cleared only by
                // a valid Save.
                IsModified = true;
                Entity.Comment = value;
                IsModified = true; RaisePropertyChanged(nameof(Comment));
            }
        }

        public string Tag
        {
            get { return Entity.Tag; }
            set
            {
                if (Entity.Tag == value)
                    return;
                IsModified = true;
                Entity.Tag = value;
                IsModified = true; RaisePropertyChanged(nameof(Tag));
            }
        }

        public Evaluation? CurrentEvaluation
        {
            get { return Entity.Evaluation; }
            set
            {
                if (Entity.Evaluation == value)
                    return;
                IsModified = true;
                Entity.Evaluation = value;
                IsModified = true; RaisePropertyChanged(nameof(CurrentEvaluationItemId));
            }
        }
        public Guid Id
        {
            get { return Entity.Id; }
        }
        /// <summary>
        /// Projects the nullable Evaluation enum to its integer value for binding against
        /// evaluation items by id; a missing evaluation or a null Entity both read as 0.
        /// </summary>
        public int CurrentEvaluationItemId
        {
            get
            {
                if (Entity != null)
                {
                    if (CurrentEvaluation.HasValue) { return (int)CurrentEvaluation.Value; }
                        
                }
                return 0;
            }
            set
            {
                
                // Compares against the current projected id, so setting 0 while no evaluation is
                // set returns without flagging a change.
                if (CurrentEvaluationItemId == value)
                    return;
                IsModified = true;
                // SingleOrDefault throws if two evaluation items share the id. When none matches,
                // Entity.Evaluation is left as it was, yet the note is still flagged modified and
                // both evaluation properties are notified.
                var item = ZenmezoService.Instance.AllEvaluationItems.SingleOrDefault(x => x.Id == value);
                if (item != null)
                {
                    Entity.Evaluation = item.Evaluation;
                }
                IsModified = true; RaisePropertyChanged(nameof(CurrentEvaluation));
                IsModified = true; RaisePropertyChanged(nameof(CurrentEvaluationItemId));
            }
        }

        public List<Pupil> AllPupils
        {
            get
            {
                return ZenmezoService.Instance.AllPupils;
            }
        }

        public List<Course> AllCourses
        {
            get
            {
                return ZenmezoService.Instance.AllCourses;
            }
        }

        public List<CourseToPupil> AllCoursesToPupils
        {
            get
            {
                return ZenmezoService.Instance.AllCoursesToPupils;
            }
        }

        /// <summary>
        /// Candidate pupils for the note: when a non-empty CourseId is set, only the active pupils
        /// of that course come from the service; otherwise every pupil from AllPupils is returned.
        /// </summary>
        public List<Pupil> Pupils
        {
            get
            {
                if (CourseId != null && CourseId.Value.IsNotEmpty())
                {
                    return ZenmezoService.Instance.ActivePupilsFromCourse(CourseId.Value);
                }
                return AllPupils;
            }
        }

        public Guid? PupilId
        {
            get
            {
                return Entity.PupilId;
            }
            set { Entity.PupilId = value; }
        }
        /// <summary>
        /// Changing CourseId changes what Pupils returns, but no notification for Pupils is raised
        /// here.
        /// </summary>
        public Guid? CourseId
        {
            get
            {
                return Entity.CourseId;
            }
            set { Entity.CourseId = value; }
        }
        public Guid? OriginalCourseId
        {
            get
            {
                return Entity.OriginalCourseId;
            }
            set { Entity.OriginalCourseId = value; }
        }

        #endregion

        #region Ostatní propriety

        private string _title;
        public string Title
        {
            get { return _title; }
            private set { _title = value; }
        }

        private Uri _icon;
        public Uri Icon
        {
            get { return _icon; }
            private set { _icon = value; }
        }

        public ICommand CloseCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }
        public DevExpress.Mvvm.DelegateCommand<IWorkspaceView> PrintCommand => null;

        public bool Closed { get; set; }

        private IWorkspaceView _currentView;
        public IWorkspaceView CurrentView
        {
            get { return _currentView; }
            set { _currentView = value; }
        }

        #endregion
        #region Metody
        public override void Save()
        {
            // An invalid note is not written, and IsModified stays true so the edit remains
            // pending.
            if (IsValid)
            {
                // Each save opens and disposes its own UnitOfWork, so nothing is held open between
                // saves.
                using (var unitOfWork = new UnitOfWork())
                {
                    unitOfWork.NoteRepository.Save(Entity);
                }
                IsModified = false;
            }
        }

        public override void RefreshItem()
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // Note.Id is read from the current entity before it is replaced; if no stored note
                // has that Id, FirstOrDefault yields null and Entity becomes null, which the
                // CurrentEvaluationItemId getter tolerates.
                Entity =
                    unitOfWork.NoteRepository.GetAll().FirstOrDefault(cp => cp.Id == Note.Id);
            }
        }
        #endregion
    }

}
