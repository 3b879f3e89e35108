using System;
using System.Linq;
using System.Windows;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.Messages;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.Reports;
using ReportEngine = Zenmezo.Reports.ReportEngine;

namespace Zenmezo.ViewModels.Marks
{
    public partial class TestSetWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so the user only ever sees
        /// one message per attempt. Returning false leaves the dialog open with nothing saved.
        /// </summary>
        private bool Validate()
        {
            if (SelectedSubjectArea == null || SelectedSubjectArea.Id == Guid.Empty)
            {
                // A missing subject area blocks saving only when there are subject areas to choose
                // from. With an empty list, saving goes on without one.
                if (SubjectAreas.Any())
                {
                    DXMessageBox.Show(View, Global.SubjectAreaMissing, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(TestSetName))
            {
                DXMessageBox.Show(View, Global.TestSetNameMissing, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                return false;
            }

            // A scale entry without a mark blocks saving only when the mark scale is used.
            if (MarksScaleManagerViewModel.MarkItems?.Base != null && MarksScaleManagerViewModel.MarkItems.Base.Any(x => x.Mark == null))
            {
                if (IsMarksScaleManagerUsed)
                {
                    DXMessageBox.Show(View, Global.MarkScaleIncomplete, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window);
                    return false;
                }
            }

            // A date the editor flags as invalid always stops the save here, whatever the message
            // text says.
            if (View.DateEdit.HasValidationError)
            {
                DXMessageBox.Show(View, Global.InvalidTestSetDate, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                return false;
            }

            return true;
        }

        private void PrintMarksWorkReport()
        {
            // The report is built only when the course and the test set's subject are present.
            // Otherwise nothing happens and nothing is shown.
            if (courseViewModel != null)
            {
                if (SelectedSubject != null)
                {
                    ReportEngine reportEngine = new ReportEngine();
                    MarksWorkReport report = new MarksWorkReport(courseViewModel, this);
                    reportEngine.Print(report, true);
                }
            }
        }

        private void Save()
        {
            if (Validate() == false)
            {
                return;
            }
            // The test items are read through TestItemViewModels, which loads them if needed, so
            // the emptiness check below sees the current rows.
            // With no test items the user chooses between deleting this test set and cancelling.
            // Choosing Yes still runs SaveTestItems below, so removed marks are deleted too.
            if (TestItemViewModels.Any() == false)
            {
                if (System.Windows.MessageBox.Show(Global.NoTestItemsDeleteTestSet + " \"" + testSet.Name + "\"?", Global.SaveTestSet, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    using (UnitOfWork unitOfWork = UnitOfWorkFactory.Create())
                    {
                        unitOfWork.TestSetRepository.Delete(testSet);
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                SaveTestSet();
            }

            // Marks are saved after the test set, so new items can take the set's Id.
            SaveTestItems();

            if (View != null)
            {
                View.DialogResult = true;
                View.Close();
            }

            // Other views are told to refresh only after a save that got this far. A cancel or a
            // failed validation returns earlier and sends nothing.
            Messenger.Default.Send(new RefreshMarksMessage());
        }

        private void SaveTestSet()
        {
            // The header fields are copied from the dialog for new and stored test sets alike. The
            // mark scale in use is saved first, edited or not, so the test set takes its id; without
            // the scale the test set keeps none. SubjectAreaId becomes null when nothing is selected.
            testSet.CourseId = course.Id;
            testSet.Name = TestSetName;
            testSet.Weight = (int)TestSetWeight;
            testSet.Comment = TestSetComment;
            testSet.Date = TestSetDate;
            MarksScaleManagerViewModel.IsDirty |= IsMarksScaleManagerUsed;
            MarksScaleManagerViewModel.SaveMarkScale();
            if (!IsMarksScaleManagerUsed)
                testSet.MarkScaleId = null;
            testSet.SubjectAreaId = SelectedSubjectArea != null ? SelectedSubjectArea.Id : (Guid?)null;

            using (UnitOfWork unitOfWork = UnitOfWorkFactory.Create())
            {
                unitOfWork.TestSetRepository.Save(testSet);
            }
        }

        private void SaveTestItems()
        {
            // Only rows with IsEmpty false are written. Empty rows are skipped, not deleted.
            if (TestItemViewModels.Any(x => x.IsEmpty == false))
            {
                using (UnitOfWork uow = UnitOfWorkFactory.Create())
                {
                    // ToList takes a snapshot of the filtered rows before the writes start.
                    foreach (TestItemViewModel item in TestItemViewModels.Where(x => x.IsEmpty == false).ToList())
                    {
                        TestItem testItemSet = item.GetTestItem();
                        testItemSet.TestSetId = testSet.Id;
                        if (item.PupilViewModel != null)
                        {
                            // PupilId is left as it is when the row has no pupil view model.
                            testItemSet.PupilId = item.PupilViewModel.Pupil.Id;
                        }

                        uow.TestItemRepository.Save(testItemSet);
                    }
                }
            }

            // Removed rows are deleted in a separate unit of work after the inserts and updates.
            if (removedItems.Count > 0)
            {
                using (UnitOfWork uow = UnitOfWorkFactory.Create())
                {
                    foreach (TestItemViewModel item in removedItems)
                    {
                        uow.TestItemRepository.Delete(item.GetTestItem());
                    }
                }
            }
        }

        private void ConfirmClose()
        {
            if (View != null)
            {
                // The prompt appears for every new test set and for any edited mark. Choosing No
                // closes the dialog without saving.
                if (testSet.Id == Guid.Empty || TestItemViewModels.Any(x => x.IsDirty))
                {
                    if (DXMessageBox.Show(View, Global.SaveTestSetChanges, Global.CloseTestSet, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
                    {
                        // If Save fails validation, the dialog stays open.
                        Save();
                        return;
                    }
                }
                View.DialogResult = false;
                View.Close();
            }
        }
    }
}
