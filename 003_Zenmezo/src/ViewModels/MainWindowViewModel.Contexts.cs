/*
 * Small context objects carry state into callbacks for the main window view model. Three printer
 * classes take an item, and if it is a PupilViewModel they build a report for it, let the print
 * window's page orientation override the report's own unless it is Default, and send it to the
 * ReportEngine with the window's printer settings. The message contexts either set the view
 * model's info text or show a license-related message box and then reset the window title from
 * AppTitle. Every field must be assigned before its method runs, because the methods read them
 * without null checks.
 */
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Dialogs;
using Zenmezo.Messages;
using Zenmezo.Reports;
using Singletons;

namespace Zenmezo.ViewModels
{
    public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
    {
        /// <summary>
        /// Built again on each read, so the title follows the current activation state: the product
        /// name and version, with " (Nicht registriert)" appended only while
        /// LicenseCheck.IsActivated is false.
        /// </summary>
        private static string AppTitle => $"{Properties.Settings.Default.FullProductName} {Properties.Settings.Default.ProductVersion}" + (CyvaTec.LicenseCheck.IsActivated ? "" : " (Nicht registriert)");

        private sealed class PrintContext
        {
            public PupilViewModel Pupil;
            public ReportEngine Engine;
            public PrintWindow Window;

            internal void PrintPupilProfile(object item)
            {
                // Items that are not a PupilViewModel are ignored and nothing is printed; the
                // other printers behave the same way.
                if (item is PupilViewModel pvm)
                {
                    // A new criteria object is built from Pupil's criteria, so setting PupilId
                    // below changes only this report's filter and leaves Pupil's own criteria
                    // untouched.
                    TaskFilterCriteria taskFilterCriteria =
                        new TaskFilterCriteria(Pupil.TaskFilterCriteria);
                    taskFilterCriteria.PupilId = pvm.Pupil.Id;
                    PupilProfileReport pupilProfileDocument =
                        new PupilProfileReport(pvm, taskFilterCriteria, ConstantPool.ReadInt32(22284) != 0);
                    // Default means "no choice made" and keeps the report's own orientation; for
                    // example, a report that defaults to portrait stays portrait unless the window
                    // names another orientation.
                    pupilProfileDocument.DefaultPageOrientation = Window.PageOrientation == Reports.PageOrientation.Default ? pupilProfileDocument.DefaultPageOrientation : Window.PageOrientation;
                    // The second argument is a flag, true when the ConstantPool value is nonzero.
                    Engine.Print(pupilProfileDocument, ConstantPool.ReadInt32(22288) != 0, Window.PrinterSettings);
                }
            }
        }

        private sealed class MarksPrinter
        {
            public CourseViewModel Course;
            public ReportEngine Engine;
            public PrintWindow Window;

            internal void PrintMarks(object item)
            {
                if (item is PupilViewModel pvm)
                {
                    MarksPupilReport document = new MarksPupilReport(Course, pvm);
                    document.DefaultPageOrientation = Window.PageOrientation == Reports.PageOrientation.Default ? document.DefaultPageOrientation : Window.PageOrientation;
                    Engine.Print(document, ConstantPool.ReadInt32(22292) != 0, Window.PrinterSettings);
                }
            }
        }

        private sealed class CertificationCardPrinter
        {
            public CourseViewModel Course;
            public ReportEngine Engine;
            public PrintWindow Window;

            internal void PrintCertificationCard(object item)
            {
                if (item is PupilViewModel pvm)
                {
                    CertificationReportCardReport document = new CertificationReportCardReport(Course, pvm);
                    document.DefaultPageOrientation = Window.PageOrientation == Reports.PageOrientation.Default ? document.DefaultPageOrientation : Window.PageOrientation;
                    Engine.Print(document, ConstantPool.ReadInt32(22296) != 0, Window.PrinterSettings);
                }
            }
        }

        private sealed class InfoMessageContext
        {
            public InfoMessage Message;
            public MainWindowViewModel ViewModel;

            internal void ShowInfoMessage()
            {
                // A null message clears the status text instead of showing an empty one.
                ViewModel.InfoMessage = Message?.Message;
            }
        }

        private sealed class RestrictedActionContext
        {
            public RestrictedActionMessage Message;
            public MainWindowViewModel ViewModel;

            internal void ShowRestrictedMessage()
            {
                DXMessageBox.Show(Message.Text,
                    string.Format(Strings.LicenseKeyInsertCaption, ConstantPool.ReadInt32(22300)),
                    MessageBoxButton.OK, MessageBoxImage.Error);
                // The title is rebuilt after the box closes, so it reflects whatever activation
                // state holds at that moment.
                ViewModel.View.Title = AppTitle;
            }
        }

        private sealed class ActivationDialogHandler
        {
            public long Count;
            public MainWindowViewModel ViewModel;

            internal void ShowActivationDialog()
            {
                // At or below the ConstantPool threshold, the plain insert-key header is shown;
                // above it, the expire message is shown with Count formatted into it.
                if (Count <= ConstantPool.ReadInt32(22312))
                {
                    DXMessageBox.Show(Strings.LicenseKeyInsertHeader,
                        string.Format(Strings.LicenseKeyInsertCaption, ConstantPool.ReadInt32(22316)));
                }
                else
                {
                    DXMessageBox.Show(string.Format(Strings.ExpireMessageText, Count),
                        string.Format(Strings.LicenseKeyInsertCaption, ConstantPool.ReadInt32(22320)));
                }

                ViewModel.View.Title = AppTitle;
                // Tells bindings on IsActivated to read it again, since activation may have
                // changed while the dialog was open.
                ViewModel.RaisePropertyChanged(() => ViewModel.IsActivated);
            }
        }
    }
}
