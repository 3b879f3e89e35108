/*
 * Adds the ribbon side of the main window view model: handlers that switch the workspace to the
 * global notes, cockpit and week scheduler views, modal jump dialogs for tasks and notes, and the
 * course ribbon items, which are rebuilt on every read. A workspace switch goes through
 * ShowWorkspace and, when it succeeds, sends a RefreshMessage over the default Messenger so the
 * shown view model reloads. A jump dialog that closes with a true result also refreshes the
 * current workspace view model. The archive, restore and delete buttons share one enablement rule:
 * a course view must be the current workspace.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Messages;
using Zenmezo.Dialogs;
using Zenmezo.Messages;
using Zenmezo.Utils;
using Zenmezo.Views;
using Zenmezo.Views.WeekScheduler;

namespace Zenmezo.ViewModels
{
    public partial class MainWindowViewModel : DevExpress.Mvvm.ViewModelBase
    {
        /// <summary>
        /// The command is created on first access and cached in its backing field, so later reads
        /// return the same instance.
        /// </summary>
        public ICommand ImportLegacyCoursesCommand =>
            importLegacyCoursesCommand ?? ( importLegacyCoursesCommand = new DelegateCommand( ShowImportLegacyCoursesDialog ) );

        void ShowGlobalNotes()
        {
            // switch to the global notes view
            Messenger.Default.Send( new InfoMessage( "Switching to Cockpit view", InfoMessageType.Info ) );

            // If ShowWorkspace reports failure, the method returns before the refresh and the
            // second info message are sent.
            if( !ShowWorkspace( GlobalNotesView, GlobalNotesViewModel ) ) return;

            Messenger.Default.Send( new RefreshMessage( GlobalNotesViewModel ) );

            Messenger.Default.Send( new InfoMessage( "Importing Courses", InfoMessageType.Info ) );
        }

        public ICommand ExecuteTaskJumpCommand =>
            executeTaskJumpCommand ?? ( executeTaskJumpCommand = new DelegateCommand( JumpToTask ) );

        void JumpToTask()
        {
            // The task dialog works on the current course and pupil selection, and its third
            // argument is null, where the note dialogs pass a prepared note.
            var taskJumpWindow = new TaskJumpWindow( Properties.Resources.Jump_Name_Task, CurrentCourseIdPupilSelection, null );
            taskJumpWindow.Owner = Application.Current.MainWindow;
            // ShowDialog returns a nullable bool, and only an explicit true refreshes the
            // workspace, so cancelling or closing the window (false or null) leaves it as it is.
            var result = taskJumpWindow.ShowDialog();
            if( result == true )
            {
                Messenger.Default.Send( new RefreshMessage( CurrentWorkspaceViewModel ) );
            }
        }

        void JumpToNote()
        {
            // A new note stamped with the current time, an empty tag and an empty comment goes to
            // the dialog; its evaluation stays null.
            var note = new Note
            {
                Date = DateTime.Now,
                Evaluation = null,
                Tag = "",
                Comment = ""
            };
            var noteJumpWindow = new NoteJumpWindow( Properties.Resources.Jump_Name_Test_Completed, CurrentCourseIdPupilSelection, note );
            noteJumpWindow.Owner = Application.Current.MainWindow;
            var result = noteJumpWindow.ShowDialog();
            if( result == true )
            {
                Messenger.Default.Send( new RefreshMessage( CurrentWorkspaceViewModel ) );
            }
        }

        void JumpToNewNote()
        {
            var note = new Note
            {
                Date = DateTime.Now,
                Evaluation = null,
                Tag = "",
                Comment = ""
            };
            // Same flow as JumpToNote; only the dialog title resource differs.
            var noteJumpWindow = new NoteJumpWindow( Properties.Resources.Jump_Name_Homework_Forgotten, CurrentCourseIdPupilSelection, note );
            noteJumpWindow.Owner = Application.Current.MainWindow;
            var result = noteJumpWindow.ShowDialog();
            if( result == true )
            {
                Messenger.Default.Send( new RefreshMessage( CurrentWorkspaceViewModel ) );
            }
        }

        public GlobalNotesView GlobalNotesView => globalNotesView;

        public CockpitView CockpitView => cockpitView;

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public CockpitViewModel CockpitViewModel =>
            cockpitViewModel ?? ( cockpitViewModel = new CockpitViewModel() );

        public WeekSchedulerView WeekSchedulerView => weekSchedulerView;

        void ShowCockpit()
        {
            Messenger.Default.Send( new InfoMessage( "", InfoMessageType.Info ) );

            // With no cockpit model, the date reset, switch and refresh are skipped, but
            // both info messages are still sent.
            if( CockpitViewModel != null )
            {
                // The date is set before the switch so the cockpit opens already on today.
                CockpitViewModel.SelectedDate = DateTime.Today;

                if( !ShowWorkspace( CockpitView, CockpitViewModel ) ) return;

                Messenger.Default.Send( new RefreshMessage( CockpitViewModel ) );
            }

            Messenger.Default.Send( new InfoMessage( "", InfoMessageType.Info ) );
        }

        void ShowWeekScheduler()
        {
            Messenger.Default.Send( new InfoMessage( "", InfoMessageType.Info ) );

            // When the switch fails, the trailing status message is not sent.
            if( !ShowWorkspace( WeekSchedulerView, WeekSchedulerViewModel ) ) return;

            Messenger.Default.Send( new InfoMessage( "", InfoMessageType.Info ) );
        }

        public ObservableCollection<RibbonCourseItem> RibbonCourseItems
        {
            get
            {
                // A new collection is built on every read, so each change notification for this
                // property gives the ribbon a fresh set of items and commands.
                var ribbonCourseItems = new ObservableCollection<RibbonCourseItem>();

                // non archived course items
                foreach( var courseItem in CourseItemsViewModels.Where( e => !e.IsArchived ).OrderByDescending( e => e.IsSelected ).ThenBy( e => e.Description ) )
                {
                    // Non-archived courses come with the selected course first (true sorts ahead
                    // of false in a descending sort), then by description; for example, selected
                    // Math plus Art and Biology gives Math, Art, Biology.
                    ribbonCourseItems.Add( new RibbonCourseItemSelectCourse
                    {
                        CourseItemViewModel = courseItem,
                        Command = new DelegateCommand<RibbonCourseItemSelectCourse>( def =>
                        {
                            // The clicked item arrives as the command parameter and is passed to
                            // OnSelectCourseItem.
                            OnSelectCourseItem( def );
                        } )
                    } );
                }

                // add an empty RibbonCourseItem so that everything is better aligned
                ribbonCourseItems.Add( new RibbonCourseItemSeparator() );

                // Create New course button
                var createNewCourseItem = new RibbonCourseItemCreateNew
                {
                    CourseItemViewModel = null
                };
                createNewCourseItem.Command = new DelegateCommand<RibbonCourseItemCreateNew>( def =>
                    {
                        OnCreateNewCourse( def );
                    } );
                ribbonCourseItems.Add( createNewCourseItem );

                // archive button
                var doArchive = new RibbonCourseItemDoArchive()
                {
                    CourseItemViewModel = SelectedCourseItem
                };
                // The archive button's CanExecute reads CanDoArchiveCourse each time the command
                // is queried.
                doArchive.Command = new DelegateCommand( () =>
                    {
                        ArchiveCourse();
                    },() =>
                    {
                        return CanDoArchiveCourse;
                    }
                    );
                ribbonCourseItems.Add( doArchive );

                // Undo archive button
                var undoArchive = new RibbonCourseItemUndoArchive()
                {
                    CourseItemViewModel = SelectedCourseItem
                };
                // Restore uses the CanUndoArchive method as its CanExecute.
                undoArchive.Command = new DelegateCommand( () => { RestoreCourse(); }, CanUndoArchive
                );
                ribbonCourseItems.Add( undoArchive );

                // delete button
                var delete = new RibbonCourseItemDelete()
                {
                    CourseItemViewModel = SelectedCourseItem
                };
                delete.Command = new DelegateCommand<RibbonCourseItemDelete>( def => { OnDeleteCourse( def ); }, CanDeleteCourseItem
                    );
                ribbonCourseItems.Add( delete );

                // Reading RibbonArchivedCourseItems here builds the whole archived list to test it
                // for entries; the archived group and its separator are added only when at least
                // one course is archived.
                if( RibbonArchivedCourseItems.Any() )
                {
                    ribbonCourseItems.Add( new RibbonCourseItemSeparator() );
                    ribbonCourseItems.Add( new RibbonArchivedCourses() );
                    // Raising the change for the archived list makes bindings read it again, so
                    // the submenu gets a newly built collection along with this ribbon rebuild.
                    RaisePropertyChanged( () => RibbonArchivedCourseItems );
                }

                // Example: with courses A (selected), B and archived C, the result is A, B,
                // separator, create, archive, undo archive, delete, separator, archived group,
                // separator.
                ribbonCourseItems.Add( new RibbonCourseItemSeparator() );

                return ribbonCourseItems;
            }
        }

        public ObservableCollection<RibbonCourseItem> RibbonArchivedCourseItems
        {
            get
            {
                // Built like the active list but from archived courses only, with the same order
                // (selected first, then by description) and the same select command.
                var ribbonArchivedCourseItems = new ObservableCollection<RibbonCourseItem>();

                // archived course items
                foreach( var courseItem in CourseItemsViewModels.Where( e => e.IsArchived ).OrderByDescending( e => e.IsSelected ).ThenBy( e => e.Description ) )
                {
                    ribbonArchivedCourseItems.Add( new RibbonCourseItemSelectCourse
                    {
                        CourseItemViewModel = courseItem,
                        Command = new DelegateCommand<RibbonCourseItemSelectCourse>( def =>
                        {
                            OnSelectCourseItem( def );
                        } )
                    } );
                }

                return ribbonArchivedCourseItems;
            }
        }

        public bool CanDoArchiveCourse
        {
            get
            {
                // True only when a course view and a CourseViewModel are both the current
                // workspace; any other workspace disables the archive button.
                if( CurrentWorkspaceView is GlobalCourseView && CurrentWorkspaceViewModel is CourseViewModel ) return true;

                return false;
            }
        }

        bool CanUndoArchive()
        {
            // Same condition as CanDoArchiveCourse, so archive and restore are enabled together
            // whether or not the course is archived.
            if( CurrentWorkspaceView is GlobalCourseView && CurrentWorkspaceViewModel is CourseViewModel ) return true;

            return false;
        }

        bool CanDeleteCourseItem( RibbonCourseItemDelete courseItem )
        {
            // The parameter is not used; enablement depends only on the current workspace, as for
            // archive and restore.
            if( CurrentWorkspaceView is GlobalCourseView && CurrentWorkspaceViewModel is CourseViewModel ) return true;

            return false;
        }
    }
}
