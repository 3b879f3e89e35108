/*
 * Holds the background-work handlers, flag readers and predicates that the main window view
 * model's commands use. CommandActions runs the license refresh and reports its result over the
 * default messenger. It also turns pooled integers into booleans and exposes simple accessors over
 * course items, absence units and absence codes. Every context class reads state from public
 * fields that the caller must set before its methods run. The archive, restore and delete contexts
 * each pair a handler that changes the database through UnitOfWork with a completion handler that
 * broadcasts a course message and then EndWaitingContext, while the subject filters and print
 * contexts narrow data to one course or one pupil.
 */
using DevExpress.Mvvm;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Dialogs;
using Zenmezo.Extensions;
using Zenmezo.Messages;
using Zenmezo.Reports;
using Zenmezo.ViewModels.Absences;
using Zenmezo.Views;
using Singletons;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Zenmezo.ViewModels
{
    public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
    {
        internal sealed partial class CommandActions
        {
            /// <summary>
            /// Has the BackgroundWorker DoWork signature. It pauses, refreshes the license status,
            /// then sends NotActivatedMessage or an info message depending on activation, and sends
            /// LicenseRefreshedMessage last in both branches, so listeners can take it as the end
            /// of the refresh.
            /// </summary>
            internal void RunLicenseRefresh(object sender, DoWorkEventArgs e)
            {
                // Thread.Sleep takes milliseconds, so the pooled integer is the delay in
                // milliseconds; it blocks whatever thread runs this handler.
                Thread.Sleep(ConstantPool.ReadInt32(22152));
                // The boolean argument is true for any nonzero pooled integer.
                CyvaTec.LicenseManager.UpdateLicenseStatus(ConstantPool.ReadInt32(22156) != 0);

                if (!ZenmezoService.Instance.IsActivated)
                {
                    // CheckRestriction runs before the message is sent, so receivers see the
                    // service state after the restriction check.
                    ZenmezoService.Instance.CheckRestriction();
                    Messenger.Default.Send<NotActivatedMessage>(new NotActivatedMessage(CyvaTec.LicenseCheck.GetLastStatus().ToString()));
                }
                else
                {
                    // The InfoMessageType is a cast from a pooled integer and is not checked
                    // against defined values.
                    Messenger.Default.Send<InfoMessage>(new InfoMessage(Properties.Resources.Message_License_checked, (InfoMessageType)ConstantPool.ReadInt32(22160)));
                }

                Messenger.Default.Send<LicenseRefreshedMessage>(new LicenseRefreshedMessage());
            }

            /// <summary>
            /// Each IsLicenseFeatureN reads its own pooled integer, at offsets four apart from
            /// 22164 upward, and returns true for any nonzero value.
            /// </summary>
            internal bool IsLicenseFeature1()
            {
                return ConstantPool.ReadInt32(22164) != 0;
            }

            internal bool IsLicenseFeature2()
            {
                return ConstantPool.ReadInt32(22168) != 0;
            }

            internal bool IsLicenseFeature3()
            {
                return ConstantPool.ReadInt32(22172) != 0;
            }

            internal bool IsLicenseFeature4()
            {
                return ConstantPool.ReadInt32(22176) != 0;
            }

            internal bool IsLicenseFeature5()
            {
                return ConstantPool.ReadInt32(22180) != 0;
            }

            internal bool IsLicenseFeature6()
            {
                return ConstantPool.ReadInt32(22184) != 0;
            }

            /// <summary>
            /// The only effect is clearing the shared service's sync data.
            /// </summary>
            internal void ApplySessionState()
            {
                ZenmezoService.Instance.ClearSyncData();
            }

            internal bool IsLicenseFeature7()
            {
                return ConstantPool.ReadInt32(22188) != 0;
            }

            internal bool IsLicenseFeature8()
            {
                return ConstantPool.ReadInt32(22192) != 0;
            }

            internal bool IsLicenseFeature9()
            {
                return ConstantPool.ReadInt32(22196) != 0;
            }

            internal bool IsLicenseFeature10()
            {
                return ConstantPool.ReadInt32(22200) != 0;
            }

            internal bool IsLicenseFeature11()
            {
                return ConstantPool.ReadInt32(22204) != 0;
            }

            internal bool IsLicenseFeature12()
            {
                return ConstantPool.ReadInt32(22208) != 0;
            }

            internal bool IsLicenseFeature13()
            {
                return ConstantPool.ReadInt32(22212) != 0;
            }

            internal bool IsLicenseFeature14()
            {
                return ConstantPool.ReadInt32(22216) != 0;
            }

            internal bool IsLicenseFeature15()
            {
                return ConstantPool.ReadInt32(22220) != 0;
            }

            /// <summary>
            /// IsArchived becomes 0 or 1 and is compared with a pooled integer; an archived item
            /// matches only when the pool reads 1, and a pooled value other than 0 or 1 matches no
            /// item.
            /// </summary>
            internal bool IsCourseItemMatchingFlag(CourseItemViewModel item)
            {
                return (item.IsArchived ? 1 : 0) == ConstantPool.ReadInt32(22224);
            }

            /// <summary>
            /// These accessors return a field unchanged. Name, label and description all give
            /// Description, and comment, summary and notes all give Notes.
            /// </summary>
            internal string GetCourseItemName(CourseItemViewModel item)
            {
                return item.Description;
            }

            internal string GetCourseItemComment(CourseItemViewModel item)
            {
                return item.Notes;
            }

            internal bool IsArchivedCourseItem(CourseItemViewModel item)
            {
                return item.IsArchived;
            }

            internal string GetCourseItemLabel(CourseItemViewModel item)
            {
                return item.Description;
            }

            internal string GetCourseItemSummary(CourseItemViewModel item)
            {
                return item.Notes;
            }

            internal bool IsLicenseFeature16()
            {
                return ConstantPool.ReadInt32(22228) != 0;
            }

            /// <summary>
            /// Same test as IsCourseItemMatchingFlag, compared against a different pooled integer.
            /// </summary>
            internal bool IsCourseItemFlagMatch(CourseItemViewModel item)
            {
                return (item.IsArchived ? 1 : 0) == ConstantPool.ReadInt32(22232);
            }

            internal string GetCourseItemDescription(CourseItemViewModel item)
            {
                return item.Description;
            }

            internal string GetCourseItemNotes(CourseItemViewModel item)
            {
                return item.Notes;
            }

            internal void DoNothing()
            {
            }

            internal void LaunchRemoteDesktop()
            {
                // Process.Start throws Win32Exception if the file at this path cannot be started,
                // and nothing here catches it.
                Process.Start(Paths.RustdeskPath);
            }

            internal bool IsLicenseFeature17()
            {
                return ConstantPool.ReadInt32(22236) != 0;
            }

            internal bool IsLicenseFeature18()
            {
                return ConstantPool.ReadInt32(22240) != 0;
            }

            /// <summary>
            /// The pooled integer is cast to AbsenceUnit without validation, so a value outside the
            /// enum matches no item.
            /// </summary>
            internal bool IsAbsenceUnitPrimary(AbsenceUnitItem item)
            {
                return item.Unit == (AbsenceUnit)ConstantPool.ReadInt32(22244);
            }

            /// <summary>
            /// This is an ordinal string comparison with the localized default text, so whether a
            /// code matches depends on the active localization.
            /// </summary>
            internal bool IsPrimaryAbsenceCode(string code)
            {
                return code == Localization.Texts.DefaultAbsenceReasonIll;
            }

            internal bool IsAbsenceUnitSecondary(AbsenceUnitItem item)
            {
                return item.Unit == (AbsenceUnit)ConstantPool.ReadInt32(22248);
            }

            internal bool IsSecondaryAbsenceCode(string code)
            {
                return code == Localization.Texts.DefaultAbsenceReasonTooLate;
            }
        }

        /// <summary>
        /// Course must be assigned before the worker starts; both handlers read it.
        /// </summary>
        private sealed class ArchiveCourseContext
        {
            public CourseViewModel Course;

            /// <summary>
            /// Sets the archive date and archives each pupil of the course within one UnitOfWork.
            /// </summary>
            internal void ArchivePupils(object sender, DoWorkEventArgs e)
            {
                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    // The archive date is stored in UTC; restoring writes null to the same field.
                    unitOfWork.CourseRepository.SetArchiveDate(DateTime.UtcNow, Course.Course);

                    foreach (var pupil in unitOfWork.PupilRepository.GetPupilsOfCourse(Course.Course.Id))
                    {
                        unitOfWork.PupilRepository.ArchivePupilFromCourse(pupil, Course.Course);
                    }
                }
            }

            internal void OnCourseArchived(object sender, RunWorkerCompletedEventArgs e)
            {
                // The course message goes out before EndWaitingContext, so the course change is
                // broadcast before the wait ends.
                IMessenger messenger = Messenger.Default;
                CourseArchivedMessage message = new CourseArchivedMessage();
                message.Course = Course;
                messenger.Send<CourseArchivedMessage>(message);
                Messenger.Default.Send<EndWaitingContext>(new EndWaitingContext());
            }
        }

        private sealed class RestoreCourseState
        {
            public CourseViewModel Course;

            /// <summary>
            /// Unlike archiving, this uses two units of work: the first clears the archive date and
            /// the second restores each pupil.
            /// </summary>
            internal void UndoArchivePupils(object sender, DoWorkEventArgs e)
            {
                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    unitOfWork.CourseRepository.SetArchiveDate(null, Course.Course);
                }

                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    foreach (var pupil in unitOfWork.PupilRepository.GetPupilsOfCourse(Course.Course.Id))
                    {
                        unitOfWork.PupilRepository.UndoArchivePupilFromCourse(pupil, Course.Course);
                    }
                }
            }

            internal void OnCourseUndoArchived(object sender, RunWorkerCompletedEventArgs e)
            {
                IMessenger messenger = Messenger.Default;
                CourseUndoArchivedMessage message = new CourseUndoArchivedMessage();
                message.Course = Course;
                messenger.Send<CourseUndoArchivedMessage>(message);
                Messenger.Default.Send<EndWaitingContext>(new EndWaitingContext());
            }
        }

        private sealed class DeleteCourseContext
        {
            public CourseViewModel Course;

            /// <summary>
            /// The course is removed from the shared in-memory AllCourses list first, before any
            /// database work, then its pupils are deleted, then the course itself.
            /// </summary>
            internal void DeletePupils(object sender, DoWorkEventArgs e)
            {
                ZenmezoService.Instance.AllCourses.Remove(Course.Course);

                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    // Like archive and restore, this loop walks the pupils of the course; it runs
                    // before the course is deleted, while their enrolments still exist.
                    foreach (var pupil in unitOfWork.PupilRepository.GetPupilsOfCourse(Course.Course.Id).ToList())
                    {
                        // The loop walks the ToList snapshot taken above, so deleting pupils does
                        // not alter the sequence being enumerated.
                        unitOfWork.PupilRepository.DeletePupil(pupil, Course.Course);
                    }
                }

                using (UnitOfWork unitOfWork = new UnitOfWork())
                {
                    // The course is deleted in a separate UnitOfWork after the pupil loop's unit
                    // has been disposed.
                    unitOfWork.CourseRepository.DeleteCourse(Course.Course);
                }
            }

            internal void OnCourseDeleted(object sender, RunWorkerCompletedEventArgs e)
            {
                IMessenger messenger = Messenger.Default;
                CourseDeletedMessage message = new CourseDeletedMessage();
                message.Course = Course;
                messenger.Send<CourseDeletedMessage>(message);
                Messenger.Default.Send<EndWaitingContext>(new EndWaitingContext());
            }
        }

        private sealed class CourseSubjectFilter
        {
            public CourseViewModel Course;

            /// <summary>
            /// Matches a subject whose CourseId equals the course's Id. A subject with no CourseId
            /// gets the pooled flag instead, so such subjects are either all included or all
            /// excluded.
            /// </summary>
            internal bool IsSubjectMatch(Subject subject)
            {
                Guid? subjectCourseId = subject.CourseId;
                Guid courseId = Course.Course.Id;

                if (!subjectCourseId.HasValue)
                {
                    return ConstantPool.ReadInt32(22252) != 0;
                }

                // GetValueOrDefault is reached only when HasValue is true, so it returns the real
                // id.
                return subjectCourseId.GetValueOrDefault() == courseId;
            }
        }

        private sealed class CourseSubjectFallbackFilter
        {
            public CourseViewModel Course;

            /// <summary>
            /// Same logic as IsSubjectMatch; only the pooled flag used for subjects without a
            /// course differs.
            /// </summary>
            internal bool IsSubjectMatchFallback(Subject subject)
            {
                Guid? subjectCourseId = subject.CourseId;
                Guid courseId = Course.Course.Id;

                if (!subjectCourseId.HasValue)
                {
                    return ConstantPool.ReadInt32(22260) != 0;
                }

                return subjectCourseId.GetValueOrDefault() == courseId;
            }
        }

        private sealed class NotesPrintContext
        {
            public PupilViewModel Pupil;
            public NoteControl NotesGrid;
            public ReportEngine Reporter;
            public PrintWindow Printer;

            /// <summary>
            /// Does nothing unless the parameter is a PupilViewModel. The criteria are copied from
            /// the Pupil field, but PupilId is taken from the parameter, so the two pupils need not
            /// be the same.
            /// </summary>
            internal void PrintNotesReport(object parameter)
            {
                if (parameter is PupilViewModel pupil)
                {
                    NoteFilterCriteria criteria = new NoteFilterCriteria(Pupil.NoteFilterCriteria);
                    criteria.PupilId = new Guid?(pupil.Pupil.Id);
                    // The narrowed criteria are set on the grid before its rows and criteria are
                    // read for the report.
                    NotesGrid.NoteFilterCriteria = criteria;

                    NotesReport report = new NotesReport(NotesGrid.NotesGrid.GetDataItems<NoteViewModel>().ToList(), NotesGrid.NoteFilterCriteria, ConstantPool.ReadInt32(22268) != 0);
                    // A non-Default printer orientation overrides the report's own default. For
                    // example, Landscape on the printer gives a Landscape report, while Default
                    // keeps the report's choice.
                    report.DefaultPageOrientation = Printer.PageOrientation == Reports.PageOrientation.Default ? report.DefaultPageOrientation : Printer.PageOrientation;
                    // The second argument is a pooled flag, and the printer settings come from the
                    // print window.
                    Reporter.Print(report, ConstantPool.ReadInt32(22272) != 0, Printer.PrinterSettings);
                }
            }
        }

        private sealed class PrintSessionWithDialog
        {
            public PupilViewModel Pupil;
            public TaskControl TasksGrid;
            public ReportEngine Reporter;
            public PrintWindow Printer;

            /// <summary>
            /// Same flow as PrintNotesReport, applied to the task grid with task criteria and a
            /// TasksReport.
            /// </summary>
            internal void PrintTasksReport(object parameter)
            {
                if (parameter is PupilViewModel pupil)
                {
                    TaskFilterCriteria criteria = new TaskFilterCriteria(Pupil.TaskFilterCriteria);
                    criteria.PupilId = new Guid?(pupil.Pupil.Id);
                    TasksGrid.TaskFilterCriteria = criteria;

                    TasksReport report = new TasksReport(TasksGrid.TasksGrid.GetDataItems<TaskViewModel>().ToList(), TasksGrid.TaskFilterCriteria, ConstantPool.ReadInt32(22276) != 0);
                    // The orientation rule is the same as for the notes report: only a non-Default
                    // printer setting replaces the report's default.
                    report.DefaultPageOrientation = Printer.PageOrientation == Reports.PageOrientation.Default ? report.DefaultPageOrientation : Printer.PageOrientation;
                    Reporter.Print(report, ConstantPool.ReadInt32(22280) != 0, Printer.PrinterSettings);
                }
            }
        }
    }
}
