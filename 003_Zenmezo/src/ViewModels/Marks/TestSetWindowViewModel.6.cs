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
            if (SelectedTeacher == null || SelectedTeacher.Id == Guid.Empty)
            {
                var result = DXMessageBox.Show(View, "Невозможно продолжить операцию!", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                return false;
            }

            // The course is only checked when a change of course is required, so an empty course
            // is accepted otherwise.
            if (IsCourseChangeRequired)
            {
                // Although this message asks a question, it offers only OK and the method returns
                // false whatever is clicked.
                if (SelectedCourse == null || SelectedCourse.Id == Guid.Empty)
                {
                    var mbr = DXMessageBox.Show(View, "Потребуется изменить класс и предмет для перемещения класса в существующий учебный план.\r\nПродолжить операцию?", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window);
                    return false;
                }
            }

            if (SelectedSubjectArea == null || SelectedSubjectArea.Id == Guid.Empty)
            {
                // A missing subject area blocks saving only when there are subject areas to choose
                // from. With an empty list, saving goes on without one.
                if (SubjectAreas.Any())
                {
                    var result = DXMessageBox.Show(View, "Невозможно продолжить операцию!", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                    return false;
                }
            }

            if (string.IsNullOrWhiteSpace(TestSetName))
            {
                DXMessageBox.Show(View, "Введите наименование работы!", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                return false;
            }

            // A scale entry without a value blocks saving only when a mark scale is required.
            if (marksScaleManager.SelectedScale.Items.Any(x => x.Value == null))
            {
                if (IsMarkScaleRequired)
                {
                    var result = DXMessageBox.Show(View, "Шкала отметок не заполнена! Продолжить операцию?", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window);
                    return false;
                }
            }

            // A date the editor flags as invalid always stops the save here, whatever the message
            // text says.
            if (View.DateEdit.HasValidationError)
            {
                var result = DXMessageBox.Show(View, "Неверный формат даты! Будет выставлена текущая дата.\r\nПродолжить операцию?", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                return false;
            }

            return true;
        }

        private void PrintMarksWorkReport()
        {
            // The report is built only when the course, its class and subject, the class's subject
            // area and that area's TestMarkVisible are all present. Otherwise nothing happens and
            // nothing is shown.
            if (courseViewModel != null)
            {
                if (courseViewModel.Class != null && courseViewModel.Subject != null)
                {
                    if (courseViewModel.Class.SubjectArea != null)
                    {
                        if (courseViewModel.Class.SubjectArea.TestMarkVisible != null)
                        {
                            ReportEngine reportEngine = new ReportEngine();
                            MarksWorkReport report = new MarksWorkReport(courseViewModel, this);
                            reportEngine.Print(report, true);
                        }
                    }
                }
            }
        }

        private void Save()
        {
            if (Validate() == false)
            {
                return;
            }
            // Test items are refreshed first so that the emptiness check below sees the current
            // rows.
            RefreshTestItems();
            // With no test items the user chooses between deleting this test set and cancelling.
            // Choosing Yes still runs SaveTestItems below, so removed marks are deleted too.
            if (testItems.Any() == false)
            {
                if (System.Windows.MessageBox.Show("Отсутствуют сохранённые данные в колонке" + Environment.NewLine + "Перейти в режим ввода новых данных для работы \"" + testSet.Name + "\"?\r\n(Если такие работы существуют, то режим ввода новых данных в работу не доступен)", "Сохранение данных", MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    using (UnitOfWork unitOfWork = DataBaseHelper.CreateUnitOfWork())
                    {
                        unitOfWork.TestSetRepository.TestSetDelete(testSet);
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // SaveTestSet writes only in new mode, so an existing test set's fields are not
                // updated here.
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
            MessengerExtensions.Send<RefreshMarksMessage>(Messenger.Default, new RefreshMarksMessage());
        }

        private void SaveTestSet()
        {
            if (IsNewMode)
            {
                // The header fields are copied from the dialog only when creating. TeacherId and
                // SubjectAreaId become null when nothing is selected.
                testSet.CourseId = course.Id;
                testSet.Name = TestSetName;
                testSet.Weight = Weight;
                testSet.TestCritery = (int)TestCritery;
                testSet.Date = Date;
                testSet.TeacherId = SelectedTeacher != null ? SelectedTeacher.Id : (Guid?)null;
                testSet.SubjectAreaId = SelectedSubjectArea != null ? SelectedSubjectArea.Id : (Guid?)null;

                using (UnitOfWork unitOfWork = DataBaseHelper.CreateUnitOfWork())
                {
                    unitOfWork.TestSetRepository.TestSetInsertOrUpdate(testSet);
                }
            }
        }

        private void SaveTestItems()
        {
            // Only rows with IsEmpty false are written. Empty rows are skipped, not deleted.
            if (TestItems.Any(x => x.IsEmpty == false))
            {
                using (UnitOfWork uow = DataBaseHelper.CreateUnitOfWork())
                {
                    // ToList takes a snapshot of the filtered rows before the writes start.
                    foreach (TestItemViewModel item in TestItems.Where(x => x.IsEmpty == false).ToList())
                    {
                        TestItem testItemSet = item.GetTestItem();
                        testItemSet.TestSetId = testSet.Id;
                        testItemSet.Ord = item.Ord;
                        testItemSet.Average_100 = item.Average_100;
                        testItemSet.MarkTypeId = item.MarkTypeId;
                        if (item.PupilViewModel != null)
                        {
                            // PupilId is left as it is when the row has no pupil view model.
                            testItemSet.PupilId = item.PupilViewModel.Pupil.Id;
                        }

                        testItemSet.Mark = item.Mark;

                        uow.TestItemRepository.TestItemInsertOrUpdate(testItemSet);
                    }
                }
            }

            // Removed rows are deleted in a separate unit of work after the inserts and updates.
            if (removedItems.Count > 0)
            {
                using (UnitOfWork uow = DataBaseHelper.CreateUnitOfWork())
                {
                    foreach (TestItemViewModel item in removedItems)
                    {
                        uow.TestItemRepository.TestItemDelete(item.GetTestItem());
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
                if (IsNewMode || TestItems.Any(x => x.IsUpdated))
                {
                    if (DXMessageBox.Show(View, "Данные в работе изменены! Сохранить изменения?", "Выход", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None, FloatingMode.Window) == MessageBoxResult.Yes)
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
