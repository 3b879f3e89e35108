/*
 * Runs the course screen's command guards and the background-worker handlers that archive or
 * delete the selected pupils. Each guard passes its check through IsAllowed, so a read-only course
 * blocks every command. The DoWork handlers write each selected pupil through one UnitOfWork and
 * keep the ZenmezoService caches in step. The matching completed handlers then clear the active
 * pupil, reload the pupil list and send EndWaitingContext.
 */
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using Singletons;
using Cyterix.Wpf.Mvvm.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Zenmezo.ViewModels
{
    public partial class CourseViewModel: EntityViewModelBase<Course>, IWorkspaceViewModel
    {
        #region Methods

        /// <summary>
        /// When the course has no pupils the answer is true; with, say, three pupils listed, it is
        /// true only if one is selected.
        /// </summary>
        private bool IsPupilAssignmentAllowed()
        {
            if (Pupils.Count > 0)
            {
                return HasSelectedPupil();
            }

            return true;
        }

        /// <summary>
        /// Nothing is allowed while the course is read-only.
        /// </summary>
        private bool IsAllowed(bool canExecute)
        {
            return !IsReadOnly && canExecute;
        }

        /// <summary>
        /// Adding a pupil follows CanEdit and is still refused while the course is read-only.
        /// </summary>
        private bool CanAddPupil()
        {
            return IsAllowed(CanEdit());
        }

        private bool IsSubjectOfCourse(Subject subject)
        {
            return subject.CourseId == Entity.Id;
        }

        private bool IsSubjectNotOfCourse(Subject subject)
        {
            return subject.CourseId == Entity.Id;
        }

        private bool CanEditCourse()
        {
            return IsAllowed(CanEditCurrentTab());
        }

        /// <summary>
        /// Deleting the course follows CanRemoveSelected, under the same read-only rule.
        /// </summary>
        private bool CanDeleteCourse()
        {
            return IsAllowed(CanRemoveSelected());
        }

        /// <summary>
        /// The current pupil's note and task filters are cleared before they are applied again, so
        /// both lists are rebuilt unfiltered.
        /// </summary>
        private void ResetPupilsAndFilters()
        {
            ResetPupils();
            base.RaisePropertyChanged();
            if (CurrentPupilViewModel != null)
            {
                CurrentPupilViewModel.ClearFilterForNotes();
                CurrentPupilViewModel.ClearFilterForTasks();
                CurrentPupilViewModel.ApplyNoteFilter();
                CurrentPupilViewModel.ApplyTaskFilter();
            }
        }

        #endregion

        #region ArchivePupils
        /// <summary>
        /// This handler is the worker's DoWork, so it runs off the UI thread. When SelectedPupils
        /// is null, nothing is archived.
        /// </summary>
        void ArchivePupilsInBackground(object sender, DoWorkEventArgs e)
        {
            using (UnitOfWork uof = new UnitOfWork())
            {

                if (this.SelectedPupils != null)
                {
                    foreach (var vPupil in SelectedPupils)
                    {
                        uof.PupilRepository.ArchivePupilFromCourse(vPupil.Pupil, Entity);
                        // Every cached link row for this pupil and course gets the archive date, so
                        // duplicate rows all carry the same date.
                        ZenmezoService.Instance.AllCoursesToPupils.Where(x => x.PupilId == vPupil.Pupil.Id && x.CourseId == Entity.Id).ToList().ForEach(x => x.ArchiveDate = DateTime.UtcNow);
                        // The pupil's view model raises its archived change so views bound to it
                        // can update.
                        vPupil.RaiseIsArchivedChanged();
                    }
                }
            }
        }
        /// <summary>
        /// This is the completed handler, which runs after all selected pupils are archived.
        /// ZenmezoServiceActiveItemsChanged tells other listeners that the set of active items
        /// changed.
        /// </summary>
        void OnArchivePupilsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            activePupil = null;
            ResetPupils();
            base.RaisePropertyChanged();
            if (Pupils != null)
            {
                RaisePropertyChanged(nameof(Pupils));
            }
            Messenger.Default.Send(new EndWaitingContext());
            Messenger.Default.Send(new ZenmezoServiceActiveItemsChanged());
        }
        #endregion

        #region DeletePupils
        void DeletePupilsInBackground(object sender, DoWorkEventArgs e)
        {
            using (UnitOfWork uof = new UnitOfWork())
            {
                if (this.SelectedPupils != null)
                {
                    foreach (var vPupil in SelectedPupils)
                    {
                        // Seating is saved through the same unit of work before the pupil is
                        // deleted.
                        SeatingPlannerVM?.SavePupilSeating(vPupil, uof);
                        uof.PupilRepository.DeletePupil(vPupil.Pupil, Entity);
                        // Only this course's link rows are dropped from the cache.
                        ZenmezoService.Instance.AllCoursesToPupils.RemoveAll(x => x.PupilId == vPupil.Pupil.Id && x.CourseId == Entity.Id);
                        // The pupil leaves AllPupils only when no link row to any course remains.
                        // A pupil who is also in a second course stays cached.
                        if (ZenmezoService.Instance.AllCoursesToPupils.All(x => x.PupilId != vPupil.Pupil.Id))
                        {
                            ZenmezoService.Instance.AllPupils.Remove(vPupil.Pupil);
                        }
                        if (this.Pupils != null)
                        {
                            // The list is bound on the UI thread, so it is changed there.
                            System.Windows.Application.Current.Dispatcher.Invoke(() => this.Pupils.Remove(vPupil));
                        }
                    }
                }
            }
        }
        void OnDeletePupilsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Same reset order as after archiving, but other screens are not told that active items
            // changed.
            activePupil = null;
            ResetPupils();
            base.RaisePropertyChanged();
            Messenger.Default.Send(new EndWaitingContext());
        }
        #endregion
    }
}
