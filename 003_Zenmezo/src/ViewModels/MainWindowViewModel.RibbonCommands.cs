/*
 * Supplies the ribbon's commands to the main window view model. Every command property except
 * RestoreBackupCommand builds its DelegateCommand on first read and keeps it in a backing field,
 * so later reads return the same instance. Most commands open a modal window owned by the
 * application's main window. Several then send a RefreshMessage through Messenger.Default so the
 * affected workspace reloads. The jump commands take their course and pupils from
 * CurrentCourseIdPupilSelection, which is worked out from the current workspace or the selected
 * course item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.XtraPrinting;
using Zenmezo.Dialogs;
using Zenmezo.Dialogs.Absences.Jump;
using Zenmezo.Dialogs.Options;
using Zenmezo.Messages;
using Zenmezo.ViewModels.Absences.Jump;
using Zenmezo.ViewModels.WeekScheduler;
using CyvaTec;
using CyvaTec.ClientSettings;
using Zenmezo.DataAccess;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using Zenmezo.DataAccess.Helpers;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Helpers;
using Zenmezo.ViewModels.Absences;
using Zenmezo.Views;

namespace Zenmezo.ViewModels {
    public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase {

        /// <summary>
        /// Backed by the isGlobalTasksVisible field. It raises a change only when the value actually
        /// differs, so setting the same value twice notifies once.
        /// </summary>
        public bool IsGlobalTasksVisible {
            get {
                return this.isGlobalTasksVisible;
            }
            set {
                if (this.isGlobalTasksVisible != value) {
                    this.isGlobalTasksVisible = value;
                    this.RaisePropertyChanged("IsGlobalTasksVisible");
                }
            }
        }

        /// <summary>
        /// The ?? check creates the command only when the field is still null, so binding to this
        /// property repeatedly costs no new allocations.
        /// </summary>
        public ICommand OpenWeekSchedulerCommand {
            get {
                return this.openWeekSchedulerCommand ??
                       (this.openWeekSchedulerCommand =
                           new DelegateCommand(this.ShowWeekScheduler));
            }
        }

        public DelegateCommand EditOptionsCommand {
            get {
                return this.editOptionsCommand ??
                               (this.editOptionsCommand = new DelegateCommand(this.ShowOptions));
            }
        }

        public DelegateCommand BuyMeCommand {
            get {
                return this.buyMeCommand ??
                               (this.buyMeCommand = new DelegateCommand(() => {
                                                                           // Opens a browser on a fixed address held by
                                                                           // PrivacyNoticeFile instead of opening a window
                                                                           // inside the application.
                                                                           ApplicationServices.Default.WebBrowser(PrivacyNoticeFile.DonateRemainingsUrl);
                                          }));
            }
        }

        public DelegateCommand EditSecurityOptionsCommand {
            get {
                return this.editSecurityOptionsCommand ??
                               (this.editSecurityOptionsCommand = new DelegateCommand(() => {
                                              OptionsWindow optionsWindow = new OptionsWindow();
                                              optionsWindow.Owner = Application.Current.MainWindow;
                                              optionsWindow.ShowDialog(OptionsWindow.OptionCategory.SecurityOptions);
                                              // Sent after the modal dialog closes, whatever the
                                              // outcome, so the current tab rereads any changed
                                              // options.
                                              Messenger.Default.Send(new RefreshMessage(this.CurrentWorkspaceViewModel));
                                          }));
            }
        }

        public DelegateCommand OpenAboutBoxCommand {
            get {
                return this.openAboutBoxCommand ??
                               (this.openAboutBoxCommand = new DelegateCommand(this.ShowAboutBox));
            }
        }

        public DelegateCommand GotoHelpCommand {
            get {
                return this.gotoHelpCommand ??
                               (this.gotoHelpCommand = new DelegateCommand(() => {
                                                                           ApplicationServices.Default.WebBrowser(PrivacyNoticeFile.HelpOnlineUrl);
                                          }));
            }
        }

        /// <summary>
        /// Switches to the global tasks workspace, bracketed by a waiting message and a done
        /// message.
        /// </summary>
        public ICommand OpenGlobalTasksCommand {
            get {
                return this.openGlobalTasksCommand ??
                       (this.openGlobalTasksCommand =
                           new DelegateCommand(() => {
                               Messenger.Default.Send(new InfoMessage(InfoMessageResources.OpeningGlobalTasks, InfoMessageType.Waiting));
                               // When ShowWorkspace reports false, the command stops here, so
                               // neither the refresh nor the done message is sent.
                               if (!this.ShowWorkspace(this.GlobalTasksView, this.GlobalTasksViewModel)) {
                                   return;
                               }
                               // The refresh goes to the global tasks view model, not to
                               // CurrentWorkspaceViewModel, so it targets the newly shown tab even
                               // if the current workspace has not changed yet.
                               Messenger.Default.Send(new RefreshMessage(this.GlobalTasksViewModel));
                               Messenger.Default.Send(new InfoMessage(InfoMessageResources.OpeningGlobalTasksDone, InfoMessageType.Done));
                           }));
            }
        }

        /// <summary>
        /// A getter over the globalTasksView field with no setter, so the view it returns is
        /// whatever that field holds.
        /// </summary>
        public GlobalTasksView GlobalTasksView {
            get {
                return this.globalTasksView;
            }
        }

        public ICommand StartLicenseManagerCommand {
            get {
                return this.startLicenseManagerCommand ??
                       (this.startLicenseManagerCommand =
                           new DelegateCommand(() => {
                               // Builds the license dialog's settings: a name field filled from
                               // the application title that requires a private key, an editable
                               // e-mail field with a preset value, and a hidden customer-name
                               // field.
                               var settings = new Settings();
                               settings.Fields = new[] {
                                    new FieldSettings(FieldType.Name, text:Properties.Settings.Default.Title, requirePrivateKey:true, readOnly:false, visable:true),
                                    new FieldSettings(FieldType.UserEMail, "licensing@mail.example", null, null, readOnly:false, visable:true),
                                    new FieldSettings(FieldType.CustomerName, null, null, null, visable: false),
                                };
                               settings.WindowBackground = new SolidColorBrush(Colors.White);

                               // ShowDialog blocks until the license window closes, so the steps
                               // below run only afterwards.
                               CyvaTec.LicenseManager.ShowDialog(settings);

                               CyvaTec.LicenseManager.UpdateLicenseStatus(); // Update the license status

                               // The window title is always the product name plus the version, and
                               // a suffix is added only when the check reports no activation.
                               if (LicenseCheck.IsActivated) {
                                   this.MainWindow.Title = $"{Properties.Settings.Default.FullProductName} {Properties.Settings.Default.ProductVersion}";
                               }
                               else {
                                   this.MainWindow.Title = $"{Properties.Settings.Default.FullProductName} {Properties.Settings.Default.ProductVersion} (Nicht registriert)";
                               }

                               // IsActivated is computed and has no setter that raises a change,
                               // so this explicit raise is the only thing that makes bindings read
                               // the new value after the dialog.
                               this.RaisePropertyChanged(() => this.IsActivated);
                           }));
            }
        }

        /// <summary>
        /// Reads LicenseCheck.IsActivated on every access and stores nothing, so its value can
        /// change without a notification unless one is raised.
        /// </summary>
        public bool IsActivated=> LicenseCheck.IsActivated;

        public ICommand StartSupportCommand {
            get {
                return this.startSupportCommand ??
                               (this.startSupportCommand =
                                   new DelegateCommand(() => {
                                       Window window = new SupportWindow();
                                       window.Owner = Application.Current.MainWindow;
                                       // ShowDialog returns a nullable bool, and ?? false treats
                                       // null like a cancel, so the release page opens only when
                                       // the support window closes with a true result.
                                       if (window.ShowDialog() ?? false) {
                                           Process.Start(PrivacyNoticeFile.LatestReleaseUrl);
                                       }
                                   }));
            }
        }

        public ICommand CreateBackupCommand {
            get {
                return this.createBackupCommand ??
                       (this.createBackupCommand =
                           new DelegateCommand(() => {
                               // The using block disposes the unit of work once CreateBackup
                               // returns, and also when it throws.
                               using (UnitOfWork unitOfWork = UnitOfWorkFactory.Create()) {
                                   unitOfWork.CreateBackup(null);
                               }
                           }));
            }
        }

        /// <summary>
        /// Unlike the other commands, this getter caches nothing and builds a new DelegateCommand
        /// on every read.
        /// </summary>
        public ICommand RestoreBackupCommand {
            get {
                return new DelegateCommand(
                    () => {
                        ZenmezoService.Instance.RestoreBackup();
                        });
            }
        }

        public ICommand OpenGlobalNotesCommand {
            get {
                return this.openGlobalNotesCommand ??
                                               (this.openGlobalNotesCommand =
                           new DelegateCommand(this.ShowGlobalNotes));
            }
        }

        /// <summary>
        /// Opens the absences jump dialog for the current course and selection. The view model is
        /// built before the dialog and set as its DataContext before ShowDialog, so bindings see it
        /// from the start.
        /// </summary>
        public ICommand ExecuteAbsenceJumpCommand {
            get {
                return this.executeAbsenceJumpCommand ??
                       (this.executeAbsenceJumpCommand =
                           new DelegateCommand(() => {
                               CourseIdPupilSelection selection = this.CurrentCourseIdPupilSelection;
                               // Both arguments may be null. Outside a course tab the pupils are
                               // null, and with no course at all the course id is null too.
                               AbsencesJumpViewModel viewModel = new AbsencesJumpViewModel(selection?.CourseId, this.CurrentCourseIdPupilSelection?.Pupils);
                               AbsencesJumpDialog dialog = new AbsencesJumpDialog();
                               dialog.DataContext = viewModel;
                               dialog.Owner = Application.Current.MainWindow;
                               // The result of ShowDialog is ignored here, so unlike the group
                               // note command no refresh is sent afterwards.
                               dialog.ShowDialog();
                           }));
            }
        }

        public ICommand ExecuteDelayJumpCommand {
            get {
                return this.executeDelayJumpCommand ??
                       (this.executeDelayJumpCommand =
                           new DelegateCommand(this.ShowAbsencesJumpDialogWithFilter));
            }
        }

        public ICommand ExecuteIllnessJumpCommand {
            get {
                return this.executeIllnessJumpCommand ??
                       (this.executeIllnessJumpCommand =
                           new DelegateCommand(this.ShowAbsencesJumpDialog));
            }
        }

        public ICommand OpenPrivacyNoticeCommand {
            get {
                return this.openPrivacyNoticeCommand ??
                               (this.openPrivacyNoticeCommand =
                                   new DelegateCommand(() => {
                                       Window window = new PrivacyInfoWindow();
                                       window.Owner = Application.Current.MainWindow;
                                       window.ShowDialog();
                                   }));
            }
        }

        public ICommand ExecuteTestCompletedJumpCommand {
            get {
                return this.executeTestCompletedJumpCommand ??
                       (this.executeTestCompletedJumpCommand =
                           new DelegateCommand(this.JumpToNote));
            }
        }

        public ICommand ExecuteForgotHomeworkJumpCommand {
            get {
                return this.executeForgotHomeworkJumpCommand ??
                       (this.executeForgotHomeworkJumpCommand =
                           new DelegateCommand(this.JumpToNewNote));
            }
        }

        /// <summary>
        /// Opens the note jump window with a new general note dated today.
        /// </summary>
        public ICommand ExecuteGroupNoteJumpCommand {
            get {
                return this.executeGroupNoteJumpCommand ??
                       (this.executeGroupNoteJumpCommand =
                           new DelegateCommand(() => {
                              // The new note starts with no evaluation and with empty tag and
                              // comment strings rather than nulls. It is passed into the window,
                              // which gets the current course and pupil selection with it.
                              Note note = new Note();
                               note.Date = DateTime.Today;
                               note.Evaluation = null;
                               note.Tag = string.Empty;
                               note.Comment = string.Empty;
                               Note newNote = note;
                               NoteJumpWindow window = new NoteJumpWindow(Properties.Resources.Jump_Name_General, this.CurrentCourseIdPupilSelection, newNote);
                               window.Owner = Application.Current.MainWindow;
                               bool? result = window.ShowDialog();
                               // Only an explicit true result triggers the refresh. A cancel
                               // (false) or a window closed without a result (null) leaves the
                               // workspace as it is.
                               if (result == true) {
                                   Messenger.Default.Send(new RefreshMessage(this.CurrentWorkspaceViewModel));
                               }

                           }));
            }
        }

        /// <summary>
        /// A plain holder pairing an optional course id with the pupils chosen in that course.
        /// Either member can be null.
        /// </summary>
        public class CourseIdPupilSelection {
            public List<PupilViewModel> Pupils { get; set; }
            public Guid? CourseId { get; set; }
        }

        /// <summary>
        /// Builds a new selection on every read, so callers get a snapshot and no state is shared
        /// between reads. For example, in a course tab with two pupils selected it returns that
        /// course's id and those two pupils. In another workspace with a course item selected it
        /// returns only that course's id. With neither, both members are null.
        /// </summary>
        public CourseIdPupilSelection CurrentCourseIdPupilSelection {
            get {
                CourseIdPupilSelection result = new CourseIdPupilSelection();
                // The as cast yields null for any workspace that is not a CourseViewModel, and
                // that null sends the code into the fallback branch below.
                CourseViewModel courseViewModel = CurrentWorkspaceViewModel as CourseViewModel;
                if (courseViewModel == null) {
                    // Without this check the fallback would dereference a missing course item.
                    // With it, the course id stays null.
                    if (SelectedCourseItem != null) {
                        result.CourseId = SelectedCourseItem.Course.Id;
                    }
                }
                else {
                    result.CourseId = courseViewModel.Course.Id;
                    // Pupils are taken only from a course tab, because the fallback branch has no
                    // pupil list to offer.
                    result.Pupils = courseViewModel.SelectedPupils;
                }
                return result;
            }
        }
    }
}
